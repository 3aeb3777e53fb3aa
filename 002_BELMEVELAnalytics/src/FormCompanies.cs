/*
 * Lists every company from an XML company list, merged with the analytics settings kept in a
 * master database, and lets the user edit and save those settings in a docked property grid.
 * LoadItems builds one report record per company, working out a display version, a zero-padded
 * full version and a validity message. ShowSelected copies the chosen record into the grid and
 * into a set of fields that GetCurrentValues refreshes from the grid. Edits go through
 * ValueChanged to ValidateControl and SetControlState, which set error icons and decide what can
 * be edited. SaveSelected writes the master row, then updates the company record and runs a setup
 * script in each site database linked to the company, and reloads the list.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using XtremeReportControl;
using XtremePropertyGrid;
using XtremeDockingPane;
using System.Xml;
using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics {
	public sealed class FormCompanies : ControlTemplate  {
        #region Class Variables
        /// <summary>
        /// Passed as the class name to every log call in this class, so log entries from these
        /// methods can be told apart from other controls.
        /// </summary>
        private string ClassName = "BELMEVEL.Analytics.FormCompanies";
		/// <summary>
		/// Designer container; Dispose releases it only when disposing is true and it was created.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// All grid items are created in SetupPropertyGrid, and every other method that reads or
		/// writes them assumes it has already run.
		/// </summary>
		private PropertyGridItem pgiCompanyDetailsGroup;
		private PropertyGridItem pgiSQLDetailsGroup;
		private PropertyGridItem pgiAnalyticsName;
		private PropertyGridItem pgiCompanyName;
		private PropertyGridItem pgiVersion;
		private PropertyGridItem pgiDatabaseFormat;
		private PropertyGridItem pgiDatabaseName;
		private PropertyGridItemBool pgiEnabled;
		private PropertyGridItem pgiSQLServer;
		private PropertyGridItem pgiSQLVersion;
		private PropertyGridItemBool pgiCredentials;
		private PropertyGridItem pgiNtAuthentication;
		private PropertyGridItem pgiLoginId;
		private PropertyGridItem pgiPassword;

		/// <summary>
		/// Item indices within each report record. LoadItems passes sixteen values in exactly this
		/// order, 0 to 15, and ShowSelected, SelectRow, RefreshList and the footer read them back
		/// by index, so a change here must be matched in every one of those places.
		/// </summary>
		private const int COLUMN_COMPANY_CODE        = 0;
		private const int COLUMN_COMPANY_NAME        = 1;
		private const int COLUMN_DATABASE_FORMAT     = 2;
		private const int COLUMN_DATABASE_NAME       = 3;
		private const int COLUMN_VIEWERS             = 4;
		private const int COLUMN_VERSION             = 5;
        private const int COLUMN_ENABLED             = 6;
		private const int COLUMN_VALID               = 7;
		private const int COLUMN_MESSAGE             = 8;
        private const int COLUMN_ANALYTICS_ID        = 9;
        private const int COLUMN_ANALYTICS_NAME      = 10;
        private const int COLUMN_NT_SECURITY         = 11;
        private const int COLUMN_LOGINID             = 12;
        private const int COLUMN_PASSWORD            = 13;
        private const int COLUMN_CREDENTIALS         = 14;
        private const int COLUMN_VERSION_FULL        = 15;

		/// <summary>
		/// Ids given to the property grid items. ValueChanged branches only on ITEM_CREDENTIALS and
		/// ITEM_NT_SECURITY, and its log call hides the value when the id is ITEM_PASSWORD.
		/// </summary>
		private const int ITEM_ANALYTICS_NAME        = 1;
		private const int ITEM_COMPANY_NAME          = 2;
		private const int ITEM_VERSION               = 3;
		private const int ITEM_DATABASE_FORMAT       = 4;
		private const int ITEM_DATABASE_NAME         = 5;
		private const int ITEM_ENABLED               = 6;
		private const int ITEM_SQL_SERVER_GROUP      = 7;
		private const int ITEM_SQL_SERVER            = 8;
		private const int ITEM_SQL_SERVER_VER        = 9;
		private const int ITEM_CREDENTIALS           = 10;
		private const int ITEM_NT_SECURITY           = 11;
		private const int ITEM_LOGINID               = 12;
		private const int ITEM_PASSWORD              = 13;
		private const int ITEM_TEST_SQL_BUTTON       = 14;

		/// <summary>
		/// Id of the in-place test button added in SetupPropertyGrid and handled in
		/// InPlaceButtonClicked.
		/// </summary>
		private const int BTN_TEST_SQL_CONNECTION    = 1;

        /// <summary>
        /// Master-database result of the last LoadItems. ValidateControl scans its CompanyDetails
        /// table for duplicate analytics names, so LoadItems must have run before a name is
        /// validated.
        /// </summary>
        private DataSet dsCompanies;

		/// <summary>
		/// Master-database id of the selected company; 0 when the company has no analytics row yet.
		/// SaveSelected sends this value to Update and then overwrites it with the id read back.
		/// </summary>
		private int    AnalyticsId;
		/// <summary>
		/// Company id of the selected record, set by ShowSelected; SaveSelected uses it to find or
		/// create the company record in each linked site database.
		/// </summary>
		private string CompanyCode;
		/// <summary>
		/// Parsed from the record's valid column by ShowSelected; SetControlState uses it to decide
		/// which items are shown and whether the SQL group is visible.
		/// </summary>
		private bool   CompanyValid;
		/// <summary>
		/// These fields are a snapshot of the grid taken by GetCurrentValues. TestSQLConnection and
		/// SaveSelected read them, so they are only as current as the last GetCurrentValues call.
		/// </summary>
		private string AnalyticsName;
		private bool   CompanyEnabled;
		private bool   UseOperCredentials;
		private string SqlServer;
        private bool   UseNtSecurity;
		private string SQLLoginId;
		private string SQLPassword;
		/// <summary>
		/// Version string with a three-digit service pack built by LoadItems, copied in
		/// ShowSelected and passed unchanged to the master update.
		/// </summary>
		private string FullCompanyVersion;

		/// <summary>
		/// Translated validity messages set by TranslateForm. LoadItems gives each company exactly
		/// one of them, so TranslateForm must run before LoadItems for the message column to carry
		/// text.
		/// </summary>
		private string TransCompanyMsg1;
		private string TransCompanyMsg2;
		private string TransCompanyMsg3;
		private string TransCompanyMsg4;
		private string TransCompanyMsg5;
        #endregion Class Variables

        #region Constructor
        
		public FormCompanies(ControlType Type) {
			// Designer setup runs first so the inherited panels, report and grid exist before
			// CreateObjects touches them.
			InitializeComponent();

            // Start time for the exception log entry; the constructor writes no start or end
            // entries.
            DateTime Entering = DateTime.Now;
			string   Method   = "FormCompanies";

			try {
                // ChildControl is also the settings section name used by SaveControlSettings when
                // it stores the SQL group state.
                ChildControl = Type;
				//------------------
				CreateObjects();

				// The footer is where LoadItems writes the company count under the company name
				// column.
				repList.ShowFooter = true;
                //---------
            }
            catch(Exception ex)  {
                // Failures are logged when logging is on and then rethrown; every method below
                // follows this same pattern.
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
		}

#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose; the base class is
			// always called.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).BeginInit();
			this.pnlList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.repList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pgDetail)).BeginInit();
			this.pnlDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ImageManager)).BeginInit();
			this.SuspendLayout();
			// 
			// FormCompanies
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "FormCompanies";
			this.Size = new System.Drawing.Size(660, 531);
			((System.ComponentModel.ISupportInitialize)(this.DockingPaneManager)).EndInit();
			this.pnlList.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.repList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pgDetail)).EndInit();
			this.pnlDetails.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ImageManager)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion Component Designer generated code
		#endregion Constructor

		#region Methods to process program logic

		#region CheckSave
		/// <summary>
		/// Checks if there are any unsaved changes. Will warn and ask if they must be saved.
		/// </summary>
		public override void CheckSave() {
            // Entering defaults to now and is replaced by WriteMethodStart's return when logging
            // is on; the same value goes to the end and exception entries.
            DateTime Entering = DateTime.Now;
            string   Method   = "CheckSave";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }

            try {
                // SaveRequired is set by ValueChanged and cleared by ShowSelected and by a
                // completed save, so it marks edits made since the row was shown.
                if (SaveRequired) {
                    // Answering Yes saves without reselecting a row afterwards (Reload is false);
                    // any other answer drops the edits.
                    if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(91, AnalyticsName)) == DialogResult.Yes) {
                        SaveSelected(false);
                    }
                }

                // Cleared whatever the answer, and also when SaveSelected returned early on
                // invalid data, so the same edits are never asked about twice.
                SaveRequired = false;
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
        }
		#endregion CheckSave

		#region CreateChildControl
		/// <summary>
		/// Setup control.
		/// </summary>
		public override void CreateChildControl() {
            DateTime Entering = DateTime.Now;
            string   Method   = "CreateChildControl";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }
            try {
	            // Wait cursor and the InitalLoad flag are both reset in the finally block, so they
	            // recover even if pane creation or the base call throws.
	            this.Cursor = Cursors.WaitCursor;
				// CHILDPANE_DETAIL holds the details panel. It is created only once, so repeated
				// calls do not add duplicate panes. AttachPaneEvent binds the panel by the same id.
				if (DockingPaneManager.FindPane(CHILDPANE_DETAIL) == null) {
					DockingPaneManager.CreatePane(CHILDPANE_DETAIL, 420, 370,
						DockingDirection.DockBottomOf, null);
				}
				//-----------
				base.CreateChildControl();
			}
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
				// InitalLoad is cleared here as well as in LoadControl, so it is false after
				// either entry point finishes or fails.
				InitalLoad  = false;
				this.Cursor = Cursors.Default;
			}
		}
        #endregion CreateChildControl

		#region LoadControl
		/// <summary>
		/// Loads the control data
		/// </summary>
		public override void LoadControl() {
            DateTime Entering = DateTime.Now;
            string   Method   = "LoadControl";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }
            try {
                this.Cursor = Cursors.WaitCursor;
				// InitalLoad stays true only while base.LoadControl runs; the finally block clears
				// it whether or not the load succeeds.
				InitalLoad  = true;
                //-----
                base.LoadControl();
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
				InitalLoad  = false;
				this.Cursor = Cursors.Default;
            }
		}
		#endregion LoadControl

		#region SaveControlSettings
        /// <summary>
        /// Save user defined assembly settings in the registry, allows for customizing look and feel next time run 
        /// </summary>
        public override void SaveControlSettings() {
            DateTime Entering = DateTime.Now;
            string   Method   = "SaveControlSettings";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }
            try {
                // The base settings are saved first, then the SQL group's expanded state under the
                // key "SQLDetailsGroup", the same key LoadControlSettings reads back.
                base.SaveControlSettings();
                //-------
                Helper.SaveSetting(ChildControl.ToString(), "SQLDetailsGroup", pgiSQLDetailsGroup.Expanded);
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
        }
        #endregion SaveControlSettings
        #endregion Methods to process program logic

        #region Template section
        #region AttachPaneEvent
        /// <summary>
		/// Attaches the details panel to the docking pane.
		/// </summary>
		/// <param name="Item">Pane to attach.</param>
		protected override void AttachPaneEvent(Pane Item) {
            DateTime Entering  = DateTime.Now;
            string   Method    = "AttachPaneEvent";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }
            try {
                // Only CHILDPANE_DETAIL receives the details panel's window handle. Any other pane
                // is left unbound.
                if (Item.Id == CHILDPANE_DETAIL) {
                    // The details panel's window handle is given to the pane as a 32-bit integer
                    // so the pane can host that panel.
                    Item.Handle = pnlDetails.Handle.ToInt32();
                }
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
		}
		#endregion AttachPaneEvent

		#region ClearDetails
		/// <summary>
		/// Sets all Data Entry form detail controls (not grids) to empty. 
		/// </summary>
		protected override void ClearDetails() { 
            DateTime Entering     = DateTime.Now;
            string   Method       = "ClearDetails";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }
            try {
                // -1 marks that no report row is selected; ShowSelected sets the real index
                // afterwards.
                SelectedIndex = -1;
                //-----------------
				AnalyticsId                    = 0;
				// Resetting these fields means a later save or validation cannot reuse the
				// previous company's id, code or validity.
				CompanyCode                    = string.Empty;
				CompanyValid                   = false;
				//---------
				pgiAnalyticsName.Value         = string.Empty;
				pgiCompanyName.Value           = string.Empty;
				pgiVersion.Value               = string.Empty;
				pgiDatabaseFormat.Value        = string.Empty;
				pgiDatabaseName.Value          = string.Empty;
				pgiEnabled.Value               = false;
				pgiSQLServer.Value             = string.Empty;
				// Authentication goes back to option 1 (Windows NT) and operator credentials to
				// on, matching the constraint values added in SetupPropertyGrid.
				pgiNtAuthentication.Value      = 1;
				pgiLoginId.Value               = string.Empty;
				pgiPassword.Value              = string.Empty;
				//---------
				pgiCredentials.Value           = true;
                //-----------------
				SetPgItemErrorState(pgiAnalyticsName, string.Empty);
				// Only the name and login items have their error state reset here; ValidateControl
				// sets them again on the next validation.
				SetPgItemErrorState(pgiLoginId, string.Empty);
                //---------
                SaveRequired = false;
				// GetCurrentValues copies the cleared grid into the snapshot fields, so for
				// example UseNtSecurity becomes true and SQLLoginId becomes empty.
				GetCurrentValues();
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
		}
		#endregion ClearDetails

		#region ClosePane
        /// <summary>
        /// Closes the menu pane
        /// </summary>
        public override void ClosePane() {
            DateTime Entering = DateTime.Now;
            string   Method   = "ClosePane";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }
            try {
                // CheckSave runs before the base close so pending edits are offered for saving
                // while the grid still holds them.
                CheckSave();
                //-----------
                base.ClosePane();
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
        }
        #endregion ClosePane

        #region GetCurrentValues
        /// <summary>
		/// Grab all current control values.
		/// </summary>	
		protected override void GetCurrentValues() {
            DateTime Entering = DateTime.Now;
            string   Method   = "GetCurrentValues";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }
            try { //------------------
				// The casts require the boolean items to hold bool values and the authentication
				// item an int, which is what SetupPropertyGrid and the setters in this class
				// store.
				AnalyticsName           = pgiAnalyticsName.Value.ToString();
				CompanyEnabled          = (bool) pgiEnabled.Value;
				UseOperCredentials      = (bool) pgiCredentials.Value;
				SqlServer               = pgiSQLServer.Value.ToString();
				// Option 1 means Windows authentication; any other value, in practice 2, means a
				// SQL Server login.
				UseNtSecurity           = ((int) pgiNtAuthentication.Value == 1);
				SQLLoginId              = pgiLoginId.Value.ToString();
				SQLPassword             = pgiPassword.Value.ToString();
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
		}
		#endregion GetCurrentValues

		#region InPlaceButtonClicked
		/// <summary>
		/// Performs action from button pressed - not shown if read only. 
		/// </summary>
		protected override void InPlaceButtonClicked(int ButtonId) {
            DateTime Entering = DateTime.Now;
            string   Method   = "InPlaceButtonClicked";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method, ButtonId);
            }
            try {
                // An empty message from TestSQLConnection means the connection succeeded.
                string Message = string.Empty;
                //-------------
                switch (ButtonId) {
                    // The test button is the only in-place button handled; any other id does
                    // nothing.
                    case BTN_TEST_SQL_CONNECTION:
                        Message = TestSQLConnection();

                        // Success shows an information message; failure shows a critical message
                        // built from MsgClass.Item(11), two line breaks and the returned text.
                        if (string.IsNullOrEmpty(Message)) {
                            MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(10));
                        }
                        else {
                            MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(11) + Environment.NewLine + Environment.NewLine + Message);
                        }
                        break;
                }
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
		}
		#endregion InPlaceButtonClicked

		#region LoadControlSettings
		/// <summary>
		/// Load the user defined assembly settings from the registry.
		/// </summary>
		protected override void LoadControlSettings() {
            DateTime Entering    = DateTime.Now;
            string   Method      = "LoadControlSettings";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }
            try {
                base.LoadControlSettings();
                //-------
                if (CurrentUser.SaveSettings) {
                    if (SettingsTable != null) {
                        foreach (DataRow Row in SettingsTable.Rows) {
                            string SettingName = Row["Setting_Name"].ToString();
                            string SettingValue = Row["Setting_Value"].ToString();

                            // Empty values are skipped, so the group keeps the expanded state it
                            // was given in SetupPropertyGrid.
                            if (!string.IsNullOrEmpty(SettingValue)) {
                                switch (SettingName) {
                                    case "SQLDetailsGroup":
                                        bool IsTrue = true;
                                        // bool.TryParse sets its out value to false when parsing
                                        // fails, so the initial true is overwritten: "True"
                                        // expands the group while an unreadable value such as
                                        // "yes" collapses it.
                                        bool.TryParse(SettingValue, out IsTrue);
                                        pgiSQLDetailsGroup.Expanded = IsTrue;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
		}
		#endregion LoadControlSettings

		#region LoadItems
		/// <summary>
		/// Load the list of companies, combined with their analytics settings from the master database.
		/// </summary>
		protected override void LoadItems() {
            DateTime Entering = DateTime.Now;
            string   Method   = "LoadItems";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }
            try {
				this.Cursor = Cursors.WaitCursor;

				// Existing records are removed first so that every reload, including those from
				// RefreshList, SelectRow and SaveSelected, does not duplicate rows.
				repList.Records.DeleteAll();
                //-------
                dsCompanies = Helper.MasterDbObj().Company.SelectAll();

                // CheckBusinessLayerError returns an empty string when there is no error. On an
                // error the loop is skipped, but the footer, Populate, ClearDetails and
                // SetDetailState below still run on an empty list.
                if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(dsCompanies, true, false, Helper.MainForm, MsgClass.Item(161)))) { 
                    if (Helper.SaveBuildAndBOInfo) {
                        // Debug dumps of both sources are written only when build and object info
                        // saving is turned on.
                        Helper.SaveDebugFile(dsCompanies, "MaintainCompany_ListOfAnalyticsCompanies.xml", "");
                    }
                    //-------------
                    DataTable dtCompanies = dsCompanies.Tables["CompanyDetails"];
    
                    //-------------
                    XmlDocument xmlDoc = new XmlDocument();
                    
                    // The XML list drives the rows: every Companies/Company node becomes one
                    // record whether or not the master database has a row for it.
                    xmlDoc.LoadXml(Helper.GetCompanyList());
    
                    if (Helper.SaveBuildAndBOInfo) {
                        Helper.SaveDebugFile(xmlDoc, "MaintainCompany_ListOfCompanies.xml", "");
                    }
                    //---------------
                    XmlNodeList nodeList = xmlDoc.SelectNodes("//Companies/Company");
    
                    // One report record is built for each company node.
                    foreach (XmlNode node in nodeList) {
                        // These locals share names with class fields and shadow them, so building
                        // the list never changes the selected company's fields.
                        string CompanyCode        = Helper.GetXMLNodeValue(node.SelectSingleNode("CompanyId"), "CompanyId", true);
                        string CompanyDescription = Helper.GetXMLNodeValue(node.SelectSingleNode("CompanyName"), "CompanyName", true);
                        string DatabaseFormat     = Helper.GetXMLNodeValue(node.SelectSingleNode("DatabaseFormat"), "DatabaseFormat", true);
                        string DatabaseName       = Helper.GetXMLNodeValue(node.SelectSingleNode("DatabaseName"), "DatabaseName", false);
                        // The viewer count defaults to "0" when the node is missing; it is read
                        // with int.Parse in the validity checks below.
                        string AnalyticsViewer    = Helper.GetXMLNodeValue(node.SelectSingleNode("AnalyticsViewer"), "AnalyticsViewer", false, "0");
                        string CompanyVersion     = Helper.GetXMLNodeValue(node.SelectSingleNode("CompanyVersion"), "CompanyVersion", true);
                        string CompanyIssue       = Helper.GetXMLNodeValue(node.SelectSingleNode("CompanyIssue"), "CompanyIssue", true);
                        string CompanyServicePack = Helper.GetXMLNodeValue(node.SelectSingleNode("CompanyServicePack"), "CompanyServicePack", true);
                        // Only the exact, case-sensitive value "Y" marks the company as
                        // configured, giving TransYes; anything else gives an empty string.
                        string ConfiguredResult   = string.Compare(Helper.GetXMLNodeValue(node.SelectSingleNode("BelmevelAnalytics"), "BelmevelAnalytics", false), "Y") == 0 ? Helper.TransYes : string.Empty;
                        string UpdateOrSP         = string.Empty;
                        string FullVersion        = string.Empty;
                        string Valid;
                        string ReportField;
                        int ServPack              = 0;
                        string Value              = string.Empty;
    
                        // Version "7.0" labels its service pack " Update ", any other version " SP
                        // ", and neither gets a label when there is no service pack.
                        if (string.Compare(CompanyVersion, "7.0") == 0) {
                            UpdateOrSP            = string.IsNullOrEmpty(CompanyServicePack) ? string.Empty : " Update ";
                        }
                        else {
                            UpdateOrSP            = string.IsNullOrEmpty(CompanyServicePack) ? string.Empty : " SP ";
                        }
    
                        // The issue is left out when it is empty or "001". For example version
                        // "7.0", issue "001", pack "3" gives "7.0 Update 3", while "6.5", "002",
                        // "1" gives "6.5 Issue 002 SP 1".
                        if (string.IsNullOrEmpty(CompanyIssue) || string.Compare(CompanyIssue, "001") == 0) {
                            ReportField              = CompanyVersion + UpdateOrSP + CompanyServicePack;
                        }
                        else {
                            ReportField              = CompanyVersion + " Issue " + CompanyIssue + UpdateOrSP + CompanyServicePack;
                        }
    
                        // The full version appends the service pack as three digits: "7.0" with
                        // pack "3" gives "7.0.003". A non-numeric pack leaves ServPack at 0,
                        // giving "7.0.000". The padding keeps the textual version comparison below
                        // in order, so "7.0.009" sorts before "7.0.010".
                        if (string.IsNullOrEmpty(CompanyServicePack)) {
                            FullVersion              = CompanyVersion;
                        }
                        else {
                            int.TryParse(CompanyServicePack, out ServPack);
                            FullVersion              = string.Format("{0}.{1:D3}", CompanyVersion, ServPack);
                        }
    
                        Valid = string.Empty;
    
                        // The format check is case-insensitive, so "C-ISAM" and "c-isam" both get
                        // the first message.
                        if (string.Compare(DatabaseFormat.ToLower(), "c-isam") == 0) {
                            Valid         = TransCompanyMsg1;
                        }
    
                        // An asterisk in the version marks a conversion: the display text has each
                        // asterisk turned into a dot plus a suffix, so "7*0" with no issue or pack
                        // shows "7.0 Conversion in Process". Value stays empty, so the
                        // minimum-version check compares an empty string.
                        if (CompanyVersion.Contains("*")) {
                            ReportField   = ReportField.Replace('*', '.') + " Conversion in Process";
                            CompanyVersion = string.Empty;
                        }
                        else {
                            Value         = FullVersion;
                        }
    
                        // The checks run in a fixed order and each one runs only while Valid is
                        // still empty, so the first failing check's message wins: format, then
                        // minimum version by textual comparison, then configured flag, then viewer
                        // count.
                        if (string.Compare(Valid, string.Empty) == 0 && string.Compare(Value, Helper.MinimumCompanyVersion) < 0) {
                            Valid         = TransCompanyMsg2;
                        }
    
                        if (string.Compare(Valid, string.Empty) == 0 && string.Compare(ConfiguredResult, Helper.TransYes) != 0) {
                            Valid         = TransCompanyMsg3;
                        }
    
                        // Because of the short-circuit, int.Parse on the viewer count runs only
                        // when the earlier checks passed; a non-numeric count raises an exception
                        // and goes to the catch block.
                        if (string.Compare(Valid, string.Empty) == 0 && int.Parse(AnalyticsViewer) == 0) {
                            Valid         = TransCompanyMsg4;
                        }
    
                        string CompanyValid;
    
                        // A company passes only when no check set a message; it then gets the
                        // fifth message and the text "true", which ShowSelected later reads with
                        // bool.Parse.
                        if (string.Compare(Valid, string.Empty) == 0) {
                            Valid         = TransCompanyMsg5;
                            CompanyValid  = "true";
                        }
                        else {
                            CompanyValid   = "false";
                        }
    
                        //-----------------
                        string AnalyticCompanyCode         = "0";
                        // Defaults for a company with no master row: analytics id "0", its own
                        // name as the analytics name, the current user's credentials, operator
                        // credentials "true" and enabled set to TransNo. ShowSelected treats id 0
                        // as a company not yet saved.
                        string AnalyticsCompanyDescription = CompanyDescription;
                        string UseNtSecurity               = CurrentUser.UseNtSecurity.ToString();
                        string LoginId                     = CurrentUser.LoginId;
                        string Password                    = CurrentUser.Password;
                        string UseOperCredentials          = "true";
                        
                        //----------
                        string CompanyEnabled = Helper.TransNo;
    
                        // Every master row is checked, with no break, and both codes are trimmed
                        // before comparing; if several rows match, the last one's values are used.
                        for (int i = 0; i < dtCompanies.Rows.Count; i++) {
                            if (dtCompanies.Rows[i]["Company_Code"].ToString().Trim() == CompanyCode.Trim()) {
                                DataRow CompanyRow             = dtCompanies.Rows[i];
    
                                //------------------
                                CompanyEnabled                 = bool.Parse(CompanyRow["Company_Enabled"].ToString()) ? Helper.TransYes : Helper.TransNo;
                                // Matched values replace the defaults. The password is kept as
                                // stored, which is the encrypted form SaveSelected writes; only
                                // ShowSelected decrypts it.
                                AnalyticCompanyCode            = CompanyRow["Company_Id"].ToString();
                                AnalyticsCompanyDescription    = CompanyRow["Company_LocalDescription"].ToString();
                                UseNtSecurity                  = CompanyRow["Company_UseNtSecurity"].ToString();
                                LoginId                        = CompanyRow["Company_SQLLoginId"].ToString();
                                Password                       = CompanyRow["Company_SQLPassword"].ToString();
                                UseOperCredentials             = CompanyRow["Company_UseOperCredentials"].ToString();
                            }
                        }
    
                        //--------------------------
                        Codejock.AddRecord(repList,
                            CompanyCode,
                            CompanyDescription,
                            DatabaseFormat,
                            DatabaseName,
                            AnalyticsViewer,
                            ReportField,
                            CompanyEnabled,
                            CompanyValid,
                            Valid,
                            AnalyticCompanyCode,
                            AnalyticsCompanyDescription,
                            UseNtSecurity,
                            LoginId,
                            Password,
                            UseOperCredentials,
                            FullVersion);
                    }
                }

				// The footer counts every record, including companies whose message shows they
				// cannot be used.
				repList.Columns[COLUMN_COMPANY_NAME].FooterText = Helper.Translate("Companies: ") + " " + repList.Records.Count.ToString();
				// Populate runs once after all records are added, so the report is not redrawn for
				// each record.
				repList.Populate();
				//---------------            
				ClearDetails();
                
				// ClearDetails leaves nothing selected, and the detail panel is editable only when
				// the list has at least one row.
				SetDetailState(repList.Rows.Count != 0);
			}
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
                // The cursor is restored in the finally block so it resets after a failed load
                // too.
                this.Cursor = Cursors.Default;
            }
		}
		#endregion LoadItems

		#region RefreshList
		/// <summary>
        /// Rebuilds the list.
		/// </summary>
        protected override  void RefreshList() {
            DateTime Entering          = DateTime.Now;
            string   Method            = "RefreshList";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }
            try {
				// This local shadows the AnalyticsName field and holds the company code read from
				// item 0.
				string       AnalyticsName  = string.Empty;
				string       changedCode    = string.Empty;
				ReportRecord ReportCurrent;
				//------------

				if (CurrentRecord != null) {
					// Items 0 and 10, company code and analytics name by the COLUMN constants, are
					// read before LoadItems replaces the records. With nothing selected both stay
					// empty and SelectRow picks the first data row. SelectRow calls LoadItems
					// itself, so the list is loaded twice here.
					ReportCurrent              = (ReportRecord) CurrentRecord;
					AnalyticsName              = ReportCurrent[0].Value.ToString();
					changedCode                = ReportCurrent[10].Value.ToString();
				}
				//-------------
				LoadItems();
				//-------------
				SelectRow(AnalyticsName, changedCode);
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
		}
		#endregion RefreshList

		#region SaveSelected
		/// <summary>
		/// Save the selected row
		/// </summary>
        /// <param name="Reload">if true then reloads row after saved or if false then remains in edit mode</param>
		protected override void SaveSelected(bool Reload) {
            DateTime Entering = DateTime.Now;
            string   Method   = "SaveSelected";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method, Reload);
            }
            try {
				// Wait cursor for the whole save; the finally block resets it on every return
				// path.
				this.Cursor = Cursors.WaitCursor;

				// Full validation includes a live SQL connection test. A failure stops the save
				// before anything is written and leaves SaveRequired unchanged.
				if (!ValidateControl(true)) {
					MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(9));
                    if (LogClass.LogRequired) {
                        LogClass.WriteMethodMessage(ClassName, Method, "Control invalid");
                    }
                    return;
				}
				//----------
				GetCurrentValues();
				//----------
				string DesPassword = string.Empty;
                
                // The password is encrypted only when it is non-empty, so an empty password is
                // stored as empty; ShowSelected decrypts a stored value when it shows the row.
                if (!string.IsNullOrEmpty(SQLPassword)) {
                    DesPassword    = GlobalHelper.EncryptString(SQLPassword);
                }
                string Message     = string.Empty;
                DataSet   Data     = null;
                int   NewID        = 0;
                //------------
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodMessage(ClassName, Method, string.Format("Updating '{0}'", AnalyticsName));
                }
                //-----------------
                Data = Helper.MasterDbObj().Company.Update(AnalyticsId, CompanyCode, AnalyticsName,
                    SqlServer, UseNtSecurity, SQLLoginId, DesPassword, pgiDatabaseName.Value.ToString(), (bool) pgiEnabled.Value,
                    (bool)pgiCredentials.Value, FullCompanyVersion);  
                //-------------
                Helper.CheckBusinessLayerError(Data, true, true, Helper.MainForm, MsgClass.Item(92, AnalyticsName));

                // The first CompanyDetails row of the Update result gives the master id; for a new
                // company, sent with AnalyticsId 0, this is the newly assigned id.
                DataTable CompanyDetails = Data.Tables["CompanyDetails"];

                if (CompanyDetails != null) {
                    foreach (DataRow CompanyRow in CompanyDetails.Rows) {
                        // TryParse writes 0 into AnalyticsId when the text cannot be read, and the
                        // break keeps only the first row.
                        int.TryParse(CompanyRow["Company_Id"].ToString(), out AnalyticsId);
                        break;
                    }
                }

                // An id of 0 shows a warning, but the save carries on with 0 as NewID for the site
                // lookups below.
                if(AnalyticsId == 0) {
    				MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(135, AnalyticsName));
                }
                //-----------------------------

                NewID               = AnalyticsId;
                
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodMessage(ClassName, Method, string.Format("Company Id: {0}", NewID));
                }


                //--------

                DataSet SiteData = Helper.MasterDbObj().Site.SelectAll();
                //-------------
                Helper.CheckBusinessLayerError(SiteData, true, true, Helper.MainForm, MsgClass.Item(160));
                // All sites are read once here and then scanned again for each site link of the
                // company.
                DataTable SitesTable = SiteData.Tables["SiteDetails"];
                //------------------------------------------
                DataSet CompanyData = Helper.MasterDbObj().Site.Company.SelectByCompany(NewID);

                // When the site link lookup reports an error the save stops here, with no success
                // message, SaveRequired still set and the list not reloaded.
                if (!string.IsNullOrEmpty(Helper.CheckBusinessLayerError(CompanyData, true, false, Helper.MainForm, MsgClass.Item(176)))) { 
                    return;
                }

                DataTable SiteCompaniesTable = CompanyData.Tables["SiteCompanyDetails"];
                //------------------------------------------

                int SiteId;
                int AnalyticCompanyId;
                string ServerName;
                string DatabaseName;
                string UserName = string.Empty;
                string Password = string.Empty;
                string SiteDescription;
                bool SiteUseNtSecurity;
                int Result;
                AnalyticsServer AnalyticsServer;
                //-------------
                DataSet ScriptData = Helper.MasterDbObj().Script.Select("Create", "CreateAnalyticsOrphans");
                // Scripts are selected by the two keys "Create" and "CreateAnalyticsOrphans"; the
                // table must exist for the loop below.
                DataTable ScriptsTable = ScriptData.Tables["ScriptDetails"];

                string DefaultScriptText = string.Empty;
                string ScriptText = string.Empty;

                // The first row whose SQL version is "All", compared case-insensitively, gives the
                // script; if none matches, the text stays empty and that empty script is run for
                // each site.
                foreach (DataRow ScriptRow in ScriptsTable.Rows) {
                    if (string.Compare("All", ScriptRow["Script_SQLVersion"].ToString().Trim(), true) == 0) {
                        DefaultScriptText = ScriptRow["Script_Content"].ToString();
                        break;
                    }
                }

                // Each link row names a site id; an unreadable id becomes 0 and so matches only a
                // site whose id also reads as 0.
                foreach (DataRow SiteCompanyRow in SiteCompaniesTable.Rows) {
                    Result = 0;
                    int.TryParse(SiteCompanyRow["Site_Id"].ToString(), out Result);

                    // For each link every site is scanned, and the per-site values are reset first
                    // so nothing carries over from the previous site.
                    foreach (DataRow SiteRow in SitesTable.Rows) {
                        //---------------------
                        int SiteCompanyId      = 0;
                        AnalyticsServer        = null;
                        SiteDescription        = string.Empty;
                        ServerName             = string.Empty;
                        UserName               = string.Empty;
                        Password               = string.Empty;
                        DatabaseName           = string.Empty;
                        SiteUseNtSecurity      = false;
                        //-------------------
                        int.TryParse(SiteRow["Site_Id"].ToString(), out SiteCompanyId);

                        // Work is done only for the site named by the current link; all other
                        // sites are skipped.
                        if (Result == SiteCompanyId) {
                            AnalyticsServer   = new AnalyticsServer(
                                SiteRow["Server_MachineName"].ToString(),
                                SiteRow["Server_Connection_Method"].ToString(),
                                SiteRow["Server_AdminPort"].ToString(),
                                SiteRow["Server_Port"].ToString(),
                                SiteRow["Server_UseWebService"].ToString());
                            //---------------
                            SiteDescription    = SiteRow["Site_Description"].ToString();
                            ServerName         = SiteRow["Site_SQLServer"].ToString();
                            // With NT security the login and password stay empty; otherwise the
                            // stored login is used and a non-empty stored password is decrypted
                            // before connecting.
                            bool.TryParse(SiteRow["Site_SQLUseNtSecurity"].ToString(), out SiteUseNtSecurity);
                            if (!SiteUseNtSecurity) {
                                UserName       = SiteRow["Site_SQLLoginId"].ToString();
                                Password       = SiteRow["Site_SQLPassword"].ToString();
                                if (!string.IsNullOrEmpty(Password))
                                    Password   = GlobalHelper.DecryptString(Password);
                            }
                            // These connection values, plus the service paths from the server
                            // object, are used for every call to this site's database below.
                            DatabaseName       = SiteRow["Site_SQLDatabase"].ToString();
                            //------------
                            //Add orphan record if missing
                            //----------------------------
                            CompanyData        = ServerAnalyticsDbTasks.SelectCompanyDimension(ServerName, SiteUseNtSecurity, UserName,
                                Password, DatabaseName, 0, CompanyCode, AnalyticsServer.AnalyticsDbServicePath);
                            //--------------
                            Helper.CheckBusinessLayerError(CompanyData, true, true, Helper.MainForm, MsgClass.Item(159, SiteDescription));
                            //--------------
                            if (CompanyData.Tables["SiteCompanyDetails"].Rows.Count == 0) {
                                // A company record is inserted only when the site has none for
                                // this company code, then it is read again to get the new row.
                                Message        = ServerAnalyticsDbTasks.InsertCompanyDimension(ServerName, SiteUseNtSecurity, UserName, Password,
                                    DatabaseName, CompanyCode, AnalyticsName, AnalyticsServer.AnalyticsDbServicePath);
                                //--------------
                                CompanyData    = ServerAnalyticsDbTasks.SelectCompanyDimension(ServerName, SiteUseNtSecurity, UserName,
                                    Password, DatabaseName, 0, CompanyCode, AnalyticsServer.AnalyticsDbServicePath);
                                //--------------
                                Helper.CheckBusinessLayerError(CompanyData, true, true, Helper.MainForm, MsgClass.Item(159, SiteDescription));
                            }
                            //-------------
                            AnalyticCompanyId  = 0;
                            // The site's own company id is read from the first row, 0 if
                            // unreadable. It feeds the update and the script, where the exact
                            // phrase "SET @Company_Id = 1" becomes for example "SET @Company_Id =
                            // 42"; a script without that phrase runs unchanged.
                            int.TryParse(CompanyData.Tables["SiteCompanyDetails"].Rows[0]["Company_Id"].ToString(), out AnalyticCompanyId);
                            //-----------------------------

                            Message            = ServerAnalyticsDbTasks.UpdateCompanyDimension(ServerName, SiteUseNtSecurity, UserName,
                                Password, DatabaseName, AnalyticCompanyId, CompanyCode, AnalyticsName, AnalyticsServer.AnalyticsDbServicePath
                                );
                            
                            //-------------
                            Helper.CheckBusinessLayerError(Message, true, true, Helper.MainForm, MsgClass.Item(178, SiteDescription));
                            //-------------
                            ScriptText         = DefaultScriptText.Replace("SET @Company_Id = 1",
                                "SET @Company_Id = " + AnalyticCompanyId);
                            //--------------------------------------
                            Message            = ServerUtilityTasks.RunSqlScript(ServerName, SiteUseNtSecurity,
                                UserName, Password, DatabaseName, ScriptText, true, AnalyticsServer.UtilitiesServicePath); 

                            
                            // The script result is checked with the site's database name included
                            // in the error message.
                            Helper.CheckBusinessLayerError(Message, true, true, Helper.MainForm, MsgClass.Item(224, DatabaseName, this.CompanyName));
                        }
                    }
                }
    
    			// The success message appears only after every linked site has been processed.
    			MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(93, AnalyticsName));
    
                // SaveRequired is cleared only when the save ran to completion.
                SaveRequired                 = false;
                //-------------
                string changedName           = CompanyCode;
                string changedCode           = AnalyticsName;
                //-------------
                LoadItems();
                //-------------
                if (Reload) {
                    // With Reload false, as CheckSave calls it, the list is reloaded but no row is
                    // selected.
                    SelectRow(changedName, changedCode);
                }
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
                this.Cursor = Cursors.Default;
            }
		}
		#endregion SaveSelected

		#region SelectRow
		/// <summary>
		/// Selects the report block that contains the matching data from this row's table record.
        /// </summary>
        /// <param name="SelectValues">The values to search for</param>
        protected override void SelectRow(params string[] SelectValues) {
            DateTime Entering   = DateTime.Now;
            string   Method     = "SelectRow";
        
            // SelectValues needs at least two entries. Despite the local names, the first is
            // compared with the company code column and the second with the analytics name column.
            string   AnalyticsName = SelectValues[0];
            string   changedCode = SelectValues[1];
        
            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method, AnalyticsName, changedCode);
            }
            try {
                //-------
                LoadItems();
                // LoadItems has just rebuilt the list, and any leftover selection is cleared
                // before searching.
                repList.SelectedRows.DeleteAll();

                //-------------
                for (int RowIdx = 0; RowIdx < repList.Rows.Count; RowIdx++) {
                    // Group rows are skipped, so only company records can be selected.
                    if (!repList.Rows[RowIdx].GroupRow) {
                        // With both values empty the first company row is selected; CurrentRecord
                        // is then left for ShowSelected to set.
                        if (string.IsNullOrEmpty(changedCode) && string.IsNullOrEmpty(AnalyticsName)) {
                            repList.Rows[RowIdx].Selected = true;
                            break;
                        }
                        else if (string.Compare(((ReportRecord) repList.Rows[RowIdx].Record)[COLUMN_ANALYTICS_NAME].Value.ToString(), changedCode) == 0
                            && string.Compare(((ReportRecord) repList.Rows[RowIdx].Record)[COLUMN_COMPANY_CODE].Value.ToString(), AnalyticsName) == 0) {
                            // A row is chosen only when both columns match exactly, compared
                            // case-sensitively, and the search stops at the first match.
                            repList.Rows[RowIdx].Selected   = true;
                            CurrentRecord = repList.Rows[RowIdx].Record;
                            break;
                        }
                    }
                }

                // Details are shown only when a row was selected; otherwise they stay cleared from
                // LoadItems.
                if (repList.SelectedRows.Count > 0) {
                    ShowSelected();
                }
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
        }
		#endregion SelectRow

		#region SetControlState
		/// <summary>
		/// Sets the control in a read only or edit state. 
		/// </summary>
		protected override void SetControlState() {
            DateTime Entering = DateTime.Now;
            string   Method   = "SetControlState";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }
            try {
                // The snapshot is refreshed before any state is decided.
                GetCurrentValues();
                //------------
				bool Enable = ((int) pgiAnalyticsName.CaptionMetrics.IconIndex == 0
					           && (int) pgiLoginId.CaptionMetrics.IconIndex == 0);

                // With no row or a group row selected only Save is disabled; the grid items are
                // left as they are.
                if (repList.SelectedRows.Count == 0 || repList.SelectedRows[0].GroupRow) {
                    btnSave.Enabled = false;
                }
                else {
                    // Only the SQL format, compared case-insensitively, shows the database name
                    // item and allows the SQL group to be shown.
                    bool State      = (string.Compare(pgiDatabaseFormat.Value.ToString(), "SQL", true) == 0);
                    //---------------
                    pgiDatabaseName.Hidden = !State;
                    // SetDetailState sets Save and the item read-only states from CompanyValid;
                    // the steps below override parts of that, so they must come after it.
                    SetDetailState(CompanyValid);

                    if (State && CompanyValid) {
                        bool UseCredentials = (bool) pgiCredentials.Value;
                        // Operator credentials lock the authentication choice. Login and password
                        // are editable only when credentials are off and option 2 is chosen:
                        // credentials off with option 1 makes them read-only, credentials off with
                        // option 2 makes them editable.
                        pgiNtAuthentication.ReadOnly = (bool) pgiCredentials.Value;
                        bool UseSqlServer = ((int) pgiNtAuthentication.Value == 2);
                        pgiLoginId.ReadOnly = UseCredentials || !UseSqlServer;
                        pgiPassword.ReadOnly = UseCredentials || !UseSqlServer;
                        pgiSQLDetailsGroup.Hidden = false;
                    }
                    else {
                        // The SQL group is hidden for non-SQL formats and for invalid companies.
                        pgiSQLDetailsGroup.Hidden = true;
                    }
                    //---
                    pgiAnalyticsName.Hidden = !CompanyValid;
                    // The analytics name and enabled items are hidden for invalid companies.
                    pgiEnabled.Hidden = !CompanyValid;

                    // This final assignment overrides the one from SetDetailState: Save is enabled
                    // whenever neither the name nor the login item shows an icon other than 0.
                    btnSave.Enabled = Enable;
                }
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
		}
		#endregion SetControlState

        #region SetDetailState
		/// <summary>
        /// Sets the Data Entry form and detail data controls state(i.e readonly).
        /// </summary>	
        /// <param name="State">True or false</param>	
        protected override void SetDetailState(bool State) {
            DateTime Entering        = DateTime.Now;
            string   Method          = "SetDetailState";
            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method, State);
            }
            try {
	            // Save follows State, while the items take the opposite read-only state.
	            btnSave.Enabled = State;
                SetPgItemsState(!State);
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
        }
        #endregion

		#region SetPgItemsState
		/// <summary>
							/// Sets the state of the property grid's read only status.
		/// </summary>
		/// <param name="State">True to make the items read only, false to allow editing.</param>
		protected override void SetPgItemsState(bool State) {
            DateTime Entering = DateTime.Now;
            string   Method   = "SetPgItemsState";
            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method, State);
            }
            try {
                // Only these six editable items are switched; the display-only items keep their
                // state.
                pgiAnalyticsName.ReadOnly     = State;
                pgiEnabled.ReadOnly           = State;
                pgiCredentials.ReadOnly       = State;
                pgiNtAuthentication.ReadOnly  = State;
                pgiLoginId.ReadOnly           = State;
                pgiPassword.ReadOnly          = State;
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
		}
		#endregion SetPgItemsState

		#region SetupPropertyGrid
		/// <summary>
		/// Sets up the property grid appearance with a categorized list.
		/// </summary>
        protected override void SetupPropertyGrid() {
            DateTime Entering       = DateTime.Now;
            string   Method         = "SetupPropertyGrid";
            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }
            // The base grid setup runs first; the items are then created in display order, and
            // assigning them here is what makes them usable elsewhere.
            try {
                //---------
                base.SetupPropertyGrid();
				//---------

				//------
				//Group: Company Details
				//------
				pgiCompanyDetailsGroup               = Codejock.AddCategory(pgDetail, "Company Details", true);
				//-----
				pgiAnalyticsName                     = Codejock.AddChildItem(
					pgiCompanyDetailsGroup, PropertyItemType.PropertyItemString,
					"Analytics Company name", string.Empty,
					ITEM_ANALYTICS_NAME, true, false, false, false);
				//-----
				pgiCompanyName                       = Codejock.AddChildItem(
					pgiCompanyDetailsGroup, PropertyItemType.PropertyItemString,
					"BELMEVEL Company name", string.Empty,
					ITEM_ANALYTICS_NAME, true, false, true, false);
				// This item is created with ITEM_ANALYTICS_NAME as its id, and the SQL server item
				// below with ITEM_DATABASE_NAME; ValueChanged has no case for either id, so their
				// changes only trigger validation.
				pgiCompanyName.Flags                 = 0;
				//-----
				pgiVersion                           = Codejock.AddChildItem(
					pgiCompanyDetailsGroup, PropertyItemType.PropertyItemString,
					"Version", string.Empty,
					ITEM_VERSION, true, false, true, false);
				pgiVersion.Flags                     = 0;
				//-----
				pgiDatabaseFormat                    = Codejock.AddChildItem(
					pgiCompanyDetailsGroup, PropertyItemType.PropertyItemString,
					"Format", string.Empty,
					ITEM_DATABASE_FORMAT, true, false, true, false);
				pgiDatabaseFormat.Flags              = 0;
				//-----
				pgiDatabaseName                      = Codejock.AddChildItem(
					pgiCompanyDetailsGroup, PropertyItemType.PropertyItemString,
					"Database name", string.Empty,
					ITEM_DATABASE_NAME, true, false, true, false);
				pgiDatabaseName.Flags                = 0;
				//-----
				pgiEnabled                           = (PropertyGridItemBool) Codejock.AddChildItem(
					pgiCompanyDetailsGroup, PropertyItemType.PropertyItemBool,
					"Enable company for Analysis", 0, 
					ITEM_ENABLED, true, false, false, false);
				// Shown as a checkbox; its value is a bool, which GetCurrentValues and
				// SaveSelected cast directly.
				pgiEnabled.CheckBoxStyle             = true;
				//------
				//Group: SQL Details
				//------
				pgiSQLDetailsGroup                   = Codejock.AddChildItem(
					pgiCompanyDetailsGroup, PropertyItemType.PropertyItemCategory,
					"SQL Authentication", string.Empty,
					ITEM_SQL_SERVER_GROUP, true, false, false, true);
				//-----
				pgiSQLServer                         = Codejock.AddChildItem(
					pgiSQLDetailsGroup, PropertyItemType.PropertyItemString,
					"SQL Server", string.Empty,
					ITEM_DATABASE_NAME, true, false, true, false);
				// The SQL server version is filled by ShowSelected and by TestSQLConnection.
				pgiSQLVersion                        = Codejock.AddChildItem(
					pgiSQLDetailsGroup, PropertyItemType.PropertyItemString,
					"SQL server version", string.Empty,
					ITEM_SQL_SERVER_VER, true, false, true, false);
				pgiSQLVersion.Flags                  = 0;
				//-----
				pgiCredentials                       = (PropertyGridItemBool) Codejock.AddChildItem(
					pgiSQLDetailsGroup, PropertyItemType.PropertyItemBool,
					"Use the current operator's BELMEVEL SQL credentials", string.Empty,
					ITEM_CREDENTIALS, true, false, false, false);
				// Turning this checkbox on or off makes ValueChanged copy or clear the operator's
				// credentials.
				pgiCredentials.CheckBoxStyle         = true;
				//-----
				pgiNtAuthentication                  = Codejock.AddChildItem(
					pgiSQLDetailsGroup, PropertyItemType.PropertyItemOption,
					"Authentication method", 1,
					ITEM_NT_SECURITY, true, false, false, false);
				// The option values 1 and 2 are the numbers tested in GetCurrentValues,
				// ShowSelected, ValueChanged, ValidateControl and SetControlState.
				pgiNtAuthentication.Constraints.Add(Helper.Translate("Windows NT"), 1);
				pgiNtAuthentication.Constraints.Add(Helper.Translate("SQL Server"), 2);
				//-----
				pgiLoginId                           = Codejock.AddChildItem(
					pgiSQLDetailsGroup, PropertyItemType.PropertyItemString,
					"Login id", string.Empty,
					ITEM_LOGINID, true, false, false, false);
				pgiPassword                          = Codejock.AddChildItem(
					pgiSQLDetailsGroup, PropertyItemType.PropertyItemString,
					"Password", string.Empty,
					ITEM_PASSWORD, true, false, false, false);
				// The password is masked on screen, and ValueChanged also hides it in the log.
				pgiPassword.PasswordMask             = true;
				//------
				//In Place buttons
				//------
				Codejock.AddChildButtonItem(pgiSQLDetailsGroup, "Test SQL Connection", ITEM_TEST_SQL_BUTTON, BTN_TEST_SQL_CONNECTION);
                //---------
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
		}
		#endregion SetupPropertyGrid

		#region SetupReportControl
		/// <summary>
		/// Sets up the report list appearance.
		/// </summary>
		protected override void SetupReportControl() {
            DateTime Entering = DateTime.Now;
            string   Method   = "SetupReportControl";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }
            try {
                //---------
				repList.Columns.DeleteAll();
				repList.PaintManager.NoItemsText = Helper.Translate("There are no Companies to show");
				// Single selection, because ShowSelected and SetControlState read only
				// SelectedRows[0].
				repList.MultipleSelection = false;
				// -------
				Codejock.AddColumn(repList, COLUMN_COMPANY_CODE, "Company ID", 60, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_COMPANY_NAME, "Company Name", 150, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_DATABASE_FORMAT, "Format", 50, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_DATABASE_NAME, "Database name", 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_VIEWERS, "Viewers", 50, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_VERSION, "Version", 120, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_ENABLED, "Enabled", 50, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_VALID, "Valid", 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_MESSAGE, "Message", 250, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_ANALYTICS_ID, "Analytics Company Id", 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_ANALYTICS_NAME, "Analytics Company Name", 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_NT_SECURITY, "Use Nt Security", 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_LOGINID, "Login ID", 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_PASSWORD, "Password", 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_CREDENTIALS, "Oper Credentials", 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_VERSION_FULL, "Full version", 40, true, false, false, false, false);
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
		}
		#endregion SetupReportControl

		#region ShowSelected
		/// <summary>
		/// Load properties grid with row data for the selected report row.
		/// </summary>
		protected override void ShowSelected() {
            DateTime Entering = DateTime.Now;
            string   Method   = "ShowSelected";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }
            try {
	            this.Cursor = Cursors.WaitCursor;
				// Loading makes ValidateControl return true at once while the grid is being
				// filled.
				Loading = true;
				//-------

				if (repList.SelectedRows.Count == 0 || repList.SelectedRows[0].GroupRow) {
                    if (LogClass.LogRequired) {
                        LogClass.WriteMethodMessage(ClassName, Method, "Nothing selected");
                    }
                    // With nothing usable selected, the items are made read-only and cleared, and
                    // the control state is worked out again.
                    SetDetailState(false);
					ClearDetails();
					SetControlState();
					return;
				}
				//---------
				SetDetailState(true);
				// Details are enabled and then cleared before filling; ClearDetails sets
				// SelectedIndex to -1, which the next line replaces.
				ClearDetails();

				SelectedIndex  = repList.SelectedRows[0].Index;
				CurrentRecord  = repList.SelectedRows[0].Record;

				repList.SelectedRows[0].EnsureVisible();
				ReportRecord RecordItem               = repList.SelectedRows[0].Record;

				CompanyCode                           = RecordItem[COLUMN_COMPANY_CODE].Value.ToString();
				// Id 0 marks a company without a master row. int.Parse and bool.Parse need the
				// text LoadItems wrote, such as "0" and "true".
				AnalyticsId                           = int.Parse(RecordItem[COLUMN_ANALYTICS_ID].Value.ToString());
				CompanyValid                          = bool.Parse(RecordItem[COLUMN_VALID].Value.ToString());
				//-----
				pgiAnalyticsName.Value                = RecordItem[COLUMN_ANALYTICS_NAME].Value.ToString();
				pgiCompanyName.Value                  = RecordItem[COLUMN_COMPANY_NAME].Value.ToString();
				pgiVersion.Value                      = RecordItem[COLUMN_VERSION].Value.ToString();
				pgiDatabaseFormat.Value               = RecordItem[COLUMN_DATABASE_FORMAT].Value.ToString();
				pgiDatabaseName.Value                 = RecordItem[COLUMN_DATABASE_NAME].Value.ToString();
				// Enabled is shown checked only when the record holds the translated yes text.
				pgiEnabled.Value                      = (string.Compare(RecordItem[COLUMN_ENABLED].Value.ToString(), Helper.TransYes) == 0 ? true : false);
				// The SQL server comes from Helper, not from the record.
				pgiSQLServer.Value                    = Helper.SQLServerName;
				pgiCredentials.Value                  = bool.Parse(RecordItem[COLUMN_CREDENTIALS].Value.ToString());
				//---------
				pgiNtAuthentication.Value             = (bool.Parse(RecordItem[COLUMN_NT_SECURITY].Value.ToString()) ? 1 : 2);
				//---------
				if ((int) pgiNtAuthentication.Value == 1) {
					pgiLoginId.Value                  = string.Empty;
					pgiPassword.Value                 = string.Empty;
				}
				else {
					pgiLoginId.Value                  = RecordItem[COLUMN_LOGINID].Value.ToString();

					string Password                   = RecordItem[COLUMN_PASSWORD].Value.ToString();

					// A password equal to the current user's plain password, which LoadItems uses
					// for companies with no master row, is shown as is; any other non-empty value
					// is treated as encrypted and decrypted.
					if (string.IsNullOrEmpty(Password) || string.Compare(Password, CurrentUser.Password) == 0) {
						pgiPassword.Value             = Password;
					}
					else {
						pgiPassword.Value             = GlobalHelper.DecryptString(Password);
					}
				}

				// The full version is kept for SaveSelected, which sends it to the master update.
				FullCompanyVersion                    = RecordItem[COLUMN_VERSION_FULL].Value.ToString();
				//----
				GetCurrentValues();

				string SQLVersion = string.Empty;
				int SQLProductMajorVersion = 0;
				//---
				Helper.CheckSQLServerVersion(string.Empty, SqlServer, UseNtSecurity, SQLLoginId, SQLPassword,
					out SQLVersion, out SQLProductMajorVersion);
					
				// The version query uses the snapshot taken just above; its returned status text
				// is not used here.
				pgiSQLVersion.Value                   = SQLVersion;
				//---------
				Loading                               = false;
				// Loading is cleared first so validation runs for real, including a connection
				// test; SaveRequired is reset afterwards so filling the grid does not count as an
				// edit.
				ValidateControl(true);
				SaveRequired                          = false;
				pgiAnalyticsName.Selected             = true;
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            	this.Cursor = Cursors.Default;
            }
		}
		#endregion ShowSelected

		#region TranslateForm
		/// <summary>
		/// Used to display the grid and form in another language. All text that is displayed must be
        /// first read from the master database to find the translation if it exists or use the English
        /// text if it doesn't
		/// </summary>
		protected override void TranslateForm() {
            DateTime Entering   = DateTime.Now;
            string   Method     = "TranslateForm";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }
            try {
                // FindPane is used without a null check, so the detail pane must already exist, as
                // CreateChildControl makes it.
                DockingPaneManager.Options.FloatingFrameCaption = Helper.Translate("Maintain Companies");
                //----------
                DockingPaneManager.FindPane(CHILDPANE_DETAIL).Title            = Helper.Translate("Company Details");
                //----
				TransCompanyMsg1 = MsgClass.Item(124);
				TransCompanyMsg2 = MsgClass.Item(125);
				TransCompanyMsg3 = MsgClass.Item(126);
				TransCompanyMsg4 = MsgClass.Item(127);
				TransCompanyMsg5 = MsgClass.Item(128);
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
		}
		#endregion

		#region ValidateControl
		/// <summary>
		/// Ensures the values in the control are valid.
		/// </summary>
		/// <param name="FullValidation">Tests all, including config server connection.</param>
		/// <returns>True if valid, false if not.</returns>
		protected override bool ValidateControl(bool FullValidation) {
            DateTime Entering = DateTime.Now;
            string   Method   = "ValidateControl";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method, FullValidation);
            }
            try {
				// While ShowSelected is filling the grid, validation is skipped and reports
				// success, with no icons changed.
				if (Loading) {
                    if (LogClass.LogRequired) {
                        LogClass.WriteMethodMessage(ClassName, Method, "Loading details panel");
                    }
                    return true;
				}
				//----------
				this.Cursor = Cursors.WaitCursor;
				//----------
				string msg1 = string.Empty;
				string msg2 = string.Empty;
				string msg3 = string.Empty;
				//---------
				GetCurrentValues();
				//----------
				if (string.IsNullOrEmpty(AnalyticsName)) {
					msg1 = MsgClass.Item(99);
				}
				else {
					// A name is a duplicate when any other master row, with a different id, has
					// the same description compared case-sensitively. For example renaming id 5 to
					// "North" while id 7 is "North" sets the error, while row 5 itself is skipped.
					DataTable dt = dsCompanies.Tables["CompanyDetails"];

					for (int i = 0; i < dt.Rows.Count; i++) {
						if (int.Parse(dt.Rows[i]["Company_Id"].ToString()) != AnalyticsId && 
							string.Compare(dt.Rows[i]["Company_LocalDescription"].ToString(), AnalyticsName) == 0) {
							msg1 = MsgClass.Item(94);
						}
					}
				}
				//-------
				if ((int) pgiNtAuthentication.Value == 2 && string.IsNullOrEmpty(SQLLoginId)) {
					// SQL Server authentication needs a login id.
					msg3 = MsgClass.Item(12);
				}
				//-------
				if (string.Compare(SqlServer, "local", true) == 0 || string.Compare(SqlServer, "(local)", true) == 0 || string.Compare(SqlServer, ".", true) == 0) {
					// Local server names are flagged on the server item, but this message does not
					// change the return value.
					msg2 = MsgClass.Item(399);
				}
				//-------
				if (FullValidation) {
					// Full validation replaces the login message with the connection test result,
					// so a missing login is then reported through that test's text.
					msg3 = TestSQLConnection();
				}
				//-------
				SetPgItemErrorState(pgiAnalyticsName, msg1);
				SetPgItemErrorState(pgiLoginId, msg3);
				SetPgItemErrorState(pgiSQLServer, msg2);
				//-------
				SetControlState();

                // The control is valid when both the name and the login or connection messages are
                // empty.
                return string.IsNullOrEmpty(msg1) && string.IsNullOrEmpty(msg3);
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
				this.Cursor = Cursors.Default;
            }
		}
		#endregion ValidateControl

		#region ValueChanged
        /// <summary>
        /// Called when a value field is changed.
        /// </summary>
        /// <param name="ItemId">Property grid item id that was changed.</param>
        /// <param name="Value">Changed value of property grid item.</param>
        protected override void ValueChanged(int ItemId, object Value) {
            DateTime Entering = DateTime.Now;
            string   Method   = "ValueChanged";

            if (LogClass.LogRequired) {
                // The password value is hidden in the start log entry.
                Entering = LogClass.WriteMethodStart(ClassName, Method, ItemId, ItemId == ITEM_PASSWORD ? (object) "********" : Value);
            }
            try {
				switch (ItemId) {
                    // Turning credentials on copies the operator's authentication choice, login
                    // and password; turning them off switches to SQL Server and clears both so the
                    // user must enter their own.
                    case ITEM_CREDENTIALS:
						//Use the current operator's credentials
						if ((bool) pgiCredentials.Value) {
							pgiNtAuthentication.Value = CurrentUser.UseNtSecurity ? 1 : 2;
							pgiLoginId.Value          = CurrentUser.LoginId;
							pgiPassword.Value         = CurrentUser.Password;
						}
						else {
							pgiNtAuthentication.Value = 2;
							pgiLoginId.Value          = string.Empty;
							pgiPassword.Value         = string.Empty;
						}
						break;

					case ITEM_NT_SECURITY:
						//Use windows NT security
						if ((int) pgiNtAuthentication.Value == 1) {
							pgiLoginId.Value           = string.Empty;
							pgiPassword.Value          = string.Empty;
						}
						else {
                            pgiLoginId.Selected        = true;
						}
						break;
				}

				// Quick validation without a connection test. Any change marks a save as needed,
				// even if the value ended up the same.
				ValidateControl(false);
                SaveRequired = true;
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
		}
		#endregion ValueChanged

        #region TestSQLConnection
        /// <summary>
        /// Tests the SQL connection
        /// </summary>
        /// <returns>Result of connect attempt</returns>
        private string TestSQLConnection() {
            DateTime Entering  = DateTime.Now;
            string   Method    = "TestSQLConnection";

            if (LogClass.LogRequired) {
                Entering = LogClass.WriteMethodStart(ClassName, Method);
            }
            try {
            	string SQLVersion              = string.Empty;
            	string msg1                    = string.Empty;
            	string msg3                    = string.Empty;
            	int SQLProductMajorVersion     = 0;
            	//-----------
            	msg3                           = Helper.CheckSQLServerVersion(string.Empty, SqlServer, UseNtSecurity, SQLLoginId, SQLPassword, out SQLVersion, out SQLProductMajorVersion);
            	// The version item is updated with whatever the check returned, even when the
            	// connection failed.
            	pgiSQLVersion.Value            = SQLVersion;
            	//---------
            	if (!string.IsNullOrEmpty(msg3)) {
            		// A non-empty detail becomes MsgClass.Item(11), two line breaks and that
            		// detail; an empty result means success, which InPlaceButtonClicked and
            		// ValidateControl both test.
            		msg1                       = MsgClass.Item(11) + Environment.NewLine + Environment.NewLine + msg3;
            	}
            	//-------

                return msg1;
            }
            catch (Exception ex) {
                if(LogClass.LogRequired) {
                    LogClass.WriteMethodException(ClassName, Method, ex.Message, Entering);
                }
                throw ex;
            }
            finally {
                if (LogClass.LogRequired) {
                    LogClass.WriteMethodEnd(ClassName, Method, Entering);
                }
            }
        }
        #endregion TestSQLConnection
        #endregion Template section
    }
}
