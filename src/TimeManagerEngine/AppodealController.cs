/*
 * Keeps per-platform app key strings in static fields and offers a static Init entry point for
 * startup code.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class AppodealController
    {
        [SerializeField] static string m_AndroidAppKey = "YOUR_ANDROID_APP_KEY";
        [SerializeField] static string m_iOSAppKey = "YOUR_IOS_APP_KEY";
        public static void Init()
        {
        }
    }

}
