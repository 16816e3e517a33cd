/*
 * Reports the installed package's version name, read from the package manager through
 * MainActivity.Instance on each access.
 */
using System;
using Android.Content.PM;
using Android.Content;

namespace ElsaRel.Droid.Services
{
    class AppInfo : ElsaRel.Services.IAppInfo
    {
        public string Version => MainActivity.Instance.PackageManager.GetPackageInfo(MainActivity.Instance.PackageName, 0).VersionName;
    }
 }
