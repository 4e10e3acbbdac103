// Stand-in for the Android host's runtime: the main looper, the activity stack, the intents sent to
// the system, the toasts and dialogs shown, and the device's data folder (ANDROID_DATA_DIR).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
    // The main looper: the thread that runs the app runs its posted work too
    public class Looper : SynchronizationContext
    {
        private readonly Queue<Action> gQueue = new Queue<Action>();
        private int gPending;

        /// <summary>
        /// Unlike the base SynchronizationContext, which hands work to the thread pool, posted work
        /// waits here for RunUntilIdle to run it on that method's thread.
        /// </summary>
        public override void Post(SendOrPostCallback d, Object state)
        {
            lock (gQueue)
            {
                gQueue.Enqueue(() => d(state));
                Monitor.PulseAll(gQueue);
            }
        }

        public override void OperationStarted()
        {
            lock (gQueue)
            {
                gPending++;
            }
        }

        public override void OperationCompleted()
        {
            lock (gQueue)
            {
                gPending--;
                Monitor.PulseAll(gQueue);
            }
        }

        // Runs the queued work until none is queued and no operation is pending
        public void RunUntilIdle(TimeSpan limit)
        {
            SetSynchronizationContext(this);
            DateTime deadline = DateTime.UtcNow + limit;
            // Android's looper runs until it is quit. This one returns once nothing is queued and
            // nothing is pending, and throws if it must keep waiting for pending work past the
            // limit.
            while (true)
            {
                Action next;
                lock (gQueue)
                {
                    while (gQueue.Count == 0)
                    {
                        TimeSpan left = deadline - DateTime.UtcNow;
                        if (gPending == 0)
                            return;
                        if (left <= TimeSpan.Zero)
                            throw new TimeoutException("The app is still busy after " + limit);
                        Monitor.Wait(gQueue, left);
                    }
                    next = gQueue.Dequeue();
                }
                next();
            }
        }
    }

    public static class Host
    {
        public static readonly Looper MainLooper = new Looper();
        public static readonly List<Activity> Activities = new List<Activity>();
        public static readonly List<Intent> SystemIntents = new List<Intent>();
        public static readonly List<String> Toasts = new List<String>();
        public static readonly List<ProgressDialog> Dialogs = new List<ProgressDialog>();
        public static Assembly App { get; private set; }

        public static Activity Top => Activities.LastOrDefault();

        public static String AppFolder => Path.GetDirectoryName(App.Location);

        public static String DataFolder
        {
            get
            {
                String folder = Environment.GetEnvironmentVariable("ANDROID_DATA_DIR") ?? Path.Combine(AppFolder, "data");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        // Starts the app's launcher activity, as the home screen does
        public static Activity Launch(Assembly app)
        {
            App = app;
            Activities.Clear();
            SystemIntents.Clear();
            Toasts.Clear();
            Dialogs.Clear();
            return Start(app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
        }

        // Starts an activity by its class name, as `am start` does
        public static Activity Start(String name)
        {
            return Start(App.GetTypes().Single(t => typeof(Activity).IsAssignableFrom(t) && (t.Name == name || t.FullName == name)));
        }

        private static Activity Start(Type type)
        {
            Run(() => StartActivity(new Intent(Top, type)));
            return Top;
        }

        // Runs an action on the main looper, then the looper until the app is idle
        public static void Run(Action action)
        {
            MainLooper.Post(_ => action(), null);
            MainLooper.RunUntilIdle(TimeSpan.FromSeconds(30));
        }

        internal static void StartActivity(Intent intent)
        {
            if (intent.Component == null)
            {
                // An intent with no component is only recorded, whereas Android would resolve it
                // to an app that handles its action.
                SystemIntents.Add(intent);
                return;
            }
            MainLooper.Post(_ =>
            {
                Activity activity = (Activity)Activator.CreateInstance(intent.Component);
                activity.Intent = intent;
                Activities.Add(activity);
                activity.Create();
            }, null);
        }

        public static T View<T>(int id) where T : View
        {
            return Top.FindViewById<T>(id) ?? throw new ArgumentException("No view " + Resources.NameOf("Id", id) + " on this screen");
        }

        public static void Click(int id) => Run(() => View<View>(id).PerformClick());

        public static void Select(int id, int position) => Run(() => View<Spinner>(id).SetSelection(position));

        public static void Item(int id, int position) => Run(() => View<ListView>(id).PerformItemClick(position));

        public static void Refresh(int id) => Run(() => View<SwipeRefreshLayout>(id).Pull());

        public static void Scroll(int id, int y) => Run(() => View<View>(id).ScrollTo(0, y));

        public static void Back() => Run(() => Top.Finish());

        public static void Tab(int index) => Run(() => Top.ActionBar.SelectTab(Top.ActionBar.Tabs[index]));

        // An action bar item, or its home button (Android.Resource.Id.Home); a hidden bar has none
        public static void Menu(int id)
        {
            if (!Top.ActionBar.IsShowing)
                throw new InvalidOperationException("The action bar is hidden");
            IMenuItem item = id == Android.Resource.Id.Home ? new MenuItem(id, "") : Top.Menu.FindItem(id);
            Run(() => Top.OnOptionsItemSelected(item ?? throw new ArgumentException("No menu item " + Resources.NameOf("Id", id))));
        }
    }
}
