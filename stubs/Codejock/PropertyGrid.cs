// Stand-in for the Codejock PropertyGrid ActiveX control (XtremePropertyGrid type library and its
// AxXtremePropertyGrid wrapper): a painted two-column grid of categories and items (text, number, bool,
// date, list, password) with in-place editors, in-place buttons and the control's events.
// Licence texts are kept and checked by nothing.
namespace XtremePropertyGrid
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    // Several spellings of the same item kinds and flags are used by the client; each alias shares the value.
    public enum PropertyItemType
    {
        PropertyItemString, PropertyItemNumber, PropertyItemBool, PropertyItemDate, PropertyItemEditEnum, PropertyItemCategory,
        PropertyItemConstraint = PropertyItemEditEnum, PropertyItemOption = PropertyItemEditEnum
    }

    [Flags]
    public enum PropertyItemFlags
    {
        None = 0,
        xtpGridItemHasEdit = 1, pgItemHasEdit = 1, ItemHasEdit = 1, PropertyItemHasEdit = 1, pgiHasEdit = 1,
        xtpGridItemHasComboButton = 4, pgItemHasComboButton = 4, ItemHasComboButton = 4, PropertyItemHasComboButton = 4, pgiHasComboButton = 4,
        ReadOnlyWhenDisabled = 8
    }

    public enum XTPPropertyGridVisualTheme
    {
        xtpGridThemeDefault, xtpGridThemeNativeWinXP, xtpGridThemeOffice2003, xtpGridThemeCool, xtpGridThemeSimple, xtpGridThemeDelphi,
        xtpGridThemeWhidbey, xtpGridThemeOfficeXP, xtpGridThemeOffice2007, xtpGridThemeOffice2010, xtpGridThemeOffice2013, xtpGridThemeOffice2000
    }

    public interface ImageManagerIcons { int Count { get; } void LoadIcon(string path, int id, XtremeReportControl.XTPImageState state); }

    public class ResourceImages
    {
        // Office colour resources for the Windows control; nothing here draws with them.
        public void LoadFromFile(string dll, string ini) { }
    }

    public class PropertyGridGlobalSettings
    {
        public string License { get; set; }
        public ResourceImages ResourceImages { get; } = new ResourceImages();
    }
    public class PropertyGridGlobalSettingsClass : PropertyGridGlobalSettings { }

    public class ItemFont { public bool Bold { get; set; } }

    public class PropertyGridItemMetrics
    {
        public ItemFont Font { get; } = new ItemFont();
        public int IconIndex { get; set; }
        public int MaxLength { get; set; }
    }

    public class PropertyGridItemConstraints
    {
        internal readonly List<KeyValuePair<string, object>> List = new List<KeyValuePair<string, object>>();
        public void Add(string caption, object data) => List.Add(new KeyValuePair<string, object>(caption, data));
        public void Clear() => List.Clear();
        internal int IndexOfData(object v) => List.FindIndex(c => Equals(c.Value, v) || Convert.ToString(c.Value) == Convert.ToString(v));
    }

    public class PropertyGridInplaceButton
    {
        internal bool Combo;
        internal PropertyGridInplaceButton() { }
        public int Alignment { get; set; }
        public string Caption { get; set; } = "";
        public bool Enabled { get; set; } = true;
        public bool Hyperlink { get; set; }
        public int Id { get; internal set; }
        public bool TabStop { get; set; } = true;
    }

    // Indexed from 1, as the client addresses the first button as InplaceButtons[1].
    public class PropertyGridInplaceButtons
    {
        internal readonly List<PropertyGridInplaceButton> List = new List<PropertyGridInplaceButton>();
        public PropertyGridInplaceButton this[int index] => List[index - 1];
        public PropertyGridInplaceButton Add(int id) { var b = new PropertyGridInplaceButton { Id = id }; List.Add(b); return b; }
    }

    public class PropertyGridVerb { public int Id { get; internal set; } }
    public class PropertyGridVerbs
    {
        internal readonly List<PropertyGridVerb> List = new List<PropertyGridVerb>();
        public void Clear() => List.Clear();
    }

    public interface IPropertyGridItems { PropertyGridItem this[int index] { get; } }
    public class PropertyGridItems : IPropertyGridItems
    {
        internal readonly List<PropertyGridItem> List = new List<PropertyGridItem>();
        readonly AxXtremePropertyGrid.AxPropertyGrid grid;
        internal PropertyGridItems(AxXtremePropertyGrid.AxPropertyGrid grid) { this.grid = grid; }
        public PropertyGridItem this[int index] => List[index];
        public void Clear() { grid?.EndEdit(false); List.Clear(); grid?.Changed(); }
    }

    public interface IPropertyGridItem { bool Expanded { get; set; } object Value { get; set; } }
    public class PropertyGridItem : IPropertyGridItem
    {
        internal readonly AxXtremePropertyGrid.AxPropertyGrid Grid;
        internal readonly PropertyItemType Kind;
        internal readonly PropertyGridItems Children;
        internal readonly string Caption;
        internal string Mask = "";
        internal int Depth;
        object value;
        bool expanded, hidden, readOnly, password;
        int lines;
        PropertyItemFlags flags;

        internal PropertyGridItem(AxXtremePropertyGrid.AxPropertyGrid grid, PropertyItemType kind, string caption, object value)
        {
            Grid = grid;
            Kind = kind;
            Caption = caption ?? "";
            Children = new PropertyGridItems(grid);
            Flags = kind == PropertyItemType.PropertyItemDate ? PropertyItemFlags.xtpGridItemHasEdit | PropertyItemFlags.xtpGridItemHasComboButton
                : kind == PropertyItemType.PropertyItemEditEnum ? PropertyItemFlags.xtpGridItemHasComboButton
                : kind == PropertyItemType.PropertyItemCategory || kind == PropertyItemType.PropertyItemBool ? PropertyItemFlags.None : PropertyItemFlags.xtpGridItemHasEdit;
            Value = value;
        }

        internal bool IsCategory => Kind == PropertyItemType.PropertyItemCategory;
        internal bool CanEdit => !readOnly && !IsCategory && Kind != PropertyItemType.PropertyItemBool && (flags & PropertyItemFlags.ReadOnlyWhenDisabled) == 0
            && (flags & (PropertyItemFlags.xtpGridItemHasEdit | PropertyItemFlags.xtpGridItemHasComboButton)) != 0;
        internal int Lines => Math.Max(1, lines);

        internal string Display
        {
            get
            {
                if (Kind == PropertyItemType.PropertyItemEditEnum) { int i = Constraints.IndexOfData(value); return i >= 0 ? Constraints.List[i].Key : Convert.ToString(value); }
                if (value is DateTime d) return d.ToShortDateString();
                return password ? new string('*', Convert.ToString(value).Length) : Convert.ToString(value);
            }
        }

        public PropertyGridItem AddChildItem(PropertyItemType type, string caption, object value)
        {
            var i = type == PropertyItemType.PropertyItemBool ? new PropertyGridItemBool(Grid, caption, value) : new PropertyGridItem(Grid, type, caption, value);
            Children.List.Add(i);
            Grid.Changed();
            return i;
        }

        /// <summary>
        /// AutoComplete is stored but never read here, so the in-place combo box never completes
        /// typed text. The control completes typed text from the item's constraints when this is
        /// set.
        /// </summary>
        public bool AutoComplete { get; set; }
        public PropertyGridItemMetrics CaptionMetrics { get; } = new PropertyGridItemMetrics();
        public PropertyGridItemMetrics ValueMetrics { get; } = new PropertyGridItemMetrics();
        public PropertyGridItemConstraints Constraints { get; } = new PropertyGridItemConstraints();
        public PropertyGridInplaceButtons InplaceButtons { get; } = new PropertyGridInplaceButtons();
        public string Description { get; set; } = "";
        public string Tooltip { get; set; } = "";
        public int Id { get; set; }
        public bool Expanded { get => expanded; set { expanded = value; Grid.Changed(); } }
        public bool Hidden { get => hidden; set { hidden = value; Grid.Changed(); } }
        public bool ReadOnly { get => readOnly; set { readOnly = value; Grid.Changed(); } }
        public bool PasswordMask { get => password; set { password = value; Grid.Changed(); } }
        public int MultiLinesCount { get => lines; set { lines = value; Grid.Changed(); } }
        public bool Selected { get => Grid.SelectedItem == this; set { if (value) Grid.SelectItem(this); } }

        // The combo button is kept first in InplaceButtons while the flag is set.
        public PropertyItemFlags Flags
        {
            get => flags;
            set
            {
                flags = value;
                bool combo = (value & PropertyItemFlags.xtpGridItemHasComboButton) != 0, has = InplaceButtons.List.Any(b => b.Combo);
                if (combo && !has) InplaceButtons.List.Insert(0, new PropertyGridInplaceButton { Combo = true });
                if (!combo && has) InplaceButtons.List.RemoveAll(b => b.Combo);
                Grid.Changed();
            }
        }

        public object Value
        {
            get => value;
            set
            {
                if (Kind == PropertyItemType.PropertyItemBool) this.value = value is string s ? bool.TryParse(s, out var b) && b : Convert.ToBoolean(value);
                else if (Kind == PropertyItemType.PropertyItemDate && value is string t && DateTime.TryParse(t, out var d)) this.value = d;
                else if (Kind == PropertyItemType.PropertyItemNumber && value is string n) this.value = int.TryParse(n, out var k) ? k : 0; // text that is no number reads back 0
                // As the control's enum item: a text that is neither a constraint's data nor its caption leaves the value unchanged.
                else if (Kind == PropertyItemType.PropertyItemEditEnum && value is string e && Constraints.List.Count > 0 && Constraints.IndexOfData(e) < 0)
                {
                    int c = Constraints.List.FindIndex(x => x.Key == e);
                    if (c < 0) return;
                    this.value = Constraints.List[c].Value;
                }
                else this.value = value ?? "";
                if (Grid.EditItem == this) Grid.EndEdit(false); // a value set by the program replaces an open edit
                Grid.Changed();
            }
        }

        /// <summary>
        /// Only the mask is kept here. The literal and prompt arguments are ignored, whereas the
        /// control applies them to its masked in-place edit.
        /// </summary>
        public void SetMask(string mask, string literal, object prompt) { Mask = mask ?? ""; }
        public void StartEdit() => Grid.BeginEdit(this, false);
    }

    public class PropertyGridItemBool : PropertyGridItem
    {
        internal PropertyGridItemBool(AxXtremePropertyGrid.AxPropertyGrid grid, string caption, object value) : base(grid, PropertyItemType.PropertyItemBool, caption, value) { }
        public bool CheckBoxStyle { get; set; }
    }
}

namespace AxXtremePropertyGrid
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using XtremePropertyGrid;

    public class _DPropertyGridEvents_ExpandChangedEvent { public PropertyGridItem item; public _DPropertyGridEvents_ExpandChangedEvent(PropertyGridItem item) { this.item = item; } }
    public class _DPropertyGridEvents_InplaceButtonDownEvent { public PropertyGridInplaceButton button; public _DPropertyGridEvents_InplaceButtonDownEvent(PropertyGridInplaceButton button) { this.button = button; } }
    public class _DPropertyGridEvents_KeyDownEvent { public int keyCode, shift; public _DPropertyGridEvents_KeyDownEvent(int keyCode, int shift) { this.keyCode = keyCode; this.shift = shift; } }
    public class _DPropertyGridEvents_ValueChangedEvent { public PropertyGridItem item; public _DPropertyGridEvents_ValueChangedEvent(PropertyGridItem item) { this.item = item; } }
    public class _DPropertyGridEvents_VerbClickEvent { public PropertyGridVerb verb; public _DPropertyGridEvents_VerbClickEvent(PropertyGridVerb verb) { this.verb = verb; } }
    public delegate void _DPropertyGridEvents_ExpandChangedEventHandler(object sender, _DPropertyGridEvents_ExpandChangedEvent e);
    public delegate void _DPropertyGridEvents_InplaceButtonDownEventHandler(object sender, _DPropertyGridEvents_InplaceButtonDownEvent e);
    public delegate void _DPropertyGridEvents_KeyDownEventHandler(object sender, _DPropertyGridEvents_KeyDownEvent e);
    public delegate void _DPropertyGridEvents_ValueChangedEventHandler(object sender, _DPropertyGridEvents_ValueChangedEvent e);
    public delegate void _DPropertyGridEvents_VerbClickEventHandler(object sender, _DPropertyGridEvents_VerbClickEvent e);

    public class AxPropertyGrid : XtremeCore.AxStandIn
    {
        class Canvas : Panel { public Canvas() { DoubleBuffered = true; ResizeRedraw = true; AutoScroll = true; SetStyle(ControlStyles.Selectable, true); } }

        readonly Canvas canvas = new Canvas { Dock = DockStyle.Fill, BackColor = SystemColors.Window };
        readonly Label help = new Label { Dock = DockStyle.Bottom, Height = 48, BackColor = SystemColors.Control };
        readonly ToolTip tip = new ToolTip();
        readonly List<PropertyGridItem> rows = new List<PropertyGridItem>();
        Control editor;
        internal PropertyGridItem EditItem => editItem;
        PropertyGridItem editItem, tipItem;
        double splitter = 0.5;
        bool dragging;
        Font bold, link;

        public AxPropertyGrid()
        {
            Categories = new PropertyGridItems(this);
            Controls.Add(canvas);
            Controls.Add(help);
            canvas.Paint += PaintGrid;
            canvas.MouseDown += Down;
            canvas.MouseMove += Hover;
            canvas.MouseUp += (s, e) => dragging = false;
            canvas.DoubleClick += (s, e) => { if (SelectedItem != null && SelectedItem.Children.List.Count > 0) Toggle(SelectedItem); };
            canvas.KeyDown += (s, e) => RaiseKey(e);
            canvas.Scroll += (s, e) => EndEdit(true);
        }

        public event _DPropertyGridEvents_ExpandChangedEventHandler ExpandChanged;
        public event _DPropertyGridEvents_InplaceButtonDownEventHandler InplaceButtonDown;
        public event _DPropertyGridEvents_KeyDownEventHandler KeyDownEvent;
        public event _DPropertyGridEvents_ValueChangedEventHandler ValueChanged;
        /// <summary>
        /// Nothing in this stub raises VerbClick, and PropertyGridVerbs offers no way to add a
        /// verb. The control shows its verbs as links below the grid and raises this event when one
        /// is clicked.
        /// </summary>
        public event _DPropertyGridEvents_VerbClickEventHandler VerbClick;

        public PropertyGridItems Categories { get; }
        public XtremePropertyGrid.ImageManagerIcons Icons { get; } = new XtremeReportControl.ImageManagerIconsClass();
        public PropertyGridVerbs Verbs { get; } = new PropertyGridVerbs();
        public bool NavigateCaptions { get; set; }
        public bool NavigateItems { get; set; }
        /// <summary>
        /// The theme is only stored here, and PaintGrid never reads it, so every theme draws alike.
        /// The control changes its appearance to match the chosen theme.
        /// </summary>
        public XTPPropertyGridVisualTheme VisualTheme { get; set; }
        public double SplitterPos { get => splitter; set { splitter = Math.Min(0.9, Math.Max(0.1, value)); Changed(); } }
        internal PropertyGridItem SelectedItem { get; private set; }

        public PropertyGridItem AddCategory(string caption)
        {
            var c = new PropertyGridItem(this, PropertyItemType.PropertyItemCategory, caption, "");
            Categories.List.Add(c);
            Changed();
            return c;
        }

        public PropertyGridItem FindItem(int id) => All(Categories.List).FirstOrDefault(i => i.Id == id);

        static IEnumerable<PropertyGridItem> All(IEnumerable<PropertyGridItem> items) => items.SelectMany(i => new[] { i }.Concat(All(i.Children.List)));

        int RowHeight => Font.Height + 6;
        int SplitX => (int)(canvas.ClientSize.Width * splitter);

        internal void Changed()
        {
            rows.Clear();
            Walk(Categories.List, 0);
            canvas.AutoScrollMinSize = new Size(0, rows.Sum(r => r.Lines) * RowHeight);
            if (editItem != null && !rows.Contains(editItem)) EndEdit(false);
            canvas.Invalidate();
            help.Text = SelectedItem == null ? "" : SelectedItem.Caption + Environment.NewLine + SelectedItem.Description;
        }

        void Walk(List<PropertyGridItem> items, int depth)
        {
            foreach (var i in items.Where(i => !i.Hidden))
            {
                i.Depth = depth;
                rows.Add(i);
                if (i.Expanded) Walk(i.Children.List, depth + 1);
            }
        }

        Rectangle RowRect(PropertyGridItem item)
        {
            int y = canvas.AutoScrollPosition.Y;
            foreach (var r in rows)
            {
                if (r == item) return new Rectangle(0, y, canvas.ClientSize.Width, r.Lines * RowHeight);
                y += r.Lines * RowHeight;
            }
            return Rectangle.Empty;
        }

        // In-place buttons sit at the right end of the value cell, the first one rightmost.
        IEnumerable<KeyValuePair<PropertyGridInplaceButton, Rectangle>> Buttons(PropertyGridItem item, Rectangle row)
        {
            int x = row.Right;
            foreach (var b in item.InplaceButtons.List)
            {
                int w = b.Combo ? 18 : TextRenderer.MeasureText(b.Caption, Font).Width + 10;
                x -= w;
                yield return new KeyValuePair<PropertyGridInplaceButton, Rectangle>(b, new Rectangle(x, row.Y, w, RowHeight));
            }
        }

        void PaintGrid(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            int split = SplitX, h = RowHeight;
            bold = bold ?? new Font(Font, FontStyle.Bold);
            link = link ?? new Font(Font, FontStyle.Underline);
            foreach (var item in rows)
            {
                var r = RowRect(item);
                int indent = 16 * item.Depth + 16;
                bool sel = item == SelectedItem;
                if (item.IsCategory) g.FillRectangle(SystemBrushes.Control, r);
                else if (sel) g.FillRectangle(SystemBrushes.Highlight, new Rectangle(0, r.Y, split, r.Height));
                if (item.Children.List.Count > 0) TextRenderer.DrawText(g, item.Expanded ? "-" : "+", bold, new Rectangle(indent - 14, r.Y, 12, h), ForeColor);
                var icon = XtremeReportControl.ImageManagerIconsClass.Find(Icons, item.CaptionMetrics.IconIndex);
                if (icon != null) { g.DrawIcon(icon, new Rectangle(indent, r.Y + (h - 16) / 2, 16, 16)); indent += 18; }
                var capFont = item.IsCategory || item.CaptionMetrics.Font.Bold ? bold : Font;
                var capColor = sel && !item.IsCategory ? SystemColors.HighlightText : ForeColor;
                TextRenderer.DrawText(g, item.Caption, capFont, new Rectangle(indent, r.Y, (item.IsCategory ? r.Width : split) - indent, h), capColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                g.DrawLine(SystemPens.ControlLight, 0, r.Bottom - 1, r.Right, r.Bottom - 1);
                if (item.IsCategory) continue;
                g.DrawLine(SystemPens.ControlLight, split, r.Y, split, r.Bottom);
                var val = new Rectangle(split + 4, r.Y, r.Width - split - 4, r.Height);
                foreach (var b in Buttons(item, r))
                {
                    var br = b.Value;
                    val.Width = br.X - val.X;
                    if (b.Key.Hyperlink) TextRenderer.DrawText(g, b.Key.Caption, link, br, b.Key.Enabled ? Color.Blue : SystemColors.GrayText, TextFormatFlags.VerticalCenter);
                    else ButtonRenderer.DrawButton(g, br, b.Key.Combo ? "v" : b.Key.Caption, Font, false, b.Key.Enabled ? System.Windows.Forms.VisualStyles.PushButtonState.Normal : System.Windows.Forms.VisualStyles.PushButtonState.Disabled);
                }
                var color = item.ReadOnly ? SystemColors.GrayText : ForeColor;
                if (item is PropertyGridItemBool pb && pb.CheckBoxStyle)
                    CheckBoxRenderer.DrawCheckBox(g, new Point(val.X, r.Y + (h - 13) / 2), (bool)item.Value ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                else TextRenderer.DrawText(g, item.Display, Font, val, color, TextFormatFlags.Top | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
            }
        }

        PropertyGridItem At(int y)
        {
            foreach (var r in rows) { var rr = RowRect(r); if (y >= rr.Y && y < rr.Bottom) return r; }
            return null;
        }

        void Down(object sender, MouseEventArgs e)
        {
            canvas.Focus();
            if (Math.Abs(e.X - SplitX) < 3) { dragging = true; return; }
            var item = At(e.Y);
            if (item == null) return;
            EndEdit(true);
            SelectItem(item);
            if (item.Children.List.Count > 0 && e.X < 16 * item.Depth + 16) { Toggle(item); return; }
            if (item.IsCategory || e.Button != MouseButtons.Left) return;
            foreach (var b in Buttons(item, RowRect(item)))
            {
                if (!b.Value.Contains(e.Location)) continue;
                if (b.Key.Combo) BeginEdit(item, true);
                else if (b.Key.Enabled) InplaceButtonDown?.Invoke(this, new _DPropertyGridEvents_InplaceButtonDownEvent(b.Key));
                return;
            }
            if (e.X < SplitX) return;
            if (item.Kind == PropertyItemType.PropertyItemBool && !item.ReadOnly)
            {
                item.Value = !(bool)item.Value;
                ValueChanged?.Invoke(this, new _DPropertyGridEvents_ValueChangedEvent(item));
            }
            else BeginEdit(item, false);
        }

        void Hover(object sender, MouseEventArgs e)
        {
            if (dragging) { SplitterPos = (double)e.X / Math.Max(1, canvas.ClientSize.Width); return; }
            canvas.Cursor = Math.Abs(e.X - SplitX) < 3 ? Cursors.VSplit : Cursors.Default;
            var item = At(e.Y);
            if (item == tipItem) return;
            tipItem = item;
            tip.SetToolTip(canvas, item?.Tooltip ?? "");
        }

        void Toggle(PropertyGridItem item)
        {
            item.Expanded = !item.Expanded;
            ExpandChanged?.Invoke(this, new _DPropertyGridEvents_ExpandChangedEvent(item));
        }

        void RaiseKey(KeyEventArgs e) => KeyDownEvent?.Invoke(this, new _DPropertyGridEvents_KeyDownEvent((int)e.KeyCode, (e.Shift ? 1 : 0) | (e.Control ? 2 : 0) | (e.Alt ? 4 : 0)));

        internal void SelectItem(PropertyGridItem item)
        {
            SelectedItem = item;
            Changed();
            var r = RowRect(item);
            if (r.Height > 0 && (r.Y < 0 || r.Bottom > canvas.ClientSize.Height)) canvas.AutoScrollPosition = new Point(0, r.Y - canvas.AutoScrollPosition.Y);
        }

        // One editor at a time over the value cell: text box (masked or password), combo box or date picker.
        internal void BeginEdit(PropertyGridItem item, bool drop)
        {
            EndEdit(true);
            if (!item.CanEdit || !rows.Contains(item) || !canvas.IsHandleCreated) return;
            SelectItem(item);
            var r = RowRect(item);
            int right = Buttons(item, r).Select(b => b.Value.X).DefaultIfEmpty(r.Right).Min();
            Control c;
            if (item.Kind == PropertyItemType.PropertyItemDate)
                c = new DateTimePicker { Format = DateTimePickerFormat.Short, Value = item.Value is DateTime d ? d : DateTime.Today };
            else if (item.Kind == PropertyItemType.PropertyItemEditEnum || (item.Flags & PropertyItemFlags.xtpGridItemHasComboButton) != 0)
            {
                bool free = item.Kind != PropertyItemType.PropertyItemEditEnum && (item.Flags & PropertyItemFlags.xtpGridItemHasEdit) != 0;
                var cb = new ComboBox { DropDownStyle = free ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList };
                cb.Items.AddRange(item.Constraints.List.Select(k => (object)k.Key).ToArray());
                if (item.Kind == PropertyItemType.PropertyItemEditEnum) cb.SelectedIndex = item.Constraints.IndexOfData(item.Value);
                else if (free) cb.Text = Convert.ToString(item.Value);
                else cb.SelectedIndex = cb.Items.IndexOf(Convert.ToString(item.Value));
                cb.SelectionChangeCommitted += (s, e) => BeginInvoke((Action)(() => { if (editor == cb) EndEdit(true); }));
                c = cb;
            }
            else
            {
                var tb = item.Mask.Length > 0 ? (TextBoxBase)new MaskedTextBox(item.Mask) : new TextBox { UseSystemPasswordChar = item.PasswordMask };
                tb.Text = Convert.ToString(item.Value);
                if (item.ValueMetrics.MaxLength > 0) tb.MaxLength = item.ValueMetrics.MaxLength;
                c = tb;
            }
            c.Bounds = new Rectangle(SplitX + 1, r.Y + 1, Math.Max(20, right - SplitX - 2), RowHeight - 2);
            c.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape) { EndEdit(false); canvas.Focus(); }
                if (e.KeyCode != Keys.Enter) return;
                EndEdit(true);
                canvas.Focus();
                RaiseKey(e);
                e.SuppressKeyPress = true;
            };
            c.Leave += (s, e) => EndEdit(true);
            editor = c;
            editItem = item;
            canvas.Controls.Add(c);
            c.Focus();
            if (drop && c is ComboBox box) box.DroppedDown = true;
        }

        internal void EndEdit(bool commit)
        {
            var c = editor;
            var item = editItem;
            if (c == null) return;
            editor = null;
            editItem = null;
            if (commit)
            {
                object v;
                if (c is DateTimePicker dp) v = dp.Value.Date;
                else if (item.Kind == PropertyItemType.PropertyItemEditEnum) { int i = ((ComboBox)c).SelectedIndex; v = i >= 0 ? item.Constraints.List[i].Value : item.Value; }
                else v = c.Text;
                var old = item.Value;
                item.Value = v;
                if (!Equals(old, item.Value)) ValueChanged?.Invoke(this, new _DPropertyGridEvents_ValueChangedEvent(item));
            }
            canvas.Controls.Remove(c);
            c.Dispose();
            canvas.Invalidate();
        }
    }
}
