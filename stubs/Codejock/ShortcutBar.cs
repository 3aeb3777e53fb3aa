// Stand-in for the Codejock ShortcutBar ActiveX controls (AxShortcutBar, AxShortcutCaption and the XtremeShortcutBar
// types): a column of item buttons under the selected item's window, and a caption strip.
namespace XtremeShortcutBar
{
    using System.Windows.Forms;

    public enum XTPShortcutBarPaintTheme { xtpShortcutThemeDefault, xtpShortcutThemeOffice, xtpShortcutThemeOfficePlus, xtpShortcutThemeOffice2003, xtpShortcutThemeResource }

    public interface ImageManagerIcons { }
    public interface IShortcutBarGlobalSettings { string License { get; set; } }

    public class ResourceImages
    {
        string file, section;
        /// <summary>
        /// Only keeps both values and loads nothing, whereas Codejock loads the resource theme's
        /// images from them.
        /// </summary>
        public void LoadFromFile(string file, string section) { this.file = file; this.section = section; }
    }

    public class ShortcutBarGlobalSettings : IShortcutBarGlobalSettings
    {
        public string License { get; set; }
        public ResourceImages ResourceImages { get; } = new ResourceImages();
    }

    public class ShortcutBarItem
    {
        internal Control Window;
        internal Button Button;
        public int Id { get; internal set; }
        public string Caption { get; internal set; }
        public int hWnd { get; internal set; }
        public int IconId { get; set; }
    }
}

namespace AxXtremeShortcutBar
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using XtremeShortcutBar;

    public delegate void _DShortcutBarEvents_SelectedChangedEventHandler(object sender, _DShortcutBarEvents_SelectedChangedEvent e);
    public class _DShortcutBarEvents_SelectedChangedEvent { public ShortcutBarItem item; public _DShortcutBarEvents_SelectedChangedEvent(ShortcutBarItem item) { this.item = item; } }

    public class AxShortcutBar : XtremeCore.AxStandIn
    {
        const int ButtonHeight = 28;
        readonly List<ShortcutBarItem> items = new List<ShortcutBarItem>();
        readonly Panel client = new Panel { Dock = DockStyle.Fill };
        readonly Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 0 };
        ShortcutBarItem selected;

        public event _DShortcutBarEvents_SelectedChangedEventHandler SelectedChanged;

        public AxShortcutBar()
        {
            Controls.Add(client);
            Controls.Add(buttons);
        }

        /// <summary>
        /// All three are only kept: every item gets a full button and no icons or theme are drawn,
        /// whereas Codejock uses them for the expanded rows, item images and look.
        /// </summary>
        public int ExpandedLinesCount { get; set; }
        public ImageManagerIcons Icons { get; set; }
        public XTPShortcutBarPaintTheme VisualTheme { get; set; }
        public int ItemCount { get { return items.Count; } }
        public ShortcutBarItem this[int index] { get { return items[index]; } }

        // The item's window (a control's handle) is shown above the buttons while the item is selected.
        public ShortcutBarItem AddItem(int id, string caption, int hWnd)
        {
            // Control.FromHandle finds only WinForms controls, so another window's handle gets a
            // button but no window shown above it, unlike Codejock, which can show any window.
            var item = new ShortcutBarItem { Id = id, Caption = caption, hWnd = hWnd, Window = Control.FromHandle(new IntPtr(hWnd)) };
            if (item.Window != null)
            {
                item.Window.Parent = client;
                item.Window.Dock = DockStyle.Fill;
                item.Window.Visible = false;
            }
            item.Button = new Button { Text = caption, Dock = DockStyle.Top, Height = ButtonHeight, FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft };
            item.Button.Click += (s, e) => Selected = item;
            buttons.Controls.Add(item.Button);
            buttons.Controls.SetChildIndex(item.Button, 0);
            items.Add(item);
            buttons.Height = items.Count * ButtonHeight;
            return item;
        }

        public ShortcutBarItem FindItem(int id) { return items.Find(i => i.Id == id); }

        public ShortcutBarItem Selected
        {
            get { return selected; }
            set
            {
                if (value == selected) return;
                selected = value;
                foreach (ShortcutBarItem i in items)
                {
                    if (i.Window != null) i.Window.Visible = i == value;
                    i.Button.Font = new Font(Font, i == value ? FontStyle.Bold : FontStyle.Regular);
                }
                SelectedChanged?.Invoke(this, new _DShortcutBarEvents_SelectedChangedEvent(value));
            }
        }
    }

    public class AxShortcutCaption : XtremeCore.AxStandIn
    {
        readonly Label label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, BackColor = SystemColors.ControlDark, ForeColor = SystemColors.ControlLightLight };

        public AxShortcutCaption()
        {
            label.Font = new Font(Font, FontStyle.Bold);
            Controls.Add(label);
        }

        public string Caption { get { return label.Text; } set { label.Text = value; } }
        public XTPShortcutBarPaintTheme VisualTheme { get; set; }
    }
}
