/*
 * Lets the user pick a route and a start and end stop, then opens Schedule for that choice. The
 * schedule type extra selects train or bus mode, which decides the layout, the title and how stops
 * are found. Trains list stops by route, while buses first list the trips of the route and then
 * list stops by the chosen trip's head sign. Routes, trips and stops are kept in gRoutes, gTrips
 * and gStops in the same order as their spinner entries, so a spinner position indexes straight
 * into its list. Each load shows a progress dialog until its await completes.
 */
using System;
using System.Collections.Generic;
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
    [Activity(Label = "Schedule Options", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ScheduleOptions : Activity
    {
        private GTFSReader gReader;
        private SupportFunctions gSupport = new SupportFunctions();
        /// <summary>
        /// Stops for the current route or trip, in the same order as both stop spinners; replaced
        /// on each LoadStations call.
        /// </summary>
        private List<API_Stops> gStops;
        /// <summary>
        /// Raw schedule type text from the intent, passed on unchanged to Schedule so that screen
        /// derives the same route type.
        /// </summary>
        private String g_RouteTypeString;
        private int g_RouteType = Constants.RouteTypeTrain;
        private List<API_Routes> gRoutes;
        /// <summary>
        /// Trips for the selected bus route, in trip spinner order; only loaded in bus mode.
        /// </summary>
        private List<API_Trips> gTrips;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            g_RouteTypeString = Intent.GetStringExtra("ScheduleType") ?? "Data not available";

            g_RouteType = gSupport.GetRouteType(g_RouteTypeString);

            // Show Trip Dropdown
            if (g_RouteType == Constants.RouteTypeBus)
            {
                SetContentView(Resource.Layout.ScheduleOptionsBus);
            }
            // Hide Trip Dropdown
            else
            {
                SetContentView(Resource.Layout.ScheduleOptions);
            }

            gSupport.SetUpHeader(this, "", false);

            gReader = new GTFSReader(this, "Data/", Assets);

            if(g_RouteType == Constants.RouteTypeBus)
            {
                ActionBar.Title = " GO Bus Schedules";
            } else
            {
                ActionBar.Title = " GO Train Schedules";
            }

            // Initialize Spinners
            InitializeScreen(this);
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

        // Initialize both route and stop spinners
        private async void InitializeScreen(Activity activity)
        {
            List<String> SpinnerRouteNames = new List<String>();

            Spinner routeSpinner = FindViewById<Spinner>(Resource.Id.Route_Spinner);

            ArrayAdapter<String> spinnerAdapter = new ArrayAdapter<String>(activity, Resource.Layout.SpinnerItems);

            ProgressDialog progresspartner = gSupport.DefaultDialog(this);
            progresspartner.Show();

            // Create a list of valid routes
            if (g_RouteType == Constants.RouteTypeTrain)
            {
                // Trains use the full route list, while buses pass DateTime.Now to the route
                // query.
                this.gRoutes = await gReader.GetAllRoutesFromWeb(g_RouteType);
            }
            else
            {
                this.gRoutes = await gReader.GetAllRoutesFromWebToday(g_RouteType, DateTime.Now);
            }

            // Display route name along with route short name for buses.
            foreach (API_Routes route in this.gRoutes)
            {
                if (g_RouteType == Constants.RouteTypeBus)
                {
                    // Bus labels put the short name in brackets first, so short name 12 with long
                    // name Main St reads "[12] Main St"; the entry's index still matches gRoutes.
                    SpinnerRouteNames.Add("[" + route.RouteShortName + "] " + route.RouteLongName);
                }
                else
                {
                    SpinnerRouteNames.Add(route.RouteLongName);
                }
            }

            // Add trip dropdowns for bus routes
            if (g_RouteType == Constants.RouteTypeBus && this.gRoutes.Count > 0)
            {
                Spinner tripSpinner = FindViewById<Spinner>(Resource.Id.Trip_Spinner);

                // Loads trips for the first route up front, since that is the route the spinner
                // shows before any choice is made.
                LoadTrips(this.gRoutes[0].RouteLongName);

                tripSpinner.ItemSelected += TripSpinner_ItemSelected;
            }

            // Populate route spinner
            spinnerAdapter.AddAll(SpinnerRouteNames);
            // Once the adapter is set, route selections reach RouteSpinner_ItemSelected, which
            // loads stations or trips for the chosen route.
            routeSpinner.Adapter = spinnerAdapter;

            // Load stations after route has been chosen
            routeSpinner.ItemSelected += RouteSpinner_ItemSelected;

            // Initialize Stop Spinners

            Spinner startSpinner = FindViewById<Spinner>(Resource.Id.Start_Spinner);

            Button GoSched = FindViewById<Button>(Resource.Id.goSchedule);

            // Checks the three selections and opens Schedule; nothing happens while any spinner
            // has no selection.
            GoSched.Click += (a, c) =>
            {
                Spinner endSpinner = FindViewById<Spinner>(Resource.Id.End_Spinner);
                Spinner routes = FindViewById<Spinner>(Resource.Id.Route_Spinner);

                if (routes.SelectedItemPosition < 0)
                    return;

                // Spinner positions follow gRoutes order, so the position picks the route record
                // directly.
                String routeName = this.gRoutes[routes.SelectedItemPosition].RouteLongName;

                if (startSpinner.SelectedItemPosition < 0 || endSpinner.SelectedItemPosition < 0)
                    return;

                // Only buses check order, because their stops follow trip sequence: start at
                // position 4 with end at position 2 is refused, while trains accept either order.
                if ((startSpinner.SelectedItemPosition > endSpinner.SelectedItemPosition) && (g_RouteType == Constants.RouteTypeBus))
                {
                    Android.Widget.Toast.MakeText(this, "This start/end combination is not valid for this trip. Stops are listed in trip sequence - please make sure your end stop is after your start stop or select a different bus heading. ", Android.Widget.ToastLength.Long).Show();
                    return;
                }

                // Both stop spinners share the adapter built from gStops, so each position maps to
                // the matching stop record.
                API_Stops startStop = this.gStops[startSpinner.SelectedItemPosition];

                API_Stops endStop = this.gStops[endSpinner.SelectedItemPosition];

                // The extras use the keys Schedule reads in OnCreate; the route name and the two
                // stop ids drive its query.
                Intent intent = new Intent(this, typeof(Schedule));
                intent.PutExtra("StartStopId", startStop.StopId);
                intent.PutExtra("EndStopId", endStop.StopId);
                intent.PutExtra("RouteName", routeName);
                intent.PutExtra("StartStopName", startStop.StopName);
                intent.PutExtra("EndStopName", endStop.StopName);
                intent.PutExtra("ScheduleType", g_RouteTypeString);
                StartActivity(intent);
            };

            // Hide dialog after all operations are done
            progresspartner.Dismiss();
        }

        /// <summary>
        /// Loads stops for the chosen trip by its head sign; an entry whose head sign is "All"
        /// loads nothing and leaves the previous stop list in place.
        /// </summary>
        private void TripSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e) {
            string selectedItem = gTrips[e.Position].TripHeadSign;

            if (!selectedItem.Equals("All"))
            {
                LoadStations(selectedItem);
            }
        }

        /// <summary>
        /// Reacts to a route choice: trains load stops at once, while buses first refill the trip
        /// spinner, whose selection then loads the stops.
        /// </summary>
        private void RouteSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e) {
            string selectedItem = gRoutes[e.Position].RouteLongName;

            // Call load stops directly if this is a train
            if (this.g_RouteType == Constants.RouteTypeTrain)
            {
                LoadStations(selectedItem);
            }
            else {
                // Populate the trip dropdown with values based on the bus
                LoadTrips(selectedItem);
            }
        }

        /// <summary>
        /// Fetches the trips of a bus route for the current time and rebuilds the trip spinner,
        /// labelling each entry "[ShapeId] HeadSign".
        /// </summary>
        private async void LoadTrips(string selectedRoute) {
            List<String> SpinnerTripNames = new List<String>();

            Spinner tripSpinner = FindViewById<Spinner>(Resource.Id.Trip_Spinner);

            ArrayAdapter<String> spinnerTripAdapter = new ArrayAdapter<String>(this, Resource.Layout.SpinnerItems);

            ProgressDialog progresspartner = gSupport.DefaultDialog(this);
            progresspartner.Show();

            this.gTrips = await gReader.GetAllTripsFromWeb(g_RouteType, selectedRoute, DateTime.Now);

            // Add each trip to the spinner
            foreach (API_Trips trip in this.gTrips)
            {
                SpinnerTripNames.Add("[" + trip.ShapeId + "] " + trip.TripHeadSign);
            }

            // Populate the trip spinner
            spinnerTripAdapter.AddAll(SpinnerTripNames);
            // A new adapter replaces the old one each time, so gTrips and the spinner entries stay
            // aligned after every route change; with two or more trips the second entry is then
            // preselected.
            tripSpinner.Adapter = spinnerTripAdapter;

            // Pre-populate routes if we are not showing all items
            if (spinnerTripAdapter.Count > 1)
                tripSpinner.SetSelection(1);

            progresspartner.Dismiss();
        }

        /// <summary>
        /// Fills both stop spinners from one fetched list: by route name for trains, or by trip
        /// head sign for buses, which is what TripSpinner_ItemSelected passes in.
        /// </summary>
        private async void LoadStations(string selectedRoute)
        {
            Spinner startSpinner = FindViewById<Spinner>(Resource.Id.Start_Spinner);
            Spinner endSpinner = FindViewById<Spinner>(Resource.Id.End_Spinner);

            ProgressDialog progresspartner = gSupport.DefaultDialog(this);
            progresspartner.Show();

            if (g_RouteType == Constants.RouteTypeTrain)
            {
                this.gStops = await gReader.GetStopsOnRoute(selectedRoute, g_RouteType);
            } else
            {
                this.gStops = await gReader.GetStopsOnTrip(g_RouteType, selectedRoute);
            }

            List<String> _stops = new List<String>();

            ArrayAdapter<String> spinnerAdapter = new ArrayAdapter<String>(this, Resource.Layout.SpinnerItems);

            foreach (API_Stops stopItem in this.gStops)
            {
                _stops.Add(stopItem.StopName);
            }

            spinnerAdapter.AddAll(_stops);
            startSpinner.Adapter = spinnerAdapter;
            // Start and end share one adapter so their positions index the same gStops entries;
            // the end spinner is then moved to the second stop so the default pair differs, e.g.
            // stops A, B, C start as A to B.
            endSpinner.Adapter = spinnerAdapter;

            // Pre-populate stops if we are not showing all items
            if (spinnerAdapter.Count > 1)
                endSpinner.SetSelection(1);

            progresspartner.Dismiss();
        }
    }
}
