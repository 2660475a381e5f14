/*
 * Shares a texture on Android by encoding it as PNG, then base64, and passing it to a static Java
 * shareImage method.
 */
using UnityEngine;

namespace Services.API
{
    public class ShareAPI
    {
        public static void ShareImage(string title, string message, Texture2D texture){
            byte[] data = texture.EncodeToPNG();
            string base64 = System.Convert.ToBase64String(data);
            AndroidJavaClass nativeShare = new AndroidJavaClass("ralvetro.com.nativeshare.NativeShare");
            // The using block disposes the Java class reference after the call.
            using (nativeShare)
            {
                nativeShare.CallStatic("shareImage", title, message, base64);
            }
        }
    }
}
