// Stand-in for Mono.Android's Android.Views and Android.Widget: views made from the app's layout files, holding state and raising events.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Host;

namespace Android
{
    public static class Resource
    {
        public static class Layout { public const int SimpleListItem1 = 17367043, SimpleSpinnerItem = 17367048, SimpleSpinnerDropDownItem = 17367049, SimpleSelectableListItem = 17367061; }
        public static class Id { public const int Text1 = 16908308, Home = 16908332; }
    }
}

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum WindowFeatures { NoTitle = 1 }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        public Context Context { get; }
        public int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public bool HorizontalScrollBarEnabled { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public ViewGroup Parent { get; internal set; }
        public Java.Lang.Object Tag { get; set; }
        internal int background;
        public event EventHandler Click;
        internal bool HasClick => Click != null;
        public void SetBackgroundResource(int resid) => background = resid;
        public void SetBackgroundColor(Color color) => background = color.ToArgb();
        public void ClearFocus() { }
        internal bool PerformClick() { Click?.Invoke(this, EventArgs.Empty); return Click != null; }
        internal virtual View Find(int id) => Id == id ? this : null;
        public T FindViewById<T>(int id) where T : View => Cast<T>(Find(id), id);
        public View FindViewById(int id) => Find(id);
        internal static T Cast<T>(View v, int id) where T : View => v == null || v is T ? (T)v
            : throw new InvalidCastException($"view {AppFiles.IdName(id)} is a {v.GetType().Name}, not a {typeof(T).Name}");
        internal virtual IEnumerable<View> Shown => Enumerable.Empty<View>();
        internal virtual string State => null;
        internal virtual void Inflated(System.Xml.Linq.XElement e) { }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index) { child.Parent = this; if (index < 0) children.Add(child); else children.Insert(index, child); }
        public void RemoveView(View child) => children.Remove(child);
        internal override View Find(int id) => base.Find(id) ?? children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
        internal override IEnumerable<View> Shown => children;

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, FillParent = -1, WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;
        LayoutInflater(Context context) { this.context = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var v = Inflater.Inflate(resource, context);
            if (root == null || !attachToRoot) return v;
            root.AddView(v);
            return root;
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
    }
    public class Window : Java.Lang.Object
    {
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        public void SetLayout(int width, int height) { Attributes.Width = width; Attributes.Height = height; }
    }
    public interface IWindowManager { Display DefaultDisplay { get; } }
    internal class WindowManagerImpl : Java.Lang.Object, IWindowManager { public Display DefaultDisplay { get; } = new Display(); }
    public class Display : Java.Lang.Object
    {
        /// <summary>
        /// Always reports a 720 by 1280 screen, unlike a device, which reports its own display
        /// size.
        /// </summary>
        public void GetSize(Point outSize) { outSize.X = 720; outSize.Y = 1280; }
        public int Width => 720;
        public int Height => 1280;
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum ToastLength { Short = 0, Long = 1 }
    public class Toast : Java.Lang.Object
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        /// <summary>
        /// The duration is ignored, and Show hands only the text to Device.Toast.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.Resources.GetString(resId));
        public void Show() => Device.Toast(text);
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public virtual string Text { get; set; } = "";
        public Java.Lang.ICharSequence TextFormatted { get => new Text.SpannedString(Text); set => Text = value?.ToString(); }
        internal string Hint;
        public Typeface Typeface { get; set; }
        internal override string State => "«" + Text + "»";
        internal override void Inflated(System.Xml.Linq.XElement e) { Text = AppFiles.Text(e, "text") ?? ""; Hint = AppFiles.Text(e, "hint"); }
    }
    public class Button : TextView { public Button(Context context) : base(context) { } }
    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        internal override string State => "= «" + Text + "»" + (Text == "" && Hint != null ? " (hint «" + Hint + "»)" : "");
    }
    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context) { }
        public bool Checked { get; set; }
        internal override string State => (Checked ? "[x] " : "[ ] ") + base.State;
    }
    public class CompoundButton : Button
    {
        bool isChecked;
        public CompoundButton(Context context) : base(context) { }
        public bool Checked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); }
        }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        internal void Toggle() => Checked = !Checked;
        internal override string State => (Checked ? "[x] " : "[ ] ") + base.State;
        internal override void Inflated(System.Xml.Linq.XElement e) { base.Inflated(e); isChecked = AppFiles.Attr(e, "checked") == "true"; }
        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }
    public class CheckBox : CompoundButton { public CheckBox(Context context) : base(context) { } }

    public class ImageView : View
    {
        internal Bitmap bitmap;
        internal int resource;
        public ImageView(Context context) : base(context) { }
        public void SetImageBitmap(Bitmap bm) => bitmap = bm;
        public void SetImageResource(int resId) { resource = resId; bitmap = null; }
        internal override string State => bitmap != null ? $"image {bitmap.Width}x{bitmap.Height}" : resource != 0 ? "image @drawable/" + AppFiles.Name("Drawable", resource) : null;
    }
    public class ImageButton : ImageView { public ImageButton(Context context) : base(context) { } }
    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public int Progress { get; set; }
        internal override string State => "(busy)";
    }
    public class RatingBar : ProgressBar
    {
        public RatingBar(Context context) : base(context) { }
        public float Rating { get; set; }
        internal override string State => "rating " + Rating;
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public float Weight { get; set; }
        }
    }
    public class RelativeLayout : ViewGroup { public RelativeLayout(Context context) : base(context) { } }
    public class FrameLayout : ViewGroup { public FrameLayout(Context context) : base(context) { } }
    public class ScrollView : FrameLayout { public ScrollView(Context context) : base(context) { } }

    public class ViewFlipper : FrameLayout
    {
        public ViewFlipper(Context context) : base(context) { }
        public int DisplayedChild { get; set; }
        public void ShowNext() => DisplayedChild = (DisplayedChild + 1) % Math.Max(1, children.Count);
        /// <summary>
        /// Animations are ignored, so DisplayedChild changes at once.
        /// </summary>
        public void SetInAnimation(Context context, int resourceID) { }
        public void SetOutAnimation(Context context, int resourceID) { }
        internal override IEnumerable<View> Shown => children.Skip(DisplayedChild).Take(1);
    }

    public class SearchView : LinearLayout
    {
        public SearchView(Context context) : base(context) { }
        public string Query { get; private set; } = "";
        internal void SetQuery(string query, bool submit) { Query = query ?? ""; if (submit) QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(Query)); }
        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;
        internal override string State => "search «" + Query + "»";
        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(string query) { Query = query; }
            public string Query { get; }
            public bool Handled { get; set; }
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        internal event Action Changed;
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public void NotifyDataSetChanged() => Changed?.Invoke();
        internal virtual string Text(int position) => null;
    }
    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly Context context;
        readonly int resource;
        readonly List<T> items;
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) { this.context = context; resource = textViewResourceId; items = objects.ToList(); }
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : this(context, textViewResourceId, (IList<T>)objects) { }
        public override int Count => items.Count;
        public override T this[int position] => items[position];
        public T GetItem(int position) => items[position];
        public override long GetItemId(int position) => position;
        public void Add(T item) { items.Add(item); NotifyDataSetChanged(); }
        public void Clear() { items.Clear(); NotifyDataSetChanged(); }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Framework layouts become a bare TextView here, and AdapterView never passes a
            // convertView. With an app layout whose root is not a TextView, this falls back to a
            // child with the Text1 id, while Android's ArrayAdapter given only a resource id
            // requires the root to be a TextView and throws otherwise.
            var v = convertView ?? (AppFiles.IsFramework(resource) ? new TextView(context) { Id = Android.Resource.Id.Text1 } : LayoutInflater.From(context).Inflate(resource, parent, false));
            var t = v as TextView ?? v.FindViewById<TextView>(Android.Resource.Id.Text1);
            t.Text = items[position]?.ToString();
            return v;
        }
        internal override string Text(int position) => items[position]?.ToString();
    }

    /// <summary>ListView, GridView and Spinner: rows are made by the adapter's GetView on the UI loop after the adapter is set or changed.</summary>
    public class AdapterView : ViewGroup
    {
        BaseAdapter adapter;
        internal List<View> rows = new List<View>();
        public AdapterView(Context context) : base(context) { }
        public BaseAdapter Adapter
        {
            get => adapter;
            set { if (adapter != null) adapter.Changed -= Relayout; adapter = value; if (value != null) value.Changed += Relayout; SelectedItemPosition = -1; Relayout(); }
        }
        void Relayout() => Device.Layout(this, () =>
        {
            checkedRows.Clear();
            // Calls GetView for every position at once with a null convertView. Android builds
            // only the visible rows and hands recycled ones back as convertView.
            rows = adapter == null ? new List<View>() : Enumerable.Range(0, adapter.Count).Select(i => adapter.GetView(i, null, this)).ToList();
            foreach (var r in rows) r.Parent = this;
            Laid();
        });
        internal virtual void Laid() { }
        public int SelectedItemPosition { get; internal set; } = -1;
        public int Count => adapter?.Count ?? 0;
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        View Row(int p) => p >= 0 && p < rows.Count ? rows[p] : throw new ArgumentOutOfRangeException(nameof(p), $"no row {p} (rows: {rows.Count})");
        internal virtual void Clicked(int p) { }
        internal readonly HashSet<int> checkedRows = new HashSet<int>();
        internal void Click(int p) { Row(p); Clicked(p); Raise(p); }
        void Raise(int p) => ItemClick?.Invoke(this, new ItemClickEventArgs(this, Row(p), p, adapter.GetItemId(p)));
        internal void LongClick(int p) => ItemLongClick?.Invoke(this, new ItemLongClickEventArgs(this, Row(p), p, adapter.GetItemId(p)));
        public void SetSelection(int p)
        {
            if (p == SelectedItemPosition || adapter == null || p >= adapter.Count) return;
            SelectedItemPosition = p;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, p < rows.Count ? rows[p] : null, p, adapter.GetItemId(p)));
        }
        /// <summary>
        /// Matches only this view's own id, so rows are never searched, unlike Android, where
        /// FindViewById descends into the list's on-screen children.
        /// </summary>
        internal override View Find(int id) => Id == id ? this : null;
        internal override IEnumerable<View> Shown => Enumerable.Empty<View>();

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
            public bool Handled { get; set; } = true;
        }
        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
        }
    }
    public enum ChoiceMode { None = 0, Single = 1, Multiple = 2 }
    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context) { }
        public ChoiceMode ChoiceMode { get; set; }
        public bool IsItemChecked(int position) => checkedRows.Contains(position);
        internal void SetItemChecked(int position, bool value)
        {
            if (ChoiceMode == ChoiceMode.Single) checkedRows.Clear();
            if (value) checkedRows.Add(position); else checkedRows.Remove(position);
            for (int i = 0; i < rows.Count; i++) foreach (var c in new[] { rows[i] }.Concat(rows[i].Shown).OfType<CheckedTextView>()) c.Checked = checkedRows.Contains(i);
        }
        internal override void Laid() { if (ChoiceMode != ChoiceMode.None) SetItemChecked(-1, false); }
        internal override void Clicked(int p) { if (ChoiceMode != ChoiceMode.None) SetItemChecked(p, !IsItemChecked(p) || ChoiceMode == ChoiceMode.Single); }
    }
    public class GridView : AdapterView { public GridView(Context context) : base(context) { } }
    public class Spinner : AdapterView
    {
        public Spinner(Context context) : base(context) { }
        internal override void Laid() { if (Count > 0 && SelectedItemPosition < 0) SetSelection(0); }
        /// <summary>
        /// Always null here, whereas Android returns the adapter's item at SelectedItemPosition.
        /// </summary>
        public Java.Lang.Object SelectedItem => null;
        internal override string State => SelectedItemPosition < 0 ? "(nothing selected)" : $"selected {SelectedItemPosition} «{Adapter.Text(SelectedItemPosition)}»";
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a) { R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }
        public int ToArgb() => A << 24 | R << 16 | G << 8 | B;
    }
    public class Point : Java.Lang.Object { public int X, Y; }
    public class Typeface : Java.Lang.Object
    {
        public string Name { get; private set; }
        public static Typeface CreateFromAsset(Content.Res.AssetManager mgr, string path) => new Typeface { Name = path };
    }

    /// <summary>A picture's bytes and size only (PNG, JPEG or GIF headers are read; other data does not decode, as on Android).</summary>
    public class Bitmap : Java.Lang.Object
    {
        internal byte[] bytes;
        public int Width { get; private set; }
        public int Height { get; private set; }
        internal Bitmap(byte[] b, int w, int h) { bytes = b; Width = w; Height = h; }
        public void Recycle() { }
        /// <summary>
        /// Keeps the source's bytes and only records the new size, so no pixels are resampled as
        /// they are on Android.
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(src.bytes, dstWidth, dstHeight);
        /// <summary>
        /// No pixel data is allocated, so bytes stays null until a Canvas DrawBitmap hands bytes
        /// over.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(null, width, height);
        public sealed class Config { public static readonly Config Argb8888 = new Config(); }
    }
    /// <summary>Draws nothing: drawing a bitmap onto another hands its bytes over.</summary>
    public class Canvas : Java.Lang.Object
    {
        readonly Bitmap target;
        public Canvas(Bitmap bitmap) { target = bitmap; }
        /// <summary>
        /// Draws nothing, so rounded corners and the paint's transfer mode leave the target's bytes
        /// unchanged, unlike Android's masking.
        /// </summary>
        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { }
        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) => target.bytes = bitmap.bytes;
    }
    public class Paint : Java.Lang.Object
    {
        public bool AntiAlias { get; set; }
        public Xfermode SetXfermode(Xfermode xfermode) => xfermode;
    }
    public class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;
        public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
    }
    public class RectF : Java.Lang.Object { public RectF(Rect r) { } }
    public class Xfermode : Java.Lang.Object { }
    public class PorterDuffXfermode : Xfermode { public PorterDuffXfermode(PorterDuff.Mode mode) { } }
    public class PorterDuff { public enum Mode { SrcIn = 5 } }
    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var b = new byte[length];
            Array.Copy(data, offset, b, 0, length);
            int Be(int i) => b[i] << 8 | b[i + 1];
            if (length >= 24 && b[0] == 0x89 && b[1] == 'P') return new Bitmap(b, Be(16) << 16 | Be(18), Be(20) << 16 | Be(22));
            if (length >= 10 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F') return new Bitmap(b, b[6] | b[7] << 8, b[8] | b[9] << 8);
            for (int i = 2; length > 2 && b[0] == 0xFF && b[1] == 0xD8 && i + 9 < length; i += 2 + Be(i + 2))
                if (b[i] == 0xFF && b[i + 1] >= 0xC0 && b[i + 1] <= 0xC3) return new Bitmap(b, Be(i + 7), Be(i + 5));
            return null;
        }
    }
}

namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence { }
    internal class SpannedString : Java.Lang.Object, ISpanned
    {
        readonly string s;
        public SpannedString(string s) { this.s = s; }
        public override string ToString() => s;
    }
    public static class Html
    {
        public static ISpanned FromHtml(string source)
        {
            var s = System.Text.RegularExpressions.Regex.Replace(source ?? "", @"\s+", " ");
            // Only these tags become a single line break and every other tag is removed, so no
            // styling spans come out. Android's Html keeps bold, links and the like as spans.
            s = System.Text.RegularExpressions.Regex.Replace(s, @"<\s*(br|/p|/h\d|/li|/div)\s*/?>\s*", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            s = System.Text.RegularExpressions.Regex.Replace(s, "<[^>]*>", "");
            return new SpannedString(System.Net.WebUtility.HtmlDecode(s).Trim());
        }
    }
}
