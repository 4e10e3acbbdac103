/*
 * Shows a remote web page in a WebView wrapped by a pull-to-refresh layout. Pulling down reloads
 * the page, and a scroll listener enables the pull gesture only while the page is at its top. The
 * menu's refresh item loads the start address again, and home closes the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Support.V4.Widget;
using Android.OS;

namespace GOTrain
{
    [Activity(Label = "Sell & Go Marketplace", ScreenOrientation = ScreenOrientation.Portrait)]
    public class Marketplace : Activity
    {
        SwipeRefreshLayout swipeLayout;
        Android.Webkit.WebView union;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Marketplace);
            ActionBar.Hide();
            SupportFunctions gSupport = new SupportFunctions();
            gSupport.SetUpHeader(this, "  Marketplace", false);

            swipeLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeContainer);
            union = FindViewById<Android.Webkit.WebView>(Resource.Id.WebPage);

            // Without this check, pulling down in the middle of the page would start a refresh
            // instead of scrolling the page up.
            union.ViewTreeObserver.ScrollChanged +=  (object sender, System.EventArgs EventArgs) => {
                // Determine whether we are scrolled all the way to the top
                if (union.ScrollY == 0)
                {
                    swipeLayout.Enabled = true;
                }
                else 
                {
                    swipeLayout.Enabled = false;
                }
             };

            // Refreshing is cleared as soon as Reload starts, not when the page finishes loading,
            // so the spinner only flashes.
            swipeLayout.Refresh += (a, c) => { 
                union.Reload();
                swipeLayout.Refreshing= false;
                };

            LoadPage();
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

        private void LoadPage()
        {
            union.Settings.JavaScriptEnabled = true;
            // A plain WebViewClient keeps link navigation inside this WebView instead of handing
            // it to another app.
            union.SetWebViewClient(new Android.Webkit.WebViewClient());

            union.LoadUrl("https://203.0.113.10:8000/home");
        }

    }
}
