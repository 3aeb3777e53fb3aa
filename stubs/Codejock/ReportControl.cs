// Stand-in for the Codejock ReportControl ActiveX control (XtremeReportControl type library and its
// AxXtremeReportControl wrappers): records, columns and rows shown in a DataGridView, with selection,
// check boxes, hyperlinks, groups, tree rows, sorting, filtering, saved layouts and the control's events.
// Licence texts are kept and checked by nothing.
namespace XtremeReportControl
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;

    public enum XTPColumnAlignment { xtpColumnTextLeft = 0, xtpColumnTextCenter = 1, xtpColumnTextRight = 2, xtpColumnWordBreak = 16, xtpColumnNoWrap = 32 }
    public enum XTPImageState { xtpImageNormal = 0 }
    public enum XTPReportColumnStyle { xtpColumnShaded, xtpColumnFlat, xtpColumnExplorer, xtpColumnOffice2003, xtpColumnOffice2007 }
    public enum XTPReportGridStyle { xtpGridNoLines, xtpGridSmallDots, xtpGridLargeDots, xtpGridDashes, xtpGridSolid }

    public interface ImageManagerIcons { void LoadIcon(string path, int id, XTPImageState state); }

    // One icon store serves the report control and the property grid (both load .ico files by id).
    public class ImageManagerIconsClass : ImageManagerIcons, XtremePropertyGrid.ImageManagerIcons
    {
        internal readonly Dictionary<int, Icon> Items = new Dictionary<int, Icon>();
        public int Count => Items.Count;
        public void LoadIcon(string path, int id, XTPImageState state) { if (File.Exists(path)) Items[id] = new Icon(path, 16, 16); }
        internal static Icon Find(object icons, int id) => icons is ImageManagerIconsClass m && m.Items.TryGetValue(id, out var i) ? i : null;
    }

    public class ResourceImages
    {
        // Office colour resources for the Windows control; nothing here draws with them.
        public void LoadFromFile(string dll, string ini) { }
    }

    public interface IReportControlGlobalSettings { string License { get; set; } }
    public class ReportControlGlobalSettings : IReportControlGlobalSettings
    {
        public string License { get; set; }
        public ResourceImages ResourceImages { get; } = new ResourceImages();
    }
    public class ReportControlGlobalSettingsClass : ReportControlGlobalSettings { }

    public interface FieldChooser { }

    public interface IReportColumn { string FooterText { get; set; } }
    public class ReportColumn : IReportColumn
    {
        internal AxXtremeReportControl.AxReportControl Owner;
        internal int ItemIndex, Width;
        internal string Caption;
        internal bool Resizable, visible = true;
        XTPColumnAlignment alignment;
        string footer = "";
        internal ReportColumn() { }
        public XTPColumnAlignment Alignment { get => alignment; set { alignment = value; Owner.SyncColumns(); } }
        /// <summary>
        /// AllowRemove is only stored. This stub has no header dragging, so the user can never
        /// remove a column from the header. In the Codejock control, a column with this flag can be
        /// dragged off the header.
        /// </summary>
        public bool AllowRemove { get; set; } = true;
        public string FooterText { get => footer; set { footer = value ?? ""; Owner.SyncColumns(); } }
        public bool SortAscending { get; set; } = true;
        public bool TreeColumn { get; set; }
        public bool Visible { get => visible; set { visible = value; Owner.SyncColumns(); } }
        public void BestFit()
        {
            var f = Owner.Font;
            var texts = Owner.Records.All().Select(r => ReportRecord.Text(r, ItemIndex)).Append(Caption);
            Width = texts.Max(t => System.Windows.Forms.TextRenderer.MeasureText(t, f).Width) + 12;
            Owner.SyncColumns();
        }
    }

    public class ReportColumns : IEnumerable
    {
        internal readonly List<ReportColumn> List = new List<ReportColumn>();
        readonly AxXtremeReportControl.AxReportControl owner;
        internal ReportColumns(AxXtremeReportControl.AxReportControl owner) { this.owner = owner; }
        public ReportColumn this[int index] => List[index];
        public ReportColumns Column => this;
        public ReportColumn get_Column(int index) => List[index];
        public ReportColumn Add(int itemIndex, string caption, int width, bool resizable)
        {
            var c = new ReportColumn { Owner = owner, ItemIndex = itemIndex, Caption = caption, Width = width, Resizable = resizable };
            List.Add(c);
            owner.SyncColumns();
            return c;
        }
        public void DeleteAll() { List.Clear(); owner.GroupsOrder.List.Clear(); owner.SortOrder.List.Clear(); owner.SyncColumns(); }
        public IEnumerator GetEnumerator() => List.GetEnumerator();
    }

    public class ReportColumnOrder
    {
        internal readonly List<ReportColumn> List = new List<ReportColumn>();
        public ReportColumn this[int index] => List[index];
        public void Add(ReportColumn column) { if (!List.Contains(column)) List.Add(column); }
        public int IndexOf(ReportColumn column) => List.IndexOf(column);
    }

    public class ReportHyperlinks
    {
        internal readonly List<Point> Links = new List<Point>();
        public void AddHyperlink(int start, int length) => Links.Add(new Point(start, length));
    }

    public interface IReportRecordItem { bool Checked { get; set; } bool HasCheckbox { get; set; } int Icon { get; set; } }
    public interface ReportRecordItemText { object Value { get; } }
    public class ReportRecordItem : IReportRecordItem, ReportRecordItemText
    {
        internal ReportRecordItem() { }
        public bool Checked { get; set; }
        public bool Editable { get; set; } = true;
        public bool HasCheckbox { get; set; }
        public ReportHyperlinks Hyperlinks { get; } = new ReportHyperlinks();
        public int Icon { get; set; } = -1;
        public string Tooltip { get; set; }
        // An enum is kept as its number, as the control's VARIANT value holds it.
        public object Value { get => value; set => this.value = value is Enum ? Convert.ToInt32(value) : value; }
        object value;
    }

    public class ReportRecordItems
    {
        internal readonly List<ReportRecordItem> List = new List<ReportRecordItem>();
        public ReportRecordItem this[int index] => List[index];
    }

    public interface IReportRecord { ReportRecordItem this[int index] { get; } }
    public class ReportRecord : IReportRecord
    {
        internal ReportRecords Owner;
        internal ReportRecord(ReportRecords owner) { Owner = owner; Childs = new ReportRecords(owner.Control, this); }
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public ReportRecordItem this[int index] => Items.List[index];
        public ReportRecords Childs { get; }
        public bool Expanded { get; set; }
        public int Index => Owner.List.IndexOf(this);
        public ReportRecordItems Item => Items;
        public ReportRecordItems Items { get; } = new ReportRecordItems();
        public ReportRecord ParentRecord => Owner.Parent;
        public bool Visible { get; set; } = true;
        public ReportRecordItem AddItem(object value)
        {
            var i = new ReportRecordItem { Value = value };
            Items.List.Add(i);
            return i;
        }
        internal static string Text(ReportRecord r, int index) => index < r.Items.List.Count ? Convert.ToString(r.Items.List[index].Value) : "";
    }

    public class ReportRecords : IEnumerable
    {
        internal readonly List<ReportRecord> List = new List<ReportRecord>();
        internal readonly AxXtremeReportControl.AxReportControl Control;
        internal readonly ReportRecord Parent;
        internal ReportRecords(AxXtremeReportControl.AxReportControl control, ReportRecord parent) { Control = control; Parent = parent; }
        public ReportRecord this[int index] => List[index];
        public int Count => List.Count;
        public ReportRecord Add() { var r = new ReportRecord(this); List.Add(r); return r; }
        public void DeleteAll() => List.Clear();
        public void RemoveAt(int index) => List.RemoveAt(index);
        public IEnumerator GetEnumerator() => List.GetEnumerator();
        internal IEnumerable<ReportRecord> All() => List.SelectMany(r => new[] { r }.Concat(r.Childs.All()));
    }

    public class ReportRow
    {
        internal AxXtremeReportControl.AxReportControl Owner;
        internal bool Sel;
        internal int Depth;
        internal string GroupText;
        internal ReportRow() { }
        public bool GroupRow => Record == null;
        public int Index { get; internal set; }
        public ReportRecord Record { get; internal set; }
        public bool Selected { get => Sel; set => Owner.Select(this, value); }
        public void EnsureVisible() => Owner.ShowRow(Index);
    }

    public class ReportRows : IEnumerable
    {
        internal List<ReportRow> List = new List<ReportRow>();
        public ReportRow this[int index] => List[index];
        public int Count => List.Count;
        public IEnumerator GetEnumerator() => List.GetEnumerator();
    }

    public class ReportSelectedRows : IEnumerable
    {
        readonly AxXtremeReportControl.AxReportControl owner;
        internal ReportSelectedRows(AxXtremeReportControl.AxReportControl owner) { this.owner = owner; }
        List<ReportRow> Sel => owner.Rows.List.Where(r => r.Sel).ToList();
        public ReportRow this[int index] => Sel[index];
        public int Count => Sel.Count;
        public void Add(ReportRow row) => row.Selected = true;
        public void DeleteAll() => owner.Select(null, false);
        public IEnumerator GetEnumerator() => Sel.GetEnumerator();
    }

    public class ReportPaintManager
    {
        /// <summary>
        /// ColumnStyle and FixedRowHeight are only stored, and nothing here draws with them. Redraw
        /// reads only the two grid-line styles, turning them into the DataGridView's cell border
        /// style.
        /// </summary>
        public XTPReportColumnStyle ColumnStyle { get; set; }
        public bool FixedRowHeight { get; set; } = true;
        public XTPReportGridStyle HorizontalGridStyle { get; set; } = XTPReportGridStyle.xtpGridSolid;
        public string NoItemsText { get; set; } = "";
        public XTPReportGridStyle VerticalGridStyle { get; set; } = XTPReportGridStyle.xtpGridNoLines;
    }
}

namespace AxXtremeReportControl
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using XtremeReportControl;

    public class _DReportControlEvents_ColumnClickEvent { public ReportColumn column; public _DReportControlEvents_ColumnClickEvent(ReportColumn column) { this.column = column; } }
    /// <summary>
    /// The hyperlink-click, mouse-move and row double-click event objects carry no fields in this
    /// stub. The Codejock events hand over the clicked row, the item or hyperlink index, and the
    /// mouse data.
    /// </summary>
    public class _DReportControlEvents_HyperlinkClickEvent { }
    public class _DReportControlEvents_ItemCheckEvent { public ReportRow row; public ReportRecordItem item; public _DReportControlEvents_ItemCheckEvent(ReportRow row, ReportRecordItem item) { this.row = row; this.item = item; } }
    public class _DReportControlEvents_KeyDownEvent { public int keyCode, shift; public _DReportControlEvents_KeyDownEvent(int keyCode, int shift) { this.keyCode = keyCode; this.shift = shift; } }
    public class _DReportControlEvents_MouseMoveEvent { }
    /// <summary>
    /// Only the button number reaches handlers here. The Codejock MouseUp event also passes the
    /// shift state and the x and y position.
    /// </summary>
    public class _DReportControlEvents_MouseUpEvent { public int button; public _DReportControlEvents_MouseUpEvent(int button) { this.button = button; } }
    public class _DReportControlEvents_RowDblClickEvent { }
    public delegate void _DReportControlEvents_ColumnClickEventHandler(object sender, _DReportControlEvents_ColumnClickEvent e);
    public delegate void _DReportControlEvents_HyperlinkClickEventHandler(object sender, _DReportControlEvents_HyperlinkClickEvent e);
    public delegate void _DReportControlEvents_ItemCheckEventHandler(object sender, _DReportControlEvents_ItemCheckEvent e);
    public delegate void _DReportControlEvents_KeyDownEventHandler(object sender, _DReportControlEvents_KeyDownEvent e);
    public delegate void _DReportControlEvents_MouseMoveEventHandler(object sender, _DReportControlEvents_MouseMoveEvent e);
    public delegate void _DReportControlEvents_MouseUpEventHandler(object sender, _DReportControlEvents_MouseUpEvent e);
    public delegate void _DReportControlEvents_RowDblClickEventHandler(object sender, _DReportControlEvents_RowDblClickEvent e);

    // The field chooser lists the report's hidden columns; a double-click shows the column again.
    public class AxReportFieldChooser : XtremeCore.AxStandIn, FieldChooser
    {
        readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        AxReportControl report;
        public AxReportFieldChooser()
        {
            Controls.Add(list);
            list.DoubleClick += (s, e) => { if (list.SelectedItem is Entry x) x.Column.Visible = true; };
        }
        public object GetOcx() => this;
        internal void Attach(AxReportControl r) { report = r; Fill(); }
        internal void Fill()
        {
            list.Items.Clear();
            if (report != null) foreach (var c in report.Columns.List.Where(c => !c.Visible)) list.Items.Add(new Entry { Column = c });
        }
        class Entry { public ReportColumn Column; public override string ToString() => Column.Caption; }
    }

    public class AxReportControl : XtremeCore.AxStandIn
    {
        // Marks selection changes that come from the user's mouse or keys; the grid's own changes are undone.
        class Grid : DataGridView
        {
            int user;
            public bool User => user > 0;
            public event Action UserDone;
            void Run(Action a) { user++; try { a(); } finally { if (--user == 0) UserDone?.Invoke(); } }
            protected override void OnMouseDown(MouseEventArgs e) => Run(() => base.OnMouseDown(e));
            protected override void OnKeyDown(KeyEventArgs e) => Run(() => base.OnKeyDown(e));
            protected override bool ProcessDataGridViewKey(KeyEventArgs e) { bool r = false; Run(() => r = base.ProcessDataGridViewKey(e)); return r; }
        }

        readonly Grid grid = new Grid
        {
            Dock = DockStyle.Fill, VirtualMode = true, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            AllowUserToResizeRows = false, RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            MultiSelect = false, BackgroundColor = SystemColors.Window, StandardTab = true
        };
        readonly Label groupBox = new Label { Dock = DockStyle.Top, Height = 22, Visible = false, TextAlign = ContentAlignment.MiddleLeft, BackColor = SystemColors.ControlDark };
        readonly Label footer = new Label { Dock = DockStyle.Bottom, Height = 20, Visible = false, TextAlign = ContentAlignment.MiddleLeft };
        bool syncing, userChanged, showFooter, showGroups;
        Font bold, underline;
        FieldChooser chooser;
        int freeze;
        string filter = "";

        public AxReportControl()
        {
            Columns = new ReportColumns(this);
            Records = new ReportRecords(this, null);
            SelectedRows = new ReportSelectedRows(this);
            Controls.Add(grid);
            Controls.Add(groupBox);
            Controls.Add(footer);
            grid.CellValueNeeded += (s, e) => e.Value = CellText(e.RowIndex, e.ColumnIndex);
            grid.CellToolTipTextNeeded += (s, e) => e.ToolTipText = Item(e.RowIndex, e.ColumnIndex)?.Tooltip ?? "";
            grid.CellPainting += PaintCell;
            grid.RowPostPaint += (s, e) =>
            {
                var r = Rows.List[e.RowIndex];
                if (r.GroupRow) TextRenderer.DrawText(e.Graphics, r.GroupText, bold ?? (bold = new Font(Font, FontStyle.Bold)), Rectangle.Inflate(e.RowBounds, -4 - 16 * r.Depth, 0), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            };
            grid.Paint += (s, e) =>
            {
                if (Rows.Count == 0) TextRenderer.DrawText(e.Graphics, PaintManager.NoItemsText, Font, new Rectangle(0, grid.ColumnHeadersVisible ? grid.ColumnHeadersHeight : 0, grid.Width, 30), SystemColors.GrayText);
            };
            grid.SelectionChanged += (s, e) =>
            {
                if (syncing || Disposing || grid.Disposing) return;
                if (!grid.User) PushSelection();
                else userChanged = true;
            };
            grid.UserDone += () =>
            {
                if (!userChanged || Disposing) return;
                userChanged = false;
                foreach (var r in Rows.List) r.Sel = r.Index < grid.RowCount && grid.Rows[r.Index].Selected;
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            };
            grid.CellMouseDown += (s, e) =>
            {
                if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && !Rows[e.RowIndex].Selected) { Rows[e.RowIndex].Selected = true; userChanged = true; }
            };
            grid.CellMouseClick += CellClick;
            grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) RowDblClick?.Invoke(this, new _DReportControlEvents_RowDblClickEvent()); };
            grid.KeyDown += (s, e) => KeyDownEvent?.Invoke(this, new _DReportControlEvents_KeyDownEvent((int)e.KeyCode, (e.Shift ? 1 : 0) | (e.Control ? 2 : 0) | (e.Alt ? 4 : 0)));
            grid.PreviewKeyDown += (s, e) => OnPreviewKeyDown(e);
            grid.MouseMove += (s, e) => MouseMoveEvent?.Invoke(this, new _DReportControlEvents_MouseMoveEvent());
            grid.MouseUp += (s, e) =>
            {
                var hit = grid.HitTest(e.X, e.Y);
                if (hit.Type == DataGridViewHitTestType.ColumnHeader)
                {
                    var c = Columns.List[hit.ColumnIndex];
                    ColumnClick?.Invoke(this, new _DReportControlEvents_ColumnClickEvent(c));
                    if (e.Button == MouseButtons.Left)
                    {
                        if (SortOrder.List.Count == 1 && SortOrder.List[0] == c) c.SortAscending = !c.SortAscending;
                        else { SortOrder.List.Clear(); SortOrder.List.Add(c); c.SortAscending = true; }
                        int selected = Rows.List.FindIndex(r => r.Sel);
                        Populate();
                        // The selected record kept its selection on another row: the screen follows it.
                        if (Rows.List.FindIndex(r => r.Sel) != selected) SelectionChanged?.Invoke(this, EventArgs.Empty);
                    }
                }
                MouseUpEvent?.Invoke(this, new _DReportControlEvents_MouseUpEvent(e.Button == MouseButtons.Left ? 1 : e.Button == MouseButtons.Right ? 2 : e.Button == MouseButtons.Middle ? 4 : 0));
            };
        }

        public event _DReportControlEvents_ColumnClickEventHandler ColumnClick;
        public event _DReportControlEvents_HyperlinkClickEventHandler HyperlinkClick;
        public event _DReportControlEvents_ItemCheckEventHandler ItemCheck;
        public event _DReportControlEvents_KeyDownEventHandler KeyDownEvent;
        public event _DReportControlEvents_MouseMoveEventHandler MouseMoveEvent;
        public event _DReportControlEvents_MouseUpEventHandler MouseUpEvent;
        public event _DReportControlEvents_RowDblClickEventHandler RowDblClick;
        public event EventHandler SelectionChanged;

        public ReportColumns Columns { get; }
        public ReportRecords Records { get; }
        public ReportRows Rows { get; } = new ReportRows();
        public ReportSelectedRows SelectedRows { get; }
        public ReportColumnOrder GroupsOrder { get; } = new ReportColumnOrder();
        public ReportColumnOrder SortOrder { get; } = new ReportColumnOrder();
        public ReportPaintManager PaintManager { get; } = new ReportPaintManager();
        public XtremeReportControl.ImageManagerIcons Icons { get; set; } = new ImageManagerIconsClass();
        /// <summary>
        /// PreviewMode is only stored. No row ever shows preview text beneath it, as rows do in the
        /// Codejock control with this mode on.
        /// </summary>
        public bool PreviewMode { get; set; }
        public bool MultipleSelection { get => grid.MultiSelect; set => grid.MultiSelect = value; }
        public bool ShowHeader { get => grid.ColumnHeadersVisible; set => grid.ColumnHeadersVisible = value; }
        public bool ShowFooter { get => showFooter; set => footer.Visible = showFooter = value; }
        public bool ShowGroupBox { get => showGroups; set { groupBox.Visible = showGroups = value; SyncColumns(); } }
        public bool AutoColumnSizing { get => grid.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill; set => grid.AutoSizeColumnsMode = value ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None; }
        public int FreezeColumnsCount { get => freeze; set { freeze = value; SyncColumns(); } }
        public string FilterText { get => filter; set => filter = value ?? ""; }
        public FieldChooser FieldChooser { get => chooser; set { chooser = value; (value as AxReportFieldChooser)?.Attach(this); } }

        // Mirrors the column definitions (caption, width, visibility, alignment, frozen, footer) onto the grid.
        internal void SyncColumns()
        {
            if (grid.Columns.Count != Columns.List.Count)
            {
                syncing = true;
                try
                {
                    grid.RowCount = 0;
                    grid.Columns.Clear();
                    foreach (var c in Columns.List) grid.Columns.Add(new DataGridViewTextBoxColumn { SortMode = DataGridViewColumnSortMode.NotSortable });
                }
                finally { syncing = false; }
            }
            int shown = 0;
            for (int i = 0; i < Columns.List.Count; i++)
            {
                var c = Columns.List[i];
                var g = grid.Columns[i];
                g.HeaderText = c.Caption;
                g.Width = Math.Max(c.Width, 5);
                g.Resizable = c.Resizable ? DataGridViewTriState.True : DataGridViewTriState.False;
                g.Visible = c.Visible;
                var a = c.Alignment;
                g.DefaultCellStyle.Alignment = (a & XTPColumnAlignment.xtpColumnTextRight) != 0 ? DataGridViewContentAlignment.MiddleRight
                    : (a & XTPColumnAlignment.xtpColumnTextCenter) != 0 ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
                g.DefaultCellStyle.WrapMode = (a & XTPColumnAlignment.xtpColumnWordBreak) != 0 ? DataGridViewTriState.True : DataGridViewTriState.False;
                if (c.Visible) shown++;
                g.Frozen = c.Visible && shown <= freeze;
            }
            footer.Text = string.Join("    ", Columns.List.Where(c => c.Visible && c.FooterText.Length > 0).Select(c => c.FooterText));
            groupBox.Text = string.Join("  >  ", GroupsOrder.List.Select(c => c.Caption));
            (chooser as AxReportFieldChooser)?.Fill();
        }

        // Rebuilds the rows from the records: filter, group, sort, expanded child records.
        public void Populate()
        {
            var keep = new HashSet<ReportRecord>(Rows.List.Where(r => r.Sel && r.Record != null).Select(r => r.Record));
            var rows = new List<ReportRow>();
            var groups = GroupsOrder.List;
            var last = new string[groups.Count];
            foreach (var rec in Sorted(Records.List.Where(Matches), groups.Concat(SortOrder.List)))
            {
                for (int g = 0, changed = 0; g < groups.Count; g++)
                {
                    var key = ReportRecord.Text(rec, groups[g].ItemIndex);
                    if (changed == 0 && key == last[g]) continue;
                    changed = 1;
                    last[g] = key;
                    rows.Add(new ReportRow { Depth = g, GroupText = groups[g].Caption + ": " + key });
                }
                AddTree(rows, rec, groups.Count);
            }
            for (int i = 0; i < rows.Count; i++) { rows[i].Index = i; rows[i].Owner = this; rows[i].Sel = rows[i].Record != null && keep.Contains(rows[i].Record); }
            Rows.List = rows;
            SyncColumns();
            syncing = true;
            try { grid.RowCount = 0; if (grid.Columns.Count > 0) grid.RowCount = rows.Count; } finally { syncing = false; }
            PushSelection();
            Redraw();
        }

        void AddTree(List<ReportRow> rows, ReportRecord rec, int depth)
        {
            rows.Add(new ReportRow { Record = rec, Depth = depth });
            if (rec.Expanded) foreach (var c in Sorted(rec.Childs.List.Where(r => r.Visible), SortOrder.List)) AddTree(rows, c, depth + 1);
        }

        bool Matches(ReportRecord r) => r.Visible && (filter.Length == 0 || Columns.List.Any(c => c.Visible && ReportRecord.Text(r, c.ItemIndex).IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0));

        static IEnumerable<ReportRecord> Sorted(IEnumerable<ReportRecord> recs, IEnumerable<ReportColumn> order)
        {
            var list = recs.ToList();
            var cols = order.ToList();
            var stable = list.Select((r, i) => new { r, i }).ToList();
            stable.Sort((a, b) =>
            {
                foreach (var c in cols)
                {
                    int d = Compare(Value(a.r, c.ItemIndex), Value(b.r, c.ItemIndex));
                    if (d != 0) return c.SortAscending ? d : -d;
                }
                return a.i.CompareTo(b.i);
            });
            return stable.Select(x => x.r);
        }

        static object Value(ReportRecord r, int i) => i < r.Items.List.Count ? r.Items.List[i].Value : null;

        static int Compare(object a, object b)
        {
            if (a != null && b != null && a.GetType() == b.GetType() && a is IComparable x) return x.CompareTo(b);
            return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCultureIgnoreCase);
        }

        public void Redraw()
        {
            bool h = PaintManager.HorizontalGridStyle != XTPReportGridStyle.xtpGridNoLines, v = PaintManager.VerticalGridStyle != XTPReportGridStyle.xtpGridNoLines;
            grid.CellBorderStyle = h && v ? DataGridViewCellBorderStyle.Single : h ? DataGridViewCellBorderStyle.SingleHorizontal : v ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None;
            grid.Invalidate();
        }

        // Layout string: column item index, width, visible and sort direction; then sort, group and view flags.
        public string SaveSettings()
        {
            return "RC1|" + string.Join(";", Columns.List.Select(c => $"{c.ItemIndex},{c.Width},{(c.Visible ? 1 : 0)},{(c.SortAscending ? 1 : 0)}"))
                + "|" + string.Join(";", SortOrder.List.Select(c => c.ItemIndex)) + "|" + string.Join(";", GroupsOrder.List.Select(c => c.ItemIndex))
                + $"|{(ShowGroupBox ? 1 : 0)},{(ShowHeader ? 1 : 0)},{(AutoColumnSizing ? 1 : 0)},{freeze}";
        }

        public void LoadSettings(string settings)
        {
            var p = (settings ?? "").Split('|');
            if (p.Length != 5 || p[0] != "RC1") return;
            ReportColumn Find(string idx) => Columns.List.FirstOrDefault(c => c.ItemIndex.ToString() == idx);
            foreach (var f in p[1].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split(',')))
            {
                var c = Find(f[0]);
                if (c == null) continue;
                c.Width = int.Parse(f[1]);
                c.visible = f[2] == "1";
                c.SortAscending = f[3] == "1";
            }
            SortOrder.List.Clear();
            SortOrder.List.AddRange(p[2].Split(';').Select(Find).Where(c => c != null));
            GroupsOrder.List.Clear();
            GroupsOrder.List.AddRange(p[3].Split(';').Select(Find).Where(c => c != null));
            var v = p[4].Split(',');
            ShowGroupBox = v[0] == "1";
            ShowHeader = v[1] == "1";
            AutoColumnSizing = v[2] == "1";
            freeze = int.Parse(v[3]);
            Populate();
        }

        internal void Select(ReportRow row, bool on)
        {
            if (row == null || (on && !MultipleSelection)) foreach (var r in Rows.List) r.Sel = false;
            if (row != null) row.Sel = on;
            PushSelection();
        }

        void PushSelection()
        {
            syncing = true;
            try
            {
                if (grid.RowCount != Rows.Count) return;
                var first = Rows.List.FirstOrDefault(r => r.Sel);
                var col = grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
                if (first != null && col != null && grid.IsHandleCreated) grid.CurrentCell = grid[col.Index, first.Index];
                grid.ClearSelection();
                foreach (var r in Rows.List) if (r.Sel) grid.Rows[r.Index].Selected = true;
            }
            finally { syncing = false; }
        }

        internal void ShowRow(int index)
        {
            if (grid.IsHandleCreated && index < grid.RowCount && !grid.Rows[index].Displayed) grid.FirstDisplayedScrollingRowIndex = index;
        }

        int TreeDepth(ReportRow r) => r.Depth - GroupsOrder.List.Count;

        ReportRecordItem Item(int row, int col)
        {
            if (row < 0 || row >= Rows.Count || col < 0 || col >= Columns.List.Count) return null;
            var rec = Rows.List[row].Record;
            int i = Columns.List[col].ItemIndex;
            return rec != null && i < rec.Items.List.Count ? rec.Items.List[i] : null;
        }

        string CellText(int row, int col)
        {
            var it = Item(row, col);
            string text = it == null ? "" : Convert.ToString(it.Value);
            var r = Rows.List[row];
            if (r.Record == null || !Columns.List[col].TreeColumn) return text;
            return new string(' ', 4 * TreeDepth(r)) + (r.Record.Childs.Count == 0 ? "" : r.Record.Expanded ? "[-] " : "[+] ") + text;
        }

        // Group rows are drawn whole by RowPostPaint; check boxes, icons and hyperlinks are drawn here.
        void PaintCell(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= Rows.Count) return;
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            bool group = Rows.List[e.RowIndex].GroupRow;
            var it = Item(e.RowIndex, e.ColumnIndex);
            var icon = it == null ? null : ImageManagerIconsClass.Find(Icons, it.Icon);
            if (!group && (it == null || !(it.HasCheckbox || icon != null || it.Hyperlinks.Links.Count > 0))) return;
            using (var br = new SolidBrush(selected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor)) e.Graphics.FillRectangle(br, e.CellBounds);
            e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
            e.Handled = true;
            if (group) return;
            var b = e.CellBounds;
            int x = b.X + 2;
            if (it.HasCheckbox)
            {
                System.Windows.Forms.VisualStyles.CheckBoxState st = it.Checked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
                CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(x, b.Y + (b.Height - 13) / 2), st);
                x += 16;
            }
            if (icon != null) { e.Graphics.DrawIcon(icon, new Rectangle(x, b.Y + (b.Height - 16) / 2, 16, 16)); x += 18; }
            bool link = it.Hyperlinks.Links.Count > 0;
            var font = link ? underline ?? (underline = new Font(e.CellStyle.Font, FontStyle.Underline)) : e.CellStyle.Font;
            var color = selected ? e.CellStyle.SelectionForeColor : link ? Color.Blue : e.CellStyle.ForeColor;
            TextRenderer.DrawText(e.Graphics, Convert.ToString(e.FormattedValue), font, new Rectangle(x, b.Y, b.Right - x, b.Height), color, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }

        void CellClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.RowIndex < 0 || e.RowIndex >= Rows.Count) return;
            var row = Rows.List[e.RowIndex];
            var col = e.ColumnIndex >= 0 ? Columns.List[e.ColumnIndex] : null;
            if (row.Record != null && col != null && col.TreeColumn && row.Record.Childs.Count > 0 && e.X < 8 * (4 * TreeDepth(row) + 4))
            {
                row.Record.Expanded = !row.Record.Expanded;
                Populate();
                return;
            }
            var it = Item(e.RowIndex, e.ColumnIndex);
            if (it == null) return;
            if (it.HasCheckbox && e.X < 20 && it.Editable) Check(row, it);
            else if (it.Hyperlinks.Links.Count > 0) HyperlinkClick?.Invoke(this, new _DReportControlEvents_HyperlinkClickEvent());
        }

        void Check(ReportRow row, ReportRecordItem it)
        {
            it.Checked = !it.Checked;
            grid.InvalidateRow(row.Index);
            ItemCheck?.Invoke(this, new _DReportControlEvents_ItemCheckEvent(row, it));
        }
    }
}
