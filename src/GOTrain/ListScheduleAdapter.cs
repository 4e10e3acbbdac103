/*
 * List adapter for ScheduleView rows that shows the departure, arrival and travel time of each and
 * reuses the row view Android passes in when there is one. Rows are read directly from the list
 * given to the constructor, and GetItemId returns the position.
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
    public class ListScheduleAdapter : BaseAdapter<ScheduleView>
    {
        List<ScheduleView> items;
        Activity context;
        public ListScheduleAdapter(Activity context, List<ScheduleView> items)
            : base()
        {
            this.context = context;
            this.items = items;
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        public override ScheduleView this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ScheduleView item = items[position];

            View view = convertView;
            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.ScheduleList, null);

            view.FindViewById<TextView>(Resource.Id.ListDepartTime).Text = item.depart.ToShortTimeString();
            view.FindViewById<TextView>(Resource.Id.ListArriveTime).Text = item.arrive.ToShortTimeString();
            try
            {
                // Travel time is the whole hours of arrive minus depart times 60, plus the
                // leftover minutes, so 7:10 to 8:25 gives 1*60+15 = 75 mins; any exception shows
                // NA instead.
                view.FindViewById<TextView>(Resource.Id.ListTravelTime).Text = (((item.arrive.Subtract(item.depart)).Hours * 60) + (item.arrive.Subtract(item.depart)).Minutes) + " mins";
            } catch(Exception e)
            {
                Console.WriteLine(e);
                view.FindViewById<TextView>(Resource.Id.ListTravelTime).Text = "NA";
            }
            return view;
        }
    }
}
