/*
 * Gathers helpers shared by the activities: a per-install id stored through SessionManager,
 * route-type mapping, a preset progress dialog, action-bar styling, and schedule handling.
 * ConvertToScheduleView turns schedule time strings into dates for today or tomorrow.
 * GetClosestTime then finds the index of the next departure in that converted list.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace GOTrain {
	public class SupportFunctions
	{
	    /// <summary>
	    /// The id is created once: the first call stores a new random UUID, and later calls return
	    /// the stored one.
	    /// </summary>
	    public string GetUniqueId(Context context)
	    {
	        SessionManager gSession = new SessionManager(context);
	        string uniqueId = gSession.GetUniqueInstallId();
	        if (uniqueId == null)
	        {
	            uniqueId = GenerateUID();
	            gSession.SetUniqueInstallId(uniqueId);
	        }
	        return uniqueId;
	    }
	    string GenerateUID()
	    {
	        return Java.Util.UUID.RandomUUID().ToString();
	    }
	    public int GetRouteType(string Route)
	    {
	        // Only the exact string Bus maps to the bus type; any other value, including an empty
	        // one, counts as train.
	        if (Route.Equals("Bus"))
	        {
	            return Constants.RouteTypeBus;
	        }
	        return Constants.RouteTypeTrain;
	    }
	    /// <summary>
	    /// The dialog is returned without being shown; the caller decides when to call Show and
	    /// Dismiss.
	    /// </summary>
	    public ProgressDialog DefaultDialog(Activity a)
	    {

	        var progress = new ProgressDialog(a);
	        progress.SetTitle("One moment");
	        progress.SetMessage("Fetching information...");
	        return progress;
	    }
	    public void SetUpHeader(Activity activity, string title, bool hide)
	    {
	        ColorDrawable headerColor = new ColorDrawable();
	        headerColor.Color = Constants.background;
	        activity.TitleColor = Color.White;
	        activity.ActionBar.SetBackgroundDrawable(headerColor);
	        activity.ActionBar.Title = title;
	        activity.ActionBar.SetIcon(Android.Resource.Color.Transparent);
	        activity.ActionBar.SetDisplayHomeAsUpEnabled(true);
	        activity.ActionBar.SetHomeAsUpIndicator(Resource.Drawable.back_arrow);
	        if (hide)
	        {
	            activity.ActionBar.Hide();
	        }
	    }
	    /// <summary>
	    /// Each input item is changed in place: its times are rewritten as H:M:00, with hours
	    /// folded below 24. For example, 25:07 becomes 1:7:00, which parses as 01:07 today and is
	    /// then moved one day on. An item whose times cannot be parsed is still added, with both
	    /// dates set to now, so the output has one view per input item.
	    /// </summary>
	    public List<ScheduleView> ConvertToScheduleView(List<API_Schedule> schedule)
	    {
	        List<ScheduleView> views = new List<ScheduleView>();
	        foreach (API_Schedule item in schedule)
	        {
	            try
	            {
	                string[] departParts = item.DepartureTime.Split(':');
	                int hours = Convert.ToInt32(departParts[0]);
	                int minutes = Convert.ToInt32(departParts[1]);
	                bool departNextDay = false;
	                if (hours >= 24)
	                {
	                    hours -= 24;
	                    departNextDay = true;
	                }
	                item.DepartureTime = hours.ToString() + ":" + minutes.ToString() + ":00";

	                string[] arriveParts = item.ArrivalTime.Split(':');
	                hours = Convert.ToInt32(arriveParts[0]);
	                minutes = Convert.ToInt32(arriveParts[1]);
	                bool arriveNextDay = false;
	                if (hours >= 24)
	                {
	                    hours -= 24;
	                    arriveNextDay = true;
	                }
	                item.ArrivalTime = hours.ToString() + ":" + minutes.ToString() + ":00";

	                DateTime departDate = Convert.ToDateTime(item.DepartureTime);
	                DateTime arriveDate = Convert.ToDateTime(item.ArrivalTime);
	                if (departNextDay)
	                {
	                    departDate = departDate.AddDays(1);
	                }
	                if (arriveNextDay)
	                {
	                    arriveDate = arriveDate.AddDays(1);
	                }
	                views.Add(new ScheduleView(item, arriveDate, departDate));
	            }
	            catch (Exception ex)
	            {
	                views.Add(new ScheduleView(item, DateTime.Now, DateTime.Now));
	                Console.WriteLine(ex);
	            }
	        }
	        return views;
	    }
	    /// <summary>
	    /// Returns -1 for a null or empty list, or when every departure is already past. Otherwise
	    /// it returns the index of the earliest departure not before now. Past entries are skipped:
	    /// with departures at 08:00, 08:30 and 09:00 and the time now 08:10, the answer is 1.
	    /// </summary>
	    public int GetClosestTime(List<ScheduleView> schedule)
	    {
	        if (schedule == null || schedule.Count <= 0)
	        {
	            return -1;
	        }
	        DateTime now = DateTime.Now;
	        long closestDiff = long.MaxValue;
	        int closestIndex = 0;
	        int index = -1;
	        foreach (ScheduleView view in schedule)
	        {
	            index++;
	            if (view.depart < now)
	                continue;
	            long diff = Math.Abs(now.Ticks - view.depart.Ticks);
	            if (diff < closestDiff)
	            {
	                closestDiff = diff;
	                closestIndex = index;
	            }
	        }
	        // closestIndex stays 0 when no entry qualified, so this check on entry 0 is what turns
	        // the all-past case into -1.
	        if (schedule[closestIndex].depart < now)
	        {
	            closestIndex = -1;
	        }
	        return closestIndex;
	    }
	}
}
