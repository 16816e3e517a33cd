/*
 * Opens a URL by sending a view intent from MainActivity, which lets Android pick the app that
 * handles the link.
 */
using Android.Content;
using ElsaRel.Services;
using System;
using Android.Net;
using Plugin.CurrentActivity;

namespace ElsaRel.Droid.Services
{
    public class Browser : IBrowser
    {
        public void Show(string url)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            MainActivity.Instance.StartActivity(intent);
        }
    }
}
