// Stand-in for Android.Views: views and view groups, layout inflation from the app's own layout
// files, and options menus read from its menu files.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Widget;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public class ViewTreeObserver
    {
        public event EventHandler ScrollChanged;

        internal void DispatchScrollChanged() => ScrollChanged?.Invoke(this, EventArgs.Empty);
    }

    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public int ScrollY { get; private set; }
        public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();

        public event EventHandler Click;

        public void PerformClick() => Click?.Invoke(this, EventArgs.Empty);

        public void ScrollTo(int x, int y)
        {
            // Only y is kept; Android's scrollTo moves both axes.
            ScrollY = y;
            ViewTreeObserver.DispatchScrollChanged();
        }

        public virtual View FindViewById(int id) => Id == id ? this : null;

        // A view of another type than asked for throws, as on Android
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context)
        {
        }

        public List<View> Children { get; } = new List<View>();

        public void AddView(View child) => Children.Add(child);

        public override View FindViewById(int id)
        {
            return base.FindViewById(id) ?? Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
        }
    }

    public class LayoutInflater
    {
        private readonly Context gContext;

        public LayoutInflater(Context context)
        {
            gContext = context;
        }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            View view = Build(Resources.Load("layout", "Layout", resource).Root);
            if (!attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }

        // Each element becomes the view of the same simple name; android:id and android:text are read
        private View Build(XElement element)
        {
            String name = element.Name.LocalName.Split('.').Last();
            Type type = typeof(View).Assembly.GetTypes().Single(t => t.Name == name && typeof(View).IsAssignableFrom(t));
            View view = (View)Activator.CreateInstance(type, gContext);
            String id = Resources.Attribute(element, "id");
            if (id != null)
                view.Id = Resources.IdOf(id);
            if (view is TextView text)
                text.Text = Resources.Text(Resources.Attribute(element, "text"));
            foreach (XElement child in element.Elements())
                ((ViewGroup)view).AddView(Build(child));
            return view;
        }
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        IMenuItem SetTitle(String title);
    }

    public class Menu : IMenu
    {
        public List<MenuItem> Items { get; } = new List<MenuItem>();

        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
    }

    public class MenuItem : IMenuItem
    {
        public MenuItem(int id, String title)
        {
            ItemId = id;
            Title = title;
        }

        public int ItemId { get; }
        public String Title { get; private set; }

        public IMenuItem SetTitle(String title)
        {
            Title = title;
            return this;
        }
    }

    public class MenuInflater
    {
        // Reads Resources/menu/<name>.xml
        public void Inflate(int menuRes, IMenu menu)
        {
            foreach (XElement item in Resources.Load("menu", "Menu", menuRes).Root.Elements("item"))
                ((Menu)menu).Items.Add(new MenuItem(Resources.IdOf(Resources.Attribute(item, "id")), Resources.Text(Resources.Attribute(item, "title"))));
        }
    }
}
