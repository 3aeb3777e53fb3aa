// Stand-in for the Codejock CommandBars ActiveX controls (AxCommandBars, AxImageManager and the XtremeCommandBars
// types): menus, toolbars, popups, combo boxes and a status bar built from WinForms ToolStrips.
namespace XtremeCommandBars
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using AxXtremeCommandBars;

    public enum XTPBarPosition { xtpBarTop, xtpBarPopup }
    public enum XTPButtonStyle { xtpButtonIconAndCaption, xtpButtonCaptionAndDescription }
    public enum XTPControlType { xtpControlButton, xtpControlPopup, xtpControlComboBox }
    [Flags] public enum XTPStatusPaneStyle { SBPS_NOBORDERS = 1, SBPS_STRETCH = 2, xtpStatusMarkup = 4 }
    public enum XTPTextAlignment { xtpAlignRight }
    public enum XTPToolBarFlags { xtpFlagStretched }
    public enum XTPTrackPopupFlags { xtpTrackLeftAlign = 0, xtpTrackPopupRightButton = 2, TPM_RIGHTBUTTON = 2, xtpTrackPopupRight = 8 }
    public enum XTPVisualTheme { xtpThemeOffice2000, xtpThemeOfficeXP, xtpThemeOffice2003, xtpThemeNativeWinXP, xtpThemeWhidbey, xtpThemeOffice2007, xtpThemeRibbon, xtpThemeVisualStudio2008 }
    public enum TaskDialogIcon { xtpTaskDialogIconWarning = 1, xtpTaskDialogIconInformation, Invalid, Unprotected1, Unprotected3 }

    public interface ICommandBarControl { int Id { get; } }
    public interface ICommandBarsGlobalSettings { string License { get; set; } }

    public class ResourceImages
    {
        string file, section;
        /// <summary>
        /// Only the file and section are recorded and no images are loaded, whereas the Codejock
        /// method loads the resource images from that file.
        /// </summary>
        public void LoadFromFile(string file, string section) { this.file = file; this.section = section; }
    }

    public class CommandBarsGlobalSettings : ICommandBarsGlobalSettings
    {
        public string License { get; set; }
        public ResourceImages ResourceImages { get; } = new ResourceImages();
    }
    public class CommandBarsGlobalSettingsClass : CommandBarsGlobalSettings { }

    // The icons an image manager keeps, by id (the report control's icon store); a bar control shows the icon of its id.
    public class ImageManagerIcons : XtremeReportControl.ImageManagerIconsClass, XtremeShortcutBar.ImageManagerIcons { }

    public class CommandBarsOptions
    {
        readonly AxCommandBars owner;
        internal CommandBarsOptions(AxCommandBars owner) { this.owner = owner; }
        /// <summary>
        /// Both options are only stored and nothing in this stub reads them, so they change no menu
        /// or toolbar here as they would in Codejock.
        /// </summary>
        public bool ShowContextMenuAccelerators { get; set; }
        public bool ShowExpandButtonAlways { get; set; }
        /// <summary>
        /// The large flag is ignored and the one size goes to every bar, whereas Codejock keeps
        /// separate sizes for large and small icons.
        /// </summary>
        public void SetIconSize(bool large, int cx, int cy) { owner.SetIconSize(new Size(cx, cy)); }
    }

    // Accelerators (flags 4 Shift, 8 Ctrl, 16 Alt; virtual key; command id) that raise Execute while focus is in the bars' parent.
    public class KeyBindings : IMessageFilter
    {
        readonly AxCommandBars owner;
        readonly List<int[]> keys = new List<int[]>();
        internal KeyBindings(AxCommandBars owner) { this.owner = owner; owner.Disposed += (s, e) => Application.RemoveMessageFilter(this); }

        public void Add(int flags, int key, int cmd)
        {
            if (keys.Count == 0) Application.AddMessageFilter(this);
            keys.Add(new[] { flags & 28, key, cmd });
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            if ((m.Msg != 0x100 && m.Msg != 0x104) || owner.Parent == null || !owner.Parent.ContainsFocus) return false;
            Keys mod = Control.ModifierKeys;
            int flags = ((mod & Keys.Shift) != 0 ? 4 : 0) | ((mod & Keys.Control) != 0 ? 8 : 0) | ((mod & Keys.Alt) != 0 ? 16 : 0);
            foreach (int[] k in keys)
                if (k[0] == flags && k[1] == ((int)m.WParam.ToInt64() & 0xFFFF))
                {
                    owner.RaiseExecute(owner.FindControl(k[2]) ?? new CommandBarButton { Id = k[2] });
                    return true;
                }
            return false;
        }
    }

    public class CommandBar
    {
        internal readonly AxCommandBars Owner;
        internal readonly ToolStrip Strip;
        internal bool visible = true;

        internal CommandBar(AxCommandBars owner, ToolStrip strip)
        {
            Owner = owner;
            Strip = strip;
            Controls = new CommandBarControls(this);
            strip.ImageScalingSize = owner.IconSize;
            if (strip is ToolStripDropDown dd) dd.Opening += (s, e) => owner.RaiseUpdate(Controls.List);
        }

        public CommandBarControls Controls { get; }
        /// <summary>
        /// Closeable, DefaultButtonStyle and ShowExpandButton are only stored; no strip reads them,
        /// so captions, close buttons and expand buttons look the same whatever they are set to.
        /// </summary>
        public bool Closeable { get; set; }
        public XTPButtonStyle DefaultButtonStyle { get; set; }
        public bool ShowExpandButton { get; set; }
        public bool ShowGripper { get { return Strip.GripStyle == ToolStripGripStyle.Visible; } set { Strip.GripStyle = value ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden; } }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                Strip.Visible = value;
                Owner.PerformLayout();
                if (value) Owner.RaiseUpdate(Controls.List);
            }
        }

        public void EnableDocking(XTPToolBarFlags flags) { Strip.Stretch = flags == XTPToolBarFlags.xtpFlagStretched; }

        /// <summary>
        /// The flags are ignored and the popup always opens with its corner at x, y, unlike
        /// Codejock, where the track flags choose the alignment and which mouse button selects.
        /// </summary>
        public void ShowPopup(XTPTrackPopupFlags flags, int x, int y) { ((ToolStripDropDown)Strip).Show(new Point(x, y)); }
    }

    public class MenuBar : CommandBar
    {
        internal MenuBar(AxCommandBars owner) : base(owner, new MenuStrip()) { }

        public CommandBarControl FindControl(XTPControlType type, int id, bool visible, bool recursive)
        {
            return Find(Controls.List, c => c.Type == type && c.Id == id && (!visible || c.Item.Available), recursive);
        }

        internal static CommandBarControl Find(List<CommandBarControl> list, Predicate<CommandBarControl> match, bool recursive)
        {
            foreach (CommandBarControl c in list)
            {
                if (match(c)) return c;
                CommandBarControl sub = recursive && c.CommandBar != null ? Find(c.CommandBar.Controls.List, match, true) : null;
                if (sub != null) return sub;
            }
            return null;
        }
    }

    public class CommandBarControls
    {
        readonly CommandBar bar;
        internal readonly List<CommandBarControl> List = new List<CommandBarControl>();
        internal CommandBarControls(CommandBar bar) { this.bar = bar; }

        /// <summary>
        /// The temporary argument is ignored here; the control stays on the bar like any other.
        /// </summary>
        public CommandBarControl Add(XTPControlType type, int id, string caption, int before, bool temporary)
        {
            bool menu = bar.Strip is MenuStrip || bar.Strip is ToolStripDropDown;
            CommandBarControl c;
            if (type == XTPControlType.xtpControlPopup)
            {
                ToolStripDropDownItem dd = menu ? (ToolStripDropDownItem)new ToolStripMenuItem(caption) : new ToolStripDropDownButton(caption);
                c = new CommandBarPopup { Item = dd, CommandBar = new CommandBar(bar.Owner, dd.DropDown) };
            }
            else if (type == XTPControlType.xtpControlComboBox)
            {
                var combo = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, ToolTipText = caption };
                var cb = new CommandBarComboBox { Item = combo };
                combo.SelectedIndexChanged += (s, e) => { if (!cb.quiet) bar.Owner.RaiseExecute(cb); };
                c = cb;
            }
            else
            {
                c = new CommandBarButton { Item = menu ? new ToolStripMenuItem(caption) : (ToolStripItem)new ToolStripButton(caption) };
                c.Item.Click += (s, e) => bar.Owner.RaiseExecute(c);
            }
            c.Type = type;
            c.Id = id;
            c.Bar = bar;
            Icon icon = XtremeReportControl.ImageManagerIconsClass.Find(bar.Owner.Icons, id);
            if (icon != null) c.Item.Image = icon.ToBitmap();
            if (before > 0 && before <= bar.Strip.Items.Count) bar.Strip.Items.Insert(before - 1, c.Item); else bar.Strip.Items.Add(c.Item);
            List.Add(c);
            return c;
        }
    }

    public class CommandBarControl : ICommandBarControl
    {
        internal ToolStripItem Item;
        internal CommandBar Bar;
        internal XTPControlType Type;
        ToolStripSeparator separator;
        bool enabled = true, isChecked;

        public int Id { get; internal set; }
        public CommandBar CommandBar { get; internal set; }
        /// <summary>
        /// Only stored; this stub shows the description nowhere, not even in the status bar.
        /// </summary>
        public string DescriptionText { get; set; }
        public string TooltipText { get { return Item.ToolTipText; } set { Item.ToolTipText = value; } }
        public bool Enabled { get { return enabled; } set { Item.Enabled = enabled = value; } }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                if (Item is ToolStripMenuItem mi) mi.Checked = value;
                else if (Item is ToolStripButton b) b.Checked = value;
            }
        }

        public bool Visible
        {
            get { return Item.Available; }
            // Mono keeps a hosted control (the combo box) shown when its item is made unavailable.
            set { Item.Available = value; if (Item is ToolStripControlHost h) h.Control.Visible = value; if (separator != null) separator.Available = value; }
        }

        public bool BeginGroup
        {
            get { return separator != null; }
            set
            {
                if (value == (separator != null)) return;
                if (value) Bar.Strip.Items.Insert(Bar.Strip.Items.IndexOf(Item), separator = new ToolStripSeparator());
                else { separator.Dispose(); separator = null; }
            }
        }
    }

    public class CommandBarButton : CommandBarControl { }
    public class CommandBarPopup : CommandBarControl { }

    public class CommandBarComboBox : CommandBarControl
    {
        internal bool quiet;
        ToolStripComboBox Combo { get { return (ToolStripComboBox)Item; } }

        // Indexes are 1-based; 0 means none.
        public void AddItem(string text, int index)
        {
            if (index >= 1 && index <= Combo.Items.Count) Combo.Items.Insert(index - 1, text); else Combo.Items.Add(text);
        }
        public void Clear() { Quietly(() => Combo.Items.Clear()); }
        public int FindItem(string text) { return Combo.Items.IndexOf(text) + 1; }
        public int DropDownWidth { get { return Combo.DropDownWidth; } set { Combo.DropDownWidth = value; } }
        public int ListIndex { get { return Combo.SelectedIndex + 1; } set { Quietly(() => Combo.SelectedIndex = value >= 1 && value <= Combo.Items.Count ? value - 1 : -1); } }
        public string Text { get { return Combo.Text; } set { Quietly(() => Combo.Text = value); } }
        public int Width { get { return Combo.Width; } set { Combo.AutoSize = false; Combo.Width = value; } }

        void Quietly(Action a) { quiet = true; try { a(); } finally { quiet = false; } }
    }

    public class StatusBar
    {
        internal readonly StatusStrip Strip = new StatusStrip { Visible = false };
        readonly AxCommandBars owner;
        readonly Dictionary<int, StatusBarPane> panes = new Dictionary<int, StatusBarPane>();
        internal bool visible;
        string idleText;
        internal StatusBar(AxCommandBars owner) { this.owner = owner; }

        /// <summary>
        /// Only stored; pane text is always shown as plain text, and the Style setter reads only
        /// the stretch and no-borders flags, so xtpStatusMarkup has no effect either.
        /// </summary>
        public bool EnableMarkup { get; set; }
        public bool Visible { get { return visible; } set { Strip.Visible = visible = value; owner.RaiseBorders(); } }

        // The idle text shows in pane 0, as in the control this replaces.
        public string IdleText
        {
            get { return idleText; }
            set { idleText = value; StatusBarPane p = FindPane(0); if (p != null) p.Text = value; }
        }

        public StatusBarPane AddPane(int id)
        {
            var p = new StatusBarPane();
            panes[id] = p;
            Strip.Items.Add(p.Item);
            return p;
        }

        public StatusBarPane FindPane(int id) { StatusBarPane p; return panes.TryGetValue(id, out p) ? p : null; }
        public void SetPaneStyle(int id, XTPStatusPaneStyle style) { FindPane(id).Style = style; }
        public void SetPaneText(int id, string text) { FindPane(id).Text = text; }
    }

    public class StatusBarPane
    {
        internal ToolStripItem Item;
        readonly ToolStripStatusLabel label = new ToolStripStatusLabel { BorderSides = ToolStripStatusLabelBorderSides.All, BorderStyle = Border3DStyle.SunkenOuter };
        XTPStatusPaneStyle style;
        int handle, width;
        internal StatusBarPane() { Item = label; }

        public XTPTextAlignment Alignment { set { label.TextAlign = value == XTPTextAlignment.xtpAlignRight ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft; } }
        public bool BeginGroup { get; set; }
        public string Text { get { return label.Text; } set { label.Text = value; } }
        public bool Visible { get { return Item.Available; } set { Item.Available = value; if (Item is ToolStripControlHost h) h.Control.Visible = value; } }

        public XTPStatusPaneStyle Style
        {
            get { return style; }
            set
            {
                style = value;
                label.Spring = (value & XTPStatusPaneStyle.SBPS_STRETCH) != 0;
                label.BorderSides = (value & XTPStatusPaneStyle.SBPS_NOBORDERS) != 0 ? ToolStripStatusLabelBorderSides.None : ToolStripStatusLabelBorderSides.All;
            }
        }

        public int Width
        {
            get { return Item.Width; }
            set { width = value; Item.AutoSize = false; Item.Width = value; }
        }

        // A window handle: that control is shown in the pane in place of the text.
        public int Handle
        {
            get { return handle; }
            set
            {
                handle = value;
                Control c = Control.FromHandle(new IntPtr(value));
                if (c == null) return;
                ToolStrip strip = Item.Owner;
                var host = new ToolStripControlHost(c) { AutoSize = width == 0, Available = Item.Available };
                if (width > 0) host.Width = width;
                if (strip != null) { strip.Items.Insert(strip.Items.IndexOf(Item), host); strip.Items.Remove(Item); }
                Item = host;
            }
        }
    }
}

namespace AxXtremeCommandBars
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using XtremeCommandBars;

    public delegate void _DCommandBarsEvents_ExecuteEventHandler(object sender, _DCommandBarsEvents_ExecuteEvent e);
    public delegate void _DCommandBarsEvents_UpdateEventHandler(object sender, _DCommandBarsEvents_UpdateEvent e);
    public delegate void _DCommandBarsEvents_GetClientBordersWidthEventHandler(object sender, _DCommandBarsEvents_GetClientBordersWidthEvent e);

    public class _DCommandBarsEvents_ExecuteEvent { public CommandBarControl control; public _DCommandBarsEvents_ExecuteEvent(CommandBarControl control) { this.control = control; } }
    public class _DCommandBarsEvents_UpdateEvent { public CommandBarControl control; public _DCommandBarsEvents_UpdateEvent(CommandBarControl control) { this.control = control; } }
    public class _DCommandBarsEvents_GetClientBordersWidthEvent { }

    // The bars stack at the top of the parent (menu bar first, then toolbars in the order added); the status bar
    // docks at the bottom of the parent.
    public class AxCommandBars : XtremeCore.AxStandIn
    {
        readonly List<CommandBar> bars = new List<CommandBar>();
        XtremeCommandBars.StatusBar statusBar;
        KeyBindings keyBindings;
        Control parent;
        bool updating;
        int lastIdleUpdate;
        internal Size IconSize = new Size(16, 16);

        public event _DCommandBarsEvents_ExecuteEventHandler Execute;
        public event _DCommandBarsEvents_UpdateEventHandler UpdateEvent;
        public event _DCommandBarsEvents_GetClientBordersWidthEventHandler GetClientBordersWidth;

        public AxCommandBars()
        {
            Dock = DockStyle.Top;
            Options = new CommandBarsOptions(this);
            ActiveMenuBar = new MenuBar(this);
            AddTop(ActiveMenuBar);
            Application.Idle += OnIdle;
        }

        public MenuBar ActiveMenuBar { get; }
        public CommandBarsOptions Options { get; }
        /// <summary>
        /// Only stored; the bars keep the plain WinForms look whichever theme is chosen, unlike
        /// Codejock, where the theme changes how they are drawn.
        /// </summary>
        public XTPVisualTheme VisualTheme { get; set; }
        public ImageManagerIcons Icons { get; set; }
        public KeyBindings KeyBindings { get { return keyBindings ?? (keyBindings = new KeyBindings(this)); } }

        public XtremeCommandBars.StatusBar StatusBar
        {
            get
            {
                if (statusBar == null) { statusBar = new XtremeCommandBars.StatusBar(this); PlaceStatusBar(); }
                return statusBar;
            }
        }

        public CommandBar Add(string name, XTPBarPosition position)
        {
            if (position == XTPBarPosition.xtpBarPopup) return new CommandBar(this, new ContextMenuStrip());
            var bar = new CommandBar(this, new ToolStrip { Text = name });
            AddTop(bar);
            return bar;
        }

        /// <summary>
        /// Returns the control itself, since this stub has no COM object behind it, unlike an
        /// ActiveX wrapper, whose dispatch is the underlying COM object.
        /// </summary>
        public object GetDispatch() { return this; }

        // As the callers use it: the parent's client area above the status bar, from the bars' own top edge, so
        // top + Height is the first row the bars leave free.
        public void GetClientRect(out int left, out int top, out int right, out int bottom)
        {
            Rectangle r = Parent == null ? ClientRectangle : Parent.DisplayRectangle;
            left = r.Left;
            top = Parent == null ? 0 : Top;
            right = r.Right;
            bottom = r.Bottom - (statusBar != null && statusBar.visible ? statusBar.Strip.Height : 0);
        }

        public void RecalcLayout()
        {
            PerformLayout();
            RaiseTopUpdate();
            RaiseBorders();
        }

        internal void RaiseExecute(CommandBarControl control) { Execute?.Invoke(this, new _DCommandBarsEvents_ExecuteEvent(control)); }

        internal void RaiseUpdate(IEnumerable<CommandBarControl> controls)
        {
            if (updating || UpdateEvent == null) return;
            updating = true;
            try { foreach (CommandBarControl c in new List<CommandBarControl>(controls)) UpdateEvent(this, new _DCommandBarsEvents_UpdateEvent(c)); }
            finally { updating = false; }
        }

        internal void RaiseBorders()
        {
            if (IsHandleCreated) GetClientBordersWidth?.Invoke(this, new _DCommandBarsEvents_GetClientBordersWidthEvent());
        }

        internal CommandBarControl FindControl(int id)
        {
            foreach (CommandBar bar in bars)
            {
                CommandBarControl c = MenuBar.Find(bar.Controls.List, x => x.Id == id && x.Type != XTPControlType.xtpControlPopup, true);
                if (c != null) return c;
            }
            return null;
        }

        internal void SetIconSize(Size size)
        {
            IconSize = size;
            foreach (CommandBar bar in bars) bar.Strip.ImageScalingSize = size;
        }

        void AddTop(CommandBar bar)
        {
            bars.Add(bar);
            Controls.Add(bar.Strip);
            Controls.SetChildIndex(bar.Strip, 0);
        }

        void RaiseTopUpdate()
        {
            var list = new List<CommandBarControl>();
            foreach (CommandBar bar in bars) if (bar.visible) list.AddRange(bar.Controls.List);
            RaiseUpdate(list);
        }

        void PlaceStatusBar()
        {
            if (statusBar != null && Parent != null && statusBar.Strip.Parent != Parent) Parent.Controls.Add(statusBar.Strip);
        }

        void ParentResized(object sender, EventArgs e) { RaiseBorders(); }

        // The toolbars' state follows the client's UpdateEvent while the application is idle (at most 4 times a second).
        void OnIdle(object sender, EventArgs e)
        {
            if (!IsHandleCreated || !Visible || unchecked(Environment.TickCount - lastIdleUpdate) < 250) return;
            lastIdleUpdate = Environment.TickCount;
            RaiseTopUpdate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Application.Idle -= OnIdle;
            base.Dispose(disposing);
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (parent != null) parent.Resize -= ParentResized;
            parent = Parent;
            if (parent != null) parent.Resize += ParentResized;
            PlaceStatusBar();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int h = 0;
            foreach (CommandBar bar in bars) if (bar.visible) h += bar.Strip.Height;
            if (Height != h) Height = h;
        }

        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); RaiseBorders(); }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            RaiseTopUpdate();
            RaiseBorders();
        }
    }

    public class AxImageManager : XtremeCore.AxStandIn
    {
        public AxImageManager() { Visible = false; }
        public ImageManagerIcons Icons { get; } = new ImageManagerIcons();
    }
}
