/*
 * Wraps the Codejock ActiveX command bar, property grid, report control, docking pane and shortcut
 * bar APIs in static helpers that either build UI items or choose visual themes. The builders
 * create each item through its parent's own collection and pass captions and descriptions through
 * Helper.Translate. They then set the display flags and return the new object so callers can keep
 * configuring it. The style methods each read one integer setting from CurrentUser and map it to a
 * library enum, keeping a fallback theme for any value they do not list. Every method records its
 * start time and catches failures; it writes the message through LogClass only when
 * LogClass.LogRequired is set, then rethrows. The nested Licenses class returns fixed three-line
 * license texts, one per control family.
 */
using System;
using System.Linq;
using System.Text;

namespace BELMEVEL.Analytics.Classes
{
    /// <summary>
    /// Static so the AddButton and AddColumn overloads can be used as extension methods on a
    /// command bar controls collection and on a report control; the remaining builders take their
    /// parent as an ordinary first argument.
    /// </summary>
    public static class Codejock
    {
        /// <summary>
        /// Passed as the class label to every LogClass.WriteMethodException call, including those
        /// from the nested Licenses class, which put the nested path into methodName instead.
        /// </summary>
        private static string ClassName = "BELMEVEL.Analytics.Codejock";

        /// <summary>
        /// Shortest overload: no group start and an empty description, forwarded to the
        /// six-argument form. It does no logging of its own, so a failure is logged once by the
        /// full overload and then simply passes back out through here.
        /// </summary>
        public static XtremeCommandBars.CommandBarControl AddButton(this XtremeCommandBars.CommandBarControls Controls,
            XtremeCommandBars.XTPControlType ControlType, int Id, string Caption)
        {
            try
            {
                return AddButton(Controls, ControlType, Id, Caption, false, string.Empty);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same as the shortest form but lets the caller start a new group; the description stays
        /// empty. Logging is again left to the full overload.
        /// </summary>
        public static XtremeCommandBars.CommandBarControl AddButton(this XtremeCommandBars.CommandBarControls Controls,
            XtremeCommandBars.XTPControlType ControlType, int Id, string Caption, bool BeginGroup)
        {
            try
            {
                return AddButton(Controls, ControlType, Id, Caption, BeginGroup, string.Empty);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Creates the control through Controls.Add with the translated caption, then sets
        /// grouping, tooltip and status description on the returned control before handing it back.
        /// The caption goes through Translate with a second argument of true, while the description
        /// uses the one-argument form, so the two strings are not necessarily translated the same
        /// way.
        /// </summary>
        public static XtremeCommandBars.CommandBarControl AddButton(this XtremeCommandBars.CommandBarControls Controls,
            XtremeCommandBars.XTPControlType ControlType, int Id, string Caption, bool BeginGroup, string DescriptionText)
        {
            // Captured at entry and used only on the failure path, where it is handed to the
            // logger together with the message; a successful call never reads it.
            DateTime startTime = DateTime.Now;
            string methodName = "AddButton";

            try
            {
                XtremeCommandBars.CommandBarControl ctrl = Controls.Add(ControlType, Id, Helper.Translate(Caption, true), -1, false);
                // Set from the caller on every call, so both shorter overloads always leave it
                // false.
                ctrl.BeginGroup = BeginGroup;
                
                // Translated once and reused, so the tooltip and the description text of the
                // control always carry the same string.
                string descriptionText=Helper.Translate(DescriptionText);
                ctrl.TooltipText = descriptionText;
                ctrl.DescriptionText = descriptionText;
                return ctrl;
            }
            catch (Exception ex)
            {
                // Logging is optional, but the exception is rethrown either way, so callers see
                // the failure even when nothing is written.
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                }
                throw ex;
            }
        }

        /// <summary>
        /// Adds a top-level category with a translated caption and returns it for children to be
        /// attached. Not an extension method, so it is called as Codejock.AddCategory(grid, ...).
        /// Expand defaults to true, which opens the category when it is created.
        /// </summary>
        public static XtremePropertyGrid.PropertyGridItem AddCategory(AxXtremePropertyGrid.AxPropertyGrid Parent, string Caption, bool Expand = true)
        {
            DateTime startTime = DateTime.Now;
            string methodName = "AddCategory";

            try
            {
                XtremePropertyGrid.PropertyGridItem cat = Parent.AddCategory(Helper.Translate(Caption));
                // Categories get a bold caption here, while AddChildItem leaves child captions
                // normal unless Bold is passed, which keeps the two levels visually apart.
                cat.CaptionMetrics.Font.Bold = true;
                cat.Expanded = Expand;
                return cat;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                }
                throw ex;
            }
        }

        /// <summary>
        /// Short form whose defaults give a resizable, ungrouped, hidden, non-tree, best-fitted
        /// column. It always passes true for Removeable. It calls the full overload inside its own
        /// try, so when logging is on, a failure there is written twice, once by each overload and
        /// both under the name "AddColumn".
        /// </summary>
        public static void AddColumn(this AxXtremeReportControl.AxReportControl repControl, int Index, string Caption, int Width, bool Resize = true, bool Group = false, bool Visible = false, bool TreeColumn = false, bool BestFit = true)
        {
            DateTime startTime = DateTime.Now;
            string methodName = "AddColumn";

            try
            {
                AddColumn(repControl, Index, Caption, Width, Resize, Group, Visible, TreeColumn, BestFit, true);
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                }
                throw ex;
            }

        }
        /// <summary>
        /// Adds the column with its translated caption. Every later step looks the column up again
        /// through repControl.Columns[Index], so all the settings apply to whatever that indexer
        /// returns for the Index just used in Add.
        /// </summary>
        public static void AddColumn(this AxXtremeReportControl.AxReportControl repControl, int Index, string Caption, int Width, bool Resize, bool Group, bool Visible, bool TreeColumn, bool BestFit, bool Removeable)
        {

            DateTime startTime = DateTime.Now;
            string methodName = "AddColumn";

            try
            {

                repControl.Columns.Add(Index, Helper.Translate(Caption), Width, Resize);
                // Group true appends the column to GroupsOrder. Columns added one after another
                // with Group set therefore join the grouping in the order of the calls.
                if (Group)
                {
                    repControl.GroupsOrder.Add(repControl.Columns[Index]);
                }
                // BestFit runs before Visible is applied. With the default Visible of false, the
                // column is sized to its content and then hidden.
                if (BestFit)
                {
                    repControl.Columns[Index].BestFit();
                }
                // Visible, AllowRemove and TreeColumn are assigned on every call whatever their
                // values, so the caller's arguments always decide these three flags.
                repControl.Columns[Index].Visible = Visible;
                repControl.Columns[Index].AllowRemove = Removeable;
                repControl.Columns[Index].TreeColumn = TreeColumn;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                }
                throw ex;
            }
        }

        /// <summary>
        /// Creates a string child with an empty caption and value whose visible content is a single
        /// in-place button. The button is added with ButtonId and shows the translated caption as a
        /// hyperlink. The finished item is returned so the caller can attach it further or read its
        /// Id.
        /// </summary>
        public static XtremePropertyGrid.PropertyGridItem AddChildButtonItem(XtremePropertyGrid.PropertyGridItem Parent, string Caption, int Id, int ButtonId)
        {
            DateTime startTime = DateTime.Now;
            string methodName = "AddChildButtonItem";

            try
            {
                // Caption and value are left empty because the button itself carries the text the
                // user sees.
                XtremePropertyGrid.PropertyGridItem child = Parent.AddChildItem(XtremePropertyGrid.PropertyItemType.PropertyItemString, string.Empty, string.Empty);
                // Zero means "keep the id the new item already has", so 0 can never be set as an
                // explicit id through this method.
                if (Id != 0)
                {
                    child.Id = Id;
                }
                child.InplaceButtons.Add(ButtonId);
                // Index 1 is taken to be the button just added, which holds only while this is the
                // item's first in-place button; a second button added earlier would receive these
                // settings instead.
                child.InplaceButtons[1].Caption = Helper.Translate(Caption);
                child.InplaceButtons[1].Alignment = 1;
                child.InplaceButtons[1].Hyperlink = true;
                // Clears the input mask by passing an empty mask, an empty literal and a null
                // prompt, after the button has been set up.
                child.SetMask(string.Empty, string.Empty, null);
                child.Flags = 0;
                return child;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                }
                throw ex;
            }
        }

        /// <summary>
        /// Adds a child of the given type with a translated caption and an initial Value, then
        /// applies the display flags. With only the required arguments the item is expanded,
        /// visible, editable and not bold. Bold is applied to the caption font in the same way
        /// AddCategory does it, but only when asked.
        /// </summary>
        public static XtremePropertyGrid.PropertyGridItem AddChildItem(XtremePropertyGrid.PropertyGridItem Parent, XtremePropertyGrid.PropertyItemType ChildType, string Caption, object Value, int Id, bool Expanded = true, bool Hidden = false, bool ReadOnly = false, bool Bold = false)
        {
            DateTime startTime = DateTime.Now;
            string methodName = "AddChildItem";

            try
            {
                XtremePropertyGrid.PropertyGridItem child = Parent.AddChildItem(ChildType, Helper.Translate(Caption), Value);
                child.CaptionMetrics.Font.Bold = Bold;
                // As in AddChildButtonItem, zero leaves the created item's id unchanged.
                if (Id != 0)
                {
                    child.Id = Id;
                }
                child.Hidden = Hidden;
                child.ReadOnly = ReadOnly;
                child.Expanded = Expanded;
                return child;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                }
                throw ex;
            }

        }
        /// <summary>
        /// Adds a top-level record to the report and appends one item per value, in argument order,
        /// so the first value becomes the record's first item. With no values the record is created
        /// with no items.
        /// </summary>
        public static XtremeReportControl.ReportRecord AddRecord(AxXtremeReportControl.AxReportControl repControl, params object[] Values)
        {
            DateTime startTime = DateTime.Now;
            string methodName = "AddRecord";

            try
            {
                // The record exists in the report before any item is added. If a null array is
                // passed explicitly, Values.Length throws after this point, and the empty record
                // stays in the report while the exception is logged and rethrown.
                XtremeReportControl.ReportRecord rec = repControl.Records.Add();

                for (int valCount = 0; valCount < Values.Length; valCount++)
                {
                    rec.AddItem(Values[valCount]);
                }

                return rec;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                }
                throw ex;
            }
        }
        /// <summary>
        /// Same as the top-level form, but the record is created in Parent.Childs, which nests it
        /// one level beneath Parent; deeper trees are built by passing the returned record back in
        /// as Parent.
        /// </summary>
        public static XtremeReportControl.ReportRecord AddRecord(XtremeReportControl.ReportRecord Parent, params object[] Values)
        {
            DateTime startTime = DateTime.Now;
            string methodName = "AddRecord";

            try
            {
                XtremeReportControl.ReportRecord rec = Parent.Childs.Add();

                for (int valCount = 0; valCount < Values.Length; valCount++)
                {
                    rec.AddItem(Values[valCount]);
                }

                return rec;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                }
                throw ex;
            }
        }
        /// <summary>
        /// Maps CurrentUser.ColumnStyle to a report column style. Values 1 to 4 pick Flat,
        /// Office2003, Office2007 and Shaded in that order. Anything else, for example 0 or 7,
        /// falls to the default branch and keeps xtpColumnExplorer.
        /// </summary>
        public static XtremeReportControl.XTPReportColumnStyle ColumnStyle()
        {
            DateTime startTime = DateTime.Now;
            string methodName = "ColumnStyle";
            try
            {
                XtremeReportControl.XTPReportColumnStyle colStyle = XtremeReportControl.XTPReportColumnStyle.xtpColumnExplorer;
                // The switch only overwrites the preset value, so an unlisted setting can never
                // produce an error here.
                switch (CurrentUser.ColumnStyle)
                {
                    case 1:
                        colStyle = XtremeReportControl.XTPReportColumnStyle.xtpColumnFlat;
                        break;
                    case 2:
                        colStyle = XtremeReportControl.XTPReportColumnStyle.xtpColumnOffice2003;
                        break;
                    case 3:
                        colStyle = XtremeReportControl.XTPReportColumnStyle.xtpColumnOffice2007;
                        break;
                    case 4:
                        colStyle = XtremeReportControl.XTPReportColumnStyle.xtpColumnShaded;
                        break;
                    default:
                        break;
                }
                return colStyle;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                }
                throw ex;
            }
        }
        /// <summary>
        /// Maps CurrentUser.ToolbarStyle to a command bar theme. Values 1 to 7 are listed, and 5
        /// selects the ribbon theme. Any other value, such as 0 or 8, keeps the native Windows XP
        /// theme set first.
        /// </summary>
        public static XtremeCommandBars.XTPVisualTheme CommandBarStyle()
        {
            DateTime startTime = DateTime.Now;
            string methodName = "CommandBarStyle";
            try
            {
                XtremeCommandBars.XTPVisualTheme barStyle = XtremeCommandBars.XTPVisualTheme.xtpThemeNativeWinXP;
                switch (CurrentUser.ToolbarStyle)
                {
                    case 1:
                        barStyle = XtremeCommandBars.XTPVisualTheme.xtpThemeOffice2000;
                        break;
                    case 2:
                        barStyle = XtremeCommandBars.XTPVisualTheme.xtpThemeOffice2003;
                        break;
                    case 3:
                        barStyle = XtremeCommandBars.XTPVisualTheme.xtpThemeOffice2007;
                        break;
                    case 4:
                        barStyle = XtremeCommandBars.XTPVisualTheme.xtpThemeOfficeXP;
                        break;
                    case 5:
                        barStyle = XtremeCommandBars.XTPVisualTheme.xtpThemeRibbon;
                        break;
                    case 6:
                        barStyle = XtremeCommandBars.XTPVisualTheme.xtpThemeVisualStudio2008;
                        break;
                    case 7:
                        barStyle = XtremeCommandBars.XTPVisualTheme.xtpThemeWhidbey;
                        break;
                    default:
                        break;
                }
                return barStyle;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                }
                throw ex;
            }
        }
        /// <summary>
        /// Maps CurrentUser.PaneStyle to a docking pane theme with twelve listed values. A stored
        /// 0, or anything above 12, keeps the Whidbey theme, while 12 gives the Office 2013 theme.
        /// </summary>
        public static XtremeDockingPane.VisualTheme PaneStyle()
        {
            DateTime startTime = DateTime.Now;
            string methodName = "PaneStyle";
            try
            {
                XtremeDockingPane.VisualTheme paneStyle = XtremeDockingPane.VisualTheme.xtpPaneThemeWhidbey;
                switch (CurrentUser.PaneStyle)
                {
                    case 1:
                        paneStyle = XtremeDockingPane.VisualTheme.xtpPaneThemeOfficeXPPlus;
                        break;
                    case 2:
                        paneStyle = XtremeDockingPane.VisualTheme.xtpPaneThemeExplorer;
                        break;
                    case 3:
                        paneStyle = XtremeDockingPane.VisualTheme.xtpPaneThemeOffice2003;
                        break;
                    case 4:
                        paneStyle = XtremeDockingPane.VisualTheme.xtpPaneThemeGrippered;
                        break;
                    case 5:
                        paneStyle = XtremeDockingPane.VisualTheme.xtpPaneThemeGripperedDotNET;
                        break;
                    case 6:
                        paneStyle = XtremeDockingPane.VisualTheme.xtpPaneThemeOffice2007;
                        break;
                    case 7:
                        paneStyle = XtremeDockingPane.VisualTheme.xtpPaneThemeOffice2010;
                        break;
                    case 8:
                        paneStyle = XtremeDockingPane.VisualTheme.xtpPaneThemeDefaultSlide;
                        break;
                    case 9:
                        paneStyle = XtremeDockingPane.VisualTheme.xtpPaneThemeOffice2000;
                        break;
                    case 10:
                        paneStyle = XtremeDockingPane.VisualTheme.xtpPaneThemeOffice2010Slide;
                        break;
                    case 11:
                        paneStyle = XtremeDockingPane.VisualTheme.xtpPaneThemeOfficeXP;
                        break;
                    case 12:
                        paneStyle = XtremeDockingPane.VisualTheme.xtpPaneThemeOffice2013;
                        break;
                    default:
                        break;
                }

                return paneStyle;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                }
                throw ex;
            }
        }
        /// <summary>
        /// Maps CurrentUser.PropertyStyle to a property grid theme. Value 1 selects
        /// xtpGridThemeDefault, but the fallback is Whidbey, so a stored 0 and a stored 1 give
        /// different grids. Values above 8 also fall back to Whidbey.
        /// </summary>
        public static XtremePropertyGrid.XTPPropertyGridVisualTheme PropertyGridStyle()
        {
            DateTime startTime = DateTime.Now;
            string methodName = "PropertyGridStyle";
            try
            {
                XtremePropertyGrid.XTPPropertyGridVisualTheme gridStyle = XtremePropertyGrid.XTPPropertyGridVisualTheme.xtpGridThemeWhidbey;
                switch (CurrentUser.PropertyStyle)
                {
                    case 1:
                        gridStyle = XtremePropertyGrid.XTPPropertyGridVisualTheme.xtpGridThemeDefault;
                        break;
                    case 2:
                        gridStyle = XtremePropertyGrid.XTPPropertyGridVisualTheme.xtpGridThemeOffice2003;
                        break;
                    case 3:
                        gridStyle = XtremePropertyGrid.XTPPropertyGridVisualTheme.xtpGridThemeOffice2007;
                        break;
                    case 4:
                        gridStyle = XtremePropertyGrid.XTPPropertyGridVisualTheme.xtpGridThemeOffice2010;
                        break;
                    case 5:
                        gridStyle = XtremePropertyGrid.XTPPropertyGridVisualTheme.xtpGridThemeOffice2013;
                        break;
                    case 6:
                        gridStyle = XtremePropertyGrid.XTPPropertyGridVisualTheme.xtpGridThemeNativeWinXP;
                        break;
                    case 7:
                        gridStyle = XtremePropertyGrid.XTPPropertyGridVisualTheme.xtpGridThemeOffice2000;
                        break;
                    case 8:
                        gridStyle = XtremePropertyGrid.XTPPropertyGridVisualTheme.xtpGridThemeDelphi;
                        break;
                    default:
                        break;
                }
                return gridStyle;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                }
                throw ex;
            }
        }
        /// <summary>
        /// Maps CurrentUser.ShortcutStyle to a shortcut bar paint theme. Values 3 and 4 both give
        /// the Office 2003 theme, and 5 gives the resource theme. Any other value, such as 0 or 6,
        /// keeps xtpShortcutThemeDefault.
        /// </summary>
        public static XtremeShortcutBar.XTPShortcutBarPaintTheme ShortcutBarStyle()
        {
            DateTime startTime = DateTime.Now;
            string methodName = "ShortcutBarStyle";
            try
            {
                XtremeShortcutBar.XTPShortcutBarPaintTheme shorcutStyle = XtremeShortcutBar.XTPShortcutBarPaintTheme.xtpShortcutThemeDefault;
                switch (CurrentUser.ShortcutStyle)
                {
                    case 1:
                        shorcutStyle = XtremeShortcutBar.XTPShortcutBarPaintTheme.xtpShortcutThemeOffice;
                        break;
                    case 2:
                        shorcutStyle = XtremeShortcutBar.XTPShortcutBarPaintTheme.xtpShortcutThemeOfficePlus;
                        break;
                    case 3:
                        shorcutStyle = XtremeShortcutBar.XTPShortcutBarPaintTheme.xtpShortcutThemeOffice2003;
                        break;
                    case 4:
                        shorcutStyle = XtremeShortcutBar.XTPShortcutBarPaintTheme.xtpShortcutThemeOffice2003;
                        break;
                    case 5:
                        shorcutStyle = XtremeShortcutBar.XTPShortcutBarPaintTheme.xtpShortcutThemeResource;
                        break;
                    default:
                        break;
                }
                return shorcutStyle;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                }
                throw ex;
            }
        }
        /// <summary>
        /// Maps CurrentUser.SplitterStyle to the docking pane splitter style, with values 1 to 5
        /// listed. A stored 0 or 6 keeps the gradient splitter that is set first.
        /// </summary>
        public static XtremeDockingPane.DockingPaneSplitterStyle SplitterStyle()
        {
            DateTime startTime = DateTime.Now;
            string methodName = "SplitterStyle";
            try
            {
                XtremeDockingPane.DockingPaneSplitterStyle splitStyle = XtremeDockingPane.DockingPaneSplitterStyle.xtpPaneSplitterGradient;
                switch (CurrentUser.SplitterStyle)
                {
                    case 1:
                        splitStyle = XtremeDockingPane.DockingPaneSplitterStyle.xtpPaneSplitterManual;
                        break;
                    case 2:
                        splitStyle = XtremeDockingPane.DockingPaneSplitterStyle.xtpPaneSplitterOffice2003;
                        break;
                    case 3:
                        splitStyle = XtremeDockingPane.DockingPaneSplitterStyle.xtpPaneSplitterOffice2007;
                        break;
                    case 4:
                        splitStyle = XtremeDockingPane.DockingPaneSplitterStyle.xtpPaneSplitterGripDotted;
                        break;
                    case 5:
                        splitStyle = XtremeDockingPane.DockingPaneSplitterStyle.xtpPaneSplitterStrong3D;
                        break;
                    default:
                        break;
                }
                return splitStyle;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                }
                throw ex;
            }
        }
        /// <summary>
        /// Maps CurrentUser.TabStyle to a tab appearance with eleven listed values. For example, 6
        /// gives the Excel tabs and 10 gives the Excel 2007 tabs. Anything outside 1 to 11 keeps
        /// the 2003 property page tabs.
        /// </summary>
        public static XtremeDockingPane.XTPTabAppearanceStyle TabStyle()
        {
            DateTime startTime = DateTime.Now;
            string methodName = "TabStyle";
            try
            {
                XtremeDockingPane.XTPTabAppearanceStyle tabStyle = XtremeDockingPane.XTPTabAppearanceStyle.xtpTabAppearancePropertyPage2003;
                switch (CurrentUser.TabStyle)
                {
                    case 1:
                        tabStyle = XtremeDockingPane.XTPTabAppearanceStyle.xtpTabAppearancePropertyPage2007;
                        break;
                    case 2:
                        tabStyle = XtremeDockingPane.XTPTabAppearanceStyle.xtpTabAppearanceDefault;
                        break;
                    case 3:
                        tabStyle = XtremeDockingPane.XTPTabAppearanceStyle.xtpTabAppearanceFlat;
                        break;
                    case 4:
                        tabStyle = XtremeDockingPane.XTPTabAppearanceStyle.xtpTabAppearancePropertyPage2010;
                        break;
                    case 5:
                        tabStyle = XtremeDockingPane.XTPTabAppearanceStyle.xtpTabAppearancePropertyPage2013;
                        break;
                    case 6:
                        tabStyle = XtremeDockingPane.XTPTabAppearanceStyle.xtpTabAppearanceExcel;
                        break;
                    case 7:
                        tabStyle = XtremeDockingPane.XTPTabAppearanceStyle.xtpTabAppearanceCODE;
                        break;
                    case 8:
                        tabStyle = XtremeDockingPane.XTPTabAppearanceStyle.xtpTabAppearanceWinNativeWinXP;
                        break;
                    case 9:
                        tabStyle = XtremeDockingPane.XTPTabAppearanceStyle.xtpTabAppearanceVisioDocument;
                        break;
                    case 10:
                        tabStyle = XtremeDockingPane.XTPTabAppearanceStyle.xtpTabAppearanceExcel2007;
                        break;
                    case 11:
                        tabStyle = XtremeDockingPane.XTPTabAppearanceStyle.xtpTabAppearanceVisio2013;
                        break;
                    default:
                        break;
                }
                return tabStyle;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                }
                throw ex;
            }
        }

        /// <summary>
        /// Holds one method per control family, each returning a freshly built three-line license
        /// string. Environment.NewLine separates the lines, so the breaks follow the running
        /// platform, which is CR LF on Windows. No trailing newline is appended after the last
        /// line.
        /// </summary>
        public static class Licenses
        {
            /// <summary>
            /// Returns the command bars text. As in every method of this class, the first line
            /// names the control, the second gives the product id and the third the validation
            /// line.
            /// </summary>
            public static string CommandBar()
            {
                DateTime startTime = DateTime.Now;
                // Carries the nested path because ClassName still names only the outer class, so
                // log entries can tell these methods apart from the theme helpers.
                string methodName = "Codejock.Licenses.CommandBar";

                try
                {
                    StringBuilder strCodejocklicence = new StringBuilder();
                    strCodejocklicence.Append("CommandBars Control Copyright (c) 2003-2013 Codejock Software");
                    strCodejocklicence.Append(Environment.NewLine);
                    strCodejocklicence.Append("PRODUCT-ID: Codejock.CommandBars.ActiveX.v16.3");
                    strCodejocklicence.Append(Environment.NewLine);
                    strCodejocklicence.Append("VALIDATE-CODE: <VALIDATE-CODE>");
                    return strCodejocklicence.ToString();
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                    }
                    throw ex;
                }
            }

            /// <summary>
            /// Same three-line layout, for the docking pane control, which also provides the pane,
            /// splitter and tab enums used by the style methods above.
            /// </summary>
            public static string DockingPaneControl()
            {
                DateTime startTime = DateTime.Now;
                string methodName = "Codejock.Licenses.DockingPaneControl";

                try
                {
                    StringBuilder strCodejocklicence = new StringBuilder();
                    strCodejocklicence.Append("Docking Panes Control Copyright (c) 2003-2013 Codejock Software");
                    strCodejocklicence.Append(Environment.NewLine);
                    strCodejocklicence.Append("PRODUCT-ID: Codejock.DockingPane.ActiveX.v16.3");
                    strCodejocklicence.Append(Environment.NewLine);
                    strCodejocklicence.Append("VALIDATE-CODE: <VALIDATE-CODE>");
                    return strCodejocklicence.ToString();
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                    }
                    throw ex;
                }
            }

            /// <summary>
            /// Same three-line layout, for the property grid control that AddCategory, AddChildItem
            /// and AddChildButtonItem populate.
            /// </summary>
            public static string PropertyGrid()
            {
                DateTime startTime = DateTime.Now;
                string methodName = "Codejock.Licenses.PropertyGrid";

                try
                {
                    StringBuilder strCodejocklicence = new StringBuilder();
                    strCodejocklicence.Append("Property Grid Control Copyright (c) 2003-2013 Codejock Software");
                    strCodejocklicence.Append(Environment.NewLine);
                    strCodejocklicence.Append("PRODUCT-ID: Codejock.PropertyGrid.ActiveX.v16.3");
                    strCodejocklicence.Append(Environment.NewLine);
                    strCodejocklicence.Append("VALIDATE-CODE: <VALIDATE-CODE>");
                    return strCodejocklicence.ToString();
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                    }
                    throw ex;
                }
            }

            /// <summary>
            /// Same three-line layout, for the report control that the AddColumn and AddRecord
            /// helpers fill.
            /// </summary>
            public static string ReportControl()
            {
                DateTime startTime = DateTime.Now;
                string methodName = "Codejock.Licenses.ReportControl";

                try
                {
                    StringBuilder strCodejocklicence = new StringBuilder();
                    strCodejocklicence.Append("Report Control Copyright (c) 2003-2013 Codejock Software");
                    strCodejocklicence.Append(Environment.NewLine);
                    strCodejocklicence.Append("PRODUCT-ID: Codejock.ReportControl.ActiveX.v16.3");
                    strCodejocklicence.Append(Environment.NewLine);
                    strCodejocklicence.Append("VALIDATE-CODE: <VALIDATE-CODE>");
                    return strCodejocklicence.ToString();
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                    }
                    throw ex;
                }
            }

            /// <summary>
            /// Same three-line layout, for the shortcut bar control whose theme ShortcutBarStyle
            /// chooses.
            /// </summary>
            public static string ShortCutBar()
            {
                DateTime startTime = DateTime.Now;
                string methodName = "Codejock.Licenses.ShortCutBar";

                try
                {
                    StringBuilder strCodejocklicence = new StringBuilder();
                    strCodejocklicence.Append("ShortcutBar Control Copyright (c) 2003-2013 Codejock Software");
                    strCodejocklicence.Append(Environment.NewLine);
                    strCodejocklicence.Append("PRODUCT-ID: Codejock.ShortcutBar.ActiveX.v16.3");
                    strCodejocklicence.Append(Environment.NewLine);
                    strCodejocklicence.Append("VALIDATE-CODE: <VALIDATE-CODE>");
                    return strCodejocklicence.ToString();
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                    }
                    throw ex;
                }
            }

            /// <summary>
            /// Same three-line layout, for the suite controls; its methodName follows the same
            /// nested naming as the other license methods.
            /// </summary>
            public static string SuiteControls()
            {
                DateTime startTime = DateTime.Now;
                string methodName = "Codejock.Licenses.SuiteControls";

                try
                {
                    StringBuilder strCodejocklicence = new StringBuilder();
                    strCodejocklicence.Append("Suite Controls Copyright (c) 2003-2013 Codejock Software");
                    strCodejocklicence.Append(Environment.NewLine);
                    strCodejocklicence.Append("PRODUCT-ID: Codejock.Controls.ActiveX.v16.3");
                    strCodejocklicence.Append(Environment.NewLine);
                    strCodejocklicence.Append("VALIDATE-CODE: <VALIDATE-CODE>");
                    return strCodejocklicence.ToString();
                }
                catch (Exception ex)
                {
                    if (LogClass.LogRequired)
                    {
                        LogClass.WriteMethodException(ClassName, methodName, ex.Message, startTime);
                    }
                    throw ex;
                }
            }
        }

    }
}
