// Stand-in for the Android permission plugin (Java class com.ralvetro.unitynative.Permission),
// reached through AndroidJavaClass. A request stays open until the host answers it with
// Answer("granted" | "denied" | "denied_forever"), which calls back the NativeActivity object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.ralvetro.unitynative
{
    public static class Permission
    {
        public static HashSet<string> Granted = new HashSet<string>();
        private static string pending;

        public static bool hasPermission(string permission)
        {
            return Granted.Contains(permission);
        }

        public static void requestPermission(string permission)
        {
            pending = permission;
            Console.WriteLine("[Permission] request " + permission);
        }

        /// <summary>Answers the open request; false when none is open or the answer is unknown.</summary>
        public static bool Answer(string answer)
        {
            string callback = answer == "granted" ? "_OnPermissionGranted" : answer == "denied" ? "_OnPermissionDenied"
                : answer == "denied_forever" ? "_OnPermissionDeniedForever" : null;
            if (pending == null || callback == null)
                return false;
            string permission = pending;
            pending = null;
            if (answer == "granted")
                Granted.Add(permission);
            Console.WriteLine("[Permission] " + permission + " " + answer);
            GameObject.Find("NativeActivity").SendMessage(callback, permission);
            return true;
        }
    }
}
