// Stand-in for the Facebook SDK (Facebook.Unity): sign-in is plain. A login answers "cancelled, not logged in" on the
// next frame, unless a test's own call has set the result with FB.SetLoginResultForTest.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public AccessToken(string userId, IEnumerable<string> permissions)
        {
            UserId = userId;
            Permissions = new List<string>(permissions);
        }

        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    public static class FB
    {
        static string testUserId;

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>For tests only: the next login succeeds as this user (null: the next login is cancelled).</summary>
        public static void SetLoginResultForTest(string userId) { testUserId = userId; }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            string user = testUserId;
            testUserId = null;
            List<string> perms = permissions == null ? new List<string>() : new List<string>(permissions);
            Debug.Log("FB.LogInWithReadPermissions(" + string.Join(",", perms) + ")");
            Engine.Post(() =>
            {
                AccessToken.CurrentAccessToken = user == null ? null : new AccessToken(user, perms);
                if (callback != null) callback(new LoginResult(AccessToken.CurrentAccessToken));
            });
        }

        sealed class LoginResult : ILoginResult
        {
            public LoginResult(AccessToken token) { AccessToken = token; }
            public AccessToken AccessToken { get; private set; }
            public string Error { get { return null; } }
            public bool Cancelled { get { return AccessToken == null; } }
            public string RawResult { get { return AccessToken == null ? "{\"cancelled\":true}" : "{\"user_id\":\"" + AccessToken.UserId + "\"}"; } }
        }
    }
}
