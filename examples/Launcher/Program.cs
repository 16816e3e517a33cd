// Starts the Android device stand-in with the app's launcher activity (its MainLauncher) and hands it the terminal:
// commands are read from standard input, the screen is printed to standard output.
using System;
using System.Linq;
using System.Reflection;
using Android.App;

Type launcher = typeof(ElsaRel.Droid.MainActivity).Assembly.GetTypes()
    .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
DeviceHost.Run(launcher, Console.In);
