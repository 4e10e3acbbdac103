// The Android host stand-in's launcher: starts the app's launcher activity as a phone's home screen
// does, then runs one typed command a line (see README) and prints the top screen after each.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Gms.Ads;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidHost;

public static class Launcher
{
    public static void Main()
    {
        Host.Launch(Assembly.Load("OnTheGo.Android"));
        Show();
        String line;
        while (Host.Top != null && (line = Console.ReadLine()) != null)
        {
            String[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            try
            {
                Run(words);
                Show();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    private static void Run(String[] words)
    {
        int Id() => Resources.IdOf("Id", words[1]);
        int Number(int index) => int.Parse(words[index]);
        switch (words[0])
        {
            case "click": Host.Click(Id()); break;
            case "select": Host.Select(Id(), Number(2)); break;
            case "item": Host.Item(Id(), Number(2)); break;
            case "menu": Host.Menu(Id()); break;
            case "home": Host.Menu(Android.Resource.Id.Home); break;
            case "back": Host.Back(); break;
            case "tab": Host.Tab(Number(1)); break;
            case "refresh": Host.Refresh(Id()); break;
            case "scroll": Host.Scroll(Id(), Number(2)); break;
            case "start": Host.Start(words[1]); break;
            case "show": break;
            default: throw new ArgumentException("commands: click ID, select ID N, item ID N, menu ID, home, back, tab N, refresh ID, scroll ID Y, start ACTIVITY, show");
        }
    }

    // The top screen as text
    private static void Show()
    {
        Activity top = Host.Top;
        if (top == null)
        {
            Console.WriteLine("(home screen: the app has closed)");
            return;
        }
        ActionBar bar = top.ActionBar;
        Console.WriteLine("== " + top.GetType().Name + " \"" + bar.Title + "\"" + (bar.IsShowing ? "" : " (action bar hidden)"));
        for (int i = 0; i < bar.Tabs.Count; i++)
            Console.WriteLine("  tab " + i + " \"" + bar.Tabs[i].Text + "\"" + (bar.Tabs[i] == bar.SelectedTab ? " (selected)" : ""));
        foreach (MenuItem item in bar.IsShowing ? top.Menu.Items : new List<MenuItem>())
            Console.WriteLine("  menu " + Resources.NameOf("Id", item.ItemId) + " \"" + item.Title + "\"");
        if (top.ContentView != null)
            Print(top.ContentView, "  ");
        foreach (ProgressDialog dialog in Host.Dialogs)
            Console.WriteLine("dialog: " + dialog.Title + " - " + dialog.Message);
        foreach (String toast in Host.Toasts)
            Console.WriteLine("toast: " + toast);
        foreach (Intent intent in Host.SystemIntents)
            Console.WriteLine("sent to the system: " + Describe(intent));
        Host.Toasts.Clear();
        Host.SystemIntents.Clear();
    }

    private static void Print(View view, String indent)
    {
        if (view.Id != 0)
            Console.WriteLine(indent + Resources.NameOf("Id", view.Id) + " " + view.GetType().Name + State(view)
                + (view.Visibility == ViewStates.Visible ? "" : " (" + view.Visibility.ToString().ToLower() + ")"));
        if (view is AdapterView list && list.Adapter != null)
        {
            for (int i = 0; i < list.Adapter.Count; i++)
                Console.WriteLine(indent + "  " + (Selected(list) == i ? "> " : "- ") + Texts(list.Adapter.GetView(i, null, null)));
        }
        if (view is ViewGroup group)
        {
            foreach (View child in group.Children)
                Print(child, indent + "  ");
        }
    }

    private static int Selected(AdapterView view) => view is Spinner spinner ? spinner.SelectedItemPosition : ((ListView)view).SelectionFromTop;

    private static String State(View view)
    {
        switch (view)
        {
            case TextView text:
                return " \"" + text.Text + "\"" + (text.TextColor == null ? "" : " colour " + text.TextColor);
            case ImageView image:
                return image.ImageResource == 0 ? "" : " image " + typeof(Android.Resource.Drawable).GetFields().First(f => (int)f.GetRawConstantValue() == image.ImageResource).Name;
            case WebView web:
                return " url " + web.Url + ", loads " + web.Loads + (web.Settings.JavaScriptEnabled ? ", JavaScript on" : "");
            case SwipeRefreshLayout swipe:
                return (swipe.Enabled ? " pull enabled" : " pull disabled") + (swipe.Refreshing ? ", refreshing" : "");
            case AdView ad:
                return " app id " + MobileAds.ApplicationCode;
            default:
                return "";
        }
    }

    // The texts of a view and the views in it
    private static String Texts(View view)
    {
        IEnumerable<View> all = new[] { view }.Concat(view is ViewGroup group ? group.Children : Enumerable.Empty<View>());
        return String.Join(" | ", all.OfType<TextView>().Select(t => t.Text + (t.TextColor == null ? "" : " (" + t.TextColor + ")")));
    }

    private static String Describe(Intent intent)
    {
        String extras = String.Join(", ", intent.Extras.Select(e => e.Key + "=" + (e.Value is Intent inner ? "[" + Describe(inner) + "]" : "\"" + e.Value + "\"")));
        return intent.Action + (intent.Type == null ? "" : " type " + intent.Type) + " {" + extras + "}";
    }
}
