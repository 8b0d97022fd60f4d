// Stand-in for the Facebook SDK for Unity (Facebook.Unity: FB, FB.Mobile, AccessToken,
// ResultContainer, the handler interfaces, Constants, and the example menus' MenuBase), not the real
// SDK: nothing goes to Facebook. Calls answer at once with results that implement the result
// interfaces in src/Facebook/Unity/FacebookUnitySDK.cs. No user is signed in unless the host or a
// test sets AccessToken.CurrentAccessToken; the app was not opened from a link.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    internal static class Constants
    {
        public static bool IsMobile
        {
            get
            {
                return Application.platform == RuntimePlatform.Android
                    || Application.platform == RuntimePlatform.IPhonePlayer;
            }
        }
    }

    internal interface IFacebookCallbackHandler
    {
    }

    internal interface IFacebookResultHandler
    {
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        /// <summary>The signed-in user's token, null when nobody is signed in (set by the host or tests).</summary>
        public static AccessToken CurrentAccessToken { get; set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }
    }

    /// <summary>A call's raw answer: its JSON text and the values in it.</summary>
    public class ResultContainer
    {
        public ResultContainer(IDictionary<string, object> resultDictionary)
        {
            ResultDictionary = resultDictionary;
            RawResult = JsonSerializer.Serialize(resultDictionary);
        }

        public string RawResult { get; private set; }

        public IDictionary<string, object> ResultDictionary { get; private set; }
    }

    internal class ResultBase : IResult
    {
        internal ResultBase(ResultContainer result)
        {
            RawResult = result.RawResult;
            ResultDictionary = result.ResultDictionary;
            Error = Value("error");
            Cancelled = ResultDictionary.ContainsKey("cancelled");
        }

        public string Error { get; private set; }

        public IDictionary<string, object> ResultDictionary { get; private set; }

        public string RawResult { get; private set; }

        public bool Cancelled { get; private set; }

        protected string Value(string key)
        {
            object value;
            return ResultDictionary.TryGetValue(key, out value) ? value as string : null;
        }
    }

    internal class AppLinkResult : ResultBase, IAppLinkResult
    {
        internal AppLinkResult(ResultContainer result) : base(result)
        {
            Url = Value("url");
            TargetUrl = Value("target_url");
            Ref = Value("ref");
            Extras = new Dictionary<string, object>();
        }

        public string Url { get; private set; }

        public string TargetUrl { get; private set; }

        public string Ref { get; private set; }

        public IDictionary<string, object> Extras { get; private set; }
    }

    internal class AccessTokenRefreshResult : ResultBase, IAccessTokenRefreshResult
    {
        internal AccessTokenRefreshResult(ResultContainer result, AccessToken token) : base(result)
        {
            AccessToken = token;
        }

        public AccessToken AccessToken { get; private set; }
    }

    public sealed class FB
    {
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            AnswerNoAppLink(callback);
        }

        static void AnswerNoAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            Dictionary<string, object> answer = new Dictionary<string, object>();
            answer["url"] = string.Empty;
            if (callback != null) callback(new AppLinkResult(new ResultContainer(answer)));
        }

        public sealed class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                AnswerNoAppLink(callback);
            }

            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
            {
                AccessToken token = AccessToken.CurrentAccessToken;
                Dictionary<string, object> answer = new Dictionary<string, object>();
                if (token == null)
                {
                    answer["error"] = "No current access token";
                }
                else
                {
                    answer["access_token"] = token.TokenString;
                    answer["user_id"] = token.UserId;
                }
                if (callback != null) callback(new AccessTokenRefreshResult(new ResultContainer(answer), token));
            }
        }
    }
}

namespace Facebook.Unity.Example
{
    /// <summary>
    /// Base of the example menus: GetGui draws the buttons each OnGUI pass (GUILayout.Button, so a
    /// host click works); HandleResult keeps the answer's text in LastResponse and logs it.
    /// </summary>
    internal abstract class MenuBase : MonoBehaviour
    {
        protected string LastResponse { get; set; } = string.Empty;

        protected abstract void GetGui();

        protected bool Button(string label)
        {
            return GUILayout.Button(label);
        }

        protected void HandleResult(IResult result)
        {
            if (result == null)
            {
                LastResponse = "Null Response";
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                LastResponse = "Error Response:\n" + result.Error;
            }
            else if (result.Cancelled)
            {
                LastResponse = "Cancelled Response:\n" + result.RawResult;
            }
            else
            {
                LastResponse = "Success Response:\n" + result.RawResult;
            }
            Debug.Log(GetType().Name + " " + LastResponse);
        }

        void OnGUI()
        {
            GetGui();
        }
    }
}
