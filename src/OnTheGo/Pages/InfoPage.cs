/*
 * Shows a web page in a WebView under the shared header. The page loads on creation and again
 * whenever the menu's refresh item is chosen; the home button closes the activity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace GOTrain
{
    [Activity(Label = "Information and Notices", ScreenOrientation = ScreenOrientation.Portrait)]
    public class InfoPage : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.InfoPage);
            SupportFunctions gSupport = new SupportFunctions();
            gSupport.SetUpHeader(this, "  Information Page", false);
            LoadPage();
        }
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu_main, menu);
            return true;
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
                case Resource.Id.menu_refresh:
                    LoadPage();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// The WebView is looked up on each call, which works once SetContentView has run.
        /// JavaScript is enabled before every load, and each refresh loads the same address from
        /// scratch.
        /// </summary>
        private void LoadPage()
        {
            Android.Webkit.WebView union = FindViewById<Android.Webkit.WebView>(Resource.Id.WebPage);

            union.Settings.JavaScriptEnabled = true;

            union.LoadUrl("http://www.transitinfo.example:80/information/feedback");
        }

    }
}
