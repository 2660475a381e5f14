// Stand-in for the native dialog plugin (TheNextFlow.UnityPlugins): the dialog is printed and
// stays open until the host answers it with Answer(accept).
using System;

namespace TheNextFlow.UnityPlugins
{
    public static class MobileNativePopups
    {
        private static bool open;
        private static Action onAccept, onCancel;

        public static void OpenAlertDialog(string title, string message, string accept, string cancel, Action onAccept, Action onCancel)
        {
            MobileNativePopups.onAccept = onAccept;
            MobileNativePopups.onCancel = onCancel;
            open = true;
            Console.WriteLine("[Dialog] " + title + " | " + message + " | " + accept + " / " + cancel);
        }

        /// <summary>Answers the open dialog; false when none is open.</summary>
        public static bool Answer(bool accept)
        {
            if (!open)
                return false;
            open = false;
            Action chosen = accept ? onAccept : onCancel;
            Console.WriteLine("[Dialog] " + (accept ? "accepted" : "cancelled"));
            if (chosen != null) chosen();
            return true;
        }
    }
}
