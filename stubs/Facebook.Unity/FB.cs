// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB.Init succeeds, a login with read
// permissions completes for a local user, and nothing leaves the machine. Answers arrive on a
// following frame, as the SDK's do. As the SDK keeps its access token on the device, a login lasts
// until LogOut: Init finds it again in the persistent data folder after a restart.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult
    {
        string Error { get; }
        bool Cancelled { get; }
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        internal AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
    }

    public static class FB
    {
        /// <summary>The id of the local user that every login signs in.</summary>
        public const string LocalUserId = "100000000000001";

        static FB()
        {
            Engine.ResetHooks += () =>
            {
                IsInitialized = false;
                AccessToken.CurrentAccessToken = null;
            };
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        static string TokenFile { get { return System.IO.Path.Combine(Application.persistentDataPath, "standin-facebook-token"); } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            NativeCallbacks.Post(() =>
            {
                IsInitialized = true;
                if (System.IO.File.Exists(TokenFile))
                    AccessToken.CurrentAccessToken = new AccessToken(System.IO.File.ReadAllText(TokenFile), LocalUserId);
                if (onInitComplete != null) onInitComplete();
            });
        }

        /// <summary>Logs an app activation; there is nowhere to send it.</summary>
        public static void ActivateApp()
        {
            CheckInitialized();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            CheckInitialized();
            NativeCallbacks.Post(() =>
            {
                AccessToken.CurrentAccessToken = new AccessToken(Guid.NewGuid().ToString("N"), LocalUserId);
                System.IO.File.WriteAllText(TokenFile, AccessToken.CurrentAccessToken.TokenString);
                if (callback != null) callback(new LoginResult(AccessToken.CurrentAccessToken));
            });
        }

        public static void LogPurchase(float priceAmount, string priceCurrency, Dictionary<string, object> parameters) { }

        public static void LogOut()
        {
            CheckInitialized();
            AccessToken.CurrentAccessToken = null;
            System.IO.File.Delete(TokenFile);
        }

        static void CheckInitialized()
        {
            if (!IsInitialized) throw new InvalidOperationException("Facebook is not initialised: call FB.Init() first.");
        }

        class LoginResult : ILoginResult
        {
            public LoginResult(AccessToken token) { AccessToken = token; }

            public string Error { get { return null; } }
            public bool Cancelled { get { return false; } }
            public AccessToken AccessToken { get; private set; }
        }
    }
}
