// Stand-in for the Facebook SDK (Facebook.Unity), not the real service. Login signs in the account
// of facebook_account.json (copied beside the assembly); with the environment variable
// FACEBOOK_LOGIN_CANCEL=1 the login is cancelled instead. Sharing and app requests are printed.
// Callbacks are called at once; FB.Init (at each launch) forgets the sign-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
    }

    public static class FB
    {
        // The signed-in account (null when signed out).
        static JsonObject account;

        public static void Init()
        {
            LogOut();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Result result = new Result();
            if (Environment.GetEnvironmentVariable("FACEBOOK_LOGIN_CANCEL") == "1")
            {
                result.Cancelled = true;
            }
            else
            {
                string path = Path.Combine(AppContext.BaseDirectory, "facebook_account.json");
                account = JsonNode.Parse(File.ReadAllText(path)).AsObject();
            }
            callback(result);
        }

        /// <summary>
        /// Answers "me" (id, name, email, photo) and "me/friends" ({"data":[{id, name, photo}]}).
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Result result = new Result();
            if (account == null)
            {
                result.Error = "not logged in";
            }
            else if (query == "me")
            {
                JsonObject me = new JsonObject();
                foreach (string key in new[] { "id", "name", "email", "photo" })
                    me[key] = account[key]?.DeepClone();
                result.RawResult = me.ToJsonString();
            }
            else if (query == "me/friends")
            {
                result.RawResult = new JsonObject { ["data"] = account["friends"]?.DeepClone() ?? new JsonArray() }.ToJsonString();
            }
            else
            {
                result.Error = "unknown query " + query;
            }
            callback(result);
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription)
        {
            Debug.Log("FB.ShareLink " + contentURL + " | " + contentTitle + " | " + contentDescription);
        }

        public static void AppRequest(string message, string title)
        {
            Debug.Log("FB.AppRequest " + title + " | " + message);
        }

        public static void LogOut()
        {
            account = null;
        }
    }
}
