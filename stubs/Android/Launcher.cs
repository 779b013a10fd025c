// Stand-in for the phone's launcher: starts the app's main activity on the main thread and turns
// each line of input into what the user does: tap, open <url>, back, home, offline, online.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.OS;
using Plugin.Connectivity;
using Xamarin.Forms.Platform.Android;

namespace Android
{
    public static class Launcher
    {
        public static void Run(TextReader input, Assembly app)
        {
            var looper = Looper.Main = new Looper();
            var type = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var activity = (FormsAppCompatActivity)Activator.CreateInstance(type);
            looper.Post(() => activity.OnCreate(null));
            new Thread(() =>
            {
                for (string line; (line = input.ReadLine()) != null;)
                {
                    var words = line.Split(' ', 2);
                    Do(words[0] switch
                    {
                        "tap" => activity.Tap,
                        "open" => () => activity.Open(words[1]),
                        "back" => activity.OnBackPressed,
                        "home" => activity.OnPause,
                        "offline" or "online" => () => CrossConnectivity.Current.IsConnected = line == "online",
                        _ => () => { },
                    });
                }
                Do(activity.Finish);
            }) { IsBackground = true }.Start();
            looper.Loop();

            // Runs one action of the user's, then waits until the main thread has nothing left to do.
            void Do(Action action)
            {
                var done = new ManualResetEventSlim();
                void idle()
                {
                    if (looper.Pending > 0) looper.Post(idle);
                    else done.Set();
                }
                looper.Post(action);
                looper.Post(idle);
                done.Wait();
            }
        }
    }
}
