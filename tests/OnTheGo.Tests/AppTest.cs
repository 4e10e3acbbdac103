/*
 * Shared xUnit setup for the app tests. One ApiFixture starts the transit API replacement on a
 * loopback port once for the whole "app" collection and records each request's query string. The
 * assembly attribute turns off parallel runs because tests share that fixture, the static Host,
 * the process-wide default proxy, the culture and the data-folder environment variable. Each
 * AppTest constructor resets those settings for its test. The helpers launch the app, read views
 * and adapter rows, capture standard error and walk to a train schedule.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidHost;
using GOTrain;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OnTheGo.Tests
{
    // The transit API replacement on 127.0.0.1 for the whole run, reached through the proxy setting
    public class ApiFixture : IDisposable
    {
        private readonly WebApplication gApi;

        public ApiFixture()
        {
            // Port 0 lets Kestrel bind any free loopback port, which is read back from Urls once
            // the server has started; the Logging argument keeps the server's console output to
            // warnings and worse.
            gApi = TransitApi.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            // Added after Build but before start, this middleware queues each request's query
            // string, leading question mark included, before handing the request on. That is why
            // tests match "?stopid=UN&uid=" with StartsWith and "&uid=" plus the id with EndsWith.
            gApi.Use((HttpContext context, RequestDelegate next) =>
            {
                Queries.Enqueue(context.Request.QueryString.Value);
                return next(context);
            });
            // Waiting on StartAsync ensures Urls holds the port actually bound before the proxy
            // address is taken from it.
            gApi.StartAsync().Wait();
            Proxy = new WebProxy(gApi.Urls.First());
        }

        public WebProxy Proxy { get; }
        /// <summary>
        /// A concurrent queue because requests are handled on server threads while the test thread
        /// reads and clears it; tests clear it just before the step whose requests they check.
        /// </summary>
        public ConcurrentQueue<String> Queries { get; } = new ConcurrentQueue<String>();

        public void Dispose() => gApi.StopAsync().Wait();
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<ApiFixture>
    {
    }

    // Each test starts the app on a fresh device data folder
    [Collection("app")]
    public abstract class AppTest
    {
        protected readonly ApiFixture gApi;

        protected AppTest(ApiFixture api)
        {
            gApi = api;
            // The proxy and culture are process-wide statics, so every test sets them again.
            // Invariant culture on current and new threads keeps date and number text the same in
            // assertions. A new Guid in the folder name means no files from an earlier test are
            // found.
            WebRequest.DefaultWebProxy = api.Proxy;
            CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            Environment.SetEnvironmentVariable("ANDROID_DATA_DIR", Path.Combine(Path.GetTempPath(), "onthego-" + Guid.NewGuid()));
        }

        /// <summary>
        /// Returns the activity the host started; J1 checks that this is MainActivity.
        /// </summary>
        protected static Activity Launch() => Host.Launch(typeof(MainActivity).Assembly);

        // The rows of a list or spinner as its adapter draws them: the texts of each row, colours in brackets
        protected static List<String> Rows(int id)
        {
            // A null adapter gives no rows. Each row is built with no convert view or parent, and
            // only the row and its direct children that are TextViews give texts, so deeper views
            // are not read. For example, "Lakeshore West" and a coloured "On Time" read "Lakeshore
            // West | On Time (#70AD47)".
            BaseAdapter adapter = Host.View<AdapterView>(id).Adapter;
            return Enumerable.Range(0, adapter?.Count ?? 0).Select(i => adapter.GetView(i, null, null)).Select(row =>
                String.Join(" | ", new[] { row }.Concat((row as ViewGroup)?.Children ?? new List<View>()).OfType<TextView>()
                    .Select(t => t.Text + (t.TextColor == null ? "" : " (" + t.TextColor + ")")))).ToList();
        }

        // What the app logs meanwhile
        protected static String Log(Action action)
        {
            // The old writer is put back in finally, so an exception from the action still
            // restores Console.Error before it propagates; the log text is only returned when the
            // action succeeds.
            TextWriter error = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetError(error);
            }
            return log.ToString();
        }

        protected static int FreePort()
        {
            // Binding port 0 makes the system pick a free port, which is read and then released
            // for the caller to use.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        protected static String Text(int id) => Host.View<TextView>(id).Text;

        protected static String Extra(String name) => Host.Top.Intent.GetStringExtra(name);

        // A train schedule reached from the home screen: route, then start and end stops by position
        protected static Activity OpenTrainSchedule(int route, int start, int end)
        {
            // Positions index each spinner's rows as Rows shows them, so (1, 0, 1) gives
            // Stouffville from Union Station to Kennedy GO, as J6 checks. IsType fails the test
            // unless the Go click left a Schedule on top.
            Launch();
            Host.Click(Resource.Id.TrainScheduleBtn);
            Host.Select(Resource.Id.Route_Spinner, route);
            Host.Select(Resource.Id.Start_Spinner, start);
            Host.Select(Resource.Id.End_Spinner, end);
            Host.Click(Resource.Id.goSchedule);
            return Assert.IsType<Schedule>(Host.Top);
        }
    }
}
