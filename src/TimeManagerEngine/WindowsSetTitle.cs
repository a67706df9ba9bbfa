/*
 * When the component wakes, it finds the top-level window whose title equals the product name and
 * retitles it with the localized string for m_LocalizationKey, using two calls into user32.dll.
 */
using System.Runtime.InteropServices;
using System;
using UnityEngine;
namespace TimeManagerEngine
{
    public class WindowsSetTitle : MonoBehaviour
    {
        [DllImport("user32.dll", EntryPoint = "SetWindowTextW", CharSet = CharSet.Unicode)]
        public static extern bool SetWindowTextW(IntPtr hwnd,String lpString);
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string className, string windowName);

        public string m_LocalizationKey = "windowname_txt_windows_premium";

        void Awake() 
        {
            // A null class name makes FindWindow match on the window title alone.
            IntPtr ptr = FindWindow(null, Application.productName);
            SetWindowTextW(ptr, LocalizationManager.GetLocalizedString(m_LocalizationKey));
        }
    }
}
