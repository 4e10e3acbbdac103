/*
 * Lists saved favourite stop pairs with the next departure for each, and opens Schedule when a row
 * is tapped. OnCreate reads the favourites from DataManager and shows them at once with a
 * DateTime.MinValue placeholder, which the adapter renders as --:--. It then starts
 * UpdateNextTrain, which fetches today's schedule for each favourite in turn and swaps in a new
 * adapter holding the departures GetClosestTime picks.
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
    [Activity(Label = "Favourite Schedules", ScreenOrientation = ScreenOrientation.Portrait)]
    public class FavouritesActivity : Activity
    {
        /// <summary>
        /// Rows built in OnCreate; the click handler indexes this list even after UpdateNextTrain
        /// swaps the adapter, which works because both lists follow FaveList order.
        /// </summary>
        private List<FavouritesView> gFavesView;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Favourites);

            SupportFunctions gSupport = new SupportFunctions();
            gSupport.SetUpHeader(this, "", false);

            DataManager dataManager = new DataManager(this);

            List<Favourites> FaveList = dataManager.GetFavourites();
            gFavesView = new List<FavouritesView>();

            // Load default next train values
            DateTime defTime = DateTime.MinValue;

            foreach (Favourites entry in FaveList)
            {
                // For the moment, fill the next train column with default values
                FavouritesView fv = new FavouritesView(entry, defTime);

                gFavesView.Add(fv);
            }

            //Get our listview 
            ListView FaveView = FindViewById<ListView>(Resource.Id.FavoritesList);

            //Set our itemAdapter as the listView's adapter
            FaveView.Adapter = new ListFavouritesAdapter(this, gFavesView);

            ((Android.Widget.BaseAdapter)FaveView.Adapter).NotifyDataSetChanged();

            FaveView.ItemClick += (sender, e) =>
            {
                // The saved fields go out under the same extra keys ScheduleOptions uses, so
                // Schedule opens as it would from a fresh search.
                Favourites fave = gFavesView[e.Position].favourite;

                var scheduleIntent = new Intent(this, typeof(Schedule));
                scheduleIntent.PutExtra("StartStopId", fave.StartStopId);
                scheduleIntent.PutExtra("EndStopId", fave.EndStopId);
                scheduleIntent.PutExtra("RouteName", fave.RouteLongName);
                scheduleIntent.PutExtra("StartStopName", fave.StartStopName);
                scheduleIntent.PutExtra("EndStopName", fave.EndStopName);
                scheduleIntent.PutExtra("ScheduleType", fave.RouteType);
                StartActivity(scheduleIntent);
            };

            UpdateNextTrain(FaveList);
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

        // Update the next train column
        private async void UpdateNextTrain(List<Favourites> faveList)
        {

            // Init the reader and support functions
            GTFSReader gReader = new GTFSReader(this, "", null);
            SupportFunctions support = new SupportFunctions();

            DateTime gDate = DateTime.Today;
            List<FavouritesView> faves = new List<FavouritesView>();

            // Favourites are fetched one at a time, each await finishing before the next request,
            // and the list updates only after all of them are done.
            foreach (Favourites f in faveList)
            {
                int routeType = support.GetRouteType(f.RouteType);

                // This tells the file reader to grab web instead of cache
                gReader.gFavouritesCaller = true;

                List<API_Schedule> RouteSchedule = await gReader.GetSchedule(routeType, f.RouteLongName, gDate.ToString("MM/dd/yyyy"), f.StartStopId, f.EndStopId);

                List<ScheduleView> scheduleView = support.ConvertToScheduleView(RouteSchedule);

                int ClosestIndex = support.GetClosestTime(scheduleView);

                // If no train, return nodata
                DateTime minTime = DateTime.MinValue;

                // A negative index leaves MinValue, the no-train marker the adapter shows as
                // --:--.
                if (ClosestIndex >= 0)
                {
                    minTime = scheduleView[ClosestIndex].depart;
                }

                FavouritesView fv = new FavouritesView(f, minTime);

                faves.Add(fv);
            }

            //Get our listview 
            ListView FaveView = FindViewById<ListView>(Resource.Id.FavoritesList);

            //Set our itemAdapter as the listView's adapter
            FaveView.Adapter = new ListFavouritesAdapter(this, faves);
            ((Android.Widget.BaseAdapter)FaveView.Adapter).NotifyDataSetChanged();
        }
    }

    /// <summary>
    /// One favourites row: the saved favourite and its next departure, with DateTime.MinValue
    /// meaning none was found.
    /// </summary>
    public class FavouritesView
    {
        public Favourites favourite;
        public DateTime NextTrain;

        public FavouritesView(Favourites fave, DateTime next)
        {
            this.favourite = fave;
            this.NextTrain = next;
        }
    }

    /// <summary>
    /// List adapter for favourites rows that shows the route, the stop pair as "start to end" and
    /// the next departure, reusing a recycled row view when one is passed in.
    /// </summary>
    public class ListFavouritesAdapter : BaseAdapter<FavouritesView>
    {
        List<FavouritesView> items;
        Activity context;

        public ListFavouritesAdapter(Activity context, List<FavouritesView> items)
            : base()
        {
            this.context = context;
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override FavouritesView this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            FavouritesView fave = items[position];

            View view = convertView;
            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.FavouriteRow, null);

            view.FindViewById<TextView>(Resource.Id.FaveRouteName).Text = fave.favourite.RouteLongName;
            view.FindViewById<TextView>(Resource.Id.FaveRouteDescription).Text = fave.favourite.StartStopName + " to " + fave.favourite.EndStopName;

            // Populate value with no data if time is min value
            if(fave.NextTrain == DateTime.MinValue)
            {
                view.FindViewById<TextView>(Resource.Id.FaveNextTrain).Text = "--:--";
            } else
            {
                // ToShortTimeString follows the device culture, so a departure shows as 17:05 or
                // 5:05 PM.
                view.FindViewById<TextView>(Resource.Id.FaveNextTrain).Text = fave.NextTrain.ToShortTimeString();
            }

            return view;
        }
    }
}
