/*
 * One button refreshes the current mobile access token, and HandleResult receives the outcome.
 */
namespace Facebook.Unity.Example
{
    internal class AccessTokenMenu : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Refresh Access Token"))
            {
                FB.Mobile.RefreshCurrentAccessToken(this.HandleResult);
            }
        }
    }
}
