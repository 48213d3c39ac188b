// Stand-in for the Facebook SDK for Unity (Facebook.Unity: FB, AccessToken and the result types).
// No sign-in service is reached: nobody is signed in until the player signs in through FB.LogIn...,
// which signs in a local user whose token is made here and is no real Facebook token.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IAccessTokenRefreshResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IShareResult : IResult
    {
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }

        internal AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }
    }

    internal class Result : ILoginResult, IAccessTokenRefreshResult, IShareResult
    {
        public string Error { get; set; }

        public bool Cancelled { get; set; }

        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(callback);
        }

        private static void LogIn(FacebookDelegate<ILoginResult> callback)
        {
            Result result = new Result();
            if (!IsInitialized)
            {
                result.Error = "FB.Init has not been called";
            }
            else
            {
                if (AccessToken.CurrentAccessToken == null)
                {
                    AccessToken.CurrentAccessToken = new AccessToken(NewToken(), "local-" + Guid.NewGuid().ToString("N").Substring(0, 12));
                }
                result.AccessToken = AccessToken.CurrentAccessToken;
            }
            if (callback != null) callback(result);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Console.WriteLine("[FB] purchase " + logPurchase + " " + currency);
        }

        internal static string NewToken()
        {
            return "stand-in-" + Guid.NewGuid().ToString("N");
        }

        public static class Mobile
        {
            // Hands the signed-in user a fresh stand-in token; with nobody signed in it answers an
            // error.
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
            {
                Result result = new Result();
                if (AccessToken.CurrentAccessToken == null)
                {
                    result.Error = "Not logged in";
                }
                else
                {
                    AccessToken.CurrentAccessToken = new AccessToken(NewToken(), AccessToken.CurrentAccessToken.UserId);
                    result.AccessToken = AccessToken.CurrentAccessToken;
                }
                if (callback != null) callback(result);
            }
        }
    }
}
