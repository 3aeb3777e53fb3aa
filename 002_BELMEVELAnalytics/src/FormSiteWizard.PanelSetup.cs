/*
 * Prepares three stages of a site-creation wizard: building the form, summarising the user's
 * choices, and saving. SetupForm runs first. It moves each tab page's panel into one host panel,
 * starts loading SQL servers in the background, fills the property pages and lists, and picks the
 * start page from the user's ShowWelcome setting. SetupConfirmPanel copies the property grid
 * values into form fields and mirrors them into the confirmation grid. SetupFinalPanel runs
 * SaveSite on a delegate worker while pumping UI messages, then reports any failure through
 * CreateFailed and CreateError. Each method logs its start, any exception and its end through
 * LogClass when logging is required, and restores the default cursor in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using BELMEVEL.Analytics.AdminTasks;
using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
	public partial class FormSiteWizard : System.Windows.Forms.Form
	{
		#region SetupPanel
		private void SetupConfirmPanel()
		{
			// Defaults to now so the exception and end log calls always have a start time; when
			// logging is on it is replaced by the value WriteMethodStart returns.
			DateTime methodTime = DateTime.Now;
			string methodName	= "SetupConfirmPanel";

			if (LogClass.LogRequired)
			{
				methodTime = LogClass.WriteMethodStart(ClassName, methodName);
			}

			try
			{
				this.Cursor = Cursors.WaitCursor;
				//
				// Load all the data into local variables
				//
				AnalyticsServer		= pgiAnalyticsServer.Value.ToString();
				SiteDescription		= pgiDescription.Value.ToString();

				// Boolean.Parse accepts only "True" or "False" (case-insensitive); any other text
				// throws, and the catch block logs and rethrows it.
				SiteLocked			= Boolean.Parse(pgiPreventLogins.Value.ToString());
				LockedReason		= pgiLockedReason.Value.ToString();

				SqlServer			= pgiSQLServer.Value.ToString();
				// The authentication item's value must be a boxed int for this cast; it is
				// compared with the enum's integer value.
				UseNtSecurity = (int)pgiSQLAuthentication.Value == (int)enmUseIntegratedSecurity.True;
				LoginId				= pgiSQLLogin.Value.ToString();
				Password			= pgiSQLPassword.Value.ToString();
				UseExistingDatabase	= Boolean.Parse(pgiSQLDatabaseSource.Value.ToString());

				// Only one of the two database items is read: the existing-database name when
				// UseExistingDatabase is true, otherwise the new-database name.
				SQLDatabaseName		= UseExistingDatabase == true ? pgiSQLExistingDatabase.Value.ToString() : pgiSQLNewDatabase.Value.ToString();
				Collation			= pgiSQLCollation.Value.ToString();

				// DateTime.Parse uses the current culture; a value it cannot read throws.
				StartDate			= DateTime.Parse(pgiStartDate.Value.ToString());
				EndDate				= DateTime.Parse(pgiEndDate.Value.ToString());

				AnalysisServer		= pgiOlapServer.Value.ToString();
				UseExistingOlap		= Boolean.Parse(pgiOLAPDatabaseSource.Value.ToString());
				OlapDatabase		= UseExistingOlap == true ? pgiOLAPExistingDatabase.Value.ToString() : pgiOLAPNewDatabase.Value.ToString();
				
				IntegrationServer	= pgiIntegrationServer.Value.ToString();

				SelectedOperators	= OperatorControl.GetSelectedOperators();
				SelectedCompanies	= CompanyControl.GetSelectedCompanies();
				//
				// Set the confirm connect panel
				//
				pgConfirm.FindItem(ITEM_CONF_ANALYTICS_SERVER).Value		= AnalyticsServer;
				pgConfirm.FindItem(ITEM_CONF_SITE_DESCRIPTION).Value		= SiteDescription;
				pgConfirm.FindItem(ITEM_CONF_SITE_LOCKED).Value	= SiteLocked.ToString();
				pgConfirm.FindItem(ITEM_CONF_LOCKED_REASON).Value	= LockedReason;
				// The reason item is shown only when the site is locked.
				pgConfirm.FindItem(ITEM_CONF_LOCKED_REASON).Hidden	= !SiteLocked;

				pgConfirm.FindItem(ITEM_CONF_SQL_SERVER).Value				= SqlServer;
				pgConfirm.FindItem(ITEM_CONF_SQL_SERVER_VER).Value			= pgiSQLVersion.Value;
				pgConfirm.FindItem(ITEM_CONF_AUTHENTICATION).Value			= ((UseNtSecurity == true) ? TransWindows : TransSQL);
				pgConfirm.FindItem(ITEM_CONF_LOGIN_ID).Value					= LoginId;
				// Login and password are still copied but are hidden under Windows authentication,
				// where they do not apply.
				pgConfirm.FindItem(ITEM_CONF_LOGIN_ID).Hidden				= UseNtSecurity;
				pgConfirm.FindItem(ITEM_CONF_PASSWORD).Value					= Password;
				pgConfirm.FindItem(ITEM_CONF_PASSWORD).Hidden				= UseNtSecurity;
				pgConfirm.FindItem(ITEM_CONF_SQL_DATABASE).Value				= SQLDatabaseName;
				pgConfirm.FindItem(ITEM_CONF_COLLATION).Value				= Collation;

				pgConfirm.FindItem(ITEM_CONF_OLAP_SERVER).Value				= AnalysisServer;
				pgConfirm.FindItem(ITEM_CONF_OLAP_SERVER_VER).Value			= pgiOlapServerVersion.Value;
				pgConfirm.FindItem(ITEM_CONF_OLAP_COLLATION).Value			= pgiOLAPCollation.Value; // Each Site has an OLAP Db Collation
				pgConfirm.FindItem(ITEM_CONF_OLAP_DATABASE).Value			= OlapDatabase;
				
				pgConfirm.FindItem(ITEM_CONF_SSIS_SERVER).Value				= IntegrationServer;

				pgConfirm.FindItem(ITEM_CONF_START_DATE).Value				= StartDate.ToShortDateString();
				pgConfirm.FindItem(ITEM_CONF_END_DATE).Value				= EndDate.ToShortDateString();
				//
				// Operator Access
				//
				if (SelectedOperators != null)
				{
					string operators = String.Empty;

					DataTable opTable	= SelectedOperators.Tables["OperatorDetails"];

					// Joins names with newlines and no trailing separator; rows "A", "B", "C" give
					// "A\nB\nC" with MultiLinesCount 3, and an empty table gives "" with count 0.
					for(int i = 0; i < opTable.Rows.Count; i++)
					{
						if (i > 0)
						{
							operators += Environment.NewLine;
						}
												
						operators += opTable.Rows[i]["Name"].ToString();
					}

					pgConfirm.FindItem(ITEM_CONF_OPERATORS).Value			= operators;
					pgConfirm.FindItem(ITEM_CONF_OPERATORS).MultiLinesCount = opTable.Rows.Count;
				}
				//
				// Company Access
				//
				if (SelectedCompanies != null)
				{
					string companies= String.Empty;

					DataTable compTable	= SelectedCompanies.Tables["CompanyDetails"];

					for(int i = 0; i < compTable.Rows.Count; i++)
					{
						if (i > 0)
						{
							companies += Environment.NewLine;
						}
												
						companies += compTable.Rows[i]["Name"].ToString();
					}

					pgConfirm.FindItem(ITEM_CONF_COMPANIES).Value			= companies;
					pgConfirm.FindItem(ITEM_CONF_COMPANIES).MultiLinesCount	= compTable.Rows.Count;
				}
				((XtremePropertyGrid.IPropertyGridItem)((XtremePropertyGrid.IPropertyGridItems)pgConfirm.Categories)[1]).Expanded = false;
				((XtremePropertyGrid.IPropertyGridItem)((XtremePropertyGrid.IPropertyGridItems)pgConfirm.Categories)[1]).Expanded = true;
				pgConfirm.Refresh();
				// Confirmation is the last step, so only Finish can move forward from here.
				btnNext.Enabled = false;
				btnFinish.Enabled = true;
			}
			catch (Exception e)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, methodName, e.Message, methodTime);
				}
				throw e;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, methodName, methodTime);
				}

				this.Cursor = Cursors.Default;
			}
		}

		private void SetupFinalPanel()
		{
			DateTime methodTime = DateTime.Now;
			string methodName	= "SetupFinalPanel";

			if (LogClass.LogRequired)
			{
				methodTime = LogClass.WriteMethodStart(ClassName, methodName);
			}

			try
			{
				this.Cursor = Cursors.WaitCursor;
				//
				// Disable everything
				//
				btnBack.Enabled		= false;
				// After saving there is nothing left to cancel, so the button becomes Close; it
				// stays disabled during the save and is re-enabled in finally.
				btnCancel.Text		= Helper.Translate("&Close", true);
				btnFinish.Enabled	= false;
				btnCancel.Enabled	= false;
				//
				// Set the confirm progress panel
				//
				lvFinal.Items.Clear();
				// SaveSite runs on a worker thread, and its outcome comes back through the
				// CreateFailed and CreateError fields checked below.
				SaveSiteDetails asyncSaveDetails = new SaveSiteDetails(SaveSite);
				IAsyncResult asyncSave = asyncSaveDetails.BeginInvoke(null, null);

				// Polls every 10 ms and calls DoEvents between waits, so the form keeps repainting
				// (for example lvFinal) while the save runs instead of freezing.
				while (!asyncSave.IsCompleted)
				{
					Application.DoEvents();
					asyncSave.AsyncWaitHandle.WaitOne(10, false);
				}

				// On failure, Back is re-enabled so the user can return and change the settings,
				// while Finish stays disabled.
				if (CreateFailed)
				{
					MsgClass.DisplayCritical(this, CreateError);
					btnBack.Enabled	= true;
				}
			}
			catch (Exception e)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, methodName, e.Message, methodTime);
				}
				throw e;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, methodName, methodTime);
				}

				this.Cursor = Cursors.Default;
				// The Close button comes back whether the save succeeded, failed or threw.
				btnCancel.Enabled = true;
			}
		}
		#endregion

		#region SetupForm

		private void SetupForm()
		{
			DateTime methodTime = DateTime.Now;
			string methodName	= "SetupForm";

			if (LogClass.LogRequired)
			{
				methodTime = LogClass.WriteMethodStart(ClassName, methodName);
			}

			try
			{
				this.Cursor = Cursors.WaitCursor;
				// MaxPages is reset here and then serves as the fill counter for WizardPanels,
				// ending equal to TabCount.
				MaxPages = 0;
				SQLServersAdded = SQLServersLoaded = false;
				//
				// Load the required sql data
				//
				BELMEVELTableList = String.Empty;
				LoadBELMEVELTables();
				//
				// Thead the sqls - Runs to confirmation page
				//
				InitialSQLLoadRoutine asyncGetSQLServers = new InitialSQLLoadRoutine(LoadSqlServers);
				// The async handle is kept in SQLLoadResult so that later steps can check or wait
				// on the server load.
				SQLLoadResult = asyncGetSQLServers.BeginInvoke(null, null);
				//
				// Build up wizard
				//
				Panel wizPanel;

				// The first control of each tab page is cast to Panel (any other type throws),
				// detached, docked into pnlSiteWizard and hidden. The tab control itself is then
				// hidden, and SetWizardActivePanel shows one panel at a time.
				WizardPanels = new Panel[tcSiteWizard.TabCount];

				for(int i = 0; i < tcSiteWizard.TabCount; i++)
				{
					wizPanel = (Panel)tcSiteWizard.TabPages[i].Controls[0];
					tcSiteWizard.TabPages[i].Controls.Remove(wizPanel);
					wizPanel.Parent	= pnlSiteWizard;
					wizPanel.Dock	= DockStyle.Fill;
					wizPanel.Visible= false;	
				
					WizardPanels[MaxPages++] = wizPanel;
				}
				tcSiteWizard.Visible = false;
				//
				// Set up the options and operator panels
				//
				SetupPropertyPages();
				SetupConfirmItems();
				SetVisualOptions();
				//
				// Load the Analytics Servers
				//
				LoadAnalyticsServers();
				//
				// Get the site details
				//
				SiteList = Helper.MasterDbObj().Site.SelectAll();
				Helper.CheckBusinessLayerError(SiteList, true, true, this, MsgClass.Item(160));
				LoadNewSite();
				//
				// Operator panel
				//
				OperatorControl.PopulateOperatorList();
				//
				// Company panel
				//
				CompanyControl.PopulateCompanyList(true);

				Finished = false;
				//
				// Check to show menu
				//
				DataSet settingSet = Helper.MasterDbObj().Settings.Select(CurrentUser.UserCode, "SiteWizard");
				Helper.CheckBusinessLayerError(settingSet, true, true, this, MsgClass.Item(140, "SiteWizard"));

				DataTable dtSettings = settingSet.Tables["SettingsDetails"];

				bool showWelcome = true;

				foreach(DataRow dr in dtSettings.Rows)
				{
					string varName	= dr["Setting_Name"].ToString();
					string varValue	= dr["Setting_Value"].ToString();

					// Only ShowWelcome rows count, and a later matching row overrides an earlier
					// one. TryParse sets showWelcome to false when it fails, so a value such as
					// "yes" hides the welcome page.
					if (string.Compare(varName, "ShowWelcome") == 0 && !String.IsNullOrEmpty(varValue))
					{
						Boolean.TryParse(varValue, out showWelcome);
					}
				}

				// The checkbox holds the inverse of the setting.
				chkDontShowWelcome.Checked = !showWelcome;
				//
				// Default to 1st panel selected
				//
				if(showWelcome == true) 
				{
					// Page 0, the welcome panel, is shown only when adding a new site; otherwise
					// the wizard starts at page 1.
					CurrentPage = AddNew == true ? 0 : 1;
				}
				else 
				{
					CurrentPage = 1;
				}

				SetWizardActivePanel();
			}
			catch (Exception e)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, methodName, e.Message, methodTime);
				}
				throw e;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, methodName, methodTime);
				}

				this.Cursor = Cursors.Default;
			}
		}
		#endregion

	}
}
