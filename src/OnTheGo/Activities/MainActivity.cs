/*
 * Home screen: it sets up the header, calls GetUniqueId, starts mobile ads and loads a banner,
 * then wires each button to another screen. The train and bus buttons open ScheduleOptions with
 * ScheduleType set to "Train" or "Bus", the value that screen maps to a route type and later
 * passes on to Schedule. The remaining buttons open the platform, favourites and info screens or a
 * share chooser.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using Android.Gms.Ads;
using Android.Util;
using Android.Content.PM;

namespace GOTrain
{
    [Activity(Label = "On the GO!", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : Activity
    {
        private AdView mAdView;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Main);
            SupportFunctions Support = new SupportFunctions();

            Support.SetUpHeader(this, "GO Train Schedule", true);

            Support.GetUniqueId(this);

            String APP_ID = "@string/APP_ID";

            MobileAds.Initialize(this, APP_ID);

            mAdView = FindViewById<AdView>(Resource.Id.adView);

            // The listener only logs load results and then calls the base handlers.
            mAdView.AdListener = new MyAdListener(this);

            AdRequest adRequest = new AdRequest.Builder().Build();

            Log.Info("ongthego", "Loading ads");

            mAdView.LoadAd(adRequest);

            // Open train schedule screen
            Button TrainSchedule = FindViewById<Button>(Resource.Id.TrainScheduleBtn);

            // Open buss schedule screen
            Button BusSchedule = FindViewById<Button>(Resource.Id.BusScheduleBtn);

            // Open union train schedule screen
            Button UnionSchedule = FindViewById<Button>(Resource.Id.UnionPlatformBtn);

            // Open favourites screen
            Button FavouritesBtn = FindViewById<Button>(Resource.Id.FavouritesBtn);

            // Share button for social media etc...
            ImageButton share = FindViewById<ImageButton>(Resource.Id.shareImg);

            // Open Info Page
            ImageButton info = FindViewById<ImageButton>(Resource.Id.infoImg);

            // Shares a plain-text message through the system chooser, which lists apps that accept
            // ActionSend.
            share.Click += (a, c) =>
            {
                var intent = new Intent(Intent.ActionSend);
                intent.SetType("text/plain");
                intent.PutExtra(Intent.ExtraSubject, "On the GO! App");
                intent.PutExtra(Intent.ExtraText, "Here's a great GO Train schedule app called On the GO!: https://play.google.com/store/apps/details?id=com.onthego");
                this.StartActivity(Intent.CreateChooser(intent, "Share via"));
            };

            info.Click += (a, c) =>
            {
                var scheduleIntent = new Intent(this, typeof(InfoPage));
                StartActivity(scheduleIntent);
            };

            TrainSchedule.Click += (a, c) =>
            {
                var scheduleIntent = new Intent(this, typeof(ScheduleOptions));
                // ScheduleOptions reads this extra to choose the train layout and the full route
                // query.
                scheduleIntent.PutExtra("ScheduleType", "Train");
                StartActivity(scheduleIntent);
            };

            BusSchedule.Click += (a, c) =>
            {
                var scheduleIntent = new Intent(this, typeof(ScheduleOptions));
                // "Bus" selects the layout with the trip spinner and the trip-based stop lookup.
                scheduleIntent.PutExtra("ScheduleType", "Bus");
                StartActivity(scheduleIntent);
            };

            UnionSchedule.Click += (a, c) =>
            {
                var platformIntent = new Intent(this, typeof(UnionPlatform));
                StartActivity(platformIntent);
            };

            FavouritesBtn.Click += (a, c) =>
            {
                var platformIntent = new Intent(this, typeof(FavouritesActivity));
                StartActivity(platformIntent);
            };
        }
        /// <summary>
        /// Ad listener that writes banner load results to the log under the ongthego tag.
        /// </summary>
        public class MyAdListener : AdListener
        {
            MainActivity that;
            
            public MyAdListener(MainActivity t)
            {
                that = t;
            }

            public override void OnAdFailedToLoad(int error)
            {
               
                Log.Error("ongthego", "ONTHEGO ad loaded!" + error);
                base.OnAdFailedToLoad(error);
               
            }

            public override void OnAdLoaded()
            {
                Log.Info("ongthego", "ONTHEGO ad loaded!");
                base.OnAdLoaded();
            }
        }
    }
}
