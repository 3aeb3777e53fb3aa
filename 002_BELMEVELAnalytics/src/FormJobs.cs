#region Assembly Version x.x.x.x

// AssemblyInfo.CS defines the build number

#endregion

#region System Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using BELMEVEL.Analytics.Classes;

using AxXtremeCommandBars;
using AxXtremeReportControl;
using XtremeCommandBars;
using XtremeDockingPane;
using XtremeReportControl;
using XtremePropertyGrid;

using DockingDirection = XtremeDockingPane.DockingDirection;
using XTPControlType = XtremeCommandBars.XTPControlType;
using XTPBarPosition = XtremeCommandBars.XTPBarPosition;

#endregion

namespace BELMEVEL.Analytics
{
	public partial class FormJobs : ControlTemplate
	{
		#region Constants
		/// <summary>
		/// Column indexes for repList. SetupReportControl adds the columns under these ids, and
		/// LoadItems passes values to Codejock.AddRecord by position. A value's place in each
		/// AddRecord call must therefore match its constant here, or it lands under the wrong
		/// heading.
		/// </summary>
		private const int COLUMN_NAME = 0;
		private const int COLUMN_ID = 1;
		private const int COLUMN_SERVER_NAME = 2;
		private const int COLUMN_ENABLED = 3;
		private const int COLUMN_DESCRIPTION = 4;
		private const int COLUMN_CATEGORY = 5;
		private const int COLUMN_CREATED = 6;
		private const int COLUMN_MODIFIED = 7;
		private const int COLUMN_VERSION = 8;
		private const int COLUMN_LAST_RUN = 9;
		private const int COLUMN_LAST_RUN_OUTCOME = 10;
		private const int COLUMN_LAST_RUN_DURATION = 11;
		private const int COLUMN_CURRENT_EXEC_STATUS = 12;
		private const int COLUMN_CURRENT_EXEC_STEP = 13;
		private const int COLUMN_CURRENT_RETRY = 14;
		private const int COLUMN_COMMAND = 15;
		private const int COLUMN_HAS_STEP = 16;
		private const int COLUMN_HAS_SCHEDULE = 17;
		private const int COLUMN_DATE_CREATED = 18;
		private const int COLUMN_TIME_CREATED = 19;
		private const int COLUMN_DATE_MODIFIED = 20;
		private const int COLUMN_TIME_MODIFIED = 21;
		private const int COLUMN_LAST_RUN_DATE = 22;
		private const int COLUMN_LAST_RUN_TIME = 23;
		private const int COLUMN_SUB_SYSTEM = 24;
		private const int COLUMN_ON_SUCCESS = 25;
		private const int COLUMN_ON_FAIL = 26;
		private const int COLUMN_DATABASE_NAME = 27;

		/// <summary>
		/// Column indexes for repSchedule. The tick box in COLUMN_CHECK decides which schedules
		/// SaveSelected attaches to the job. CheckScheduleSelected and SetSchedulesSelected read
		/// and write the same cell by name through COLUMN_SCHED_NAME.
		/// </summary>
		private const int COLUMN_CHECK = 0;
		private const int COLUMN_SCHED_ID = 1;
		private const int COLUMN_SCHED_NAME = 2;
		private const int COLUMN_SCHED_DESCRIPTION = 3;
		private const int COLUMN_SCHED_ENABLED = 4;

		/// <summary>
		/// Column indexes for repHistory, in the order ShowSelectedJobsHistory hands values to
		/// AddRecord for both parent and child records.
		/// </summary>
		private const int COLUMN_HIST_ID = 0;
		private const int COLUMN_HIST_JOB_ID = 1;
		private const int COLUMN_HIST_JOB_NAME = 2;
		private const int COLUMN_HIST_STEP_ID = 3;
		private const int COLUMN_HIST_STEP_NAME = 4;
		private const int COLUMN_HIST_STEP_MESSAGE_ID = 5;
		private const int COLUMN_HIST_SQL_SEVERITY = 6;
		private const int COLUMN_HIST_MESSAGE = 7;
		private const int COLUMN_HIST_RUN_STATUS = 8;
		private const int COLUMN_HIST_RUN_DATE = 9;
		private const int COLUMN_HIST_RUN_TIME = 10;
		private const int COLUMN_HIST_RUN_DURATION = 11;
		private const int COLUMN_HIST_RETRIES = 12;
		private const int COLUMN_HIST_SERVER = 13;

		/// <summary>
		/// Command ids shared by both small toolbars. BTN_DELETE_ITEM deletes a schedule on
		/// ScheduleBars and the job history on HistoryBars. The two are told apart only by which
		/// bar's event handler receives the click.
		/// </summary>
		protected const int BTN_MAINTAIN = 113;
		private const int BTN_NEW_ITEM = 100;
		private const int BTN_DELETE_ITEM = 102;
		/// <summary>
		/// Ids given to the property grid items in SetupPropertyGrid; ValueChanged receives them as
		/// ItemId to decide which job field to refresh.
		/// </summary>
		private const int ITEM_NAME = 1;
		private const int ITEM_DESCRIPTION = 2;
		private const int ITEM_ENABLED = 4;
		#endregion

		#region Declarations
		/// <summary>
		/// Class name written into every log entry made by this control.
		/// </summary>
		private string ClassName = "BELMEVEL.Analytics.FormJobs";
		/// <summary>
		/// Id of the job shown in the details, taken from COLUMN_ID in ShowSelected.
		/// ValidateControl uses it so that a job matching its own name is not reported as a
		/// duplicate.
		/// </summary>
		private string JobId;
		/// <summary>
		/// Connection values for the server of the selected job. ShowSelected copies them from the
		/// matching ServerItem and ClearDetails blanks them. Every detail, schedule and history
		/// call to the server uses them.
		/// </summary>
		private string SqlServer;
		private string SqlLoginId;
		private string SqlPassword;
		private string SqlDatabase;
		private bool UseNTSecurity;
		private bool JobEnabled;
		/// <summary>
		/// Service path used for server calls. LoadItems overwrites it for each server in turn, so
		/// after a reload it holds the last server's path until ShowSelected sets the path for the
		/// selected job.
		/// </summary>
		private string SiteWebService;
		/// <summary>
		/// Name the job had when it was shown. SaveSelected passes it to UpdateJob beside JobName,
		/// which may have been edited in the grid since.
		/// </summary>
		private string StoreJobName;
		/// <summary>
		/// Current name, description and category of the shown job. ShowSelected fills them from
		/// the list and ValueChanged keeps them in step with the grid.
		/// </summary>
		private string JobName;
		private string JobDescription;
		private string JobCategory;

		/// <summary>
		/// Translated texts set by TranslateForm. The Get* helpers return them, and LoadItems and
		/// SetControlState compare list values against them. The same strings must serve both sides
		/// for those comparisons to match.
		/// </summary>
		private string TransSucceeded;
		private string TransCanceled;
		private string TransUnknown;
		private string TransExecuting;
		private string TransWaiting;
		private string TransRetries;
		private string TransIdle;
		private string TransSuspended;
		private string TransCompleting;
		private string TransNoCategory;
		private string TransRetry;
		private string TransInProgress;
		private string TransNoDescription;

		/// <summary>
		/// Name of the schedule row opened by MaintainSchedule. ScheduleForm_ScheduleUpdated passes
		/// it to UpdateSchedule as the old name and uses it to find the stored tick to rename.
		/// </summary>
		private string SelectedScheduleName;
		/// <summary>
		/// Most recent schedule dialog. Its handlers read the entered values from it and close it
		/// after the server call.
		/// </summary>
		private FormSchedule ScheduleForm;
		/// <summary>
		/// All schedules of the selected job's server, reloaded by ShowSelectedJobsSchedules. It is
		/// handed to FormSchedule, and DeleteSchedule reads job_count from it.
		/// </summary>
		private DataSet dsSchedules;
		/// <summary>
		/// Schedules attached to the shown job according to the server, rebuilt on every schedule
		/// reload. SaveSelected detaches any of them that are no longer ticked.
		/// </summary>
		private List<string> SelectedSchedules;
		/// <summary>
		/// Names ticked in repSchedule at the moment CheckScheduleSelected last ran.
		/// SetSchedulesSelected reapplies them after a reload, so unsaved ticks survive adding,
		/// editing or deleting a schedule.
		/// </summary>
		private List<string> storeSelectedSchedules;
		/// <summary>
		/// One ServerItem per distinct SQL server name that passed the connection check. It is
		/// built once in LoadControl, and LoadItems and ShowSelected both walk it.
		/// </summary>
		private List<ServerItem> UniqueServers;

		#region Report Bars
		/// <summary>
		/// Schedule toolbar buttons created in SetupCommandBars; their enabled state is set by
		/// ScheduleBars_UpdateEvent.
		/// </summary>
		protected CommandBarControl btnNewSchedule;
		protected CommandBarControl btnMaintainSchedule;
		protected CommandBarControl btnDeleteSchedule;

		/// <summary>
		/// Single button of the history toolbar, enabled by HistoryBars_UpdateEvent only while
		/// history rows are shown.
		/// </summary>
		protected CommandBarControl btnDeleteHistory;
		#endregion

		#region Property Grid Items
		/// <summary>
		/// Property grid items created in SetupPropertyGrid. ClearDetails blanks them, ShowSelected
		/// fills them, and SetPgItemsState locks or unlocks the three child items.
		/// </summary>
		private PropertyGridItem pgiJobDetailsGroup;
		private PropertyGridItem pgiName;
		private PropertyGridItem pgiDescription;
		private PropertyGridItemBool pgiEnabled;

		#endregion

		#endregion

		#region Constructor and Destructor
		/// <summary>
		/// InitializeComponent runs before the try block, so the designer-built panels and report
		/// controls already exist when the constructor body touches repList.
		/// </summary>
		public FormJobs(Classes.ControlType Type)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "FormJobs";
			try
			{
				// ChildControl is also the key under which SaveControlSettings stores the two
				// extra report layouts, so it must be set before settings are saved.
				ChildControl = Type;
				CreateObjects();
			    repList.ShowFooter = true;
			}
			catch (Exception mex)
			{
				// Failures are logged when logging is on and then rethrown to the caller. The
				// toolbar and dialog event handlers below instead show the message in a critical
				// box and do not rethrow.
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
		}
		#endregion

		#region Events

		/// <summary>
		/// Handler for FormSchedule.ScheduleAdded, wired in both AddSchedule and MaintainSchedule.
		/// It creates the schedule on the selected job's server from the dialog values, closes the
		/// dialog, reloads the schedule list and selects the new row.
		/// </summary>
		private void ScheduleForm_ScheduleAdded(object sender, EventArgs e)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "ScheduleForm_ScheduleAdded";
			try
			{
				if (ScheduleForm != null)
				{
					// Captures the current ticks into storeSelectedSchedules before the reload
					// below replaces every row. The returned flag is not needed here.
					CheckScheduleSelected();

					var ScheduleName = ScheduleForm.ScheduleName;
					// AddSchedule takes no job name, so the new schedule is only created on the
					// server. The new name is not in storeSelectedSchedules, so it comes back
					// unticked, and it is attached only if the user ticks it before SaveSelected
					// runs.
					var Error = ServerUtilityTasks.AddSchedule(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword, SqlDatabase,
						ScheduleName, ScheduleForm.ScheduleEnabled, ScheduleForm.FrequencyType, ScheduleForm.FrequencyInterval, 
                        ScheduleForm.FrequencySubdayType, ScheduleForm.FrequencySubdayInterval, 
						ScheduleForm.FrequencyRelativeInterval, ScheduleForm.FrequencyRecurranceFactor,
                        ScheduleForm.ActiveStartDate, ScheduleForm.ActiveEndDate,
                        ScheduleForm.ActiveStartTime, ScheduleForm.ActiveEndTime, SiteWebService);

					Helper.CheckBusinessLayerError(Error, true, true, Helper.MainForm,
						MsgClass.Item(295, new[] {ScheduleName}));

					// Close is reached only after the server call and the error check. If anything
					// above throws, the catch shows the message and the dialog stays open.
					ScheduleForm.Close();
					// ShowSelectedJobsSchedules rebuilds the rows and SelectedSchedules from the
					// server, which would drop unsaved ticks. SetSchedulesSelected then re-applies
					// the ticks kept in storeSelectedSchedules and selects the new schedule.
					ShowSelectedJobsSchedules(pgiName.Value.ToString());
					SetSchedulesSelected(ScheduleName);
				}
			}
			catch (Exception mex)
			{
				// This handler logs only when server logging is on, then shows the error. It does
				// not rethrow, because it runs inside the dialog's event while ShowDialog is still
				// active.
				if (LogClass.ServerLogRequired)
				{
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				}
				MsgClass.DisplayCritical(ParentForm, mex.Message);
			}
		}

		/// <summary>
		/// Handler for FormSchedule.ScheduleUpdated, wired only by MaintainSchedule, so
		/// SelectedScheduleName still names the schedule that was opened for editing.
		/// </summary>
		private void ScheduleForm_ScheduleUpdated(object sender, EventArgs e)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "ScheduleForm_ScheduleUpdated";
			try
			{
				if (ScheduleForm != null)
				{
					CheckScheduleSelected();

					var ScheduleName = ScheduleForm.ScheduleName;
					// Both names are sent: SelectedScheduleName as the schedule to change and
					// ScheduleName as its possibly new name.
					var Error = ServerUtilityTasks.UpdateSchedule(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword, SqlDatabase,
						SelectedScheduleName, ScheduleName, ScheduleForm.ScheduleEnabled, ScheduleForm.FrequencyType,
						ScheduleForm.FrequencyInterval, ScheduleForm.FrequencySubdayType, ScheduleForm.FrequencySubdayInterval,
						ScheduleForm.FrequencyRelativeInterval, ScheduleForm.FrequencyRecurranceFactor,
                        ScheduleForm.ActiveStartDate, ScheduleForm.ActiveEndDate,
                        ScheduleForm.ActiveStartTime, ScheduleForm.ActiveEndTime, SiteWebService);

					Helper.CheckBusinessLayerError(Error, true, true, Helper.MainForm,
						MsgClass.Item(295, new[] {ScheduleName}));

					ScheduleForm.Close();
					// A renamed schedule keeps its tick under its new name. Then the same reload
					// as the add handler keeps unsaved ticks.
					int Renamed = storeSelectedSchedules.IndexOf(SelectedScheduleName);
					// IndexOf returns -1 when the edited schedule was not ticked, and then nothing
					// is renamed. Example: the stored ticks are A and B, and B is renamed to C.
					// The list becomes A and C, so C is ticked again after the reload.
					if (Renamed >= 0)
						storeSelectedSchedules[Renamed] = ScheduleName;
					ShowSelectedJobsSchedules(pgiName.Value.ToString());
					SetSchedulesSelected(ScheduleName);
				}
			}
			catch (Exception mex)
			{
				if (LogClass.ServerLogRequired)
				{
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				}
				MsgClass.DisplayCritical(ParentForm, mex.Message);
			}
		}

		/// <summary>
		/// Routes schedule toolbar clicks by control id; any id other than the three buttons is
		/// ignored.
		/// </summary>
		private void ScheduleBars_Execute(object sender, _DCommandBarsEvents_ExecuteEvent e)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "ScheduleBars_Execute";
			try
			{
				switch (e.control.Id)
				{
					case BTN_NEW_ITEM:
						AddSchedule();
						break;
					case BTN_MAINTAIN:
						MaintainSchedule();
						break;
					case BTN_DELETE_ITEM:
						DeleteSchedule();
						break;
				}
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				}
				MsgClass.DisplayCritical(Helper.MainForm, mex.Message);
			}
		}

		/// <summary>
		/// Lays repSchedule into the client area below the toolbar. Example: a client rectangle of
		/// 0,0 to 600,58 with a 24-pixel bar gives the report left 0, top 24, width 600 and height
		/// 34.
		/// </summary>
		private void ScheduleBars_GetClientBordersWidth(object sender, _DCommandBarsEvents_GetClientBordersWidthEvent e)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "ScheduleBars_GetClientBordersWidth";
			try
			{
				int Left;
				int Top;
				int Right;
				int Bottom;

				ScheduleBars.GetClientRect(out Left, out Top, out Right, out Bottom);
				// The Control - create a client area in the remaining space
				repSchedule.Left = Left;
				repSchedule.Top = Top + ScheduleBars.Height;
				repSchedule.Width = Right - Left;
				repSchedule.Height = Bottom - Top - ScheduleBars.Height;

			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				}
				MsgClass.DisplayCritical(Helper.MainForm, mex.Message);
			}
		}

		/// <summary>
		/// Maintain and Delete are enabled only when exactly one schedule row is selected.
		/// MaintainSchedule and DeleteSchedule both read SelectedRows[0]. With none selected, or
		/// several, both buttons stay disabled.
		/// </summary>
		private void ScheduleBars_UpdateEvent(object sender, _DCommandBarsEvents_UpdateEvent e)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "ScheduleBars_UpdateEvent";
			try
			{
				var ItemId = e.control.Id;
				if (ItemId == BTN_DELETE_ITEM || ItemId == BTN_MAINTAIN)
				{
					e.control.Enabled = repSchedule.SelectedRows.Count == 1;
				}
			}
			catch (Exception mex)
			{
				if (LogClass.ServerLogRequired)
				{
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				}
				MsgClass.DisplayCritical(ParentForm, mex.Message);
			}
		}

		/// <summary>
		/// Only a delete button exists on the history bar, so only that id is handled.
		/// </summary>
		private void HistoryBars_Execute(object sender, _DCommandBarsEvents_ExecuteEvent e)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "HistoryBars_Execute";
			try
			{
				var ItemId = e.control.Id;
				if (ItemId == BTN_DELETE_ITEM)
				{
					DeleteJobHistory();
				}
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				}
				MsgClass.DisplayCritical(Helper.MainForm, mex.Message);
			}
		}

		/// <summary>
		/// Same layout rule as the schedule pane: the history report fills the client area below
		/// the history toolbar.
		/// </summary>
		private void HistoryBars_GetClientBordersWidth(object sender, _DCommandBarsEvents_GetClientBordersWidthEvent e)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "HistoryBars_GetClientBordersWidth";
			try
			{
				int Left;
				int Top;
				int Right;
				int Bottom;

				HistoryBars.GetClientRect(out Left, out Top, out Right, out Bottom);
				// The Control - create a client area in the remaining space
				repHistory.Left = Left;
				repHistory.Top = Top + HistoryBars.Height;
				repHistory.Width = Right - Left;
				repHistory.Height = Bottom - Top - HistoryBars.Height;

			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				}
				MsgClass.DisplayCritical(Helper.MainForm, mex.Message);
			}
		}

		/// <summary>
		/// Delete History depends on whether any history row is shown, not on a selection, because
		/// DeleteJobHistory removes all history of JobName.
		/// </summary>
		private void HistoryBars_UpdateEvent(object sender, _DCommandBarsEvents_UpdateEvent e)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "HistoryBars_UpdateEvent";
			try
			{
				var ItemId = e.control.Id;
				if (ItemId == BTN_DELETE_ITEM)
				{
					e.control.Enabled = repHistory.Rows.Count > 0;
				}
			}
			catch (Exception mex)
			{
				if (LogClass.ServerLogRequired)
				{
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				}
				MsgClass.DisplayCritical(ParentForm, mex.Message);
			}
		}

		/// <summary>
		/// Any tick change marks the job as dirty, so CheckSave will offer to save. Ticks reach the
		/// server only through SaveSelected.
		/// </summary>
		private void repSchedule_ItemCheck(object sender, _DReportControlEvents_ItemCheckEvent e)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "repSchedule_ItemCheck";
			// Unlike the other toolbar handlers, this one also writes method start and end entries
			// when logging is on.
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				SaveRequired = true;
			}
			catch (Exception mex)
			{
				if (LogClass.ServerLogRequired)
				{
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				}
				MsgClass.DisplayCritical(ParentForm, mex.Message);
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}
		#endregion

		#region Methods

		#region Overridden Methods
		/// <summary>
		/// Asks once about unsaved edits, naming the job, and on Yes saves without reselecting a
		/// row. SaveRequired is cleared after either answer, so a following call does not ask
		/// again. That also holds when SaveSelected stops early on a validation failure.
		/// </summary>
		public override void CheckSave()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "CheckSave";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				if (SaveRequired)
				{
					if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(330, new[] { pgiName.Value.ToString() })) == DialogResult.Yes)
						SaveSelected(false);
				}
				SaveRequired = false;
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Creates the Details, Schedule and History docking panes only when they are missing, so
		/// repeated calls reuse the existing panes. Schedule and History are attached to the
		/// Details pane. Details is selected only while it is open.
		/// </summary>
		public override void CreateChildControl()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "CreateChildControl";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				Cursor = Cursors.WaitCursor;

				if (DockingPaneManager.FindPane((int)ChildPaneType.Details) == null)
					DockingPaneManager.CreatePane((int)ChildPaneType.Details, 420, 220, DockingDirection.DockBottomOf, null);

				if (DockingPaneManager.FindPane((int)ChildPaneType.Schedule) == null)
				{
					DockingPaneManager.CreatePane((int)ChildPaneType.Schedule, 420, 300, DockingDirection.DockBottomOf, null);
					DockingPaneManager.FindPane((int)ChildPaneType.Schedule).AttachTo(DockingPaneManager.FindPane((int)ChildPaneType.Details));
				}
				if (DockingPaneManager.FindPane((int)ChildPaneType.History) == null)
				{
					DockingPaneManager.CreatePane((int)ChildPaneType.History, 420, 300, DockingDirection.DockBottomOf, null);
					DockingPaneManager.FindPane((int)ChildPaneType.History).AttachTo(DockingPaneManager.FindPane((int)ChildPaneType.Details));
				}

				if (!DockingPaneManager.FindPane((int)ChildPaneType.Details).Closed)
				{
					DockingPaneManager.FindPane((int)ChildPaneType.Details).Select();
				}
				
				base.CreateChildControl();
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
				// InitalLoad is also cleared in LoadControl's finally block, so it ends false
				// whichever method finishes last.
				InitalLoad = false;
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Resets state for a fresh load and then hands over to the base. The panels are hidden,
		/// the reachable servers are looked up, and both schedule name lists start empty.
		/// </summary>
		public override void LoadControl()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "LoadControl";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				Cursor = Cursors.WaitCursor;
				InitalLoad = true;

				// Both panels stay hidden until AttachPaneEvent gives them to their docking pane
				// and makes them visible.
				pnlSchedule.Visible = false;
				pnlHistory.Visible = false;

				// UniqueServers and both lists are set before base.LoadControl. LoadItems,
				// ShowSelectedJobsSchedules and CheckScheduleSelected use them without null
				// checks.
				UniqueServers = GetUniqueServers();
				SelectedSchedules = new List<string>();
				storeSelectedSchedules = new List<string>();

				base.LoadControl();
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
				InitalLoad = false;
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Applies the shared toolbar theme and column style to the two extra toolbars and report
		/// controls after the base styles its own.
		/// </summary>
		public override void SetVisualOptions()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "SetVisualOptions";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				base.SetVisualOptions();
				// Set the appearance of the Tool Bars
				ScheduleBars.VisualTheme = Codejock.CommandBarStyle();
				HistoryBars.VisualTheme = Codejock.CommandBarStyle();
				repSchedule.PaintManager.ColumnStyle = Codejock.ColumnStyle();
				repHistory.PaintManager.ColumnStyle = Codejock.ColumnStyle();
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Saves the two extra report layouts under the setting names that LoadControlSettings
		/// switches on. The key strings must stay identical in both methods.
		/// </summary>
		public override void SaveControlSettings()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "SaveControlSettings";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				base.SaveControlSettings();
				Helper.SaveSetting(ChildControl.ToString(), "ScheduleReportControl", repSchedule.SaveSettings());
				Helper.SaveSetting(ChildControl.ToString(), "HistoryReportControl", repHistory.SaveSettings());
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Gives each docking pane the window handle of its panel, chosen by pane id. ToInt32
		/// narrows the handle to the int that Pane.Handle takes. Schedule and History panels become
		/// visible at this point.
		/// </summary>
		protected override void AttachPaneEvent(Pane Item)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "AttachPaneEvent";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				if (Item.Id == (int) ChildPaneType.Details)
					Item.Handle = pnlDetails.Handle.ToInt32();
				if (Item.Id == (int) ChildPaneType.Schedule)
				{
					pnlSchedule.Visible = true;
					Item.Handle = pnlSchedule.Handle.ToInt32();
				}
				if (Item.Id == (int) ChildPaneType.History)
				{
					pnlHistory.Visible = true;
					Item.Handle = pnlHistory.Handle.ToInt32();
				}
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		protected override void ClearDetails()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "ClearDetails";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				// No row shown; row indexes start at 0, so a click on the first row shows it again.
				SelectedIndex = -1;
				// Blank connection fields with NT security on; any server call made before
				// ShowSelected fills them goes out with these values.
				SqlServer = SqlLoginId = SqlPassword = SqlDatabase = string.Empty;
				UseNTSecurity = true;

				pgiName.Value = string.Empty;
				pgiDescription.Value = string.Empty;
				pgiEnabled.Value = false;

				// Both detail report controls are emptied. They are refilled only by
				// ShowSelectedJobsSchedules and ShowSelectedJobsHistory.
				repSchedule.Records.DeleteAll();
				repHistory.Records.DeleteAll();

				// SaveRequired is cleared because blanking the grid is not a user edit.
				SaveRequired = false;
				GetCurrentValues();
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				}
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Offers to save pending edits before the base closes the pane. An exception from
		/// CheckSave is rethrown, so the base close does not run.
		/// </summary>
		public override void ClosePane()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "ClosePane";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				CheckSave();
				base.ClosePane();
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// After confirmation, deletes the job named in JobName from the selected server and
		/// reloads the whole list. The empty value then makes SelectRow pick the first non-group
		/// row.
		/// </summary>
		protected override void DeleteSelected()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "DeleteSelected";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(323, new[] { JobName })) == DialogResult.Yes)
				{
					var Error = ServerUtilityTasks.DeleteJob(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword, SqlDatabase, JobName, SiteWebService);
					Helper.CheckBusinessLayerError(Error, true, true, Helper.MainForm, 
						MsgClass.Item(324, new[] { JobName }));
					LoadItems();
					SelectRow(string.Empty);
				}
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Restores the two report layouts only when the current user keeps settings and the base
		/// has loaded a SettingsTable. Empty values are skipped, leaving the columns from
		/// SetupReportControl. Names other than the two are left to the base.
		/// </summary>
		protected override void LoadControlSettings()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "LoadControlSettings";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				base.LoadControlSettings();
				if (CurrentUser.SaveSettings && SettingsTable != null)
				{
					foreach (DataRow row in SettingsTable.Rows)
					{
						var Setting = row["Setting_Name"].ToString();
						var Value = row["Setting_Value"].ToString();

						if (!String.IsNullOrEmpty(Value))
						{
							switch (Setting)
							{
								case "ScheduleReportControl":
									repSchedule.LoadSettings(Value);
									break;
								case "HistoryReportControl":
									repHistory.LoadSettings(Value);
									break;
							}
						}
					}
				}
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Rebuilds repList from every server in UniqueServers, with one top-level record per job
		/// and one child record per step under it. Dates and times arrive as digit strings. They
		/// are reshaped into parseable text before GetFormattedDate and GetFormattedTime apply the
		/// local short formats. After Populate the details are cleared, and the detail area is
		/// enabled only when rows exist.
		/// </summary>
		protected override void LoadItems()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "LoadItems";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				Cursor = Cursors.WaitCursor;

				repList.Records.DeleteAll();

				// These locals are declared once and reassigned for each job and step. Id and Name
				// are overwritten by step values, so after the step loop they no longer hold the
				// job's own values.
				bool Enabled;
				string JobScheduleEnabled;
				string Duration = string.Empty;
				string Id = string.Empty;
				string Name = string.Empty;
				string Command = string.Empty;
				string ModifiedDate = string.Empty;
				string CreatedDate = string.Empty;
				string ModifiedTime = string.Empty;
				string CreatedTime = string.Empty;
				string FormattedLastRunDate;
				string FormattedLastRunTime;
				string Version;
				string CategoryName;
				string LastOutcome;
				string GetTheStatus;
				string CurrentJobStep;
				string Description;
				string CurrentRetryAttempt;
				string LastRunOutcome;
				string SubSystem = string.Empty;
				string OnSuccess = string.Empty;
				string OnFail = string.Empty;
				string JobDatabase = string.Empty;

				foreach (ServerItem item in UniqueServers)
				{
					// The service path is set per server, so every call in this iteration goes
					// through that server's service.
					SiteWebService = item.WebServicePath;
					// Retrieve Schedules
					DataSet dsSchedulesEx = ServerUtilityTasks.SelectAllSchedules(item.ServerName, item.UseNTSecurity,
						item.LoginId, item.Password, item.Database, SiteWebService);
					Helper.CheckBusinessLayerError(dsSchedulesEx, true, true, Helper.MainForm,
						MsgClass.Item(289, new string[] {}));

					//Retrieve Jobs
					DataSet dsJobs = ServerUtilityTasks.SelectAllJobs(item.ServerName, item.UseNTSecurity, item.LoginId, item.Password,
						item.Database, SiteWebService);
					Helper.CheckBusinessLayerError(dsJobs, true, true, Helper.MainForm,
						MsgClass.Item(298, new[] { item.ServerName }));
					// Jobs come from the JobDetails table of the returned data set, one row per
					// job.
					DataTable dt = dsJobs.Tables["JobDetails"];

					foreach (DataRow dr in dt.Rows)
					{
						Enabled = false;
						int Version_Number = 0;
						Id = dr["job_id"].ToString();
						Name = dr["name"].ToString();
						// enabled is compared as text, and only "1" counts. The list stores Yes
						// text or blank, and ShowSelected turns that back into a bool by comparing
						// with Helper.TransYes.
						Enabled = string.Compare(dr["enabled"].ToString(), "1") == 0;
						JobScheduleEnabled = Enabled ? Helper.TransYes : string.Empty;
						Description = dr["description"].ToString();
						// A description equal to the translated placeholder text is shown blank.
						if (string.Compare(Description, TransNoDescription) == 0)
						Description = string.Empty;
						CategoryName = dr["category"].ToString();
						// The category name is matched ignoring case and replaced by its
						// translated text.
						if (string.Compare(CategoryName, "[Uncategorized (Local)]", true) == 0)
							CategoryName = TransNoCategory;
						CreatedDate = GetFormattedDate(dr["date_created"].ToString());
						ModifiedDate = GetFormattedDate(dr["date_modified"].ToString());
						CreatedTime = GetFormattedTime(dr["date_created"].ToString());
						ModifiedTime = GetFormattedTime(dr["date_modified"].ToString());
						// TryParse leaves 0 when the text is not a number, and a version of 0 is
						// shown blank.
						int.TryParse(dr["version_number"].ToString(), out Version_Number);
						Version = Version_Number == 0 ? string.Empty : Version_Number.ToString();
						FormattedLastRunDate = dr["last_run_date"].ToString();
						// last_run_date is read as eight digits in year, month, day order, with
						// "0" meaning never run. Other values are cut into 4, 2 and 2 characters
						// and joined with slashes so DateTime.TryParse can read them. They must
						// therefore have at least eight characters.
						if (string.Compare(FormattedLastRunDate, "0") == 0)
						{
							FormattedLastRunDate = string.Empty;
						}
						else
						{
							FormattedLastRunDate = FormattedLastRunDate.Substring(0, 4) + "/" + FormattedLastRunDate.Substring(4, 2) + "/"
								+ FormattedLastRunDate.Substring(6, 2);
							FormattedLastRunDate = GetFormattedDate(FormattedLastRunDate);
						}
						// last_run_time is an hours-minutes-seconds number with leading zeros
						// dropped, and PadLeft restores them. Example: 93005 becomes 093005, then
						// 09:30:05, then the current culture's short time.
						FormattedLastRunTime = dr["last_run_time"].ToString().PadLeft(6, '0');
						if (string.Compare(FormattedLastRunTime, "0") == 0)
						{
							FormattedLastRunTime = string.Empty;
						}
						else
						{
							FormattedLastRunTime = FormattedLastRunTime.Substring(0, 2) + ":" + FormattedLastRunTime.Substring(2, 2) + ":"
								+ FormattedLastRunTime.Substring(4, 2);
							FormattedLastRunTime = GetFormattedTime(FormattedLastRunTime);
						}
						// Numeric outcome and status codes become translated text; the step loop
						// and SetControlState later compare these texts.
						LastOutcome = GetLastOutcome(dr["last_run_outcome"].ToString());
						GetTheStatus = GetExecutionStatus(dr["current_execution_status"].ToString());
						CurrentJobStep = dr["current_execution_step"].ToString();
						CurrentRetryAttempt = dr["current_retry_attempt"].ToString();
						var hasstep = dr["has_step"].ToString();
						var hassched = dr["has_schedule"].ToString();

						// The job's parent record. r is kept so the step records below become its
						// children. LAST_RUN, CREATED and MODIFIED join date and time with a
						// space, so a blank date and time show a single space.
						var r = Codejock.AddRecord(repList,
							Name, // COLUMN_NAME
							Id, // COLUMN_ID
							item.ServerName, // COLUMN_SERVER_NAME
							JobScheduleEnabled, // COLUMN_ENABLED
							Description, // COLUMN_DESCRIPTION
							CategoryName, // COLUMN_CATEGORY
							CreatedDate + " " + CreatedTime, // COLUMN_CREATED
							ModifiedDate + " " + ModifiedTime, // COLUMN_MODIFIED
							Version, // COLUMN_VERSION
							FormattedLastRunDate + " " + FormattedLastRunTime, // COLUMN_LAST_RUN
							LastOutcome, // COLUMN_LAST_RUN_OUTCOME
							string.Empty, // COLUMN_LAST_RUN_DURATION
							GetTheStatus, // COLUMN_CURRENT_EXEC_STATUS
							CurrentJobStep, // COLUMN_CURRENT_EXEC_STEP
							CurrentRetryAttempt, // COLUMN_CURRENT_RETRY
							string.Empty, // COLUMN_COMMAND
							hasstep, // COLUMN_HAS_STEP
							hassched, // COLUMN_HAS_SCHEDULE
							CreatedDate, // COLUMN_DATE_CREATED
							CreatedTime, // COLUMN_TIME_CREATED
							ModifiedDate, // COLUMN_DATE_MODIFIED
							ModifiedTime, // COLUMN_TIME_MODIFIED
							FormattedLastRunDate, // COLUMN_LAST_RUN_DATE
							FormattedLastRunTime, // COLUMN_LAST_RUN_TIME
							string.Empty, // COLUMN_SUB_SYSTEM
							string.Empty, // COLUMN_ON_SUCCESS
							string.Empty, // COLUMN_ON_FAIL
							string.Empty // COLUMN_DATABASE_NAME
							);

						//Load Any Job Steps under the job
						DataSet dsSteps = ServerUtilityTasks.SelectAllJobStep(item.ServerName, item.UseNTSecurity, item.LoginId,
							item.Password, item.Database, Name, SiteWebService);
						Helper.CheckBusinessLayerError(dsJobs, true, true, Helper.MainForm,
							MsgClass.Item(329, new[] { item.ServerName }));
						// A missing JobStepDetails table means no child rows for this job.
						DataTable dst = dsSteps.Tables["JobStepDetails"];
						if (dst != null)
						{
							foreach (DataRow drs in dst.Rows)
							{
								//Load steps
								Id = drs["step_id"].ToString();
								Name = drs["step_name"].ToString();
								FormattedLastRunDate = drs["last_run_date"].ToString();
								if (string.Compare(FormattedLastRunDate, "0") == 0)
								{
									FormattedLastRunDate = string.Empty;
								}
								else
								{
									FormattedLastRunDate = FormattedLastRunDate.Substring(0, 4) + "/"
										+ FormattedLastRunDate.Substring(4, 2) + "/" + FormattedLastRunDate.Substring(6, 2);
									FormattedLastRunDate = GetFormattedDate(FormattedLastRunDate);
								}
								FormattedLastRunTime = drs["last_run_time"].ToString().PadLeft(6, '0');
								if (string.Compare(FormattedLastRunTime, "0") == 0)
								{
									FormattedLastRunTime = string.Empty;
								}
								else
								{
									FormattedLastRunTime = FormattedLastRunTime.Substring(0, 2) + ":"
										+ FormattedLastRunTime.Substring(2, 2) + ":" + FormattedLastRunTime.Substring(4, 2);
									FormattedLastRunTime = GetFormattedTime(FormattedLastRunTime);
								}
								// When the job's own outcome is Unknown, every step shows Unknown
								// too rather than its own outcome code.
								if (string.Compare(LastOutcome, TransUnknown) == 0)
									LastRunOutcome = LastOutcome;
								else
									LastRunOutcome = GetLastOutcome(drs["last_run_outcome"].ToString());
								Duration = drs["last_run_duration"].ToString();
								Command = drs["command"].ToString();
								SubSystem = drs["subsystem"].ToString();
								OnSuccess = drs["on_success_action"].ToString();
								OnFail = drs["on_fail_action"].ToString();
								JobDatabase = drs["database_name"].ToString();
								// Step records leave Created and the job fields blank.
								// SetControlState relies on the blank Created value to disable
								// delete for a step row. StartSelected relies on it to pass the
								// step name to StartJob.
								Codejock.AddRecord(r,
									Name, // COLUMN_NAME
									Id, // COLUMN_ID
									string.Empty, // COLUMN_SERVER_NAME
									string.Empty, // COLUMN_ENABLED
									string.Empty, // COLUMN_DESCRIPTION
									string.Empty, // COLUMN_CATEGORY
									string.Empty, // COLUMN_CREATED
									string.Empty, // COLUMN_MODIFIED
									string.Empty, // COLUMN_VERSION
									FormattedLastRunDate + " " + FormattedLastRunTime, // COLUMN_LAST_RUN
									LastRunOutcome, // COLUMN_LAST_RUN_OUTCOME
									Duration, // COLUMN_LAST_RUN_DURATION
									string.Empty, // COLUMN_CURRENT_EXEC_STATUS
									string.Empty, // COLUMN_CURRENT_EXEC_STEP
									string.Empty, // COLUMN_CURRENT_RETRY
									Command, // COLUMN_COMMAND
									string.Empty, // COLUMN_HAS_STEP
									string.Empty, // COLUMN_HAS_SCHEDULE
									string.Empty, // COLUMN_DATE_CREATED
									string.Empty, // COLUMN_TIME_CREATED
									string.Empty, // COLUMN_DATE_MODIFIED
									string.Empty, // COLUMN_TIME_MODIFIED
									FormattedLastRunDate, // COLUMN_LAST_RUN_DATE
									FormattedLastRunTime, // COLUMN_LAST_RUN_TIME
									SubSystem, // COLUMN_SUB_SYSTEM
									OnSuccess, // COLUMN_ON_SUCCESS
									OnFail, // COLUMN_ON_FAIL
									JobDatabase // COLUMN_DATABASE_NAME
									);
							}
						}
					}
				}
				// Populate builds the visible rows from all records at once. ClearDetails then
				// resets the detail panes, since the previous selection no longer exists.
				repList.Populate();
				ClearDetails();
				
				// With no rows at all, the detail buttons and panels are disabled and the grid
				// items locked.
				SetDetailState(repList.Rows.Count != 0);
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Offers to save, runs the job wizard modally, then reloads. It selects the row whose name
		/// equals Helper.NewJobDescription; when no row has that name, nothing is selected or
		/// shown.
		/// </summary>
		protected override void NewItem()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "NewItem";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				Cursor = Cursors.WaitCursor;
				CheckSave();
				new FormJobWizard().ShowDialog(Helper.MainForm);
				SetPgItemsState(false);
				LoadItems();
				SelectRow(Helper.NewJobDescription);
				// The Details pane is brought to the front so the new job's details are visible.
				DockingPaneManager.FindPane((int)ChildPaneType.Details).Select();
				SaveRequired = false;
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Remembers the first column of the current record, which is COLUMN_NAME, then reloads and
		/// reselects that name. With no current record the empty value makes SelectRow pick the
		/// first non-group row.
		/// </summary>
		protected override void RefreshList()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "RefreshList";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				var Value = string.Empty;
				if (CurrentRecord != null)
					Value = CurrentRecord[0].Value.ToString();

				LoadItems();
				SelectRow(Value);
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Validates, writes the job fields, then reconciles schedules in two passes. First, each
		/// schedule attached on the server that is no longer ticked is detached. Then every ticked
		/// schedule is attached, including ones already attached. Finally it reports success,
		/// reloads the list, and reselects the job only when Reload is true.
		/// </summary>
		protected override void SaveSelected(bool Reload)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "SaveSelected";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION, Reload);
			try
			{
				Cursor = Cursors.WaitCursor;
				// A blank or duplicate name stops the save with a critical message and leaves
				// SaveRequired as it was.
				if (!ValidateControl(true))
				{
					MsgClass.DisplayCritical(Helper.MainForm, MsgClass.Item(9, new string[] {}));
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, FUNCTION, "Control invalid");
					return;
				}
				GetCurrentValues();

				var Error = ServerUtilityTasks.UpdateJob(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword, SqlDatabase, JobId,
					StoreJobName, JobEnabled, JobDescription, JobCategory, JobName, SiteWebService);
				Helper.CheckBusinessLayerError(Error, true, true, Helper.MainForm, MsgClass.Item(338, new[] { JobName }));

				// Example: A and B are attached on the server, and B and C are ticked. A is not
				// found among the ticked rows and is detached. Then B and C are both sent to
				// AttachSchedule.
				for (int index = 0; index < SelectedSchedules.Count; index++)
				{
					bool Found = false;
					foreach (ReportRecord RepRec in repSchedule.Records)
					{
						if (RepRec[COLUMN_CHECK].Checked)
						{
							string rec_sched_name = RepRec[COLUMN_SCHED_NAME].Value.ToString();
							if (string.Compare(rec_sched_name, SelectedSchedules[index]) == 0)
							{
								Found = true;
								break;
							}
						}
					}
					
					if (!Found)
					{
						if (LogClass.LogRequired)
							LogClass.WriteMethodMessage(ClassName, FUNCTION, "Detaching schedule '" + SelectedSchedules[index] +
								"' from job '" + JobName + "'");
						Error = ServerUtilityTasks.DetachSchedule(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword, SqlDatabase, JobName, 
							SelectedSchedules[index], SiteWebService);
						Helper.CheckBusinessLayerError(Error, true, true, Helper.MainForm, 
							MsgClass.Item(339, new[] { SelectedSchedules[index] , JobName}));
					}
				}

				foreach (ReportRecord RepRec in repSchedule.Records)
				{
					if (RepRec[COLUMN_CHECK].Checked)
					{
						string rec_sched_name = RepRec[COLUMN_SCHED_NAME].Value.ToString();
						if (LogClass.LogRequired)
							LogClass.WriteMethodMessage(ClassName, FUNCTION, "Attaching schedule '" + rec_sched_name +
								"' to job '" + JobName + "'");
						Error = ServerUtilityTasks.AttachSchedule(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword, SqlDatabase, JobName, rec_sched_name, SiteWebService);
						Helper.CheckBusinessLayerError(Error, true, true, Helper.MainForm, MsgClass.Item(321, new[] { rec_sched_name, JobName }));
					}
				}
				MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(340, new[] { JobName }));

				// The name is copied before LoadItems, which clears the detail grid through
				// ClearDetails.
				var LastSelect = JobName;
				LoadItems();
				// With Reload false, as when called from CheckSave, no row is reselected after the
				// list is rebuilt.
				if (Reload)
					SelectRow(LastSelect);
				SaveRequired = false;
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Reads only the first element of SelectValues. It selects the first non-group row whose
		/// Name column equals that value exactly, or simply the first non-group row when the value
		/// is null or empty. The details are shown only when some row ended up selected.
		/// </summary>
		protected override void SelectRow(params string[] SelectValues)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "SelectRow";
			var SelectValue = SelectValues[0];
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				repList.SelectedRows.DeleteAll();
				for (int index = 0; index < repList.Rows.Count; index++)
				{
					// All all but groups
					if (!repList.Rows[index].GroupRow)
					{
						if (string.IsNullOrEmpty(SelectValue))
						{
							// CurrentRecord is not set on this path; ShowSelected takes the record
							// from the selection instead.
							repList.Rows[index].Selected = true;
							break;
						}
						var ListValue = repList.Rows[index].Record[COLUMN_NAME].Value.ToString();
						if (string.Compare(ListValue, SelectValue) == 0)
						{
							repList.Rows[index].Selected = true;
							CurrentRecord = repList.Rows[index].Record;
							break;
						}
					}
				}
				
				// When nothing matched, the details stay as LoadItems and ClearDetails left them.
				if (repList.SelectedRows.Count > 0)
					ShowSelected();
				
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Sets the job buttons from the selected row. Delete needs a job row, which has a
		/// non-blank Created value. Start needs a status other than the executing text, and Stop
		/// needs exactly that text. A group row disables all three. Save is enabled only while the
		/// name item's caption icon index is 0.
		/// </summary>
		protected override void SetControlState()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "SetControlState";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				GetCurrentValues();
				bool NameMatches = pgiName.CaptionMetrics.IconIndex == 0;

				if (repList.SelectedRows.Count > 0)
				{
					bool Group = repList.SelectedRows[0].GroupRow;
					bool JobDetailsPresent = false;
					bool Status = false;

					if (!Group)
					{
						JobDetailsPresent = !string.IsNullOrEmpty((repList.SelectedRows[0].Record[COLUMN_CREATED].Value.ToString()));
						Status = repList.SelectedRows[0].Record[COLUMN_CURRENT_EXEC_STATUS].Value.ToString() == TransExecuting;
					}
					btnDelete.Enabled = Group ? false : JobDetailsPresent;
					btnStart.Enabled = Group ? false : !Status;
					btnStop.Enabled = Group ? false : Status;
				}
				btnSave.Enabled = NameMatches;
				// The grid items are always made editable here, since SetPgItemsState takes a
				// read-only flag and receives false.
				SetPgItemsState(false);
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Enables or disables the job buttons and all three panels together. The grid items become
		/// read-only exactly when State is false.
		/// </summary>
		protected override void SetDetailState(bool State)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "SetDetailState";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION, State);
			try
			{
				btnSave.Enabled = State;
				btnDelete.Enabled = State;
				btnStart.Enabled = State;
				btnStop.Enabled = State;
				pnlDetails.Enabled = State;
				pnlSchedule.Enabled = State;
				pnlHistory.Enabled = State;
				SetPgItemsState(!State);
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// State is the read-only flag: true locks the name, description and enabled items, false
		/// unlocks them.
		/// </summary>
		protected override void SetPgItemsState(bool State)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "SetPgItemsState";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION, State);
			try
			{
				pgiName.ReadOnly = State;
				pgiDescription.ReadOnly = State;
				pgiEnabled.ReadOnly = State;
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Builds the schedule and history toolbars after the base sets up its own bars. Both take
		/// their icons from ImageManager at 16 by 16.
		/// </summary>
		protected override void SetupCommandBars()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "SetupCommandBars";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				base.SetupCommandBars();

				#region Schedule ToolBar
				ScheduleBars.ActiveMenuBar.Visible = false;
				ScheduleBars.Icons = ImageManager.Icons;
				ScheduleBars.Options.SetIconSize(false, 16, 16);
				ScheduleBars.Options.ShowContextMenuAccelerators = true;

				CommandBar cbSchedule = ScheduleBars.Add("Schedules", XTPBarPosition.xtpBarTop);
				cbSchedule.ShowGripper = false;
				cbSchedule.ShowExpandButton = false;
				cbSchedule.EnableDocking(XTPToolBarFlags.xtpFlagStretched);

				// The ids given here are what ScheduleBars_Execute and ScheduleBars_UpdateEvent
				// switch on.
				btnNewSchedule = Codejock.AddButton(cbSchedule.Controls, XTPControlType.xtpControlButton,
					BTN_NEW_ITEM, "New", false, "Add a new schedule");
				btnMaintainSchedule = Codejock.AddButton(cbSchedule.Controls, XTPControlType.xtpControlButton, BTN_MAINTAIN, string.Empty, true,
					"Maintain the selected schedule");
				btnDeleteSchedule = Codejock.AddButton(cbSchedule.Controls, XTPControlType.xtpControlButton,
					BTN_DELETE_ITEM, string.Empty, true, "Delete the selected schedule");
				#endregion

				#region History ToolBar
				HistoryBars.ActiveMenuBar.Visible = false;
				HistoryBars.Icons = ImageManager.Icons;
				HistoryBars.Options.SetIconSize(false, 16, 16);
				HistoryBars.Options.ShowContextMenuAccelerators = true;

				CommandBar cbHistory = HistoryBars.Add("History", XTPBarPosition.xtpBarTop);
				cbHistory.ShowGripper = false;
				cbHistory.ShowExpandButton = false;
				cbHistory.EnableDocking(XTPToolBarFlags.xtpFlagStretched);

				// This reuses BTN_DELETE_ITEM; the history handlers tell it apart from the
				// schedule delete only by the bar that raised the event.
				btnDeleteHistory = Codejock.AddButton(cbHistory.Controls, XTPControlType.xtpControlButton,
					BTN_DELETE_ITEM, "Delete History", true, "Deletes the history for the selected job");
				#endregion
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Adds the Job Details category with name, description and enabled items. Their ITEM_ ids
		/// come back to ValueChanged when the user edits one.
		/// </summary>
		protected override void SetupPropertyGrid()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "SetupPropertyGrid";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				base.SetupPropertyGrid();

				#region Add Job Details Category
				pgiJobDetailsGroup = Codejock.AddCategory(pgDetail, "Job Details", true);
				// Add sub items
				pgiName = Codejock.AddChildItem(pgiJobDetailsGroup, PropertyItemType.PropertyItemString, "Name", string.Empty, ITEM_NAME, true, false, true, false);
				pgiDescription = Codejock.AddChildItem(pgiJobDetailsGroup, PropertyItemType.PropertyItemString, "Description", string.Empty, ITEM_DESCRIPTION, true, false, true, false);
				pgiEnabled = (PropertyGridItemBool) Codejock.AddChildItem(pgiJobDetailsGroup, PropertyItemType.PropertyItemBool, "Enabled", 1, ITEM_ENABLED, true,
				false, false, false);
				// The enabled item is drawn as a check box; ShowSelected and ValueChanged read its
				// value as a bool.
				pgiEnabled.CheckBoxStyle = true;
				#endregion
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}


		/// <summary>
		/// Defines the columns of all three report controls. Each column id must equal the index
		/// constant used where AddRecord fills that report, because values are matched to columns
		/// by position.
		/// </summary>
		protected override void SetupReportControl()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "SetupReportControl";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				repList.Columns.DeleteAll();
				repList.PaintManager.NoItemsText = Helper.Translate("There are no Jobs to show");
				Codejock.AddColumn(repList, COLUMN_NAME, "Name", 100, true, false, true, true, true);
				Codejock.AddColumn(repList, COLUMN_ID, "Id", 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SERVER_NAME, "SQL Server", 100, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_ENABLED, "Enabled", 40, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_DESCRIPTION, "Description", 200, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_CATEGORY, "Category", 100, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_CREATED, "Created", 80, true, false, true, false, true);
				Codejock.AddColumn(repList, COLUMN_MODIFIED, "Modified", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_VERSION, "Version", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_LAST_RUN, "Last Run", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_LAST_RUN_OUTCOME, "Last Outcome", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_LAST_RUN_DURATION, "Duration", 40, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_CURRENT_EXEC_STATUS, "Status", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_CURRENT_EXEC_STEP, "Current Step", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_CURRENT_RETRY, "Retry Attempt", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_COMMAND, "Command", 200, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_HAS_STEP, "Step Count", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_HAS_SCHEDULE, "Schedule Count", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_DATE_CREATED, "Date Created", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_TIME_CREATED, "Time Created", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_DATE_MODIFIED, "Date Modified", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_TIME_MODIFIED, "Time Modified", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_LAST_RUN_DATE, "Last Run Date", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_LAST_RUN_TIME, "Last Run Time", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_SUB_SYSTEM, "Sub System", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_ON_SUCCESS, "On Success Action", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_ON_FAIL, "On Fail Action", 80, true, false, false, false, true);
				Codejock.AddColumn(repList, COLUMN_DATABASE_NAME, "Database Name", 80, true, false, false, false, true);
				// The job list sorts by SQL server first, then by job name.
				repList.SortOrder.Add(repList.Columns[COLUMN_SERVER_NAME]);
				repList.SortOrder.Add(repList.Columns[COLUMN_NAME]);

				repSchedule.Columns.DeleteAll();
				repSchedule.PaintManager.NoItemsText = Helper.Translate("There are no Schedules to show");
				Codejock.AddColumn(repSchedule, COLUMN_CHECK, string.Empty, 20, true, false, true, false, true, false);
				// A width of 0 keeps the schedule id out of view while each record still carries
				// it.
				Codejock.AddColumn(repSchedule, COLUMN_SCHED_ID, "Id", 0, true, false, false, false, false, false);
				Codejock.AddColumn(repSchedule, COLUMN_SCHED_NAME, "Name", 150, true, false, true, false, true, false);
				Codejock.AddColumn(repSchedule, COLUMN_SCHED_DESCRIPTION, "Description", 200, true, false, true, false, true, false);
				Codejock.AddColumn(repSchedule, COLUMN_SCHED_ENABLED, "Enabled", 80, true, false, true, false, true, false);
				repSchedule.SortOrder.Add(repSchedule.Columns[COLUMN_SCHED_NAME]);

				repHistory.Columns.DeleteAll();
				repHistory.PaintManager.NoItemsText = Helper.Translate("There is no History to show");
				Codejock.AddColumn(repHistory, COLUMN_HIST_ID, "History Id", 40, true, false, false, false, true);
				Codejock.AddColumn(repHistory, COLUMN_HIST_JOB_ID, "Job Id", 40, true, false, false, false, true);
				Codejock.AddColumn(repHistory, COLUMN_HIST_JOB_NAME, "Job Name", 100, true, false, true, true, true);
				Codejock.AddColumn(repHistory, COLUMN_HIST_STEP_ID, "Step Id", 40, true, false, true, false, true);
				Codejock.AddColumn(repHistory, COLUMN_HIST_STEP_NAME, "Step Name", 100, true, false, true, false, true);
				Codejock.AddColumn(repHistory, COLUMN_HIST_STEP_MESSAGE_ID, "Message Id", 40, true, false, false, false, true);
				Codejock.AddColumn(repHistory, COLUMN_HIST_SQL_SEVERITY, "Severity", 40, false, false, false, false, true);
				Codejock.AddColumn(repHistory, COLUMN_HIST_MESSAGE, "Message", 100, true, false, false, false, true);
				Codejock.AddColumn(repHistory, COLUMN_HIST_RUN_STATUS, "Status", 40, true, false, true, false, true);
				Codejock.AddColumn(repHistory, COLUMN_HIST_RUN_DATE, "Run Date", 80, true, false, true, false, true);
				Codejock.AddColumn(repHistory, COLUMN_HIST_RUN_TIME, "Run Time", 80, true, false, true, false, true);
				Codejock.AddColumn(repHistory, COLUMN_HIST_RUN_DURATION, "Duration", 80, true, false, true, false, true);
				Codejock.AddColumn(repHistory, COLUMN_HIST_RETRIES, "Retries", 40, true, false, false, false, true);
				Codejock.AddColumn(repHistory, COLUMN_HIST_SERVER, "Server", 80, true, false, false, false, true);
				// History sorts by job name, then step id.
				repHistory.SortOrder.Add(repHistory.Columns[COLUMN_HIST_JOB_NAME]);
				repHistory.SortOrder.Add(repHistory.Columns[COLUMN_HIST_STEP_ID]);
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Shows all three child panes and then brings Details to the front.
		/// </summary>
		protected override void ShowAllPanes()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "ShowAllPanes";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				ShowChildPane((int) ChildPaneType.Details);
				ShowChildPane((int) ChildPaneType.Schedule);
				ShowChildPane((int) ChildPaneType.History);
				DockingPaneManager.FindPane((int) ChildPaneType.Details).Select();
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Fills the details from the selected row in one of three cases. With nothing or a group
		/// row selected, it clears and locks the details. With a step row, one that has a parent
		/// record, it only refreshes the buttons and keeps the parent job's details. With a job
		/// row, it copies the row into the grid and fields, finds its server's connection, loads
		/// schedules and history, and then validates.
		/// </summary>
		protected override void ShowSelected()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "ShowSelected";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);

			try
			{
				Cursor = Cursors.WaitCursor;
				// While Loading is set, ValidateControl returns true without checking. Loading is
				// cleared before the final validation on the job-row path.
				Loading = true;
				if (repList.SelectedRows.Count == 0 || repList.SelectedRows[0].GroupRow)
				{
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, FUNCTION, "Nothing selected");
					ClearDetails();
					SetDetailState(false);
					SetControlState();
					SetPgItemsState(true);
					return;
				}

				if (repList.SelectedRows[0].Record.ParentRecord != null)
				{
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, FUNCTION, "Child record selected");
					SetControlState();
					return;
				}

				SetDetailState(true);

				ClearDetails();
				// SelectedIndex and CurrentRecord are set after ClearDetails, which resets
				// SelectedIndex to -1.
				SelectedIndex = repList.SelectedRows[0].Index;
				CurrentRecord = repList.SelectedRows[0].Record;
				repList.SelectedRows[0].EnsureVisible();

				JobId = CurrentRecord[COLUMN_ID].Value.ToString();
				JobCategory = CurrentRecord[COLUMN_CATEGORY].Value.ToString();
				pgiName.Value = CurrentRecord[COLUMN_NAME].Value.ToString();
				pgiDescription.Value = CurrentRecord[COLUMN_DESCRIPTION].Value.ToString();
				// Enabled is recovered by comparing the list text with TransYes, since LoadItems
				// stored only that text or a blank.
				pgiEnabled.Value = string.Compare(CurrentRecord[COLUMN_ENABLED].Value.ToString(), Helper.TransYes) == 0;

				// StoreJobName keeps the name as loaded, so SaveSelected can pass it to UpdateJob
				// beside any edited name.
				StoreJobName = JobName = pgiName.Value.ToString();
				JobDescription = pgiDescription.Value.ToString();
				JobEnabled = (bool) pgiEnabled.Value;

				// The connection is chosen by exact server name. UniqueServers holds each name
				// once, so at most one item matches. With no match, the blank values from
				// ClearDetails remain.
				foreach (ServerItem serveritem in UniqueServers)
				{
					if (string.Compare(CurrentRecord[COLUMN_SERVER_NAME].Value.ToString(), serveritem.ServerName) == 0)
					{
						SqlServer = serveritem.ServerName;
						SqlLoginId = serveritem.LoginId;
						SqlPassword = serveritem.Password;
						SqlDatabase = serveritem.Database;
						UseNTSecurity = serveritem.UseNTSecurity;
						SiteWebService = serveritem.WebServicePath;
					}
				}

				var ActiveJob = pgiName.Value.ToString();
				ShowSelectedJobsSchedules(ActiveJob);
				ShowSelectedJobsHistory(ActiveJob);
				Loading = false;
				// The final validation sets the name item's error state and the buttons.
				// SaveRequired is cleared afterwards because loading is not an edit.
				ValidateControl(true);
				SaveRequired = false;
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Starts the selected job after confirmation, only when the server does not report it
		/// executing. When the selected row is a step (blank Created column), its name is sent to
		/// StartJob as FirstSchedExecTime and the second confirmation message is used.
		/// </summary>
		protected override void StartSelected()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "StartSelected";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);

			try
			{
				string FirstSchedExecTime = string.Empty;
				if (string.IsNullOrEmpty(repList.SelectedRows[0].Record[COLUMN_CREATED].Value.ToString()))
				{
					FirstSchedExecTime = repList.SelectedRows[0].Record[COLUMN_NAME].Value.ToString();
				}

				// SelectJob's data set is scanned for the row with the exact job name; only that
				// row's status decides whether to prompt.
				var ErrorCode = ServerUtilityTasks.SelectJob(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword, SqlDatabase, JobName, SiteWebService);
				Helper.CheckBusinessLayerError(ErrorCode, true, true, Helper.MainForm, MsgClass.Item(334, new[] { SqlServer }));
				var dt = ErrorCode.Tables["JobDetails"];
				foreach (DataRow dr in dt.Rows)
				{
					if (string.Compare(dr["name"].ToString(), JobName) == 0)
					{
						// Check if it is not curently executing
						if (string.Compare(dr["current_execution_status"].ToString(), "1") != 0)
						{
							DialogResult Prompt;
							if (string.IsNullOrEmpty(FirstSchedExecTime))
							{
								Prompt = MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(335, new[] { JobName }));
							}
							else
							{
								Prompt = MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(336, new[] { JobName, FirstSchedExecTime }));
							}
							if (Prompt == DialogResult.Yes)
								ServerUtilityTasks.StartJob(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword, SqlDatabase, JobName, FirstSchedExecTime, SiteWebService);
						}
					}
				}
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Stops the job after confirmation, only when the server reports status "1", which
		/// GetExecutionStatus shows as the executing text.
		/// </summary>
		protected override void StopSelected()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "StopSelected";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);

			try
			{
				var ErrorCode = ServerUtilityTasks.SelectJob(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword, SqlDatabase, JobName, SiteWebService);
				Helper.CheckBusinessLayerError(ErrorCode, true, true, Helper.MainForm, MsgClass.Item(334, new[] { SqlServer }));
				var dt = ErrorCode.Tables["JobDetails"];
				foreach (DataRow dr in dt.Rows)
				{
					if (string.Compare(dr["name"].ToString(), JobName) == 0)
					{
						// Check if it is currently executing
						if (string.Compare(dr["current_execution_status"].ToString(), "1") == 0)
						{
							if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(337, new[] { JobName })) == DialogResult.Yes)
								ServerUtilityTasks.StopJob(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword, SqlDatabase, JobName, SiteWebService);
						}
					}
				}
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Sets the pane titles and fills the translated status and outcome texts. The FindPane
		/// calls expect CreateChildControl to have created all three panes.
		/// </summary>
		protected override void TranslateForm()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "TranslateForm";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				base.TranslateForm();
				// General Form Items
				DockingPaneManager.Options.FloatingFrameCaption = Helper.Translate("Maintain Jobs");
				DockingPaneManager.FindPane((int)ChildPaneType.Details).Title = Helper.Translate("Details");
				DockingPaneManager.FindPane((int)ChildPaneType.Schedule).Title = Helper.Translate("SQL Schedules");
				DockingPaneManager.FindPane((int)ChildPaneType.History).Title = Helper.Translate("History");

				#region Localisation
				TransSucceeded = Helper.Translate("Succeeded");
				TransCanceled = Helper.Translate("Canceled");
				TransUnknown = Helper.Translate("Unknown");
				TransExecuting = Helper.Translate("Executing");
				TransWaiting = Helper.Translate("Waiting for thread");
				TransRetries = Helper.Translate("Between retries");
				TransIdle = Helper.Translate("Not running");
				TransSuspended = Helper.Translate("Suspended");
				TransCompleting = Helper.Translate("Performing completion actions");
				TransNoCategory = Helper.Translate("Uncategorized (Local)");
				TransRetry = Helper.Translate("Retry");
				TransInProgress = Helper.Translate("In-progress");
				TransNoDescription = Helper.Translate("No description available.");
				#endregion
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Returns true at once while Loading. Otherwise it reports an error when the name is
		/// blank. It also reports one when another job on the selected server has the same name,
		/// ignoring case, under a different job_id. The error goes onto the name item,
		/// SetControlState refreshes the buttons, and true means no error.
		/// </summary>
		protected override bool ValidateControl(bool FullValidation)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "ValidateControl";

			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				// Don't process when loading the control
				if (Loading)
				{
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, FUNCTION, "Loading details panel");
					return true;
				}

				Cursor = Cursors.WaitCursor;

				string Error = string.Empty;

				GetCurrentValues();

				if (string.IsNullOrEmpty(JobName))
				{
					// Job name cannot be blank
					Error = MsgClass.Item(331, new string[] { });
				}
				else
				{
					// If any updates/additions - make sure job does not already exist
					var ErrorCode = ServerUtilityTasks.SelectAllJobs(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword, SqlDatabase, SiteWebService);
					// Without a JobDetails table no duplicate check happens and the name is
					// accepted.
					if (ErrorCode.Tables["JobDetails"] != null)
					{
						var dt = ErrorCode.Tables["JobDetails"];
						foreach (DataRow dr in dt.Rows)
						{
							// Example: the shown job has id X and is renamed to Backup while job Y
							// is named backup, which raises the error. Changing only the case of
							// its own name does not, because the ids match.
							if (string.Compare(dr["name"].ToString(), JobName, true) == 0)
								if (string.Compare(dr["job_id"].ToString(), JobId, true) != 0)
								Error = MsgClass.Item(333, new[] { JobName, SqlServer });
						}
					}
				}

				SetPgItemErrorState(pgiName, Error);
				SetControlState();

				return string.IsNullOrEmpty(Error);
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Copies the edited grid item into its field, revalidates, and marks the job dirty. Other
		/// item ids skip the copy but still revalidate and set SaveRequired.
		/// </summary>
		protected override void ValueChanged(int ItemId, object Value)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "ValueChanged";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION, ItemId, Value);
			try
			{
				// Find item that was changed
				switch (ItemId)
				{
					case ITEM_NAME:
						JobName = pgiName.Value.ToString();
						break;
					case ITEM_DESCRIPTION:
						JobDescription = pgiDescription.Value.ToString();
						break;
					case ITEM_ENABLED:
						JobEnabled = (bool)pgiEnabled.Value;
						break;
				}
				ValidateControl(true);
				SaveRequired = true;
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}
		#endregion

		#region Functions
		/// <summary>
		/// Captures the current ticks, then opens a modal schedule dialog over the current server's
		/// schedule set. The ScheduleAdded handler does the server work and closes the dialog.
		/// </summary>
		private void AddSchedule()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "AddSchedule";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				CheckScheduleSelected();
				// dsSchedules comes from the last ShowSelectedJobsSchedules, so it holds the
				// schedules of the selected job's server.
				ScheduleForm = new FormSchedule(dsSchedules);
				ScheduleForm.ScheduleAdded += ScheduleForm_ScheduleAdded;
				ScheduleForm.ShowDialog(this);
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Rebuilds storeSelectedSchedules from the ticked rows and returns whether any row is
		/// ticked.
		/// </summary>
		private bool CheckScheduleSelected()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "CheckScheduleSelected";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				Boolean ScheduleChecked = false;
				// The stored copy is rebuilt from the current ticks; SelectedSchedules keeps the
				// schedules attached on the server. The return value is true when at least one
				// schedule is ticked.
				storeSelectedSchedules.Clear();
				foreach (ReportRecord RepRec in repSchedule.Records)
				{
					if (RepRec[COLUMN_CHECK].Checked)
					{
						ScheduleChecked = true;
						string rec_sched_name = RepRec[COLUMN_SCHED_NAME].Value.ToString();
						// Each name is stored once, even if two ticked rows carry the same name.
						if (!storeSelectedSchedules.Contains(rec_sched_name))
							storeSelectedSchedules.Add(rec_sched_name);
					}
				}
				return ScheduleChecked;
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// After confirmation, deletes all history of JobName on the selected server, reports
		/// success, and reloads the history pane.
		/// </summary>
		private void DeleteJobHistory()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "DeleteJobHistory";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				if (MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(326, new[] { JobName })) == DialogResult.Yes)
				{
					var Error = ServerUtilityTasks.DeleteJobHistory(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword, SqlDatabase, 
						JobName, SiteWebService);
					Helper.CheckBusinessLayerError(Error, true, true, Helper.MainForm, MsgClass.Item(327, new[] { JobName }));
					MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(325, new[] { JobName }));
					ShowSelectedJobsHistory(JobName);
				}
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Deletes the selected schedule after a prompt chosen by job_count in dsSchedules. When
		/// any job uses the schedule, the warning prompt is shown and Yes also sets ForceDelete.
		/// Without a selected row it returns at once.
		/// </summary>
		private void DeleteSchedule()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "DeleteSchedule";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				if (repSchedule.SelectedRows.Count == 0)
				{
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, FUNCTION, "No rows selected");
					return;
				}
				var ScheduleJobAttached = false;
				var ScheduleName = repSchedule.SelectedRows[0].Record[COLUMN_SCHED_NAME].Value.ToString();
				// job_count is looked up by name in the cached schedule set. A name not found
				// there leaves ScheduleJobAttached false and the plain prompt is used.
				var dt = dsSchedules.Tables["ScheduleDetails"];
				foreach (DataRow dr in dt.Rows)
				{
					if (string.Compare(ScheduleName, dr["schedule_name"].ToString()) == 0)
					{
						// Check if schedule is attached to a job
						ScheduleJobAttached = (int.Parse(dr["job_count"].ToString()) > 0);
						break;
					}
				}
				var Result = DialogResult.No;
				var ForceDelete = false;
				if (ScheduleJobAttached)
				{
					Result = MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(291, new[] { ScheduleName }));
					ForceDelete = (Result == DialogResult.Yes);
				}
				else
				{
					Result = MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(290, new[] { ScheduleName }));
				}
				if (Result == DialogResult.Yes)
				{
					// Ticks are captured before the reload. The deleted name may stay in the
					// stored list, but no row is left for it to tick.
					CheckScheduleSelected();
					var Error = ServerUtilityTasks.DeleteSchedule(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword, SqlDatabase,
						ScheduleName, ForceDelete, SiteWebService);
					Helper.CheckBusinessLayerError(Error, true, true, Helper.MainForm, MsgClass.Item(292, new[] { ScheduleName }));
					MsgClass.DisplayInformation(Helper.MainForm, MsgClass.Item(293, new[] { ScheduleName }));
					// This uses the same reload as the schedule dialogs. An empty name passed to
					// SetSchedulesSelected leaves no schedule row selected.
					ShowSelectedJobsSchedules(pgiName.Value.ToString());
					SetSchedulesSelected(string.Empty);
				}
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Maps the numeric status text to translated text. Non-numeric text and any code not
		/// listed, such as 0 or 6, give TransUnknown.
		/// </summary>
		private string GetExecutionStatus(string LastStatus)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "GetExecutionStatus";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION, LastStatus);
			try
			{
				var Value = string.Empty;
				int IntValue = 0;
				if (int.TryParse(LastStatus, out IntValue))
				{
					switch (IntValue)
					{
						case 1: // Executing
							Value = TransExecuting;
							break;
						case 2: // Waiting for thread
							Value = TransWaiting;
							break;
						case 3: // Between retries
							Value = TransRetries;
							break;
						case 4: // Idle
							Value = TransIdle;
							break;
						case 5: // Suspended
							Value = TransSuspended;
							break;
						case 7: // Performing completion actions
							Value = TransCompleting;
							break;
						default:
							Value = TransUnknown;
							break;
					}
				}
				else
				{
					Value = TransUnknown;
				}
				return Value;
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Returns the current culture's short date and time joined by a space for parseable text.
		/// It returns an empty string for "0" or text that does not parse.
		/// </summary>
		private string GetFormattedDateTime(string InputDate)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "GetFormattedDateTime";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION, InputDate);
			try
			{
				var Value = string.Empty;
				DateTime Result;

				if (!(string.Compare(InputDate, "0") == 0))
				{
					if (DateTime.TryParse(InputDate, out Result))
						Value = Result.ToShortDateString() + " " + Result.ToShortTimeString();
				}
				return Value;
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Returns the current culture's short date for parseable text, and an empty string for "0"
		/// or unparseable text. The slash-separated text built in LoadItems and
		/// ShowSelectedJobsHistory is parsed here.
		/// </summary>
		private string GetFormattedDate(string InputDate)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "GetFormattedDate";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION, InputDate);
			try
			{
				if (!(string.Compare(InputDate, "0") == 0))
				{
					DateTime Result;
					if (DateTime.TryParse(InputDate, out Result))
						return Result.ToShortDateString();
					else
						return string.Empty;
				}
				else
					return string.Empty;
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Returns the current culture's short time for parseable text, and an empty string for "0"
		/// or unparseable text. Text holding only a time, such as 09:30:05, parses as that time on
		/// today's date.
		/// </summary>
		private string GetFormattedTime(string InputDate)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "GetFormattedTime";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION, InputDate);
			try
			{
				if (!(string.Compare(InputDate, "0") == 0))
				{
					DateTime Result;
					if (DateTime.TryParse(InputDate, out Result))
						return Result.ToShortTimeString();
					else
						return string.Empty;
				}
				else
					return string.Empty;
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Maps an outcome code to translated text. Code 2, any unlisted code and non-numeric text
		/// give TransUnknown, which LoadItems checks to decide whether steps show their own
		/// outcome.
		/// </summary>
		private string GetLastOutcome(string LastOutcome)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "GetLastOutcome";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION, LastOutcome);

			try
			{
				var Value = string.Empty;
				int IntValue = 0;
				if (int.TryParse(LastOutcome, out IntValue))
				{
					switch (IntValue)
					{
						case 0: // Failed
							Value = Helper.TransFailed;
							break;
						case 1: // Succeeded
							Value = TransSucceeded;
							break;
						case 3: // Canceled
							Value = TransCanceled;
							break;
						default: // Unknown
							Value = TransUnknown;
							break;
					}
				}
				else
				{
					Value = TransUnknown;
				}
				return Value;
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Returns the name of the schedule whose schedule_id equals the parsed id, or an empty
		/// string when the text does not parse, is 0 or matches no row. NextId returns the parsed
		/// number, 0 on failure. The cast needs schedule_id to hold Int32 values.
		/// </summary>
		private string GetNextSchedule(string NextScheduleId, DataTable SchedulesTable, out int NextId)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "GetNextSchedule";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION, NextScheduleId);

			try
			{
				var Value = string.Empty;
				NextId = 0;
				if (int.TryParse(NextScheduleId, out NextId))
				{
					if (NextId != 0)
					{
						foreach (DataRow dr in SchedulesTable.Rows)
						{

							if ((int)(dr["schedule_id"]) == NextId)
							{
								Value = dr["schedule_name"].ToString();
								break;
							}
						}
					}
				}
				return Value;
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Like GetLastOutcome but with Retry for 2 and In-progress for 4. ShowSelectedJobsHistory
		/// calls it with "4" to label placeholder parent rows.
		/// </summary>
		private string GetRunStatus(string RunStatus)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "GetRunStatus";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION, RunStatus);
			
			try
			{
				var Value = string.Empty;
				int IntValue = 0;
				if (int.TryParse(RunStatus, out IntValue))
				{
					switch (IntValue)
					{
						case 0: // Failed
							Value = Helper.TransFailed;
							break;
						case 1: // Succeeded
							Value = TransSucceeded;
							break;
						case 2: // Retry
							Value = TransRetry;
							break;
						case 3: // Canceled
							Value = TransCanceled;
							break;
						case 4: // in-progress
							Value = TransInProgress;
							break;
						default: // Unknown
							Value = TransUnknown;
							break;
					}
				}
				else
				{
					Value = TransUnknown;
				}
				return Value;
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Reads all sites from the master database and returns one ServerItem per distinct
		/// Site_SQLServer name, compared case-sensitively. A server is kept only if its utilities
		/// service passes CheckConnection. The first site row for a name that connects supplies the
		/// credentials and service path.
		/// </summary>
		private List<ServerItem> GetUniqueServers()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "GetUniqueServers";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				var retval = new List<ServerItem>();
				// Retrieve all Sites
				var dsSites = Helper.MasterDbObj().Site.SelectAll();
				// A non-empty result from CheckBusinessLayerError means the site list failed, and
				// an empty list is returned.
				if (string.IsNullOrEmpty(Helper.CheckBusinessLayerError(dsSites, true, false, Helper.MainForm, MsgClass.Item(160, new string[] { }))))
				{
					if (Helper.SaveBuildAndBOInfo)
					{
						// Writes the raw site list to a debug file only when SaveBuildAndBOInfo is
						// set.
						Helper.SaveDebugFile(dsSites, "MaintainJobs_ListOfSites.xml", "");
					}
					var dt = dsSites.Tables["SiteDetails"];
					foreach (DataRow dr in dt.Rows)
					{
						var SqlLoginId = string.Empty;
						var SqlPassword = string.Empty;

						var SqlServer = dr["Site_SQLServer"].ToString();
						var SqlDatabase = dr["Site_SQLDatabase"].ToString();
						var UseNTSecurity = false;

						// TryParse leaves false on unparseable text. The login and password are
						// read unless the column holds True in any case.
						bool.TryParse(dr["Site_SQLUseNtSecurity"].ToString(), out UseNTSecurity);
						if (!UseNTSecurity)
						{
							SqlLoginId = dr["Site_SQLLoginId"].ToString();
							SqlPassword = dr["Site_SQLPassword"].ToString();
						}

						// The site's server columns are used only to get the utilities service
						// path for the connection check and for the ServerItem.
						var AnalyticsServerEx = new AnalyticsServer(dr["Server_MachineName"].ToString(), dr["Server_Connection_Method"].ToString(),
																										dr["Server_AdminPort"].ToString(), dr["Server_Port"].ToString(), dr["Server_UseWebService"].ToString());

						// The check is against servers already accepted, so a name whose first
						// site failed to connect is tried again on a later site row.
						var UniqueServerArr = false;
						foreach (ServerItem serveritem in retval)
						{
							if (string.Compare(serveritem.ServerName, SqlServer) == 0)
							{
								UniqueServerArr = true;
								break;
							}
						}
						if (!UniqueServerArr)
						{
							try
							{
								// Check if Unable to connect to Server
								if (ServerUtilityTasks.CheckConnection(AnalyticsServerEx.UtilitiesServicePath))
								{
									// Add Unique server
									retval.Add(new ServerItem(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword, SqlDatabase, AnalyticsServerEx.UtilitiesServicePath));
								}
							}
							catch (Exception ex)
							{
								// Only an exception whose message equals this text, in any case,
								// is swallowed, and that server is skipped. Any other exception is
								// rethrown and ends the lookup.
								if (string.Compare(ex.Message, "unable to connect to the remote server", true) != 0)
								{
									throw;
								}
							}
						}
					}
				}
				return retval;
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Opens the dialog on the selected schedule with both handlers wired, unlike AddSchedule.
		/// SelectedRows[0] needs a selection, which the toolbar update handler provides by enabling
		/// Maintain only for exactly one row.
		/// </summary>
		private void MaintainSchedule()
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "MaintainSchedule";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION);
			try
			{
				CheckScheduleSelected();
				SelectedScheduleName = repSchedule.SelectedRows[0].Record[COLUMN_SCHED_NAME].Value.ToString();
				ScheduleForm = new FormSchedule(dsSchedules, SelectedScheduleName);
				ScheduleForm.ScheduleAdded += ScheduleForm_ScheduleAdded;
				ScheduleForm.ScheduleUpdated += ScheduleForm_ScheduleUpdated;
				ScheduleForm.ShowDialog(this);
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Selects the row whose name equals ScheduleName (none for an empty name). It then sets
		/// every row's tick from storeSelectedSchedules and refreshes the report.
		/// </summary>
		private void SetSchedulesSelected(string ScheduleName)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "SetSchedulesSelected";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION, ScheduleName);
			try
			{
				repSchedule.SelectedRows.DeleteAll();
				foreach (ReportRow repline in repSchedule.Rows)
				{
					if (!repline.GroupRow)
					{
						var Name = repline.Record[COLUMN_SCHED_NAME].Value.ToString();
						if (string.Compare(Name, ScheduleName) == 0)
						{
							repSchedule.SelectedRows.Add(repline);
						}
						// Ticks are driven by the stored copy rather than by what the records
						// already hold, so the reloaded list reapplies the user's unsaved choices.
						repline.Record[COLUMN_CHECK].Checked = storeSelectedSchedules.Contains(Name);
					}
				}
				repSchedule.Refresh();
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Rebuilds repHistory from the job's history rows, grouping steps under a parent record. A
		/// step_id "0" row becomes a parent, and later step rows of the same job become its
		/// children. Example: rows for steps 0, 1, 2, 0, 1 give two parents, the first with two
		/// children and the second with one.
		/// </summary>
		private void ShowSelectedJobsHistory(string SelectedJobName)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "ShowSelectedJobsHistory";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION, SelectedJobName);

			try
			{
				var ErrorCode = ServerUtilityTasks.SelectJobHistory(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword,
					SqlDatabase, SelectedJobName, SiteWebService);
				Helper.CheckBusinessLayerError(ErrorCode, true, true, Helper.MainForm, MsgClass.Item(300, new[] { SelectedJobName }));

				DataTable dt = ErrorCode.Tables["JobHistoryDetails"];
				ReportRecord Rec = null;
				string RecordJobName = string.Empty;
				
				repHistory.Records.DeleteAll();
				foreach (DataRow dr in dt.Rows)
				{
					var InstanceId = dr["instance_id"].ToString();
					var Id = dr["job_id"].ToString();
					var Name = dr["job_name"].ToString();
					var StepId = dr["step_id"].ToString();
					var StepName = dr["step_name"].ToString();
					var MessageId = dr["sql_message_id"].ToString();
					var Severity = dr["sql_severity"].ToString();
					var HistoryMessage = dr["message"].ToString();
					var HistoryStatus = GetRunStatus(dr["run_status"].ToString());
					var FormattedLastRunDate = dr["run_date"].ToString();
					string FormattedRunDate;
					if (string.Compare(FormattedLastRunDate, "0") == 0)
					{
						FormattedRunDate = string.Empty;
					}
					else
					{
						FormattedLastRunDate = FormattedLastRunDate.Substring(0, 4) + "/" + FormattedLastRunDate.Substring(4, 2) +
							"/" + FormattedLastRunDate.Substring(6, 2);
						FormattedRunDate = GetFormattedDate(FormattedLastRunDate);
					}
					var FormattedLastRunTime = dr["run_time"].ToString().PadLeft(6, '0');
					string FormattedRunTime;
					if (string.Compare(FormattedLastRunTime, "0") == 0)
					{
						FormattedRunTime = string.Empty;
					}
					else
					{
						FormattedLastRunTime = FormattedLastRunTime.Substring(0, 2) + ":" + FormattedLastRunTime.Substring(2, 2) +
							":" + FormattedLastRunTime.Substring(4, 2);
						FormattedRunTime = GetFormattedTime(FormattedLastRunTime);
					}
					var RunDuration = dr["run_duration"].ToString();
					var Retries = dr["retries_attempted"].ToString();
					var Server = dr["server"].ToString();

					// Rec is reset when the job name changes, so steps never attach to another
					// job's parent.
					if (string.Compare(Name, RecordJobName) != 0)
					{
						RecordJobName = Name;
						Rec = null;
					}

					// Compared as text; the "0" row is the job-level entry and becomes the parent
					// for the steps that follow.
					if (dr["step_id"].ToString() == "0")
					{
						Rec = Codejock.AddRecord(repHistory, InstanceId, // COLUMN_HIST_ID
							Id, // COLUMN_HIST_JOB_ID
							Name, // COLUMN_HIST_JOB_NAME
							string.Empty, // COLUMN_HIST_STEP_ID
							string.Empty, // COLUMN_HIST_STEP_NAME
							MessageId, // COLUMN_HIST_STEP_MESSAGE_ID
							Severity, // COLUMN_HIST_SQL_SEVERITY
							HistoryMessage, // COLUMN_HIST_MESSAGE
							HistoryStatus, // COLUMN_HIST_RUN_STATUS
							FormattedRunDate, // COLUMN_HIST_RUN_DATE
							FormattedRunTime, // COLUMN_HIST_RUN_TIME
							RunDuration, // COLUMN_HIST_RUN_DURATION
							Retries, // COLUMN_HIST_RETRIES
							Server // COLUMN_HIST_SERVER
							);
					}
					else
					{
						// Check if we require the record to be added
						if (Rec == null)
						{
							Rec = Codejock.AddRecord(repHistory, InstanceId, // COLUMN_HIST_ID
								Id, // COLUMN_HIST_JOB_ID
								Name, // COLUMN_HIST_JOB_NAME
								string.Empty, // COLUMN_HIST_STEP_ID
								string.Empty, // COLUMN_HIST_STEP_NAME
								string.Empty, // COLUMN_HIST_STEP_MESSAGE_ID
								string.Empty, // COLUMN_HIST_SQL_SEVERITY
								string.Empty, // COLUMN_HIST_MESSAGE
								GetRunStatus("4"), // COLUMN_HIST_RUN_STATUS
								string.Empty, // COLUMN_HIST_RUN_DATE
								string.Empty, // COLUMN_HIST_RUN_TIME
								string.Empty, // COLUMN_HIST_RUN_DURATION
								string.Empty, // COLUMN_HIST_RETRIES
								Server // COLUMN_HIST_SERVER
								);
						}
						Codejock.AddRecord(Rec, InstanceId, // COLUMN_HIST_ID
							Id, // COLUMN_HIST_JOB_ID
							Name, // COLUMN_HIST_JOB_NAME
							StepId, // COLUMN_HIST_STEP_ID
							StepName, // COLUMN_HIST_STEP_NAME
							MessageId, // COLUMN_HIST_STEP_MESSAGE_ID
							Severity, // COLUMN_HIST_SQL_SEVERITY
							HistoryMessage, // COLUMN_HIST_MESSAGE
							HistoryStatus, // COLUMN_HIST_RUN_STATUS
							FormattedRunDate, // COLUMN_HIST_RUN_DATE
							FormattedRunTime, // COLUMN_HIST_RUN_TIME
							RunDuration, // COLUMN_HIST_RUN_DURATION
							Retries, // COLUMN_HIST_RETRIES
							Server // COLUMN_HIST_SERVER
							);
					}

					// Rec is set after either branch, so each parent that received a row is
					// expanded.
					if (Rec != null)
					{
						Rec.Expanded = true;
					}
					
				}
				repHistory.Populate();
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}

		/// <summary>
		/// Loads all schedules of the selected server into dsSchedules and repSchedule. Schedules
		/// attached to the job, matched by schedule_uid, are ticked and collected into
		/// SelectedSchedules. Schedules whose freq_type equals
		/// FrequencyTypes.HandleAgentMessageQueue are left out of the list.
		/// </summary>
		private void ShowSelectedJobsSchedules(string SelectedJobName)
		{
			DateTime StartTime = DateTime.Now;
			const string FUNCTION = "ShowSelectedJobsSchedules";
			if (LogClass.LogRequired)
				StartTime = LogClass.WriteMethodStart(ClassName, FUNCTION, SelectedJobName);

			try
			{
				ReportRecord Rec = null;

				dsSchedules = ServerUtilityTasks.SelectAllSchedules(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword,
					SqlDatabase, SiteWebService);
				Helper.CheckBusinessLayerError(dsSchedules, true, true, Helper.MainForm, MsgClass.Item(289, new string[] {}));
				DataTable ScheduleTable = dsSchedules.Tables["ScheduleDetails"];

				var ErrorCode = ServerUtilityTasks.SelectJobSchedule(SqlServer, UseNTSecurity, SqlLoginId, SqlPassword, SqlDatabase,
					SelectedJobName, SiteWebService);
				Helper.CheckBusinessLayerError(ErrorCode, true, true, Helper.MainForm, MsgClass.Item(299, new[] { SelectedJobName }));

				DataTable JobSchedules = ErrorCode.Tables["JobScheduleDetails"];

				// Ticks come only from the server here; callers that need the user's unsaved ticks
				// reapply them with SetSchedulesSelected afterwards.
				repSchedule.Records.DeleteAll();
				SelectedSchedules.Clear();
				foreach (DataRow dr in ScheduleTable.Rows)
				{
					var ScheduleId = dr["schedule_id"].ToString();
					var SchedName = dr["schedule_name"].ToString();
					var Description = dr["schedule_description"].ToString();
					bool Enabled = string.Compare(dr["enabled"].ToString(), "1") == 0;
					var ScheduleEnabled = Enabled ? Helper.TransYes : string.Empty;
					int FrequencyType = 0;
					int.TryParse(dr["freq_type"].ToString(), out FrequencyType);
					if (FrequencyType != (int)FrequencyTypes.HandleAgentMessageQueue)
					{
						Rec = Codejock.AddRecord(repSchedule, string.Empty, // COLUMN_CHECK 
							ScheduleId, // COLUMN_SCHED_ID
							SchedName, // COLUMN_SCHED_NAME
							Description, // COLUMN_SCHED_DESCRIPTION
							ScheduleEnabled // COLUMN_SCHED_ENABLED
							);
						Rec[COLUMN_CHECK].HasCheckbox = true;
						Rec[COLUMN_CHECK].Checked = false;
						foreach (DataRow drj in JobSchedules.Rows)
						{
							if (string.Compare(dr["schedule_uid"].ToString(), drj["schedule_uid"].ToString()) == 0)
							{
								Rec[COLUMN_CHECK].Checked = true;
								// A name already collected is not added twice, though its row is
								// still ticked.
								if (SelectedSchedules.Contains(SchedName))
									break;
								SelectedSchedules.Add(SchedName);
								break;
							}
						}
					}
				}
				repSchedule.Populate();
			}
			catch (Exception mex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, FUNCTION, mex.Message, StartTime);
				throw mex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, FUNCTION, StartTime);
			}
		}
		#endregion
		#endregion

		#region Server Item
		/// <summary>
		/// Connection details for one SQL server: name, security mode, credentials, database and
		/// the utilities service path used for every call to it.
		/// </summary>
		internal class ServerItem
		{
			public string ServerName { get; set; }
			public bool UseNTSecurity { get; set; }
			public string LoginId { get; set; }
			public string Password { get; set; }
			public string Database { get; set; }
			public string WebServicePath { get; set; }
			private string _encryptedPassword;

			/// <summary>
			/// Setting this also decrypts into Password when the value is non-empty. An empty or
			/// null value leaves Password unchanged.
			/// </summary>
			public string EncryptedPassword
			{
				get { return _encryptedPassword; }
				set
				{
					_encryptedPassword = value;
					if (!string.IsNullOrEmpty(value))
					{
						Password = GlobalHelper.DecryptString(value);
					} 
				}
			}

			internal ServerItem(string serverName, bool useNTSecurity, string loginId, string password, string database,
				string webServicePath)
			{
				ServerName = serverName;
				UseNTSecurity = useNTSecurity;
				LoginId = loginId;
				// The password argument goes through EncryptedPassword, so Password receives
				// GlobalHelper.DecryptString of it. For NT security GetUniqueServers passes an
				// empty string, and Password stays null.
				EncryptedPassword = password; 
				Database = database;
				WebServicePath = webServicePath;
			}
		}
		#endregion
	}
}
