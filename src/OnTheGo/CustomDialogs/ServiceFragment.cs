/*
 * Shows a service-status list. OnCreateView stores the view and a Comms helper, then starts
 * LoadPage. LoadPage awaits GetServicesInfo, which fetches a JSON array from a web API and turns
 * each element into a ServiceStatusInfo through BuildServicesInfoFromWebApi; the resulting list
 * goes to a new ListServicesAdapter. gView and gComms are set in OnCreateView, so LoadPage and
 * GetServicesInfo depend on it having run.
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

namespace GOTrain
{

    public class ServiceFragment : Fragment
    {
        Comms gComms;


        View gView;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = inflater.Inflate(Resource.Layout.ServiceFragment, container, false);
            gView = v;
            gComms = new Comms(Activity);
            LoadPage();
            return v;

        }


        /// <summary>
        /// It is async void so that OnCreateView and the activity's refresh can start it without
        /// awaiting. It returns at once if no view exists yet, and each call replaces the previous
        /// adapter.
        /// </summary>
        public async void LoadPage()
        {
            if (gView == null)
                return;
            View v = gView;
            ListView servicesView = v.FindViewById<ListView>(Resource.Id.ServiceList);
            List<ServiceStatusInfo> result = await GetServicesInfo();
            var adapter = new ListServicesAdapter(Activity, result);
            servicesView.Adapter = adapter;
        }
        

        public async Task<List<ServiceStatusInfo>> GetServicesInfo()
        {
            List<ServiceStatusInfo> servicesList = new List<ServiceStatusInfo>();
            string url = "http://www.transitinfo.example:80/api/PlatformInfo?stopid=UN&TypeOfInfo=ServiceStatus";
            JsonValue jsonList = await gComms.getWebApiData(url, null);
            // A null response leaves the list empty instead of failing, so the screen shows no
            // rows.
            if (jsonList != null)
            {
                for (int i = 0; i < jsonList.Count; i++)
                {
                    ServiceStatusInfo tick = BuildServicesInfoFromWebApi(jsonList[i]);
                    if (tick != null)
                        servicesList.Add(tick);
                }
            }
            return servicesList;
        }
        private ServiceStatusInfo BuildServicesInfoFromWebApi(JsonValue KeyValues)
        {
            bool result = false;
            ServiceStatusInfo up = new ServiceStatusInfo();
            if (KeyValues.ContainsKey("Line"))
            {
                up.Line = KeyValues["Line"];
                result = true;
            }
            if (KeyValues.ContainsKey("Status"))
            {
                up.Status = KeyValues["Status"];
                result = true;
            }
            if (KeyValues.ContainsKey("Details"))
            {
                up.Details = KeyValues["Details"];
                result = true;
            }
            // An element with none of the three keys yields null and the caller drops it. An
            // element with any one key is kept, and its missing fields stay null.
            if (result == false)
                up = null;

            return up;
        }
    }
    public class ServiceStatusInfo
    {
        public string Line;
        public string Status;
        public string Details;
    }
}
