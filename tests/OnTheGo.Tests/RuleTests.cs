/*
 * Tests check the rules in SupportFunctions directly, then launch the app through the AppTest base
 * to test favourite storage, feed loading and the Union platform fallback. Schedule, closest-time
 * and route-type rules run on a SupportFunctions instance created with each test class instance.
 * The other tests call Launch() first and use the returned activity as context, or drive views
 * through Host.
 */
using System.Net;
using Android.Webkit;
using AndroidHost;
using GOTrain;
using Xunit;

namespace OnTheGo.Tests
{
    // The rules, branches and error paths the jobs rest on
    public class RuleTests : AppTest
    {
        private readonly SupportFunctions gSupport = new SupportFunctions();

        public RuleTests(ApiFixture api) : base(api)
        {
        }

        [Fact]
        public void ScheduleTimesPastMidnightFallOnTheNextDayAndABadTimeKeepsItsRow()
        {
            // Times past 24:00 roll over into the next day, so "24:20:00" becomes tomorrow at
            // 00:20. The unparsable "late" row is still kept, and its departure lands within a
            // minute of now.
            List<ScheduleView> views = gSupport.ConvertToScheduleView(new List<API_Schedule>
            {
                new API_Schedule { DepartureTime = "23:50:00", ArrivalTime = "24:20:00" },
                new API_Schedule { DepartureTime = "24:15:00", ArrivalTime = "25:05:00" },
                new API_Schedule { DepartureTime = "late", ArrivalTime = "06:00:00" }
            });

            Assert.Equal(DateTime.Today.AddHours(23).AddMinutes(50), views[0].depart);
            Assert.Equal(DateTime.Today.AddDays(1).AddMinutes(20), views[0].arrive);
            Assert.Equal(DateTime.Today.AddDays(1).AddMinutes(15), views[1].depart);
            Assert.Equal(DateTime.Today.AddDays(1).AddHours(1).AddMinutes(5), views[1].arrive);
            Assert.Equal(3, views.Count);
            Assert.Equal(DateTime.Now, views[2].depart, TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void TheClosestTimeIsTheNearestDepartureStillToComeOrNone()
        {
            DateTime now = DateTime.Now;
            // At(h) builds a view whose two times are h and h+1 hours from now, so a negative h
            // makes a view that is already past.
            ScheduleView At(double hours) => new ScheduleView(new API_Schedule(), now.AddHours(hours + 1), now.AddHours(hours));

            // The At(1) entry, at index 2, is the nearest time still to come. The result is its
            // position in the list, not its order by time. A list of only past entries, or an
            // empty list, returns -1.
            Assert.Equal(2, gSupport.GetClosestTime(new List<ScheduleView> { At(-1), At(3), At(1), At(2) }));
            Assert.Equal(-1, gSupport.GetClosestTime(new List<ScheduleView> { At(-3), At(-1) }));
            Assert.Equal(-1, gSupport.GetClosestTime(new List<ScheduleView>()));
        }

        [Fact]
        public void OnlyBusIsRouteTypeThree()
        {
            Assert.Equal(3, gSupport.GetRouteType("Bus"));
            Assert.Equal(2, gSupport.GetRouteType("Train"));
            // Every string other than "Bus", including this placeholder, maps to 2.
            Assert.Equal(2, gSupport.GetRouteType("Data not available"));
        }

        [Fact]
        public void AFavouriteIsTheSameByRouteStopsAndTypeNotByObjectOrNames()
        {
            Android.App.Activity context = Launch();
            DataManager data = new DataManager(context);
            Favourites Fave(String endStopId, String routeType) => new Favourites
            {
                RouteLongName = "Lakeshore West", StartStopId = "UN", EndStopId = endStopId,
                StartStopName = "Union Station", EndStopName = "Somewhere", RouteType = routeType
            };
            data.Insert(Fave("EX", "Train"));
            data.Insert(Fave("PO", "Train"));

            // Matching uses route, start and end stops, and type. A changed stop name still
            // matches, but a changed type or end stop does not.
            Favourites renamed = Fave("EX", "Train");
            renamed.EndStopName = "Exhibition GO";
            Assert.True(data.FavouriteExists(renamed));
            Assert.False(data.FavouriteExists(Fave("EX", "Bus")));
            Assert.False(data.FavouriteExists(Fave("OA", "Train")));
            // The delete is done with a separate but equal object. The check reads through a new
            // DataManager, so the removal must persist beyond the first instance.
            data.DeleteFavourite(Fave("EX", "Train"));
            Assert.Equal("PO", Assert.Single(new DataManager(context).GetFavourites()).EndStopId);
        }

        [Fact]
        public void AFeedFileWhoseRowsDoNotMatchItsHeaderOrThatIsMissingLoadsNothing()
        {
            Android.App.Activity context = Launch();
            // A unique folder name under Assets keeps runs from colliding. The reader gets the
            // folder name plus "/" as its path prefix.
            String folder = Path.Combine(Host.AppFolder, "Assets", "Broken-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            // The third line has four fields against a three-field header. No trips.txt is
            // written.
            File.WriteAllText(Path.Combine(folder, "routes.txt"),
                "route_id,route_long_name,route_type\nLW,Lakeshore West,2\nST,Stouffville,Extra,2\n");
            GTFSReader reader = new GTFSReader(context, Path.GetFileName(folder) + "/", context.Assets);

            reader.LoadRoutes();
            reader.LoadTrips();
            // The folder is deleted before the assertion, so both loads must already have read
            // from disk.
            Directory.Delete(folder, true);

            // The whole routes file yields nothing, not even the well-formed Lakeshore West row.
            Assert.Empty(reader.GetAllRoutes(2));
        }

        [Fact]
        public void UnionPlatformsShowTheGoMobilePageWhenTheApiHasNothing()
        {
            // The proxy points at a free local port with nothing listening on it, so API requests
            // fail. The page should then show the Union Station URL, visible, with an empty list.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + FreePort());
            Launch();
            Host.Click(Resource.Id.UnionPlatformBtn);

            WebView page = Host.View<WebView>(Resource.Id.WebPage);
            Assert.Equal(Constants.UnionStationURL, page.Url);
            Assert.Equal(Android.Views.ViewStates.Visible, page.Visibility);
            Assert.Empty(Rows(Resource.Id.list1));
        }
    }
}
