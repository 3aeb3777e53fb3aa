/*
 * Backs the schedule step of the job wizard and builds the finished job. Grid and key events keep
 * the schedule list's check marks, selection and Edit/Delete commands in step with what the user
 * does. When the schedule form raises an add or update, the change is saved and the list is
 * reloaded. SaveJob then builds SSIS packages when they are needed and creates the SQL job. It
 * adds ETL, stored procedure and dimension steps through shared CurrentStepCount/TotalStepCount
 * counters that pick out the final step. The helpers shown here log and rethrow, so SaveJob's
 * catch alone records CreateFailed and CreateError.
 */
#pragma warning disable CC0031 // Check for null before calling a delegate
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BELMEVEL.Analytics.Classes;
using XtremeReportControl;

namespace BELMEVEL.Analytics
{
	public partial class FormJobWizard : Form
	{
		#region Update Events

		private void cmdSchedule_UpdateEvent(object sender, AxXtremeCommandBars._DCommandBarsEvents_UpdateEvent e)
		{
			DateTime startTime = DateTime.Now;
			try
			{
				int intCommandId = e.control.Id;
				if (intCommandId == (int)ControlIds.Schedule_Delete || intCommandId == (int)ControlIds.Schedule_Edit)
				{
					// Edit and Delete act on a single schedule, so they are enabled only when
					// exactly one row is selected; zero or several selected rows disable both.
					e.control.Enabled = repSchedule.SelectedRows.Count == 1;
				}
			}
			catch (Exception ex)
			{
				if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, "cmdSchedule_UpdateEvent", ex.Message, startTime);
				MsgClass.DisplayCritical(this.ParentForm, ex.Message);
			}
		}
		#endregion Update Events

		#region Report Events

		private void repSchedule_ItemCheck(object sender, AxXtremeReportControl._DReportControlEvents_ItemCheckEvent e)
		{
			DateTime startTime = DateTime.Now;
			try
			{
				// A check mark changed with the mouse goes through the same validation as the
				// spacebar toggle below.
				ValidateSchedulesPanel();
			}
			catch (Exception ex)
			{
				if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, "repSchedule_ItemCheck", ex.Message, startTime);
				MsgClass.DisplayCritical(this.ParentForm, ex.Message);
			}
		}

		private void repSchedule_KeyDownEvent(object sender, AxXtremeReportControl._DReportControlEvents_KeyDownEvent e)
		{
			DateTime startTime = DateTime.Now;
			if (LogClass.LogRequired)
				startTime = LogClass.WriteMethodStart(ClassName, "repSchedule_KeyDownEvent");
			try
			{
				// Key codes are the standard ones: 27 is Escape (closes the wizard) and 13 is
				// Enter; the checks are independent ifs, but only one code can match a given
				// keypress.
				if (e.keyCode == 27) Close();
				if (e.keyCode == 32)
				{ //spacebar - check or un-check the current item 
					// Toggles the checkbox in column 0 of every selected row, so a multi-row
					// selection flips each row separately; grouping header rows are skipped.
					foreach (ReportRow reportRow in repSchedule.SelectedRows)
					{
						if (!reportRow.GroupRow)
							reportRow.Record[0].Checked = !reportRow.Record[0].Checked;
					}
					// Redraw makes the toggled boxes visible before validation re-reads them.
					repSchedule.Redraw();
					ValidateSchedulesPanel();
				}
				// Enter acts like the Next button only while Next is enabled; the handler is
				// called directly with null sender and args, so it must not rely on either.
				if (e.keyCode == 13 && btnNext.Enabled) btnNext_Click(null, null);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, "repSchedule_KeyDownEvent", ex.Message, startTime);
				MsgClass.DisplayCritical(this.ParentForm, ex.Message);
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, "repSchedule_KeyDownEvent", startTime);
			}
		}

		/// <summary>
		/// Raised by ScheduleForm when the user saves a new schedule; if anything below throws, the
		/// form is not closed, the list is not reloaded and the error is shown instead.
		/// </summary>
		private void ScheduleForm_ScheduleAdded(object sender, EventArgs e)
		{
			DateTime startTime = DateTime.Now;
			try
			{
				if (ScheduleForm != null)
				{
					string newScheduleName = ScheduleForm.ScheduleName;
					// Every frequency and active-period value set in the schedule form is passed
					// through, together with the site's SQL connection settings and the utilities
					// service path.
					string strResult = ServerUtilityTasks.AddSchedule(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword,
						SiteSQLDatabase, newScheduleName, ScheduleForm.ScheduleEnabled, ScheduleForm.FrequencyType,
						ScheduleForm.FrequencyInterval, ScheduleForm.FrequencySubdayType, ScheduleForm.FrequencySubdayInterval,
						ScheduleForm.FrequencyRelativeInterval, ScheduleForm.FrequencyRecurranceFactor,
						ScheduleForm.ActiveStartDate, ScheduleForm.ActiveEndDate, ScheduleForm.ActiveStartTime,
						ScheduleForm.ActiveEndTime, curServer.UtilitiesServicePath);
					// The result string is checked before the form closes, so the reload only
					// happens after the add has been checked.
					Helper.CheckBusinessLayerError(strResult, true, true, this, MsgClass.Item(295, newScheduleName));
					ScheduleForm.Close();
					//reload list and select new schedule
					LoadSchedules();
					// After the reload, the old selection is cleared so that only the new schedule
					// ends up highlighted.
					repSchedule.SelectedRows.DeleteAll();
					foreach (ReportRow row in repSchedule.Rows)
					{
						if (!row.GroupRow)
						{
							// Rows are matched on the name column with an ordinal-free,
							// case-sensitive String.Compare; e.g. a new schedule named "Nightly"
							// is selected, but "nightly" would not match.
							string rowValue = row.Record[COLUMN_NAME].Value.ToString();
							if (String.Compare(rowValue, newScheduleName) == 0)
							{
								repSchedule.SelectedRows.Add(row);
							}
							// Check marks are restored from SelectedSchedules, so schedules the
							// user ticked before adding stay ticked; the new schedule is only
							// selected, not checked, unless its name is already in that list.
							for (int cntr = 0; cntr < SelectedSchedules.Count; cntr++)
							{
								if (String.Compare(rowValue, SelectedSchedules[cntr]) == 0)
								{
									row.Record[0].Checked = true;
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, "ScheduleForm_ScheduleAdded", ex.Message, startTime);
				MsgClass.DisplayCritical(this.ParentForm, ex.Message);
			}
		}

		/// <summary>
		/// Same flow as the add handler, but for an edited schedule.
		/// </summary>
		private void ScheduleForm_ScheduleUpdated(object sender, EventArgs e)
		{
			DateTime startTime = DateTime.Now;
			try
			{
				if (ScheduleForm != null)
				{
					string updatedScheduleName = ScheduleForm.ScheduleName;
					// Both SelectedScheduleName (the name the schedule had when picked for
					// editing) and the form's current name are sent, so a rename can locate the
					// existing schedule by its old name.
					string strResult = ServerUtilityTasks.UpdateSchedule(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword,
						SiteSQLDatabase, SelectedScheduleName, updatedScheduleName, ScheduleForm.ScheduleEnabled, ScheduleForm.FrequencyType,
						ScheduleForm.FrequencyInterval, ScheduleForm.FrequencySubdayType, ScheduleForm.FrequencySubdayInterval,
						ScheduleForm.FrequencyRelativeInterval, ScheduleForm.FrequencyRecurranceFactor,
						ScheduleForm.ActiveStartDate, ScheduleForm.ActiveEndDate, ScheduleForm.ActiveStartTime,
						ScheduleForm.ActiveEndTime, curServer.UtilitiesServicePath);
					Helper.CheckBusinessLayerError(strResult, true, true, this, MsgClass.Item(295, updatedScheduleName));
					ScheduleForm.Close();
					//reload list and select saved schedule
					LoadSchedules();
					repSchedule.SelectedRows.DeleteAll();
					foreach (ReportRow row in repSchedule.Rows)
					{
						if (!row.GroupRow)
						{
							string rowValue = row.Record[COLUMN_NAME].Value.ToString();
							// Selection follows the saved name, so after a rename the row with the
							// new name is highlighted.
							if (String.Compare(rowValue, updatedScheduleName) == 0)
							{
								repSchedule.SelectedRows.Add(row);
							}
							for (int cntr = 0; cntr < SelectedSchedules.Count; cntr++)
							{
								if (String.Compare(rowValue, SelectedSchedules[cntr]) == 0)
								{
									row.Record[0].Checked = true;
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				if (LogClass.ServerLogRequired) LogClass.WriteMethodException(ClassName, "ScheduleForm_ScheduleUpdated", ex.Message, startTime);
				MsgClass.DisplayCritical(this.ParentForm, ex.Message);
			}
		}
		#endregion Report Events

		#region Private Methods

		/// <summary>
		/// Runs the whole build: optional SSIS packages first, then the SQL job with its steps and
		/// schedules; failures are caught here rather than shown, and the outcome is left in
		/// CreateFailed and CreateError for the caller to read.
		/// </summary>
		private void SaveJob()
		{
			DateTime startTime = DateTime.Now;
			if (LogClass.LogRequired)
				startTime = LogClass.WriteMethodStart(ClassName, "SaveJob");
			try
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodMessage(ClassName, "SaveJob", String.Format("Creating Job '{0}' for Site '{1}'", Name, SiteDescription));

				AddListItem(MsgClass.Item(305), String.Empty, String.Empty);
				// Run state is reset on every call, so a second attempt does not inherit the
				// flags, error text or package list of a failed first attempt.
				ListItemAdded = false;
				CreateFailed = false;
				CreateError = String.Empty;
				CreateInProgress = true;
				AddedETLPackages = new List<string>();
				// ETLStepsRequired becomes true only inside CreateSSISPackages; CreateSQLJob reads
				// it to decide whether ETL job steps are added, so a cube build without ProcessETL
				// gets no ETL steps.
				ETLStepsRequired = false;
				//create SSIS packages
				if (String.Compare(BuildType, TransCubes) == 0)
				{
					//if "cubes" are selected, only create packages if the ProcessETL flag is true
					if (ProcessETL) CreateSSISPackages();
				}
				else
					CreateSSISPackages();
				//create job
				CreateSQLJob();
				// NewJobDescription is set only after the job was created without an exception.
				Helper.NewJobDescription = JobName;
				if (LogClass.LogRequired)
					LogClass.WriteMethodMessage(ClassName, "SaveJob", "Site creation process complete");
				AddListItem(MsgClass.Item(322), String.Empty, String.Empty);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, "SaveJob", ex.Message, startTime);
				// The status column is marked failed only if a progress row was added for this
				// run, so there is a row to update.
				if (ListItemAdded) UpdateColumnValue(COLUMN_STATUS, Helper.TransFailed);
				CreateFailed = true;
				CreateError = ex.Message;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, "SaveJob", startTime);
				// CreateInProgress is cleared in finally, so it drops back to false on both
				// success and failure.
				CreateInProgress = false;
			}
		}

		/// <summary>
		/// Asks the application server for the column layout of every selected object and returns
		/// the XML text that CreateSSISPackages parses.
		/// </summary>
		private string GetTableColumns()
		{
			DateTime startTime = DateTime.Now;
			if (LogClass.LogRequired)
				startTime = LogClass.WriteMethodStart(ClassName, "GetTableColumns");

			try
			{
				StringBuilder sbInfo = new StringBuilder();
				for (int cntr = 0; cntr < SelectedObjects.Count; cntr++)
				{
					// Each object becomes a bare Table element with no root; e.g. objects "A" and
					// "B" give "<Table>A</Table><Table>B</Table>", and an empty selection sends an
					// empty string.
					sbInfo.Append(String.Format("<Table>{0}</Table>", SelectedObjects[cntr]));
				}
				string strReturn = Helper.GetAppServerFile("TC", sbInfo.ToString());
				// A copy of the returned XML is written as a debug file only when
				// SaveBuildAndBOInfo is set.
				if (Helper.SaveBuildAndBOInfo)
					Helper.SaveDebugFile(strReturn, "JobWizard_ListOfTableColumns.xml", "");
				return strReturn;
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, "GetTableColumns", ex.Message, startTime);
				// Rethrown after logging, so the failure reaches SaveJob's catch through
				// CreateSSISPackages.
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, "GetTableColumns", startTime);
			}
		}

		/// <summary>
		/// Creates one SSIS package per selected company per table returned by GetTableColumns, and
		/// records each result string in AddedETLPackages.
		/// </summary>
		private void CreateSSISPackages()
		{
			DateTime startTime = DateTime.Now;
			if (LogClass.LogRequired)
				startTime = LogClass.WriteMethodStart(ClassName, "CreateSSISPackages");
			try
			{
				AddListItem(MsgClass.Item(306, SiteSSisServer), TransInProgress, String.Empty);
				// Set before any package is built; if a package fails, the exception ends SaveJob
				// before CreateSQLJob runs, so the flag has no effect in that case.
				ETLStepsRequired = true;

				// The master database connection uses Windows integrated security when
				// MasterNtSecurity is set, otherwise the stored master login and password.
				if (Helper.MasterNtSecurity)
					MasterDbConn = String.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Auto Translate = False;", Helper.MasterSqlServer, Helper.MasterDatabase);
				else
					MasterDbConn = String.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};Auto Translate = False;Persist Security Info=True;", Helper.MasterSqlServer, Helper.MasterDatabase, Helper.MasterLoginId, Helper.MasterPassword);
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(GetTableColumns());
				// The returned XML must have TableColumns/Table elements, each with a TableName
				// child and Columns/Column children carrying a Key attribute.
				XmlNodeList nodTables = xmlDoc.SelectNodes("//TableColumns/Table");
				XmlNodeList nodColumns = null;
				int intCompanyId, intCompanySiteId;
				string strText, strCompanyName, strCompanyCode, strColumns, strKeys, strResult;
				bool blnFirst, blnFirstKey;
				strResult = string.Empty;
				// Companies form the outer loop and tables the inner one; e.g. 2 companies and 3
				// tables make 6 CreatePackage calls and 6 entries in AddedETLPackages.
				for (int s = 0; s < SelectedCompaniesDet.Count; s++)
				{
					strCompanyName = SelectedCompaniesDet[s].Description;
					strCompanyCode = SelectedCompaniesDet[s].Code;
					intCompanySiteId = SelectedCompaniesDet[s].Site_Id;
					// The company id is looked up by code and name for each company, once before
					// its tables are processed.
					intCompanyId = Helper.GetCompanyId(strCompanyCode, strCompanyName, string.Empty, false);
					foreach (XmlNode nodTable in nodTables)
					{
						strText = nodTable.SelectSingleNode("TableName").InnerText;
						nodColumns = nodTable.SelectNodes("Columns/Column");
						// Both lists are rebuilt for each table; the first-item flags stop a
						// leading comma.
						strColumns = strKeys = string.Empty;
						blnFirst = blnFirstKey = true;
						foreach (XmlNode nodColumn in nodColumns)
						{
							if (blnFirst)
								blnFirst = false;
							else
								strColumns += ",";
							// All columns go into strColumns and only key columns into strKeys;
							// e.g. Id(Key=True), Name(Key=False), Code(Key=True) gives
							// "Id,Name,Code" and "Id,Code".
							strColumns += nodColumn.InnerText;
							// A missing Key attribute or a value other than True/False throws
							// here, which aborts the whole package run.
							if (Boolean.Parse(nodColumn.Attributes.GetNamedItem("Key").Value))
							{
								if (blnFirstKey)
									blnFirstKey = false;
								else
									strKeys += ",";
								strKeys += nodColumn.InnerText;
							}
						}
						strResult = ServerUtilityTasks.CreatePackage(SiteOlapVersion, MasterDbConn, SelectedCompaniesDet[s].DbConn, SiteDbConn,
							strText, SiteId, SiteDescription, intCompanyId, intCompanySiteId, strCompanyCode, strCompanyName, SiteSQLServer,
							SiteSSisServer, RecreateSSIS, CreateTransaction, strKeys, strColumns, curServer.UtilitiesServicePath);
						Helper.CheckBusinessLayerError(strResult, true, true, this, MsgClass.Item(309, strText));
						// A result is added only after the error check has run on it.
						AddedETLPackages.Add(strResult);
					}
				}
				// The progress row is marked complete only after every company/table pair has been
				// processed.
				UpdateColumnValue(COLUMN_STATUS, TransComplete);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, "CreateSSISPackages", ex.Message, startTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, "CreateSSISPackages", startTime);
			}
		}

		/// <summary>
		/// Creates or updates the SQL Agent job, then adds its steps in a fixed order: ETL
		/// packages, stored procedures, dimensions, cubes, then the schedules.
		/// </summary>
		private void CreateSQLJob()
		{
			DateTime startTime = DateTime.Now;
			if (LogClass.LogRequired)
				startTime = LogClass.WriteMethodStart(ClassName, "CreateSQLJob");
			try
			{
				AddListItem(MsgClass.Item(310, JobName, SiteSQLServer), TransInProgress, String.Empty);
				// The job is written before any step, because every step call below names it
				// through JobName.
				string strResult = ServerUtilityTasks.UpdateJob(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword, SiteSQLDatabase, String.Empty,
					JobName, EnableJob, JobDescription, SQLCategory, String.Empty, curServer.UtilitiesServicePath);
				Helper.CheckBusinessLayerError(strResult, true, true, this, MsgClass.Item(311, JobName, SiteSQLServer));
				// CurrentStepCount is reset here and incremented by every step helper; a step is
				// treated as final when the count reaches TotalStepCount, so that total must equal
				// the number of steps the branches below will actually add.
				CurrentStepCount = 0;
				if (ETLStepsRequired && SelectedObjects.Count > 0)
					AddEtlJobSteps();
				// Stored procedure steps are gated on ProcessCubes, the same flag as the cube
				// steps.
				if (ProcessCubes && SelectedProcedures.Count > 0)
					AddUpdateJobSteps();
				if (ProcessDims && SelectedDimensions.Count > 0)
					AddDimensionJobSteps();
				if (ProcessCubes && SelectedCubes.Count > 0)
					AddCubeJobSteps();
				AddJobSchedules();
				UpdateColumnValue(COLUMN_STATUS, TransComplete);
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, "CreateSQLJob", ex.Message, startTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, "CreateSQLJob", startTime);
			}
		}

		/// <summary>
		/// Adds one SSIS job step per selected company and selected object; e.g. companies C1, C2
		/// and objects T1, T2 give steps in the order C1/T1, C1/T2, C2/T1, C2/T2.
		/// </summary>
		private void AddEtlJobSteps()
		{
			DateTime startTime = DateTime.Now;
			if (LogClass.LogRequired)
				startTime = LogClass.WriteMethodStart(ClassName, "AddEtlJobSteps");
			try
			{
				string strCompanyName, strCompanyCode, strStepName, strPackageName, strCommand, strResult, strCompanyPath;
				string strSitePath = "\\BELMEVEL Analytics\\" + SiteDescription + "\\";
				for (int s = 0; s < SelectedCompaniesDet.Count; s++)
				{
					strCompanyName = SelectedCompaniesDet[s].Description;
					strCompanyCode = SelectedCompaniesDet[s].Code;
					strCompanyPath = strSitePath + string.Concat("Company ", strCompanyCode, " - ", strCompanyName, @"\");
					for (int p = 0; p < SelectedObjects.Count; p++)
					{
						strStepName = String.Format("Execute SSIS package '{0}' for Company '{1}'", SelectedObjects[p], strCompanyCode + " - " + strCompanyName);
						strPackageName = strCompanyPath + SelectedObjects[p];
						// Package paths follow the site and company folder layout built above,
						// e.g. "\BELMEVEL Analytics\Site\Company 01 - Name\Table".
						strCommand = String.Format("/SQL \"{0}\" /SERVER {1} /CHECKPOINTING OFF /REPORTING E", strPackageName, SiteSSisServer);
						//Only if it is the last step assign "Quit Job & report success" for the success action,
						//Otherwise: "Goto the next step"
						CurrentStepCount++;
						// The count was incremented just above, so it already counts this step
						// when compared with the total.
						if (CurrentStepCount == TotalStepCount)
						{
							strResult = ServerUtilityTasks.UpdateJobStep(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword, SiteSQLDatabase,
							JobName, strStepName, "SSIS", strCommand, 1, 2, "", curServer.UtilitiesServicePath);
						}
						else
						{
							strResult = ServerUtilityTasks.UpdateJobStep(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword, SiteSQLDatabase,
							JobName, strStepName, "SSIS", strCommand, 3, 2, "", curServer.UtilitiesServicePath);
						}
						Helper.CheckBusinessLayerError(strResult, true, true, this, MsgClass.Item(315, strStepName, JobName));
					}
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, "AddEtlJobSteps", ex.Message, startTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, "AddEtlJobSteps", startTime);
			}
		}

		/// <summary>
		/// Adds one T-SQL job step per selected stored procedure, each switching to the site
		/// database and running that procedure.
		/// </summary>
		private void AddUpdateJobSteps()
		{
			DateTime startTime = DateTime.Now;
			if (LogClass.LogRequired)
				startTime = LogClass.WriteMethodStart(ClassName, "AddUpdateJobSteps");
			try
			{
				string strStepName, strResult;
				StringBuilder sbPackageName = new StringBuilder();
				// The database name goes inside brackets, so any closing bracket in it is doubled
				// by EscapeSqlIdentifier.
				sbPackageName.Append("USE [" + EscapeSqlIdentifier(SiteSQLDatabase) + "]" + Environment.NewLine);
				sbPackageName.Append("GO " + Environment.NewLine);
				sbPackageName.Append("EXEC [UpdateStoredProcedureName]");
				for (int p = 0; p < SelectedProcedures.Count; p++)
				{
					strStepName = String.Format("Execute stored procedure '{0}'", SelectedProcedures[p]);
					// The placeholder is replaced with the escaped procedure name for each step;
					// e.g. "Load]X" becomes "EXEC [Load]]X]".
					string strPackageName = sbPackageName.ToString().Replace("UpdateStoredProcedureName", EscapeSqlIdentifier(SelectedProcedures[p]));
					CurrentStepCount++;
					if (CurrentStepCount == TotalStepCount)
					{
						strResult = ServerUtilityTasks.UpdateJobStep(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword,
							SiteSQLDatabase, JobName, strStepName, "TSQL", strPackageName, 1, 2, "", curServer.UtilitiesServicePath);
					}
					else
					{
						strResult = ServerUtilityTasks.UpdateJobStep(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword,
							SiteSQLDatabase, JobName, strStepName, "TSQL", strPackageName, 3, 2, "", curServer.UtilitiesServicePath);
					}
					Helper.CheckBusinessLayerError(strResult, true, true, this, MsgClass.Item(315, strStepName, JobName));
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, "AddUpdateJobSteps", ex.Message, startTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, "AddUpdateJobSteps", startTime);
			}
		}

		/// <summary>
		/// Adds the job steps that process each selected Analysis Services dimension. When
		/// SiteSQLVer is 9, each dimension also gets a T-SQL step that fails when that processing
		/// logged an exception.
		/// </summary>
		private void AddDimensionJobSteps()
		{
			DateTime startTime = DateTime.Now;
			if (LogClass.LogRequired)
				startTime = LogClass.WriteMethodStart(ClassName, "AddDimensionJobSteps");
			try
			{
				// The OLAP database id is fetched only when it is not already set, and then kept
				// in SiteOlapDatabaseId for later calls.
				if (String.IsNullOrEmpty(SiteOlapDatabaseId))
					SiteOlapDatabaseId = ServerUtilityTasks.GetDatabaseId(SiteOlapServer, SiteOlapDatabase, curServer.UtilitiesServicePath);
				string strStepName, strDimName, strCheckDimCommand, strResult;

				StringBuilder sbDimName = new StringBuilder();
				// Builds a T-SQL check that reads the newest msdb job history message for this job
				// and a given step, and raises a severity 17 error when the message contains
				// "<Exception ".
				sbDimName.Append("DECLARE @JobName NVARCHAR(128)" + Environment.NewLine);
				sbDimName.Append("DECLARE @StepName NVARCHAR(128)" + Environment.NewLine);
				sbDimName.Append(String.Format("SET @JobName = '{0}'", EscapeSqlLiteral(JobName)) + Environment.NewLine);
				// The placeholder is replaced per dimension with the quote-escaped name of the
				// processing step whose history is checked.
				sbDimName.Append("SET @StepName = 'TheCurrentStepName'" + Environment.NewLine);
				sbDimName.Append("DECLARE @Message VARCHAR(1024)" + Environment.NewLine);
				sbDimName.Append("SELECT TOP 1 @Message = CAST([message] AS VARCHAR(1024)) ");
				sbDimName.Append("FROM msdb.dbo.sysjobhistory a ");
				sbDimName.Append("INNER JOIN msdb.dbo.sysjobs b ");
				sbDimName.Append("ON a.job_id = b.job_id AND b.[name] = @JobName AND a.[step_name] = @StepName ");
				// The newest run comes first, so TOP 1 picks the latest message for that step.
				sbDimName.Append("ORDER BY run_date DESC, run_time DESC, step_id DESC" + Environment.NewLine);
				sbDimName.Append("IF @Message LIKE '%<Exception %' ");
				sbDimName.Append("RAISERROR (@Message, 17, 1)");

				StringBuilder sbDimCommand = new StringBuilder();
				// Builds an XMLA Batch that processes one dimension, with a placeholder for the
				// dimension id.
				sbDimCommand.Append("<Batch xmlns=\"http://schemas.microsoft.com/analysisservices/2003/engine\">" + Environment.NewLine);
				sbDimCommand.Append("<Parallel>" + Environment.NewLine);
				sbDimCommand.Append("<Process xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" ");
				sbDimCommand.Append("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" ");
				sbDimCommand.Append("xmlns:ddl2=\"http://schemas.microsoft.com/analysisservices/2003/engine/2\" ");
				sbDimCommand.Append("xmlns:ddl2_2=\"http://schemas.microsoft.com/analysisservices/2003/engine/2/2\" ");
				// The extra namespace declarations depend on SiteOlapVersion; every branch ends
				// the Process start tag with ">", and an unmatched version gets no extra
				// declarations.
				switch (SiteOlapVersion)
				{
					case 12:
						sbDimCommand.AppendLine("xmlns:ddl100_100=\"http://schemas.microsoft.com/analysisservices/2008/engine/100/100\" ");
						sbDimCommand.AppendLine("xmlns:ddl200=\"http://schemas.microsoft.com/analysisservices/2010/engine/200\" ");
						sbDimCommand.AppendLine("xmlns:ddl200_200=\"http://schemas.microsoft.com/analysisservices/2010/engine/200/200\" ");
						sbDimCommand.AppendLine("xmlns:ddl300=\"http://schemas.microsoft.com/analysisservices/2011/engine/300\" ");
						sbDimCommand.AppendLine("xmlns:ddl300_300=\"http://schemas.microsoft.com/analysisservices/2011/engine/300/300\" ");
						sbDimCommand.AppendLine("xmlns:ddl400=\"http://schemas.microsoft.com/analysisservices/2012/engine/400\" ");
						sbDimCommand.AppendLine("xmlns:ddl400_400=\"http://schemas.microsoft.com/analysisservices/2012/engine/400/400\">");
						break;
					case (int)OlapApplicationVersion.AnalysisServer2012_v11:
						sbDimCommand.AppendLine("xmlns:ddl100_100=\"http://schemas.microsoft.com/analysisservices/2008/engine/100/100\" ");
						sbDimCommand.AppendLine("xmlns:ddl200=\"http://schemas.microsoft.com/analysisservices/2010/engine/200\" ");
						sbDimCommand.AppendLine("xmlns:ddl200_200=\"http://schemas.microsoft.com/analysisservices/2010/engine/200/200\" ");
						sbDimCommand.AppendLine("xmlns:ddl300=\"http://schemas.microsoft.com/analysisservices/2011/engine/300\" ");
						sbDimCommand.AppendLine("xmlns:ddl300_300=\"http://schemas.microsoft.com/analysisservices/2011/engine/300/300\">");
						break;
					case (int)OlapApplicationVersion.AnalysisServer2008_v10:
						// For version 10, the ddl200 namespaces are added only when the version
						// string contains "r2", compared without regard to case.
						if (SiteOlapVersionString.ToLower().Contains("r2"))
						{
							sbDimCommand.AppendLine("xmlns:ddl100_100=\"http://schemas.microsoft.com/analysisservices/2008/engine/100/100\" ");
							sbDimCommand.AppendLine("xmlns:ddl200=\"http://schemas.microsoft.com/analysisservices/2010/engine/200\" ");
							sbDimCommand.AppendLine("xmlns:ddl200_200=\"http://schemas.microsoft.com/analysisservices/2010/engine/200/200\">");
						}
						else
						{
							sbDimCommand.AppendLine("xmlns:ddl100_100=\"http://schemas.microsoft.com/analysisservices/2008/engine/100/100\">");
						}
						break;
					default:
						sbDimCommand.AppendLine(">");
						break;
				}
				sbDimCommand.Append("<Object>" + Environment.NewLine);
				sbDimCommand.Append(String.Format("<DatabaseID>{0}</DatabaseID>", SiteOlapDatabaseId) + Environment.NewLine);
				// The placeholder is swapped for each dimension id in the loop below.
				sbDimCommand.Append("<DimensionID>The Dimension ID</DimensionID>" + Environment.NewLine); //REPLACED BELOW
				sbDimCommand.Append("</Object>" + Environment.NewLine);
				// DimensionType equal to TransFull gives ProcessFull, equal to TransData gives
				// ProcessData, and any other value gives ProcessUpdate.
				if (String.Compare(DimensionType, TransFull) == 0)
					sbDimCommand.Append("<Type>ProcessFull</Type>" + Environment.NewLine);
				else
				if (String.Compare(DimensionType, TransData) == 0)
					sbDimCommand.Append("<Type>ProcessData</Type>" + Environment.NewLine);
				else
					sbDimCommand.Append("<Type>ProcessUpdate</Type>" + Environment.NewLine);
				sbDimCommand.Append("<WriteBackTableCreation>UseExisting</WriteBackTableCreation>" + Environment.NewLine);
				sbDimCommand.Append("</Process>" + Environment.NewLine);
				sbDimCommand.Append("</Parallel>" + Environment.NewLine);
				sbDimCommand.Append("</Batch>");
				for (int d = 0; d < SelectedDimensions.Count; d++)
				{
					// E.g. dimension "Customer" gives steps "Processing dimension Customer" and
					// "Checking process dimension Customer"; the check script looks up history for
					// the first name.
					strStepName = String.Format("Processing dimension {0}", SelectedDimensions[d]);
					string strStepName2 = String.Format("Checking process dimension {0}", SelectedDimensions[d]);
					strDimName = sbDimName.ToString();
					strDimName = strDimName.Replace("TheCurrentStepName", EscapeSqlLiteral(strStepName));
					strCheckDimCommand = sbDimCommand.ToString();
					strCheckDimCommand = strCheckDimCommand.Replace("The Dimension ID", SelectedDimensions[d]);
					CurrentStepCount++;
					// With SiteSQLVer 9 each dimension adds two steps and increments the counter
					// twice, so TotalStepCount must count two steps per dimension in that case.
					if (SiteSQLVer == 9)
					{
						//Adding the "Process dimension" step
						strResult = ServerUtilityTasks.UpdateJobStep(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword, SiteSQLDatabase,
							JobName, strStepName, "ANALYSISCOMMAND", strCheckDimCommand, 3, 3, SiteOlapServer, curServer.UtilitiesServicePath);
						Helper.CheckBusinessLayerError(strResult, true, true, this, MsgClass.Item(315, strStepName, JobName));
						//Add sql command to check for error
						CurrentStepCount++;
						if (CurrentStepCount == TotalStepCount)
						{
							strResult = ServerUtilityTasks.UpdateJobStep(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword, SiteSQLDatabase,
							JobName, strStepName2, "TSQL", strDimName, 1, 2, "", curServer.UtilitiesServicePath);
						}
						else
						{
							strResult = ServerUtilityTasks.UpdateJobStep(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword, SiteSQLDatabase,
							JobName, strStepName2, "TSQL", strDimName, 3, 3, "", curServer.UtilitiesServicePath);
						}
						Helper.CheckBusinessLayerError(strResult, true, true, this, MsgClass.Item(315, strStepName2, JobName));
					}
					else
					{
						// Otherwise only the XMLA processing step is added, and it gets the
						// final-step values when it is the last step of the job.
						if (CurrentStepCount == TotalStepCount)
						{
							strResult = ServerUtilityTasks.UpdateJobStep(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword, SiteSQLDatabase,
							JobName, strStepName, "ANALYSISCOMMAND", strCheckDimCommand, 1, 2, SiteOlapServer, curServer.UtilitiesServicePath);
						}
						else
						{
							strResult = ServerUtilityTasks.UpdateJobStep(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword, SiteSQLDatabase,
							JobName, strStepName, "ANALYSISCOMMAND", strCheckDimCommand, 3, 3, SiteOlapServer, curServer.UtilitiesServicePath);
						}
						Helper.CheckBusinessLayerError(strResult, true, true, this, MsgClass.Item(315, strStepName, JobName));
					}
				}
			}
			catch (Exception ex)
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, "AddDimensionJobSteps", ex.Message, startTime);
				throw ex;
			}
			finally
			{
				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, "AddDimensionJobSteps", startTime);
			}
		}

		/// <summary>
		/// Makes a value safe inside a single-quoted T-SQL string by doubling quotes; e.g.
		/// "O'Brien" becomes "O''Brien", and null or empty is returned unchanged.
		/// </summary>
		private static string EscapeSqlLiteral(string value)
		{
			return String.IsNullOrEmpty(value) ? value : value.Replace("'", "''");
		}

		/// <summary>
		/// Makes a name safe inside square brackets by doubling closing brackets; e.g. "a]b"
		/// becomes "a]]b", and null or empty is returned unchanged.
		/// </summary>
		private static string EscapeSqlIdentifier(string value)
		{
			return String.IsNullOrEmpty(value) ? value : value.Replace("]", "]]");
		}
		#endregion Private Methods
	}
}
#pragma warning restore CC0031 // Check for null before calling a delegate
