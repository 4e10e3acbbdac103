/*
 * Shows the timetable between two stops on one route for a chosen day, and lets the user save that
 * stop pair as a favourite. OnCreate reads the route, stop ids, stop names and schedule type from
 * the intent extras, fills the header and the favourite star, then calls LoadSchedule for today.
 * The previous and next buttons shift the shared gDate by one day and call LoadSchedule again.
 * LoadSchedule fetches the schedule for gDate, wraps it as ScheduleView rows, and scrolls to the
 * row GetClosestTime picks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content.PM;

namespace GOTrain
{
    [Activity(Label = "GO Train Schedule", ScreenOrientation = ScreenOrientation.Portrait)]
    public class Schedule : Activity
    {
        private GTFSReader gReader;
        private SupportFunctions gSupport = new SupportFunctions();
        private DateTime gDate;
        private DataManager gDM;
        /// <summary>
        /// Whether the current stop pair is stored as a favourite; the star click handler reads it
        /// to choose between insert and delete, and flips it after each.
        /// </summary>
        private bool gIsFave;
        private int gRouteType = Constants.RouteTypeTrain;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.StopsList);

            gSupport.SetUpHeader(this, "", false);

            gDM = new DataManager(this);
            gReader = new GTFSReader(this, "Data/", Assets);

            // Missing extras all fall back to the same placeholder text, so two missing stop ids
            // compare equal and LoadSchedule then returns without loading.
            String routeName = Intent.GetStringExtra("RouteName") ?? "Data not available";
            String startStopId = Intent.GetStringExtra("StartStopId") ?? "Data not available";
            String endStopId = Intent.GetStringExtra("EndStopId") ?? "Data not available";
            String startStopName = Intent.GetStringExtra("StartStopName") ?? "Data not available";
            String endStopName = Intent.GetStringExtra("EndStopName") ?? "Data not available";
            String routeType = Intent.GetStringExtra("ScheduleType") ?? "Data not available";

            // ScheduleType holds the text the caller passed (MainActivity sends "Train" or "Bus");
            // it is stored raw in the favourite and mapped here to the numeric route type used for
            // queries.
            gRouteType = gSupport.GetRouteType(routeType);

            TextView textRouteName = FindViewById<TextView>(Resource.Id.ScheduleRouteName);
            TextView textStartStop = FindViewById<TextView>(Resource.Id.StartStop);
            TextView textEndStop = FindViewById<TextView>(Resource.Id.EndStop);

            textRouteName.Text = routeName;
            textStartStop.Text = startStopName;
            textEndStop.Text = endStopName;

            // Assign favourite object
            Favourites fave = new Favourites()
            {
                RouteLongName = routeName,
                StartStopId = startStopId,
                EndStopId = endStopId,
                StartStopName = startStopName,
                EndStopName = endStopName,
                RouteType = routeType
            };

            // The favourite is built from the same extras that drive the schedule, so
            // FavouritesActivity can later reopen this screen with identical extras.
            ImageView Fave = FindViewById<ImageView>(Resource.Id.Favorite);

            // Check if favourite, update image if favourite
            bool exists = gDM.FavouriteExists(fave);

            // The StarBigOff drawable marks a saved favourite and StarBigOn an unsaved one; the
            // click handler below keeps the same pairing.
            if (exists)
            {
                Fave.SetImageResource(Android.Resource.Drawable.StarBigOff);
                gIsFave = true;
            }

            // Add favourite
            Fave.Click += (a, c) =>
            {
                // Toggle: an unsaved pair is inserted and a saved one deleted, with gIsFave
                // tracking the result so repeated clicks alternate.
                if (!this.gIsFave)
                {
                    gDM.Insert(fave);
                    gIsFave = true;
                    Fave.SetImageResource(Android.Resource.Drawable.StarBigOff);
                    Android.Widget.Toast.MakeText(this, "Added to favourites", Android.Widget.ToastLength.Short).Show();
                }
                else
                {
                    gDM.DeleteFavourite(fave);
                    this.gIsFave = false;
                    Fave.SetImageResource(Android.Resource.Drawable.StarBigOn);
                    Android.Widget.Toast.MakeText(this, "Removed from favourites", Android.Widget.ToastLength.Short).Show();
                }

            };

            TextView TextToday = FindViewById<TextView>(Resource.Id.StopSchedTime);

            // gDate starts at midnight today and is the only date LoadSchedule reads, so the date
            // label and the query follow it together.
            gDate = DateTime.Today;
            TextToday.Text = gDate.ToString("D");

            Button Next = FindViewById<Button>(Resource.Id.NextDate);
            // Each press moves one day forward; from a Friday the label shows Saturday and the
            // next query uses Saturday's date.
            Next.Click += (a, c) =>
            {
                gDate = gDate.AddDays(1);
                TextToday.Text = gDate.ToString("D");
                LoadSchedule(routeName, startStopId, endStopId);
            };

            Button Prev = FindViewById<Button>(Resource.Id.BackDate);
            Prev.Click += (a, c) =>
            {
                gDate = gDate.AddDays(-1);
                TextToday.Text = gDate.ToString("D");
                LoadSchedule(routeName, startStopId, endStopId);
            };

            LoadSchedule(routeName, startStopId, endStopId);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    this.Finish();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Loads the schedule for gDate between the two stop ids into the list, shows a message
        /// when the day has no trips, and scrolls near the closest time.
        /// </summary>
        private async void LoadSchedule(String routeName, String startStopId, String endStopId)
        {
            TextView none = FindViewById<TextView>(Resource.Id.None);
            // Hidden first so a message left over from an earlier date does not linger after a
            // reload.
            none.Visibility = Android.Views.ViewStates.Invisible;

            // Identical start and end stops give no trip, so the method stops before the progress
            // dialog appears and the list keeps what it showed before.
            if (startStopId.Equals(endStopId))
            {
                return;
            }

            ProgressDialog progresspartner = gSupport.DefaultDialog(this);
            progresspartner.Show();

            // The date goes out as a two-digit month, then a two-digit day, then a four-digit
            // year, separated by slashes.
            List<API_Schedule> RouteSchedule = await gReader.GetSchedule(gRouteType, routeName, gDate.ToString("MM/dd/yyyy"), startStopId, endStopId);

            // An empty result still falls through, so the adapter below is set to an empty list
            // and the rows from the previous date are cleared.
            if (RouteSchedule.Count <= 0)
            {
                none.Visibility = Android.Views.ViewStates.Visible;
                none.Text = "No trains scheduled on this date";
            }

            List<ScheduleView> scheduleView = gSupport.ConvertToScheduleView(RouteSchedule);
            // A negative index means no row was chosen, and the list is then left at its default
            // position.
            int ClosestIndex = gSupport.GetClosestTime(scheduleView);
            ListView stopsList = FindViewById<ListView>(Resource.Id.stopList);

            stopsList.Adapter = new ListScheduleAdapter(this, scheduleView);
            progresspartner.Dismiss();

            try
            {
                if (ClosestIndex >= 0)
                {
                    // Puts the chosen row 5 pixels below the top of the list; an exception here is
                    // only logged.
                    stopsList.SetSelectionFromTop(ClosestIndex, 5);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

        }
    }

    /// <summary>
    /// One timetable row: the schedule record plus its arrival and departure as DateTime values,
    /// which the adapter uses for display and travel time.
    /// </summary>
    public class ScheduleView
    {
        public API_Schedule schedule;
        public DateTime arrive;
        public DateTime depart;

        public ScheduleView(API_Schedule sched, DateTime arrived, DateTime departed)
        {
            this.schedule = sched;
            this.arrive = arrived;
            this.depart = departed;
        }
    }
}
