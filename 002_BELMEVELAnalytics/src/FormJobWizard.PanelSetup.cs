/*
 * Builds and refreshes the pages of a multi-page job wizard on a Windows Forms form. SetupForm
 * runs first: it creates the selection lists, moves each tab page's panel into one host panel,
 * builds the grids and report controls, loads sites and a new job, and reads the user's
 * ShowWelcome setting to pick the start page. Each later Setup method reads the details grid (the
 * pgi items), shows or hides items depending on whether the build type equals TransCubes, and sets
 * the navigation buttons. SetupConfirmItems creates the confirm rows that SetupConfirmPanel later
 * looks up and fills by id. SetupFinalPanel saves the job on a delegate while the UI keeps pumping
 * messages, and every method logs start, exception and end through LogClass when LogRequired is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using XtremePropertyGrid;
using BELMEVEL.Analytics.Classes;
using System.Linq;

namespace BELMEVEL.Analytics {
	public partial class FormJobWizard : System.Windows.Forms.Form {

		/// <summary>
		/// Sets up the confirm panel.
		/// </summary>
		private void SetupConfirmPanel() {
			// The start time defaults to now and is replaced by the value WriteMethodStart returns
			// when logging is on. The exception and end log calls receive this same value.
			DateTime logEntryTime = DateTime.Now;
			string MethodName = "SetupConfirmPanel";
			if (LogClass.LogRequired) logEntryTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try {
				this.Cursor = Cursors.WaitCursor;
				// Copies the details grid into the form's job fields, so the summary reflects the
				// grid at the moment this page is set up. The six flags go through Boolean.Parse,
				// which throws FormatException for any text other than true or false; the catch
				// logs that and rethrows it.
				this.SiteDescription = pgiAnalyticsSite.Value.ToString();
				this.JobName = pgiName.Value.ToString();
				this.JobDescription = pgiDescription.Value.ToString();
				this.SQLCategory = pgiCategory.Value.ToString();
				this.BuildType = pgiObjectType.Value.ToString();
				this.DimensionType = pgiDimensionProcess.Value.ToString();
				this.RecreateSSIS = Boolean.Parse(pgiRecreateSSIS.Value.ToString());
				this.ProcessETL = Boolean.Parse(pgiETLSteps.Value.ToString());
				this.ProcessDims = Boolean.Parse(pgiDimensionSteps.Value.ToString());
				this.ProcessCubes = Boolean.Parse(pgiCubeSteps.Value.ToString());
				this.EnableJob = Boolean.Parse(pgiJobEnabled.Value.ToString());
				this.CreateTransaction = Boolean.Parse(pgiRunAsTransaction.Value.ToString());
				// String.Compare here is case-sensitive and culture-sensitive, so the build counts
				// as cubes only when its text matches TransCubes exactly.
				bool cubes = (String.Compare(this.BuildType, TransCubes) == 0);
				pgConfirm.FindItem(ITEM_CONF_SITE_DESCRIPTION).Value = this.SiteDescription;
				pgConfirm.FindItem(ITEM_CONF_JOB_NAME).Value = this.JobName;
				// An empty or null description or category is shown as TransNone instead of a
				// blank row.
				pgConfirm.FindItem(ITEM_CONF_JOB_DESCRIPTION).Value = string.IsNullOrEmpty(this.JobDescription) ? TransNone : this.JobDescription;
				pgConfirm.FindItem(ITEM_CONF_SQL_CATEGORY).Value = string.IsNullOrEmpty(this.SQLCategory) ? TransNone : this.SQLCategory;
				pgConfirm.FindItem(ITEM_CONF_TRANSACTION).Value = (this.CreateTransaction) ? Helper.TransYes : Helper.TransNo;
				pgConfirm.FindItem(ITEM_CONF_JOB_ENABLED).Value = (this.EnableJob) ? Helper.TransYes : Helper.TransNo;
				pgConfirm.FindItem(ITEM_CONF_BUILD_TYPE).Value = this.BuildType;
				pgConfirm.FindItem(ITEM_CONF_DIMENSION_TYPE).Value = this.DimensionType;
				pgConfirm.FindItem(ITEM_CONF_RECREATE_PACKAGES).Value = (this.RecreateSSIS) ? Helper.TransYes : Helper.TransNo;
				// This row is set to yes first. For cube builds it is overwritten with the real
				// ProcessETL flag, and for other builds it is hidden further down.
				pgConfirm.FindItem(ITEM_CONF_PROCESS_ETL).Value = Helper.TransYes;
				// There is one ETL step per selected object per selected company. For example, 4
				// objects and 3 companies give 12.
				pgConfirm.FindItem(ITEM_CONF_ETL_STEP_COUNT).Value = this.SelectedObjects.Count * this.SelectedCompanies.Count;
				if(cubes) {
					pgConfirm.FindItem(ITEM_CONF_PROCESS_ETL).Value = (this.ProcessETL) ? Helper.TransYes : Helper.TransNo;
					// The update step count depends on ProcessCubes, not on a separate flag. With
					// cube processing on and 5 selected procedures it shows 5; with it off it
					// shows 0.
					pgConfirm.FindItem(ITEM_CONF_UPD_STEP_COUNT).Value = (this.ProcessCubes) ? this.SelectedProcedures.Count : 0;
					pgConfirm.FindItem(ITEM_CONF_PROCESS_DIMENSIONS).Value = (this.ProcessDims) ? Helper.TransYes : Helper.TransNo;
					pgConfirm.FindItem(ITEM_CONF_DIM_STEP_COUNT).Value = (this.ProcessDims) ? this.SelectedDimensions.Count : 0;
					pgConfirm.FindItem(ITEM_CONF_PROCESS_CUBES).Value = (this.ProcessCubes) ? Helper.TransYes : Helper.TransNo;
					pgConfirm.FindItem(ITEM_CONF_CUB_STEP_COUNT).Value = (this.ProcessCubes) ? this.SelectedCubes.Count : 0;
				}
				// TotalStepCount is a form member and is shown as it stands, not recomputed from
				// the counts above.
				pgConfirm.FindItem(ITEM_CONF_STEP_COUNT).Value = this.TotalStepCount;
				// Joins the companies with a newline before every item except the first. Three
				// companies give three lines with no trailing newline, and MultiLinesCount is set
				// to 3 so the row is tall enough. With no companies, the text is empty and the
				// line count is 0.
				string seltext = string.Empty;
				for(int i = 0; i < this.SelectedCompanies.Count; i++) {
					if(i > 0) seltext += Environment.NewLine;
					seltext += this.SelectedCompanies[i].ToString();
				}
				pgConfirm.FindItem(ITEM_CONF_COMPANIES).Value = seltext;
				pgConfirm.FindItem(ITEM_CONF_COMPANIES).MultiLinesCount = this.SelectedCompanies.Count;
				seltext = string.Empty;
				for(int i = 0; i < this.SelectedSchedules.Count; i++) {
					if(i > 0) seltext += Environment.NewLine;
					seltext += this.SelectedSchedules[i].ToString();
				}
				// With no schedules the joined text is empty, so the row shows TransNone on a
				// single line instead.
				if(string.IsNullOrEmpty(seltext)) {
					pgConfirm.FindItem(ITEM_CONF_SCHEDULES).Value = TransNone;
					pgConfirm.FindItem(ITEM_CONF_SCHEDULES).MultiLinesCount = 1;
				} else {
					pgConfirm.FindItem(ITEM_CONF_SCHEDULES).Value = seltext;
					pgConfirm.FindItem(ITEM_CONF_SCHEDULES).MultiLinesCount = this.SelectedSchedules.Count;
				}
				// For cube builds, each count row is visible only when its flag is set, and the
				// transaction row follows ProcessETL. The three yes/no process rows are not
				// touched in this branch.
				if(cubes) {
					pgConfirm.FindItem(ITEM_CONF_ETL_STEP_COUNT).Hidden = (this.ProcessETL) ? false : true;
					pgConfirm.FindItem(ITEM_CONF_TRANSACTION).Hidden = (this.ProcessETL) ? false : true;
					pgConfirm.FindItem(ITEM_CONF_DIMENSION_TYPE).Hidden = (this.ProcessDims) ? false : true;//cubes
					pgConfirm.FindItem(ITEM_CONF_DIM_STEP_COUNT).Hidden = (this.ProcessDims) ? false : true;
					pgConfirm.FindItem(ITEM_CONF_UPD_STEP_COUNT).Hidden = (this.ProcessCubes) ? false : true;
					pgConfirm.FindItem(ITEM_CONF_CUB_STEP_COUNT).Hidden = (this.ProcessCubes) ? false : true;
				} else {
					// For non-cube builds, the chained assignment hides all seven cube-related
					// rows at once. The ETL step count and transaction rows keep their current
					// Hidden state.
					pgConfirm.FindItem(ITEM_CONF_PROCESS_ETL).Hidden = 
						pgConfirm.FindItem(ITEM_CONF_UPD_STEP_COUNT).Hidden = 
						pgConfirm.FindItem(ITEM_CONF_DIMENSION_TYPE).Hidden = //cubes
						pgConfirm.FindItem(ITEM_CONF_PROCESS_DIMENSIONS).Hidden = 
						pgConfirm.FindItem(ITEM_CONF_DIM_STEP_COUNT).Hidden = 
						pgConfirm.FindItem(ITEM_CONF_PROCESS_CUBES).Hidden = 
						pgConfirm.FindItem(ITEM_CONF_CUB_STEP_COUNT).Hidden = true;
				}
				// Refresh redraws the grid after the value and visibility changes. This is the
				// last input page, so Next is disabled and Finish enabled.
				pgConfirm.Refresh();
				btnNext.Enabled = false;
				btnFinish.Enabled = true;
			} catch(Exception e) {
				if(LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, logEntryTime);
				throw e;
			} finally {
				// The end is logged and the cursor restored in finally, so both happen whether or
				// not an exception was thrown.
				if(LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, logEntryTime);
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Sets up the confirm items.
		/// </summary>
		private void SetupConfirmItems() {
			DateTime logEntryTime = DateTime.Now;
			string MethodName = "SetupConfirmItems";
			if (LogClass.LogRequired) logEntryTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try {
				// Clearing the categories first means repeated calls rebuild the summary instead
				// of adding duplicates. The ITEM_CONF_* constants given here are the keys that
				// SetupConfirmPanel passes to FindItem, so the two methods must stay in step.
				pgConfirm.Categories.Clear();
				// Five categories are created in display order: Site, Job, Steps, Companies and
				// Schedules. Every row is a string item with an empty initial value that
				// SetupConfirmPanel fills in later.
				PropertyGridItem objPG = Codejock.AddCategory(pgConfirm, "Site", true);
				PropertyGridItem objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Site description", string.Empty, ITEM_CONF_SITE_DESCRIPTION, true, false, true, false);
				objPGChild.Flags = 0;
				objPG = Codejock.AddCategory(pgConfirm, "Job", true);
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Job name", string.Empty, ITEM_CONF_JOB_NAME, true, false, true, false);
				objPGChild.Flags = 0;
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Job description", string.Empty, ITEM_CONF_JOB_DESCRIPTION, true, false, true, false);
				objPGChild.Flags = 0;
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "SQL category", string.Empty, ITEM_CONF_SQL_CATEGORY, true, false, true, false);
				objPGChild.Flags = 0;
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Enable job", string.Empty, ITEM_CONF_JOB_ENABLED, true, false, true, false);
				objPGChild.Flags = 0;
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Build type", string.Empty, ITEM_CONF_BUILD_TYPE, true, false, true, false);
				objPGChild.Flags = 0;
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Recreate SSIS packages", string.Empty, ITEM_CONF_RECREATE_PACKAGES, true, false, true, false);
				objPGChild.Flags = 0;
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Process ETL packages", string.Empty, ITEM_CONF_PROCESS_ETL, true, false, true, false);//cubes
				objPGChild.Flags = 0;
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Run ETL within transaction", string.Empty, ITEM_CONF_TRANSACTION, true, false, true, false);//cubes
				objPGChild.Flags = 0;
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Process dimensions", string.Empty, ITEM_CONF_PROCESS_DIMENSIONS, true, false, true, false);//cubes
				objPGChild.Flags = 0;
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Process cubes", string.Empty, ITEM_CONF_PROCESS_CUBES, true, false, true, false);
				objPGChild.Flags = 0;
				// ITEM_CONF_DIMENSION_TYPE is created last in the Job category, but it is filled in
				// and hidden by the same id in SetupConfirmPanel.
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Dimension process type", string.Empty, ITEM_CONF_DIMENSION_TYPE, true, false, true, false);//cubes
				objPGChild.Flags = 0;
				// The Steps category holds the per-kind counts and the total. The update,
				// dimension and cube count rows are hidden by SetupConfirmPanel for non-cube
				// builds.
				objPG = Codejock.AddCategory(pgConfirm, "Steps", true);
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "ETL step count", string.Empty, ITEM_CONF_ETL_STEP_COUNT, true, false, true, false);
				objPGChild.Flags = 0;
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Update step count", string.Empty, ITEM_CONF_UPD_STEP_COUNT, true, false, true, false);
				objPGChild.Flags = 0;
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Dimension step count", string.Empty, ITEM_CONF_DIM_STEP_COUNT, true, false, true, false);
				objPGChild.Flags = 0;
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Cube step count", string.Empty, ITEM_CONF_CUB_STEP_COUNT, true, false, true, false);
				objPGChild.Flags = 0;
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Total step count", string.Empty, ITEM_CONF_STEP_COUNT, true, false, true, false);
				objPGChild.Flags = 0;
				// Companies and Schedules each get a single row. SetupConfirmPanel gives that row
				// one line per selected entry.
				objPG = Codejock.AddCategory(pgConfirm, "Companies", true);
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Selected companies", string.Empty, ITEM_CONF_COMPANIES, true, false, true, false);
				objPGChild.Flags = 0;
				objPG = Codejock.AddCategory(pgConfirm, "Schedules", true);
				objPGChild = Codejock.AddChildItem(objPG, PropertyItemType.PropertyItemString, "Selected schedules", string.Empty, ITEM_CONF_SCHEDULES, true, false, true, false);
				objPGChild.Flags = 0;
			} catch(Exception e) {
				if(LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, logEntryTime);
				throw e;
			} finally {
				if(LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, logEntryTime);
			}
		}

		/// <summary>
		/// Sets up the details panel.
		/// </summary>
		private void SetupDetailsPanel() {
			DateTime logEntryTime = DateTime.Now;
			string MethodName = "SetupDetailsPanel";
			if (LogClass.LogRequired) logEntryTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try {
				// Both values are recomputed from the current grid every time this panel is set
				// up.
				bool cubes = (String.Compare(pgiObjectType.Value.ToString(), TransCubes) == 0);
				bool etl = Boolean.Parse(pgiETLSteps.Value.ToString());
				// The dimension process item and the step group appear only for cube builds. The
				// transaction item is hidden only for a cube build with ETL off; for non-cube
				// builds it stays visible whatever the ETL flag says.
				pgiDimensionProcess.Hidden = !cubes;
				pgiJobStepGroup.Hidden = !cubes;
				pgiRunAsTransaction.Hidden = cubes && !etl;
				// A non-empty tooltip on any of these five items keeps Next disabled. Next is
				// enabled only when all five tooltips are empty.
				btnNext.Enabled = (string.IsNullOrEmpty(pgiAnalyticsSite.Tooltip)
					&& string.IsNullOrEmpty(pgiName.Tooltip)
					&& string.IsNullOrEmpty(pgiETLSteps.Tooltip)
					&& string.IsNullOrEmpty(pgiDimensionSteps.Tooltip)
					&& string.IsNullOrEmpty(pgiCubeSteps.Tooltip));
			} catch(Exception e) {
				if(LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, logEntryTime);
				throw e;
			} finally {
				if(LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, logEntryTime);
			}
		}

		/// <summary>
		/// Sets up the final panel.
		/// </summary>
		private void SetupFinalPanel() {
			DateTime logEntryTime = DateTime.Now;
			string MethodName = "SetupFinalPanel";
			if (LogClass.LogRequired) logEntryTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try {
				this.Cursor = Cursors.WaitCursor;
				// Navigation is locked and Cancel is relabelled Close before the save. Cancel is
				// re-enabled in finally whether or not the save failed.
				this.btnBack.Enabled = false;
				btnCancel.Text = Helper.Translate("&Close", true);
				this.btnFinish.Enabled = false;
				btnCancel.Enabled = false;
				lvFinal.Items.Clear();
				// BeginInvoke runs SaveJob on a thread-pool thread. Meanwhile the UI thread loops,
				// calling DoEvents and waiting up to 10 ms per pass, so the form keeps repainting
				// until the save completes. Failure is read from CreateFailed, not from the
				// delegate's result.
				SaveJobDetails saveDelegate = new SaveJobDetails(this.SaveJob);
				IAsyncResult result = saveDelegate.BeginInvoke(null, null);
				while (!result.IsCompleted) {
					Application.DoEvents();
					result.AsyncWaitHandle.WaitOne(10, false);
				}
				// On failure, CreateError is shown and Back is re-enabled so the user can return
				// to earlier pages; Finish stays disabled.
				if(this.CreateFailed) {
					BELMEVEL.Analytics.Classes.MsgClass.DisplayCritical(this, CreateError);
					this.btnBack.Enabled = true;
				}
			} catch(Exception e) {
				if(LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, logEntryTime);
				throw e;
			} finally {
				if(LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, logEntryTime);
				this.Cursor = Cursors.Default;
                btnCancel.Enabled = true;
			}
		}

		/// <summary>
		/// Setups the form.
		/// </summary>
		private void SetupForm() {
			DateTime logEntryTime = DateTime.Now;
			string MethodName = "SetupForm";
			if (LogClass.LogRequired) logEntryTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try {
				this.Cursor = Cursors.WaitCursor;
				// MaxPages counts the panels moved in the loop below and ends equal to TabCount.
				this.MaxPages = 0;
				this.SelectedCompanies = new System.Collections.Generic.List<string>();
				this.SelectedCompaniesDet = new System.Collections.Generic.List<CompanyClass>();
				this.SelectedCubes = new System.Collections.Generic.List<string>();
				this.SelectedDimensions = new System.Collections.Generic.List<string>();
				this.SelectedObjects = new System.Collections.Generic.List<string>();
				this.SelecteObjectsDet = new System.Collections.Generic.List<ObjectsClass>();
				this.SelectedProcedures = new System.Collections.Generic.List<string>();
				this.SelectedSchedules = new System.Collections.Generic.List<string>();
				this.WizardPanels = new System.Windows.Forms.Panel[tcJobWizard.TabCount];
				System.Windows.Forms.Panel pnlTemp;
				// Each tab page's first control is cast to Panel, and the cast throws if it is not
				// one. The panel is removed from the tab, reparented to pnlJobWizard, docked to
				// fill, hidden, and stored in WizardPanels at its tab index. The tab control is
				// then hidden, so pages are shown only through these panels.
				for(int i = 0; i < tcJobWizard.TabCount; i++) {
					pnlTemp = (System.Windows.Forms.Panel)this.tcJobWizard.TabPages[i].Controls[0];
					tcJobWizard.TabPages[i].Controls.Remove(pnlTemp);
					pnlTemp.Parent = this.pnlJobWizard;
					pnlTemp.Dock = System.Windows.Forms.DockStyle.Fill;
					pnlTemp.Visible = false;
					this.WizardPanels[this.MaxPages] = pnlTemp;
					this.MaxPages++;
				}
				tcJobWizard.Visible = false;
				this.SetupCommandBars();
				this.SetupPropertyPages();
				// SetupObjectsPanel rebuilds the report columns only when the build type differs
				// from this flag. Starting at true means a first visit with a non-cube type builds
				// the object columns, while a first visit with cubes keeps the columns
				// SetupReportControls made.
				this.StoreShowingCubes = true;
				this.SetupReportControls();
				// The confirm rows must exist before SetupConfirmPanel looks them up by id.
				this.SetupConfirmItems();
				this.SetVisualOptions();
				this.dsSiteList = Helper.MasterDbObj().Site.SelectAll();
                BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(this.dsSiteList, true, true, this,MsgClass.Item(160));
				this.LoadAnalyticsSites();
				this.LoadNewJob();
				this.Finished = false;
				// Loads this user's JobWizard settings; the SettingsDetails table holds one
				// name/value pair per row.
				DataSet dsThisResult = Helper.MasterDbObj().Settings.Select(CurrentUser.UserCode, "JobWizard");
				BELMEVEL.Analytics.Classes.Helper.CheckBusinessLayerError(dsThisResult, true, true,this, MsgClass.Item(140, "JobWizard"));
				System.Data.DataTable dt = dsThisResult.Tables["SettingsDetails"];
				// default to "show welcome" = true
				bool showWelcome = true;
				foreach(DataRow drThis in dt.Rows) {
					string settingName = drThis["Setting_Name"].ToString();
					string settingValue = drThis["Setting_Value"].ToString();
					switch(settingName) {
						case "ShowWelcome":
							// An empty value keeps the default of true. A non-empty value that
							// does not parse makes TryParse set showWelcome to false, so the
							// welcome page is skipped.
							if(!string.IsNullOrEmpty(settingValue)) Boolean.TryParse(settingValue, out showWelcome);
							break;
					}
				}
				// The checkbox is the inverse of the setting. Page 0 is the welcome page, and page
				// 1 skips it.
				this.chkDontShowWelcome.Checked = !showWelcome;
				if(showWelcome) {
					this.CurrentPage = 0;
				} else {
					this.CurrentPage = 1;
				}
				this.SetWizardActivePanel();
			} catch(Exception e) {
				if(LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, logEntryTime);
				throw e;
			} finally {
				if(LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, logEntryTime);
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Sets up the objects panel.
		/// </summary>
		private void SetupObjectsPanel() {
			DateTime logEntryTime = DateTime.Now;
			string MethodName = "SetupObjectsPanel";
			if (LogClass.LogRequired) logEntryTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try {
				// Columns and data are reloaded only when the cube/non-cube choice differs from
				// StoreShowingCubes. The cube layout has three columns, and the object layout adds
				// Description as a fourth.
				bool cubes = (String.Compare(pgiObjectType.Value.ToString(), TransCubes) == 0);
				if(cubes) {
					if(!this.StoreShowingCubes) {
						repObjects.Columns.DeleteAll();
						repObjects.PaintManager.NoItemsText = Helper.Translate("There are no Cubes to show");
						Codejock.AddColumn(repObjects, COLUMN_CHECK, string.Empty, 60, false, false, true);
						Codejock.AddColumn(repObjects, COLUMN_ID, "Id", 40, true, false, false, true);
						Codejock.AddColumn(repObjects, COLUMN_NAME, "Name", 100, true, false, true, false, true);
						// Rows are sorted by the Name column, which is COLUMN_NAME in both layouts.
						repObjects.SortOrder.Add(repObjects.Columns.get_Column(COLUMN_NAME));
						txtObjectsHelp.Text = this.TransCubesHelp;
						this.LoadCubes();
					}
				} else if(this.StoreShowingCubes) {
					repObjects.Columns.DeleteAll();
					repObjects.PaintManager.NoItemsText = Helper.Translate("There are no Analysis Objects to show");
					Codejock.AddColumn(repObjects, COLUMN_CHECK, string.Empty, 60, false, false, true);
					Codejock.AddColumn(repObjects, COLUMN_ID, "Id", 40, true, false, false, true);
					Codejock.AddColumn(repObjects, COLUMN_NAME, "Name", 100, true, false, true, false, true);
					Codejock.AddColumn(repObjects, COLUMN_DESCRIPTION, "Description", 200, true, false, true, false, true);
					repObjects.SortOrder.Add(repObjects.Columns.get_Column(COLUMN_NAME));
					txtObjectsHelp.Text = this.TransObjectsHelp;
					this.LoadAnalysisObjects();
				}
				// The flag is stored after any rebuild, so the next visit compares against the
				// layout now showing.
				this.StoreShowingCubes = cubes;
				// Next is enabled according to what CheckObjectsSelected returns.
				btnNext.Enabled = this.CheckObjectsSelected();
				repObjects.Focus();
			} catch(Exception e) {
				if(LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, logEntryTime);
				throw e;
			} finally {
				if(LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, logEntryTime);
			}
		}

		/// <summary>
		/// Sets up the schedule panel.
		/// </summary>
		private void SetupSchedulePanel() {
			DateTime logEntryTime = DateTime.Now;
			string MethodName = "SetupSchedulePanel";
			if (LogClass.LogRequired) logEntryTime = LogClass.WriteMethodStart(ClassName, MethodName);
			try {
				// Schedules are optional, so Next is enabled whatever the check finds. With none
				// selected, the confirm page shows TransNone.
				this.CheckScheduleSelected();				
				btnNext.Enabled = true;
				((Control)repSchedule).Focus();
				
			} catch(Exception e) {
				if(LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, e.Message, logEntryTime);
				throw e;
			} finally {
				if(LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, logEntryTime);
			}
		}
	}
}
