/// <summary>
/// Delegate for a method that takes one object and returns nothing.
/// </summary>
public delegate void Del(object o);
