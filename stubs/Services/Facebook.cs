// Stand-in for the Facebook SDK (Facebook.Unity): init, app activation, link share and app
// invite. Every call answers FB.answer: "success" (default), "cancel" or "fail".
using System;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);

    public interface IShareResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    public interface IAppInviteResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    internal class Result : IShareResult, IAppInviteResult
    {
        public bool Cancelled { get { return FB.answer == "cancel"; } }
        public string Error { get { return FB.answer == "fail" ? "failed" : null; } }
    }

    public static class FB
    {
        public static string answer = "success";

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Console.WriteLine("[Facebook] initialized");
            // Init completes inside the call in this stub: it runs onInitComplete at once and
            // never calls onHideUnity. The Facebook SDK finishes initializing asynchronously and
            // calls the callback later.
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("[Facebook] app activated");
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Console.WriteLine("[Facebook] share " + contentTitle + " | " + contentDescription + " | " + contentURL + ": " + answer);
            callback(new Result());
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                Console.WriteLine("[Facebook] invite " + appLinkUrl + ": " + answer);
                callback(new Result());
            }
        }
    }
}
