/*
 * On Android, collects the package names of installed apps through Unity's Java bridge; on other
 * platforms it returns fixed placeholder lists. Init looks up the current activity, its package
 * manager and the installed package list, and keeps them in static fields. GetAllAsArray runs Init
 * on its first call or when doRefresh is true, then reads the cached Java list, so without a
 * refresh later calls see the same snapshot. GetAllAsString builds on GetAllAsArray and joins the
 * names with commas. GetDeviceIdentifier picks Unity's device unique identifier on Android and a
 * placeholder string elsewhere.
 */
namespace WelroRo.Local
{
    using System.Collections.Generic;
    using UnityEngine;

    public class Ecosystem
    {
        static AndroidJavaClass unityPlayer;
        static AndroidJavaObject currentActivity;

        static AndroidJavaObject packageManager;
        static AndroidJavaObject appList;
        static AndroidJavaObject appInfo;

        /// <summary>
        /// Shared by every caller of the static methods; once true, GetAllAsArray reuses the Java
        /// objects fetched by the last Init.
        /// </summary>
        static bool isInit = false;

        static void Init()
        {
            // Set before the platform check, although Init is only called from the Android branch.
            isInit = true;
            if (Application.platform == RuntimePlatform.Android)
            {
                unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

                packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
                // Getting all the packages
                appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
            }
        }


        /// <summary>
        /// Gets the installed applications landscape.
        /// </summary>
        /// <returns>The installed applications landscape.</returns>
        public static string[] GetAllAsArray(bool doRefresh = false)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                var installedEcosystem = new List<string>();
                // The non-short-circuit `|` evaluates both bools, which gives the same result as
                // `||` here; a refresh is the only way to pick up apps installed after the first
                // call.
                if (!isInit|doRefresh)
                {
                    Init();
                }
                // The loop bound comes from the Java list's own size, so each index passed to
                // "get" is in range.
                int count = appList.Call<int>("size");

                for (int i = 0; i < count; i++)
                {
                    // The static appInfo is overwritten on each pass and still holds the last
                    // package's info after the loop.
                    appInfo = appList.Call<AndroidJavaObject>("get", i);
                    string packageName = appInfo.Get<string>("packageName");
                    installedEcosystem.Add(packageName);
                }

                return installedEcosystem.ToArray();
            }
            else
                return new string[] { "com.dev1.game1.dummy", "com.dev2.game2.dummy", "com.dev3.game3.dummy" };
        }


        /// <summary>
        /// Gets the installed applications landscape.
        /// </summary>
        /// <returns>The installed applications landscape.</returns>
        public static string GetAllAsString(bool doRefresh = false)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                string[] installed = GetAllAsArray(doRefresh);
                System.Text.StringBuilder ecoStringBuilder = new System.Text.StringBuilder();

                for (int i = 0; i < installed.Length; i++)
                {
                    ecoStringBuilder.Append(installed[i]);
                    // Each name is followed by a comma, for example {"a","b"} gives "a,b," before
                    // the trailing comma is trimmed below.
                    ecoStringBuilder.Append(",");
                }

                // Trims the final comma so "a,b," becomes "a,b"; with no installed packages the
                // builder is empty and Remove(-1, 1) throws ArgumentOutOfRangeException.
                ecoStringBuilder.Remove(ecoStringBuilder.Length - 1, 1);

                return ecoStringBuilder.ToString();
            }
            else
                return "com.dev1.game1.dummy, com.dev2.game2.dummy, com.dev3.game3.dummy";
        }


        public static string GetDeviceIdentifier()
        {
            string deviceIdentifier;
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                deviceIdentifier = "dummyIdentifier";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                deviceIdentifier = SystemInfo.deviceUniqueIdentifier;
            }
            else
            {
                deviceIdentifier = "otherPlatformDummyIdentifier";
            }

            return deviceIdentifier;
        }
    }
}
