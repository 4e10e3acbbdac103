/*
 * Declares the row types that DataManager creates tables for: a saved favourite trip between two
 * stops on a route, and one class per GTFS feed file. Each GTFS class pairs fields whose value is
 * their own name with matching Pascal-case properties, one per column. Every property is a string
 * except a stop time's sequence number, so text comparison applies everywhere else.
 */
namespace GOTrain
{
    // Rows of the local database. The lower-case fields name the feed's columns; the properties are stored.
    public class Favourites
    {
        /// <summary>
        /// No column is a key or unique, so inserting the same favourite twice stores two rows.
        /// DataManager matches a favourite by route name, both stop ids and route type; the stop
        /// names are not part of that match.
        /// </summary>
        public string RouteLongName { get; set; }
        public string StartStopId { get; set; }
        public string EndStopId { get; set; }
        public string StartStopName { get; set; }
        public string EndStopName { get; set; }
        public string RouteType { get; set; }
    }

    public class GTFS_Agency
    {
        /// <summary>
        /// These strings equal their own names and are separate from the properties below, so
        /// changing one of them does not change what is stored.
        /// </summary>
        public string agency_id = "agency_id", agency_name = "agency_name", agency_lang = "agency_lang",
            agency_phone = "agency_phone", agency_timezone = "agency_timezone", agency_fare_url = "agency_fare_url",
            agency_email = "agency_email";

        /// <summary>
        /// The table's columns take the property names, so renaming a property gives a new, empty
        /// column rather than moving the old data.
        /// </summary>
        public string AgencyId { get; set; }
        public string AgencyName { get; set; }
        public string AgencyLang { get; set; }
        public string AgencyPhone { get; set; }
        public string AgencyTimezone { get; set; }
        public string AgencyFareUrl { get; set; }
        public string AgencyEmail { get; set; }
    }

    public class GTFS_Calendar
    {
        public string service_id = "service_id", monday = "monday", tuesday = "tuesday", wednesday = "wednesday",
            thursday = "thursday", friday = "friday", saturday = "saturday", sunday = "sunday",
            start_date = "start_date", end_date = "end_date";

        public string ServiceId { get; set; }
        /// <summary>
        /// Day flags keep the feed's text, which GTFS writes as "1" for service on that day and "0"
        /// for none.
        /// </summary>
        public string Monday { get; set; }
        public string Tuesday { get; set; }
        public string Wednesday { get; set; }
        public string Thursday { get; set; }
        public string Friday { get; set; }
        public string Saturday { get; set; }
        public string Sunday { get; set; }
        /// <summary>
        /// Dates stay as text. In the GTFS YYYYMMDD form, plain string order matches date order
        /// because every value has eight digits.
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }

    public class GTFS_Calendar_Dates
    {
        public string service_id = "service_id", date = "date", exception_type = "exception_type";

        public string ServiceId { get; set; }
        public string Date { get; set; }
        /// <summary>
        /// Kept as text. In GTFS, "1" adds the service on that date and "2" removes it.
        /// </summary>
        public string ExceptionType { get; set; }
    }

    public class GTFS_Routes
    {
        public string route_id = "route_id", agency_id = "agency_id", route_short_name = "route_short_name",
            route_long_name = "route_long_name", route_type = "route_type", route_desc = "route_desc",
            route_url = "route_url", route_color = "route_color", route_text_color = "route_text_color";

        public string RouteId { get; set; }
        public string AgencyId { get; set; }
        public string RouteShortName { get; set; }
        public string RouteLongName { get; set; }
        public string RouteType { get; set; }
        public string RouteDescription { get; set; }
        public string RouteUrl { get; set; }
        public string RouteColor { get; set; }
        public string RouteTextColor { get; set; }
    }

    public class GTFS_Stops
    {
        public string stop_id = "stop_id", stop_code = "stop_code", stop_name = "stop_name", stop_desc = "stop_desc",
            stop_lat = "stop_lat", stop_lon = "stop_lon", stop_timezone = "stop_timezone",
            wheelchair_boarding = "wheelchair_boarding", stop_url = "stop_url";

        public string StopId { get; set; }
        public string StopCode { get; set; }
        public string StopName { get; set; }
        public string StopDescription { get; set; }
        /// <summary>
        /// Coordinates are text, so any distance maths needs them parsed first.
        /// </summary>
        public string StopLatitiude { get; set; }
        public string StopLongitude { get; set; }
        public string StopTimezone { get; set; }
        public string WheelChairBoarding { get; set; }
        public string StopURL { get; set; }
    }

    public class GTFS_Stop_Times
    {
        public string trip_id = "trip_id", arrival_time = "arrival_time", departure_time = "departure_time",
            stop_id = "stop_id", stop_sequence = "stop_sequence", stop_headsign = "stop_headsign",
            pickup_type = "pickup_type", drop_off_type = "drop_off_type", shape_dist_traveled = "shape_dist_traveled",
            timepoint = "timepoint";

        public string TripId { get; set; }
        /// <summary>
        /// Times stay as text because GTFS allows hours past 23 for trips running after midnight,
        /// such as "25:10:00", which a time-of-day type could not hold.
        /// </summary>
        public string ArrivalTime { get; set; }
        public string DepartureTime { get; set; }
        public string StopId { get; set; }
        /// <summary>
        /// This is the only numeric column, so ordering by it is numeric: stop 10 comes after stop
        /// 9, whereas the text "10" would sort before "9".
        /// </summary>
        public int StopSequence { get; set; }
        public string StopHeadSign { get; set; }
        public string PickUpType { get; set; }
        public string DropOffType { get; set; }
        public string ShapeDistanceTraveled { get; set; }
        public string Timepoint { get; set; }
    }

    public class GTFS_Trips
    {
        public string route_id = "route_id", service_id = "service_id", trip_id = "trip_id",
            trip_headsign = "trip_headsign", trip_short_name = "trip_short_name", direction_id = "direction_id",
            block_id = "block_id", shape_id = "shape_id", wheelchair_accessible = "wheelchair_accessible",
            bikes_allowed = "bikes_allowed";

        /// <summary>
        /// RouteId and ServiceId link a trip to its route and to its calendar rows, and TripId is
        /// what stop times point back to.
        /// </summary>
        public string RouteId { get; set; }
        public string ServiceId { get; set; }
        public string TripId { get; set; }
        public string TripHeadSign { get; set; }
        public string TripShortName { get; set; }
        public string DirectionId { get; set; }
        public string BlockId { get; set; }
        public string ShapeId { get; set; }
        public string Wheelchair { get; set; }
        public string Bikes { get; set; }
    }
}
