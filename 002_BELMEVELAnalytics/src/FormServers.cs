/*
 * Maintains the stored list of analytics servers in a docked window: a report list shows each
 * server with its location, ports and availability, and a property grid in the details pane edits
 * the selected entry or a new one. LoadItems reads every server through
 * Helper.MasterDbObj().Server, probes each remote one and fills the list. SelectRow and
 * ShowSelected then copy the chosen row into the grid, where ValueChanged, ValidateControl and
 * SetControlState keep curServer, the error marks and the toolbar buttons in step. Save, delete,
 * start and stop act on curServer and ServerId and then reload the list. Most methods log their
 * start, end and any exception through LogClass when logging is on, and rethrow the exception.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using BELMEVEL.Analytics.Classes;
using XtremeDockingPane;
using XtremePropertyGrid;
using XtremeReportControl;

namespace BELMEVEL.Analytics
{
	public sealed class FormServers : ControlTemplate
	{
		#region Declarations
		/// <summary>
		/// Column ids of the report list; SetupReportControl creates the columns with these ids,
		/// LoadItems passes cell values to Codejock.AddRecord in this same order, and records are
		/// read back by these indexes, so all three must stay aligned.
		/// </summary>
		private const Int32 COLUMN_ID = 0;
		private const Int32 COLUMN_LOCATION = 1;
		private const Int32 COLUMN_SERVER = 2;
		private const Int32 COLUMN_ADMINPORT = 3;
		private const Int32 COLUMN_PORT = 4;
		private const Int32 COLUMN_STOPPED = 5;
		private const Int32 COLUMN_REASON = 6;
		private const Int32 COLUMN_CONNECT_MET = 7;
		/// <summary>
		/// Ids given to the property grid items in SetupPropertyGrid; ValueChanged switches on them
		/// to know which item the user edited.
		/// </summary>
		private const Int32 ITEM_LOCATION = 1;
		private const Int32 ITEM_SERVER = 2;
		private const Int32 ITEM_CONNECT_METHOD = 3;
		private const Int32 ITEM_ADMIN_PORT = 4;
		private const Int32 ITEM_BUS_PORT = 5;
		private const Int32 ITEM_ADMIN_PATH = 6;
		private const Int32 ITEM_TEST_CONN_BUTTON = 7;
		/// <summary>
		/// Button id given to the test-connection in-place button, and the case
		/// InPlaceButtonClicked handles.
		/// </summary>
		private const Int32 TEST_CONN = 1;
		private PropertyGridItem pgiServerConnectionGroup;
		private PropertyGridItem pgiRemoteSettingsGroup;
		private PropertyGridItem pgiLocation;
		private PropertyGridItem pgiServer;
		private PropertyGridItem pgiConnectionMethod;
		private PropertyGridItem pgiAdminPort;
		private PropertyGridItem pgiBusinessPort;
		private PropertyGridItem pgiPath;
		private PropertyGridItem pgiTestConnItem;
		private PropertyGridInplaceButton pgiTestConn;
		/// <summary>
		/// Cached list of Windows servers that fills the Server combo; it is fetched only while
		/// null, and RefreshList sets it to null to force a new fetch.
		/// </summary>
		private DataSet ValidServerList;
		/// <summary>
		/// Result of the last Server.SelectAll in LoadItems; WebServiceExists searches it, so
		/// LoadItems must have run before any validation.
		/// </summary>
		private DataSet ValidAnalyticsServersList;
		private String LastValidatedServer;
		private String LastValidatedPort;
		private String LastValidatedService;
		/// <summary>
		/// Admin service path that last passed the connection test; SetControlState enables Save
		/// for a new remote server only while the current path equals it.
		/// </summary>
		private String LastTestedPath;
		/// <summary>
		/// Id of the server shown in the grid: -1 when none, 0 for an entry created by NewItem and
		/// not yet saved, otherwise the stored Server_Id.
		/// </summary>
		private Int32 ServerId = -1;
		/// <summary>
		/// Server being edited, rebuilt from the grid by GetCurrentValues and also patched field by
		/// field in ValueChanged; most actions read their server name, ports and service paths from
		/// it.
		/// </summary>
		private AnalyticsServer curServer;
		/// <summary>
		/// Stopped flag and reason of the shown server, taken from the list row or set by NewItem,
		/// and written back by SaveSelected.
		/// </summary>
		private Boolean ServerStopped;
		private String StoppedReason;
		/// <summary>
		/// Translated texts; TransLocal and TransRemote are written into the Location column by
		/// LoadItems and compared against it when reading a row back, so both uses must see the
		/// same strings.
		/// </summary>
		private String TransRemote;
		private String TransLocal;
		private String TransAdminPort;
		private String TransPort;
		private String TransWebService;
		private IContainer components;
		/// <summary>
		/// Class name passed to every LogClass call in this form.
		/// </summary>
		private readonly System.String ClassName = "BELMEVEL.Analytics.FormServers";
		#endregion

		#region constructor
		/// <summary>
		/// Builds the form for the given control type; ChildControl is set before CreateObjects
		/// runs, and curServer gets an empty object so CheckSave and the other actions have
		/// something to read before any row is selected.
		/// </summary>
		public FormServers(Classes.ControlType Type)
		{
			InitializeComponent();
			DateTime ST = DateTime.Now;
			String mn = "FormServers";
			try
			{
				ChildControl = Type;
				CreateObjects();
				repList.ShowFooter = true;
				curServer = new AnalyticsServer();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
		}
		#endregion

		#region Public Entry Points
		/// <summary>
		/// Asks whether to save pending edits when SaveRequired is set, and saves with Reload false
		/// so the list is only reloaded, not reselected.
		/// </summary>
		public override void CheckSave()
		{
			DateTime ST = DateTime.Now;
			String mn = "CheckSave";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				if (SaveRequired)
				{
					// Message 35 names curServer.ServerName, so curServer must reflect the grid at
					// this point.
					if (MsgClass.DisplayQuery(Classes.Helper.MainForm, MsgClass.Item(35, new String[] { curServer.ServerName })) == DialogResult.Yes)
						SaveSelected(false);
				}
				// Cleared whatever the answer, so declining the query drops the pending-edit flag
				// and the user is not asked again.
				SaveRequired = false;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Creates the bottom details pane once, 420 by 210, before the base class builds the rest;
		/// InitalLoad and the cursor are reset in the finally block even if creation fails.
		/// </summary>
		public override void CreateChildControl()
		{
			DateTime ST = DateTime.Now;
			String mn = "CreateChildControl";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				Cursor = Cursors.WaitCursor;
				// The details pane is created only once. AttachPaneEvent places pnlDetails
				// into it.
				if (DockingPaneManager.FindPane(CHILDPANE_DETAIL) == null)
					DockingPaneManager.CreatePane(CHILDPANE_DETAIL, 420, 210, DockingDirection.xtpPaneDockBottom, null);
				base.CreateChildControl();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
				InitalLoad = false;
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Loads the control with InitalLoad set for the duration; the Windows server list is
		/// fetched here only when not cached, and the remembered validation and tested-path values
		/// are blanked so a new session starts untested.
		/// </summary>
		public override void LoadControl()
		{
			DateTime ST = DateTime.Now;
			String mn = "LoadControl";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				Cursor = Cursors.WaitCursor;
				InitalLoad = true;
				if (ValidServerList == null)
					ValidServerList = GetWindowsServers();
				LastValidatedServer = LastValidatedPort = LastValidatedService = LastTestedPath = String.Empty;
				base.LoadControl();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
				InitalLoad = false;
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Stores the expanded state of the Remote Server Settings group under the name that
		/// LoadControlSettings reads back.
		/// </summary>
		public override void SaveControlSettings()
		{
			DateTime ST = DateTime.Now;
			String mn = "SaveControlSettings";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				base.SaveControlSettings();
				Helper.SaveSetting(ChildControl.ToString(), "RemoteSettingsGroup", pgiRemoteSettingsGroup.Expanded);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}
		#endregion

		#region Local Methods
		/// <summary>
		/// Hands the details panel's window handle to the docking pane so the panel appears inside
		/// it; other panes are left to the base class.
		/// </summary>
		protected override void AttachPaneEvent(Pane Item)
		{
			DateTime ST = DateTime.Now;
			String mn = "AttachPaneEvent";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				// Only CHILDPANE_DETAIL hosts the details panel.
				if (Item.Id == CHILDPANE_DETAIL)
					Item.Handle = pnlDetails.Handle.ToInt32();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Blanks every editable grid value and its error state, marks nothing selected and nothing
		/// unsaved, then rebuilds curServer from the blank grid; the Location value is kept, so
		/// curServer keeps its local or remote kind.
		/// </summary>
		protected override void ClearDetails()
		{
			DateTime ST = DateTime.Now;
			String mn = "ClearDetails";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				SelectedIndex = -1;
				pgiServer.Constraints.Clear();
				pgiServer.Value = String.Empty;
				pgiConnectionMethod.Value = String.Empty;
				pgiAdminPort.Value = String.Empty;
				pgiBusinessPort.Value = String.Empty;
				pgiPath.Value = String.Empty;
				SetPgItemErrorState(pgiServer, String.Empty);
				SetPgItemErrorState(pgiConnectionMethod, String.Empty);
				SetPgItemErrorState(pgiAdminPort, String.Empty);
				SetPgItemErrorState(pgiBusinessPort, String.Empty);
				SetPgItemErrorState(pgiPath, String.Empty);
				SaveRequired = false;
				// Without this curServer would still hold the previous server's values after the
				// grid was blanked.
				GetCurrentValues();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Offers to save pending edits before the pane closes; if that save throws, the pane stays
		/// open.
		/// </summary>
		public override void ClosePane()
		{
			DateTime ST = DateTime.Now;
			String mn = "ClosePane";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				CheckSave();
				base.ClosePane();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Deletes the shown server after the user confirms message 38, then reloads the list and
		/// selects its first row.
		/// </summary>
		protected override void DeleteSelected()
		{
			DateTime ST = DateTime.Now;
			String mn = "DeleteSelected";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				DialogResult Result = MsgClass.DisplayQuery(Classes.Helper.MainForm, MsgClass.Item(38, new string[] { curServer.ServerName }));
				if (Result == DialogResult.Yes)
				{
					// The delete returns an error string, which CheckBusinessLayerError reports
					// with message 139.
					string SPErrString = Classes.Helper.MasterDbObj().Server.Delete(ServerId);
					Classes.Helper.CheckBusinessLayerError(SPErrString, true, true, Classes.Helper.MainForm, MsgClass.Item(139, new string[] { curServer.ServerName }));
					// Select first item
					SelectRow(new string[] { String.Empty, String.Empty, String.Empty });
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Rebuilds curServer from the grid values with trimmed text; the connection method is 0
		/// for a local server, and for a remote one HTTP only when the combo holds an Int32 equal
		/// to HTTP, else NETTCP.
		/// </summary>
		protected override void GetCurrentValues()
		{
			DateTime ST = DateTime.Now;
			String mn = "GetCurrentValues";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				// Location 1 is the local connection and 2 the remote Web service, as set up in
				// SetupPropertyGrid; the cast needs the value to be an Int32.
				Boolean webService = ((Int32)pgiLocation.Value == 2);
				Int32 conmet = 0;
				// Example: a remote entry whose method value is an empty string after ClearDetails
				// is not an Int32, so it is built as NETTCP.
				if (webService)
					conmet = pgiConnectionMethod.Value is Int32 && (Int32)pgiConnectionMethod.Value == (int)eConnectionMethod.HTTP ? (int)eConnectionMethod.HTTP : (int)eConnectionMethod.NETTCP;

				curServer = new AnalyticsServer(pgiServer.Value.ToString().Trim(), conmet.ToString(), pgiAdminPort.Value.ToString().Trim(), pgiBusinessPort.Value.ToString().Trim(), webService.ToString());
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Handles the in-place buttons; only TEST_CONN is acted on, and any other id does nothing.
		/// </summary>
		protected override void InPlaceButtonClicked(Int32 ButtonId)
		{
			DateTime ST = DateTime.Now;
			String mn = "InPlaceButtonClicked";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn, ButtonId);
			try
			{
				Cursor = Cursors.WaitCursor;
				String sMsg = String.Empty;
				Int32 _lButtonid = ButtonId;
				switch (_lButtonid)
				{
					case TEST_CONN:
						// On a passed test the path is remembered and SetControlState runs again,
						// which is what lets Save become enabled for a new remote server.
						if (SaveConnectionDetails())
						{
							MsgClass.DisplayInformation(Classes.Helper.MainForm, MsgClass.Item(44, new string[] { curServer.AdminServicePath }));
							LastTestedPath = curServer.AdminServicePath;
							SetControlState();
						}
						break;
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// After the base settings load, restores the expanded state of the Remote Server Settings
		/// group when user settings are saved; rows with empty values or other names are ignored.
		/// </summary>
		protected override void LoadControlSettings()
		{
			DateTime ST = DateTime.Now;
			String mn = "LoadControlSettings";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				base.LoadControlSettings();
				if (CurrentUser.SaveSettings && SettingsTable != null)
				{
					String sKey, sValue;
					Boolean val;
					foreach (DataRow row in SettingsTable.Rows)
					{
						sKey = row["Setting_Name"].ToString();
						sValue = row["Setting_Value"].ToString();
						if (!String.IsNullOrEmpty(sValue))
						{
							switch (sKey)
							{
								case "RemoteSettingsGroup":
									// Boolean.TryParse writes false when parsing fails, so an
									// unreadable stored value collapses the group despite this
									// initial true.
									val = true;
									Boolean.TryParse(sValue, out val);
									pgiRemoteSettingsGroup.Expanded = val;
									break;

							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Rebuilds the report list from the database, one record per stored server, then clears
		/// the grid and enables the details only when at least one row exists.
		/// </summary>
		protected override void LoadItems()
		{
			DateTime ST = DateTime.Now;
			String mn = "LoadItems";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				Cursor = Cursors.WaitCursor;
				repList.Records.DeleteAll();
				ValidAnalyticsServersList = Helper.MasterDbObj().Server.SelectAll();
				// A non-empty message from CheckBusinessLayerError means the server list could not
				// be read; the rows are skipped but the footer, the populate and the detail reset
				// below still run on the empty list.
				String sMsg=Classes.Helper.CheckBusinessLayerError(ValidAnalyticsServersList, true, false, Classes.Helper.MainForm, MsgClass.Item(147));
				if (String.IsNullOrEmpty(sMsg))
				{
					if (Helper.SaveBuildAndBOInfo)
						Helper.SaveDebugFile(ValidAnalyticsServersList, "MaintainServers_ListOfServers.xml", String.Empty);
					// Int32.Parse and Boolean.Parse on these columns sit outside the inner try, so
					// a malformed row throws and aborts the whole load.
					DataTable dt = ValidAnalyticsServersList.Tables["ServerDetails"];
					Boolean webservice, stopped, avail = false;
					String staval, status;
					// This local shadows the field, so building row objects here leaves the server
					// being edited untouched.
					AnalyticsServer curServer;
					Int32 id;
					for (Int32 i = 0; i < dt.Rows.Count; i++)
					{
						id = Int32.Parse(dt.Rows[i]["Server_Id"].ToString());
						webservice = Boolean.Parse(dt.Rows[i]["Server_UseWebService"].ToString());
						curServer = new AnalyticsServer(dt.Rows[i]["Server_MachineName"].ToString(), dt.Rows[i]["Server_Connection_Method"].ToString(), dt.Rows[i]["Server_AdminPort"].ToString(), dt.Rows[i]["Server_Port"].ToString(), dt.Rows[i]["Server_UseWebService"].ToString());
						String tmp = String.Empty;
						if (webservice)
						{
							// Remote servers get an availability check: a stored stopped flag
							// gives No with the stored reason, else a probe of the utilities
							// service path gives Yes, or No with message 48 when unreachable.
							try
							{
								stopped = Boolean.Parse(dt.Rows[i]["Server_Stopped"].ToString());
								if (stopped)
								{
									staval = Helper.TransNo;
									status = dt.Rows[i]["Server_StoppedReason"].ToString();
								}
								else
								{
									avail = Helper.CheckBusinessConnection(curServer.UtilitiesServicePath);
									if (avail)
									{
										staval = Helper.TransYes;
										status = String.Empty;
									}
									else
									{
										staval = Helper.TransNo;
										status = MsgClass.Item(48);
									}
								}
							}
							catch (Exception ex)
							{
								// A failure while checking one server is logged and shown as No
								// with message 419 instead of being rethrown, so one bad server
								// does not stop the rest of the list.
								if (LogClass.LogRequired)
									LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
								staval = Helper.TransNo;
								status = MsgClass.Item(419);
							}
						}
						else
						{
							// Local servers are always listed as available and are not probed.
							staval = Helper.TransYes;
							status = String.Empty;
						}
						// Arguments follow the COLUMN_ order: id, location text, name, admin port,
						// business port, available text, reason, connection method.
						Codejock.AddRecord(repList, id, webservice ? TransRemote : TransLocal, curServer.ServerName, curServer.AdminPort, curServer.BusinessPort, staval, status, curServer.ConnectionMethod);
					}
				}
				// The footer counts records, not rows, so group rows are not included.
				repList.Columns[COLUMN_SERVER].FooterText = Helper.Translate("Servers: ") + " " + repList.Records.Count;
				repList.Populate();
				// Any earlier selection is gone after reloading, so the grid is blanked; SelectRow
				// reselects afterwards when called through it.
				ClearDetails();
				SetDetailState(!(repList.Rows.Count == 0));
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}
		
		/// <summary>
		/// Starts a new entry: pending edits are offered for saving first, the selection is removed
		/// and the grid is filled with remote defaults ready for the server name.
		/// </summary>
		protected override void NewItem()
		{
			DateTime ST = DateTime.Now;
			String mn = "NewItem";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				CheckSave();
				repList.SelectedRows.DeleteAll();
				pgiLocation.ReadOnly = false;
				SetPgItemsState(false);
				LoadNtServers();
				// Defaults: remote Web service, connection method 1, admin port 8086 and business
				// port 8087.
				pgiLocation.Value = 2;
				pgiServer.Value = String.Empty;
				pgiConnectionMethod.Value = 1;
				pgiAdminPort.Value = "8086";
				pgiBusinessPort.Value = "8087";
				pgiPath.Value = String.Empty;
				// ServerId 0 marks a new entry for SetControlState and WebServiceExists.
				ServerId = 0;
				// A new server is stored as stopped with reason "New server" unless SaveSelected
				// finds its business layer already Running.
				ServerStopped = true;
				StoppedReason = "New server";
				// Loading is cleared before validation because ValidateControl returns at once
				// while Loading is set.
				Loading = false;
				ValidateControl(true);
				DockingPaneManager.FindPane(CHILDPANE_DETAIL).Select();
				pgiServer.Selected = true;
				pgiServer.StartEdit();
				// Set last so that leaving without saving makes CheckSave ask about the new entry.
				SaveRequired = true;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Reloads the list and reselects the current row by server name and both ports; with no
		/// current record the first row is selected.
		/// </summary>
		protected override void RefreshList()
		{
			DateTime ST = DateTime.Now;
			String mn = "RefreshList";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				// Dropping the cache makes the next LoadNtServers fetch the Windows server list
				// again.
				ValidServerList = null;
				String sServer = String.Empty;
				String sPort = String.Empty;
				String sService = String.Empty;
				if (CurrentRecord != null)
				{
					sServer = CurrentRecord[COLUMN_SERVER].Value.ToString();
					sPort = CurrentRecord[COLUMN_ADMINPORT].Value.ToString();
					sService = CurrentRecord[COLUMN_PORT].Value.ToString();
				}
				SelectRow(new String[] { sServer, sPort, sService });
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Validates the grid, checks the administration service, stores the server and reloads;
		/// with Reload true the saved server is reselected, otherwise only the list is reloaded.
		/// </summary>
		protected override void SaveSelected(Boolean Reload)
		{
			DateTime ST = DateTime.Now;
			String mn = "SaveSelected";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn, Reload);
			try
			{
				Cursor = Cursors.WaitCursor;
				// Validation failure shows message 9 and stops before anything is stored.
				if (!ValidateControl(true))
				{
					MsgClass.DisplayCritical(Classes.Helper.MainForm, MsgClass.Item(9));
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, mn, "Control invalid");
					return;
				}
				// SaveConnectionDetails returns true or throws, so an unreachable service normally
				// ends the save through the exception path.
				if (!SaveConnectionDetails())
				{
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, mn, "Could not connect to analytics server");
					return;
				}
				Int32 connmeth = 0;
				// Local servers are stored as running with no reason and connection method 0.
				if (!curServer.UseWebService)
				{
					ServerStopped = false;
					StoppedReason = String.Empty;
				}
				else
				{
					connmeth = (Int32)curServer.ConnectionMethod;
					String strConnectionStatus = ServerAdminTasks.CheckBusinessLayerStatus(curServer.AdminServicePath);
					// Only an exact "Running" clears the stopped state; any other status keeps the
					// flag and reason already held, e.g. "New server" for an entry from NewItem.
					if (strConnectionStatus == "Running")
					{
						ServerStopped = false;
						StoppedReason = String.Empty;
					}
				}
				// The update receives ServerId, which is 0 for a new entry.
				DataSet dsReturnValue = Helper.MasterDbObj().Server.Update(ServerId, curServer.UseWebService, curServer.ServerName, connmeth, curServer.AdminPort, curServer.BusinessPort, ServerStopped, StoppedReason);
				Classes.Helper.CheckBusinessLayerError(dsReturnValue, true, true, Classes.Helper.MainForm, MsgClass.Item(141, new string[] { curServer.ServerName }));
				// Message 36 confirms a remote save and 37 a local one.
				MsgClass.DisplayInformation(Classes.Helper.MainForm, MsgClass.Item(curServer.UseWebService ? 36 : 37, new string[] { curServer.ServerName }));
				SaveRequired = false;
				// Keys are copied before reloading because SelectRow rebuilds the list and the
				// grid.
				String sServer = curServer.ServerName;
				String sPort = curServer.AdminPort;
				String sService = curServer.BusinessPort;
				if (Reload)
					SelectRow(new String[] { sServer, sPort, sService });
				else
					LoadItems();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Reloads the list, then selects the first non-group row whose server name, admin port and
		/// business port all equal the given values, or simply the first non-group row when all
		/// three are empty. SelectValues needs at least three entries. When nothing matches, no row
		/// is selected and the grid stays blank from LoadItems.
		/// </summary>
		protected override void SelectRow(params String[] SelectValues)
		{
			DateTime ST = DateTime.Now;
			String mn = "SelectRow";
			String sServer = SelectValues[0];
			String sPort = SelectValues[1];
			String sService = SelectValues[2];
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn, sServer, sPort, sService);
			try
			{
				LoadItems();
				repList.SelectedRows.DeleteAll();
				for (Int32 i = 0; i < repList.Rows.Count; i++)
				{
					// Group rows carry no server record and are skipped.
					if (!repList.Rows[i].GroupRow)
					{
						if (String.IsNullOrEmpty(sServer) && String.IsNullOrEmpty(sService) && String.IsNullOrEmpty(sPort))
						{
							repList.Rows[i].Selected = true;
							break;
						}
						else
						{
							// The three values are compared case-sensitively with String.Compare,
							// so a name that differs only in case does not match.
							if (String.Compare(repList.Rows[i].Record[COLUMN_SERVER].Value.ToString(), sServer) == 0 && String.Compare(repList.Rows[i].Record[COLUMN_ADMINPORT].Value.ToString(), sPort) == 0 && String.Compare(repList.Rows[i].Record[COLUMN_PORT].Value.ToString(), sService) == 0)
							{
								repList.Rows[i].Selected = true;
								CurrentRecord = repList.Rows[i].Record;
								break;
							}
						}
					}
				}
				// ShowSelected runs only when a row was found.
				if (repList.SelectedRows.Count > 0)
					ShowSelected();
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Sets the toolbar buttons, the editable state of the grid and the test button from the
		/// current grid values, the selection and whether the entry is new.
		/// </summary>
		protected override void SetControlState()
		{
			DateTime ST = DateTime.Now;
			String mn = "SetControlState";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				GetCurrentValues();
				// validate holds only when all four items show caption icon 0, taken here as no
				// error mark from the last ValidateControl.
				Boolean validate = pgiServer.CaptionMetrics.IconIndex == 0 && pgiAdminPort.CaptionMetrics.IconIndex == 0 && pgiBusinessPort.CaptionMetrics.IconIndex == 0 && pgiPath.CaptionMetrics.IconIndex == 0;
				Boolean bNew = ServerId == 0;
				Boolean checkedpath = String.Compare(curServer.AdminServicePath, LastTestedPath) == 0;
				// With no real row selected, only a new entry can be edited or validated; Location
				// is read-only except for a new entry.
				if (repList.SelectedRows.Count == 0 || repList.SelectedRows[0].GroupRow)
				{
					btnDelete.Enabled = false;
					btnStart.Enabled = false;
					btnStop.Enabled = false;
					btnUpdate.Enabled = false;
					SetPgItemsState(!curServer.UseWebService);
					if (!bNew)
						validate = false;
					pgiLocation.ReadOnly = !bNew;
				}
				else
				{
					pgiLocation.ReadOnly = false;
					// An existing local server can only be deleted; start, stop and update apply
					// to remote servers.
					if (!curServer.UseWebService)
					{
						btnDelete.Enabled = true;
						btnStart.Enabled = false;
						btnStop.Enabled = false;
						btnUpdate.Enabled = false;
					}
					else
					{
						// Example for a valid remote server: stopped gives Start on and Stop off;
						// running gives Start off and Stop on. Invalid or new entries get neither.
						if (validate && !bNew)
						{
							if (ServerStopped)
							{
								btnStart.Enabled = true;
								btnStop.Enabled = false;
							}
							else
							{
								btnStart.Enabled = false;

								btnStop.Enabled = true;
							}
						}
						else
						{
							btnStart.Enabled = false;
							btnStop.Enabled = false;
						}
						// Update and Delete follow Start, so they are only possible on a valid,
						// stopped remote server.
						btnUpdate.Enabled = btnStart.Enabled;
						btnDelete.Enabled = btnStart.Enabled;
					}
				}
				// Local entries keep their fields read-only; remote entries are editable.
				SetPgItemsState(!curServer.UseWebService);
				pgDetail.Verbs.Clear();
				// The connection test is only offered for a valid remote entry.
				pgiTestConn.Enabled = validate && curServer.UseWebService;
				pgiTestConn.TabStop = validate && curServer.UseWebService;
				// Save for a new remote entry needs a valid grid and a passed test on the current
				// path; for an existing remote one it needs a valid grid and a stopped server; a
				// local entry needs only a valid grid.
				if (curServer.UseWebService)
				{
					if (bNew)
						btnSave.Enabled = !validate ? false : checkedpath;
					else
						btnSave.Enabled = validate && btnStart.Enabled;
				}
				else
					btnSave.Enabled = validate;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Enables or disables every toolbar button together and makes the grid fields editable
		/// exactly when State is true.
		/// </summary>
		protected override void SetDetailState(Boolean State)
		{
			DateTime ST = DateTime.Now;
			String mn = "SetDetailState";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn, State);
			try
			{
				btnSave.Enabled = State;
				btnDelete.Enabled = State;
				btnStart.Enabled = State;
				btnStop.Enabled = State;
				btnUpdate.Enabled = State;
				SetPgItemsState(!State);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// True makes the server, method and port items read-only and removes their edit and combo
		/// flags; false restores them. The path item is not changed here.
		/// </summary>
		protected override void SetPgItemsState(Boolean State)
		{
			DateTime ST = DateTime.Now;
			String mn = "SetPgItemsState";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn, State);
			try
			{				
				pgiServer.ReadOnly = State;
				pgiServer.Flags = State ? default(PropertyItemFlags) : PropertyItemFlags.PropertyItemHasEdit | PropertyItemFlags.PropertyItemHasComboButton;
				pgiConnectionMethod.ReadOnly = State;
				pgiAdminPort.ReadOnly = State;
				pgiAdminPort.Flags = State ? default(PropertyItemFlags) : PropertyItemFlags.PropertyItemHasEdit;
				pgiBusinessPort.ReadOnly = State;
				pgiBusinessPort.Flags = State ? default(PropertyItemFlags) : PropertyItemFlags.PropertyItemHasEdit;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Builds the details grid: a Server Details category holding the Location choice and a
		/// Remote Server Settings group with the server, method, ports, derived path and test
		/// button. The ids given here are the ones ValueChanged and InPlaceButtonClicked receive.
		/// </summary>
		protected override void SetupPropertyGrid()
		{
			DateTime ST = DateTime.Now;
			String mn = "SetupPropertyGrid";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				base.SetupPropertyGrid();
				pgiServerConnectionGroup = Codejock.AddCategory(pgDetail, "Server Details", true);
				// Location constraints: 1 for a local connection, 2 for remote via Web service;
				// other methods compare against these numbers.
				pgiLocation = Codejock.AddChildItem(pgiServerConnectionGroup, PropertyItemType.PropertyItemConstraint, "How should the BELMEVEL Analytics client connect", 0, ITEM_LOCATION, false, false, false, false);
				pgiLocation.Constraints.Add(Helper.Translate("Local connection"), 1);
				pgiLocation.Constraints.Add(Helper.Translate("Remote via Web service"), 2);
				pgiLocation.MultiLinesCount = 2;

				pgiRemoteSettingsGroup = Codejock.AddChildItem(pgiServerConnectionGroup, PropertyItemType.PropertyItemCategory, "Remote Server Settings", String.Empty, 0, true, false, false, true);
				pgiServer = Codejock.AddChildItem(pgiRemoteSettingsGroup, PropertyItemType.PropertyItemString, "Server", String.Empty, ITEM_SERVER, false, false, false, false);
				pgiServer.Flags = PropertyItemFlags.PropertyItemHasEdit | PropertyItemFlags.PropertyItemHasComboButton;
				// The server combo's in-place button at index 1 is left out of the tab order.
				pgiServer.InplaceButtons[1].TabStop = false;
				pgiServer.AutoComplete = true;

				pgiConnectionMethod = Codejock.AddChildItem(pgiRemoteSettingsGroup, PropertyItemType.PropertyItemConstraint, "Server connection method", String.Empty, ITEM_CONNECT_METHOD, false, false, false, false);
				pgiConnectionMethod.Constraints.Add(Helper.Translate("HTTP"), (int)eConnectionMethod.HTTP);
				pgiConnectionMethod.Constraints.Add(Helper.Translate("NET.TCP"), (int)eConnectionMethod.NETTCP);
				pgiConnectionMethod.MultiLinesCount = 2;

				pgiAdminPort = Codejock.AddChildItem(pgiRemoteSettingsGroup, PropertyItemType.PropertyItemString, "Administration port", String.Empty, ITEM_ADMIN_PORT, false, false, false, false);
				pgiBusinessPort = Codejock.AddChildItem(pgiRemoteSettingsGroup, PropertyItemType.PropertyItemString, "Business layer port", String.Empty, ITEM_BUS_PORT, false, false, false, false);
				pgiPath = Codejock.AddChildItem(pgiRemoteSettingsGroup, PropertyItemType.PropertyItemString, "Administration Web service path", String.Empty, ITEM_ADMIN_PATH, false, false, true, false);
				// The path item gets no flags, so it shows the value ValidateControl derives and
				// is not edited directly.
				pgiPath.Flags = default(PropertyItemFlags);
				pgiTestConnItem = Codejock.AddChildButtonItem(pgiRemoteSettingsGroup, "Test Administration Layer connection", ITEM_TEST_CONN_BUTTON, TEST_CONN);
				// Kept so SetControlState can enable and tab-stop the test button directly.
				pgiTestConn = pgiTestConnItem.InplaceButtons[1];
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Rebuilds the list columns in COLUMN_ order with single selection; the Reason column
		/// width is derived from the list width at setup.
		/// </summary>
		protected override void SetupReportControl()
		{
			DateTime ST = DateTime.Now;
			String mn = "SetupReportControl";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				repList.Columns.DeleteAll();
				repList.PaintManager.NoItemsText = Helper.Translate("There are no Analytics Servers to show");
				repList.MultipleSelection = false;
				Codejock.AddColumn(repList, COLUMN_ID, "Id", 40, true, false, false, false, true); // Id
				Codejock.AddColumn(repList, COLUMN_LOCATION, "Server Location", 80, true, true, false, false, true); // Connection Type
				Codejock.AddColumn(repList, COLUMN_SERVER, "Server Name", 120, true, false, true, false, true); // Server
				Codejock.AddColumn(repList, COLUMN_ADMINPORT, "Administration Port", 100, true, false, true, false, true); // Admin Port
				Codejock.AddColumn(repList, COLUMN_PORT, "Business layer Port", 100, true, false, true, false, true); // Port
				Codejock.AddColumn(repList, COLUMN_STOPPED, "Available", 60, true, false, true, false, true); // Available or not
				Codejock.AddColumn(repList, COLUMN_REASON, "Reason", repList.Width - 390, true, false, true, false, true); // Reason
				Codejock.AddColumn(repList, COLUMN_CONNECT_MET, "Connection Method", 100, true, false, false, false, true); // Connection Method
				// Group rows produced by this grouping are the rows SelectRow and ShowSelected
				// skip.
				repList.GroupsOrder[0].SortAscending = true;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}
		
		/// <summary>
		/// Copies the selected row into the grid and into ServerId, ServerStopped and
		/// StoppedReason, then validates; with nothing or a group row selected the grid is blanked
		/// and locked.
		/// </summary>
		protected override void ShowSelected()
		{
			DateTime ST = DateTime.Now;
			String mn = "ShowSelected";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				Cursor = Cursors.WaitCursor;
				// Set while filling the grid so the validation triggered by each assignment
				// returns early.
				Loading = true;
				if (repList.SelectedRows.Count == 0 || repList.SelectedRows[0].GroupRow)
				{
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, mn, "Nothing selected");
					ClearDetails();
					SetDetailState(false);
					SetControlState();
					// Nothing selected: Location is locked after SetControlState, which could
					// otherwise unlock it.
					pgiLocation.ReadOnly = true;
					SetPgItemsState(true);
					return;
				}
				SetDetailState(true);
				// First Clear
				ClearDetails();
				// Position Record in Cursor
				SelectedIndex = repList.SelectedRows[0].Index;
				// Kept so RefreshList can reselect this row after reloading.
				CurrentRecord = repList.SelectedRows[0].Record;
				repList.SelectedRows[0].EnsureVisible();
				// Refilling the combo clears pgiServer, so it must run before the server name is
				// copied in.
				LoadNtServers();
				ReportRecord Record = repList.SelectedRows[0].Record;
				ServerId = -1;
				// A non-numeric id leaves ServerId at 0, the value used for a new entry.
				Int32.TryParse(Record[COLUMN_ID].Value.ToString(), out ServerId);
				// The Available column decides this, so a remote server listed as No because it
				// was unreachable is also treated as stopped.
				ServerStopped = Record[COLUMN_STOPPED].Value.ToString() == Helper.TransNo ? true : false;
				StoppedReason = Record[COLUMN_REASON].Value.ToString();
				// Update Record
				pgiLocation.Value = String.Compare(Record[COLUMN_LOCATION].Value.ToString(), TransLocal) == 0 ? 1 : 2;
				pgiServer.Value = Record[COLUMN_SERVER].Value.ToString();
				pgiAdminPort.Value = Record[COLUMN_ADMINPORT].Value.ToString();
				pgiBusinessPort.Value = Record[COLUMN_PORT].Value.ToString();
				// Only remote rows carry a connection method; HTTP is shown as 1 and anything else
				// as 2.
				if ((Int32)pgiLocation.Value == 2)
				{
					eConnectionMethod met = (eConnectionMethod)(Int32.Parse(Record[COLUMN_CONNECT_MET].Value.ToString()));
					pgiConnectionMethod.Value = (Int32)(met == eConnectionMethod.HTTP ? 1 : 2);
				}
				// Validation runs once after all values are in place; SaveRequired is cleared
				// after it because the grid now matches the stored row.
				Loading = false;
				ValidateControl(true);
				SaveRequired = false;
				pgiLocation.Selected = true;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Starts the business layer of the shown server when its utilities service is unreachable,
		/// or only records it as running when it already answers, then reloads and reselects it.
		/// </summary>
		protected override void StartSelected()
		{
			DateTime ST = DateTime.Now;
			String mn = "StartSelected";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				Cursor = Cursors.WaitCursor;
				String sMsg = String.Empty;
				// A reachable utilities service is taken as a running business layer, so only the
				// stored stopped flag is cleared.
				if (Helper.CheckBusinessConnection(curServer.UtilitiesServicePath))
				{
					sMsg = Helper.MasterDbObj().Server.SetServerStatus(ServerId, false, String.Empty);
					Classes.Helper.CheckBusinessLayerError(sMsg, true, false, Classes.Helper.MainForm, MsgClass.Item(143, new string[] { curServer.ServerName }));
				}
				else
				{
					// An empty string from CheckBusinessLayerError counts as success; on failure
					// the stored status is left unchanged.
					sMsg = ServerAdminTasks.StartBusinessLayer(curServer.AdminServicePath);
					if (String.IsNullOrEmpty(Classes.Helper.CheckBusinessLayerError(sMsg, true, false, Classes.Helper.MainForm, MsgClass.Item(142, new string[] { curServer.ServerName }))))
					{
						if (LogClass.LogRequired)
							LogClass.WriteMethodMessage(ClassName, mn, "Start Server succeeded");
						// Waits one second after the start call before recording the new status.
						System.Threading.Thread.Sleep(1000);
						sMsg = Helper.MasterDbObj().Server.SetServerStatus(ServerId, false, String.Empty);
						Classes.Helper.CheckBusinessLayerError(sMsg, true, false, Classes.Helper.MainForm, MsgClass.Item(143, new string[] { curServer.ServerName }));
					}
					else if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, mn, "Start Server failed");
				}
				// Reloads so the Available column and the buttons show the new status.
				SelectRow(new String[] { curServer.ServerName, curServer.AdminPort, curServer.BusinessPort });
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Asks for a stop reason, stops the business layer through the admin service and records
		/// it as stopped with Helper.FormReturnValue as reason; cancelling the dialog changes
		/// nothing.
		/// </summary>
		protected override void StopSelected()
		{
			DateTime ST = DateTime.Now;
			String mn = "StopSelected";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				Cursor = Cursors.WaitCursor;
				FormStopReason ChildForm = new FormStopReason();
				if (ChildForm.ShowDialog(Classes.Helper.MainForm) != DialogResult.OK)
				{
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, mn, "Cancelled");
					return;
				}
				String sMsg = String.Empty;
				// When the utilities service is unreachable nothing is stopped or recorded, and
				// the list is still reloaded below.
				if (Helper.CheckBusinessConnection(curServer.UtilitiesServicePath))
				{
					sMsg = ServerAdminTasks.StopBusinessLayer(curServer.AdminServicePath);
					if (String.IsNullOrEmpty(Classes.Helper.CheckBusinessLayerError(sMsg, true, false, Classes.Helper.MainForm, MsgClass.Item(144, new string[] { curServer.ServerName }))))
					{
						if (LogClass.LogRequired)
							LogClass.WriteMethodMessage(ClassName, mn, "Stop Server succeeded");
						System.Threading.Thread.Sleep(1000);
						// Waits one second after stopping before storing the stopped flag and
						// reason.
						sMsg = Helper.MasterDbObj().Server.SetServerStatus(ServerId, true, Helper.FormReturnValue);
						Classes.Helper.CheckBusinessLayerError(sMsg, true, false, Classes.Helper.MainForm, MsgClass.Item(143, new string[] { curServer.ServerName }));
					}
					else if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, mn, "Stop Server failed");
				}

				SelectRow(new String[] { curServer.ServerName, curServer.AdminPort, curServer.BusinessPort });
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Sets the translated pane captions and the texts shared with the list; the details pane
		/// must already exist, and TransLocal and TransRemote must be set before LoadItems writes
		/// rows.
		/// </summary>
		protected override void TranslateForm()
		{
			DateTime ST = DateTime.Now;
			String mn = "TranslateForm";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				DockingPaneManager.Options.FloatingFrameCaption = Helper.Translate("Maintain Servers");
				DockingPaneManager.FindPane(CHILDPANE_DETAIL).Title = Helper.Translate("Server Details");

				TransLocal = Helper.Translate("Local");
				TransRemote = Helper.Translate("Remote");
				TransAdminPort = Helper.Translate("Administration port");
				TransPort = Helper.Translate("Business layer port");
				TransWebService = Helper.Translate("Web Service path");
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Sends each file named by the server update list to the shown server's administration
		/// service and reports success once all have been sent.
		/// </summary>
		protected override void UpdateSelected()
		{
			DateTime ST = DateTime.Now;
			String mn = "UpdateSelected";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				// The list is fetched as XML text; an ErrorMessage element aborts the update by
				// throwing its text.
				String sVal = Helper.GetAppServerFile("SF", "SAN_ServerUpdateList.xml");
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(sVal);
				String sMsg;
				// An ErrorMessage element inside BELMEVELAnalytics means the file list could not
				// be provided, and the update is aborted with that text.
				if (sVal.Contains("BELMEVELAnalytics") && sVal.Contains("ErrorMessage"))
				{
					sMsg = doc.SelectSingleNode(@"//BELMEVELAnalytics/ErrorMessage").InnerText;
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, mn, sMsg);
					throw new Exception(sMsg);
				}
				if (Helper.SaveBuildAndBOInfo)
					Helper.SaveDebugFile(doc, "MaintainServers_UpdateAnalyticsServersFileList.xml", String.Empty);
				// Each File node names a file taken from the directory of the running assembly.
				XmlNodeList nl = doc.SelectNodes(@"//AnalyticsScriptsUpdateList/FileNames/File");
				String filename, path, file;
				FileStream fs;
				BinaryReader reader;
				Byte[] bytes;
				String sRes;
				foreach (XmlNode node in nl)
				{
					filename = Helper.GetXMLNodeValue(node, "File", false, String.Empty);
					if (!String.IsNullOrEmpty(filename))
					{
						path = Assembly.GetExecutingAssembly().Location;
						file = Path.Combine(Path.GetDirectoryName(path), filename);
						fs = File.OpenRead(file);
						reader = new BinaryReader(fs);
						// The whole file is read at once; its length is cast to Int32.
						bytes = reader.ReadBytes((Int32)fs.Length);
						sRes = ServerAdminTasks.UpdateFile(filename, bytes, curServer.AdminServicePath);
						reader.Close();
						fs.Close();
						// The first file that reports an error stops the loop, so later files are
						// not sent and the success message is not shown.
						if (!String.IsNullOrEmpty(Classes.Helper.CheckBusinessLayerError(sRes, true, false, null, MsgClass.Item(145, new String[] { curServer.ServerName }))))
						{
							if (LogClass.LogRequired)
								LogClass.WriteMethodMessage(ClassName, mn, "Update Server failed");
							return;
						}
					}
				}
				MsgClass.DisplayInformation(Classes.Helper.MainForm, MsgClass.Item(43, new string[] { curServer.ServerName }));
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Checks the grid and sets an error text on the server, both ports and the path; returns
		/// true only when all four texts are empty. While Loading it returns true at once without
		/// checking. FullValidation is not read.
		/// </summary>
		protected override Boolean ValidateControl(Boolean FullValidation)
		{
			DateTime ST = DateTime.Now;
			String mn = "ValidateControl";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				if (Loading)
				{
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, mn, "Loading details panel");
					return true;
				}
				Cursor = Cursors.WaitCursor;
				// All four messages start empty; an empty message means that item is valid.
				String sServer = String.Empty; String sService = sServer; String sPort = sServer; String sWSMsg = sServer;
				GetCurrentValues();
				// An empty server name gives message 97 and skips the remote checks.
				if (String.IsNullOrEmpty(curServer.ServerName))
					sServer = MsgClass.Item(97);
				else if (curServer.UseWebService)
				{
					// Message 47 flags another stored remote entry with the same machine name.
					if (WebServiceExists())
						sServer = MsgClass.Item(47, new string[] { curServer.ServerName });
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, mn, String.Format("Server message '{0}'", sServer));
					if (String.IsNullOrEmpty(curServer.AdminPort))
						sPort = Classes.MsgClass.Item(116);
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, mn, String.Format("Port message '{0}'", sPort));
					if (String.IsNullOrEmpty(curServer.BusinessPort))
						sService = Classes.MsgClass.Item(117);
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, mn, String.Format("Port message '{0}'", sService));
					// Two filled ports that are equal, ignoring case, are both flagged with
					// message 49; e.g. admin 8086 and business 8086.
					if (String.IsNullOrEmpty(sPort) && String.IsNullOrEmpty(sService) && (String.Compare(curServer.AdminPort, curServer.BusinessPort, true) == 0))
					{
						sPort = MsgClass.Item(49);
						sService = MsgClass.Item(49);
					}
					// The path is derived from curServer, and cleared only when both the name and
					// the admin port are empty.
					if (String.IsNullOrEmpty(curServer.ServerName) && String.IsNullOrEmpty(curServer.AdminPort))
						pgiPath.Value = String.Empty;
					else
						pgiPath.Value = curServer.AdminServicePath;
					if (String.IsNullOrEmpty(pgiPath.Value.ToString()))
						sWSMsg = Classes.MsgClass.Item(118);
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, mn, String.Format("Service message '{0}'", sWSMsg));
				}
				else if (WebServiceExists())
					sServer = MsgClass.Item(46, new string[] { curServer.ServerName });
				if (LogClass.LogRequired)
					LogClass.WriteMethodMessage(ClassName, mn, String.Format("Server message '{0}'", sServer));
				SetPgItemErrorState(pgiServer, sServer);
				SetPgItemErrorState(pgiAdminPort, sPort);
				SetPgItemErrorState(pgiBusinessPort, sService);
				SetPgItemErrorState(pgiPath, sWSMsg);
				// Buttons are recomputed after the error marks are set, since SetControlState
				// reads those marks.
				SetControlState();
				return String.IsNullOrEmpty(sServer) && String.IsNullOrEmpty(sPort) && String.IsNullOrEmpty(sService) && String.IsNullOrEmpty(sWSMsg);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Copies the edited grid value into curServer and validates with the error shown for the
		/// named item; any edit, including one to an item not listed here, sets SaveRequired.
		/// </summary>
		protected override void ValueChanged(Int32 ItemId, object Value)
		{
			DateTime ST = DateTime.Now;
			String mn = "ValueChanged";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn, ItemId, Value);
			try
			{
				Int32 _lItemid = ItemId;
				switch (_lItemid)
				{
					case ITEM_LOCATION:
						// Location changes go through LocationValueChanged, which may clear or
						// refill the grid.
						curServer.UseWebService = (Int32)pgiLocation.Value == 2;
						LocationValueChanged(Value);
						break;
					case ITEM_SERVER:
						// Server names are trimmed, uppercased and written back so they match the
						// uppercased names in the combo and in duplicate checks.
						curServer.ServerName = pgiServer.Value.ToString().Trim().ToUpper();
						pgiServer.Value = curServer.ServerName;
						ValidateAndCheckError(pgiServer);
						break;
					case ITEM_CONNECT_METHOD:
						// The error shown after a method change is the server item's.
						curServer.ConnectionMethod = (eConnectionMethod)(Int32)pgiConnectionMethod.Value;
						ValidateAndCheckError(pgiServer);
						break;
					case ITEM_ADMIN_PORT:
						curServer.AdminPort = pgiAdminPort.Value.ToString().Trim();
						ValidateAndCheckError(pgiAdminPort);
						break;
					case ITEM_BUS_PORT:
						// After a business port change the error shown is the path item's.
						curServer.BusinessPort = pgiBusinessPort.Value.ToString().Trim();

						ValidateAndCheckError(pgiPath);
						break;
				}
				SaveRequired = true;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Gets the Windows server list from ServerUtilityTasks, reporting a failure with message
		/// 146; the data set is returned either way.
		/// </summary>
		private DataSet GetWindowsServers()
		{
			DateTime ST = DateTime.Now;
			String mn = "GetWindowsServers";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				DataSet ds = ServerUtilityTasks.GetNtServers(String.Empty);
				Classes.Helper.CheckBusinessLayerError(ds, true, false, Classes.Helper.MainForm, MsgClass.Item(146));
				return ds;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Refills the server combo from the cached Windows server list, fetching it when not
		/// cached; each name is uppercased and given the value 0. The current server value is
		/// blanked.
		/// </summary>
		private void LoadNtServers()
		{
			DateTime ST = DateTime.Now;
			String mn = "LoadNtServers";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				pgiServer.Constraints.Clear();
				pgiServer.Value = String.Empty;
				if (ValidServerList == null)
					ValidServerList = GetWindowsServers();
				DataTable dt = ValidServerList.Tables[0];
				foreach (DataRow dr in dt.Rows)
					pgiServer.Constraints.Add(dr["Name"].ToString().ToUpper(), 0);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Reacts to a Location change: local fills the server with this computer's name; remote
		/// reloads the combo and, for an existing remote row, restores its stored values. A value
		/// that is not a number is read as 0 and takes the remote branch.
		/// </summary>
		private void LocationValueChanged(Object NewValue)
		{
			DateTime ST = DateTime.Now;
			String mn = "LocationChanged";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn, NewValue);
			try
			{
				Int32 val = 0;
				Int32.TryParse(NewValue.ToString(), out val);
				if (val == 1)
				{
					// Clearing first drops the previous remote values so only the local machine
					// name is validated.
					ClearDetails();
					pgiServer.Value = System.Environment.MachineName;
					ValidateControl(true);
				}
				else
				{
					LoadNtServers();
					if (repList.SelectedRows.Count > 0)
					{
						ReportRecord Record = repList.SelectedRows[0].Record;
						if (Record != null)
						{
							Boolean local = String.Compare(Record[COLUMN_LOCATION].Value.ToString(), TransLocal) == 0;
							// A new entry or a row stored as local keeps the blank server the
							// combo reload left.
							if (ServerId != 0 && !local)
							{
								pgiServer.Value = Record[COLUMN_SERVER].Value.ToString();
								// The stored connection method is assigned as it is, without the 1
								// or 2 mapping ShowSelected applies.
								pgiConnectionMethod.Value = Int32.Parse(Record[COLUMN_CONNECT_MET].Value.ToString());
								pgiAdminPort.Value = Record[COLUMN_ADMINPORT].Value.ToString();
								pgiBusinessPort.Value = Record[COLUMN_PORT].Value.ToString();
								pgiPath.Value = String.Empty;
								ServerStopped = Record[COLUMN_STOPPED].Value.ToString() == Helper.TransNo ? true : false;
								StoppedReason = Record[COLUMN_REASON].Value.ToString();
							}
						}
					}
					ValidateControl(true);
					pgiServer.Selected = true;
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Returns true once CheckAdministrationAvailable completes for curServer's admin service
		/// path; any exception is logged and rethrown to the caller.
		/// </summary>
		public Boolean SaveConnectionDetails()
		{
			DateTime ST = DateTime.Now;
			String mn = "SaveConnectionDetails";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				ServerAdminTasks.CheckAdministrationAvailable(curServer.AdminServicePath);
				return true;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Revalidates the grid, shows the given item's tooltip as an error message when it is set,
		/// and puts that item back into edit mode.
		/// </summary>
		private void ValidateAndCheckError(PropertyGridItem pgiItem)
		{
			DateTime ST = DateTime.Now;
			String mn = "ValidateAndCheckError";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn, pgiItem.Id);
			try
			{
				ValidateControl(true);
				// The tooltip is read as the error text left by the validation just run.
				String sMessage = pgiItem.Tooltip;
				if (!String.IsNullOrEmpty(sMessage))
					MsgClass.DisplayCritical(Classes.Helper.MainForm, sMessage);
				pgiItem.StartEdit();
				pgiItem.Selected = true;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}

		/// <summary>
		/// Returns true when another stored server has the same machine name and the same local or
		/// remote kind as curServer.
		/// </summary>
		private Boolean WebServiceExists()
		{
			DateTime ST = DateTime.Now;
			String mn = "WebServiceExists";
			if (LogClass.LogRequired)
				ST = LogClass.WriteMethodStart(ClassName, mn);
			try
			{
				Boolean exists = false;
				String machineName;
				Boolean webservice;
				foreach (DataRow dr in ValidAnalyticsServersList.Tables[0].Rows)
				{
					machineName = dr["Server_MachineName"].ToString();
					webservice = Boolean.Parse(dr["Server_UseWebService"].ToString());
					// Column 0 is compared with ServerId so the stored row being edited does not
					// count as its own duplicate; with ServerId 0 every stored match counts. Names
					// are compared case-sensitively.
					if (String.Compare(machineName, curServer.ServerName) == 0 && (webservice == curServer.UseWebService) && String.Compare(dr[0].ToString(), ServerId.ToString()) != 0)
					{
						if (LogClass.LogRequired)
							LogClass.WriteMethodMessage(ClassName, mn, "Web Service exists");
						exists = true;
						break;
					}
				}
				return exists;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, mn, ex.Message, ST);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, mn, ST);
			}
		}
		#endregion

		#region Designer
		/// <summary>
		/// Disposes the designer components, then the base control.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer setup: sets the form name, size and font scaling between BeginInit and EndInit
		/// of the inherited docking manager, list, grid and image manager, with layout suspended.
		/// </summary>
		private void InitializeComponent()
		{
			((ISupportInitialize)DockingPaneManager).BeginInit();
			pnlList.SuspendLayout();
			((ISupportInitialize)repList).BeginInit();
			((ISupportInitialize)pgDetail).BeginInit();
			pnlDetails.SuspendLayout();
			((ISupportInitialize)ImageManager).BeginInit();
			SuspendLayout();
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Name = "FormServers";
			Size = new System.Drawing.Size(660, 531);
			((ISupportInitialize)DockingPaneManager).EndInit();
			pnlList.ResumeLayout(false);
			((ISupportInitialize)repList).EndInit();
			((ISupportInitialize)pgDetail).EndInit();
			pnlDetails.ResumeLayout(false);
			((ISupportInitialize)ImageManager).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}
}
