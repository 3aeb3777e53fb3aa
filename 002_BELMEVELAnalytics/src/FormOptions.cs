/*
 * Shows and edits the user's general and display options in a property grid, with a menu and
 * toolbar to save, apply, close and reset. On load the form translates its option captions, builds
 * the menu, toolbar and grid, copies the CurrentUser values into private fields and grid items,
 * and then loads the style resources. The order matters because each step reads what an earlier
 * one fills. Grid edits change only the private fields until Apply or Save copies them to
 * CurrentUser and saves them, while Reset writes defaults to CurrentUser at once and reloads the
 * form. Helper methods log and rethrow failures, and the event handlers catch them and show them
 * in a message box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using XtremeCommandBars;
using XtremePropertyGrid;
using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
	/// <summary>
	/// Each display option is held as an integer index into one of the translated caption arrays.
	/// GetIndex, LoadCurrentSettings, SetupScreen and SetOptions all use the same index order, so
	/// reordering an array means changing every one of them.
	/// </summary>
	public class FormOptions : System.Windows.Forms.Form
	{
		/// <summary>
		/// Property grid that holds every option item; CommandBars_GetClientBordersWidth sizes it
		/// to fit under the command bars.
		/// </summary>
		private AxXtremePropertyGrid.AxPropertyGrid pgOptions;
		/// <summary>
		/// Hosts the menu bar and standard toolbar built in SetupCommandBars; its Execute event
		/// drives Save, Apply, Exit and Reset.
		/// </summary>
		private AxXtremeCommandBars.AxCommandBars CommandBars;
		/// <summary>
		/// Supplies the icon set that SetupCommandBars hands to CommandBars.
		/// </summary>
		private AxXtremeCommandBars.AxImageManager ImageManager;

		/// <summary>Required designer variable.</summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Class name passed to every LogClass call so that log entries can be told apart by class.
		/// </summary>
		private string ClassName = "BELMEVEL.Analytics.FormOptions";

		#region Variables
		// Constants
		// =========

		private const int FILE_SAVE = 100;
		/// <summary>
		/// Command IDs for menu and toolbar buttons, matched only in CommandBars_Execute. A menu
		/// entry and a toolbar button with the same ID run the same case.
		/// </summary>
		private const int FILE_APPLY = 101;
		private const int FILE_EXIT = 102;
		private const int TOOLS_RESET = 103;

		// All controls
		private const int ITEM_SAVE_SETTINGS = 100;
		/// <summary>
		/// Grid item IDs, matched only in pgOptions_ValueChanged. They reuse the values 100 to 103
		/// of the command IDs, which cannot collide because grid items and command bar controls
		/// raise different events. They must stay unique among grid items, and the sub-category
		/// rows use 0 so that they match no case.
		/// </summary>
		private const int ITEM_VALIDATION = 101;
		private const int ITEM_SEPERATE_PANES = 102;
		private const int ITEM_VISUAL_THEME = 103;
		private const int ITEM_SHORTCUT_STYLE = 104;
		private const int ITEM_COLUMN_STYLE = 105;
		private const int ITEM_PROPERTY_STYLE = 106;
		private const int ITEM_SPLITTER_STYLE = 107;
		private const int ITEM_SPLITTER_SIZE = 108;
		private const int ITEM_TAB_STYLE  = 109;
		private const int ITEM_PANE_STYLE = 110;
		private const int ITEM_TOOLBAR_STYLE = 111;
		private const int ITEM_COLOR_THEME = 112;

		// Objects
		// =======
		private XtremePropertyGrid.PropertyGridGlobalSettings myPropertyGrid;
		/// <summary>
		/// Global settings objects for the two control libraries. SetLicense creates them and sets
		/// their licenses, and SetupScreen loads the style resources into them.
		/// </summary>
		private XtremeCommandBars.CommandBarsGlobalSettings myCommandBar;

		/// <summary>
		/// Category rows created in SetupPropertGrid. All grid item fields stay null until that
		/// method runs, so nothing that touches them may run earlier.
		/// </summary>
		private XtremePropertyGrid.PropertyGridItem		pgiGeneralSettings;

		/// <summary>
		/// Check-box items whose values mirror SaveSettings, FlashValidationIcons and
		/// SeperatePanes.
		/// </summary>
		private XtremePropertyGrid.PropertyGridItemBool	pgiSaveSettings;
		private XtremePropertyGrid.PropertyGridItemBool	pgiFlashIcons;
		private XtremePropertyGrid.PropertyGridItemBool	pgiSeperatePanes;

		private XtremePropertyGrid.PropertyGridItem		pgiDisplaySettings;

		/// <summary>
		/// Drop-down items for the display options. AddConstraints gives each one a Trans array as
		/// its list, and each displays the translated caption rather than the index.
		/// </summary>
		private XtremePropertyGrid.PropertyGridItem		pgiOverallTheme;
		private XtremePropertyGrid.PropertyGridItem		pgiColorTheme;
		private XtremePropertyGrid.PropertyGridItem		pgiShortcutBarStyle;
		private XtremePropertyGrid.PropertyGridItem		pgiColumnStyle;
		private XtremePropertyGrid.PropertyGridItem		pgiPropertyGridStyle;
		private XtremePropertyGrid.PropertyGridItem		pgiSplitterStyle;
		private XtremePropertyGrid.PropertyGridItem		pgiSplitterSize;
		private XtremePropertyGrid.PropertyGridItem		pgiTabAppearance;
		private XtremePropertyGrid.PropertyGridItem		pgiDockingTheme;
		private XtremePropertyGrid.PropertyGridItem		pgiToolbarTheme;

		// Language collections
		string[] TransOverallVisualTheme  = new string[4];
		/// <summary>
		/// Caption arrays filled by TranslateForm. Their lengths set the valid index range of each
		/// option, for example 0 to 3 for ColorTheme and 0 to 11 for TabStyle. An index outside
		/// that range makes LoadCurrentSettings or SetupScreen throw IndexOutOfRangeException.
		/// </summary>
		string[] TransColorTheme          = new string[4];
		string[] TransShortcutStyle       = new string[5];
		string[] TransColumnStyle         = new string[5];
		string[] TransPropertyStyle       = new string[9];
		string[] TransSplitterStyle       = new string[6];
		string[] TransSplitterSize        = new string[3];
		string[] TransTabStyle            = new string[12];
		string[] TransPaneStyle           = new string[13];
		string[] TransToolbarTheme        = new string[8];

		// boolean
		private bool SaveSettings;
		/// <summary>
		/// Working copies of the options. They are loaded from CurrentUser, changed by grid edits
		/// and by SetupScreen, and written back only by ApplyOptions.
		/// </summary>
		private bool FlashValidationIcons;
		private bool SeperatePanes;

		// Integers
		private int OverallVisualTheme;
		/// <summary>
		/// Each is an index into the matching Trans array. OverallVisualTheme and ColorTheme also
		/// choose the style resource files in SetupScreen.
		/// </summary>
		private int ColorTheme;
		private int ShortcutStyle;
		private int ColumnStyle;
		private int PropertyStyle;
		private int SplitterStyle;
		private int SplitterSize;
		private int TabStyle;
		private int PaneStyle;
		private int ToolbarStyle;
		#endregion

		#region Constructor/Destructor

		public FormOptions()
		{
			// Licenses are set on the global settings objects before InitializeComponent creates
			// the grid and command bar controls. SetLicense rethrows any failure, so such a
			// failure escapes the constructor.
			SetLicense();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on an explicit Dispose call, not during
			// finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOptions));
this.pgOptions = new AxXtremePropertyGrid.AxPropertyGrid();
this.CommandBars = new AxXtremeCommandBars.AxCommandBars();
this.ImageManager = new AxXtremeCommandBars.AxImageManager();
((System.ComponentModel.ISupportInitialize)(this.pgOptions)).BeginInit();
((System.ComponentModel.ISupportInitialize)(this.CommandBars)).BeginInit();
((System.ComponentModel.ISupportInitialize)(this.ImageManager)).BeginInit();
this.SuspendLayout();
// 
// pgOptions
// 
this.pgOptions.Location = new System.Drawing.Point(0, 41);
this.pgOptions.Name = "pgOptions";
this.pgOptions.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("pgOptions.OcxState")));
this.pgOptions.Size = new System.Drawing.Size(407, 306);
this.pgOptions.TabIndex = 4;
this.pgOptions.ValueChanged += new AxXtremePropertyGrid._DPropertyGridEvents_ValueChangedEventHandler(this.pgOptions_ValueChanged);
this.pgOptions.KeyDownEvent += new AxXtremePropertyGrid._DPropertyGridEvents_KeyDownEventHandler(this.pgOptions_KeyDownEvent);
// 
// CommandBars
// 
this.CommandBars.Enabled = true;
this.CommandBars.Location = new System.Drawing.Point(103, 13);
this.CommandBars.Name = "CommandBars";
this.CommandBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("CommandBars.OcxState")));
this.CommandBars.Size = new System.Drawing.Size(24, 24);
this.CommandBars.TabIndex = 5;
this.CommandBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.CommandBars_Execute);
this.CommandBars.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.CommandBars_GetClientBordersWidth);
// 
// ImageManager
// 
this.ImageManager.Enabled = true;
this.ImageManager.Location = new System.Drawing.Point(184, 13);
this.ImageManager.Name = "ImageManager";
this.ImageManager.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ImageManager.OcxState")));
this.ImageManager.Size = new System.Drawing.Size(24, 24);
this.ImageManager.TabIndex = 7;
// 
// FormOptions
// 
this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
this.ClientSize = new System.Drawing.Size(407, 464);
this.Controls.Add(this.ImageManager);
this.Controls.Add(this.CommandBars);
this.Controls.Add(this.pgOptions);
this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
this.KeyPreview = true;
this.MaximizeBox = false;
this.MinimizeBox = false;
this.Name = "FormOptions";
this.ShowInTaskbar = false;
this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
this.Text = "BELMEVEL Analytics Options";
this.Load += new System.EventHandler(this.FormOptions_Load);
this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormOptions_KeyDown);
((System.ComponentModel.ISupportInitialize)(this.pgOptions)).EndInit();
((System.ComponentModel.ISupportInitialize)(this.CommandBars)).EndInit();
((System.ComponentModel.ISupportInitialize)(this.ImageManager)).EndInit();
this.ResumeLayout(false);

		}
		#endregion

		#region Form Events

		#region General Form

		/// <summary>
		/// Form Load Event
		/// </summary>
		private void FormOptions_Load(object sender, System.EventArgs e)
		{
			// Start times the log entries; when logging is on it is replaced by the value
			// WriteMethodStart returns.
			DateTime Start = System.DateTime.Now;
			string MethodName = "FormOptions_Load";
			if (LogClass.LogRequired) { Start = LogClass.WriteMethodStart(ClassName, MethodName); }

			// The steps run in a fixed order. TranslateForm fills the arrays that SetupPropertGrid
			// hands to the drop-down items. SetupPropertGrid creates the items that
			// LoadCurrentSettings writes into. SetupScreen reads the OverallVisualTheme and
			// ColorTheme values that LoadCurrentSettings sets. Helper.SeperatePanesChanged is
			// cleared so that it reflects only changes made during this visit to the form.
			try
			{
				// Translate the form first
				TranslateForm();

				// reset the Seperate panes changed indicator
				Helper.SeperatePanesChanged = false;

				// Setup the CommandBars
				SetupCommandBars();

				// Setup the Property grid
				SetupPropertGrid();

				// then load the configured settings
				LoadCurrentSettings();

				// Setup the demo Form
				SetupScreen();
			}
			catch(Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				// Any exception from the setup steps ends here, leaving the form open but only
				// partly built.
				MsgClass.DisplayCritical(this, exc.Message);
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, MethodName, Start); }
			}
		}

		/// <summary>
		/// Escape closes the form without applying pending edits. KeyPreview, set in
		/// InitializeComponent, lets the form see the key before the focused control does.
		/// </summary>
		private void FormOptions_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			DateTime Start = System.DateTime.Now;
			string MethodName = "FormOptions_KeyDown";

			try
			{
				if (e.KeyCode == Keys.Escape)
				{
					this.Close();
				}
			}
			catch(Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				MsgClass.DisplayCritical(this, exc.Message);
			}
		}
		#endregion

		/// <summary>
		/// Copies each edited grid value into its working field, so changes stay local until Apply
		/// or Save. Drop-down values arrive as translated captions, and GetIndex turns them back
		/// into indexes. The defaults passed to GetIndex equal the values ResetSettings uses, so an
		/// unmatched caption falls back to the reset default. Only the overall theme, color,
		/// property grid style and toolbar style call SetupScreen, which previews the change on
		/// this form at once.
		/// </summary>
		private void pgOptions_ValueChanged(object sender, AxXtremePropertyGrid._DPropertyGridEvents_ValueChangedEvent e)
		{
			DateTime Start = System.DateTime.Now;
			string MethodName = "pgOptions_ValueChanged";
			if (LogClass.LogRequired) { Start = LogClass.WriteMethodStart(ClassName, MethodName); }

			try
			{
				switch(e.item.Id)
				{
					case ITEM_SAVE_SETTINGS:
					{
						// The check-box value is converted through its text form. bool.Parse
						// accepts only True or False text in any case and otherwise throws, which
						// the catch below reports.
						SaveSettings = bool.Parse(e.item.Value.ToString());
						break;
					}
					case ITEM_VALIDATION:
					{
						FlashValidationIcons = bool.Parse(e.item.Value.ToString());
						break;
					}
					case ITEM_SEPERATE_PANES:
					{
						// Flags the change for code outside this form. The flag stays set even if
						// the box is toggled back to its starting value.
						Helper.SeperatePanesChanged = true;
						SeperatePanes = bool.Parse(e.item.Value.ToString());
						break;
					}
					case ITEM_VISUAL_THEME:
					{
						// Example: choosing the caption at index 2 of TransOverallVisualTheme
						// stores 2, and SetupScreen then forces the dependent style fields for
						// that theme.
						OverallVisualTheme =	GetIndex(e.item.Value.ToString(), TransOverallVisualTheme, 3);
						SetupScreen();
						break;
					}
					case ITEM_COLOR_THEME:
					{
						ColorTheme =	GetIndex(e.item.Value.ToString(), TransColorTheme, 3);
						SetupScreen();
						break;
					}
					case ITEM_SHORTCUT_STYLE:
					{
						// Shortcut and column styles only update their fields; nothing on this
						// form displays them until ApplyOptions stores them in CurrentUser.
						ShortcutStyle =	GetIndex(e.item.Value.ToString(), TransShortcutStyle, 3);
						break;
					}
					case ITEM_COLUMN_STYLE:
					{
						ColumnStyle =	GetIndex(e.item.Value.ToString(), TransColumnStyle, 3);
						break;
					}
					case ITEM_PROPERTY_STYLE:
					{
						PropertyStyle =	GetIndex(e.item.Value.ToString(), TransPropertyStyle, 5);
						SetupScreen();
						break;
					}
					case ITEM_SPLITTER_STYLE:
					{
						// SetupScreen never overwrites the splitter style and size, so they keep
						// the user's choice under every overall theme.
						SplitterStyle =	GetIndex(e.item.Value.ToString(), TransSplitterStyle, 0);
						break;
					}
					case ITEM_SPLITTER_SIZE:
					{
						SplitterSize =	GetIndex(e.item.Value.ToString(), TransSplitterSize, 0);
						break;
					}
					case ITEM_TAB_STYLE:
					{
						TabStyle =	GetIndex(e.item.Value.ToString(), TransTabStyle, 4);
						break;
					}
					case ITEM_PANE_STYLE:
					{
						PaneStyle =	GetIndex(e.item.Value.ToString(), TransPaneStyle, 6);
						break;
					}
					case ITEM_TOOLBAR_STYLE:
					{
						ToolbarStyle =	GetIndex(e.item.Value.ToString(), TransToolbarTheme, 3);
						SetupScreen();
						break;
					}
				}
			}
			catch(Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				MsgClass.DisplayCritical(this, exc.Message);
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, MethodName, Start); }
			}
		}

		/// <summary>
		/// Escape pressed inside the grid arrives through the grid's own event. 27 is the value of
		/// Keys.Escape, so this mirrors FormOptions_KeyDown.
		/// </summary>
		private void pgOptions_KeyDownEvent(object sender, AxXtremePropertyGrid._DPropertyGridEvents_KeyDownEvent e)
		{
			DateTime Start = System.DateTime.Now;
			string MethodName = "pgOptions_KeyDownEvent";

			try
			{
				if (e.keyCode == 27)
				{
					this.Close();
				}
			}
			catch(Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				MsgClass.DisplayCritical(this, exc.Message);
			}
		}
		#endregion

		#region CommandBars Events

		/// <summary>
		/// FILE_SAVE applies and then closes, FILE_APPLY applies and stays open, FILE_EXIT closes
		/// without applying, and TOOLS_RESET commits the defaults at once. An ID with no case does
		/// nothing.
		/// </summary>
		private void CommandBars_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
		{
			DateTime Start = System.DateTime.Now;
			string MethodName = "CommandBars_Execute";

			try
			{
				switch(e.control.Id)
				{
					// If ApplyOptions throws, Close is skipped and the error is shown, so the form
					// stays open with the edits intact.
					case FILE_SAVE:
						// set the modified properties
						ApplyOptions();
						// and shut the form
						this.Close();
						break;

					case FILE_APPLY:
						ApplyOptions();
						break;

					case FILE_EXIT:
						// Close the form
						this.Close();
						break;

					case TOOLS_RESET:
						// Reset the settings
						ResetSettings();
						break;
				}
			}
			catch(Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				MsgClass.DisplayCritical(this, exc.Message);
			}
		}

		/// <summary> CommandBars Event GetClientBordersWidth</summary>
		private void CommandBars_GetClientBordersWidth(object sender, AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEvent e)
		{
			DateTime Start = System.DateTime.Now;
			string MethodName = "CommandBars_GetClientBordersWidth";

			try
			{
				// Places the grid in the client area the command bars leave free, pushed down by
				// twice the CommandBars control height. Example: with a client rectangle of 0, 50,
				// 407, 464 and a control height of 24, the grid gets Left 0, Top 98, Width 407 and
				// Height 414.
				int nLeft=0, nTop=0, nRight=0, nBottom=0;
				CommandBars.GetClientRect(out nLeft, out nTop, out nRight, out nBottom);

				pgOptions.Left = nLeft;
				pgOptions.Top =  nTop + CommandBars.Height * 2;
				pgOptions.Width = nRight - nLeft;
				pgOptions.Height = nBottom - nTop;
			}
			catch(Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				MsgClass.DisplayCritical(this, exc.Message);
			}
		}
		#endregion

		#region Sub and Function Code

		/// <summary>
		/// Turns a grid item into a drop-down list of the given captions, each stored with its
		/// array index as data. The list is cleared first, so a repeated call replaces the entries
		/// instead of adding to them. An empty array leaves an empty list.
		/// </summary>
		private void AddConstraints(XtremePropertyGrid.PropertyGridItem pgItem, string[] ConstraintList)
		{
			DateTime Start = System.DateTime.Now;
			string MethodName = "AddConstraints";
			if (LogClass.LogRequired) { Start = LogClass.WriteMethodStart(ClassName, MethodName); }

			try
			{
				// add the constraints and force a change of value.
				pgItem.Flags = PropertyItemFlags.xtpGridItemHasComboButton;
				// Refers to the in-place combo button created by the flag on the previous line, so
				// it must come after that assignment.
				pgItem.InplaceButtons[1].TabStop = false;
				pgItem.AutoComplete = true;
				pgItem.Constraints.Clear();
				for (int i = 0; i < ConstraintList.Length; i++)
				{
					pgItem.Constraints.Add(ConstraintList[i], i);
				}
			}
			catch (Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				// Helpers log and rethrow, leaving it to the calling event handler to show the
				// error.
				throw exc;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, MethodName, Start); }
			}
		}

		/// <summary>
		/// Copies every working field into CurrentUser, derives the dependent resource values,
		/// saves them, then restyles this form through SetOptions. SetResourceThemeValues runs only
		/// after all fields are set, so it sees the new overall theme. Any exception is logged and
		/// rethrown to CommandBars_Execute.
		/// </summary>
		private void ApplyOptions()
		{
			DateTime Start = System.DateTime.Now;
			string MethodName = "ApplyOptions";
			if (LogClass.LogRequired) { Start = LogClass.WriteMethodStart(ClassName, MethodName); }

			try
			{
				// set the currentuser Save settings option
				CurrentUser.SaveSettings = SaveSettings;
				CurrentUser.FlashValidationIcons = FlashValidationIcons;
				// set the currentuser Seperate panes option
				CurrentUser.SeperatePanes = SeperatePanes;
				// set the currentuser visual options
				CurrentUser.OverallVisualTheme = OverallVisualTheme;
				CurrentUser.ColorTheme = ColorTheme;
				CurrentUser.ShortcutStyle = ShortcutStyle;
				CurrentUser.ColumnStyle = ColumnStyle;
				CurrentUser.PropertyStyle = PropertyStyle;
				CurrentUser.SplitterStyle = SplitterStyle;
				CurrentUser.SplitterSize = SplitterSize;
				CurrentUser.TabStyle = TabStyle;
				CurrentUser.PaneStyle = PaneStyle;
				CurrentUser.ToolbarStyle = ToolbarStyle;
				// set the customs options which are based on the overall settings
				CurrentUser.SetResourceThemeValues();

				// and commit the changes
				CurrentUser.SaveGeneralOptions();

				// Update the screens
				SetOptions();
			}
			catch (Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				throw exc;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, MethodName, Start); }
			}

		}

		/// <summary>
		/// General function to translate a set of items. Used for combo dlls
		/// </summary>
		private int	GetIndex(string Value, string[] Items, int Default)
		{
			DateTime Start = System.DateTime.Now;
			string MethodName = "GetIndex";
			if (LogClass.LogRequired) { Start = LogClass.WriteMethodStart(ClassName, MethodName); }

			try
			{
				// Returns the position of Value in Items, or Default when nothing matches. The
				// comparison is case-sensitive and culture-based, and the first match wins, so
				// duplicate captions resolve to the lower index. Example: a Value equal to
				// Items[2] returns 2, while an empty or unknown Value returns Default.
				int ReturnVal = Default;
				for (int i = 0; i < Items.Length; i++)
				{
					if (string.Compare(Value, Items[i], false) == 0)
					{
						ReturnVal = i;
						break;
					}
				}
				return ReturnVal;
			}
			catch (Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				throw exc;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, MethodName, Start); }
			}
		}

		/// <summary>
		/// Function to load the current central settings into the form
		/// </summary>
		private void LoadCurrentSettings()
		{
			DateTime Start = System.DateTime.Now;
			string MethodName = "LoadCurrentSettings";
			if (LogClass.LogRequired) { Start = LogClass.WriteMethodStart(ClassName, MethodName); }

			try
			{
				//  General Settings
				pgiSaveSettings.Value = (SaveSettings = CurrentUser.SaveSettings);
				// Each assignment sets the working field and the grid value in one expression, so
				// both start from CurrentUser.
				pgiFlashIcons.Value   = (FlashValidationIcons = CurrentUser.FlashValidationIcons);
				pgiSeperatePanes.Value = (SeperatePanes = CurrentUser.SeperatePanes);

				//  Display settings
				OverallVisualTheme = CurrentUser.OverallVisualTheme;
				// The stored index selects the translated caption to show. A CurrentUser value
				// outside the array's bounds throws here, and the exception reaches
				// FormOptions_Load.
				pgiOverallTheme.Value = TransOverallVisualTheme[OverallVisualTheme];

				ColorTheme = CurrentUser.ColorTheme;
				pgiColorTheme.Value = TransColorTheme[ColorTheme];

				ShortcutStyle = CurrentUser.ShortcutStyle;
				pgiShortcutBarStyle.Value = TransShortcutStyle[ShortcutStyle];

				ColumnStyle = CurrentUser.ColumnStyle;
				pgiColumnStyle.Value = TransColumnStyle[ColumnStyle];

				PropertyStyle = CurrentUser.PropertyStyle;
				pgiPropertyGridStyle.Value = TransPropertyStyle[PropertyStyle];

				SplitterStyle = CurrentUser.SplitterStyle;
				pgiSplitterStyle.Value = TransSplitterStyle[SplitterStyle];

				SplitterSize = CurrentUser.SplitterSize;
				pgiSplitterSize.Value = TransSplitterSize[SplitterSize];

				TabStyle = CurrentUser.TabStyle;
				pgiTabAppearance.Value = TransTabStyle[TabStyle];

				PaneStyle =	CurrentUser.PaneStyle;
				pgiDockingTheme.Value = TransPaneStyle[PaneStyle];

				ToolbarStyle = CurrentUser.ToolbarStyle;
				pgiToolbarTheme.Value = TransToolbarTheme[ToolbarStyle];
			}
			catch (Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				throw exc;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, MethodName, Start); }
			}
		}

		/// <summary>
		/// Writes the default options straight into CurrentUser and saves them without going
		/// through the working fields. It then reloads the fields and grid from CurrentUser, which
		/// discards any pending grid edits. These values match the defaults passed to GetIndex in
		/// pgOptions_ValueChanged. Helper.SeperatePanesChanged is not touched here.
		/// </summary>
		private void ResetSettings()
		{
			DateTime Start = System.DateTime.Now;
			string MethodName = "ResetSettings";
			if (LogClass.LogRequired) { Start = LogClass.WriteMethodStart(ClassName, MethodName); }

			try
			{
				// set the currentuser Save settings option
				CurrentUser.SaveSettings = true;
				CurrentUser.FlashValidationIcons = false;
				// set the currentuser Seperate panes option
				CurrentUser.SeperatePanes = true;
				// set the currentuser visual options
				CurrentUser.OverallVisualTheme = 3;
				CurrentUser.ColorTheme = 3;
				CurrentUser.ShortcutStyle = 3;
				CurrentUser.ColumnStyle = 3;
				CurrentUser.PropertyStyle = 5;
				CurrentUser.SplitterStyle = 0;
				CurrentUser.SplitterSize = 0;
				CurrentUser.TabStyle = 4;
				CurrentUser.PaneStyle = 6;
				CurrentUser.ToolbarStyle = 3;
				// set the customs options which are based on the overall settings
				CurrentUser.SetResourceThemeValues();
				// and commit the changes
				CurrentUser.SaveGeneralOptions();

				// Reload the screens
				LoadCurrentSettings();
				// Needed because LoadCurrentSettings only sets fields and grid text. This reloads
				// the style resources, sets the read-only states and restyles the toolbar and
				// grid. With the reset theme of 3, SetupScreen takes its default branch and sets
				// the ShortcutStyle working field to 4, although 3 was saved.
				SetupScreen();
			}
			catch (Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				throw exc;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, MethodName, Start); }
			}
		}


		/// <summary>
		/// Creates both global settings objects and sets their licenses from the shared Licenses
		/// class; it is called from the constructor only.
		/// </summary>
		private void SetLicense()
		{
			DateTime Start = System.DateTime.Now;
			string MethodName = "SetLicense";
			if (LogClass.LogRequired) { Start = LogClass.WriteMethodStart(ClassName, MethodName); }

			try
			{
				// Initialise the propertyGrid
				myPropertyGrid = new PropertyGridGlobalSettingsClass();
				myPropertyGrid.License = BELMEVEL.Analytics.Classes.Codejock.Licenses.PropertyGrid();

				// Initialise the CommandBar
				myCommandBar = new CommandBarsGlobalSettingsClass();
				myCommandBar.License = BELMEVEL.Analytics.Classes.Codejock.Licenses.CommandBar();
			}
			catch (Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				throw exc;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, MethodName, Start); }
			}
		}

		/// <summary>
		/// function to set the overall options for the App
		/// </summary>
		private void SetOptions()
		{
			DateTime Start = System.DateTime.Now;
			string MethodName = "SetOptions";
			if (LogClass.LogRequired) { Start = LogClass.WriteMethodStart(ClassName, MethodName); }

			try
			{
				// Maps ToolbarStyle 0 to 7 onto a command bar theme in the order of
				// TransToolbarTheme. A value outside that range leaves the current theme in place.
				// Only the toolbar and grid styles are applied on this form.
				switch (ToolbarStyle)
				{
					case 0:
						CommandBars.VisualTheme = XTPVisualTheme.xtpThemeNativeWinXP;
						break;

					case 1:
						CommandBars.VisualTheme = XTPVisualTheme.xtpThemeOffice2000;
						break;

					case 2:
						CommandBars.VisualTheme = XTPVisualTheme.xtpThemeOffice2003;
						break;

					case 3:
						CommandBars.VisualTheme = XTPVisualTheme.xtpThemeOffice2007;
						break;

					case 4:
						CommandBars.VisualTheme = XTPVisualTheme.xtpThemeOfficeXP;
						break;

					case 5:
						CommandBars.VisualTheme = XTPVisualTheme.xtpThemeRibbon;
						break;

					case 6:
						CommandBars.VisualTheme = XTPVisualTheme.xtpThemeVisualStudio2008;
						break;

					case 7:
						CommandBars.VisualTheme = XTPVisualTheme.xtpThemeWhidbey;
						break;
				}

				// PropertyStyle 0 to 8 follows the order of TransPropertyStyle; for example, 5
				// picks the theme named by the caption at index 5.
				switch(PropertyStyle)
				{
					case 0:
						pgOptions.VisualTheme = XTPPropertyGridVisualTheme.xtpGridThemeCool;
						break;
					case 1:
						pgOptions.VisualTheme = XTPPropertyGridVisualTheme.xtpGridThemeDefault;
						break;
					case 2:
						pgOptions.VisualTheme = XTPPropertyGridVisualTheme.xtpGridThemeDelphi;
						break;
					case 3:
						pgOptions.VisualTheme = XTPPropertyGridVisualTheme.xtpGridThemeNativeWinXP;
						break;
					case 4:
						pgOptions.VisualTheme = XTPPropertyGridVisualTheme.xtpGridThemeOffice2003;
						break;
					case 5:
						pgOptions.VisualTheme = XTPPropertyGridVisualTheme.xtpGridThemeOffice2007;
						break;
					case 6:
						pgOptions.VisualTheme = XTPPropertyGridVisualTheme.xtpGridThemeOfficeXP;
						break;
					case 7:
						pgOptions.VisualTheme = XTPPropertyGridVisualTheme.xtpGridThemeSimple;
						break;
					case 8:
						pgOptions.VisualTheme = XTPPropertyGridVisualTheme.xtpGridThemeWhidbey;
						break;
				}
			}
			catch (Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				throw exc;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, MethodName, Start); }
			}
		}

		/// <summary>
		/// Function to setup the CommandBars
		/// </summary>
		private void SetupCommandBars()
		{
			DateTime Start = System.DateTime.Now;
			string MethodName = "SetupCommandBars";
			if (LogClass.LogRequired) { Start = LogClass.WriteMethodStart(ClassName, MethodName); }

			try
			{
				// Setup the options
				CommandBars.ActiveMenuBar.Closeable = false;
				CommandBars.ActiveMenuBar.ShowGripper = false;

				// set the overall icons
				CommandBars.Icons = ImageManager.Icons;
				CommandBars.Options.SetIconSize(false, 16, 16);

				// set the miscellaneous options
				CommandBars.Options.ShowContextMenuAccelerators = true;
				CommandBars.ActiveMenuBar.DefaultButtonStyle = XTPButtonStyle.xtpButtonIconAndCaption;

				#region Setup the menu bar
				CommandBarPopup barControl;
				CommandBarControls cbControls;
				
				// setup the file bar
				barControl = (CommandBarPopup) CommandBars.ActiveMenuBar.Controls.Add((XTPControlType.xtpControlPopup), 0, Helper.Translate("&File", true), -1, false);
				cbControls = barControl.CommandBar.Controls;

				Codejock.AddButton(cbControls,XTPControlType.xtpControlButton, FILE_SAVE, "&Save", true);
				Codejock.AddButton(cbControls,XTPControlType.xtpControlButton, FILE_APPLY, "&Apply", false);
				Codejock.AddButton(cbControls,XTPControlType.xtpControlButton, FILE_EXIT, "E&xit", true);

				// setup the tools bar
				barControl = (CommandBarPopup) CommandBars.ActiveMenuBar.Controls.Add((XTPControlType.xtpControlPopup), 0, Helper.Translate("&Tools", true), -1, false);
				cbControls = barControl.CommandBar.Controls;

				Codejock.AddButton(cbControls,XTPControlType.xtpControlButton, TOOLS_RESET, "&Reset settings", true);

				#endregion

				#region Set up the toolbars
				CommandBar cbBar;

				// The standard toolbar repeats Save and Apply with the same IDs as the menu, so
				// both paths run the same case in CommandBars_Execute.
				cbBar = CommandBars.Add("Standard", XTPBarPosition.xtpBarTop);
				cbBar.DefaultButtonStyle = XTPButtonStyle.xtpButtonIconAndCaption;
				cbBar.ShowExpandButton = false;

				// File
				Codejock.AddButton(cbBar.Controls, XTPControlType.xtpControlButton, FILE_SAVE, string.Empty, false, "Saves the settings");

				Codejock.AddButton(cbBar.Controls, XTPControlType.xtpControlButton, FILE_APPLY, "Apply settings", true, "Apply the settings");
				
				#endregion
			}
			catch (Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				throw exc;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, MethodName, Start); }
			}
		}

		/// <summary>
		/// function to setup the Property grid
		/// </summary>
		private void SetupPropertGrid()
		{
			DateTime Start = System.DateTime.Now;
			string MethodName = "SetupPropertGrid";
			if (LogClass.LogRequired) { Start = LogClass.WriteMethodStart(ClassName, MethodName); }

			try
			{
				// Set up the options
				pgOptions.NavigateCaptions = false;
				pgOptions.NavigateItems = true;

				#region General Settings
				// Creates the general category and its three check-box items. LoadCurrentSettings
				// later overwrites the initial values passed here.
				pgiGeneralSettings = Codejock.AddCategory(pgOptions, "General Settings", true);
				pgiSaveSettings = (PropertyGridItemBool)Codejock.AddChildItem(pgiGeneralSettings, XtremePropertyGrid.PropertyItemType.PropertyItemBool, "Save settings on Close", 1, ITEM_SAVE_SETTINGS, true, false, false, false);
				pgiSaveSettings.CheckBoxStyle = true;
				pgiSaveSettings.Description = Helper.Translate("Check this item to save the application environment settings when exiting BELMEVEL Analytics");

				pgiFlashIcons = (PropertyGridItemBool) Codejock.AddChildItem(pgiGeneralSettings, XtremePropertyGrid.PropertyItemType.PropertyItemBool, "Flash Validation Icons", 0, ITEM_VALIDATION, true, false, false, false);
				pgiFlashIcons.CheckBoxStyle = true;
				pgiFlashIcons.Description = Helper.Translate("Check this item to cause the validation icons displayed on dialog boxes to flash when the error message changes.");

				pgiSeperatePanes = (PropertyGridItemBool) Codejock.AddChildItem(pgiGeneralSettings, XtremePropertyGrid.PropertyItemType.PropertyItemBool, "Use Seperate Tab for each Menu Item", 1, ITEM_SEPERATE_PANES, true, false, false, false);
				pgiSeperatePanes.CheckBoxStyle = true;
				pgiSeperatePanes.Description = Helper.Translate("Check this item to cause the items selected in the Treeview menu to be loaded into individual tab panes.  Leave this unchecked to cause each item to be loaded into a the same tab pane");
				#endregion

				#region Display Settings
				// Each display option is a string item made into a drop-down by AddConstraints.
				// TranslateForm must already have filled the arrays, or the lists would hold null
				// entries.
				pgiDisplaySettings = Codejock.AddCategory(pgOptions, "Display Settings", true);

				// add the constraints
				pgiOverallTheme = Codejock.AddChildItem(pgiDisplaySettings, PropertyItemType.PropertyItemString, "Overall visual theme", string.Empty, ITEM_VISUAL_THEME, true, false, false, false);
				AddConstraints(pgiOverallTheme, TransOverallVisualTheme);

				pgiColorTheme = Codejock.AddChildItem(pgiDisplaySettings, PropertyItemType.PropertyItemString, "Color theme", string.Empty, ITEM_COLOR_THEME, true, false, false, false);
				AddConstraints(pgiColorTheme, TransColorTheme);

				// Sub-category rows are created with ID 0, which matches no case in
				// pgOptions_ValueChanged. pgiSettings is reused as the parent for each group.
				PropertyGridItem		pgiSettings = Codejock.AddChildItem(pgiDisplaySettings, PropertyItemType.PropertyItemCategory, "Shortcut Bar Settings", string.Empty, 0, true, false, false, false);
				pgiShortcutBarStyle = Codejock.AddChildItem(pgiSettings, PropertyItemType.PropertyItemString, "Shortcut Bar Theme", string.Empty, ITEM_SHORTCUT_STYLE, true, false, false, false);
				AddConstraints(pgiShortcutBarStyle, TransShortcutStyle);

				pgiSettings = Codejock.AddChildItem(pgiDisplaySettings, PropertyItemType.PropertyItemCategory, "Listview Settings", string.Empty, 0, true, false, false, false);
				pgiColumnStyle = Codejock.AddChildItem(pgiSettings, PropertyItemType.PropertyItemString, "Column style", string.Empty, ITEM_COLUMN_STYLE, true, false, false, false);
				AddConstraints(pgiColumnStyle, TransColumnStyle);

				pgiSettings = Codejock.AddChildItem(pgiDisplaySettings, PropertyItemType.PropertyItemCategory, "Property Grid Settings", string.Empty, 0, true, false, false, false);
				pgiPropertyGridStyle = Codejock.AddChildItem(pgiSettings, PropertyItemType.PropertyItemString, "Property Grid style", string.Empty, ITEM_PROPERTY_STYLE, true, false, false, false);
				AddConstraints(pgiPropertyGridStyle, TransPropertyStyle);

				// setup the docking pane setting
				pgiSettings = Codejock.AddChildItem(pgiDisplaySettings, PropertyItemType.PropertyItemCategory, "Docking Pane Settings", string.Empty, 0, true, false, false, false);
				pgiSplitterStyle = Codejock.AddChildItem(pgiSettings, PropertyItemType.PropertyItemString, "Splitter Style", string.Empty, ITEM_SPLITTER_STYLE, true, false, false, false);
				AddConstraints(pgiSplitterStyle, TransSplitterStyle);

				pgiSplitterSize = Codejock.AddChildItem(pgiSettings, PropertyItemType.PropertyItemString, "Splitter Size", string.Empty, ITEM_SPLITTER_SIZE, true, false, false, false);
				AddConstraints(pgiSplitterSize, TransSplitterSize);

				pgiTabAppearance = Codejock.AddChildItem(pgiSettings, PropertyItemType.PropertyItemString, "Tab Appearance", string.Empty, ITEM_TAB_STYLE, true, false, false, false);
				AddConstraints(pgiTabAppearance, TransTabStyle);

				pgiDockingTheme  = Codejock.AddChildItem(pgiSettings, PropertyItemType.PropertyItemString, "Docking Theme", string.Empty, ITEM_PANE_STYLE, true, false, false, false);
				AddConstraints(pgiDockingTheme, TransPaneStyle);

				// setup the toolbars
				pgiSettings = Codejock.AddChildItem(pgiDisplaySettings, PropertyItemType.PropertyItemCategory, "Toolbar Settings", string.Empty, 0, true, false, false, false);
				pgiToolbarTheme = Codejock.AddChildItem(pgiSettings, PropertyItemType.PropertyItemString, "Toolbar theme", string.Empty, ITEM_TOOLBAR_STYLE, true, false, false, false);
				AddConstraints(pgiToolbarTheme, TransToolbarTheme);
				#endregion
			}
			catch (Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				throw exc;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, MethodName, Start); }
			}
		}

		/// <summary>
		/// Loads the style resources for the chosen overall and color themes into both global
		/// settings objects. It then locks or unlocks the six dependent style items and restyles
		/// the form through SetOptions. It runs on load, after reset and after four kinds of grid
		/// edit.
		/// </summary>
		private void SetupScreen()
		{
			DateTime Start = System.DateTime.Now;
			string MethodName = "SetupScreen";
			if (LogClass.LogRequired) { Start = LogClass.WriteMethodStart(ClassName, MethodName); }

			try
			{
				// Only OverallVisualTheme 3 selects the first dll and base name; every other
				// value, including 0, uses the second.
				string XtremeControlStyle = @"controls\" + ((OverallVisualTheme == 3) ? "Office2010.dll" : "Office2007.dll");
				string BaseColor = ((OverallVisualTheme == 3) ? "Office2010" : "Office2007");
				string IniFile = string.Empty;

				// ColorTheme 0 to 2 pick Blue, Black and Aqua, and 3 or any other value falls to
				// Silver. Example: OverallVisualTheme 3 with ColorTheme 1 loads the theme-3 base
				// name followed by Black.ini.
				switch(ColorTheme)
				{
					case 0:
						IniFile = BaseColor + "Blue.ini";
						break;
					case 1:
						IniFile = BaseColor + "Black.ini";
						break;
					case 2:
						IniFile = BaseColor + "Aqua.ini";
						break;
					default:
						IniFile = BaseColor + "Silver.ini";
						break;
				}
				// Both libraries load the same dll and ini, so the toolbar and grid share one
				// look.
				myCommandBar.ResourceImages.LoadFromFile(XtremeControlStyle,IniFile);
				myPropertyGrid.ResourceImages.LoadFromFile(XtremeControlStyle,IniFile);

				//if the user changes to anything other than the Office 2003 theme, then change the rest 
				//of the drop down list to match the style
				if (OverallVisualTheme == 0)
				{
					//enable the items
					pgiShortcutBarStyle.ReadOnly = false;
					// Only OverallVisualTheme 0 leaves the six style items editable, and it keeps
					// whatever values the user picked.
					pgiColumnStyle.ReadOnly = false;
					pgiPropertyGridStyle.ReadOnly = false;
					pgiTabAppearance.ReadOnly = false;
					pgiDockingTheme.ReadOnly = false;
					pgiToolbarTheme.ReadOnly = false;
				}
				else
				{
					// change the display settings
					pgiShortcutBarStyle.ReadOnly = true;
					pgiColumnStyle.ReadOnly = true;
					pgiPropertyGridStyle.ReadOnly = true;
					pgiTabAppearance.ReadOnly = true;
					pgiDockingTheme.ReadOnly = true;
					pgiToolbarTheme.ReadOnly = true;

					// Any other theme overwrites the working fields with a fixed set and rewrites
					// the grid captions to match. Case 2 and the default branch differ only in
					// ShortcutStyle, 3 against 4, and the default covers 3 and any unexpected
					// value.
					switch (OverallVisualTheme)
					{
						case 1:
							ShortcutStyle = 2;
							ColumnStyle = 2;
							PropertyStyle = 4;
							TabStyle = 3;
							PaneStyle = 5;
							ToolbarStyle = 2;
							break;

						case 2:
							ShortcutStyle = 3;
							ColumnStyle = 3;
							PropertyStyle = 5;
							TabStyle = 4;
							PaneStyle = 6;
							ToolbarStyle = 3;
							break;

						default:
							ShortcutStyle = 4;
							ColumnStyle = 3;
							PropertyStyle = 5;
							TabStyle = 4;
							PaneStyle = 6;
							ToolbarStyle = 3;
							break;
					}
					// Example: OverallVisualTheme 1 sets PropertyStyle to 4, so the grid shows
					// TransPropertyStyle[4] and SetOptions takes its case 4.
					pgiShortcutBarStyle.Value = TransShortcutStyle[ShortcutStyle];
					pgiColumnStyle.Value = TransColumnStyle[ColumnStyle];
					pgiPropertyGridStyle.Value = TransPropertyStyle[PropertyStyle];
					pgiTabAppearance.Value = TransTabStyle[TabStyle];
					pgiDockingTheme.Value = TransPaneStyle[PaneStyle];
					pgiToolbarTheme.Value = TransToolbarTheme[ToolbarStyle];
				}
				// Set Options
				SetOptions();
			}
			catch (Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				throw exc;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, MethodName, Start); }
			}
		}


		/// <summary>
		/// Function to translate the form
		/// </summary>
		private void TranslateForm()
		{
			DateTime Start = System.DateTime.Now;
			string MethodName = "TranslateForm";
			if (LogClass.LogRequired) { Start = LogClass.WriteMethodStart(ClassName, MethodName); }

			// Fills each caption array with translated text. The position of each caption is the
			// stored option index, so SetOptions, SetupScreen and the GetIndex defaults all depend
			// on this order. The grid shows these strings, and edits are matched back against the
			// same strings.
			try
			{
				// Translate the form
				this.Text = Helper.Translate(this.Text);

				// overall visual theme
				TransOverallVisualTheme[0] = Helper.Translate("{none}");
				TransOverallVisualTheme[1] = Helper.Translate("Office 2003");
				TransOverallVisualTheme[2] = Helper.Translate("Office 2007");
				TransOverallVisualTheme[3] = Helper.Translate("Office 2010");

				// Color combo
				TransColorTheme[0] = Helper.Translate("Blue");
				// These positions match the ini suffixes chosen in SetupScreen: 0 Blue, 1 Black, 2
				// Aqua, 3 Silver.
				TransColorTheme[1] = Helper.Translate("Black");
				TransColorTheme[2] = Helper.Translate("Aqua");
				TransColorTheme[3] = Helper.Translate("Silver");

				// Shortcut Style
				TransShortcutStyle[0] = Helper.Translate("Office 2000");
				TransShortcutStyle[1] = Helper.Translate("Office XP");
				TransShortcutStyle[2] = Helper.Translate("Office 2003");
				TransShortcutStyle[3] = Helper.Translate("Office 2007");
				TransShortcutStyle[4] = Helper.Translate("Office 2010");

				// Column style
				TransColumnStyle[0] = Helper.Translate("Explorer");
				TransColumnStyle[1] = Helper.Translate("Flat");
				TransColumnStyle[2] = Helper.Translate("Office 2003");
				TransColumnStyle[3] = Helper.Translate("Office 2007");
				TransColumnStyle[4] = Helper.Translate("Shaded");

				// Property style
				TransPropertyStyle[0] = Helper.Translate("Cool");
				// This order matches the PropertyStyle cases in SetOptions.
				TransPropertyStyle[1] = Helper.Translate("Default");
				TransPropertyStyle[2] = Helper.Translate("Delphi");
				TransPropertyStyle[3] = Helper.Translate("Native Windows XP");
				TransPropertyStyle[4] = Helper.Translate("Office 2003");
				TransPropertyStyle[5] = Helper.Translate("Office 2007");
				TransPropertyStyle[6] = Helper.Translate("Office XP");
				TransPropertyStyle[7] = Helper.Translate("Simple");
				TransPropertyStyle[8] = Helper.Translate("Whidbey");

				// Splitter Style
				TransSplitterStyle[0] = Helper.Translate("3D");
				TransSplitterStyle[1] = Helper.Translate("Flat");
				TransSplitterStyle[2] = Helper.Translate("Gradient");
				TransSplitterStyle[3] = Helper.Translate("Gripper Office 2003");
				TransSplitterStyle[4] = Helper.Translate("Gripper Office XP");
				TransSplitterStyle[5] = Helper.Translate("Soft 3D");

				// Splitter Size
				TransSplitterSize[0] = Helper.Translate("Normal");
				TransSplitterSize[1] = Helper.Translate("Medium");
				TransSplitterSize[2] = Helper.Translate("Large");

				// Tab Style
				TransTabStyle[0] = Helper.Translate("Excel");
				TransTabStyle[1] = Helper.Translate("Flat");
				TransTabStyle[2] = Helper.Translate("Property Page");
				TransTabStyle[3] = Helper.Translate("Property Page 2003");
				TransTabStyle[4] = Helper.Translate("Property Page 2007");
				TransTabStyle[5] = Helper.Translate("Property Page Access 2007");
				TransTabStyle[6] = Helper.Translate("Property Page Flat");
				TransTabStyle[7] = Helper.Translate("Property Page Selected");
				TransTabStyle[8] = Helper.Translate("State Buttons");
				TransTabStyle[9] = Helper.Translate("Visio");
				TransTabStyle[10] = Helper.Translate("Visual Studio");
				TransTabStyle[11] = Helper.Translate("Visual Studio 2005");

				// Pane Style
				TransPaneStyle[0] = Helper.Translate("Default");
				TransPaneStyle[1] = Helper.Translate("Explorer");
				TransPaneStyle[2] = Helper.Translate("Grippered");
				TransPaneStyle[3] = Helper.Translate("Native Windows XP");
				TransPaneStyle[4] = Helper.Translate("Office");
				TransPaneStyle[5] = Helper.Translate("Office 2003");
				TransPaneStyle[6] = Helper.Translate("Office 2007");
				TransPaneStyle[7] = Helper.Translate("Outlook 2007");
				TransPaneStyle[8] = Helper.Translate("Shortcut Bar 2003");
				TransPaneStyle[9] = Helper.Translate("Visio");
				TransPaneStyle[10] = Helper.Translate("Visual Studio 2005");
				TransPaneStyle[11] = Helper.Translate("Whidbey");
				TransPaneStyle[12] = Helper.Translate("Word 2007");

				// toolbar theme
				TransToolbarTheme[0] = Helper.Translate("Native Windows XP");
				// This order matches the ToolbarStyle cases in SetOptions.
				TransToolbarTheme[1] = Helper.Translate("Office 2000");
				TransToolbarTheme[2] = Helper.Translate("Office 2003");
				TransToolbarTheme[3] = Helper.Translate("Office 2007");
				TransToolbarTheme[4] = Helper.Translate("Office XP");
				TransToolbarTheme[5] = Helper.Translate("Ribbon");
				TransToolbarTheme[6] = Helper.Translate("Visual Studio 2008");
				TransToolbarTheme[7] = Helper.Translate("Whidbey");
			}
			catch (Exception exc)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, MethodName, exc.Message, Start);
				}

				throw exc;
			}
			finally
			{
				if (LogClass.LogRequired) { LogClass.WriteMethodEnd(ClassName, MethodName, Start); }
			}
		}

		#endregion
	}
}
