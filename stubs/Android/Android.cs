// Stand-in for the phone: the members of Android's API that the Android head calls, and the main
// thread that the activity and Xamarin.Forms run on.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Android.OS;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity
    {
        protected internal virtual void OnCreate(Bundle savedInstanceState) { }

        protected internal virtual void OnPause() { }

        protected internal virtual void OnDestroy() { }

        public virtual void OnBackPressed() => Finish();

        public void Finish()
        {
            OnDestroy();
            Console.WriteLine("app closed");
            Looper.Main.Quit = true;
        }

        public void FinishAffinity() => Finish();
    }
}

namespace Android.OS
{
    public class Bundle { }

    /// <summary>The main thread: runs what is posted to it, one action at a time, until Quit.</summary>
    sealed class Looper : SynchronizationContext
    {
        internal static Looper Main;
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        internal Thread Thread = Thread.CurrentThread;
        internal bool Quit;

        internal int Pending => queue.Count;

        internal void Post(Action action) => queue.Add(action);

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        internal void Loop()
        {
            SetSynchronizationContext(this);
            while (!Quit)
                queue.Take()();
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}
