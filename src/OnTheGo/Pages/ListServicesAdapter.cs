/*
 * Binds ServiceStatusInfo records to a ListView, one row per record showing its line, details and
 * status text. The status is coloured red when it reads exactly Delayed and in the app's green
 * otherwise.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Graphics;

namespace GOTrain
{
    public class ListServicesAdapter : BaseAdapter<ServiceStatusInfo>
    {

        List<ServiceStatusInfo> items;
        Activity context;

        public ListServicesAdapter(Activity context, List<ServiceStatusInfo> items)
            : base()
        {
            this.context = context;
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override ServiceStatusInfo this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ServiceStatusInfo item = items[position];
            View view = convertView;
            // A reused row keeps the colour set last time, which is why both branches below set
            // the colour explicitly.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.StatusListView, null);
            }

            view.FindViewById<TextView>(Resource.Id.LineText).Text = item.Line;
            view.FindViewById<TextView>(Resource.Id.ExtraDetails).Text = item.Details;


            view.FindViewById<TextView>(Resource.Id.LineStatus).Text = item.Status;
            // Equals is exact and case-sensitive, so "delayed", or "Delayed" with a trailing
            // space, falls to the green branch.
            if (item.Status.Equals("Delayed"))
            {
                view.FindViewById<TextView>(Resource.Id.LineStatus).SetTextColor(Color.ParseColor("#FF0000"));
            }
            else
            {
                view.FindViewById<TextView>(Resource.Id.LineStatus).SetTextColor(Color.ParseColor(Constants.OTGGreenColor));
            }
            return view;
        }
    }
}
