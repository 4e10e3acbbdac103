/*
 * App-wide constants: the log tag, the web API base and paths, external page links, key strings,
 * share text, route type codes, schedule titles and the app green. All are const except
 * background, because a Color value cannot be const.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;



namespace GOTrain
{
    public static class Constants
    {
        public const String AppName = "";
        /// <summary>
        /// Log tag used by Comms.GetWebpageHTML when it logs a failed page load.
        /// </summary>
        public const String DebugTag = "onthego";
        /*
         * Base URL
         */
        public const String DEBUG_BASE_IP = "http://www.transit-api.example";
        public const String DEBUG_BASE_PORT = "80";
        /// <summary>
        /// Joins DEBUG_BASE_IP and DEBUG_BASE_PORT in one literal; GTFSReader's Route_URL and
        /// Trip_URL repeat this base as their own literals, so changing it here does not move them.
        /// </summary>
        public const String DEBUG_BASE_URL = "http://www.transit-api.example:80";


        /// <summary>
        /// Relative paths that start with '/' and already carry a query, so any further parameter
        /// must follow with '&amp;'.
        /// </summary>
        public const String PLATFORMINFO_URL = "/api/PlatformInfo?stopid=UN";

        public const String SERVICESINFO_URL = "/api/PlatformInfo?stopid=UN&TypeOfInfo=ServiceStatus";

        #region URLs needed to be injected by services

        public const String INFO_URL = "/information/feedback";
        public const String MARKET_PLACE_URL = "https://203.0.113.10:8000/home";

        #endregion

        public const String INSTALLATION = "INSTALLATION";

        public const String NotSet = "*NOTSET";
        public const String RouteName = "RouteName";
        public const String EndStopId = "EndStopId";
        public const String StartStopId = "StartStopId";
        public const String StartStopName = "StartStopName";
        public const String EndStopName = "EndStopName";

        public const String ScheduleOptionsType = "ScheduleType";
        public const String ScheduleOptionsBus = "Bus";
        public const String ScheduleOptionsTrain = "Train";

        public const String ShareSubjectText = "On the GO! App";
        public const String ShareBodyText = "Here's a great GO Train schedule app called On the GO!: https://play.google.com/store/apps/details?id=com.onthego";

        public const String AllRoutes = "All";
        public const String UnionStationURL = "http://www.gotransit.com/publicroot/en/mobile/";
        public const String ServiceStatusURL = "http://www.gotransit.com/publicroot/en/updates/servicestatus.aspx";

        
        /// Route type values
        public const int RouteTypeTrain = 2;
        /// <summary>
        /// These match the GTFS route_type codes for rail (2) and bus (3), the kind of value
        /// GTFSReader's route methods take as RouteType.
        /// </summary>
        public const int RouteTypeBus = 3;

        /// Schedule title
        public const String BusSchedulesTitle = " GO Bus Schedules";
        /// <summary>
        /// Both titles begin with a space, which stays in any string they are appended to.
        /// </summary>
        public const String TrainSchedulesTitle = " GO Train Schedules";

        public const String OTGGreenColor = "#70AD47";  

        /// <summary>
        /// Same red, green and blue components as OTGGreenColor, held as a Color for Android
        /// drawing calls.
        /// </summary>
        public static Color background = Color.Rgb(0x70, 0xAD, 0x47);

        
    }
}
