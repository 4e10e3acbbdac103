/*
 * Opens the app's SQLite file OnTheGo.db3 in the device's files folder and makes sure there is a
 * table for favourites and for each GTFS file before anything else runs, so every other method can
 * rely on its table. Rows of any of these types go in through one Insert. Favourites are found and
 * removed by one shared match, and routes are read back filtered by their type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using SQLite;

namespace GOTrain
{
    // The app's local SQLite database: favourites and the GTFS feed
    public class DataManager
    {
        private SQLiteConnection gDb;

        public DataManager(Context context)
        {
            gDb = new SQLiteConnection(Path.Combine(context.FilesDir.AbsolutePath, "OnTheGo.db3"));
            // CreateTable keeps an existing table and its rows, so building a DataManager on every
            // start does not wipe saved favourites.
            gDb.CreateTable<Favourites>();
            gDb.CreateTable<GTFS_Agency>();
            gDb.CreateTable<GTFS_Calendar>();
            gDb.CreateTable<GTFS_Calendar_Dates>();
            gDb.CreateTable<GTFS_Routes>();
            gDb.CreateTable<GTFS_Stops>();
            gDb.CreateTable<GTFS_Stop_Times>();
            gDb.CreateTable<GTFS_Trips>();
        }

        public int Insert(object item)
        {
            return gDb.Insert(item);
        }

        public bool FavouriteExists(Favourites fave)
        {
            return SameFavourite(fave).Count() > 0;
        }

        public int DeleteFavourite(Favourites fave)
        {
            return SameFavourite(fave).Delete();
        }

        public List<Favourites> GetFavourites()
        {
            return gDb.Table<Favourites>().ToList();
        }

        public List<GTFS_Routes> QueryAllRoutes(int routeType)
        {
            // Route types are stored as text, so 3 is compared as "3" and a row holding "03" would
            // not match.
            String type = routeType.ToString();
            return gDb.Table<GTFS_Routes>().Where(r => r.RouteType == type).ToList();
        }

        // The same favourite: route, both stops and route type match
        private TableQuery<Favourites> SameFavourite(Favourites fave)
        {
            return gDb.Table<Favourites>().Where(f => f.RouteLongName == fave.RouteLongName && f.StartStopId == fave.StartStopId
                && f.EndStopId == fave.EndStopId && f.RouteType == fave.RouteType);
        }
    }
}
