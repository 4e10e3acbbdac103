/*
 * Binds a list of UnionPlatformInfo records to a ListView. The position doubles as the item id,
 * and the count and indexer read straight from the list handed in. Each row shows the platform,
 * route, time and information strings of one record.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;

namespace GOTrain
{
    public class ListPlatformAdapter : BaseAdapter<UnionPlatformInfo>
    {

        List<UnionPlatformInfo> items;
        Activity context;
        public ListPlatformAdapter(Activity context, List<UnionPlatformInfo> items)
            : base()
        {
            this.context = context;
            // The caller's list is held by reference; the adapter makes no copy of it.
            this.items = items;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override UnionPlatformInfo this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            UnionPlatformInfo item = items[position];
            View view = convertView;
            // A recycled row from the ListView is reused as is, and a new row is inflated only
            // when none is offered. All four text fields are rewritten below, so a reused row
            // keeps no values from its previous record.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.PlatformListView, null);
            }
            view.FindViewById<TextView>(Resource.Id.UPPlatformView).Text = item.platform;
            view.FindViewById<TextView>(Resource.Id.UPRouteView).Text = item.route;
            view.FindViewById<TextView>(Resource.Id.UPTimeView).Text = item.time;
            view.FindViewById<TextView>(Resource.Id.UPInformationView).Text = item.information;
            return view;
        }

    }
}
