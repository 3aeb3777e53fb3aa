/*
 * Turns the wizard's grid selections into SQL Server Agent job content: three check methods
 * rebuild the shared selection lists from checked grid rows, and the add methods then write job
 * steps and schedule attachments from those lists. CheckObjectsSelected recomputes TotalStepCount
 * using the company count that CheckCompanySelected leaves in SelectedCompanies, so companies must
 * be checked first for a current total. AddCubeJobSteps advances the shared CurrentStepCount and
 * compares it with TotalStepCount to find the job's final step. DeleteSchedule and AddSchedule
 * work on the schedule grid and dsSchedules. Every method follows the same pattern: log the start,
 * log any exception and rethrow it, and log the end in finally.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using XtremeReportControl;
using BELMEVEL.Analytics.Classes;

namespace BELMEVEL.Analytics
{
	public partial class FormJobWizard : System.Windows.Forms.Form
	{
		#region Private Methods

		/// <summary>
		/// Adds one XMLA ProcessFull step per entry in SelectedCubes. When SiteSQLVer is 9, it also
		/// adds a T-SQL check step after each one, so each cube uses two step numbers there and one
		/// otherwise. This matches the counting in CheckObjectsSelected. The step whose
		/// CurrentStepCount reaches TotalStepCount is written with the flag values 1, 2 instead of
		/// 3, 3.
		/// </summary>
		private void AddCubeJobSteps()
		{
			#region Initialise Local Variables

			// Now is only a fallback; when logging is on, the logger's own start time replaces it
			// so the end and exception entries are timed against it.
			DateTime dtProcStart = DateTime.Now;
			string strMethodName = "AddCubeJobSteps";
			if (LogClass.LogRequired)
				dtProcStart = LogClass.WriteMethodStart(ClassName, strMethodName);
			#endregion

			try
			{
				#region Process Code

				// The OLAP database ID is looked up once and cached in SiteOlapDatabaseId, then
				// embedded in the XMLA template for every cube.
				if (string.IsNullOrEmpty(SiteOlapDatabaseId))
					SiteOlapDatabaseId = ServerUtilityTasks.GetDatabaseId(SiteOlapServer, SiteOlapDatabase, curServer.UtilitiesServicePath);

				string strResult, strStepName, sbCube, sbCubeStepSQL, sbProc;
				StringBuilder sbResultProc = new StringBuilder();
				// T-SQL template for the check step; the literal TheCurrentStepName is swapped per
				// cube below, and quotes in the job name are doubled so a name like O'Neil becomes
				// the valid literal 'O''Neil'.
				sbResultProc.Append("DECLARE @JobName NVARCHAR(128)" + Environment.NewLine);
				sbResultProc.Append("DECLARE @StepName NVARCHAR(128)" + Environment.NewLine);
				sbResultProc.Append(string.Format("SET @JobName = '{0}'", (JobName ?? string.Empty).Replace("'", "''")) + Environment.NewLine);
				sbResultProc.Append("SET @StepName = 'TheCurrentStepName'" + Environment.NewLine);
				sbResultProc.Append("DECLARE @Message VARCHAR(1024)" + Environment.NewLine);
				// Ordering by run_date, run_time and step_id descending makes TOP 1 the newest
				// history row for that step in this job; with no history row @Message stays NULL,
				// the LIKE test is not true and no error is raised.
				sbResultProc.Append("SELECT TOP 1 @Message = CAST([message] AS VARCHAR(1024)) ");
				sbResultProc.Append("FROM msdb.dbo.sysjobhistory a ");
				sbResultProc.Append("INNER JOIN msdb.dbo.sysjobs b ");
				sbResultProc.Append("ON a.job_id = b.job_id AND b.[name] = @JobName AND a.[step_name] = @StepName ");
				sbResultProc.Append("ORDER BY run_date DESC, run_time DESC, step_id DESC" + Environment.NewLine);
				// Severity 17 makes RAISERROR an error rather than an informational message, so a
				// processing message containing "<Exception" fails this T-SQL step.
				sbResultProc.Append("IF @Message LIKE '%<Exception %' ");
				sbResultProc.Append("RAISERROR (@Message, 17, 1)");

				StringBuilder sbCubeProc = new StringBuilder();
				// XMLA template: a Batch holding one Process command inside Parallel; the Process
				// start tag is left open here so the version switch can add namespace declarations
				// and must supply the closing ">".
				sbCubeProc.Append("<Batch xmlns=\"http://schemas.microsoft.com/analysisservices/2003/engine\">" + Environment.NewLine);
				sbCubeProc.Append("<Parallel>" + Environment.NewLine);
				sbCubeProc.Append("<Process xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" ");
				sbCubeProc.Append("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" ");
				sbCubeProc.Append("xmlns:ddl2=\"http://schemas.microsoft.com/analysisservices/2003/engine/2\" ");
				sbCubeProc.Append("xmlns:ddl2_2=\"http://schemas.microsoft.com/analysisservices/2003/engine/2/2\" ");
				// Version value 12 declares everything AnalysisServer2012_v11 does plus the ddl400
				// namespaces. AnalysisServer2008_v10 adds ddl200 only when the version string
				// contains "r2" in any case. Any other version closes the tag bare. Every branch's
				// last line must end with ">" or the batch is not well-formed XML.
				switch (SiteOlapVersion)
				{
					case 12:
						sbCubeProc.AppendLine("xmlns:ddl100_100=\"http://schemas.microsoft.com/analysisservices/2008/engine/100/100\" ");
						sbCubeProc.AppendLine("xmlns:ddl200=\"http://schemas.microsoft.com/analysisservices/2010/engine/200\" ");
						sbCubeProc.AppendLine("xmlns:ddl200_200=\"http://schemas.microsoft.com/analysisservices/2010/engine/200/200\" ");
						sbCubeProc.AppendLine("xmlns:ddl300=\"http://schemas.microsoft.com/analysisservices/2011/engine/300\" ");
						sbCubeProc.AppendLine("xmlns:ddl300_300=\"http://schemas.microsoft.com/analysisservices/2011/engine/300/300\" ");
						sbCubeProc.AppendLine("xmlns:ddl400=\"http://schemas.microsoft.com/analysisservices/2012/engine/400\" ");
						sbCubeProc.AppendLine("xmlns:ddl400_400=\"http://schemas.microsoft.com/analysisservices/2012/engine/400/400\">");
						break;

					case (int)OlapApplicationVersion.AnalysisServer2012_v11:
						sbCubeProc.AppendLine("xmlns:ddl100_100=\"http://schemas.microsoft.com/analysisservices/2008/engine/100/100\" ");
						sbCubeProc.AppendLine("xmlns:ddl200=\"http://schemas.microsoft.com/analysisservices/2010/engine/200\" ");
						sbCubeProc.AppendLine("xmlns:ddl200_200=\"http://schemas.microsoft.com/analysisservices/2010/engine/200/200\" ");
						sbCubeProc.AppendLine("xmlns:ddl300=\"http://schemas.microsoft.com/analysisservices/2011/engine/300\" ");
						sbCubeProc.AppendLine("xmlns:ddl300_300=\"http://schemas.microsoft.com/analysisservices/2011/engine/300/300\">");
						break;

					case (int)OlapApplicationVersion.AnalysisServer2008_v10:
						if (SiteOlapVersionString.ToLower().Contains("r2"))
						{
							sbCubeProc.AppendLine("xmlns:ddl100_100=\"http://schemas.microsoft.com/analysisservices/2008/engine/100/100\" ");
							sbCubeProc.AppendLine("xmlns:ddl200=\"http://schemas.microsoft.com/analysisservices/2010/engine/200\" ");
							sbCubeProc.AppendLine("xmlns:ddl200_200=\"http://schemas.microsoft.com/analysisservices/2010/engine/200/200\">");
						}
						else
							sbCubeProc.AppendLine("xmlns:ddl100_100=\"http://schemas.microsoft.com/analysisservices/2008/engine/100/100\">");

						break;

					default:
						sbCubeProc.Append(">" + Environment.NewLine);
						break;
				}
				// The text "The Cube ID" is a placeholder that each loop pass replaces with the
				// cube name, so the name doubles as the cube ID.
				sbCubeProc.Append("<Object>" + Environment.NewLine);
				sbCubeProc.Append(string.Format("<DatabaseID>{0}</DatabaseID>", SiteOlapDatabaseId) + Environment.NewLine);
				sbCubeProc.Append("<CubeID>The Cube ID</CubeID>" + Environment.NewLine);
				sbCubeProc.Append("</Object>" + Environment.NewLine);
				sbCubeProc.Append("<Type>ProcessFull</Type>" + Environment.NewLine);
				sbCubeProc.Append("<WriteBackTableCreation>UseExisting</WriteBackTableCreation>" + Environment.NewLine);
				sbCubeProc.Append("</Process>" + Environment.NewLine);
				sbCubeProc.Append("</Parallel>" + Environment.NewLine);
				sbCubeProc.Append("</Batch>");

				// Each pass works on fresh strings from ToString, so the two templates stay
				// unchanged across cubes; the check step's @StepName is the processing step's
				// name, so it inspects the history of the step just before it.
				for (int intCount = 0; intCount < SelectedCubes.Count; intCount++)
				{
					strStepName = string.Format("Processing cube {0}", SelectedCubes[intCount]);
					sbCube = string.Format("Checking process cube {0}", SelectedCubes[intCount]);
					sbCubeStepSQL = sbResultProc.ToString();
					// Quotes in the step name are doubled for the T-SQL literal, as with the job
					// name.
					sbCubeStepSQL = sbCubeStepSQL.Replace("TheCurrentStepName", strStepName.Replace("'", "''"));

					sbProc = sbCubeProc.ToString();
					sbProc = sbProc.Replace("The Cube ID", SelectedCubes[intCount]);
					// The counter is advanced before the last-step test. Example with
					// TotalStepCount 6 and CurrentStepCount 4 on entry when SiteSQLVer is 9: the
					// processing step becomes 5, and the check step becomes 6, so only the check
					// step gets 1, 2. Without the check step, one step becomes 5.
					CurrentStepCount += 1;
					if (SiteSQLVer == 9)
					{
						// With a check step always following, the processing step is never the
						// final one, so it is always written with 3, 3.
						strResult = ServerUtilityTasks.UpdateJobStep(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword, SiteSQLDatabase, JobName, strStepName, "ANALYSISCOMMAND", sbProc, 3, 3, SiteOlapServer, curServer.UtilitiesServicePath);
						// Each step's result is checked before the next step is written, so a
						// failure stops the loop with the earlier steps already in place.
						Helper.CheckBusinessLayerError(strResult, true, true, this, MsgClass.Item(315, new string[] { strStepName, JobName }));
						CurrentStepCount += 1;
						if (CurrentStepCount == TotalStepCount)
							strResult = ServerUtilityTasks.UpdateJobStep(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword, SiteSQLDatabase, JobName, sbCube, "TSQL", sbCubeStepSQL, 1, 2, "", curServer.UtilitiesServicePath);
						else
							strResult = ServerUtilityTasks.UpdateJobStep(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword, SiteSQLDatabase, JobName, sbCube, "TSQL", sbCubeStepSQL, 3, 3, "", curServer.UtilitiesServicePath);

						Helper.CheckBusinessLayerError(strResult, true, true, this, MsgClass.Item(315, new string[] { sbCube, JobName }));
					}
					else
					{
						// Without check steps the processing step itself may be the final one and
						// then takes 1, 2.
						if (CurrentStepCount == TotalStepCount)
							strResult = ServerUtilityTasks.UpdateJobStep(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword, SiteSQLDatabase, JobName, strStepName, "ANALYSISCOMMAND", sbProc, 1, 2, SiteOlapServer, curServer.UtilitiesServicePath);
						else
							strResult = ServerUtilityTasks.UpdateJobStep(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword, SiteSQLDatabase, JobName, strStepName, "ANALYSISCOMMAND", sbProc, 3, 3, SiteOlapServer, curServer.UtilitiesServicePath);

						Helper.CheckBusinessLayerError(strResult, true, true, this, MsgClass.Item(315, new string[] { strStepName, JobName }));
					}
				}

				#endregion
			}
			catch (Exception ex)
			{
				#region Process Exception

				// Exceptions are logged with the start time and rethrown; the finally block still
				// writes the end entry on both paths.
				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, dtProcStart);
				throw ex;

				#endregion
			}
			finally
			{
				#region Process Finish

				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, strMethodName, dtProcStart);

				#endregion
			}
		}

		/// <summary>
		/// Attaches each schedule named in SelectedSchedules, as filled by CheckScheduleSelected,
		/// to JobName, one call per name. Each result is checked before the next. An empty list
		/// does nothing.
		/// </summary>
		private void AddJobSchedules()
		{
			#region Initialise Local Variables

			DateTime dtProcStart = DateTime.Now;
			string strMethodName = "AddJobSchedules";
			if (LogClass.LogRequired)
				dtProcStart = LogClass.WriteMethodStart(ClassName, strMethodName);
			#endregion

			try
			{
				#region Process Code

				string strResult;
				for (int intCount = 0; intCount < SelectedSchedules.Count; intCount++)
				{
					strResult = ServerUtilityTasks.AttachSchedule(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword, SiteSQLDatabase, JobName, SelectedSchedules[intCount], curServer.UtilitiesServicePath);
					Helper.CheckBusinessLayerError(strResult, true, true, this, MsgClass.Item(315, new string[] { SelectedSchedules[intCount], JobName }));
				}

				#endregion
			}
			catch (Exception ex)
			{
				#region Process Exception

				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, dtProcStart);
				throw ex;

				#endregion
			}
			finally
			{
				#region Process Finish

				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, strMethodName, dtProcStart);

				#endregion
			}
		}

		/// <summary>
		/// Refreshes SelectedSchedules from the grid; its return value is ignored. It then opens
		/// FormSchedule modally over dsSchedules. The ScheduleAdded handler is attached before
		/// ShowDialog so additions made while the dialog is open reach ScheduleForm_ScheduleAdded.
		/// </summary>
		private void AddSchedule()
		{
			#region Initialise Local Variables

			DateTime dtProcStart = DateTime.Now;
			string strMethodName = "AddSchedule";
			if (LogClass.LogRequired)
				dtProcStart = LogClass.WriteMethodStart(ClassName, strMethodName);
			#endregion

			try
			{
				#region Process Code

				CheckScheduleSelected();

				ScheduleForm = new FormSchedule(dsSchedules);
				ScheduleForm.ScheduleAdded += new EventHandler(ScheduleForm_ScheduleAdded);
				ScheduleForm.ShowDialog(this);

				#endregion
			}
			catch (Exception ex)
			{
				#region Process Exception

				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, dtProcStart);
				throw ex;

				#endregion
			}
			finally
			{
				#region Process Finish

				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, strMethodName, dtProcStart);

				#endregion
			}
		}

		/// <summary>
		/// Clears and rebuilds the cube, dimension, object, object detail and procedure lists from
		/// the checked rows of repObjects, then recomputes TotalStepCount. Returns true when at
		/// least one row is checked. The work depends on whether the object type is TransCubes:
		/// that mode expands each cube into its objects, procedures and dimensions, while other
		/// types take the checked names directly.
		/// </summary>
		private bool CheckObjectsSelected()
		{
			#region Initialise Local Variables

			DateTime dtProcStart = DateTime.Now;
			string strMethodName = "CheckObjectsSelected";
			if (LogClass.LogRequired)
				dtProcStart = LogClass.WriteMethodStart(ClassName, strMethodName);
			#endregion

			try
			{
				#region Process Code

				bool blnSelected = false;
				// string.Compare here is case-sensitive, so the object type must match TransCubes
				// exactly.
				bool blnTransCube = (string.Compare(pgiObjectType.Value.ToString(), TransCubes) == 0);

				TotalStepCount = 0;
				int intObjectId = 0;
				int intCompanyCount;
				int intHistoryPeriod = 0;
				bool blnHistoryFrom = false;

				// Clearing first keeps repeated calls, such as going back and forward in the
				// wizard, from accumulating entries.
				SelectedCubes.Clear();
				SelectedDimensions.Clear();
				SelectedObjects.Clear();
				SelecteObjectsDet.Clear();
				SelectedProcedures.Clear();
				
				// Column 0 holds the check box, column 1 the numeric object ID and column 2 the
				// name.
				foreach (ReportRecord rwCube in repObjects.Records)
				{
					if (rwCube[0].Checked)
					{
						blnSelected = true;
						string strObjectName = rwCube[2].Value.ToString();
						if (blnTransCube)
						{
							#region Process Trans Cube

							if (!SelectedCubes.Contains(strObjectName))
								SelectedCubes.Add(strObjectName);

							// int.Parse throws when column 1 is not an integer; the catch below
							// logs and rethrows it.
							intObjectId = int.Parse(rwCube[1].Value.ToString());
							DataSet dsCube = Helper.MasterDbObj().AnalysisObject.Cubes.SelectByCube(intObjectId);
							Helper.CheckBusinessLayerError(dsCube, true, true, this, MsgClass.Item(301, new string[] { strObjectName }));

							DataTable dtCubeObjects = dsCube.Tables["AnalysisObjectCubesDetails"];
							// A detail row is taken only when it has both a name and a package
							// name and is not already listed. HistoryFrom is false only for
							// TransTimeDimension history. Objects shared by several cubes are
							// added once.
							foreach (DataRow dr in dtCubeObjects.Rows)
							{
								blnHistoryFrom = true;
								intHistoryPeriod = 0;
								if (!string.IsNullOrEmpty(dr["AnalysisObject_Name"].ToString()) && !string.IsNullOrEmpty(dr["AnalysisObject_PackageName"].ToString()) && !SelectedObjects.Contains(dr["AnalysisObject_Name"].ToString()))
								{
									blnHistoryFrom = !(int.Parse(dr["AnalysisObject_HistoryType"].ToString()) == (int)Constants.HistoryTypes.TransTimeDimension);
									intHistoryPeriod = int.Parse(dr["AnalysisObject_HistoryPeriod"].ToString());

									strObjectName = dr["AnalysisObject_Name"].ToString();
									SelectedObjects.Add(strObjectName);
									SelecteObjectsDet.Add(new ObjectsClass(strObjectName, blnHistoryFrom, intHistoryPeriod));
								}
							}

							// Procedures and dimensions are collected without duplicates across
							// all selected cubes, so one shared by two cubes adds a single step to
							// the total.
							DataSet dsProcedures = Helper.MasterDbObj().Cube.CubeProcedure.Select(intObjectId);
							Helper.CheckBusinessLayerError(dsProcedures, true, true, this, MsgClass.Item(302, new string[] { strObjectName }));

							DataTable dtProcedures = dsProcedures.Tables["CubeProcedureDetails"];
							foreach (DataRow dr in dtProcedures.Rows)
							{
								if (!SelectedProcedures.Contains(dr["CubeProc_StoredProcedure"].ToString()))
									SelectedProcedures.Add(dr["CubeProc_StoredProcedure"].ToString());
							}

							DataSet dsDimensions = Helper.MasterDbObj().Cube.CubeDimension.Select(intObjectId);
							Helper.CheckBusinessLayerError(dsDimensions, true, true, this, MsgClass.Item(303, new string[] { strObjectName }));

							DataTable dtDimensions = dsDimensions.Tables["CubeDimensionDetails"];
							foreach (DataRow dr in dtDimensions.Rows)
							{
								if (!SelectedDimensions.Contains(dr["Dimension_Name"].ToString()))
									SelectedDimensions.Add(dr["Dimension_Name"].ToString());
							}
							#endregion
						}
						else
						{
							#region Process Normal Objects

							// Empty names are skipped. History starts as true and 0, and every
							// detail row whose type is not NoneSelected overwrites it, so the last
							// such row decides.
							if (!string.IsNullOrEmpty(strObjectName))
							{
								blnHistoryFrom = true;
								intHistoryPeriod = 0;

								DataSet dsObjects = Helper.MasterDbObj().AnalysisObject.Select(strObjectName, false);
								Helper.CheckBusinessLayerError(dsObjects, true, true, this, MsgClass.Item(232, new string[] { strObjectName }));

								DataTable dtObjects = dsObjects.Tables["AnalysisObjectDetails"];
								foreach (DataRow dr in dtObjects.Rows)
								{
									if (int.Parse(dr["AnalysisObject_HistoryType"].ToString()) != (int)Constants.HistoryTypes.NoneSelected)
									{
										blnHistoryFrom = !(int.Parse(dr["AnalysisObject_HistoryType"].ToString()) == (int)Constants.HistoryTypes.TransTimeDimension);
										intHistoryPeriod = int.Parse(dr["AnalysisObject_HistoryPeriod"].ToString());
									}
								}

								// Names are deduplicated in SelectedObjects, and the detail entry
								// is only added alongside, keeping the two lists in step.
								if (!SelectedObjects.Contains(strObjectName))
								{
									SelectedObjects.Add(strObjectName);
									SelecteObjectsDet.Add(new ObjectsClass(strObjectName, blnHistoryFrom, intHistoryPeriod));
								}
							}
							#endregion
						}
					}
				}

				// The name lists end in ascending order for their default comparer;
				// SelecteObjectsDet and SelectedProcedures keep their discovery order.
				SelectedObjects.Sort();
				SelectedDimensions.Sort();
				SelectedCubes.Sort();
				intCompanyCount = SelectedCompanies.Count;
				#region Task Steps
				// Example for TransCubes with all three options on: 3 objects × 2 companies gives
				// 6; 2 cubes on SQL version 9 give 4, plus 1 procedure, giving 5; 3 dimensions on
				// another version give 3; the total is 14.
				if (blnTransCube)
				{
					if ((bool)pgiETLSteps.Value)
						TotalStepCount += (SelectedObjects.Count * intCompanyCount);

					if ((bool)pgiCubeSteps.Value)
					{
						if (SiteSQLVer == 9)
							TotalStepCount += (SelectedCubes.Count * 2);
						else
							TotalStepCount += SelectedCubes.Count;
						TotalStepCount += SelectedProcedures.Count;
					}

					if ((bool)pgiDimensionSteps.Value)
					{
						if (SiteSQLVer == 9)
							TotalStepCount += (SelectedDimensions.Count * 2);
						else
							TotalStepCount += SelectedDimensions.Count;
					}
				}
				else
					TotalStepCount = SelectedObjects.Count * intCompanyCount;
				#endregion

				return blnSelected;

				#endregion
			}
			catch (Exception ex)
			{
				#region Process Exception

				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, dtProcStart);
				throw ex;

				#endregion
			}
			finally
			{
				#region Process Finish

				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, strMethodName, dtProcStart);

				#endregion
			}
		}

		/// <summary>
		/// Rebuilds SelectedSchedules from the checked rows of repSchedule, keyed by the column 2
		/// name with duplicates dropped. Returns true when any row is checked, even if its name was
		/// already listed.
		/// </summary>
		private bool CheckScheduleSelected()
		{
			#region Initialise Local Variables

			DateTime dtProcStart = DateTime.Now;
			string strMethodName = "CheckScheduleSelected";
			if (LogClass.LogRequired)
				dtProcStart = LogClass.WriteMethodStart(ClassName, strMethodName);
			#endregion

			try
			{
				#region Process Code

				bool blnSelected = false;
				SelectedSchedules.Clear();
				foreach (ReportRecord rwCube in repSchedule.Records)
				{
					if (rwCube[0].Checked)
					{
						blnSelected = true;
						string strObjectName = rwCube[2].Value.ToString();
						if (!SelectedSchedules.Contains(strObjectName))
							SelectedSchedules.Add(strObjectName);
					}
				}

				return blnSelected;

				#endregion
			}
			catch (Exception ex)
			{
				#region Process Exception

				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, dtProcStart);
				throw ex;

				#endregion
			}
			finally
			{
				#region Process Finish

				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, strMethodName, dtProcStart);

				#endregion
			}
		}

		/// <summary>
		/// Rebuilds SelectedCompanies and SelectedCompaniesDet from the checked rows of
		/// repCompanies. Every row is parsed before its check box is read, so a malformed unchecked
		/// row still throws. Column 4 is not read. IDs are deduplicated, and the two lists gain
		/// entries together, so they stay parallel.
		/// </summary>
		private bool CheckCompanySelected()
		{
			#region Initialise Local Variables

			DateTime dtProcStart = DateTime.Now;
			string strMethodName = "CheckCompanySelected";
			if (LogClass.LogRequired)
				dtProcStart = LogClass.WriteMethodStart(ClassName, strMethodName);
			#endregion

			try
			{
				#region Process Code

				bool blnSelected = false;
				SelectedCompanies.Clear();
				SelectedCompaniesDet.Clear();
				foreach (ReportRecord rwCompany in repCompanies.Records)
				{
					bool blnODBC = false;
					string strPort = string.Empty;
					string strServer = string.Empty;
					string strEOMServer = string.Empty;
					string strEOMDatabase = string.Empty;
					string strCompanyName = string.Empty;
					string strCompanyId = string.Empty;
					int intCompanyVersion = 0;
					int intEOMVersion = 0;

					intCompanyVersion = int.Parse(rwCompany[1].Value.ToString());
					strCompanyName = rwCompany[2].Value.ToString();
					strCompanyId = rwCompany[3].Value.ToString();
					// bool.Parse accepts "True" or "False" in any case and throws on anything
					// else, such as an empty cell.
					blnODBC = bool.Parse(rwCompany[5].Value.ToString());
					strServer = rwCompany[6].Value.ToString();
					strPort = rwCompany[7].Value.ToString();
					strEOMServer = rwCompany[8].Value.ToString();
					strEOMDatabase = rwCompany[9].Value.ToString();
					intEOMVersion = int.Parse(rwCompany[10].Value.ToString());

					if (rwCompany[0].Checked)
					{
						blnSelected = true;
						if (!SelectedCompanies.Contains(strCompanyId))
						{
							SelectedCompanies.Add(strCompanyId);
							SelectedCompaniesDet.Add(new CompanyClass(intCompanyVersion, strCompanyName, strCompanyId, blnODBC, strServer, strPort, strEOMServer, strEOMDatabase, intEOMVersion));
						}
					}
				}

				return blnSelected;

				#endregion
			}
			catch (Exception ex)
			{
				#region Process Exception

				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, dtProcStart);
				throw ex;

				#endregion
			}
			finally
			{
				#region Process Finish

				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, strMethodName, dtProcStart);

				#endregion
			}
		}

		/// <summary>
		/// Deletes the highlighted schedule after confirmation; the highlighted row is
		/// SelectedRows[0], not the check boxes. The prompt depends on the schedule's job_count in
		/// dsSchedules. When the schedule has jobs, confirming also requests removal from all jobs.
		/// After a successful delete, the schedule list is reloaded.
		/// </summary>
		private void DeleteSchedule()
		{
			#region Initialise Local Variables

			DateTime dtProcStart = DateTime.Now;
			string strMethodName = "DeleteSchedule";
			if (LogClass.LogRequired)
				dtProcStart = LogClass.WriteMethodStart(ClassName, strMethodName);
			#endregion

			try
			{
				#region Process Code

				// Returning here still runs the finally block, so the end log entry is written.
				if (repSchedule.SelectedRows.Count == 0)
				{
					if (LogClass.LogRequired)
						LogClass.WriteMethodMessage(ClassName, strMethodName, "No rows selected");
					return;			//*** QUIT ***
				}
				
				// Only the refresh of SelectedSchedules is used here; the return value is ignored.
				CheckScheduleSelected();
				string strScheduleName = repSchedule.SelectedRows[0].Record[COLUMN_NAME].Value.ToString();

				bool blnHasJobs = false;

				DataTable dtSchedObjs = dsSchedules.Tables["ScheduleDetails"];
				foreach (DataRow dr in dtSchedObjs.Rows)
				{
					if (string.Compare(strScheduleName, dr["schedule_name"].ToString()) == 0)
					{
						// The first row with a matching name decides; a name not found in the
						// table leaves blnHasJobs false.
						blnHasJobs = int.Parse(dr["job_count"].ToString()) > 0;
						break;
					}
				}

				// No is only a default; one of the two prompts always replaces it.
				DialogResult dlgGetResult = DialogResult.No;
				bool blnAllJobSchedules = false;

				if (blnHasJobs)
				{
					dlgGetResult = MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(291, new string[] { strScheduleName }));
					// For a schedule with jobs, confirming also asks for all its job links to go;
					// without jobs the flag stays false.
					blnAllJobSchedules = (dlgGetResult == DialogResult.Yes);
				}
				else
					dlgGetResult = MsgClass.DisplayQuery(Helper.MainForm, MsgClass.Item(290, new string[] { strScheduleName }));

				if (dlgGetResult == DialogResult.Yes)
				{
					string strResult;

					strResult = ServerUtilityTasks.DeleteSchedule(SiteSQLServer, SiteUseNTSecurity, SiteSQLUserId, SiteSQLPassword, SiteSQLDatabase, strScheduleName, blnAllJobSchedules, curServer.UtilitiesServicePath);
					// The information message and the reload only run when the delete result
					// passes the check.
					Helper.CheckBusinessLayerError(strResult, true, true, this, MsgClass.Item(292, new string[] { strScheduleName }));

					MsgClass.DisplayInformation(this, MsgClass.Item(293, new string[] { strScheduleName }));
					LoadSchedules();
				}

				#endregion
			}
			catch (Exception ex)
			{
				#region Process Exception

				if (LogClass.LogRequired)
					LogClass.WriteMethodException(ClassName, strMethodName, ex.Message, dtProcStart);
				throw ex;

				#endregion
			}
			finally
			{
				#region Process Finish

				if (LogClass.LogRequired)
					LogClass.WriteMethodEnd(ClassName, strMethodName, dtProcStart);

				#endregion
			}
		}

		#endregion

	}
}
