// 대역(stand-in): 기기의 Java 객체. UnityPlayer.currentActivity, getContentResolver,
// Settings$Secure.getString(resolver, "android_id")만 안다. android_id는 기기(머신) 이름에서 만든 id다.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName) { return (T)Invoke(fieldName, null); }
        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

        object Invoke(string member, object[] args)
        {
            switch (className + "." + member)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity": return new AndroidJavaObject("android.app.Activity");
                case "android.app.Activity.getContentResolver": return new AndroidJavaObject("android.content.ContentResolver");
                case "android.provider.Settings$Secure.getString":
                    byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + args[1]));
                    return Convert.ToHexString(hash, 0, 8).ToLowerInvariant();
            }
            // Any other class or member throws here, where Unity would forward the call to Java.
            throw new NotSupportedException("AndroidJavaObject: " + className + "." + member);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
