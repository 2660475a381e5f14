// Stand-in for the native share plugin (Java class ralvetro.com.nativeshare.NativeShare), reached
// through AndroidJavaClass: the PNG is written to a file in the temp directory and the share printed.
using System;
using System.IO;

namespace ralvetro.com.nativeshare
{
    public static class NativeShare
    {
        public static void shareImage(string title, string message, string base64Png)
        {
            string path = Path.Combine(Path.GetTempPath(), "shared_screenshot.png");
            File.WriteAllBytes(path, Convert.FromBase64String(base64Png));
            Console.WriteLine("[Share] " + title + " | " + message + " | " + path);
        }
    }
}
