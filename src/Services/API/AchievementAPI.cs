/*
 * Forwards achievement unlocks with a progress value to a native function linked into the app
 * through the "__Internal" import.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace Services.API
{
    public class AchievementAPI : MonoBehaviour
    {
        [DllImport("__Internal")]
        private static extern void _UnlockAchievement(string achievementID, float progress);

        public static void UnlockAchievement(string achievementID, float progress)
        {
                _UnlockAchievement(achievementID, progress);
        }
    }
}
