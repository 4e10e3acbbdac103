// Replacement for the maker's transit web API: answers the app's requests, by path and query, from a
// GTFS feed (by default the app's bundled one, copied to Data/) and its own platforms.txt and alerts.txt.
using System.Globalization;
using System.Text.Json;
using Row = System.Collections.Generic.Dictionary<string, string>;

public static class TransitApi
{
    private static readonly JsonSerializerOptions gPlain = new JsonSerializerOptions();
    private static readonly CultureInfo gInvariant = CultureInfo.InvariantCulture;

    private static List<Row> gRoutes, gTrips, gStopTimes, gStops, gCalendar, gCalendarDates, gPlatforms, gAlerts;

    public static WebApplication Build(String[] args)
    {
        WebApplication app = WebApplication.CreateBuilder(args).Build();
        String feed = app.Configuration["feed"] ?? Path.Combine(AppContext.BaseDirectory, "Data");
        gRoutes = Read(Path.Combine(feed, "routes.txt"));
        gTrips = Read(Path.Combine(feed, "trips.txt"));
        gStopTimes = Read(Path.Combine(feed, "stop_times.txt"));
        gStops = Read(Path.Combine(feed, "stops.txt"));
        gCalendar = Read(Path.Combine(feed, "calendar.txt"));
        gCalendarDates = Read(Path.Combine(feed, "calendar_dates.txt"));
        gPlatforms = Read(Path.Combine(AppContext.BaseDirectory, "platforms.txt"));
        gAlerts = Read(Path.Combine(AppContext.BaseDirectory, "alerts.txt"));

        app.MapGet("/api/schedule/route", (HttpRequest request) => Results.Json(Route(request.Query), gPlain));
        app.MapGet("/api/trips", (HttpRequest request) => Results.Json(Trips(request.Query), gPlain));
        app.MapGet("/api/PlatformInfo", (HttpRequest request) => Results.Json(PlatformInfo(request.Query), gPlain));
        return app;
    }

    // Rows of a comma-separated file with a header row
    private static List<Row> Read(String path)
    {
        // Fields are split at every comma, with no CSV quoting as GTFS files may use, and blank
        // lines are dropped; a row with fewer fields than the header gets only the columns it has.
        String[] lines = File.ReadAllLines(path).Where(l => l.Length > 0).ToArray();
        String[] header = lines[0].Split(',');
        return lines.Skip(1).Select(l => header.Zip(l.Split(','), (h, v) => (h, v)).ToDictionary(p => p.h, p => p.v)).ToList();
    }

    private static IEnumerable<object> Route(IQueryCollection query)
    {
        String type = query["RouteType"];
        if (query.ContainsKey("StartStopId"))
            return Schedule(FindRoute(type, query["RouteLongName"]), Day(query["dateString"]), query["StartStopId"], query["EndStopId"]);
        if (query.ContainsKey("RouteLongName"))
        {
            Row route = FindRoute(type, query["RouteLongName"]);
            return route == null ? [] : StopsOf(TripsOf(route).Select(StopTimesOf).OrderByDescending(t => t.Count).First());
        }
        IEnumerable<Row> routes = gRoutes.Where(r => r["route_type"] == type);
        if (query.ContainsKey("date"))
            routes = routes.Where(r => TripsOf(r).Any(t => Runs(t, Day(query["date"]))));
        return routes.Select(r => new
        {
            AgencyId = r["agency_id"], RouteId = r["route_id"], RouteShortName = r["route_short_name"],
            RouteLongName = r["route_long_name"], RouteDescription = r["route_desc"], RouteType = r["route_type"],
            RouteColor = r["route_color"], RouteTextColor = r["route_text_color"]
        });
    }

    // Each trip in service that date calling at the start and later at the end, by departure
    private static IEnumerable<object> Schedule(Row route, DateTime date, String startStopId, String endStopId)
    {
        List<(String time, object row)> rows = new List<(String, object)>();
        foreach (Row trip in route == null ? [] : TripsOf(route).Where(t => Runs(t, date)))
        {
            List<Row> times = StopTimesOf(trip);
            int start = times.FindIndex(t => t["stop_id"] == startStopId);
            int end = times.FindIndex(t => t["stop_id"] == endStopId);
            if (start < 0 || end <= start)
                continue;
            rows.Add((times[start]["departure_time"], new
            {
                RouteLongName = route["route_long_name"], TripHeadSign = trip["trip_headsign"], Destination = trip["trip_headsign"],
                StopName = gStops.First(s => s["stop_id"] == startStopId)["stop_name"],
                DepartureTime = times[start]["departure_time"], ArrivalTime = times[end]["arrival_time"]
            }));
        }
        return rows.OrderBy(r => r.time, StringComparer.Ordinal).Select(r => r.row);
    }

    private static IEnumerable<object> Trips(IQueryCollection query)
    {
        String type = query["RouteType"];
        if (query.ContainsKey("TripHeadSign"))
        {
            Row trip = gTrips.FirstOrDefault(t => t["trip_headsign"] == query["TripHeadSign"] && RouteOf(t)["route_type"] == type);
            return trip == null ? [] : StopsOf(StopTimesOf(trip));
        }
        Row route = FindRoute(type, query["RouteLongName"]);
        if (route == null)
            return [];
        DateTime date = Day(query["Date"]);
        IEnumerable<object> trips = TripsOf(route).Where(t => Runs(t, date)).DistinctBy(t => t["trip_headsign"]).Select(t => new
        {
            RouteId = t["route_id"], ServiceId = t["service_id"], TripId = t["trip_id"], TripHeadSign = t["trip_headsign"],
            TripShortName = t.GetValueOrDefault("trip_short_name", ""), DirectionId = t["direction_id"], ShapeId = t["shape_id"]
        });
        return trips.Prepend(new { TripHeadSign = "All" });
    }

    private static IEnumerable<object> PlatformInfo(IQueryCollection query)
    {
        String stopId = query["stopid"];
        if (query["TypeOfInfo"] == "ServiceStatus")
        {
            return gRoutes.Where(r => TripsOf(r).Any(t => StopTimesOf(t).Any(s => s["stop_id"] == stopId)))
                .Select(r => new { Line = r["route_long_name"], Status = Status(r), Details = Alert(r)?["details"] ?? "" });
        }
        // Departures for the rest of today
        String now = DateTime.Now.ToString("HH:mm:ss", gInvariant);
        List<(String time, object row)> departures = new List<(String, object)>();
        foreach (Row trip in gTrips.Where(t => Runs(t, DateTime.Today)))
        {
            List<Row> times = StopTimesOf(trip);
            int at = times.FindIndex(t => t["stop_id"] == stopId);
            if (at < 0 || at == times.Count - 1 || String.CompareOrdinal(times[at]["departure_time"], now) < 0)
                continue;
            String time = times[at]["departure_time"].Substring(0, 5);
            departures.Add((time, new
            {
                time, route = trip["trip_headsign"],
                platform = gPlatforms.FirstOrDefault(p => p["trip_id"] == trip["trip_id"])?["platform"] ?? "",
                information = Status(RouteOf(trip))
            }));
        }
        return departures.OrderBy(d => d.time, StringComparer.Ordinal).Select(d => d.row);
    }

    private static Row Alert(Row route) => gAlerts.FirstOrDefault(a => a["route_long_name"] == route["route_long_name"]);

    private static String Status(Row route) => Alert(route) == null ? "On Time" : "Delayed";

    private static Row FindRoute(String type, String longName)
    {
        return gRoutes.FirstOrDefault(r => r["route_type"] == type && r["route_long_name"] == longName);
    }

    private static Row RouteOf(Row trip) => gRoutes.First(r => r["route_id"] == trip["route_id"]);

    private static IEnumerable<Row> TripsOf(Row route) => gTrips.Where(t => t["route_id"] == route["route_id"]);

    private static List<Row> StopTimesOf(Row trip)
    {
        return gStopTimes.Where(s => s["trip_id"] == trip["trip_id"]).OrderBy(s => int.Parse(s["stop_sequence"])).ToList();
    }

    private static IEnumerable<object> StopsOf(List<Row> times)
    {
        return times.Select(t => gStops.First(s => s["stop_id"] == t["stop_id"])).Select(s => new
        {
            StopId = s["stop_id"], StopCode = s["stop_code"], StopName = s["stop_name"],
            StopDescription = s.GetValueOrDefault("stop_desc", ""), StopLatitiude = s["stop_lat"], StopLongitude = s["stop_lon"],
            StopTimezone = s.GetValueOrDefault("stop_timezone", ""), WheelChairBoarding = s.GetValueOrDefault("wheelchair_boarding", ""),
            StopURL = s.GetValueOrDefault("stop_url", "")
        });
    }

    private static DateTime Day(String value) => DateTime.ParseExact(value, new[] { "MM-dd-yyyy", "MM/dd/yyyy" }, gInvariant, DateTimeStyles.None);

    // The calendar's weekday and dates, then calendar_dates: 1 adds the date, 2 removes it
    private static bool Runs(Row trip, DateTime date)
    {
        String day = date.ToString("yyyyMMdd", gInvariant);
        Row exception = gCalendarDates.FirstOrDefault(c => c["service_id"] == trip["service_id"] && c["date"] == day);
        if (exception != null)
            return exception["exception_type"] == "1";
        Row calendar = gCalendar.FirstOrDefault(c => c["service_id"] == trip["service_id"]);
        return calendar != null && calendar[date.DayOfWeek.ToString().ToLowerInvariant()] == "1"
            && String.CompareOrdinal(calendar["start_date"], day) <= 0 && String.CompareOrdinal(day, calendar["end_date"]) <= 0;
    }
}
