// Stand-in for the Facebook SDK for Unity (Facebook.Unity: FB, AccessToken and the result types).
// No sign-in service is reached: nobody is signed in until the player signs in through FB.LogIn...,
// which signs in the machine's user (or the one the FB_STAND_IN_USER environment variable names) as
// the same local user on every device, with a token made here that is no real Facebook token. As the
// SDK keeps its sign-in on the device, the sign-in is kept in the device's data folder until LogOut,
// and FB.Init signs that user in again.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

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

        // The device's kept sign-in: the signed-in user's id.
        private static string SessionFile
        {
            get { return Path.Combine(Application.persistentDataPath, "facebook-session"); }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (AccessToken.CurrentAccessToken == null && File.Exists(SessionFile))
            {
                AccessToken.CurrentAccessToken = new AccessToken(NewToken(), File.ReadAllText(SessionFile));
            }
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
                    AccessToken.CurrentAccessToken = new AccessToken(NewToken(), "local-" + (Environment.GetEnvironmentVariable("FB_STAND_IN_USER") ?? Environment.UserName));
                    File.WriteAllText(SessionFile, AccessToken.CurrentAccessToken.UserId);
                }
                result.AccessToken = AccessToken.CurrentAccessToken;
            }
            if (callback != null) callback(result);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            File.Delete(SessionFile);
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
