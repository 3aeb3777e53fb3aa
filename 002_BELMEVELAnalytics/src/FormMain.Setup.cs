/*
 * Builds the main window's user interface at startup using the Xtreme command bar and docking pane
 * controls. It creates the menu bar, the main toolbar, the status bar panes, a separate viewer
 * toolbar with its right-click popup, the two docked panes and the summary list columns. It then
 * shows or hides parts of this for whichever mode is active: setup, viewer or administration.
 * SetupDockingPane, SetupInterfaceForSelectedApp and SetupStatusBar work on CommandBars,
 * _StatusBar, viewerToolBar, mnuView and mnuBuild, which SetupCommandBars creates or configures,
 * so SetupCommandBars has to run first. Each method logs its start when LogClass.LogRequired is
 * set, logs an exception's message and rethrows it, and logs its end in a finally block.
 */
#region usings

using System;
using System.IO;
using System.Windows.Forms;
using System.ServiceModel;
using BELMEVEL.Analytics.AdminTasks;
using BELMEVEL.Analytics.Classes;
using BELMEVEL.Analytics.Interfaces;
using BELMEVEL.Analytics.Plugins;
using XtremeCommandBars;
using XtremeDockingPane;

#endregion

namespace BELMEVEL.Analytics
{
	public partial class FormMain
	{
		#region methods

		/// <summary>
		/// Setup the command bars
		/// </summary>
		private void SetupCommandBars()
		{
			// dtEntry starts as the current time so the exception and end log calls have a value
			// even when logging is off; when logging is on it is replaced by the time
			// WriteMethodStart returns.
			DateTime dtEntry = DateTime.Now;
			const string sMethodsName = "SetupCommandBars";
			if (LogClass.LogRequired) dtEntry = LogClass.WriteMethodStart(ClassName, sMethodsName);

			try
			{
				// set the menubar options
				CommandBars.ActiveMenuBar.Closeable = false;
				// The menu bar cannot be closed and has no drag gripper, so the user cannot remove
				// or move it.
				CommandBars.ActiveMenuBar.ShowGripper = false;

				// set the icons and option
				CommandBars.Icons = ImageManager.Icons;
				CommandBars.Options.SetIconSize(false, 16, 16);
				CommandBars.ActiveMenuBar.DefaultButtonStyle = XTPButtonStyle.xtpButtonIconAndCaption;

				// file menu
                mnuFile = (CommandBarPopup)CommandBars.ActiveMenuBar.Controls.Add(XTPControlType.xtpControlPopup, 0, Helper.Translate("&File"), -1, false); 
				// Each popup's own CommandBar.Controls collection is kept in a local, so the
				// AddButton calls that follow fill that submenu rather than the menu bar.
				CommandBarControls fileCommandBarControls = mnuFile.CommandBar.Controls;
				
				mnuFileNewBook = fileCommandBarControls.AddButton(XTPControlType.xtpControlButton, FILE_NEW_BOOK, "&New Book", true);
                mnuFileMaintainBook = fileCommandBarControls.AddButton(XTPControlType.xtpControlButton, FILE_MAINTAIN_BOOK, "&Maintain Book", false);
				mnuFilePrint = fileCommandBarControls.AddButton(XTPControlType.xtpControlButton, FILE_PRINT, "&Print", true);
				mnuFilePrintPreview = fileCommandBarControls.AddButton(XTPControlType.xtpControlButton, FILE_PRINT_PREVIEW, "Print P&review"); 
				// Export is created as a popup control, so the result is cast to CommandBarPopup
				// to reach its CommandBar and add the PowerPoint and Word entries beneath it.
				mnuFileExport = (CommandBarPopup)fileCommandBarControls.AddButton(XTPControlType.xtpControlPopup, FILE_EXPORT, "Exp&ort");
				CommandBarControls exportCommandBarControls = mnuFileExport.CommandBar.Controls;
				// FILE_EXPORT_PPOINT and FILE_EXPORT_WORD are reused by the viewer popup further
				// down, so both places raise the same command Id.
				mnuFileExportPowerPoint = exportCommandBarControls.AddButton(XTPControlType.xtpControlButton, FILE_EXPORT_PPOINT, "Export to &PowerPoint", true); 
				mnuFileExportWord = exportCommandBarControls.AddButton(XTPControlType.xtpControlButton, FILE_EXPORT_WORD, "Export to &Word");
				mnuFileExit = fileCommandBarControls.AddButton(XTPControlType.xtpControlButton, FILE_EXIT, "E&xit", true); 
																										
				// view menu
                mnuView = (CommandBarPopup)CommandBars.ActiveMenuBar.Controls.Add(XTPControlType.xtpControlPopup, 0, Helper.Translate("&View"), -1, false);
				CommandBarControls viewCommandBarControls = mnuView.CommandBar.Controls;
				mnuViewTemplates = viewCommandBarControls.AddButton(XTPControlType.xtpControlButton, VIEW_TEMPLATE, "&Templates", true);
				mnuViewBooks = viewCommandBarControls.AddButton(XTPControlType.xtpControlButton, VIEW_BOOKS, "&Books");
				mnuViewCubes = viewCommandBarControls.AddButton(XTPControlType.xtpControlButton, VIEW_CUBES, "&Olap Cubes");
																									
			// build menu
                mnuBuild = (CommandBarPopup)CommandBars.ActiveMenuBar.Controls.Add(XTPControlType.xtpControlPopup, 0, Helper.Translate("&Build"), -1, false);
				CommandBarControls buildCommandBarControls = mnuBuild.CommandBar.Controls;
				mnuBuildExecute = buildCommandBarControls.AddButton(XTPControlType.xtpControlButton, BUILD_EXECUTE, "&Execute", true); 
				mnuBuildSynchronize = buildCommandBarControls.AddButton(XTPControlType.xtpControlButton, BUILD_SYNCHRONIZE, "&Synchronize"); 
				mnuBuildAutoExecute = buildCommandBarControls.AddButton(XTPControlType.xtpControlButton, BUILD_AUTO_EXECUTE, "Auto E&xecute", true); 
				mnuBuildAutoSynchronize = buildCommandBarControls.AddButton(XTPControlType.xtpControlButton, BUILD_AUTO_SYNCHRONIZE, "Auto S&ynchronize");
														
			// tools menu
                mnuTools = (CommandBarPopup)CommandBars.ActiveMenuBar.Controls.Add(XTPControlType.xtpControlPopup, 0, Helper.Translate("&Tools"), -1, false);
				CommandBarControls toolsCommandBarControls = mnuTools.CommandBar.Controls;
				// Logging is a nested popup inside Tools; its four entries are cast to
				// CommandBarButton so their Checked state can be set.
				mnuToolsLogging = (CommandBarPopup)toolsCommandBarControls.AddButton(XTPControlType.xtpControlPopup, TOOLS_LOGGING_LEVEL, "&Logging");
				CommandBarControls loggingCommandBarControls = mnuToolsLogging.CommandBar.Controls;
				mnuToolsLoggingClient = (CommandBarButton)loggingCommandBarControls.AddButton(XTPControlType.xtpControlButton, TOOLS_LOGGING_CLIENT, "Client side");
				// Each logging entry starts checked or unchecked to match the current flag:
				// LogRequired, ServerLogRequired, SaveBuildAndBOInfo and SaveSqlScripts. The menu
				// therefore shows the state that is in force at startup.
				mnuToolsLoggingClient.Checked = LogClass.LogRequired;
				mnuToolsLoggingServer = (CommandBarButton)loggingCommandBarControls.AddButton(XTPControlType.xtpControlButton, TOOLS_LOGGING_SERVER, "Server side");
				mnuToolsLoggingServer.Checked = Helper.ServerLogRequired;
				mnuToolsLoggingSaveInfo = (CommandBarButton)loggingCommandBarControls.AddButton(XTPControlType.xtpControlButton, TOOLS_LOGGING_DETAIL, "Save additional logging data");
				mnuToolsLoggingSaveInfo.Checked = Helper.SaveBuildAndBOInfo;
				mnuToolsLoggingSaveScripts = (CommandBarButton)loggingCommandBarControls.AddButton(XTPControlType.xtpControlButton, TOOLS_LOGGING_SCRIPTS, "Save T-SQL scripts");
				mnuToolsLoggingSaveScripts.Checked = Helper.SaveSqlScripts;
				mnuToolsOptions = toolsCommandBarControls.AddButton(XTPControlType.xtpControlButton, TOOLS_OPTIONS, "&Options", true);
                
				// help menu
				mnuHelp = (CommandBarPopup)CommandBars.ActiveMenuBar.Controls.Add(XTPControlType.xtpControlPopup, 0, Helper.Translate("&Help"), -1, false);
				CommandBarControls helpCommandBarControls = mnuHelp.CommandBar.Controls;
				mnuHelpContents = helpCommandBarControls.AddButton(XTPControlType.xtpControlButton, HELP_CONTENTS, "&Contents", true);
				mnuHelpAbout = helpCommandBarControls.AddButton(XTPControlType.xtpControlButton, HELP_ABOUT, "&About BELMEVEL Analytics", true);

				#region main toolbar

				// The main toolbar is docked at the top, stretched across the full width, and has
				// no close button, gripper or expand button, so the user cannot hide or move it.
				mainToolBar = CommandBars.Add("Standard", XTPBarPosition.xtpBarTop);
				mainToolBar.Closeable = false;
				mainToolBar.EnableDocking(XTPToolBarFlags.xtpFlagStretched);
				mainToolBar.ShowGripper = false;
				mainToolBar.ShowExpandButton = false;
				mainToolBar.DefaultButtonStyle = XTPButtonStyle.xtpButtonIconAndCaption;

				var bc = mainToolBar.Controls;
				btnMainMenu = bc.AddButton(XTPControlType.xtpControlButton, VIEW_MENU, "Main Menu", false, "Shows the main menu");

				btnSummaryList = bc.AddButton(XTPControlType.xtpControlButton, VIEW_LIST, "Summary List", false, "Shows the summary view");

				btnMasterDb = bc.AddButton(XTPControlType.xtpControlButton, VIEW_MASTER, "Master Database Settings", true,
				                           "Shows the Master database settings screen");

				// The site selector is a combo box rather than a button, so the result is cast to
				// CommandBarComboBox; the width of 350 is set on that typed control.
				btnViewerSite = (CommandBarComboBox) bc.AddButton(XTPControlType.xtpControlComboBox, VIEW_SITE, "Available Sites: ", true,
				                           "Shows the Sites that are available for selection");
				btnViewerSite.Width = 350;

				#endregion main toolbar

				// The status bar is cached in _StatusBar, which SetupStatusBar uses later to fill
				// the panes by Id.
				_StatusBar = this.CommandBars.StatusBar;
				_StatusBar.EnableMarkup = true;
				_StatusBar.Visible = true;
				// Pane 0 is added directly and set to the markup style that EnableMarkup allows;
				// the named panes follow through AddStatusPane, and only the date-time pane passes
				// the extra flag and right alignment.
				_StatusBar.AddPane(0);
				_StatusBar.SetPaneStyle(0, XTPStatusPaneStyle.xtpStatusMarkup);
				AddStatusPane(STATUS_MESSAGE, "Message");
				AddStatusPane(STATUS_SITE, "Site");
				AddStatusPane(STATUS_USERNAME, "User name");
				AddStatusPane(STATUS_VERSION, "Analytics Version");
				AddStatusPane(STATUS_VIEWERS, "Viewers");
				AddStatusPane(STATUS_DATETIME, "Date time", true, XTPTextAlignment.xtpAlignRight);

				#region viewer menu

				// ViewerBar is a second command bar set apart from the main CommandBars; its menu
				// bar is hidden, so only the Viewer toolbar added below shows there.
				ViewerBar.ActiveMenuBar.Visible = false;
				ViewerBar.Icons = ImageManager.Icons;
				ViewerBar.Options.SetIconSize(false, 16, 16);
				// With context menu accelerators on, the ampersand keys in the popup captions
				// below are shown and usable.
				ViewerBar.Options.ShowContextMenuAccelerators = true;

				viewerToolBar = ViewerBar.Add("Viewer", XTPBarPosition.xtpBarTop);
				viewerToolBar.Closeable = false;
				viewerToolBar.EnableDocking(XTPToolBarFlags.xtpFlagStretched);
				viewerToolBar.ShowGripper = false;
				viewerToolBar.DefaultButtonStyle = XTPButtonStyle.xtpButtonIconAndCaption;
				CommandBarControls viewerToolBarControls = viewerToolBar.Controls;

				// These toolbar buttons pass an empty caption, so only the icon and the tooltip
				// text identify them.
				btnNewBook = viewerToolBarControls.AddButton(XTPControlType.xtpControlButton, VIEW_NEW_BOOK, string.Empty, false, "Create a new Book");
				// VIEW_NEW_BOOK, VIEW_CHANGE_BOOK, VIEW_DELETE_BOOK, VIEW_REFRESH and the
				// VIEW_VIEW_* Ids are reused by the popup below, so a toolbar button and its popup
				// entry raise the same command Id.
				btnMaintainBook = viewerToolBarControls.AddButton(XTPControlType.xtpControlButton, VIEW_CHANGE_BOOK, string.Empty, false, "Maintain the selected Book's properties");
				btnDeleteBook = viewerToolBarControls.AddButton(XTPControlType.xtpControlButton, VIEW_DELETE_BOOK, string.Empty, false, "Delete the selected item");
				btnReloadViewerMenu = viewerToolBarControls.AddButton(XTPControlType.xtpControlButton, VIEW_REFRESH, string.Empty, false, "Reload Viewer menu");
				btnViewMenu = (CommandBarPopup)viewerToolBarControls.Add(XTPControlType.xtpControlPopup, 0, Helper.Translate("&View"), -1,
				                                                         false);
				// BeginGroup starts a new group, which sets the View dropdown apart from the book
				// buttons before it.
				btnViewMenu.BeginGroup = true;
				CommandBarControls btnViewMenuControls = btnViewMenu.CommandBar.Controls;
				btnViewTemplates = (CommandBarButton) btnViewMenuControls.AddButton(XTPControlType.xtpControlButton, VIEW_VIEW_TEMPLATES, "&Templates", false,
				                                                                    "Toggle the view of templates in the viewer menu");
				btnViewBooks = (CommandBarButton) btnViewMenuControls.AddButton(XTPControlType.xtpControlButton, VIEW_VIEW_BOOKS, "&Books", false,
				                                                                "Toggle the view of books in the viewer menu");
				btnViewCubes = (CommandBarButton) btnViewMenuControls.AddButton(XTPControlType.xtpControlButton, VIEW_VIEW_CUBES, "&Olap Cubes", false,
				                                                                "Toggle the view of cubes in the viewer menu");				

                #endregion viewer menu

				#region viewer popup 

				// The popup bar is positioned as xtpBarPopup, so it is not docked on any edge; it
				// exists only as a menu to be shown on demand.
				ViewerPopup = ViewerBar.Add("PanePopup", XTPBarPosition.xtpBarPopup);
				CommandBarControls popupControls = ViewerPopup.Controls;

				btnPopupNewBook = popupControls.AddButton(XTPControlType.xtpControlButton, VIEW_NEW_BOOK, "&New Book", false, "Create a new Book");
				btnPopupMaintainBook = popupControls.AddButton(XTPControlType.xtpControlButton, VIEW_CHANGE_BOOK, "&Maintain Book", false, "Maintain the selected Book's properties");
				btnPopupAddCategory = popupControls.AddButton(XTPControlType.xtpControlButton, POPUP_ADD_CATEGORY, "Add &Category", false, "Add a new category to the selected book");
				btnPopupAddView = popupControls.AddButton(XTPControlType.xtpControlButton, POPUP_ADD_VIEW, "Add &View", false, "Add a new view to the selected category");
				btnPopupDeleteBook = popupControls.AddButton(XTPControlType.xtpControlButton, VIEW_DELETE_BOOK, "&Delete", true, "Delete the selected item");
				btnPopupRenameBook = popupControls.AddButton(XTPControlType.xtpControlButton, POPUP_RENAME_BOOK, "&Rename", true, "Rename the selected item");
				btnPopupExportPowerPoint = popupControls.AddButton(XTPControlType.xtpControlButton, FILE_EXPORT_PPOINT, 
													"Export to &PowerPoint", true);
				btnPopupExportWord = popupControls.AddButton(XTPControlType.xtpControlButton, FILE_EXPORT_WORD, 
													"Export to &Word");

				// This nested View submenu repeats the toolbar's template, book and cube toggles
				// inside the popup, with the same command Ids.
				btnPopupViewMenu = (CommandBarPopup)popupControls.Add(XTPControlType.xtpControlPopup, 0, Helper.Translate("&View"), -1, false);
				btnPopupViewMenu.BeginGroup = true;
				var btnPopupViewMenuControls = btnPopupViewMenu.CommandBar.Controls;

				btnPopupViewTemplates = (CommandBarButton) btnPopupViewMenuControls.AddButton(XTPControlType.xtpControlButton, VIEW_VIEW_TEMPLATES, "&Templates", 
				                                                                              false, "Toggle the view of templates in the viewer menu");
				btnPopupViewBooks = (CommandBarButton) btnPopupViewMenuControls.AddButton(XTPControlType.xtpControlButton, VIEW_VIEW_BOOKS, "&Books", false,
				                                                                          "Toggle the view of books in the viewer menu");
				btnPopupViewCubes = (CommandBarButton)btnPopupViewMenuControls.AddButton(XTPControlType.xtpControlButton, VIEW_VIEW_CUBES, "&Olap Cubes", false,
																						  "Toggle the view of cubes in the viewer menu");
				btnPopupReloadViewerMenu = popupControls.AddButton(XTPControlType.xtpControlButton, VIEW_REFRESH, "Reload &Menu", false, "Reload Viewer menu");

				// The viewer bar's expand button is not forced on, so it appears only when the
				// toolbar's buttons do not all fit.
				ViewerBar.Options.ShowExpandButtonAlways = false;

				#endregion viewer popup
			}
			catch (Exception oEx)
			{
				// The exception's message is logged with the entry time and then thrown again, so
				// the caller still sees the failure; the finally block logs the method end in
				// either case.
				if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodsName, oEx.Message, dtEntry);
				throw (oEx);
			}
			finally
			{
				if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodsName, dtEntry);
			}
		}

		/// <summary>
		/// Configure the docking pane
		/// </summary>
		private void SetupDockingPane()
		{
			DateTime dtEntry = DateTime.Now;
			const string sMethodsName = "SetupDockingPane";
			if (LogClass.LogRequired) dtEntry = LogClass.WriteMethodStart(ClassName, sMethodsName);

			try
			{
				// Linking the pane manager to the main CommandBars lets the docking panes work
				// together with the menus and toolbars built in SetupCommandBars.
				DockingPaneManager.SetCommandBars(CommandBars.GetDispatch());

				DockingPaneManager.Options.ThemedFloatingFrames = true;

				// The Menu pane is docked left at 30% of the form width and the Summary pane right
				// at 70%; the casts truncate, so a form 1013 pixels wide gives 303 and 709.
				Pane pane = DockingPaneManager.CreatePane((int)PanesEnum.Menu, (int)(this.Width * 0.30), 120, DockingDirection.xtpPaneDockLeft);
				// Both panes can have no floating window and show a menu button in their caption.
				pane.Options = PaneOptions.xtpPaneNoFloatable | PaneOptions.xtpPaneHasMenuButton;
				pane.Title = Helper.Translate("Menu");

				pane = DockingPaneManager.CreatePane((int)PanesEnum.Summary, (int)(this.Width * 0.70), 120, DockingDirection.xtpPaneDockRight, null);
				pane.Options = PaneOptions.xtpPaneNoFloatable | PaneOptions.xtpPaneHasMenuButton;
				pane.Title = Helper.Translate("Summary");

				DockingPaneManager.Options.LunaColors = true;
				DockingPaneManager.VisualTheme = VisualTheme.xtpThemeOffice2003;
				DockingPaneManager.TabPaintManager.OneNoteColors = false;
				DockingPaneManager.PanelPaintManager.OneNoteColors = false;
				DockingPaneManager.TabPaintManager.ClientFrame = XTPTabClientFrame.xtpTabFrameNone;

				DockingPaneManager.Options.ShowDockingContextStickers = true;

				// Alpha-blended docking previews are enabled only when the OS major version is 5
				// or higher, for example 5 for Windows XP or 6 for Windows Vista.
				DockingPaneManager.Options.AlphaDockingContext = Environment.OSVersion.Version.Major >= 5;
				DockingPaneManager.Options.ShowCaptionMaximizeButton = false;
				DockingPaneManager.Options.HideGroupOnButtonClick  = true;
				DockingPaneManager.Options.ShowContentsWhileDragging  = true;
				DockingPaneManager.Options.UseSplitterTracker = true;
				DockingPaneManager.Options.StickerStyle = DockingContextStickerStyle.xtpContextStickerStyleVisioStudio;
				
				DockingPaneManager.Options.FloatingFrameCaption = "Main Menu";

				DockingPaneManager.EnableKeyboardNavigate(DockingPaneKeyboardNavigate.xtpPaneNavigateCycleGroup);

				// With the client area hidden and the manager docked to fill the form, the two
				// panes take up the whole window between the bars.
				DockingPaneManager.Options.HideClient = true;

				DockingPaneManager.Dock = DockStyle.Fill;
				
				// SetVisualOptions runs after the theme and paint settings above, so any of them
				// it also sets end up with its values.
				SetVisualOptions();
			}
			catch (Exception oEx)
			{
				if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodsName, oEx.Message, dtEntry);
				throw (oEx);
			}
			finally
			{
				if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodsName, dtEntry);
			}
		}

		#region SetupInterfaceForSelectedApp

		/// <summary>
		/// Set up the user interface for the specific application and test if the plugins are installed
		/// </summary>
		private void SetupInterfaceForSelectedApp()
		{
			DateTime dtEntry = DateTime.Now;
			const string sMethodsName = "SetupInterfaceForSelectedApp";
			if (LogClass.LogRequired) dtEntry = LogClass.WriteMethodStart(ClassName, sMethodsName);

			try
			{
				// User details are fetched only when the initial database setup screen is not
				// being shown.
				if (!Helper.ShowInitialDBSetup) CurrentUser.GetUserDetails();

				// The mode is chosen in order: setup first, then viewer, and administration in
				// every other case. Only setup and administration record the login here, each with
				// its own ProcsEnum value.
				if (ShowingSetupMenu)
				{
					this.Text = Helper.Translate("BELMEVEL Analytics Setup");
					CurrentUser.UpdateLoggedIn(true, (int)ProcsEnum.Setup);
				}
				else if (ShowingViewerMenu)
				{
					this.Text = Helper.Translate("BELMEVEL Analytics");

					// Each Office helper is created only once, while its field is still null. If
					// the constructor throws, the field stays null and the next call tries again.
					// If CheckInstalled throws, the object is kept and its Installed flag keeps
					// its previous value. Each of the three has its own try block, so one failure
					// is only logged and does not stop the others or abort the method.
					if (WordClass == null)
					{
						try
						{
							WordClass = new WordPlugin();
							WordInstalled = WordClass.CheckInstalled();
						}
						catch (Exception exp)
						{
							if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodsName, exp.Message, dtEntry);
						}
					}

					if (PowerPointClass == null)
					{
						try
						{
							PowerPointClass = new PowerPointPlugin();
							PowerPointInstalled = PowerPointClass.CheckInstalled();
						}
						catch (Exception ex)
						{
							if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodsName, ex.Message, dtEntry);
						}
					}

					if (ExcelClass == null)
					{
						try
						{
							ExcelClass = new Excel();
							ExcelInstalled = ExcelClass.CheckInstalled();
						}
						catch (Exception ex)
						{
							if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodsName, ex.Message, dtEntry);
						}
					}
				}
				else
				{
					this.Text = Helper.Translate("BELMEVEL Analytics Administration");
					CurrentUser.UpdateLoggedIn(true, (int)ProcsEnum.Administration);
				}
				
				// These flags are logged in every mode; outside the viewer branch they hold
				// whatever values they had before this call.
				if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodsName, "Word installed: " + WordInstalled);
				if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodsName, "PowerPoint installed: " + PowerPointInstalled);
				if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, sMethodsName, "Excel installed: " + ExcelInstalled);

				// The viewer toolbar and the View and Build menus are shown only in viewer mode
				// and are hidden in setup and administration.
				viewerToolBar.Visible = ShowingViewerMenu;
				mnuView.Visible = ShowingViewerMenu;
				mnuBuild.Visible = ShowingViewerMenu;
			}
			catch (Exception oEx)
			{
				if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodsName, oEx.Message, dtEntry);
				throw (oEx);
			}
			finally
			{
				if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodsName, dtEntry);
			}
		}
		#endregion SetupInterfaceForSelectedApp

		/// <summary>
		/// Setup the report control
		/// </summary>
		private void SetupReportControl()
		{
			DateTime dtEntry = DateTime.Now;
			const string sMethodsName = "SetupReportControl";
			if (LogClass.LogRequired) dtEntry = LogClass.WriteMethodStart(ClassName, sMethodsName);

			try
			{
				// repList uses the same shared icon list as the command bars.
				repList.Icons = ImageManager.Icons;

				// Existing columns are removed first, so calling this method again rebuilds the
				// four columns instead of adding duplicates.
				repList.Columns.DeleteAll();
				repList.AddColumn(COLUMN_SUMMARY_TASK, "Task", 200, true, false, true, false, true, false);
				repList.AddColumn(COLUMN_SUMMARY_DESCRIPTION, "Description", 400, true, false, true, false, true, false);
				// Name and Tag are added with a width of 0 and a shorter argument list than Task
				// and Description, which get 200 and 400.
				repList.AddColumn(COLUMN_SUMMARY_NAME, "Name", 0, false, false, false, false, true);
				repList.AddColumn(COLUMN_SUMMARY_TAG, "Tag", 0, false, false, false, false, true);
			}
			catch (Exception oEx)
			{
				if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodsName, oEx.Message, dtEntry);
				throw (oEx);
			}
			finally
			{
				if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodsName, dtEntry);
			}
		}

		/// <summary>
		/// Setup the status bar
		/// </summary>
		private void SetupStatusBar()
		{
			DateTime dtEntry = DateTime.Now;
			const string sMethodsName = "SetupStatusBar";
			if (LogClass.LogRequired) dtEntry = LogClass.WriteMethodStart(ClassName, sMethodsName);

			try
			{
				// The Message and Site panes start empty and hidden. The version pane reads as
				// TransAnalyticsVersion followed by ": " and Helper.AnalyticsRelease, and the
				// viewer pane as the translated "Viewer seats: " followed by Helper.ViewerSeats.
				_StatusBar.SetPaneText(STATUS_MESSAGE, string.Empty);
				_StatusBar.FindPane(STATUS_MESSAGE).Visible = false;
				_StatusBar.SetPaneText(STATUS_VERSION, TransAnalyticsVersion + ": " + Helper.AnalyticsRelease);
				_StatusBar.SetPaneText(STATUS_SITE, string.Empty);
				_StatusBar.FindPane(STATUS_SITE).Visible = false;
				_StatusBar.SetPaneText(STATUS_USERNAME, CurrentUser.UserName);
				_StatusBar.SetPaneText(STATUS_VIEWERS, Helper.Translate("Viewer seats") + ": " + Helper.ViewerSeats);
				// Only today's date is written, in the current culture's short date format;
				// nothing in this method updates it afterwards.
				_StatusBar.SetPaneText(STATUS_DATETIME, DateTime.Today.Date.ToShortDateString());
				// CommandBars.StatusBar is the same bar that SetupCommandBars stored in
				// _StatusBar.
				CommandBars.StatusBar.Visible = true;
			}
			catch (Exception oEx)
			{
				if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, sMethodsName, oEx.Message, dtEntry);
				throw (oEx);
			}
			finally
			{
				if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, sMethodsName, dtEntry);
			}
		}

		#endregion methods
	}
}
