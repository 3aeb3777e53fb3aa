/*
 * For one site chosen from a drop-down, builds a grouped report tree of the site's OLAP data
 * source views, dimensions and cubes, its SQL stored procedures, functions, tables and views, and
 * the analysis objects in use. Each object is checked against master-database catalogue lists and
 * labelled with Copy or Add, Delete and Maintain hyperlink text. LoadItems fills the site list and
 * resets it to the placeholder. SelectSiteOlapAdmin then reads the chosen site's row, calls
 * GetDatabaseObjectSets to fill the dataset fields, and runs the Add methods, which nest
 * linked-item rows under each object. Master lists are fetched once and kept; OLAP and SQL lists
 * are refetched on every site change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using XtremeReportControl;
using XtremePropertyGrid;
using XtremeDockingPane;
using System.Data;
using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
	/// <summary>
	/// A list-and-details maintenance view built on ControlTemplate, whose base class calls the
	/// overridden hooks below. Nearly every method uses the same wrapper: it logs the start, logs
	/// and rethrows any exception, and logs the end when LogClass.LogRequired is set.
	/// SetupPropertyGrid and TranslateForm must have run before the tree is built, because the tree
	/// code writes to the grid items and compares against TransSelectSite.
	/// </summary>
	public class FormOlapObjects : ControlTemplate
	{
		#region Constants

		/// <summary>
		/// Report column indexes. SetupReportControl creates the columns with these indexes in this
		/// order, and the values passed to every Codejock.AddRecord call line up with them:
		/// description, copy or add link, delete or maintain link, object type, data source view,
		/// id, record type code.
		/// </summary>
		private const int COLUMN_DESCRIPTION = 0;
		private const int COLUMN_COPY = 1;
		private const int COLUMN_DELETE = 2;
		private const int COLUMN_STANDARD = 3;
		private const int COLUMN_DSV = 4;
		private const int COLUMN_ID = 5;
		private const int COLUMN_TYPE = 6;

		/// <summary>
		/// Ids given to the four property grid items created in SetupPropertyGrid; they start at 1
		/// and follow the display order of the items.
		/// </summary>
		private const int ITEM_DESCRIPTION = 1;
		private const int ITEM_OLAP_SERVER_NAME = 2;
		private const int ITEM_OLAP_SERVER_VER = 3;
		private const int ITEM_OLAP_DATABASE = 4;

		#endregion

		#region Fields

		//Local Only
		//
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Site rows loaded by LoadItems. SelectSiteOlapAdmin searches their SiteDetails table by
		/// description to find the chosen site's server, database and login settings.
		/// </summary>
		private System.Data.DataSet dsValidSiteList;
		private string LastOlapServer;
		/// <summary>
		/// OLAP objects of the selected site, read from the tables OlapDataSourceViews,
		/// OlapDimensions and OlapCubes; replaced on every call to GetDatabaseObjectSets.
		/// </summary>
		private System.Data.DataSet dsOlapDbList;
		/// <summary>
		/// Master catalogue lists, loaded only while the field is null, so they are read once per
		/// form instance and reused for every site. They decide whether a site object is known,
		/// standard or custom.
		/// </summary>
		private System.Data.DataSet dsMasterDBCubes;
		private System.Data.DataSet dsMasterDbDimensions;
		private System.Data.DataSet dsMasterDbObjects;
		private System.Data.DataSet dsMasterDbProcedures;
		private System.Data.DataSet dsMasterDbFunctions;
		private System.Data.DataSet dsMasterDbTables;
		private System.Data.DataSet dsMasterDbViews;
		/// <summary>
		/// SQL objects of the selected site's database, read from each dataset's first table and
		/// refetched for every site selection.
		/// </summary>
		private System.Data.DataSet dsSiteDbProcedures;
		private System.Data.DataSet dsSiteDbFunctions;
		private System.Data.DataSet dsSiteDbTables;
		private System.Data.DataSet dsSiteDbViews;

		//Codejock Local Controls
		//
		private PropertyGridItem pgiObjectGroup;
		/// <summary>
		/// Grid items created in SetupPropertyGrid. ClearDetails, SetPgItemsState and
		/// SelectSiteOlapAdmin dereference them, so the grid must be set up before any of these
		/// runs.
		/// </summary>
		private PropertyGridItem pgiDescription;
		private PropertyGridItem pgiServerName;
		private PropertyGridItem pgiServerVer;
		private PropertyGridItem pgiDatabaseName;

		//Critical Translated Strings Used Locally Only
		// 
		string TransSelectSite;
		/// <summary>
		/// Translated labels filled in TranslateForm. TransSelectSite is both the first site list
		/// entry and the marker SelectSiteOlapAdmin compares against to detect that no site is
		/// chosen. The others become the hyperlink and object type texts written into the tree
		/// rows.
		/// </summary>
		string TransUnknown;
		string TransAdd;
		string TransCopy;
		string TransDelete;
		string TransObjectCount;
		string TransMaintain;

		#endregion

		#region Public Methods

		/// <summary>
		/// Disposes the designer component container only on an explicit dispose and when it
		/// exists, then lets the base class release its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Public Methods

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer setup: suspends layout and control initialisation, restores the report
		/// control's saved ActiveX state from the form resources, sets size and scaling, then ends
		/// initialisation and resumes layout.
		/// </summary>
		private void InitializeComponent()
		{
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOlapObjects));
      ((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).BeginInit();
      this.pnlList.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.repList)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pgDetail)).BeginInit();
      this.pnlDetails.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).BeginInit();
      this.SuspendLayout();
      // 
      // repList
      // 
      this.repList.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repList.OcxState")));
      // 
      // FormOlapObjects
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "FormOlapObjects";
      this.Size = new System.Drawing.Size(710, 726);
      ((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).EndInit();
      this.pnlList.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.repList)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pgDetail)).EndInit();
      this.pnlDetails.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.ImageManager)).EndInit();
      this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code

		#region Public Methods

		//The name of the class for logging purposes.
		private string ClassName = "BELMEVEL.Analytics.FormOlapObjects";

		//Constructor for the child class.
		//Initializes and prepares controls for use.
		//
		public FormOlapObjects(Classes.ControlType Type)
		{
			// Must run first so repList and the other inherited controls exist before anything
			// below touches them.
			InitializeComponent();

			// Captured only for exception logging; unlike the other methods, the constructor logs
			// nothing on normal start or end.
			DateTime StartTime = DateTime.Now;
			string MethodName = "FormOlapObjects";

			try
			{
				// Stores the control type passed by the caller; it is set before CreateObjects
				// runs.
				ChildControl = Type;

				//Create Objects
				//
				CreateObjects();

				//Override TabelControl Defaults
				//
				repList.MultipleSelection = true;
				// The footer carries the object count text that SelectSiteOlapAdmin writes after
				// each rebuild. Multiple selection is allowed, though ShowSelected only reads the
				// first selected row.
				repList.ShowFooter = true;
			}
			catch (System.Exception ex)
			{
				// A failure is logged with its start time and then rethrown, so the caller still
				// receives the exception.
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
		}

		//Called by the window creation process.
		//Creates all GUI controls for the window.
		//
		public override void CreateChildControl()
		{
			// When logging is on, StartTime is replaced by the value WriteMethodStart returns, so
			// the end and exception entries are timed from the same point.
			DateTime StartTime = DateTime.Now;
			string MethodName = "CreateChildControl";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				// Wait cursor during setup. The Details pane is created docked at the bottom only
				// when FindPane returns null, so a second call reuses the existing pane instead of
				// creating another.
				this.Cursor = Cursors.WaitCursor;

				//Setup Property Pane
				//
				if (DockingPaneManager.FindPane((int)ControlPanes.Details) == null)
					DockingPaneManager.CreatePane((int)ControlPanes.Details,
						300,
						150,
						DockingDirection.DockBottomOf,
						null);
				// Selecting is skipped when the user has closed the pane, so a close is not undone
				// here.
				if (!DockingPaneManager.FindPane((int)ControlPanes.Details).Closed)
					DockingPaneManager.FindPane((int)ControlPanes.Details).Select();

				//Hide this Panel until we have somwthing to display
				//
				pnlDetails.Visible = false;

				// Base setup runs only after the pane exists and the details panel has been
				// hidden.
				base.CreateChildControl();
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
				// Runs in finally, so InitalLoad is cleared and the cursor restored even when
				// setup throws.
				InitalLoad = false;

				this.Cursor = Cursors.Default;
			}
		}

		//Prepares this control to user control.
		//Either loads or displays it.
		public override void LoadControl()
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "LoadControl";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				this.Cursor = Cursors.WaitCursor;
				// InitalLoad is true only while base.LoadControl runs; the finally block resets it
				// whether or not the load succeeds.
				InitalLoad = true;
				base.LoadControl();
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
				InitalLoad = false;

				this.Cursor = Cursors.Default;
			}
		}

		//Stores setting for the current control after closure.
		//
		public override void SaveControlSettings()
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "SaveControlSettings";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				// Only forwards to the base class, adding timing and exception logging.
				base.SaveControlSettings();
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		#endregion Public Methods

		#region Protected Methods

		//Attaches the HWND to each pane created and is used
		//in conjunction with focus logic.
		//
		protected override void AttachPaneEvent(XtremeDockingPane.Pane Item)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "AttachPaneEvent";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				// Only the Details pane is bound, to the details panel's window handle; panes with
				// any other id are left untouched.
				if (Item.Id == (int)ControlPanes.Details)
					Item.Handle = (int)this.pnlDetails.Handle;
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Clears all detail controls.
		//
		protected override void ClearDetails()
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "ClearDetails";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				// -1 marks that no row is selected.
				SelectedIndex = -1;

				pgiDescription.Value = string.Empty;
				pgiServerName.Value = string.Empty;
				pgiServerVer.Value = string.Empty;
				pgiDatabaseName.Value = string.Empty;

				// Empty error text removes any error marking left on each item from an earlier
				// edit.
				SetPgItemErrorState(pgiDescription, string.Empty);
				SetPgItemErrorState(pgiServerName, string.Empty);
				SetPgItemErrorState(pgiServerVer, string.Empty);
				SetPgItemErrorState(pgiDatabaseName, string.Empty);

				//Save State
				//
				SaveRequired = false;
				// The unsaved flag is cleared and GetCurrentValues runs after the items are
				// blanked, so whatever it records reflects the empty grid and not the previous
				// site.
				GetCurrentValues();
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Performed cleanup when a single pane is closed.
		//
		public override void ClosePane()
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "ClosePane";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				// Only forwards to the base class with timing and exception logging.
				base.ClosePane();
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Loads settings for the this control from the database to
		//remember the state on closure.
		//
		protected override void LoadControlSettings()
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "LoadControlSettings";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				// Only forwards to the base class with timing and exception logging.
				base.LoadControlSettings();
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Called form the LoadControl method and sets up all the items
		//for user consumption.
		//
		protected override void LoadItems()
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "LoadItems";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				// Wait cursor while the site list is fetched; the finally block restores the
				// default cursor.
				this.Cursor = Cursors.WaitCursor;

				//Reset
				//
				LastOlapServer = string.Empty;

				//Load Site List
				//
				btnSiteList.Clear();
				// The placeholder takes list index 1 and sites are numbered from 2 upward in table
				// order; for example, three sites get 2, 3 and 4.
				btnSiteList.AddItem(TransSelectSite, 1);

				int Index = 2;
				// The site list is refetched on every load and kept in dsValidSiteList for
				// SelectSiteOlapAdmin's later lookup.
				dsValidSiteList = Helper.MasterDbObj().Site.SelectAll();

				// Site entries are added only when the error check returns an empty or null
				// message; on error the list holds just the placeholder.
				if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(dsValidSiteList, true, false, this.ParentForm, MsgClass.Item(160))))
				{
					// When SaveBuildAndBOInfo is set, the raw site dataset is also written to a
					// debug XML file.
					if (Helper.SaveBuildAndBOInfo)
						Helper.SaveDebugFile(dsValidSiteList, "MaintainOlapObjects_ListOfSites.xml", "");

					// Each row's Site_Description becomes a list entry, and the same description
					// is later used to find the row again.
					DataTable dtSite = dsValidSiteList.Tables["SiteDetails"];

					foreach (DataRow drSite in dtSite.Rows)
					{
						btnSiteList.AddItem(drSite["Site_Description"].ToString(), Index++);
					}
				}
				// Text and index are reset to the placeholder, so the following
				// SelectSiteOlapAdmin takes its no-site branch and leaves the tree and details
				// empty.
				btnSiteList.Text = TransSelectSite;
				btnSiteList.ListIndex = 1;

				SelectSiteOlapAdmin();

			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
				this.Cursor = Cursors.Default;
			}
		}

		//Reloads the list after a save.
		//
		protected override void RefreshList()
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "RefreshList";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				// The current record's column 0 text is kept so the same row can be found again
				// after the reload; it stays empty when nothing was current.
				string s = string.Empty;

				if (CurrentRecord != null)
				{
					s = ((CurrentRecord)[0]).Value.ToString();
				}
				// LoadItems resets the site list to the placeholder, so the chosen site's text and
				// index are saved first and written back afterwards.
				string SiteText = btnSiteList.Text;
				int SiteIndex = btnSiteList.ListIndex;
				LoadItems();
				btnSiteList.Text = SiteText;
				btnSiteList.ListIndex = SiteIndex;
				// An empty first value plus the saved key makes SelectRow rebuild the tree for the
				// restored site and reselect the row whose description equals s. If s is also
				// empty, both values are empty and the first non-group row is selected instead.
				SelectRow(new string[] { string.Empty, s });
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Retrieves the required row based on the values passed.
		//
		protected override void SelectRow(params string[] SelectValues)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "SelectRow";
			// At least two values are required; a shorter array throws before logging starts.
			string Value1 = SelectValues[0];
			string Value2 = SelectValues[1];

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName, Value1, Value2);
			try
			{
				// The tree is rebuilt from the site list's current text before searching, so
				// matching always runs over fresh records.
				SelectSiteOlapAdmin();
				// The existing selection is cleared so only the matched row ends up selected.
				repList.SelectedRows.DeleteAll();

				for (int i = 0; i < repList.Rows.Count; i++)
				{
					// Group rows are skipped and never take part in matching.
					if (!repList.Rows[i].GroupRow)
					{
						// With both values empty, the first non-group row is selected and the loop
						// stops; CurrentRecord is not updated in this case.
						if (string.IsNullOrEmpty(Value1) && string.IsNullOrEmpty(Value2))
						{
							repList.Rows[i].Selected = true;
							break;
						}
						else
						{
							// Otherwise only Value2 is compared, ordinally and case-sensitively,
							// against column 0. The first equal row becomes selected and current.
							// Value1 matters only for the both-empty test and the log entry.
							if (string.Compare(repList.Rows[i].Record[0].Value.ToString(), Value2) == 0)
							{
								repList.Rows[i].Selected = true;
								CurrentRecord = repList.Rows[i].Record;
								break;
							}
						}
					}
				}

				// ShowSelected runs only when a row was selected; with no match the details are
				// left as the rebuild set them.
				if (repList.SelectedRows.Count > 0)
					ShowSelected();
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Loads the OLAP and database objects of the selected site.
		//
		protected override void SelectSiteOlapAdmin()
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "SelectSiteOlapAdmin";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				this.Cursor = Cursors.WaitCursor;
				// Every call starts from an empty tree; all records are rebuilt from scratch.
				repList.Records.DeleteAll();
				int ObjectCount = 0;

				// The site list still showing the translated placeholder means no site is chosen:
				// details and footer are cleared, and the tree stays empty.
				if (string.Compare(btnSiteList.Text, TransSelectSite) == 0)
				{
					ClearDetails();

					repList.SelectedRows.DeleteAll();
					repList.Columns[(int)ItemColumnsAdminTool.Description].FooterText = string.Empty;
				}
				else
				{
					string SiteDescription = string.Empty;
					string OlapServerName;
					string OlapDatabaseName;
					string SqlServerName;
					string SqlDatabaseName;
					string UserId;
					string Password;
					bool UseNtSecurity;
					int OlapVersion;
					int SiteId;

					// Sites are found by description with an ordinal compare. The first row whose
					// Site_Description equals the list text is used and the loop stops, so a later
					// row with the same description is never reached.
					DataTable dtSite = dsValidSiteList.Tables["SiteDetails"];

					foreach (DataRow drSite in dtSite.Rows)
					{
						SiteDescription = drSite["Site_Description"].ToString();
						if (string.Compare(btnSiteList.Text, SiteDescription) == 0)
						{
							// The grid shows the site description, OLAP server and OLAP database;
							// the same values also feed the object lookups below.
							pgiDescription.Value = SiteDescription;
							pgiServerName.Value = OlapServerName = drSite["Site_OLAPServer"].ToString();
							pgiDatabaseName.Value = OlapDatabaseName = drSite["Site_OLAPDatabase"].ToString();

							SqlServerName = drSite["Site_SQLServer"].ToString();
							SqlDatabaseName = drSite["Site_SQLDatabase"].ToString();
							UserId = drSite["Site_SQLLoginId"].ToString();
							Password = drSite["Site_SQLPassword"].ToString();
							// The stored password is decrypted only when non-empty; an empty one
							// is passed on unchanged.
							if (!string.IsNullOrEmpty(Password))
							{
								Password = GlobalHelper.DecryptString(Password);
							}
							// TryParse leaves false or 0 when the text does not parse, so a bad
							// value gives NT security off, version 0 or site id 0.
							bool.TryParse(drSite["Site_SQLUseNtSecurity"].ToString(), out UseNtSecurity);

							int.TryParse(drSite["Site_OLAPVersion"].ToString(), out OlapVersion);
							int.TryParse(drSite["Site_Id"].ToString(), out SiteId);

							//Actual olap version
							//
							switch (OlapVersion)
							{
								// Known version numbers map to a display name. Any other value,
								// including 0 from a failed parse, leaves the version item holding
								// its previous text, because this branch does not clear it.
								case (int)OlapApplicationVersion.AnalysisServer2005_v9:
									pgiServerVer.Value = "Analysis Server 2005";
									break;

								case (int)OlapApplicationVersion.AnalysisServer2008_v10:
									pgiServerVer.Value = "Analysis Server 2008";
									break;

								case (int)OlapApplicationVersion.AnalysisServer2012_v11:
									pgiServerVer.Value = "Analysis Server 2012";
									break;
							}

							// Top-level record for the site: description in column 0, empty action
							// and type columns, the site id in the Id column and SITE as its
							// record type. All object groups hang under it.
							ReportRecord RecSite = Codejock.AddRecord(repList,
														SiteDescription,
														string.Empty,
														string.Empty,
														string.Empty,
														string.Empty,
														SiteId.ToString(),
														"SITE");
							
							// Expanded so the object groups are visible without a click.
							RecSite.Expanded = true;

							// Must run before the Add methods, which read the dataset fields it
							// fills.
							GetDatabaseObjectSets(OlapVersion, OlapServerName, OlapDatabaseName, SqlServerName, SqlDatabaseName, UseNtSecurity, UserId, Password);

							// Each Add method returns the number of top-level objects it listed;
							// linked sub-rows are not counted. For example, 2 data source views, 5
							// dimensions, 3 cubes and no other objects put 10 into the footer.
							ObjectCount += AddDataSourceViews(RecSite);
							ObjectCount += AddDimensions(RecSite);
							ObjectCount += AddCubes(RecSite);
							ObjectCount += AddProcedures(RecSite);
							ObjectCount += AddFunctions(RecSite);
							ObjectCount += AddTables(RecSite);
							ObjectCount += AddViews(RecSite);
							ObjectCount += AddAnalysisObjects(RecSite);

							repList.Columns[(int)ItemColumnsAdminTool.Description].FooterText = string.Concat(TransObjectCount, " ", ObjectCount.ToString());
							// Stops after the first matching site.
							break;
						}
					}
				}

				// Added records appear only after Populate runs. It also runs in the no-site
				// branch, so the emptied list is shown.
				repList.Populate();

				// The grid items are set back to read-only after every rebuild.
				SetPgItemsState(true);
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
				this.Cursor = Cursors.WaitCursor;
			}
		}

		//Sets up controls to writeable or read only.
		//
		protected override void SetPgItemsState(bool State)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "SetPgItemsState";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName, State);
			try
			{
				// true makes each item read-only with no flags; false makes it editable with an
				// edit box. All four items are treated alike.
				pgiDescription.ReadOnly = State;
				pgiDescription.Flags = State ? 0 : PropertyItemFlags.ItemHasEdit;

				pgiServerName.ReadOnly = State;
				pgiServerName.Flags = State ? 0 : PropertyItemFlags.ItemHasEdit;

				pgiServerVer.ReadOnly = State;
				pgiServerVer.Flags = State ? 0 : PropertyItemFlags.ItemHasEdit;

				pgiDatabaseName.ReadOnly = State;
				pgiDatabaseName.Flags = State ? 0 : PropertyItemFlags.ItemHasEdit;

			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Sets up the property grid control.
		//
		protected override void SetupPropertyGrid()
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "SetupPropertyGrid";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				// Base grid setup runs first; the category and items are then added to pgDetail.
				base.SetupPropertyGrid();

				// Category that holds the four site detail items.
				pgiObjectGroup = Codejock.AddCategory(pgDetail, "OLAP Object Details", true);

				// Each item is a string item with an empty initial value and its ITEM_ constant as
				// its id.
				pgiDescription = Codejock.AddChildItem(pgiObjectGroup, PropertyItemType.PropertyItemString,
														"Description", string.Empty, ITEM_DESCRIPTION,
														false, false, false, false);

				pgiServerName = Codejock.AddChildItem(pgiObjectGroup, PropertyItemType.PropertyItemString,
														"OLAP server name", string.Empty, ITEM_OLAP_SERVER_NAME,
														false, false, false, false);

				pgiServerVer = Codejock.AddChildItem(pgiObjectGroup, PropertyItemType.PropertyItemString,
														"OLAP server version", string.Empty, ITEM_OLAP_SERVER_VER,
														false, false, false, false);

				pgiDatabaseName = Codejock.AddChildItem(pgiObjectGroup, PropertyItemType.PropertyItemString,
														"OLAP Database", string.Empty, ITEM_OLAP_DATABASE,
														false, false, false, false);
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Sets up the ReportControl control.
		//
		protected override void SetupReportControl()
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "SetupReportControl";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				// Existing columns are removed first, so running setup again does not add a second
				// set.
				repList.Columns.DeleteAll();
				repList.PaintManager.NoItemsText = Helper.Translate("There are no OLAP Objects to show");
				// Clicks on the Copy, Add, Delete and Maintain hyperlink texts are routed to
				// repList_HyperlinkClick.
				repList.HyperlinkClick += new AxXtremeReportControl._DReportControlEvents_HyperlinkClickEventHandler(repList_HyperlinkClick);

				// Column indexes and creation order must match the COLUMN_ constants, since
				// records are filled by position. Copy and Delete have a blank header, and Id and
				// Type get a width of 10.
				Codejock.AddColumn(repList, COLUMN_DESCRIPTION, "Description", 300, true, false, true, true, true);
				Codejock.AddColumn(repList, COLUMN_COPY, Constants.Space, 80, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_DELETE, Constants.Space, 80, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_STANDARD, "Object Type", 80, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_DSV, "Data source view", 100, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_ID, "Id", 10, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_TYPE, "Type", 10, true, false, false, false, true);
				// Records are sorted on the description column.
				repList.SortOrder.Add(repList.Columns[0]);

			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Displays all the windows.
		//
		protected override void ShowAllPanes()
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "ShowAllPanes";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				// Shows the Details pane and then gives it focus.
				ShowChildPane((int)ControlPanes.Details);
				DockingPaneManager.FindPane((int)ControlPanes.Details).Select();
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Displays the selected row.
		//
		protected override void ShowSelected()
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "ShowSelected";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				// Loading is set for the rest of the call; the cursor is restored in finally,
				// including on the early return.
				this.Cursor = Cursors.WaitCursor;
				Loading = true;

				// With nothing selected or a group row selected, details are cleared, the detail
				// area is disabled and the grid is left read-only, then the method returns early.
				if (repList.SelectedRows.Count == 0
					|| repList.SelectedRows[0].GroupRow)
				{
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, MethodName, "Nothing selected");

					ClearDetails();
					SetDetailState(false);

					SetControlState();
					SetPgItemsState(true);

					return;
				}

				// A real record is selected: the detail area is enabled and its index and record
				// are stored as the current ones.
				SetDetailState(true);

				SelectedIndex = repList.SelectedRows[0].Index;
				CurrentRecord = repList.SelectedRows[0].Record;
				// Scrolls the selected row into view.
				repList.SelectedRows[0].EnsureVisible();
				ReportRecord rec = repList.SelectedRows[0].Record;

				int _Id = 0;
				// The id falls back to 0 when the Id column is empty or not numeric, as on group
				// and data source view rows.
				int.TryParse(rec[(int)ItemColumnsAdminTool.Id].Value.ToString(), out _Id);
				string _Name = rec[COLUMN_DESCRIPTION].Value.ToString();
				string _Type = rec[COLUMN_TYPE].Value.ToString();

				// The docking panes are redrawn to reflect the new detail state.
				DockingPaneManager.Refresh();
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
				this.Cursor = Cursors.Default;
			}
		}

		//Translates all labels to the required language.
		//
		protected override void TranslateForm()
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "TranslateForm";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				// The frame caption and Details pane title are translated; FindPane expects the
				// Details pane to exist already.
				DockingPaneManager.Options.FloatingFrameCaption = Helper.Translate("OLAP Database Objects");
				DockingPaneManager.FindPane((int)ControlPanes.Details).Title = Helper.Translate("Details");

				// The braces are part of the placeholder text. Both the list entry and
				// SelectSiteOlapAdmin's comparison use this translated value, so the no-site check
				// holds in any language.
				TransSelectSite = Helper.Translate("{Select a Site}");
				TransUnknown = Helper.Translate("Unknown");
				TransAdd = Helper.Translate("Add");
				TransCopy = Helper.Translate("Copy");
				TransDelete = Helper.Translate("Delete");
				TransMaintain = Helper.Translate("Maintain");
				TransObjectCount = Helper.Translate("Object Count: ");

				// Base translation runs after the local labels are set.
				base.TranslateForm();
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		#endregion

		#region Private Data Methods

		//Gets all possible datasets for OLAP and Database objects
		//
		private void GetDatabaseObjectSets(int OlapVersion, 
									string OlapServerName, 
									string OlapDatabaseName, 
									string SqlServerName, 
									string SqlDatabaseName, 
									bool UseNtSecurity, 
									string UserId, 
									string Password)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "GetDatabaseObjectSets";

			// The password is logged as asterisks of the same length; for example, an 8-character
			// password logs as eight asterisks. Password must be non-null here, because its Length
			// is read.
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName, OlapVersion,
										OlapServerName, OlapDatabaseName, 
										SqlServerName, SqlDatabaseName,
										UseNtSecurity, UserId, "".PadRight(Password.Length, '*'));
			try
			{
				//Master Database Lookups
				// 
				if (dsMasterDBCubes == null)
				{
					dsMasterDBCubes = Helper.MasterDbObj().Cube.SelectAll();

					// Each fetch is followed by an error check with its own message number; the
					// site lookups pass the database name into the message.
					Helper.CheckBusinessLayerError(dsMasterDBCubes, true, true, this.ParentForm, MsgClass.Item(220));
				}
				if (dsMasterDbDimensions == null)
				{
					dsMasterDbDimensions = Helper.MasterDbObj().Dimension.SelectAll();

					Helper.CheckBusinessLayerError(dsMasterDbDimensions, true, true, this.ParentForm, MsgClass.Item(221));
				}
				if (dsMasterDbObjects == null)
				{
					dsMasterDbObjects = Helper.MasterDbObj().AnalysisObject.SelectAll();

					Helper.CheckBusinessLayerError(dsMasterDbObjects, true, true, this.ParentForm, MsgClass.Item(222));
				}
				if (dsMasterDbProcedures == null)
				{
					// Master procedures come from the cube procedure list, so AddProcedures
					// matches site procedures against CubeProc_StoredProcedure names.
					dsMasterDbProcedures = Helper.MasterDbObj().Cube.CubeProcedure.SelectAll();

					Helper.CheckBusinessLayerError(dsMasterDbProcedures, true, true, this.ParentForm, MsgClass.Item(407));
				}
				if (dsMasterDbFunctions == null)
				{
					dsMasterDbFunctions = Helper.MasterDbObj().Function.SelectAll();

					Helper.CheckBusinessLayerError(dsMasterDbFunctions, true, true, this.ParentForm, MsgClass.Item(410));
				}
				if (dsMasterDbTables == null)
				{
					dsMasterDbTables = Helper.MasterDbObj().Table.SelectAll();

					Helper.CheckBusinessLayerError(dsMasterDbTables, true, true, this.ParentForm, MsgClass.Item(412));
				}
				if (dsMasterDbViews == null)
				{
					dsMasterDbViews = Helper.MasterDbObj().View.SelectAll();

					Helper.CheckBusinessLayerError(dsMasterDbViews, true, true, this.ParentForm, MsgClass.Item(414));
				}

				//OLAP Server Objects Lookups
				//
				dsOlapDbList = ServerUtilityTasks.GetOlapDatabaseObjects(OlapServerName, OlapDatabaseName, "");

				Helper.CheckBusinessLayerError(dsOlapDbList, true, true, this.ParentForm, MsgClass.Item(409, OlapDatabaseName));

				//Site Database Lookups
				//
				dsSiteDbProcedures = ServerUtilityTasks.GetStoredProcedures(SqlServerName, 
											SqlDatabaseName, UseNtSecurity, UserId, Password, "");

				Helper.CheckBusinessLayerError(dsSiteDbProcedures, true, true, this.ParentForm, MsgClass.Item(408, SqlDatabaseName));

				dsSiteDbFunctions = ServerUtilityTasks.GetFunctions(SqlServerName, 
											SqlDatabaseName, UseNtSecurity, UserId, Password, "");

				Helper.CheckBusinessLayerError(dsSiteDbFunctions, true, true, this.ParentForm, MsgClass.Item(411, SqlDatabaseName));
				
				dsSiteDbTables = ServerUtilityTasks.GetTables(SqlServerName, 
											SqlDatabaseName, UseNtSecurity, UserId, Password, "");

				Helper.CheckBusinessLayerError(dsSiteDbTables, true, true, this.ParentForm, MsgClass.Item(413, SqlDatabaseName));

				
				dsSiteDbViews = ServerUtilityTasks.GetViews(SqlServerName, 
											SqlDatabaseName, UseNtSecurity, UserId, Password, "");

				Helper.CheckBusinessLayerError(dsSiteDbViews, true, true, this.ParentForm, MsgClass.Item(415, SqlDatabaseName));

				
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}


		#endregion

		#region Private Detail Methods

		//Adds the Data Source View Objects
		//
		private int AddDataSourceViews(ReportRecord ParentRecord)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "AddDataSourceViews";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				string CurrentRowItem = string.Empty;
				string CopyRow = string.Empty;
				string DeleteRow = string.Empty;
				ReportRecord CurrentRetText = null;
				bool Standard;


				// Rows come from OlapDataSourceViews; they are not looked up in any master list.
				DataTable dtDimensions = dsOlapDbList.Tables["OlapDataSourceViews"];
				// With no rows the method returns 0 and adds no group row, so the empty category
				// is absent from the tree.
				int Total = dtDimensions.Rows.Count;

				//No Data Source View Objects Found
				//
				if (Total == 0)
					return 0;

				//add group row
				//
				ReportRecord newRec = Codejock.AddRecord(ParentRecord, 
					string.Format("Data Source Views ({0})", Total),
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					"GROUP_DSV");

				//Populate Sub Rows
				//
				foreach (DataRow drDimension in dtDimensions.Rows)
				{
					// DsvName is the display name of each data source view.
					CurrentRowItem = drDimension["DsvName"].ToString();

					// Standard only when the name equals this fixed string exactly (ordinal,
					// case-sensitive). A standard view gets no Delete link and an empty type text;
					// any other view shows TransCustom and Delete.
					Standard = (string.Compare(CurrentRowItem, "BELMEVEL ANALYTICS") == 0);

					//Row Display Item
					//
					CurrentRetText = Codejock.AddRecord(newRec,
						CurrentRowItem,
						CopyRow = TransCopy,
						DeleteRow = Standard ? string.Empty : TransDelete,
						CurrentRowItem = Standard ? string.Empty : TransCustom,
						string.Empty,
						string.Empty,
						"DSV");

					((CurrentRetText)[COLUMN_COPY]).Hyperlinks.AddHyperlink(0, CopyRow.Length);

					// The arguments above are evaluated left to right, so column 0 receives the
					// name before CurrentRowItem is reassigned to the type text. CopyRow and
					// DeleteRow keep the strings whose lengths size the hyperlinks; index 2 here
					// is COLUMN_DELETE.
					if (!string.IsNullOrEmpty(DeleteRow))
						((CurrentRetText)[2]).Hyperlinks.AddHyperlink(0, DeleteRow.Length);
				}

				// The count covers all data source views, standard or not.
				return Total;
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Adds the Dimension Objects
		//
		private int AddDimensions(ReportRecord ParentRecord)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "AddDimensions";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				string CurrentRowItem = string.Empty;
				string CopyRow = string.Empty;
				string DeleteRow = string.Empty;
				string DsvText = string.Empty;
				string ObjectTypeText = string.Empty;
				int CurrentRowId = 0;
				bool Standard = false;
				bool InDatabase = false;

				// Site dimensions come from OlapDimensions; with 0 rows the method returns 0
				// without a group row.
				DataTable dtDimensions = dsOlapDbList.Tables["OlapDimensions"];
				int Total = dtDimensions.Rows.Count;

				//No Dimension Objects Found
				//
				if (Total == 0)
					return 0;

				//add group row
				//
				ReportRecord newRec = Codejock.AddRecord(ParentRecord, 
					string.Format("Dimensions ({0})", Total),
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					"GROUP_DIM");

				//Populate Sub Rows
				//
				ReportRecord CurrentRetText = null;
				// The master dimension list used to classify each site dimension.
				DataTable dtMasterList = dsMasterDbDimensions.Tables["DimensionDetails"];

				foreach (DataRow drDimension in dtDimensions.Rows)
				{
					CurrentRowItem = drDimension["DimensionName"].ToString();
					DsvText = drDimension["DatasourceViewName"].ToString();

					// Reset for each row, so a dimension with no master match does not inherit the
					// previous row's id or flags.
					CurrentRowId = 0;
					Standard = InDatabase = false;

					// Linear search by exact, case-sensitive name; the first master row with that
					// name supplies the id and standard flag.
					foreach (DataRow drMasterDimension in dtMasterList.Rows)
					{
						if (string.Compare(CurrentRowItem, drMasterDimension["Dimension_Name"].ToString()) == 0)
						{
							int.TryParse(drMasterDimension["Dimension_Id"].ToString(), out CurrentRowId);
							// Standard when Dimension_Standard reads "true" ignoring case, for
							// example "True" from a boolean column.
							Standard = (string.Compare("true", drMasterDimension["Dimension_Standard"].ToString(), true) == 0);
							InDatabase = true;
							break;
						}
					}

					// Three cases: in the master list and standard gives empty type text; in the
					// master list but not standard gives TransCustom; absent from the master list
					// gives TransUnknown.
					ObjectTypeText = InDatabase ? (Standard ? string.Empty : TransCustom) : TransUnknown;

					// Copy for catalogued dimensions and Add for ones found only on the server.
					// Delete is offered whenever the type text is non-empty, so for custom or
					// unknown dimensions but never for standard ones.
					CopyRow = InDatabase ? TransCopy : TransAdd;
					DeleteRow = string.IsNullOrEmpty(ObjectTypeText) ? string.Empty : TransDelete;

					//Row Display Item
					//
					CurrentRetText = Codejock.AddRecord(newRec,
						CurrentRowItem,
						CopyRow,
						DeleteRow,
						ObjectTypeText,
						DsvText,
						CurrentRowId,
						"DIM");

					((CurrentRetText)[COLUMN_COPY]).Hyperlinks.AddHyperlink(0, CopyRow.Length);

					// Only non-empty Delete text gets a hyperlink; the Copy or Add text always
					// gets one spanning its full length.
					if (!string.IsNullOrEmpty(DeleteRow))
						((CurrentRetText)[COLUMN_DELETE]).Hyperlinks.AddHyperlink(0, DeleteRow.Length);

					// Linked cubes and analysis objects are looked up by the master id, which
					// stays 0 for an unknown dimension.
					AddDimensionsLinkedItems(CurrentRetText, CurrentRowId, CurrentRowItem);
				}

				return Total;
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Adds the Cube Objects
		//
		private int AddCubes(ReportRecord ParentRecord)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "AddCubes";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				string CurrentRowItem = string.Empty;
				string CopyRow = string.Empty;
				string DeleteRow = string.Empty;
				string DsvText = string.Empty;
				string ObjectTypeText = string.Empty;
				int CurrentRowId = 0;
				bool Standard = false;
				bool InDatabase = false;

				// Same classification as AddDimensions, applied to OlapCubes and the CubeDetails
				// master list; with 0 rows the method returns 0 without a group row.
				DataTable dtCubes = dsOlapDbList.Tables["OlapCubes"];
				int Total = dtCubes.Rows.Count;

				//No Cube Objects Found
				//
				if (Total == 0)
					return 0;

				//add group row
				//
				ReportRecord newRec = Codejock.AddRecord(ParentRecord, 
					string.Format("Cubes ({0})", Total),
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					"GROUP_CUB");

				//Populate Sub Rows
				//
				ReportRecord CurrentRetText = null;
				DataTable dtMasterList = dsMasterDBCubes.Tables["CubeDetails"];

				foreach (DataRow drDimension in dtCubes.Rows)
				{
					CurrentRowItem = drDimension["CubeName"].ToString();
					// The cube's data source view name fills the DSV column.
					DsvText = drDimension["DatasourceViewName"].ToString();

					CurrentRowId = 0;
					Standard = InDatabase = false;

					foreach (DataRow drMasterCube in dtMasterList.Rows)
					{
						if (string.Compare(CurrentRowItem, drMasterCube["Cube_Name"].ToString()) == 0)
						{
							int.TryParse(drMasterCube["Cube_Id"].ToString(), out CurrentRowId);
							Standard = (string.Compare("true", drMasterCube["Cube_Standard"].ToString(), true) == 0);
							InDatabase = true;
							break;
						}
					}

					// For example, a cube in the master list with Cube_Standard false shows
					// TransCustom with Copy and Delete, while one missing from the list shows
					// TransUnknown with Add and Delete.
					ObjectTypeText = InDatabase ? (Standard ? string.Empty : TransCustom) : TransUnknown;

					CopyRow = InDatabase ? TransCopy : TransAdd;
					DeleteRow = string.IsNullOrEmpty(ObjectTypeText) ? string.Empty : TransDelete;

					//Row Display Item
					//
					CurrentRetText = Codejock.AddRecord(newRec,
						CurrentRowItem,
						CopyRow,
						DeleteRow,
						ObjectTypeText,
						DsvText,
						CurrentRowId,
						"CUB");

					((CurrentRetText)[COLUMN_COPY]).Hyperlinks.AddHyperlink(0, CopyRow.Length);

					if (!string.IsNullOrEmpty(DeleteRow))
						((CurrentRetText)[COLUMN_DELETE]).Hyperlinks.AddHyperlink(0, DeleteRow.Length);

					// Linked dimensions, procedures and analysis objects are nested under the cube
					// row, looked up by its master id (0 if unknown).
					AddCubesLinkedItems(CurrentRetText, CurrentRowId, CurrentRowItem);
				}

				return Total;
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Adds the Linked Cubes/Analysis Objects for the Dimension Objects
		//
		private void AddDimensionsLinkedItems(ReportRecord ParentRecord, int objectId, string objectName)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "AddDimensionsLinkedItems";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName, objectId, objectName);
			try
			{
				// Cubes that use this dimension, fetched by its master id.
				DataSet dsCubesDimension = Helper.MasterDbObj().Cube.CubeDimension.SelectByDimension(objectId);

				Helper.CheckBusinessLayerError(dsCubesDimension, true, true, this.ParentForm, MsgClass.Item(406, objectName));

				DataTable dtCubesDimension = dsCubesDimension.Tables["CubeDimensionDetails"];
				int Total = dtCubesDimension.Rows.Count;

				// A group row is added only when links exist. Its Maintain text sits in the Delete
				// column and is hyperlinked over its full length.
				if (Total > 0)
				{
					ReportRecord newRec = Codejock.AddRecord(ParentRecord,
						string.Format("Linked Cubes ({0})", Total),
						string.Empty,
						TransMaintain,
						string.Empty,
						string.Empty,
						string.Empty,
						"GROUP_DIM_LINK_CUB");
					
					(newRec[COLUMN_DELETE]).Hyperlinks.AddHyperlink(0, TransMaintain.Length);
					int CurrentRowId = 0;
					string CurrentRowItem = string.Empty;
					bool Standard;
					string DsvText = string.Empty;

					foreach (DataRow drDimension in dtCubesDimension.Rows)
					{
						int.TryParse(drDimension["Cube_Id"].ToString(), out CurrentRowId);
						CurrentRowItem = drDimension["Cube_Name"].ToString();
						Standard = (string.Compare("true", drDimension["Cube_Standard"].ToString(), true) == 0);
						// The custom marker goes into the Object Type column. Linked rows offer
						// only Copy, never Delete, and leave the DSV column empty.
						DsvText = Standard ? string.Empty : TransCustom;

						ReportRecord CurrentRetText = Codejock.AddRecord(newRec,
							CurrentRowItem,
							TransCopy,
							string.Empty,
							DsvText,
							string.Empty,
							CurrentRowId,
							"DIM_LINK_CUB");

						(CurrentRetText[COLUMN_COPY]).Hyperlinks.AddHyperlink(0, TransCopy.Length);
					}
				}

				//Analysis Objects
				//
				DataSet dsObjectDimensions = Helper.MasterDbObj().AnalysisObject.Dimensions.SelectByDimension(objectId);

				Helper.CheckBusinessLayerError(dsObjectDimensions, true, true, this.ParentForm, MsgClass.Item(405, objectName));

				// Analysis objects that use this dimension, read from
				// AnalysisObjectDimensionsDetails.
				DataTable dtObjectDimensions = dsObjectDimensions.Tables["AnalysisObjectDimensionsDetails"];
				Total = dtObjectDimensions.Rows.Count;

				if (Total > 0)
				{
					ReportRecord newRec = Codejock.AddRecord(ParentRecord,
						string.Format("Linked Analysis Objects ({0})", Total),
						string.Empty,
						TransMaintain,
						string.Empty,
						string.Empty,
						string.Empty,
						"GROUP_DIM_LINK_OBJ");

					(newRec[COLUMN_DELETE]).Hyperlinks.AddHyperlink(0, TransMaintain.Length);
					int CurrentRowId = 0;
					string CurrentRowItem = string.Empty;
					bool Standard;
					string DsvText = string.Empty;

					foreach (DataRow drDimension in dtObjectDimensions.Rows)
					{
						int.TryParse(drDimension["AnalysisObject_Id"].ToString(), out CurrentRowId);
						CurrentRowItem = drDimension["AnalysisObject_Name"].ToString();
						// For analysis objects, the standard flag is compared with "1", not
						// "true".
						Standard = (string.Compare("1", drDimension["AnalysisObject_Standard"].ToString(), true) == 0);
						DsvText = Standard ? string.Empty : TransCustom;

						ReportRecord CurrentRetText = Codejock.AddRecord(newRec,
							CurrentRowItem,
							TransCopy,
							string.Empty,
							DsvText,
							string.Empty,
							CurrentRowId,
							"DIM_LINK_OBJ");

						(CurrentRetText[COLUMN_COPY]).Hyperlinks.AddHyperlink(0, TransCopy.Length);
					}
				}
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Adds the Linked Dimensions/Procs/Analysis Objects for the Cube Objects
		//
		private void AddCubesLinkedItems(ReportRecord ParentRecord, int objectId, string objectName)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "AddCubesLinkedItems";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName, objectId, objectName);
			try
			{
				// Dimensions linked to the cube, fetched by cube id.
				DataSet dsCubesDimension = Helper.MasterDbObj().Cube.CubeDimension.Select(objectId) as DataSet;

				Helper.CheckBusinessLayerError(dsCubesDimension, true, true, this.ParentForm, MsgClass.Item(303, objectName));

				DataTable dtCubesDimension = dsCubesDimension.Tables["CubeDimensionDetails"];
				int Total = dtCubesDimension.Rows.Count;

				// As in the dimension links, the group row with its Maintain hyperlink appears
				// only when at least one link exists.
				if (Total > 0)
				{
					ReportRecord newRec = Codejock.AddRecord(ParentRecord,
						string.Format("Linked Dimensions ({0})", Total),
						string.Empty,
						TransMaintain,
						string.Empty,
						string.Empty,
						string.Empty,
						"GROUP_CUB_LINK_DIM");
					
					(newRec[COLUMN_DELETE]).Hyperlinks.AddHyperlink(0, TransMaintain.Length);
					int CurrentRowId = 0;
					string CurrentRowItem = string.Empty;
					bool Standard;
					string DsvText = string.Empty;

					foreach (DataRow drDimension in dtCubesDimension.Rows)
					{
						int.TryParse(drDimension["Dimension_Id"].ToString(), out CurrentRowId);
						CurrentRowItem = drDimension["Dimension_Name"].ToString();
						Standard = (string.Compare("true", drDimension["Dimension_Standard"].ToString(), true) == 0);
						DsvText = Standard ? string.Empty : TransCustom;

						ReportRecord CurrentRetText = Codejock.AddRecord(newRec,
							CurrentRowItem,
							TransCopy,
							string.Empty,
							DsvText,
							string.Empty,
							CurrentRowId,
							"CUB_LINK_DIM");

						(CurrentRetText[COLUMN_COPY]).Hyperlinks.AddHyperlink(0, TransCopy.Length);
					}
				}

				//Stored Procedures
				//
				DataSet dsCubesProcedure = Helper.MasterDbObj().Cube.CubeProcedure.Select(objectId) as DataSet;

				Helper.CheckBusinessLayerError(dsCubesProcedure, true, true, this.ParentForm, MsgClass.Item(302, objectName));

				// Stored procedures linked to this cube; each row is named by its
				// CubeProc_StoredProcedure value.
				DataTable dtCubesProcedure = dsCubesProcedure.Tables["CubeProcedureDetails"];
				Total = dtCubesProcedure.Rows.Count;

				if (Total > 0)
				{
					ReportRecord newRec = Codejock.AddRecord(ParentRecord,
						string.Format("Linked Stored Procedures ({0})", Total),
						string.Empty,
						TransMaintain,
						string.Empty,
						string.Empty,
						string.Empty,
						"GROUP_CUB_LINK_PRC");
					
					(newRec[COLUMN_DELETE]).Hyperlinks.AddHyperlink(0, TransMaintain.Length);
					int CurrentRowId = 0;
					string CurrentRowItem = string.Empty;
					bool Standard;
					string DsvText = string.Empty;

					foreach (DataRow drCube in dtCubesProcedure.Rows)
					{
						int.TryParse(drCube["CubeProc_Id"].ToString(), out CurrentRowId);
						CurrentRowItem = drCube["CubeProc_StoredProcedure"].ToString();
						Standard = (string.Compare("true", drCube["CubeProc_Standard"].ToString(), true) == 0);
						DsvText = Standard ? string.Empty : TransCustom;

						ReportRecord CurrentRetText = Codejock.AddRecord(newRec,
							CurrentRowItem,
							TransCopy,
							string.Empty,
							DsvText,
							string.Empty,
							CurrentRowId,
							"CUB_LINK_PRC");

						(CurrentRetText[COLUMN_COPY]).Hyperlinks.AddHyperlink(0, TransCopy.Length);
					}
				}
				//Analysis Objects
				//
				DataSet dsObjectCubes = Helper.MasterDbObj().AnalysisObject.Cubes.SelectByCube(objectId);

				Helper.CheckBusinessLayerError(dsObjectCubes, true, true, this.ParentForm, MsgClass.Item(301, objectName));

				// Analysis objects that use this cube, with the standard flag again compared with
				// "1".
				DataTable dtObjectCubes = dsObjectCubes.Tables["AnalysisObjectCubesDetails"];
				Total = dtObjectCubes.Rows.Count;

				if (Total > 0)
				{
					ReportRecord newRec = Codejock.AddRecord(ParentRecord,
						string.Format("Linked Analysis Objects ({0})", Total),
						string.Empty,
						TransMaintain,
						string.Empty,
						string.Empty,
						string.Empty,
						"GROUP_CUB_LINK_OBJ");

					(newRec[COLUMN_DELETE]).Hyperlinks.AddHyperlink(0, TransMaintain.Length);
					int CurrentRowId = 0;
					string CurrentRowItem = string.Empty;
					bool Standard;
					string DsvText = string.Empty;

					foreach (DataRow drObject in dtObjectCubes.Rows)
					{
						int.TryParse(drObject["AnalysisObject_Id"].ToString(), out CurrentRowId);
						CurrentRowItem = drObject["AnalysisObject_Name"].ToString();
						Standard = (string.Compare("1", drObject["AnalysisObject_Standard"].ToString(), true) == 0);
						DsvText = Standard ? string.Empty : TransCustom;

						ReportRecord CurrentRetText = Codejock.AddRecord(newRec,
							CurrentRowItem,
							TransCopy,
							string.Empty,
							DsvText,
							string.Empty,
							CurrentRowId,
							"CUB_LINK_OBJ");

						(CurrentRetText[COLUMN_COPY]).Hyperlinks.AddHyperlink(0, TransCopy.Length);
					}
				}

			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}


		//Adds the Procedure Objects
		//
		private int AddProcedures(ReportRecord ParentRecord)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "AddProcedures";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				string CurrentRowItem = string.Empty;
				string CopyRow = string.Empty;
				string DeleteRow = string.Empty;
				string DsvText = string.Empty;
				int CurrentRowId = 0;
				bool Standard = false;
				bool InDatabase = false;

				//Additonally filter non system procs
				//
				DataTable Procdures = dsSiteDbProcedures.Tables[0];
				// Excludes names starting with Dim_ or sysaf_. The query is deferred, so Count and
				// the foreach below each run it over the table.
				var results = from procedures in Procdures.AsEnumerable()
							  where !procedures.Field<string>("ROUTINE_NAME").StartsWith("Dim_")
							  && !procedures.Field<string>("ROUTINE_NAME").StartsWith("sysaf_")
							  select new
							  {
								  procedureName = procedures.Field<string>("ROUTINE_NAME"),
							  };

				// Only the filtered rows are counted; with none left the method returns 0 without
				// a group row.
				int Total = results.Count();

				//No Procedure Objects Found
				//
				if (Total == 0)
					return 0;

				//add group row
				//
				ReportRecord newRec = Codejock.AddRecord(ParentRecord, 
					string.Format("Stored Procedures ({0})", Total),
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					"GROUP_PRC");

				//Populate Sub Rows
				//
				ReportRecord CurrentRetText = null;
				// A procedure counts as known only if some cube procedure entry in the master list
				// has the same name.
				DataTable dtMasterList = dsMasterDbProcedures.Tables["CubeProcedureDetails"];

				foreach (var drProcedure in results)
				{
					CurrentRowItem = drProcedure.procedureName;

					CurrentRowId = 0;
					Standard = InDatabase = false;

					foreach (DataRow drMasterProc in dtMasterList.Rows)
					{
						// Exact, case-sensitive name match; the first matching entry wins.
						if (string.Compare(CurrentRowItem, drMasterProc["CubeProc_StoredProcedure"].ToString()) == 0)
						{
							int.TryParse(drMasterProc["CubeProc_Id"].ToString(), out CurrentRowId);
							Standard = (string.Compare("true", drMasterProc["CubeProc_Standard"].ToString(), true) == 0);
							InDatabase = true;
							break;
						}
					}

					// Same three-way type text as dimensions; for example, a procedure absent from
					// the master list shows TransUnknown with Add and Delete.
					DsvText = InDatabase ? (Standard ? string.Empty : TransCustom) : TransUnknown;

					CopyRow = InDatabase ? TransCopy : TransAdd;
					DeleteRow = string.IsNullOrEmpty(DsvText) ? string.Empty : TransDelete;

					//Row Display Item
					//
					CurrentRetText = Codejock.AddRecord(newRec,
						CurrentRowItem,
						CopyRow,
						DeleteRow,
						DsvText,
						string.Empty,
						CurrentRowId,
						"PRC");

					((CurrentRetText)[COLUMN_COPY]).Hyperlinks.AddHyperlink(0, CopyRow.Length);

					if (!string.IsNullOrEmpty(DeleteRow))
						((CurrentRetText)[COLUMN_DELETE]).Hyperlinks.AddHyperlink(0, DeleteRow.Length);

					// Cubes linked to the procedure are nested under its row, looked up by id (0
					// when unknown).
					AddProcsLinkedItems(CurrentRetText, CurrentRowId, CurrentRowItem);
				}

				return Total;
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Adds the Function Objects
		//
		private int AddFunctions(ReportRecord ParentRecord)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "AddFunctions";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				string CurrentRowItem = string.Empty;
				string CopyRow = string.Empty;
				string DeleteRow = string.Empty;
				string DsvText = string.Empty;
				int CurrentRowId = 0;
				bool Standard = false;
				bool InDatabase = false;

				// Functions are not filtered; every row of the first table is listed.
				DataTable dtFunctions = dsSiteDbFunctions.Tables[0];
				int Total = dtFunctions.Rows.Count;

				//No Function Objects Found
				//
				if (Total == 0)
					return 0;

				//add group row
				//
				ReportRecord newRec = Codejock.AddRecord(ParentRecord, 
					string.Format("Functions ({0})", Total),
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					"GROUP_FNC");

				//Populate Sub Rows
				//
				ReportRecord CurrentRetText = null;
				// Matched by exact, case-sensitive Function_Name against the master function list.
				DataTable dtMasterList = dsMasterDbFunctions.Tables["FunctionDetails"];

				foreach (DataRow drFunctions in dtFunctions.Rows)
				{
					CurrentRowItem = drFunctions["ROUTINE_NAME"].ToString();

					CurrentRowId = 0;
					Standard = InDatabase = false;

					foreach (DataRow drMasterFunc in dtMasterList.Rows)
					{
						if (string.Compare(CurrentRowItem, drMasterFunc["Function_Name"].ToString()) == 0)
						{
							int.TryParse(drMasterFunc["Function_Id"].ToString(), out CurrentRowId);
							Standard = (string.Compare("true", drMasterFunc["Function_Standard"].ToString(), true) == 0);
							InDatabase = true;
							break;
						}
					}

					// Same three-way type text and Copy, Add and Delete rules as the other object
					// kinds.
					DsvText = InDatabase ? (Standard ? string.Empty : TransCustom) : TransUnknown;

					CopyRow = InDatabase ? TransCopy : TransAdd;
					DeleteRow = string.IsNullOrEmpty(DsvText) ? string.Empty : TransDelete;

					//Row Display Item
					//
					CurrentRetText = Codejock.AddRecord(newRec,
						CurrentRowItem,
						CopyRow,
						DeleteRow,
						DsvText,
						string.Empty,
						CurrentRowId,
						"FNC");

					((CurrentRetText)[COLUMN_COPY]).Hyperlinks.AddHyperlink(0, CopyRow.Length);

					if (!string.IsNullOrEmpty(DeleteRow))
						((CurrentRetText)[COLUMN_DELETE]).Hyperlinks.AddHyperlink(0, DeleteRow.Length);

					AddFuncsLinkedItems(CurrentRetText, CurrentRowId, CurrentRowItem);
				}

				return Total;
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Adds the Table Objects
		//
		private int AddTables(ReportRecord ParentRecord)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "AddTables";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				string CurrentRowItem = string.Empty;
				string CopyRow = string.Empty;
				string DeleteRow = string.Empty;
				string DsvText = string.Empty;
				int CurrentRowId = 0;
				bool Standard = false;
				bool InDatabase = false;

				//Additonally filter Stage and Temp tables
				//
				DataTable Tables = dsSiteDbTables.Tables[0];
				// Excludes tables whose names start with Stage_ or Temp_. The deferred query runs
				// once for Count and again for the loop.
				var results = from tables in Tables.AsEnumerable()
							  where !tables.Field<string>("TABLE_NAME").StartsWith("Stage_")
							  && !tables.Field<string>("TABLE_NAME").StartsWith("Temp_")
							  select new
							  {
								  tableName = tables.Field<string>("TABLE_NAME"),
							  };

				int Total = results.Count();

				//No Table Objects Found
				//
				if (Total == 0)
					return 0;

				//add group row
				//
				ReportRecord newRec = Codejock.AddRecord(ParentRecord, 
					string.Format("Tables ({0})", Total),
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					"GROUP_TAB");

				//Populate Sub Rows
				//
				ReportRecord CurrentRetText = null;
				// Matched by exact Table_Name against the master table list.
				DataTable dtMasterList = dsMasterDbTables.Tables["TableDetails"];

				foreach (var drTables in results)
				{
					CurrentRowItem = drTables.tableName;

					CurrentRowId = 0;
					Standard = InDatabase = false;

					foreach (DataRow drMasterTable in dtMasterList.Rows)
					{
						if (string.Compare(CurrentRowItem, drMasterTable["Table_Name"].ToString()) == 0)
						{
							int.TryParse(drMasterTable["Table_Id"].ToString(), out CurrentRowId);
							Standard = (string.Compare("true", drMasterTable["Table_Standard"].ToString(), true) == 0);
							InDatabase = true;
							break;
						}
					}

					// Standard tables get empty type text and no Delete; custom and unknown tables
					// offer Delete.
					DsvText = InDatabase ? (Standard ? string.Empty : TransCustom) : TransUnknown;

					CopyRow = InDatabase ? TransCopy : TransAdd;
					DeleteRow = string.IsNullOrEmpty(DsvText) ? string.Empty : TransDelete;

					//Row Display Item
					//
					CurrentRetText = Codejock.AddRecord(newRec,
						CurrentRowItem,
						CopyRow,
						DeleteRow,
						DsvText,
						string.Empty,
						CurrentRowId,
						"TAB");

					((CurrentRetText)[COLUMN_COPY]).Hyperlinks.AddHyperlink(0, CopyRow.Length);

					if (!string.IsNullOrEmpty(DeleteRow))
						((CurrentRetText)[COLUMN_DELETE]).Hyperlinks.AddHyperlink(0, DeleteRow.Length);

					AddTablesLinkedItems(CurrentRetText, CurrentRowId, CurrentRowItem);
				}

				return Total;
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Adds the View Objects
		//
		private int AddViews(ReportRecord ParentRecord)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "AddViews";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				string CurrentRowItem = string.Empty;
				string CopyRow = string.Empty;
				string DeleteRow = string.Empty;
				string DsvText = string.Empty;
				int CurrentRowId = 0;
				bool Standard = false;
				bool InDatabase = false;

				// Views are named by their TABLE_NAME column and are not filtered.
				DataTable dtViews = dsSiteDbViews.Tables[0];
				int Total = dtViews.Rows.Count;

				//No View Objects Found
				//
				if (Total == 0)
					return 0;

				//add group row
				//
				ReportRecord newRec = Codejock.AddRecord(ParentRecord, 
					string.Format("Views ({0})", Total),
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					"GROUP_VIE");

				//Populate Sub Rows
				//
				ReportRecord CurrentRetText = null;
				// Matched by exact View_Name against the master view list.
				DataTable dtMasterList = dsMasterDbViews.Tables["ViewDetails"];

				foreach (DataRow drViews in dtViews.Rows)
				{
					CurrentRowItem = drViews["TABLE_NAME"].ToString();

					CurrentRowId = 0;
					Standard = InDatabase = false;

					foreach (DataRow drMasterView in dtMasterList.Rows)
					{
						if (string.Compare(CurrentRowItem, drMasterView["View_Name"].ToString()) == 0)
						{
							int.TryParse(drMasterView["View_Id"].ToString(), out CurrentRowId);
							Standard = (string.Compare("true", drMasterView["View_Standard"].ToString(), true) == 0);
							InDatabase = true;
							break;
						}
					}

					// Same type text and link rules as tables.
					DsvText = InDatabase ? (Standard ? string.Empty : TransCustom) : TransUnknown;

					CopyRow = InDatabase ? TransCopy : TransAdd;
					DeleteRow = string.IsNullOrEmpty(DsvText) ? string.Empty : TransDelete;

					//Row Display Item
					//
					CurrentRetText = Codejock.AddRecord(newRec,
						CurrentRowItem,
						CopyRow,
						DeleteRow,
						DsvText,
						string.Empty,
						CurrentRowId,
						"VIE");

					((CurrentRetText)[COLUMN_COPY]).Hyperlinks.AddHyperlink(0, CopyRow.Length);

					if (!string.IsNullOrEmpty(DeleteRow))
						((CurrentRetText)[COLUMN_DELETE]).Hyperlinks.AddHyperlink(0, DeleteRow.Length);

					AddViewsLinkedItems(CurrentRetText, CurrentRowId, CurrentRowItem);
				}

				return Total;
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Adds the Analysis Objects
		//
		private int AddAnalysisObjects(ReportRecord ParentRecord)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "AddAnalysisObjects";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try
			{
				string CurrentRowItem = string.Empty;
				string CopyRow = string.Empty;
				string DeleteRow = string.Empty;
				string DsvText = string.Empty;
				int CurrentRowId = 0;
				bool Standard = false;

				// Master analysis objects, first table; the site's OLAP and SQL lists are not
				// consulted here.
				DataTable dtObjects = dsMasterDbObjects.Tables[0];
				int Total = 0;

				// The first pass counts objects for which CheckAnalysisObjectInUse returns true,
				// so the group label carries the count before any rows are added.
				foreach (DataRow drObject in dtObjects.Rows)
				{
					int.TryParse(drObject["AnalysisObject_Id"].ToString(), out CurrentRowId);

					if (Helper.CheckAnalysisObjectInUse(CurrentRowId))
						Total++;
				}

				// Unlike the other Add methods, the group row is added even when the count is 0,
				// giving "Analysis Objects (0)".
				ReportRecord newRec = Codejock.AddRecord(ParentRecord, 
					string.Format("Analysis Objects ({0})", Total),
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					"GROUP_OBJ");

				//Populate Sub Rows
				//
				ReportRecord CurrentRetText = null;
				// The second pass repeats the in-use check for each object, so every object is
				// checked twice; only in-use objects get a row.
				foreach (DataRow drObject in dtObjects.Rows)
				{
					int.TryParse(drObject["AnalysisObject_Id"].ToString(), out CurrentRowId);

					//Check if object is assigned to a context
					//
					if (Helper.CheckAnalysisObjectInUse(CurrentRowId))
					{
						CurrentRowItem = drObject["AnalysisObject_Name"].ToString();
						// Standard means AnalysisObject_Standard equals "1", ignoring case.
						Standard = (string.Compare("1", drObject["AnalysisObject_Standard"].ToString(), true) == 0);

						DsvText = Standard ? string.Empty : TransCustom;
						// Copy is always offered, never Add, since these come from the master
						// list; Delete only for custom objects.
						CopyRow = TransCopy;
						DeleteRow = string.IsNullOrEmpty(DsvText) ? string.Empty : TransDelete;

						//Row Display Item
						//
						CurrentRetText = Codejock.AddRecord(newRec,
							CurrentRowItem,
							CopyRow,
							DeleteRow,
							DsvText,
							string.Empty,
							CurrentRowId,
							"OBJ");

						((CurrentRetText)[COLUMN_COPY]).Hyperlinks.AddHyperlink(0, CopyRow.Length);

						if (!string.IsNullOrEmpty(DeleteRow))
							((CurrentRetText)[COLUMN_DELETE]).Hyperlinks.AddHyperlink(0, DeleteRow.Length);

						// Linked cubes and dimensions are nested under each listed object.
						AddObjectsLinkedItems(CurrentRetText, CurrentRowId, CurrentRowItem);
					}
				}
				// Returns the in-use count from the first pass, which matches the rows added while
				// the in-use check gives the same answer both times.
				return Total;
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}


		//Adds the Linked Cubes for the Procedures
		//
		private void AddProcsLinkedItems(ReportRecord ParentRecord, int objectId, string objectName)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "AddProcsLinkedItems";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName, objectId, objectName);
			try
			{
				// Cubes that reference this procedure, fetched by procedure id.
				DataSet DimensionDs = Helper.MasterDbObj().Cube.CubeProcedure.SelectByProcedure(objectId);

				Helper.CheckBusinessLayerError(DimensionDs, true, true, this.ParentForm, MsgClass.Item(302, objectName));

				DataTable dimensionDt = DimensionDs.Tables["CubeProcedureDetails"];
				int Total = dimensionDt.Rows.Count;

				if (Total > 0)
				{
					ReportRecord newRec = Codejock.AddRecord(ParentRecord,
						string.Format("Linked Stored Procedures ({0})", Total),
						string.Empty,
						TransMaintain,
						string.Empty,
						string.Empty,
						string.Empty,
						"GROUP_PRC_LINK_CUB");
					(newRec[COLUMN_DELETE]).Hyperlinks.AddHyperlink(0, TransMaintain.Length);
					int CurrentRowId = 0;
					string CurrentRowItem = string.Empty;
					bool Standard;
					string DsvText = string.Empty;

					foreach (DataRow drDimension in dimensionDt.Rows)
					{
						// Each linked row is a cube with its id, name and standard flag; it offers
						// Copy only.
						int.TryParse(drDimension["Cube_Id"].ToString(), out CurrentRowId);
						CurrentRowItem = drDimension["Cube_Name"].ToString();
						Standard = (string.Compare("true", drDimension["Cube_Standard"].ToString(), true) == 0);
						DsvText = Standard ? string.Empty : TransCustom;

						ReportRecord CurrentRetText = Codejock.AddRecord(newRec,
							CurrentRowItem,
							TransCopy,
							string.Empty,
							DsvText,
							string.Empty,
							CurrentRowId,
							"PRC_LINK_CUB");

						(CurrentRetText[COLUMN_COPY]).Hyperlinks.AddHyperlink(0, TransCopy.Length);
					}
				}

			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Adds the Linked Objects for Functions
		//
		private void AddFuncsLinkedItems(ReportRecord ParentRecord, int objectId, string objectName)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "AddFuncsLinkedItems";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName, objectId, objectName);
			try
			{
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Adds the Linked Objects for Tables
		//
		private void AddTablesLinkedItems(ReportRecord ParentRecord, int objectId, string objectName)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "AddTablesLinkedItems";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName, objectId, objectName);
			try
			{
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Adds the Linked Objects for Views
		//
		private void AddViewsLinkedItems(ReportRecord ParentRecord, int objectId, string objectName)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "AddViewsLinkedItems";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName, objectId, objectName);
			try
			{
			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		//Adds the Linked Cubes/Dimensions for the Analysis Objects
		//
		private void AddObjectsLinkedItems(ReportRecord ParentRecord, int objectId, string objectName)
		{
			DateTime StartTime = DateTime.Now;
			string MethodName = "AddObjectsLinkedItems";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, MethodName, objectId, objectName);
			try
			{
				// Cubes this analysis object uses, fetched by object id.
				DataSet ObjectDs = Helper.MasterDbObj().AnalysisObject.Cubes.SelectByObject(objectId);

				Helper.CheckBusinessLayerError(ObjectDs, true, true, this.ParentForm, MsgClass.Item(226, objectName));

				DataTable objectDt = ObjectDs.Tables["AnalysisObjectCubesDetails"];
				int Total = objectDt.Rows.Count;

				if (Total > 0)
				{
					// The group row with its Maintain hyperlink is added only when at least one
					// cube is linked.
					ReportRecord newRec = Codejock.AddRecord(ParentRecord,
						string.Format("Linked Cubes ({0})", Total),
						string.Empty,
						TransMaintain,
						string.Empty,
						string.Empty,
						string.Empty,
						"GROUP_OBJ_LINK_CUB");
					
					(newRec[COLUMN_DELETE]).Hyperlinks.AddHyperlink(0, TransMaintain.Length);
					int CurrentRowId = 0;
					string CurrentRowItem = string.Empty;
					bool Standard;
					string DsvText = string.Empty;

					foreach (DataRow drObject in objectDt.Rows)
					{
						int.TryParse(drObject["Cube_Id"].ToString(), out CurrentRowId);
						CurrentRowItem = drObject["Cube_Name"].ToString();
						Standard = (string.Compare("true", drObject["Cube_Standard"].ToString(), true) == 0);
						DsvText = Standard ? string.Empty : TransCustom;

						ReportRecord CurrentRetText = Codejock.AddRecord(newRec,
							CurrentRowItem,
							TransCopy,
							string.Empty,
							DsvText,
							string.Empty,
							CurrentRowId,
							"OBJ_LINK_CUB");

						(CurrentRetText[COLUMN_COPY]).Hyperlinks.AddHyperlink(0, TransCopy.Length);
					}
				}

				//Dimensions Link
				//
				ObjectDs = Helper.MasterDbObj().AnalysisObject.Dimensions.SelectByObject(objectId);

				Helper.CheckBusinessLayerError(ObjectDs, true, true, this.ParentForm, MsgClass.Item(416, objectName));

				// The dataset and table variables are reused for the dimension links.
				objectDt = ObjectDs.Tables["AnalysisObjectDimensionsDetails"];
				Total = objectDt.Rows.Count;

				if (Total > 0)
				{
					ReportRecord newRec = Codejock.AddRecord(ParentRecord,
						string.Format("Linked Dimensions ({0})", Total),
						string.Empty,
						TransMaintain,
						string.Empty,
						string.Empty,
						string.Empty,
						"GROUP_OBJ_LINK_DIM");

					(newRec[COLUMN_DELETE]).Hyperlinks.AddHyperlink(0, TransMaintain.Length);
					int CurrentRowId = 0;
					string CurrentRowItem = string.Empty;
					bool Standard;
					string DsvText = string.Empty;

					foreach (DataRow drDimension in objectDt.Rows)
					{
						int.TryParse(drDimension["Dimension_Id"].ToString(), out CurrentRowId);
						CurrentRowItem = drDimension["Dimension_Name"].ToString();
						// Dimension standard flags are compared with "true", ignoring case, unlike
						// the "1" used for analysis objects.
						Standard = (string.Compare("true", drDimension["Dimension_Standard"].ToString(), true) == 0);
						DsvText = Standard ? string.Empty : TransCustom;

						ReportRecord CurrentRetText = Codejock.AddRecord(newRec,
							CurrentRowItem,
							TransCopy,
							string.Empty,
							DsvText,
							string.Empty,
							CurrentRowId,
							"OBJ_LINK_DIM");

						(CurrentRetText[COLUMN_COPY]).Hyperlinks.AddHyperlink(0, TransCopy.Length);
					}
				}

			}
			catch (System.Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, MethodName, ex.Message, StartTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
			}
		}

		#endregion
	}
}
