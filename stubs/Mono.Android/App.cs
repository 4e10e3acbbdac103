// Stand-in for Android.App: activities, their action bar and tabs, fragments and progress dialogs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using AndroidHost;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public String Label { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Activity : Context
    {
        public Activity()
        {
            ActionBar = new ActionBar(GetType().GetCustomAttribute<ActivityAttribute>()?.Label);
            FragmentManager = new FragmentManager(this);
        }

        public Intent Intent { get; internal set; }
        public ActionBar ActionBar { get; }
        public FragmentManager FragmentManager { get; }
        public Menu Menu { get; } = new Menu();
        public View ContentView { get; private set; }
        public Color TitleColor { get; set; }
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public MenuInflater MenuInflater => new MenuInflater();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public void SetContentView(int layoutResID) => ContentView = LayoutInflater.Inflate(layoutResID, null);

        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);

        /// <summary>
        /// Finish removes the activity from the host's list at once and runs no callbacks; on
        /// Android, finishing is carried out later through OnPause, OnStop and OnDestroy.
        /// </summary>
        public void Finish() => Host.Activities.Remove(this);

        internal void Create()
        {
            // Only OnCreate, with a null bundle, and then the options menu run here; unlike
            // Android's lifecycle, no OnStart or OnResume follows.
            OnCreate(null);
            OnCreateOptionsMenu(Menu);
        }
    }

    public enum ActionBarNavigationMode
    {
        Standard,
        List,
        Tabs
    }

    public class ActionBar
    {
        public ActionBar(String title)
        {
            Title = title;
        }

        public String Title { get; set; }
        public bool IsShowing { get; private set; } = true;
        public ActionBarNavigationMode NavigationMode { get; set; }
        public List<Tab> Tabs { get; } = new List<Tab>();
        public Tab SelectedTab { get; private set; }

        public void Hide() => IsShowing = false;

        // Colours, icons and the up indicator: nothing is drawn here
        public void SetBackgroundDrawable(Drawable d)
        {
        }

        public void SetStackedBackgroundDrawable(Drawable d)
        {
        }

        public void SetIcon(int resId)
        {
        }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
        }

        public void SetHomeAsUpIndicator(int resId)
        {
        }

        public Tab NewTab() => new Tab();

        // In tabs mode the first tab added is selected at once
        public void AddTab(Tab tab)
        {
            Tabs.Add(tab);
            if (NavigationMode == ActionBarNavigationMode.Tabs && Tabs.Count == 1)
                SelectTab(tab);
        }

        /// <summary>
        /// TabSelected fires on every call, even for the tab already selected, and the previous tab
        /// gets no event; Android raises TabReselected or TabUnselected in those cases.
        /// </summary>
        public void SelectTab(Tab tab)
        {
            SelectedTab = tab;
            tab.Selected();
        }

        public class Tab
        {
            public String Text { get; private set; }
            public event EventHandler<TabEventArgs> TabSelected;

            public Tab SetText(String text)
            {
                Text = text;
                return this;
            }

            internal void Selected() => TabSelected?.Invoke(this, new TabEventArgs());
        }

        public class TabEventArgs : EventArgs
        {
        }
    }

    public class Fragment
    {
        public Activity Activity { get; internal set; }
        public View View { get; internal set; }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
    }

    public class FragmentManager
    {
        private readonly Activity gActivity;
        private readonly List<KeyValuePair<int, Fragment>> gAdded = new List<KeyValuePair<int, Fragment>>();

        internal FragmentManager(Activity activity)
        {
            gActivity = activity;
        }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        // The fragment added to that container last
        public T FindFragmentById<T>(int id) where T : Fragment => (T)gAdded.Last(f => f.Key == id).Value;

        internal void Attach(int containerId, Fragment fragment)
        {
            ViewGroup container = gActivity.FindViewById<ViewGroup>(containerId);
            fragment.Activity = gActivity;
            fragment.OnCreate(null);
            fragment.View = fragment.OnCreateView(gActivity.LayoutInflater, container, null);
            if (fragment.View != null)
                container.AddView(fragment.View);
            gAdded.Add(new KeyValuePair<int, Fragment>(containerId, fragment));
        }

        // The fragments added to that container go, with their views
        internal void Remove(int containerId)
        {
            ViewGroup container = gActivity.FindViewById<ViewGroup>(containerId);
            gAdded.Where(f => f.Key == containerId).ToList().ForEach(f => container.Children.Remove(f.Value.View));
            gAdded.RemoveAll(f => f.Key == containerId);
        }
    }

    public class FragmentTransaction
    {
        private readonly FragmentManager gManager;
        private readonly List<Action> gSteps = new List<Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            gManager = manager;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment)
        {
            gSteps.Add(() => gManager.Attach(containerViewId, fragment));
            return this;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            gSteps.Add(() => gManager.Remove(containerViewId));
            return Add(containerViewId, fragment);
        }

        // Runs through the looper, as on Android
        public int Commit()
        {
            Host.MainLooper.Post(_ => gSteps.ForEach(step => step()), null);
            // A fixed 0 here; Android's Commit returns the back stack entry id, or a negative
            // number when the transaction was not added to the back stack.
            return 0;
        }
    }

    public class ProgressDialog
    {
        public ProgressDialog(Context context)
        {
        }

        public String Title { get; private set; }
        public String Message { get; private set; }

        public void SetTitle(String title) => Title = title;

        public void SetMessage(String message) => Message = message;

        public void Show() => Host.Dialogs.Add(this);

        public void Dismiss() => Host.Dialogs.Remove(this);
    }
}
