#pragma warning disable 1591
// The app's resource ids, in the form of Xamarin's Resource.designer.cs, numbered as aapt does.

[assembly: global::Android.Runtime.ResourceDesignerAttribute("GOTrain.Resource", IsApplication=true)]

namespace GOTrain
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int back_arrow = 2130837504;
        }

        public partial class Layout
        {
            public const int FavouriteRow = 2130903040;
            public const int Favourites = 2130903041;
            public const int InfoPage = 2130903042;
            public const int Main = 2130903043;
            public const int Marketplace = 2130903044;
            public const int PlatformListView = 2130903045;
            public const int ScheduleList = 2130903046;
            public const int ScheduleOptions = 2130903047;
            public const int ScheduleOptionsBus = 2130903048;
            public const int ServiceFragment = 2130903049;
            public const int SpinnerItems = 2130903050;
            public const int StatusListView = 2130903051;
            public const int StopsList = 2130903052;
            public const int TabsCustom = 2130903053;
            public const int UnionPlatform = 2130903054;
            public const int UnionPlatformContainer = 2130903055;
        }

        public partial class Menu
        {
            public const int menu_main = 2130968576;
        }

        public partial class String
        {
            public const int UP_Information_Padding = 2131034112;
            public const int Service_Status_Padding = 2131034113;
            public const int TrainSchedules = 2131034114;
            public const int BusSchedules = 2131034115;
            public const int UnionPlatforms = 2131034116;
            public const int Favourites = 2131034117;
            public const int Go = 2131034118;
            public const int NextDate = 2131034119;
            public const int BackDate = 2131034120;
        }

        public partial class Id
        {
            public const int FaveRouteName = 2131099648;
            public const int FaveRouteDescription = 2131099649;
            public const int FaveNextTrain = 2131099650;
            public const int FavoritesList = 2131099651;
            public const int WebPage = 2131099652;
            public const int adView = 2131099653;
            public const int TrainScheduleBtn = 2131099654;
            public const int BusScheduleBtn = 2131099655;
            public const int UnionPlatformBtn = 2131099656;
            public const int FavouritesBtn = 2131099657;
            public const int shareImg = 2131099658;
            public const int infoImg = 2131099659;
            public const int swipeContainer = 2131099660;
            public const int UPPlatformView = 2131099661;
            public const int UPRouteView = 2131099662;
            public const int UPTimeView = 2131099663;
            public const int UPInformationView = 2131099664;
            public const int ListDepartTime = 2131099665;
            public const int ListArriveTime = 2131099666;
            public const int ListTravelTime = 2131099667;
            public const int Route_Spinner = 2131099668;
            public const int Start_Spinner = 2131099669;
            public const int End_Spinner = 2131099670;
            public const int goSchedule = 2131099671;
            public const int Trip_Spinner = 2131099672;
            public const int ServiceList = 2131099673;
            public const int LineText = 2131099674;
            public const int LineStatus = 2131099675;
            public const int ExtraDetails = 2131099676;
            public const int ScheduleRouteName = 2131099677;
            public const int StartStop = 2131099678;
            public const int EndStop = 2131099679;
            public const int Favorite = 2131099680;
            public const int BackDate = 2131099681;
            public const int StopSchedTime = 2131099682;
            public const int NextDate = 2131099683;
            public const int None = 2131099684;
            public const int stopList = 2131099685;
            public const int txtTitle = 2131099686;
            public const int list1 = 2131099687;
            public const int fragmentContainer = 2131099688;
            public const int menu_refresh = 2131099689;
        }
    }
}
#pragma warning restore 1591
