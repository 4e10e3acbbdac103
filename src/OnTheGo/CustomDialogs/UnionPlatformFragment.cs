/*
 * Shows platform information for one stop. OnCreateView stores the inflated view and a Comms
 * helper, then LoadPageFromOnTheGO awaits GetPlatformInfo, which fetches a JSON array and converts
 * each element with BuildPlatformInfoFromWebApi. If no record comes back, the layout's WebView is
 * shown with a fallback web page. Otherwise the WebView is hidden and the records fill a ListView
 * through ListPlatformAdapter.
 */
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Content;
using System.Json;
using System.Collections.Generic;
using System;

namespace GOTrain
{
    public class UnionPlatformFragment : Fragment
    {
        Comms gComms;


        View gView;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = inflater.Inflate(Resource.Layout.UnionPlatform, container, false);
            gView = v;
            gComms = new Comms(Activity);
            LoadPageFromOnTheGO();
            return v;

        }

        public async Task<List<UnionPlatformInfo>> GetPlatformInfo()
        {
            List<UnionPlatformInfo> upList = new List<UnionPlatformInfo>();
            string url = "http://www.transitinfo.example:80/api/PlatformInfo?stopid=UN";
            // A null response gives an empty list, which LoadPageFromOnTheGO treats like zero
            // records and answers with the web page.
            JsonValue jsonList = await gComms.getWebApiData(url, null);
            if (jsonList != null)
            {
                for (int i = 0; i < jsonList.Count; i++)
                {
                    UnionPlatformInfo tick = BuildPlatformInfoFromWebApi(jsonList[i]);
                    if (tick != null)
                        upList.Add(tick);
                }
            }
            return upList;
        }

        private UnionPlatformInfo BuildPlatformInfoFromWebApi(JsonValue KeyValues)
        {
            bool result = false;
            UnionPlatformInfo up = new UnionPlatformInfo();
            if (KeyValues.ContainsKey("time"))
            {
                up.time = KeyValues["time"];
                result = true;
            }
            if (KeyValues.ContainsKey("route"))
            {
                up.route = KeyValues["route"];
                result = true;
            }
            if (KeyValues.ContainsKey("platform"))
            {
                up.platform = KeyValues["platform"];
                result = true;
            }
            if (KeyValues.ContainsKey("information"))
            {
                up.information = KeyValues["information"];
                result = true;
            }
            // An element is kept if it has at least one of time, route, platform or information.
            // For example, an object with only a time key becomes a record whose other three
            // fields are null.
            if (result == false)
                up = null;

            return up;
        }

        /// <summary>
        /// It is async void so the activity's refresh can call it again on the fragment already in
        /// the container. It exits early if OnCreateView has not run.
        /// </summary>
        public async void LoadPageFromOnTheGO()
        {
            if (gView == null)
                return;
            View v = gView;
            Android.Webkit.WebView union = v.FindViewById<Android.Webkit.WebView>(Resource.Id.WebPage);
            List<UnionPlatformInfo> result = await GetPlatformInfo();
            if (result.Count == 0)
            {
                union.LoadUrl("http://www.gotransit.com/publicroot/en/mobile/");
                union.Visibility = ViewStates.Visible;
            }
            else
            {
                // Invisible rather than Gone, so the WebView keeps its layout space while the list
                // is shown.
                union.Visibility = ViewStates.Invisible;
                ListView sched = v.FindViewById<ListView>(Resource.Id.list1);
                ListPlatformAdapter adapter = new ListPlatformAdapter(Activity, result);
                sched.Adapter = adapter;
            }
        }
    }
}
