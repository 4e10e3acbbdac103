/*
 * Plain data holders for transit feed records: one scheduled trip between two stops, routes, stops
 * and trips. Every field is a public string, so times, coordinates, colours and flags stay as text
 * and any parsing is left to callers. The schedule screens receive lists of these from the reader
 * and index them by spinner position.
 */
namespace GOTrain
{
    public class API_Schedule
    {
        public string RouteLongName;
        public string TripHeadSign;
        public string Destination;
        public string StopName;
        /// <summary>
        /// Times are kept as text here; ScheduleView carries them as DateTime values for display
        /// and arithmetic.
        /// </summary>
        public string DepartureTime;
        public string ArrivalTime;
    }

    public class API_Routes
    {
        public string AgencyId;
        public string RouteId;
        public string RouteShortName;
        public string RouteLongName;
        public string RouteDescription;
        public string RouteType;
        public string RouteUrl;
        public string RouteColor;
        public string RouteTextColor;
    }

    public class API_Stops
    {
        public string StopId;
        public string StopCode;
        public string StopName;
        public string StopDescription;
        public string StopLatitiude;
        public string StopLongitude;
        public string ZoneId;
        public string StopURL;
        public string LocationType;
        public string ParentStation;
        public string StopTimezone;
        public string WheelChairBoarding;
    }

    public class API_Trips
    {
        public string RouteId;
        public string ServiceId;
        public string TripId;
        public string TripHeadSign;
        public string TripShortName;
        public string DirectionId;
        public string BlockId;
        public string ShapeId;
        public string Wheelchair;
        public string Bikes;
    }
}
