// Stand-in for the Android support libraries (AppCompat, Design, V4, RecyclerView) as the app calls them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Host;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.App
{
    using View = Android.Views.View;
    public class AppCompatActivity : Activity
    {
        public ActionBar SupportActionBar { get; private set; }
        public void SetSupportActionBar(Widget.Toolbar toolbar) => SupportActionBar = new ActionBar();
    }
    public class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }
        public string Subtitle { get; set; }
        internal bool homeAsUp;
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => homeAsUp = showHomeAsUp;
        public void SetHomeButtonEnabled(bool enabled) { }
        public void SetHomeAsUpIndicator(int resId) { }
    }
    public class ActionBarDrawerToggle : Java.Lang.Object, V4.Widget.DrawerLayout.IDrawerListener
    {
        public ActionBarDrawerToggle(Activity activity, V4.Widget.DrawerLayout drawerLayout, Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes) { }
        public void SyncState() { }
        public void OnDrawerOpened(View drawerView) { }
        public void OnDrawerClosed(View drawerView) { }
    }
}

namespace Android.Support.V7.Widget
{
    using View = Android.Views.View;
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public string Title { get; set; }
    }
    public class CardView : FrameLayout { public CardView(Context context) : base(context) { } }

    /// <summary>Creates and binds one holder per position on the UI loop after the adapter is set or changed.</summary>
    public class RecyclerView : ViewGroup
    {
        Adapter adapter;
        LayoutManager layout;
        internal List<ViewHolder> holders = new List<ViewHolder>();
        public RecyclerView(Context context) : base(context) { }
        public void SetAdapter(Adapter a)
        {
            if (adapter != null) adapter.Changed -= Relayout;
            adapter = a;
            if (a != null) a.Changed += Relayout;
            Relayout();
        }
        public Adapter GetAdapter() => adapter;
        public void SetLayoutManager(LayoutManager m) { layout = m; m.owner = this; }
        public LayoutManager GetLayoutManager() => layout;
        public void ScrollToPosition(int position) { }
        public void SetHasFixedSize(bool hasFixedSize) { }
        void Relayout() => Device.Layout(this, () =>
        {
            holders = new List<ViewHolder>();
            for (int i = 0; adapter != null && i < adapter.ItemCount; i++)
            {
                var h = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(i));
                h.AdapterPosition = h.LayoutPosition = i;
                h.ItemView.Parent = this;
                adapter.OnBindViewHolder(h, i);
                holders.Add(h);
            }
        });
        internal override View Find(int id) => Id == id ? this : null;
        internal override IEnumerable<View> Shown => Enumerable.Empty<View>();

        public abstract class Adapter : Java.Lang.Object
        {
            internal event Action Changed;
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => -1;
            public void NotifyDataSetChanged() => Changed?.Invoke();
            public void NotifyItemRemoved(int position) => Changed?.Invoke();
            public void NotifyItemChanged(int position) => Changed?.Invoke();
            public void NotifyItemInserted(int position) => Changed?.Invoke();
        }
        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView; }
            public View ItemView { get; }
            public int AdapterPosition { get; internal set; } = -1;
            public int LayoutPosition { get; internal set; } = -1;
        }
        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView owner;
        }
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }
    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0, Vertical = 1;
        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; }
        public int Orientation { get; }
        public int FindFirstCompletelyVisibleItemPosition() => (owner?.holders.Count ?? 0) > 0 ? 0 : -1;
    }
    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : this(context, spanCount, Vertical, false) { }
        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout) { SpanCount = spanCount; }
        public int SpanCount { get; }
    }
}

namespace Android.Support.Design.Widget
{
    using View = Android.Views.View;
    /// <summary>The drawer's panel: a header from app:headerLayout and the items of app:menu (Resources/menu/NAME.xml).</summary>
    public class NavigationView : FrameLayout
    {
        internal readonly List<MenuItem> items = new List<MenuItem>();
        readonly List<View> headers = new List<View>();
        internal int checkedId;
        public NavigationView(Context context) : base(context) { }
        public int HeaderCount => headers.Count;
        public View GetHeaderView(int index) => headers[index];
        public void SetCheckedItem(int id) => checkedId = id;
        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;
        internal bool Select(MenuItem item)
        {
            var e = new NavigationItemSelectedEventArgs(item);
            NavigationItemSelected?.Invoke(this, e);
            return e.Handled;
        }
        internal override View Find(int id) => base.Find(id) ?? headers.Select(h => h.Find(id)).FirstOrDefault(v => v != null);
        internal override IEnumerable<View> Shown => Parent is V4.Widget.DrawerLayout d && !d.open ? Enumerable.Empty<View>() : headers.Concat(children);
        internal override string State => "menu: " + string.Join(", ", items.Select(i => AppFiles.IdName(i.ItemId) + (i.ItemId == checkedId ? "*" : "") + " «" + i.title + "»"));
        internal override void Inflated(System.Xml.Linq.XElement e)
        {
            var h = AppFiles.Attr(e, "headerLayout");
            if (h != null) headers.Add(Inflater.Inflate(h.Substring(h.IndexOf('/') + 1), Context));
            var m = AppFiles.Attr(e, "menu");
            if (m != null) items.AddRange(Inflater.Menu(m.Substring(m.IndexOf('/') + 1)));
        }
        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(IMenuItem menuItem) { MenuItem = menuItem; }
            public IMenuItem MenuItem { get; }
            public bool Handled { get; set; } = true;
        }
    }
    internal class MenuItem : Java.Lang.Object, IMenuItem
    {
        internal string title;
        public int ItemId { get; set; }
        public Java.Lang.ICharSequence TitleFormatted => new Text.SpannedString(title);
    }
}

namespace Android.Support.V4.Widget
{
    using View = Android.Views.View;
    public class DrawerLayout : ViewGroup
    {
        readonly List<IDrawerListener> listeners = new List<IDrawerListener>();
        internal bool open;
        public DrawerLayout(Context context) : base(context) { }
        public void AddDrawerListener(IDrawerListener listener) => listeners.Add(listener);
        public void RemoveDrawerListener(IDrawerListener listener) => listeners.Remove(listener);
        public bool IsDrawerOpen(int gravity) => open;
        public void OpenDrawer(int gravity) { if (open) return; open = true; Device.Post(() => { foreach (var l in listeners) l.OnDrawerOpened(Drawer); DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(Drawer)); }, Context); }
        public void CloseDrawer(int gravity) => CloseDrawers();
        public void CloseDrawers() { if (!open) return; open = false; Device.Post(() => { foreach (var l in listeners) l.OnDrawerClosed(Drawer); DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(Drawer)); }, Context); }
        View Drawer => children.OfType<Design.Widget.NavigationView>().FirstOrDefault();
        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;
        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;
                internal override string State => open ? "(drawer open)" : null;

        public interface IDrawerListener
        {
            void OnDrawerOpened(View drawerView);
            void OnDrawerClosed(View drawerView);
        }
        public class DrawerClosedEventArgs : EventArgs
        {
            public DrawerClosedEventArgs(View drawerView) { DrawerView = drawerView; }
            public View DrawerView { get; }
        }
        public class DrawerOpenedEventArgs : DrawerClosedEventArgs { public DrawerOpenedEventArgs(View drawerView) : base(drawerView) { } }
    }
}

namespace Android.Support.V4.View
{
    using View = Android.Views.View;
    public abstract class PagerAdapter : Java.Lang.Object
    {
        internal event Action Changed;
        public abstract int Count { get; }
        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => null;
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) { }
        public void NotifyDataSetChanged() => Changed?.Invoke();
    }
    /// <summary>Shows the adapter's page at CurrentItem (InstantiateItem adds it to the pager).</summary>
    public class ViewPager : ViewGroup
    {
        PagerAdapter adapter;
        Java.Lang.Object page;
        int current;
        public ViewPager(Context context) : base(context) { }
        public PagerAdapter Adapter
        {
            get => adapter;
            set { if (adapter != null) adapter.Changed -= Relayout; adapter = value; current = 0; if (value != null) value.Changed += Relayout; Relayout(); }
        }
        public int CurrentItem { get => current; set { current = value; Relayout(); } }
        void Relayout() => Device.Layout(this, () =>
        {
            if (page != null) adapter?.DestroyItem(this, current, page);
            page = adapter != null && current < adapter.Count ? adapter.InstantiateItem(this, current) : null;
        });
    }
}

namespace Android.Support.V4.App
{
    public class NotificationCompat
    {
        public class Style : Java.Lang.Object { internal string bigText; }
        public class BigTextStyle : Style
        {
            public BigTextStyle BigText(string text) { bigText = text; return this; }
        }
        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();
            public Builder(Context context) { }
            public Builder SetContentIntent(PendingIntent intent) { n.contentIntent = intent; return this; }
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetContentTitle(string title) { n.title = title; return this; }
            public Builder SetContentText(string text) { n.text = text; return this; }
            public Builder SetStyle(Style style) { if (style.bigText != null) n.text = style.bigText; return this; }
            public Builder SetWhen(long when) => this;
            public Builder SetAutoCancel(bool autoCancel) { n.autoCancel = autoCancel; return this; }
            public Builder SetDefaults(int defaults) => this;
            public Notification Build() => n;
        }
    }
    public class NotificationManagerCompat : Java.Lang.Object
    {
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();
        public void Notify(int id, Notification notification) => Device.Notify(id, notification);
        public void Cancel(int id) => Device.Notify(id, null);
    }
}
