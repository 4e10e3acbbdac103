/*
 * Drives the app end to end through the static Host, one fact per job. Every fact launches the app
 * in its own data folder and acts by resource id. It then checks the top activity, view state,
 * adapter rows, toasts, intents sent to the system and the query strings the API fixture recorded.
 * The expected route names, stops and times are those the API replacement serves from its feed,
 * platform and alert files, so changing that data changes these expectations.
 */
using System.Net;
using System.Text;
using Android.Content;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidHost;
using GOTrain;
using HtmlAgilityPack;
using SQLite;
using Xunit;

namespace OnTheGo.Tests
{
    // One test a job of the app, J1 to J11, driven through the host as a person drives the launcher
    public class JobTests : AppTest
    {
        public JobTests(ApiFixture api) : base(api)
        {
        }

        [Fact]
        public void J1_HomeScreenKeepsItsInstallIdSendsItAndAsksForAnAd()
        {
            MainActivity home = null;
            // Only standard error during the first launch is captured, and the ad request's log
            // line must be in it.
            String log = Log(() => home = Assert.IsType<MainActivity>(Launch()));

            Assert.False(home.ActionBar.IsShowing);
            foreach (int button in new[] { Resource.Id.TrainScheduleBtn, Resource.Id.BusScheduleBtn, Resource.Id.UnionPlatformBtn, Resource.Id.FavouritesBtn })
                Assert.NotNull(home.FindViewById<Button>(button));
            Assert.NotNull(home.FindViewById<ImageButton>(Resource.Id.shareImg));
            Assert.NotNull(home.FindViewById<ImageButton>(Resource.Id.infoImg));
            Assert.Contains("E/ongthego: ONTHEGO ad loaded!3", log);

            // The id must parse as a Guid and survive a second launch, which reuses the same data
            // folder because ANDROID_DATA_DIR only changes per test.
            String uid = new SessionManager(home).GetUniqueInstallId();
            Assert.True(Guid.TryParse(uid, out _));
            // Clearing here limits the check to requests from the second launch and the train
            // options screen; at least one is required, and each must end with the install id, so
            // uid is always the last query parameter.
            gApi.Queries.Clear();
            Launch();
            Host.Click(Resource.Id.TrainScheduleBtn);
            Assert.Equal(uid, new SessionManager(Host.Top).GetUniqueInstallId());
            Assert.NotEmpty(gApi.Queries);
            Assert.All(gApi.Queries, q => Assert.EndsWith("&uid=" + uid, q));
        }

        [Fact]
        public void J2_ShareSendsAChooserToTheSystem()
        {
            Launch();
            Host.Click(Resource.Id.shareImg);

            // SystemIntents collects intents handed to the system; Single fails if sharing sent
            // none or more than one. The home screen must still be on top afterwards.
            Intent chooser = Assert.Single(Host.SystemIntents);
            Assert.Equal(Intent.ActionChooser, chooser.Action);
            Assert.Equal("Share via", chooser.Extras[Intent.ExtraTitle]);
            Intent send = (Intent)chooser.Extras[Intent.ExtraIntent];
            Assert.Equal(Intent.ActionSend, send.Action);
            Assert.Equal("text/plain", send.Type);
            Assert.Equal(Constants.ShareSubjectText, send.GetStringExtra(Intent.ExtraSubject));
            Assert.Equal(Constants.ShareBodyText, send.GetStringExtra(Intent.ExtraText));
            Assert.IsType<MainActivity>(Host.Top);
        }

        [Fact]
        public void J3_InformationPageLoadsAndRefreshesItsPage()
        {
            Launch();
            Host.Click(Resource.Id.infoImg);

            Assert.IsType<InfoPage>(Host.Top);
            Assert.Equal("  Information Page", Host.Top.ActionBar.Title);
            WebView page = Host.View<WebView>(Resource.Id.WebPage);
            Assert.True(page.Settings.JavaScriptEnabled);
            Assert.Equal("http://www.transitinfo.example:80/information/feedback", page.Url);
            // One load when the page opens plus one from the refresh menu item gives a count of 2.
            Host.Menu(Resource.Id.menu_refresh);
            Assert.Equal(2, page.Loads);
            // The up button's item id must close the information page back to the home screen.
            Host.Menu(Android.Resource.Id.Home);
            Assert.IsType<MainActivity>(Host.Top);
        }

        [Fact]
        public void J4_TrainOptionsListRoutesAndStopsAndOpenTheSchedule()
        {
            Launch();
            Host.Click(Resource.Id.TrainScheduleBtn);

            Assert.IsType<ScheduleOptions>(Host.Top);
            Assert.Equal("Train", Extra("ScheduleType"));
            Assert.Equal(" GO Train Schedules", Host.Top.ActionBar.Title);
            // The train layout has no trip spinner, unlike the bus options in J5.
            Assert.Null(Host.Top.FindViewById<Spinner>(Resource.Id.Trip_Spinner));
            Assert.Equal(new[] { "Lakeshore West", "Stouffville" }, Rows(Resource.Id.Route_Spinner));
            Assert.Equal(new[] { "Union Station", "Exhibition GO", "Port Credit GO", "Oakville GO" }, Rows(Resource.Id.Start_Spinner));
            // The end spinner starts one row past the start's first row, so the default start and
            // end differ.
            Assert.Equal(1, Host.View<Spinner>(Resource.Id.End_Spinner).SelectedItemPosition);

            // Choosing the second route reloads both stop lists; the new stops are read through
            // the end spinner.
            Host.Select(Resource.Id.Route_Spinner, 1);
            Assert.Equal(new[] { "Union Station", "Kennedy GO", "Agincourt GO", "Unionville GO" }, Rows(Resource.Id.End_Spinner));
            Host.Select(Resource.Id.Start_Spinner, 1);
            Host.Select(Resource.Id.End_Spinner, 3);
            Host.Click(Resource.Id.goSchedule);

            Assert.IsType<Schedule>(Host.Top);
            // The schedule receives stop ids (KE, UI) as well as names; the ids are what the
            // schedule request and favourites later use.
            Assert.Equal(new[] { "Stouffville", "KE", "UI", "Kennedy GO", "Unionville GO", "Train" },
                new[] { "RouteName", "StartStopId", "EndStopId", "StartStopName", "EndStopName", "ScheduleType" }.Select(Extra));
        }

        [Fact]
        public void J5_BusOptionsListTodaysRoutesAndTripsAndRefuseAStartAfterTheEnd()
        {
            Launch();
            Host.Click(Resource.Id.BusScheduleBtn);

            Assert.Equal(" GO Bus Schedules", Host.Top.ActionBar.Title);
            // Route rows read "[short name] long name". The API puts an "All" trip first with no
            // short name, hence "[] All". The trip spinner starts on position 1, the first real
            // trip.
            Assert.Equal(new[] { "[19] Mississauga / North York", "[40] Hamilton / Richmond Hill" }, Rows(Resource.Id.Route_Spinner));
            Assert.Equal(new[] { "[] All", "[19N] 19 - North York", "[19S] 19 - Mississauga" }, Rows(Resource.Id.Trip_Spinner));
            Assert.Equal(1, Host.View<Spinner>(Resource.Id.Trip_Spinner).SelectedItemPosition);
            Assert.Equal(new[] { "Square One Bus Terminal", "Renforth Gateway", "York Mills Bus Terminal" }, Rows(Resource.Id.Start_Spinner));

            // The southbound trip lists its stops in the opposite order, so the start list
            // reverses.
            Host.Select(Resource.Id.Trip_Spinner, 2);
            Assert.Equal(new[] { "York Mills Bus Terminal", "Renforth Gateway", "Square One Bus Terminal" }, Rows(Resource.Id.Start_Spinner));
            // Start at position 2 (Square One) and end at 0 (York Mills) puts the start after the
            // end on that trip. The app must show a toast and stay on the options screen.
            Host.Select(Resource.Id.Start_Spinner, 2);
            Host.Select(Resource.Id.End_Spinner, 0);
            Host.Click(Resource.Id.goSchedule);

            Assert.StartsWith("This start/end combination is not valid for this trip.", Assert.Single(Host.Toasts));
            Assert.IsType<ScheduleOptions>(Host.Top);
        }

        [Fact]
        public void J6_ScheduleShowsEachDepartureOfADateAndNothingForTheSameStop()
        {
            // Stouffville from Union Station to Kennedy GO.
            OpenTrainSchedule(1, 0, 1);
            Assert.Equal(new[] { "Stouffville", "Union Station", "Kennedy GO" },
                new[] { Resource.Id.ScheduleRouteName, Resource.Id.StartStop, Resource.Id.EndStop }.Select(Text));
            DateTime date = DateTime.Today;
            // Clicks Next date until the shown date is a Saturday, with no click if today is one.
            // That line runs nothing that day, so the list is empty and the None text is visible.
            for (; date.DayOfWeek != DayOfWeek.Saturday; date = date.AddDays(1))
                Host.Click(Resource.Id.NextDate);

            Assert.Equal(date.ToString("D"), Text(Resource.Id.StopSchedTime));
            Assert.Empty(Rows(Resource.Id.stopList));
            Assert.Equal("No trains scheduled on this date", Text(Resource.Id.None));
            Assert.Equal(ViewStates.Visible, Host.View<TextView>(Resource.Id.None).Visibility);

            // Two more clicks reach Monday, which has six trips, each 19 minutes from Union
            // Station to Kennedy GO.
            Host.Click(Resource.Id.NextDate);
            Host.Click(Resource.Id.NextDate);
            List<String> rows = Rows(Resource.Id.stopList);
            Assert.Equal(new[] { "06:10 | 06:29 | 19 mins", "08:10 | 08:29 | 19 mins", "12:10 | 12:29 | 19 mins",
                "16:40 | 16:59 | 19 mins", "18:10 | 18:29 | 19 mins", "22:10 | 22:29 | 19 mins" }, rows);
            Assert.Equal(ViewStates.Invisible, Host.View<TextView>(Resource.Id.None).Visibility);
            // next counts the rows whose departure time of day has passed, and the list must
            // select that index, the first train still to come, or -1 when all have left. For
            // example, at 09:00 the 06:10 and 08:10 rows have passed, so index 2 is selected.
            int next = rows.Count(r => TimeSpan.Parse(r.Substring(0, 5)) < DateTime.Now.TimeOfDay);
            Assert.Equal(next < rows.Count ? next : -1, Host.View<ListView>(Resource.Id.stopList).SelectionFromTop);
            // One day back from Monday is the Sunday after the Saturday reached above.
            Host.Click(Resource.Id.BackDate);
            Assert.Equal(date.AddDays(1).ToString("D"), Text(Resource.Id.StopSchedTime));

            // With the same start and end stop the list stays empty and None stays hidden; the
            // last check fails if any request after clearing carried StartStopId.
            gApi.Queries.Clear();
            OpenTrainSchedule(0, 2, 2);
            Assert.Empty(Rows(Resource.Id.stopList));
            Assert.Equal(ViewStates.Invisible, Host.View<TextView>(Resource.Id.None).Visibility);
            Assert.DoesNotContain(gApi.Queries, q => q.Contains("StartStopId"));
        }

        [Fact]
        public void J7_FavouritesAreAddedRemovedListedWithTheNextDepartureAndKept()
        {
            OpenTrainSchedule(0, 0, 1);
            // Three clicks toggle add, remove and add, leaving the route a favourite.
            Host.Click(Resource.Id.Favorite);
            Host.Click(Resource.Id.Favorite);
            Host.Click(Resource.Id.Favorite);
            Assert.Equal(new[] { "Added to favourites", "Removed from favourites", "Added to favourites" }, Host.Toasts);
            // The next train is the selected row's departure time, or "--:--" when no row is
            // selected (-1).
            int next = Host.View<ListView>(Resource.Id.stopList).SelectionFromTop;
            String nextTrain = next < 0 ? "--:--" : Rows(Resource.Id.stopList)[next].Substring(0, 5);

            Launch();
            Host.Click(Resource.Id.FavouritesBtn);
            // A favourite row reads "route | start to end | next departure", matching the time
            // worked out above.
            Assert.Equal(new[] { "Lakeshore West | Union Station to Exhibition GO | " + nextTrain }, Rows(Resource.Id.FavoritesList));
            // Queries were not cleared, so any request since the test began that carried
            // IsFave=true satisfies this.
            Assert.Contains(gApi.Queries, q => q.Contains("IsFave=true"));

            // Opening the favourite passes the stored stop ids UN and EX to the schedule rather
            // than positions.
            Host.Item(Resource.Id.FavoritesList, 0);
            Assert.IsType<Schedule>(Host.Top);
            Assert.Equal(new[] { "Lakeshore West", "UN", "EX", "Train" }, new[] { "RouteName", "StartStopId", "EndStopId", "ScheduleType" }.Select(Extra));
            Assert.Equal(Android.Resource.Drawable.StarBigOff, Host.View<ImageView>(Resource.Id.Favorite).ImageResource);
        }

        [Fact]
        public void J8_UnionStationListsPlatformsAndServiceStatusAndRefreshes()
        {
            Launch();
            // Cleared after launch, so exactly one platform request for stop UN may come from
            // opening the Union screen.
            gApi.Queries.Clear();
            Host.Click(Resource.Id.UnionPlatformBtn);

            UnionPlatform union = Assert.IsType<UnionPlatform>(Host.Top);
            ViewGroup container = Host.View<ViewGroup>(Resource.Id.fragmentContainer);
            // Only one fragment view may sit in the container, here and after each tab switch
            // below.
            Assert.Single(container.Children);
            Assert.Single(gApi.Queries, q => q.StartsWith("?stopid=UN&uid="));
            Assert.Equal(new[] { "  Union Platforms  ", "  Service Status  " }, union.ActionBar.Tabs.Select(t => t.Text));
            // Each row splits into platform, route, time and information, in that order.
            List<String[]> departures = Rows(Resource.Id.list1).Select(r => r.Split(" | ")).ToList();
            Assert.NotEmpty(departures);
            // Feed times past midnight such as 24:10 still count as today's, and as text they sort
            // after every 23: time, so one of them ends the list.
            Assert.StartsWith("24:", departures.Last()[2]);
            // Trips whose route text begins with ST are on the line with an alert, so they must
            // read Delayed; all others read On Time.
            Assert.All(departures, d => Assert.Equal(d[1].StartsWith("ST") ? "Delayed" : "On Time", d[3]));
            Assert.Equal(departures.Select(d => d[2]).Order(StringComparer.Ordinal), departures.Select(d => d[2]));
            Assert.NotEqual("", departures.Last()[0]);

            // The service status tab colours each status. Lakeshore West has no alert, so its
            // details are empty and its row ends in " | ".
            Host.Tab(1);
            Assert.Equal(new[] { "Lakeshore West | On Time (#70AD47) | ",
                "Stouffville | Delayed (#FF0000) | Signal repairs near Kennedy GO: trains may be up to 15 minutes late" }, Rows(Resource.Id.ServiceList));

            Assert.Single(container.Children);

            Host.Tab(0);
            Assert.Single(container.Children);
            gApi.Queries.Clear();
            // Refreshing from the platforms tab must request stop UN again and put a "Last
            // refresh: " time in the menu item's title.
            Host.Menu(Resource.Id.menu_refresh);
            Assert.Contains(gApi.Queries, q => q.StartsWith("?stopid=UN&uid="));
            Assert.StartsWith("Last refresh: ", ((MenuItem)union.Menu.FindItem(Resource.Id.menu_refresh)).Title);
        }

        [Fact]
        public void J9_MarketplaceLoadsItsPageAndPullsToRefreshOnlyAtTheTop()
        {
            Launch();
            // Marketplace is started by activity name on top of the home screen.
            Assert.IsType<Marketplace>(Host.Start("Marketplace"));

            Assert.False(Host.Top.ActionBar.IsShowing);
            WebView page = Host.View<WebView>(Resource.Id.WebPage);
            SwipeRefreshLayout swipe = Host.View<SwipeRefreshLayout>(Resource.Id.swipeContainer);
            Assert.True(page.Settings.JavaScriptEnabled);
            Assert.NotNull(page.Client);
            Assert.Equal(Constants.MARKET_PLACE_URL, page.Url);
            Assert.StartsWith("https://", page.Url);
            // At the top of the page a pull reloads it (the second load) and the refreshing
            // spinner must stop afterwards.
            Host.Refresh(Resource.Id.swipeContainer);
            Assert.Equal(2, page.Loads);
            Assert.False(swipe.Refreshing);

            // Scrolled 300 down, a pull must not reload, so Loads stays 2; back at the top,
            // pulling must be enabled again.
            Host.Scroll(Resource.Id.WebPage, 300);
            Host.Refresh(Resource.Id.swipeContainer);
            Assert.Equal(2, page.Loads);
            Host.Scroll(Resource.Id.WebPage, 0);
            Assert.True(swipe.Enabled);
        }

        [Fact]
        public void J10_TheBundledFeedLoadsIntoTheDatabaseWithItsRouteIds()
        {
            Android.App.Activity context = Launch();
            // Loads each file of the app's Data/ assets into the app's SQLite file. The counts
            // below compare table rows with file lines less the header row.
            GTFSReader reader = new GTFSReader(context, "Data/", context.Assets);
            reader.LoadAgencies();
            reader.LoadCalendar();
            reader.LoadCalendarDates();
            reader.LoadRoutes();
            reader.LoadTrips();
            reader.LoadStopTimes();
            reader.LoadStops();

            // Route type 2 (rail) gives the two train lines with their feed ids, and type 3 (bus)
            // the two bus routes.
            Assert.Equal(new[] { "LW Lakeshore West", "ST Stouffville" }, reader.GetAllRoutes(2).Select(r => r.RouteId + " " + r.RouteLongName));
            Assert.Equal(new[] { "19", "40" }, reader.GetAllRoutes(3).Select(r => r.RouteId));
            SQLiteConnection db = new SQLiteConnection(Path.Combine(context.FilesDir.AbsolutePath, "OnTheGo.db3"));
            String feed = Path.Combine(Host.AppFolder, "Assets", "Data");
            Assert.Equal(File.ReadAllLines(Path.Combine(feed, "stop_times.txt")).Length - 1, db.Table<GTFS_Stop_Times>().Count());
            // The highest stop sequence of trip LWWD01 matches the four Lakeshore West stops
            // listed in J4.
            Assert.Equal(4, db.Table<GTFS_Stop_Times>().Where(t => t.TripId == "LWWD01").Max(t => t.StopSequence));
            Assert.Equal("America/Toronto", db.Table<GTFS_Agency>().First().AgencyTimezone);
            Assert.Equal(2, db.Table<GTFS_Calendar>().Count());
            Assert.Equal(File.ReadAllLines(Path.Combine(feed, "stops.txt")).Length - 1, db.Table<GTFS_Stops>().Count());
            // Closing releases the database file before the next test.
            db.Close();
        }

        [Fact]
        public void J11_AWebPageIsFetchedAndParsedAndAnUnreachableOneIsEmpty()
        {
            Comms comms = new Comms(Launch());
            HttpListener server = new HttpListener();
            // The listener takes a free port, and its callback answers only the first request,
            // with a one-heading page.
            String url = "http://127.0.0.1:" + FreePort() + "/page/";
            server.Prefixes.Add(url);
            server.Start();
            server.BeginGetContext(result =>
            {
                HttpListenerResponse response = server.EndGetContext(result).Response;
                response.OutputStream.Write(Encoding.UTF8.GetBytes("<html><body><h1>Union Station</h1></body></html>"));
                response.Close();
            }, null);
            HtmlDocument doc = null;
            Host.Run(async () => doc = await comms.GetWebpageHTML(url));
            // The server stops only after the fetch is done, so the answered page is parsed.
            server.Stop();
            Assert.Equal("Union Station", doc.DocumentNode.SelectSingleNode("//h1").InnerText);

            // A fresh free port has nothing listening, so the fetch fails. It must still return an
            // empty document with no first child and write a line tagged "I/onthego: " to standard
            // error.
            String log = Log(() => Host.Run(async () => doc = await comms.GetWebpageHTML("http://127.0.0.1:" + FreePort() + "/")));
            Assert.Null(doc.DocumentNode.FirstChild);
            Assert.StartsWith("I/onthego: ", log);
        }
    }
}
