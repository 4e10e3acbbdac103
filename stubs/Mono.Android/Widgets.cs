// Stand-in for Android.Widget, Android.Webkit, the Support library's SwipeRefreshLayout and the
// Play services AdView. The WebView has no renderer: it keeps the URL it is told to load and counts
// its loads, and fetches nothing. The ad service has no ad network here: every request is no fill.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidHost;

namespace Android.Widget
{
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public String Text { get; set; }
        public Color? TextColor { get; private set; }

        public void SetText(int resid) => Text = Context.Resources.GetString(resid);

        public void SetTextColor(Color color) => TextColor = color;

        // Sizes are not drawn here
        public void SetTextSize(ComplexUnitType unit, float size)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public int ImageResource { get; private set; }

        public void SetImageResource(int resId) => ImageResource = resId;
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }

    public class AdapterView : View
    {
        private BaseAdapter gAdapter;

        public AdapterView(Context context) : base(context)
        {
        }

        public BaseAdapter Adapter
        {
            get => gAdapter;
            set
            {
                gAdapter = value;
                OnAdapterSet();
            }
        }

        protected virtual void OnAdapterSet()
        {
        }

        /// <summary>
        /// Carries only the position, whereas Xamarin's version also gives the parent, the row's
        /// view and its id; the same holds for the click arguments below.
        /// </summary>
        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }

    public class Spinner : AdapterView
    {
        private int gDelivered = -1;
        private bool gPosted;

        public Spinner(Context context) : base(context)
        {
        }

        public int SelectedItemPosition { get; private set; } = -1;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        // A new adapter selects its first item, and that selection is heard again
        protected override void OnAdapterSet()
        {
            gDelivered = -1;
            SetSelection(Adapter.Count > 0 ? 0 : -1);
        }

        // Delivered through the looper once the selection settles, and only when it changed
        public void SetSelection(int position)
        {
            SelectedItemPosition = position;
            if (gPosted)
                return;
            gPosted = true;
            Host.MainLooper.Post(_ =>
            {
                gPosted = false;
                if (SelectedItemPosition < 0 || SelectedItemPosition == gDelivered)
                    return;
                gDelivered = SelectedItemPosition;
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(gDelivered));
            }, null);
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context)
        {
        }

        public int SelectionFromTop { get; private set; } = -1;

        public event EventHandler<ItemClickEventArgs> ItemClick;

        // A new adapter shows its rows from the top
        protected override void OnAdapterSet() => SelectionFromTop = -1;

        /// <summary>
        /// The offset y is dropped; Android places the row y pixels below the list's top.
        /// </summary>
        public void SetSelectionFromTop(int position, int y) => SelectionFromTop = position;

        public void PerformItemClick(int position) => ItemClick?.Invoke(this, new ItemClickEventArgs(position));
    }

    public abstract class BaseAdapter
    {
        public abstract int Count { get; }

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        // Lists draw their rows from the adapter when shown, so there is nothing to redraw
        public void NotifyDataSetChanged()
        {
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        private readonly Context gContext;
        private readonly int gResource;
        private readonly List<T> gItems = new List<T>();

        public ArrayAdapter(Context context, int textViewResourceId)
        {
            gContext = context;
            gResource = textViewResourceId;
        }

        public void AddAll(ICollection<T> collection) => gItems.AddRange(collection);

        public override int Count => gItems.Count;

        public override T this[int position] => gItems[position];

        public override long GetItemId(int position) => position;

        // The item layout is a TextView showing the item
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TextView view = (TextView)(convertView ?? LayoutInflater.From(gContext).Inflate(gResource, parent, false));
            view.Text = gItems[position].ToString();
            return view;
        }
    }

    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        private readonly String gText;

        private Toast(String text)
        {
            gText = text;
        }

        /// <summary>
        /// The duration is ignored, and Show records the text instead of displaying it.
        /// </summary>
        public static Toast MakeText(Context context, String text, ToastLength duration) => new Toast(text);

        public void Show() => Host.Toasts.Add(gText);
    }
}

namespace Android.Webkit
{
    public class WebSettings
    {
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebViewClient
    {
    }

    public class WebView : View
    {
        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();
        public WebViewClient Client { get; private set; }
        public String Url { get; private set; }
        public int Loads { get; private set; }

        public void LoadUrl(String url)
        {
            Url = url;
            Loads++;
        }

        public void Reload() => Loads++;

        public void SetWebViewClient(WebViewClient client) => Client = client;
    }
}

namespace Android.Support.V4.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context)
        {
        }

        public bool Refreshing { get; set; }

        public event EventHandler Refresh;

        // A pull raises Refresh only while the layout is enabled
        public void Pull()
        {
            if (!Enabled)
                return;
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        public static String ApplicationCode { get; private set; }

        /// <summary>
        /// Only keeps the code; no SDK is started here.
        /// </summary>
        public static void Initialize(Context context, String applicationCode) => ApplicationCode = applicationCode;
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdListener
    {
        public virtual void OnAdFailedToLoad(int errorCode)
        {
        }

        public virtual void OnAdLoaded()
        {
        }
    }

    public class AdView : View
    {
        public const int ErrorCodeNoFill = 3;

        public AdView(Context context) : base(context)
        {
        }

        public AdListener AdListener { get; set; }

        public void LoadAd(AdRequest request) => Host.MainLooper.Post(_ => AdListener?.OnAdFailedToLoad(ErrorCodeNoFill), null);
    }
}
