/*
 * Hosts two action-bar tabs that swap fragments in one container: the first shows
 * UnionPlatformFragment and the second ServiceFragment. The menu's refresh item reloads the
 * fragment being shown, chosen by the selected tab's text, and writes the time into that item's
 * title. Switching tabs blanks that title, and service-tab reloads are throttled through a static
 * timestamp.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Util;
using Android.Text;
using Android.Content;

namespace GOTrain
{
    [Activity(Label = "Union Platform", ScreenOrientation = ScreenOrientation.Portrait)]
    public class UnionPlatform : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.NavigationMode = ActionBarNavigationMode.Tabs;
            
            SetContentView(Resource.Layout.UnionPlatformContainer);

            SupportFunctions gSupport = new SupportFunctions();

            gComms = new Comms(this);
            gSupport.SetUpHeader(this, "", false);

            Android.App.ActionBar.Tab unionTab = this.ActionBar.NewTab();

            Android.App.ActionBar.Tab srvTab = this.ActionBar.NewTab();



            TextView schedule = new TextView(this);
            schedule.SetText(Resource.String.UP_Information_Padding);
            schedule.SetTextColor(Color.White);
            schedule.SetTextSize(ComplexUnitType.Sp, 14);


            createTabView(this, this.Resources.GetString(Resource.String.UP_Information_Padding));
            createTabView(this, this.Resources.GetString(Resource.String.Service_Status_Padding));

            TextView map = new TextView(this);
            map.SetText(Resource.String.Service_Status_Padding);
            map.SetTextColor(Color.White);
            map.SetTextSize(ComplexUnitType.Sp, 14);
            // Html.FromHtml turns the font tag into a colour span, so the tab label draws in
            // white.
            unionTab.SetText(Html.FromHtml("<font color=\"#FFFFFF\">"+this.Resources.GetString(Resource.String.UP_Information_Padding)+"</font>"));
            srvTab.SetText(Html.FromHtml("<font color=\"#FFFFFF\">" + this.Resources.GetString(Resource.String.Service_Status_Padding) + "</font>")); 

            // Each selection builds a fresh fragment and replaces whatever is in the container, so
            // the new fragment fetches its data again in its own OnCreateView.
            unionTab.TabSelected += delegate (object sender, Android.App.ActionBar.TabEventArgs args) {
                 ClearRefreshMessage();
                UnionPlatformFragment schedFrag = new UnionPlatformFragment();
                FragmentTransaction ft = FragmentManager.BeginTransaction();
                ft.Replace(Resource.Id.fragmentContainer, schedFrag);
                ft.Commit();
            };

            srvTab.TabSelected += delegate (object sender, Android.App.ActionBar.TabEventArgs args) {
                 ClearRefreshMessage();
                var mapFrag = new ServiceFragment();
                FragmentTransaction ft = FragmentManager.BeginTransaction();
                ft.Replace(Resource.Id.fragmentContainer, mapFrag);
                ft.Commit();

            };
            ActionBar.SetStackedBackgroundDrawable(new ColorDrawable(Color.ParseColor(Constants.OTGGreenColor)));
            this.ActionBar.AddTab(unionTab);
            this.ActionBar.AddTab(srvTab); 
            // The first tab added is selected at once and adds its own fragment
            if (this.ActionBar.SelectedTab == null)
            {
                // This runs only if adding the tabs selected none; the platform fragment is then
                // added directly so the container is not left empty.
                UnionPlatformFragment gFrag = new UnionPlatformFragment();
                Android.App.FragmentTransaction transaction = FragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.fragmentContainer, gFrag);
                transaction.Commit();
            }
        }
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu_main, menu);
            // The refresh item is kept so the clear and update methods can change its title. It is
            // null until the menu is built, and both methods check for that.
            gUpdate = menu.FindItem(Resource.Id.menu_refresh);
            return true;
        }
        /// <summary>
        /// The fragment is chosen by the selected tab's label. The platform tab reloads on every
        /// request, while any other tab goes through the time check against the shared lastRefresh.
        /// </summary>
        void RefreshPage()
        {
            if (ActionBar.SelectedTab.Text.Equals(this.Resources.GetString(Resource.String.UP_Information_Padding)))
            {
                UnionPlatformFragment gFrag = FragmentManager.FindFragmentById<UnionPlatformFragment>(Resource.Id.fragmentContainer);
                gFrag.LoadPageFromOnTheGO();
            }
            else
            {
                DateTime refreshTime = DateTime.Now;
                // Example: with lastRefresh at 10:00:00, a tap at 10:00:09 gives 9 seconds and
                // nothing happens. A tap at 10:00:20 gives 20 seconds, reloads, and moves
                // lastRefresh to 10:00:20.
                TimeSpan diffTime = refreshTime - UnionPlatform.lastRefresh;
                //execute at most once every 15 seconds
                if (diffTime.TotalSeconds >= 15)
                {
                    UnionPlatform.lastRefresh = refreshTime;
                    ServiceFragment gFrag = FragmentManager.FindFragmentById<ServiceFragment>(Resource.Id.fragmentContainer);
                    gFrag.LoadPage();
                }
            }


        }
        void ClearRefreshMessage()
        {
            if (gUpdate != null)
            {
                gUpdate.SetTitle("");
            }
            
        }
        void UpdateRefreshMessage()
        {
            if (gUpdate != null)
            {
                // The hh format is a 12-hour clock without an AM/PM marker, so 14:05:09 shows as
                // 02:05:09.
                var time = System.DateTime.Now.ToString("hh:mm:ss");
                gUpdate.SetTitle("Last refresh: " + time);
            }

        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
                // The page reloads first and the title is stamped after, so the time is written
                // even when the time check skipped the reload.
                case Resource.Id.menu_refresh:
                    RefreshPage();
                    UpdateRefreshMessage();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }
        private static View createTabView(Context context, string text)
        {

            View view = LayoutInflater.From(context).Inflate(Resource.Layout.TabsCustom, null);

            ((TextView)view.FindViewById(Resource.Id.txtTitle)).Text = text;

            return view;
        }
        /// <summary>
        /// It is static, so the window is shared by every instance of this activity. It starts at
        /// the moment the class is initialised rather than at the first refresh.
        /// </summary>
        static DateTime lastRefresh = DateTime.Now;
        Comms gComms;
        SupportFunctions gSupport = new SupportFunctions();
        IMenuItem gUpdate;

    }
}
