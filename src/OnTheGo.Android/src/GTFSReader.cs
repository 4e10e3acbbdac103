/*
 * Supplies route, trip, stop and schedule data from two sources. The web methods build query URLs
 * on Route_URL or Trip_URL, fetch JSON through Comms.getWebApiData, and map each array element to
 * an API_* object with a Build...FromWebApi helper; a failed fetch yields an empty list. The Load
 * methods read GTFS text files from the app's assets under folderPath, turn each row into a
 * header-keyed dictionary with ReadAsset, build a GTFS_* object from it and insert it through
 * DataManager. GetAllRoutes reads routes back from DataManager and reshapes them as API_Routes.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Net;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.IO;
using System.Json;
using System.Threading.Tasks;
using Uri = Android.Net.Uri;

namespace GOTrain
{
    public class GTFSReader
    {
        /// <summary>
        /// Prefix joined to file names with no separator added, so it must end in '/': a value of
        /// "gtfs/" gives "gtfs/agency.txt".
        /// </summary>
        private string folderPath;
        private AssetManager assets;
        DataManager DM;
        Comms ca;
        SupportFunctions gSupport;
        string gUid;
        /// <summary>
        /// ReadAsset splits on plain commas only; a quoted field containing a comma becomes extra
        /// columns, and the row-length check then rejects the whole file.
        /// </summary>
        char[] delimiterChars = { ',' };

        /// <summary>
        /// Literal API addresses, not built from Constants; each web method adds a query string to
        /// one of these, which Comms relies on when it appends the uid with '&amp;'.
        /// </summary>
        private string Route_URL= "http://www.transit-api.example:80/api/schedule/route";
        private string Trip_URL = "http://www.transit-api.example:80/api/trips";

        /// <summary>
        /// When true, GetSchedule adds IsFave=true to its request; the flag stays set for later
        /// calls until a caller clears it.
        /// </summary>
        public bool gFavouritesCaller = false;
        

        /// <summary>
        /// Each reader gets its own DataManager and Comms built from the same context; the Comms
        /// constructor resolves the device id that every web request carries.
        /// </summary>
        public GTFSReader(Context context, string folder, AssetManager asset)
        {
            folderPath = folder;
            assets = asset;
            DM = new DataManager(context);
            ca = new Comms(context);

            // Analytics
            gSupport = new SupportFunctions();
            gUid = gSupport.GetUniqueId(context);
        }

        #region misc interactions (non web API) methods

        /// <summary>
        /// Unlike the other route methods this one does no network work: it copies the long name,
        /// short name and id of each route DataManager returns for the type, leaving the other
        /// API_Routes fields unset.
        /// </summary>
        public List<API_Routes> GetAllRoutes(int RouteType)
        {
           
            // get routes from GTFS data loaded into local DB
            List<GTFS_Routes> gRoutes = DM.QueryAllRoutes(RouteType);
            List<API_Routes> routes = new List<API_Routes>();
            
            foreach(GTFS_Routes gtfsRoutes in gRoutes)
            { 
                API_Routes api_routes = new API_Routes();

                api_routes.RouteLongName = gtfsRoutes.RouteLongName;
                api_routes.RouteShortName = gtfsRoutes.RouteShortName;
                api_routes.RouteId = gtfsRoutes.RouteId;
                routes.Add(api_routes);

            }
            return routes;
        }

        public async Task<List<API_Routes>> GetAllRoutesFromWebToday(int RouteType, DateTime date)
        {
            List<API_Routes> routes = new List<API_Routes>();

            // Same endpoint as GetAllRoutesFromWeb plus a date in month-day-year form with
            // two-digit month and day; that format yields only digits and hyphens, so it is added
            // without Uri.Encode.
            string url = Route_URL + "?routetype=" + Uri.Encode(RouteType.ToString()) + "&date=" + date.ToString("MM-dd-yyyy");

            /*
            *Try for web api and return for testing
            */
            JsonValue json = await ca.getWebApiData(url, null);
            // A null result means the request or parse failed, and the method then returns an
            // empty list, so callers cannot tell a failure from a day with no routes.
            if (json != null)
            {
                // The response is read as a JSON array; each element becomes one API_Routes in the
                // order the server sent it.
                for (int i = 0; i < json.Count; i++)
                {
                    API_Routes route = BuildRoutesFromWebApi(json[i]);
                    routes.Add(route);
                }
            }

            // The list is created up front, so it is returned empty rather than null.
            return routes;
        }


        public async Task<List<API_Routes>> GetAllRoutesFromWeb(int RouteType)
        {
            List<API_Routes> routes = new List<API_Routes>();

            // With no date the query carries only the route type, plus the uid that Comms adds.
            string url = Route_URL + "?routetype=" + Uri.Encode(RouteType.ToString());
            
            /*
            *Try for web api and return for testing
            */
            JsonValue json = await ca.getWebApiData(url, null);
            if (json != null)
            {
                for (int i = 0; i < json.Count; i++)
                {
                    API_Routes route = BuildRoutesFromWebApi(json[i]);
                    routes.Add(route);
                }
            }

            return routes;
        }

        public async Task<List<API_Trips>> GetAllTripsFromWeb(int RouteType, string RouteName, DateTime date)
        {
            List<API_Trips> trips = new List<API_Trips>();

            // Trips are selected by route long name, date and type; every value is URL-encoded, so
            // names with spaces or '&' stay inside their own parameter.
            string url = Trip_URL +  "?RouteLongName=" + Uri.Encode(RouteName)
                                + "&Date=" + Uri.Encode(date.ToString("MM-dd-yyyy"))
                                + "&routetype=" + Uri.Encode(RouteType.ToString()) ;
            
            /*
            *Try for web api and return for testing
            */
            JsonValue json = await ca.getWebApiData(url, null);
            if (json != null)
            {
                for (int i = 0; i < json.Count; i++)
                {
                    API_Trips trip = BuildTripFromWebApi(json[i]);
                    trips.Add(trip);
                }
            }

            return trips;
        }


        public async Task<List<API_Schedule>> GetSchedule(int routeType, string route, String dateString, string startStopId, string endStopId)
        {
            List<API_Schedule> schedule = new List<API_Schedule>();

            // Unlike the other route queries this path adds a '/' before the query; dateString is
            // passed through as given, so its format is the caller's to match.
            string url = Route_URL + "/?RouteType=" + Uri.Encode(routeType.ToString())
                                   + "&RouteLongName=" + Uri.Encode(route)
                                   + "&dateString=" + Uri.Encode(dateString)
                                   + "&StartStopId=" + Uri.Encode(startStopId)
                                   + "&EndStopId=" + Uri.Encode(endStopId) 
                                   + (gFavouritesCaller? "&IsFave=" + Uri.Encode("true"): "") ;
            
            /*
            *Try for web api and return for testing
            */
            JsonValue json = await ca.getWebApiData(url, null);
            if (json != null)
            {
                for (int i = 0; i < json.Count; i++)
                {
                    // Missing keys in an element leave that API_Schedule field unset rather than
                    // skipping the row.
                    API_Schedule stop = BuildScheduleFromWebApi(json[i]);
                    schedule.Add(stop);
                }
            }

            return schedule;
        }


        public async Task<List<API_Stops>> GetStopsOnTrip(int routeType, string tripHeadSign)
        {
            List<API_Stops> stops = new List<API_Stops>();

            // Queries the trips endpoint yet maps each element with BuildStopFromWebApi, so only
            // stop keys in the reply fill in fields.
            string url = Trip_URL + "?RouteType=" + Uri.Encode(routeType.ToString())
                                        + "&TripHeadSign=" + Uri.Encode(tripHeadSign);

            /*
            *Try for web api and return for testing
            */
            JsonValue json = await ca.getWebApiData(url, null);
            if (json != null)
                {
                    for (int i = 0; i < json.Count; i++)
                    {
                        API_Stops stop = BuildStopFromWebApi(json[i]);
                        stops.Add(stop);
                    }
                }
            
            return stops;
        }

        public async Task<List<API_Stops>> GetStopsOnRoute(string route, int routeType)
        {
            List<API_Stops> stops = new List<API_Stops>();

            
            // The RouteLongName parameter is the only difference from GetAllRoutesFromWeb's
            // request on the same Route_URL, and the reply is read as stops.
            string url = Route_URL + "?RouteLongName=" + Uri.Encode(route)
                                   + "&RouteType=" + Uri.Encode(routeType.ToString());

            /*
            *Try for web api and return for testing
            */ 
            JsonValue json = await  ca.getWebApiData(url, null);
            if (json != null)
            {
                for (int i = 0; i < json.Count; i++)
                    {
                        API_Stops stop = BuildStopFromWebApi(json[i]);
                        stops.Add(stop);
                    }
            }
            return stops;
        }
        #endregion

        #region Start GTFS reading methods
        /// <summary>
        /// Each Load method follows one pattern: read one asset file, return silently when
        /// ReadAsset yields null, then insert one row per record through DataManager. Nothing here
        /// clears earlier rows, and the methods do not call each other, so the caller chooses which
        /// files load and in what order.
        /// </summary>
        public void LoadAgencies()
        {
            List<Dictionary<string, string>> words = ReadAsset(folderPath + @"agency.txt");
            // Null covers a missing or unreadable file, a file with only a header or nothing, and
            // any row whose column count differs from the header.
            if (words == null) {
                return;
            }

            foreach (Dictionary<String, String> word in words)
            {
                GTFS_Agency agency = BuildAgency(word);
                // DM.Insert is called once per record; nothing here batches the inserts.
                DM.Insert(agency);
            }
        }

        public void LoadCalendarDates()
        {
            List<Dictionary<string, string>> words = ReadAsset(folderPath + @"calendar_dates.txt");
            if (words == null) {
                return;
            }
            foreach (Dictionary<String, String> word in words)
            {
                GTFS_Calendar_Dates date = BuildCalendarDate(word);
                DM.Insert(date);
            }
        }

        public void LoadCalendar()
        {
            List<Dictionary<string, string>> words = ReadAsset(folderPath + @"calendar.txt");
            if (words == null) {
                return;
            }
            foreach (Dictionary<String, String> word in words)
            {
                GTFS_Calendar calendar = BuildCalendar(word);
                DM.Insert(calendar);
            }
        }

        public void LoadRoutes()
        {
            List<Dictionary<string, string>> words = ReadAsset(folderPath + @"routes.txt");
            if (words == null) {
                return;
            }
            foreach (Dictionary<String, String> word in words)
            {
                GTFS_Routes route = BuildRoute(word);

                DM.Insert(route);
            }
        }

        public void LoadTrips()
        {
            List<Dictionary<string, string>> words = ReadAsset(folderPath + @"trips.txt");
            if (words == null) {
                return;
            }
            foreach (Dictionary<String, String> word in words)
            {
                GTFS_Trips trip = BuildTrip(word);
                

                DM.Insert(trip);
            }
        }

        public void LoadStopTimes()
        {
            // BuildStopTime can throw on a non-numeric stop_sequence, and that exception leaves
            // LoadStopTimes with the earlier rows already inserted.
            List<Dictionary<string, string>> words = ReadAsset(folderPath + @"stop_times.txt");
            if (words == null) {
                return;
            }
            foreach (Dictionary<String, String> word in words)
            {
                GTFS_Stop_Times time = BuildStopTime(word);
               

                DM.Insert(time);
            }
        }

        public void LoadStops()
        {
            List<Dictionary<string, string>> words = ReadAsset(folderPath + @"stops.txt");
            if (words == null) {
                return;
            }
            foreach (Dictionary<String, String> word in words)
            {
                GTFS_Stops stop = BuildStop(word);

                DM.Insert(stop);
            }
        }
        #endregion

        #region builder methods
        /// <summary>
        /// Column names come from the fresh object's own name fields (agency.agency_id and so on)
        /// and values go to the matching properties; a column absent from the file leaves
        /// TryGetValue's out value, and so the property, null.
        /// </summary>
        private GTFS_Agency BuildAgency(Dictionary<String, String> KeyValues)
        {
            GTFS_Agency agency = new GTFS_Agency();
            string val1, val2, val3, val4, val5, val6, val7;
            KeyValues.TryGetValue(agency.agency_id, out val1);
            KeyValues.TryGetValue(agency.agency_lang, out  val2);
            KeyValues.TryGetValue(agency.agency_name, out val3);
            KeyValues.TryGetValue(agency.agency_phone, out val4);
            KeyValues.TryGetValue(agency.agency_timezone, out val5);
            KeyValues.TryGetValue(agency.agency_fare_url, out val6);
            KeyValues.TryGetValue(agency.agency_email, out val7);

            agency.AgencyId = val1; agency.AgencyLang = val2;
            agency.AgencyName = val3; agency.AgencyPhone = val4;
            agency.AgencyTimezone = val5; agency.AgencyFareUrl = val6;
            agency.AgencyEmail = val7;



            return agency;
        }

        /// <summary>
        /// Day flags and start and end dates are copied as the raw strings from the file, with no
        /// parsing.
        /// </summary>
        private GTFS_Calendar BuildCalendar(Dictionary<String, String> KeyValues)
        {
            GTFS_Calendar calendar = new GTFS_Calendar();
            string val1, val2, val3, val4, val5, val6, val7, val8, val9, val10;
            KeyValues.TryGetValue(calendar.service_id, out val1);
            KeyValues.TryGetValue(calendar.monday, out val2);
            KeyValues.TryGetValue(calendar.tuesday, out val3);
            KeyValues.TryGetValue(calendar.wednesday, out val4);
            KeyValues.TryGetValue(calendar.thursday, out val5);
            KeyValues.TryGetValue(calendar.friday, out val6);
            KeyValues.TryGetValue(calendar.saturday, out val7);
            KeyValues.TryGetValue(calendar.sunday, out val8);
            KeyValues.TryGetValue(calendar.start_date, out val9);
            KeyValues.TryGetValue(calendar.end_date, out val10);
            calendar.ServiceId = val1;
            calendar.Monday = val2;
            calendar.Tuesday = val3;
            calendar.Wednesday = val4;
            calendar.Thursday = val5;
            calendar.Friday = val6;
            calendar.Saturday = val7;
            calendar.Sunday = val8;
            calendar.StartDate = val9;
            calendar.EndDate = val10;

            return calendar;
        }

        /// <summary>
        /// Date and exception type stay strings, copied unparsed from the row.
        /// </summary>
        private GTFS_Calendar_Dates BuildCalendarDate(Dictionary<String, String> KeyValues)
        {
            GTFS_Calendar_Dates date = new GTFS_Calendar_Dates();
            string val1, val2, val3;
            KeyValues.TryGetValue(date.service_id, out val1);
            KeyValues.TryGetValue(date.date, out val2);
            KeyValues.TryGetValue(date.exception_type, out val3);
            date.ServiceId = val1;
            date.Date = val2;
            date.ExceptionType = val3;
            
            return date;
        }

        private GTFS_Stop_Times BuildStopTime(Dictionary<String, String> KeyValues)
        {
            GTFS_Stop_Times time = new GTFS_Stop_Times();
            string val1, val2, val3, val4, val6, val7, val8, val9,val10;
            KeyValues.TryGetValue(time.trip_id, out val1);
            KeyValues.TryGetValue(time.arrival_time, out val2);
            KeyValues.TryGetValue(time.departure_time, out val3);
            KeyValues.TryGetValue(time.stop_id, out val4);
            // TryGetValue overwrites this with null when the column is missing; Convert.ToInt32
            // turns null into 0, while a non-numeric value throws FormatException.
            string val5_temp = "0";
            KeyValues.TryGetValue(time.stop_sequence, out val5_temp);
            KeyValues.TryGetValue(time.stop_headsign, out val6);
            KeyValues.TryGetValue(time.pickup_type, out val7);
            KeyValues.TryGetValue(time.drop_off_type, out val8);
            KeyValues.TryGetValue(time.shape_dist_traveled, out val9);
            KeyValues.TryGetValue(time.timepoint, out val10);

            time.TripId = val1;
            time.ArrivalTime = val2;
            time.DepartureTime = val3;
            time.StopId = val4;
            // StopSequence is the only field the file builders convert from text; every other GTFS
            // field stays a string.
            time.StopSequence = Convert.ToInt32(val5_temp);
            time.StopHeadSign = val6;
            time.PickUpType = val7;
            time.DropOffType = val8;
            time.ShapeDistanceTraveled = val9;
            time.Timepoint = val10;

            return time;
        }

        /// <summary>
        /// Route type stays a string here, though GetAllRoutes and the web methods take it as an
        /// int.
        /// </summary>
        private GTFS_Routes BuildRoute(Dictionary<String, String> KeyValues)
        {
            GTFS_Routes route = new GTFS_Routes();
            string val1, val2, val3, val4, val5, val6, val7, val8, val9;
            KeyValues.TryGetValue(route.route_id, out val1);
            KeyValues.TryGetValue(route.agency_id, out val2);
            KeyValues.TryGetValue(route.route_short_name, out val3);
            KeyValues.TryGetValue(route.route_long_name, out val4);
            KeyValues.TryGetValue(route.route_type, out val5);
            KeyValues.TryGetValue(route.route_desc, out val6);
            KeyValues.TryGetValue(route.route_url, out val7);
            KeyValues.TryGetValue(route.route_color, out val8);
            KeyValues.TryGetValue(route.route_text_color, out val9);
            route.RouteId = val1;
            route.AgencyId = val2;
            route.RouteShortName = val3;
            route.RouteLongName = val4;
            route.RouteType = val5;
            route.RouteDescription = val6;
            route.RouteUrl = val7;
            route.RouteColor = val8;
            route.RouteTextColor = val9;

            return route;
        }

        /// <summary>
        /// Web builders copy only keys present in the element; an absent key leaves the property at
        /// its default, so partly filled objects are normal.
        /// </summary>
        private API_Trips BuildTripFromWebApi(JsonValue KeyValues)
        {
            API_Trips trip = new API_Trips();

            if (KeyValues.ContainsKey("RouteId"))
            {
                trip.RouteId = KeyValues["RouteId"];
            }

            if (KeyValues.ContainsKey("ServiceId"))
            {
                trip.ServiceId = KeyValues["ServiceId"];
            }

            if (KeyValues.ContainsKey("TripId"))
            {
                trip.TripId = KeyValues["TripId"];
            }

            if (KeyValues.ContainsKey("TripHeadSign"))
            {
                trip.TripHeadSign = KeyValues["TripHeadSign"];
            }

            if (KeyValues.ContainsKey("TripShortName"))
            {
                trip.TripShortName = KeyValues["TripShortName"];
            }

            if (KeyValues.ContainsKey("DirectionId"))
            {
                trip.DirectionId = KeyValues["DirectionId"];
            }

            if (KeyValues.ContainsKey("ShapeId"))
            {
                trip.ShapeId = KeyValues["ShapeId"];
            }

            return trip;


        }
        
        /// <summary>
        /// Key names must match the reply exactly, including case; a key spelled differently is
        /// skipped without error.
        /// </summary>
        private API_Routes BuildRoutesFromWebApi(JsonValue KeyValues)
        {
            API_Routes route = new API_Routes();

            if (KeyValues.ContainsKey("AgencyId"))
            {
                route.AgencyId = KeyValues["AgencyId"];
            }

            if (KeyValues.ContainsKey("RouteId"))
            {
                route.RouteId = KeyValues["RouteId"];
            }

            if (KeyValues.ContainsKey("RouteShortName"))
            {
                route.RouteShortName = KeyValues["RouteShortName"];
            }

            if (KeyValues.ContainsKey("RouteLongName"))
            {
                route.RouteLongName = KeyValues["RouteLongName"];
            }

            if (KeyValues.ContainsKey("RouteDescription"))
            {
                route.RouteDescription = KeyValues["RouteDescription"];
            }

            if (KeyValues.ContainsKey("RouteType"))
            {
                route.RouteType = KeyValues["RouteType"];
            }

            if (KeyValues.ContainsKey("RouteColor"))
            {
                route.RouteColor = KeyValues["RouteColor"];
            }

            if (KeyValues.ContainsKey("RouteTextColor"))
            {
                route.RouteTextColor = KeyValues["RouteTextColor"];
            }

            return route;
        }


        private API_Schedule BuildScheduleFromWebApi(JsonValue KeyValues)
        {
            API_Schedule schedule = new API_Schedule();

            if (KeyValues.ContainsKey("RouteLongName"))
            {
                schedule.RouteLongName = KeyValues["RouteLongName"];
            }

            if (KeyValues.ContainsKey("Destination"))
            {
                schedule.Destination = KeyValues["Destination"];
            }
            
            if (KeyValues.ContainsKey("StopName"))
            {
                schedule.StopName = KeyValues["StopName"];
            }
            
            if (KeyValues.ContainsKey("Destination"))
            {
                schedule.Destination = KeyValues["Destination"];
            }
            
            if (KeyValues.ContainsKey("DepartureTime"))
            {
                schedule.DepartureTime = KeyValues["DepartureTime"];
            }
            
            if (KeyValues.ContainsKey("ArrivalTime"))
            {
                schedule.ArrivalTime = KeyValues["ArrivalTime"];
            }

            return schedule;
        }

        /// <summary>
        /// The latitude key is read as "StopLatitiude", the same spelling as the property, so a
        /// reply must use that exact key for the latitude to be filled.
        /// </summary>
        private API_Stops BuildStopFromWebApi(JsonValue KeyValues)
        {
            API_Stops API_stops = new API_Stops();

            if(KeyValues.ContainsKey("StopId"))
            {
                API_stops.StopId = KeyValues["StopId"];
            }

            if (KeyValues.ContainsKey("StopCode"))
            {
                API_stops.StopCode = KeyValues["StopCode"];
            }

            if (KeyValues.ContainsKey("StopDescription"))
            {
                API_stops.StopDescription = KeyValues["StopDescription"];
            }

            if (KeyValues.ContainsKey("StopLatitiude"))
            {
                API_stops.StopLatitiude = KeyValues["StopLatitiude"];
            }

            if (KeyValues.ContainsKey("StopLongitude"))
            {
                API_stops.StopLongitude = KeyValues["StopLongitude"];
            }

            if (KeyValues.ContainsKey("StopName"))
            {
                API_stops.StopName = KeyValues["StopName"];
            }

            if (KeyValues.ContainsKey("StopTimezone"))
            {
                API_stops.StopTimezone = KeyValues["StopTimezone"];
            }

            if (KeyValues.ContainsKey("WheelChairBoarding"))
            {
                API_stops.WheelChairBoarding = KeyValues["WheelChairBoarding"];
            }

            if (KeyValues.ContainsKey("StopURL"))
            {
                API_stops.StopURL = KeyValues["StopURL"];
            }

            return API_stops;
        }

        /// <summary>
        /// Latitude, longitude and wheelchair boarding stay strings, copied as written in
        /// stops.txt.
        /// </summary>
        private GTFS_Stops BuildStop(Dictionary<String, String> KeyValues)
        {
            GTFS_Stops stop = new GTFS_Stops();
            string val1, val2, val3, val4, val5, val6, val7, val8, val9;
            KeyValues.TryGetValue(stop.stop_id, out val1);
            KeyValues.TryGetValue(stop.stop_code, out val2);
            KeyValues.TryGetValue(stop.stop_desc, out val3);
            KeyValues.TryGetValue(stop.stop_lat, out val4);
            KeyValues.TryGetValue(stop.stop_lon, out val5);
            KeyValues.TryGetValue(stop.stop_name, out val6);
            KeyValues.TryGetValue(stop.stop_timezone, out val7);
            KeyValues.TryGetValue(stop.wheelchair_boarding, out val8);
            KeyValues.TryGetValue(stop.stop_url, out val9);
            stop.StopId = val1;
            stop.StopCode = val2;
            stop.StopDescription = val3;
            stop.StopLatitiude = val4;
            stop.StopLongitude = val5;
            stop.StopName = val6;
            stop.StopTimezone = val7;
            stop.WheelChairBoarding = val8;
            stop.StopURL = val9;

            return stop;
        }

        /// <summary>
        /// block_id, wheelchair_accessible and bikes_allowed are read here but have no counterpart
        /// in BuildTripFromWebApi.
        /// </summary>
        private GTFS_Trips BuildTrip(Dictionary<String, String> KeyValues)
        {
            GTFS_Trips trip = new GTFS_Trips();
            string val1, val2, val3, val4, val5, val6, val7, val8, val9, val10;
            KeyValues.TryGetValue(trip.route_id, out val1);
            KeyValues.TryGetValue(trip.service_id, out val2);
            KeyValues.TryGetValue(trip.trip_id, out val3);
            KeyValues.TryGetValue(trip.trip_headsign, out val4);
            KeyValues.TryGetValue(trip.trip_short_name, out val5);
            KeyValues.TryGetValue(trip.direction_id, out val6);
            KeyValues.TryGetValue(trip.block_id, out val7);
            KeyValues.TryGetValue(trip.shape_id, out val8);
            KeyValues.TryGetValue(trip.wheelchair_accessible, out val9);
            KeyValues.TryGetValue(trip.bikes_allowed, out val10);

            trip.RouteId = val1;
            trip.ServiceId = val2;
            trip.TripId = val3;
            trip.TripHeadSign = val4;
            trip.TripShortName = val5;
            trip.DirectionId = val6;
            trip.BlockId = val7;
            trip.ShapeId = val8;
            trip.Wheelchair = val9;
            trip.Bikes = val10;

            return trip;
        }
        #endregion

        /// <summary>
        /// Returns one dictionary per data row, keyed by the header's column names, or null when
        /// the file cannot be read or any row fails the column check. For header
        /// "stop_id,stop_name" and row "A1,Main St" the row becomes {stop_id: "A1", stop_name:
        /// "Main St"}.
        /// </summary>
        private List<Dictionary<String, String>> ReadAsset(string path)
        {
            List<String> lines = new List<String>();
            string line;
            string[] header;
            //read the files
            try
            {
                // Any failure opening or reading the asset is printed and turned into null, which
                // the Load methods treat as nothing to load.
                StreamReader file = new StreamReader(assets.Open(path));
                while ((line = file.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                // The reader is closed only after the whole file is in memory; parsing then works
                // on the saved lines.
                file.Close();
                
                
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return null;
            }
            //remove header
            if (lines.Count > 1)
            {
                // Runs only with a header and at least one data row; a file of one line or none
                // skips to the final null.
                header = lines[0].Split(delimiterChars);
                List<Dictionary<String, String>> temp = new List<Dictionary<String, String>>();
                for (int i = 1; i < lines.Count; i++)
                {
                    
                    string[] values = lines[i].Split(delimiterChars);
                    // One bad row discards the whole file, including rows already built, rather
                    // than skipping that row; a blank line in a multi-column file counts as bad,
                    // since splitting it yields one empty value.
                    if (values.Length != header.Length)
                    {
                        return null;
                    }
                    int j = 0;
                    Dictionary<String, String> keyPair = new Dictionary<String, String>();
                    foreach (string value in values)
                    {
                        // Add throws if the header names a column twice, and that exception is not
                        // caught here. Values are not trimmed, so a space after a comma stays in
                        // the value.
                        keyPair.Add(header[j], values[j]);
                        j++;
                    }
                    temp.Add(keyPair);
                }
                return temp;
            }
            
            return null;
            
        }


    }
}
