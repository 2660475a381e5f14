using UnityEngine;

namespace Services.API
{
    public class ShareAPI
    {
        public static void ShareImage(string title, string message, Texture2D texture){
            // EncodeToPNG needs a readable texture. The PNG crosses to Java as a Base64 string.
            byte[] data = texture.EncodeToPNG();
            string val = System.Convert.ToBase64String(data);
            AndroidJavaClass obj = new AndroidJavaClass("ralvetro.com.nativeshare.NativeShare");
            using (obj)
            {
                obj.CallStatic("shareImage", title, message, val);
            }
        }
    }
}
