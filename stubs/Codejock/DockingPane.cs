// Stand-in for the Codejock DockingPane ActiveX control (AxDockingPane and the XtremeDockingPane types): panes are
// WinForms panels docked in the control the manager is placed on, grouped as tabs, with a caption, a close button
// and a menu button (a right-click on a caption or tab opens the popup menu too); a pane asks for its window when it is
// first displayed; the layout is kept as a string.
namespace XtremeDockingPane
{
    using System;
    using System.Windows.Forms;
    using AxXtremeDockingPane;

    /// <summary>
    /// Docks panes as WinForms panels in the manager's parent control. Each CreatePane starts a new
    /// PaneGroup, and AttachTo moves a pane into another pane's group, disposing a group it leaves
    /// empty. Title, option, close, hide and show changes call RecalcLayout. RecalcLayout syncs
    /// each group's caption, tabs and visible body, adds the groups and their splitters to the
    /// parent, sets their dock side and size, and reorders the parent's children before resuming
    /// layout. A 1 ms timer then runs AttachDisplayed after the current work. It raises
    /// AttachPaneEvent the first time a pane is displayed with no handle set, and setting Handle
    /// moves the control found for it into that pane's body. Layout strings are parsed entry by
    /// entry, and entries for ids not created yet wait in pending until CreatePane applies them.
    /// </summary>
    public enum DockingContextStickerStyle { xtpPaneStickerStyleVS2005, xtpDockingContextStickerStyleSmall, xtpDockingContextStickerStyleNew, xtpContextStickerStyleVisioStudio }
    public enum DockingDirection { xtpPaneDockLeft = 0, xtpPaneDockRight = 1, dpRight = 1, DockTopOf = 2, xtpPaneDockBottom = 3, DockBottomOf = 3 }
    public enum DockingPaneAction { PaneActionClosing = 0, xtpPaneActionActivated, xtpPaneActionDragging }
    public enum DockingPaneKeyboardNavigate { xtpPaneNavigateAll, xtpPaneKeyboardUseCtrlTab, xtpPaneNavigateCycleGroup, DockingPaneKeyboardNavigateCircularGroup = xtpPaneNavigateCycleGroup }
    public enum DockingPaneSplitterStyle { xtpPaneSplitterGradient, xtpPaneSplitterManual, xtpPaneSplitterOffice2003, xtpPaneSplitterOffice2007, xtpPaneSplitterGripDotted, xtpPaneSplitterStrong3D }
    [Flags]
    public enum PaneOptions
    {
        xtpPaneNoCloseable = 1, PaneNoCloseable = 1, xtpPaneNoHide = 2, PaneNoHideable = 2, xtpPaneNoFloatable = 4, PaneNoFloatable = 4,
        xtpPaneNoCaption = 8, xtpPaneHasMenuButton = 16, PaneHasMenuButton = 16, PaneNoDockable = 32, dpOptionNoPin = 64
    }
    public enum VisualTheme
    {
        xtpPaneThemeOffice2000, xtpPaneThemeOfficeXP, xtpPaneThemeOfficeXPPlus, xtpPaneThemeExplorer, xtpPaneThemeGrippered, xtpPaneThemeGripperedDotNET,
        xtpPaneThemeOffice2003, xtpThemeOffice2003 = xtpPaneThemeOffice2003, xtpPaneThemeWhidbey, xtpPaneThemeOffice2007,
        xtpThemeOffice2007 = xtpPaneThemeOffice2007, ThemeOffice2007 = xtpPaneThemeOffice2007, xtpPaneThemeOffice2010, xtpPaneThemeDefaultSlide,
        xtpPaneThemeOffice2010Slide, xtpPaneThemeOffice2013
    }
    public enum XTPTabAppearanceStyle
    {
        xtpTabAppearancePropertyPage2003, xtpTabAppearancePropertyPage2007, xtpTabAppearanceDefault, xtpTabAppearanceFlat, xtpTabAppearancePropertyPage2010,
        xtpTabAppearancePropertyPage2013, xtpTabAppearanceExcel, xtpTabAppearanceCODE, xtpTabAppearanceWinNativeWinXP, xtpTabAppearanceVisioDocument,
        xtpTabAppearanceExcel2007, xtpTabAppearanceVisio2013
    }
    public enum XTPTabClientFrame { xtpTabFrameBorder, xtpTabFrameNone }
    public enum XTPTabPosition { xtpTabPositionBottom, xtpTabPositionRight }

    public interface IDockingPaneGlobalSettings { string License { get; set; } }

    public class ResourceImages
    {
        string file, section;
        public void LoadFromFile(string file, string section) { this.file = file; this.section = section; }
    }

    public class DockingPaneGlobalSettings : IDockingPaneGlobalSettings
    {
        public string License { get; set; }
        public ResourceImages ResourceImages { get; } = new ResourceImages();
    }
    public class DockingPaneGlobalSettingsClass : DockingPaneGlobalSettings { }

    public class DockingPaneLayout { internal string State = string.Empty; }

    public class DockingPaneOptions
    {
        readonly AxDockingPane owner;
        bool hideClient;
        internal DockingPaneOptions(AxDockingPane owner) { this.owner = owner; }
        public bool AlphaDockingContext { get; set; }
        public string FloatingFrameCaption { get; set; }
        public bool HideGroupOnButtonClick { get; set; }
        public bool LunaColors { get; set; }
        public bool ShowCaptionMaximizeButton { get; set; }
        public bool ShowContentsWhileDragging { get; set; }
        public bool ShowDockingContextStickers { get; set; }
        public DockingContextStickerStyle StickerStyle { get; set; }
        public bool ThemedFloatingFrames { get; set; }
        public bool UseSplitterTracker { get; set; }
        // True: the last docked group fills the area the panes would leave free.
        public bool HideClient { get { return hideClient; } set { hideClient = value; owner.RecalcLayout(); } }
    }

    public class DockingPanePaintManager
    {
        public int CaptionMargin { get; set; }
        public bool ShowCaption { get; set; }
        public int SplitterSize { get; set; }
        public DockingPaneSplitterStyle SplitterStyle { get; set; }
    }

    public class TabControlPaintManager
    {
        public XTPTabAppearanceStyle Appearance { get; set; }
        public bool BoldSelected { get; set; }
        public XTPTabClientFrame ClientFrame { get; set; }
        public bool OneNoteColors { get; set; }
        public XTPTabPosition Position { get; set; }
    }

    public class Pane
    {
        internal readonly AxDockingPane Owner;
        internal readonly Panel Body = new Panel { Dock = DockStyle.Fill, Visible = false };
        internal XtremeCore.PaneGroup Group;
        internal bool closed, hidden, wasShown;
        string title = string.Empty;
        PaneOptions options;
        int handle;

        internal Control Content;

        internal Pane(AxDockingPane owner, int id) { Owner = owner; Id = id; Body.VisibleChanged += (s, e) => owner.CheckDisplayed(); }

        public int Id { get; }
        /// <summary>
        /// Always false: this stub never floats a pane. In Codejock's control, panes can be dragged
        /// out into floating frames unless xtpPaneNoFloatable is set.
        /// </summary>
        public bool Floating { get { return false; } }
        public string Title { get { return title; } set { title = value ?? string.Empty; Owner.RecalcLayout(); } }
        public PaneOptions Options { get { return options; } set { options = value; Owner.RecalcLayout(); } }
        public bool Closed { get { return closed; } set { if (value) Close(); else Show(false); } }
        internal bool Shown { get { return !closed && !hidden; } }

        // A window handle: that control becomes the pane's content (the previous content is hidden).
        public int Handle
        {
            get { return handle; }
            set
            {
                handle = value;
                Control c = Control.FromHandle(new IntPtr(value));
                if (c == null) return;
                Content = c;
                foreach (Control other in Body.Controls) if (other != c) other.Visible = false;
                c.Parent = Body;
                c.Dock = DockStyle.Fill;
                c.Visible = true;
            }
        }

        public void AttachTo(Pane target) { Owner.Attach(this, target.Group); }
        public void Close() { closed = true; Owner.RecalcLayout(); }
        public void Hide() { hidden = true; Owner.RecalcLayout(); }
        public void Select() { Show(true); }

        internal void Show(bool activate)
        {
            closed = hidden = false;
            if (activate || Group.Active == null || !Group.Active.Shown) Group.Active = this;
            Owner.RecalcLayout();
        }
    }
}

namespace XtremeCore
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using XtremeDockingPane;

    // One docked group of panes: caption, the active pane's content, and a tab strip when more than one pane is shown.
    internal class PaneGroup : Panel
    {
        internal readonly List<Pane> Panes = new List<Pane>();
        internal readonly Panel Content = new Panel { Dock = DockStyle.Fill };
        internal readonly Splitter Splitter = new Splitter();
        internal DockStyle Side;
        internal int Extent;
        internal Pane Active;
        internal bool On, SplitterOn;
        readonly Panel caption = new Panel { Dock = DockStyle.Top, Height = 20, BackColor = SystemColors.ActiveCaption };
        readonly Label title = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, ForeColor = SystemColors.ActiveCaptionText };
        readonly Label close = new Label { Text = "x", Dock = DockStyle.Right, Width = 18, TextAlign = ContentAlignment.MiddleCenter, ForeColor = SystemColors.ActiveCaptionText };
        readonly Label menu = new Label { Text = "v", Dock = DockStyle.Right, Width = 18, TextAlign = ContentAlignment.MiddleCenter, ForeColor = SystemColors.ActiveCaptionText };
        readonly ToolStrip tabs = new ToolStrip { Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden };
        readonly AxXtremeDockingPane.AxDockingPane owner;

        internal PaneGroup(AxXtremeDockingPane.AxDockingPane owner, DockStyle side, int extent)
        {
            this.owner = owner;
            Side = side;
            Extent = extent;
            caption.Controls.Add(title);
            caption.Controls.Add(menu);
            caption.Controls.Add(close);
            Controls.Add(Content);
            Controls.Add(tabs);
            Controls.Add(caption);
            close.Click += (s, e) => owner.UserClose(Active);
            menu.Click += (s, e) => owner.RaisePopupMenu(Active);
            caption.MouseUp += (s, e) => RightClick(e, Active);
            title.MouseUp += (s, e) => RightClick(e, Active);
            SizeChanged += (s, e) =>
            {
                if (owner.LayingOut || Dock == DockStyle.Fill) return;
                Extent = Side == DockStyle.Left || Side == DockStyle.Right ? Width : Height;
                owner.RaiseResize();
            };
        }

        internal void Sync()
        {
            var shown = Panes.FindAll(p => p.Shown);
            On = shown.Count > 0;
            if (Active == null || !Active.Shown || Active.Group != this) Active = On ? shown[0] : null;
            foreach (Pane p in Panes) p.Body.Visible = p == Active;
            while (tabs.Items.Count > 0) tabs.Items[0].Dispose();
            if (shown.Count > 1)
                foreach (Pane p in shown)
                {
                    Pane pane = p;
                    var tab = new ToolStripButton(p.Title, null, (s, e) => owner.UserActivate(pane)) { Checked = p == Active };
                    tab.MouseUp += (s, e) => RightClick(e, pane);
                    tabs.Items.Add(tab);
                }
            tabs.Visible = shown.Count > 1;
            PaneOptions o = Active == null ? 0 : Active.Options;
            caption.Visible = (o & PaneOptions.xtpPaneNoCaption) == 0;
            title.Text = Active == null ? string.Empty : Active.Title;
            close.Visible = (o & PaneOptions.xtpPaneNoCloseable) == 0;
            menu.Visible = (o & PaneOptions.xtpPaneHasMenuButton) != 0;
        }

        // A right-click on the caption or on a tab opens that pane's popup menu.
        void RightClick(MouseEventArgs e, Pane pane) { if (e.Button == MouseButtons.Right) owner.RaisePopupMenu(pane); }
    }
}

namespace AxXtremeDockingPane
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using XtremeCore;
    using XtremeDockingPane;

    public delegate void _DDockingPaneEvents_ActionEventHandler(object sender, _DDockingPaneEvents_ActionEvent e);
    public delegate void _DDockingPaneEvents_AttachPaneEventHandler(object sender, _DDockingPaneEvents_AttachPaneEvent e);
    public delegate void _DDockingPaneEvents_PanePopupMenuEventHandler(object sender, _DDockingPaneEvents_PanePopupMenuEvent e);

    public class _DDockingPaneEvents_ActionEvent
    {
        public DockingPaneAction action; public Pane pane; public bool cancel;
        public _DDockingPaneEvents_ActionEvent(DockingPaneAction action, Pane pane, bool cancel) { this.action = action; this.pane = pane; this.cancel = cancel; }
    }
    public class _DDockingPaneEvents_AttachPaneEvent { public Pane item; public _DDockingPaneEvents_AttachPaneEvent(Pane item) { this.item = item; } }
    public class _DDockingPaneEvents_PanePopupMenuEvent { public Pane pane; public _DDockingPaneEvents_PanePopupMenuEvent(Pane pane) { this.pane = pane; } }

    // Not shown itself: its panes are docked in its parent, as groups inside any bars already docked there.
    public class AxDockingPane : AxStandIn
    {
        readonly List<Pane> panes = new List<Pane>();
        readonly List<PaneGroup> groups = new List<PaneGroup>();
        readonly Dictionary<int, string[]> pending = new Dictionary<int, string[]>();
        Control host;
        object commandBars;
        DockingPaneKeyboardNavigate navigate;
        internal bool LayingOut;
        readonly Timer displayCheck = new Timer { Interval = 1 };

        public event _DDockingPaneEvents_ActionEventHandler Action;
        public event _DDockingPaneEvents_AttachPaneEventHandler AttachPaneEvent;
        public event _DDockingPaneEvents_PanePopupMenuEventHandler PanePopupMenu;
        public event EventHandler ResizeEvent;

        public AxDockingPane()
        {
            Visible = false;
            Options = new DockingPaneOptions(this);
            displayCheck.Tick += (s, e) => { displayCheck.Stop(); AttachDisplayed(); };
        }

        public DockingPaneOptions Options { get; }
        public DockingPanePaintManager PaintManager { get; } = new DockingPanePaintManager();
        public TabControlPaintManager PanelPaintManager { get; } = new TabControlPaintManager();
        public TabControlPaintManager TabPaintManager { get; } = new TabControlPaintManager();
        public VisualTheme VisualTheme { get; set; }

        public void EnableKeyboardNavigate(DockingPaneKeyboardNavigate navigate) { this.navigate = navigate; }
        public void SetCommandBars(object commandBars) { this.commandBars = commandBars; }

        public Pane CreatePane(int id, int width, int height, DockingDirection direction, object neighbour = null)
        {
            DockStyle side = direction == DockingDirection.xtpPaneDockLeft ? DockStyle.Left : direction == DockingDirection.xtpPaneDockRight ? DockStyle.Right
                : direction == DockingDirection.DockTopOf ? DockStyle.Top : DockStyle.Bottom;
            var group = new PaneGroup(this, side, side == DockStyle.Left || side == DockStyle.Right ? width : height);
            groups.Add(group);
            var pane = new Pane(this, id);
            panes.Add(pane);
            Join(pane, group);
            string[] state;
            if (pending.TryGetValue(id, out state)) { pending.Remove(id); Apply(pane, state); }
            RecalcLayout();
            return pane;
        }

        public Pane FindPane(int id) { return panes.Find(p => p.Id == id); }
        public void ShowPane(int id) { FindPane(id)?.Select(); }

        // One entry per pane: id, side, extent, closed, id of the first pane of its group.
        public string SaveStateToString()
        {
            var sb = new StringBuilder();
            foreach (PaneGroup g in groups)
                foreach (Pane p in g.Panes)
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4};", p.Id, (int)g.Side, g.Extent, p.closed ? 1 : 0, g.Panes[0].Id);
            return sb.ToString();
        }

        // Panes not created yet take their entry when they are created.
        public void LoadStateFromString(string state)
        {
            foreach (string entry in (state ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = entry.Split(',');
                int id;
                if (f.Length < 5 || !int.TryParse(f[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out id)) continue;
                Pane p = FindPane(id);
                if (p == null) pending[id] = f; else Apply(p, f);
            }
            RecalcLayout();
        }

        public DockingPaneLayout CreateLayout() { return new DockingPaneLayout(); }
        public void GetLayout(DockingPaneLayout layout) { layout.State = SaveStateToString(); }
        public void SetLayout(DockingPaneLayout layout) { LoadStateFromString(layout.State); }

        // The part of the parent that the docked panes and bars leave free.
        public void GetClientRect(out int left, out int top, out int right, out int bottom)
        {
            // From the docked sizes, not their positions, which are stale while the parent is being resized.
            Rectangle r = host == null ? Rectangle.Empty : host.ClientRectangle;
            if (host != null)
                foreach (Control c in host.Controls)
                {
                    if (c == this || !IsOn(c)) continue;
                    switch (c.Dock)
                    {
                        case DockStyle.Top: r = Rectangle.FromLTRB(r.Left, r.Top + c.Height, r.Right, r.Bottom); break;
                        case DockStyle.Bottom: r = Rectangle.FromLTRB(r.Left, r.Top, r.Right, r.Bottom - c.Height); break;
                        case DockStyle.Left: r = Rectangle.FromLTRB(r.Left + c.Width, r.Top, r.Right, r.Bottom); break;
                        case DockStyle.Right: r = Rectangle.FromLTRB(r.Left, r.Top, r.Right - c.Width, r.Bottom); break;
                        case DockStyle.Fill: r = new Rectangle(r.Location, Size.Empty); break;
                    }
                }
            left = r.Left; top = r.Top; right = Math.Max(r.Left, r.Right); bottom = Math.Max(r.Top, r.Bottom);
        }

        public void RecalcLayout()
        {
            foreach (PaneGroup g in groups) g.Sync();
            if (host != null)
            {
                LayingOut = true;
                host.SuspendLayout();
                PaneGroup fill = Options.HideClient ? groups.LastOrDefault(g => g.On) : null;
                foreach (PaneGroup g in groups)
                {
                    if (g.Parent != host) { host.Controls.Add(g.Splitter); host.Controls.Add(g); }
                    g.Dock = g == fill ? DockStyle.Fill : g.Side;
                    if (g != fill) { if (g.Side == DockStyle.Left || g.Side == DockStyle.Right) g.Width = g.Extent; else g.Height = g.Extent; }
                    g.Splitter.Dock = g.Side;
                    if (PaintManager.SplitterSize > 0) g.Splitter.Size = new Size(PaintManager.SplitterSize, PaintManager.SplitterSize);
                    g.Visible = g.On;
                    g.Splitter.Visible = g.SplitterOn = g.On && g != fill;
                }
                // Dock order: the parent's own fill controls last, then the groups (newest innermost), then everything else.
                var all = host.Controls.Cast<Control>().ToList();
                var mine = new List<Control>();
                for (int i = groups.Count - 1; i >= 0; i--) { mine.Add(groups[i].Splitter); mine.Add(groups[i]); }
                var order = all.Where(c => c.Dock == DockStyle.Fill && !mine.Contains(c)).Concat(mine).Concat(all.Where(c => c.Dock != DockStyle.Fill && !mine.Contains(c))).ToList();
                for (int i = 0; i < order.Count; i++) host.Controls.SetChildIndex(order[i], i);
                host.ResumeLayout(true);
                LayingOut = false;
            }
            CheckDisplayed();
            RaiseResize();
        }

        // Checked once the caller's work is done and the panes are on the screen.
        internal void CheckDisplayed() { displayCheck.Start(); }

        // A pane is displayed when it is the shown tab of its group and its window is visible: the first time, it is asked
        // for its window (AttachPaneEvent); afterwards its window is shown again, as the program may have hidden it.
        void AttachDisplayed()
        {
            foreach (Pane p in panes.ToList())
            {
                bool displayed = p.Shown && p.Body.Visible;
                bool ask = displayed && !p.wasShown && p.Handle == 0;
                p.wasShown = displayed;
                if (ask) AttachPaneEvent?.Invoke(this, new _DDockingPaneEvents_AttachPaneEvent(p));
                else if (displayed && p.Content != null) p.Content.Visible = true;
            }
        }

        public void RedrawPanes() { foreach (PaneGroup g in groups) g.Invalidate(true); }

        internal void Attach(Pane pane, PaneGroup target)
        {
            if (pane.Group == target) return;
            PaneGroup old = pane.Group;
            Join(pane, target);
            if (old.Panes.Count == 0)
            {
                groups.Remove(old);
                old.Splitter.Dispose();
                old.Dispose();
            }
            RecalcLayout();
        }

        internal void UserClose(Pane pane)
        {
            if (pane == null) return;
            var e = new _DDockingPaneEvents_ActionEvent(DockingPaneAction.PaneActionClosing, pane, false);
            Action?.Invoke(this, e);
            if (!e.cancel) pane.Close();
        }

        internal void UserActivate(Pane pane)
        {
            pane.Select();
            Action?.Invoke(this, new _DDockingPaneEvents_ActionEvent(DockingPaneAction.xtpPaneActionActivated, pane, false));
        }

        internal void RaisePopupMenu(Pane pane) { if (pane != null) PanePopupMenu?.Invoke(this, new _DDockingPaneEvents_PanePopupMenuEvent(pane)); }

        internal void RaiseResize() { if (!LayingOut) ResizeEvent?.Invoke(this, EventArgs.Empty); }

        void Join(Pane pane, PaneGroup group)
        {
            if (pane.Group != null) pane.Group.Panes.Remove(pane);
            pane.Group = group;
            group.Panes.Add(pane);
            pane.Body.Parent = group.Content;
        }

        void Apply(Pane pane, string[] f)
        {
            int side, extent, leaderId;
            int.TryParse(f[1], out side);
            int.TryParse(f[2], out extent);
            int.TryParse(f[4], out leaderId);
            Pane leader = FindPane(leaderId);
            if (leader != null && leader != pane) Attach(pane, leader.Group);
            if (side >= 1 && side <= 4) pane.Group.Side = (DockStyle)side;
            if (extent > 0) pane.Group.Extent = extent;
            pane.closed = f[3] == "1";
        }

        bool IsOn(Control c)
        {
            foreach (PaneGroup g in groups)
            {
                if (c == g) return g.On;
                if (c == g.Splitter) return g.SplitterOn;
            }
            return c.Visible || !host.Visible;
        }

        void HostResized(object sender, EventArgs e) { RaiseResize(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) displayCheck.Dispose();
            base.Dispose(disposing);
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (host != null) host.Resize -= HostResized;
            host = Parent;
            if (host != null) host.Resize += HostResized;
            RecalcLayout();
        }
    }
}
