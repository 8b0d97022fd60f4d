/// <summary>
/// Exposes a read-only isSingletonObject flag on implementing types.
/// </summary>
interface ISingletonMonoBehaviour
{
    bool isSingletonObject { get; }
}
