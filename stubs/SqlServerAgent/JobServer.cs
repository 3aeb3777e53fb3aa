// Stand-in for SQL Server Agent (the job store in msdb and the job runner of a SQL Server), which can't run here.
// It keeps jobs, steps, schedules, job-schedule links and history per server in <server>.xml in the folder the
// BELMEVEL_AGENT_DIR environment variable names (default: <temp>/BELMEVEL/SqlServerAgent), so they outlast the process.
// Start runs a job's steps in order on a background thread: TSQL steps on PostgreSQL through Npgsql (GO separates
// batches, a leading USE picks the database), SSIS steps through the Integration Services stand-in, ANALYSISCOMMAND
// steps through the Analysis Services stand-in. Each step and the job outcome write a history row; Stop cancels the run.
namespace SqlServerAgent
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using AnalysisServices;
    using IntegrationServices;
    using Npgsql;

    public class JobServer
    {
        private static readonly object Sync = new object();
        /// <summary>
        /// Runs are kept only in this process's memory, keyed by file and job id, and run on
        /// background threads. Unlike the Agent service, a job started by another process shows as
        /// idle here. A run is also cut off when the process exits, without its outcome row.
        /// </summary>
        private static readonly Dictionary<string, Execution> Running = new Dictionary<string, Execution>();
        private readonly string server;
        private readonly string file;

        private class Execution
        {
            public string StepName = "0 (unknown)";
            public volatile bool Stop;
            public NpgsqlCommand Command;
        }

        public JobServer(string serverName)
        {
            server = string.IsNullOrEmpty(serverName) ? "localhost" : serverName;
            string dir = Environment.GetEnvironmentVariable("BELMEVEL_AGENT_DIR");
            if (string.IsNullOrEmpty(dir))
                dir = Path.Combine(Path.GetTempPath(), "BELMEVEL", "SqlServerAgent");
            Directory.CreateDirectory(dir);
            file = Path.Combine(dir, string.Concat(server.ToLowerInvariant().Select(c => char.IsLetterOrDigit(c) || c == '.' || c == '-' ? c : '_')) + ".xml");
        }

        public DataTable Jobs(string name)
        {
            return Use(ds =>
            {
                DataTable jobs = ds.Tables["Jobs"].Clone();
                jobs.Columns.Add("current_execution_status", typeof(int));
                jobs.Columns.Add("current_execution_step");
                jobs.Columns.Add("current_retry_attempt", typeof(int));
                jobs.Columns.Add("has_step", typeof(int));
                jobs.Columns.Add("has_schedule", typeof(int));
                foreach (DataRow job in ds.Tables["Jobs"].Rows)
                {
                    if (name != null && (string)job["name"] != name)
                        continue;
                    DataRow row = jobs.Rows.Add(job.ItemArray);
                    Execution run;
                    bool running = Running.TryGetValue(Key(job), out run);
                    row["current_execution_status"] = running ? 1 : 4;
                    row["current_execution_step"] = running ? run.StepName : "0 (unknown)";
                    // Always 0: steps have no retry settings here, whereas Agent retries a failed
                    // step as many times as its retry_attempts says.
                    row["current_retry_attempt"] = 0;
                    row["has_step"] = Of(ds, "Steps", job).Length;
                    row["has_schedule"] = Of(ds, "JobSchedules", job).Length;
                }
                return jobs;
            });
        }

        // An empty job id creates the job; otherwise the job is found by id and changed (renamed when newName is given).
        public void UpdateJob(string jobId, string name, bool enabled, string description, string category, string newName)
        {
            Use(ds =>
            {
                DataTable jobs = ds.Tables["Jobs"];
                DataRow job = string.IsNullOrEmpty(jobId) ? null : jobs.Rows.Cast<DataRow>().FirstOrDefault(r => string.Equals((string)r["job_id"], jobId, StringComparison.OrdinalIgnoreCase));
                if (job == null && !string.IsNullOrEmpty(jobId))
                    throw new InvalidOperationException("The specified @job_id ('" + jobId + "') does not exist.");
                string finalName = string.IsNullOrEmpty(newName) ? name : newName;
                if (jobs.Rows.Cast<DataRow>().Any(r => r != job && (string)r["name"] == finalName))
                    throw new InvalidOperationException("The specified @job_name ('" + finalName + "') already exists.");
                if (job == null)
                    job = jobs.Rows.Add(Guid.NewGuid().ToString().ToUpperInvariant(), finalName, 0, "", "", DateTime.Now, DateTime.Now, 0, 0, 0, 5);
                job["name"] = finalName;
                job["enabled"] = enabled ? 1 : 0;
                job["description"] = description ?? "";
                job["category"] = string.IsNullOrEmpty(category) ? "[Uncategorized (Local)]" : category;
                Touch(job);
                return true;
            });
        }

        public void DeleteJob(string name)
        {
            Use(ds =>
            {
                DataRow job = Job(ds, name);
                Execution run;
                if (Running.TryGetValue(Key(job), out run))
                    Cancel(run);
                foreach (string table in new[] { "Steps", "JobSchedules", "History" })
                    foreach (DataRow row in Of(ds, table, job))
                        row.Delete();
                job.Delete();
                return true;
            });
        }

        public DataTable Steps(string jobName)
        {
            return Use(ds =>
            {
                DataTable steps = ds.Tables["Steps"].Clone();
                foreach (DataRow step in Of(ds, "Steps", Job(ds, jobName)).OrderBy(s => (int)s["step_id"]))
                    steps.Rows.Add(step.ItemArray);
                return steps;
            });
        }

        // Changes the job's step of that name, or adds it as the job's last step.
        public void SaveStep(string jobName, string stepName, string subsystem, string command, string database, string serverName, int onSuccess, int onFail)
        {
            Use(ds =>
            {
                DataRow job = Job(ds, jobName);
                DataRow[] steps = Of(ds, "Steps", job);
                DataRow step = steps.FirstOrDefault(s => (string)s["step_name"] == stepName)
                    ?? ds.Tables["Steps"].Rows.Add(job["job_id"], steps.Length == 0 ? 1 : steps.Max(s => (int)s["step_id"]) + 1, stepName);
                step["subsystem"] = subsystem;
                step["command"] = command;
                step["database_name"] = database;
                step["server"] = serverName;
                step["on_success_action"] = onSuccess;
                step["on_fail_action"] = onFail;
                Touch(job);
                return true;
            });
        }

        public DataTable Schedules()
        {
            return Use(ds =>
            {
                DataTable schedules = ds.Tables["Schedules"].Clone();
                schedules.Columns.Add("schedule_description");
                schedules.Columns.Add("job_count", typeof(int));
                // Schedules are stored, counted and listed, but nothing here starts a job when a
                // schedule comes due, as the Agent service does. The description column is always
                // left empty.
                foreach (DataRow schedule in ds.Tables["Schedules"].Rows)
                {
                    DataRow row = schedules.Rows.Add(schedule.ItemArray);
                    row["schedule_description"] = "";
                    row["job_count"] = ds.Tables["JobSchedules"].Rows.Cast<DataRow>().Count(l => (int)l["schedule_id"] == (int)schedule["schedule_id"]);
                }
                return schedules;
            });
        }

        // values: freq_type, freq_interval, freq_subday_type, freq_subday_interval, freq_relative_interval,
        // freq_recurrence_factor, active_start_date, active_end_date, active_start_time, active_end_time.
        public void AddSchedule(string name, bool enabled, int[] values)
        {
            Use(ds =>
            {
                DataTable schedules = ds.Tables["Schedules"];
                if (schedules.Rows.Cast<DataRow>().Any(s => (string)s["schedule_name"] == name))
                    throw new InvalidOperationException("The specified @schedule_name ('" + name + "') already exists.");
                int id = schedules.Rows.Count == 0 ? 1 : schedules.Rows.Cast<DataRow>().Max(s => (int)s["schedule_id"]) + 1;
                SetSchedule(schedules.Rows.Add(id, Guid.NewGuid().ToString().ToUpperInvariant(), name), name, enabled, values);
                return true;
            });
        }

        public void UpdateSchedule(string name, string newName, bool enabled, int[] values)
        {
            Use(ds =>
            {
                string finalName = string.IsNullOrEmpty(newName) ? name : newName;
                DataRow schedule = Schedule(ds, name);
                if (ds.Tables["Schedules"].Rows.Cast<DataRow>().Any(s => s != schedule && (string)s["schedule_name"] == finalName))
                    throw new InvalidOperationException("The specified @schedule_name ('" + finalName + "') already exists.");
                SetSchedule(schedule, finalName, enabled, values);
                return true;
            });
        }

        public void DeleteSchedule(string name, bool force)
        {
            Use(ds =>
            {
                DataRow schedule = Schedule(ds, name);
                DataRow[] links = ds.Tables["JobSchedules"].Rows.Cast<DataRow>().Where(l => (int)l["schedule_id"] == (int)schedule["schedule_id"]).ToArray();
                if (links.Length > 0 && !force)
                    throw new InvalidOperationException("The schedule '" + name + "' was not deleted because it is being used by at least one job.");
                foreach (DataRow link in links)
                    link.Delete();
                schedule.Delete();
                return true;
            });
        }

        public void AttachSchedule(string jobName, string scheduleName)
        {
            Use(ds =>
            {
                DataRow job = Job(ds, jobName);
                DataRow schedule = Schedule(ds, scheduleName);
                if (!Of(ds, "JobSchedules", job).Any(l => (int)l["schedule_id"] == (int)schedule["schedule_id"]))
                    ds.Tables["JobSchedules"].Rows.Add(job["job_id"], schedule["schedule_id"]);
                return true;
            });
        }

        public void DetachSchedule(string jobName, string scheduleName)
        {
            Use(ds =>
            {
                DataRow schedule = Schedule(ds, scheduleName);
                DataRow link = Of(ds, "JobSchedules", Job(ds, jobName)).FirstOrDefault(l => (int)l["schedule_id"] == (int)schedule["schedule_id"]);
                if (link == null)
                    throw new InvalidOperationException("The schedule '" + scheduleName + "' is not attached to the job '" + jobName + "'.");
                link.Delete();
                return true;
            });
        }

        public DataTable JobSchedules(string jobName)
        {
            return Use(ds =>
            {
                DataTable schedules = ds.Tables["Schedules"].Clone();
                foreach (DataRow link in Of(ds, "JobSchedules", Job(ds, jobName)))
                    schedules.Rows.Add(ds.Tables["Schedules"].Rows.Cast<DataRow>().First(s => (int)s["schedule_id"] == (int)link["schedule_id"]).ItemArray);
                return schedules;
            });
        }

        // The history of one job (all jobs when jobName is empty), newest first, so each run's outcome row leads its steps.
        public DataTable History(string jobName)
        {
            return Use(ds =>
            {
                DataTable history = ds.Tables["History"].Clone();
                history.Columns.Add("job_name");
                DataRow only = string.IsNullOrEmpty(jobName) ? null : Job(ds, jobName);
                foreach (DataRow job in ds.Tables["Jobs"].Rows.Cast<DataRow>().Where(j => only == null || j == only).OrderBy(j => (string)j["name"]))
                    foreach (DataRow row in Of(ds, "History", job).OrderByDescending(h => (int)h["instance_id"]))
                        history.Rows.Add(row.ItemArray)["job_name"] = job["name"];
                return history;
            });
        }

        public void DeleteHistory(string jobName)
        {
            Use(ds =>
            {
                foreach (DataRow row in Of(ds, "History", Job(ds, jobName)))
                    row.Delete();
                return true;
            });
        }

        // Starts the job (from the named step, or its first) on a background thread and returns at once.
        // connectionString is the PostgreSQL connection its TSQL steps run on.
        public void Start(string jobName, string stepName, string connectionString)
        {
            Use(ds =>
            {
                DataRow job = Job(ds, jobName);
                if (Running.ContainsKey(Key(job)))
                    throw new InvalidOperationException("Request to run job " + jobName + " refused because the job is already running.");
                List<DataRow> steps = Of(ds, "Steps", job).OrderBy(s => (int)s["step_id"]).ToList();
                int first = string.IsNullOrEmpty(stepName) ? 0 : steps.FindIndex(s => (string)s["step_name"] == stepName);
                if (steps.Count == 0 || first < 0)
                    throw new InvalidOperationException(steps.Count == 0 ? "The job '" + jobName + "' has no steps." : "The specified @step_name ('" + stepName + "') does not exist.");
                Execution run = new Execution();
                Running[Key(job)] = run;
                string jobId = (string)job["job_id"];
                object[][] plan = steps.Select(s => s.ItemArray).ToArray();
                new Thread(() => Execute(jobId, plan, first, connectionString, run)) { IsBackground = true }.Start();
                return true;
            });
        }

        public void Stop(string jobName)
        {
            Use(ds =>
            {
                Execution run;
                if (!Running.TryGetValue(Key(Job(ds, jobName)), out run))
                    throw new InvalidOperationException("Request to stop job " + jobName + " refused because the job is not currently running.");
                Cancel(run);
                return true;
            });
        }

        private void Execute(string jobId, object[][] plan, int index, string connectionString, Execution run)
        {
            DataTable layout = Schema().Tables["Steps"];
            string user = new NpgsqlConnectionStringBuilder(connectionString).Username;
            DateTime started = DateTime.Now;
            int outcome = 1;
            string last = "";
            try
            {
                while (index < plan.Length)
                {
                    DataRow step = layout.Rows.Add(plan[index]);
                    last = step["step_id"] + " (" + step["step_name"] + ")";
                    run.StepName = last;
                    DateTime stepStarted = DateTime.Now;
                    string message;
                    bool ok;
                    try
                    {
                        message = RunStep(step, connectionString, run);
                        ok = true;
                    }
                    catch (Exception ex)
                    {
                        message = ex.Message;
                        ok = false;
                    }
                    int status = run.Stop ? 3 : ok ? 1 : 0;
                    message = message.TrimEnd().EndsWith(".") ? message.TrimEnd() : message.TrimEnd() + ".";
                    Record(jobId, step, status, "Executed as user: " + user + ". " + message + (status == 3
                        ? " The step was cancelled (stopped) as the result of a stop job request." : ok ? " The step succeeded." : " The step failed."), stepStarted);
                    outcome = status;
                    int action = (int)step[ok ? "on_success_action" : "on_fail_action"];
                    // Only 1 (quit reporting success) and 2 (quit reporting failure) end the run;
                    // any other value goes on to the next step in order. In Agent, 4 goes to the
                    // step named by on_success_step_id or on_fail_step_id, but here it acts like
                    // 3.
                    if (status == 3 || action == 1 || action == 2)
                    {
                        outcome = status == 3 ? 3 : action == 1 ? 1 : 0;
                        break;
                    }
                    index++;
                }
            }
            finally
            {
                string text = outcome == 1 ? "The job succeeded." : outcome == 3 ? "The job was stopped prior to completion by User " + user + "." : "The job failed.";
                DataRow jobOutcome = layout.Rows.Add(jobId, 0, "(Job outcome)");
                Record(jobId, jobOutcome, outcome, text + "  The Job was invoked by User " + user + ".  The last step to run was step " + last + ".", started);
                lock (Sync)
                    Running.Remove(file + "|" + jobId);
            }
        }

        private static string RunStep(DataRow step, string connectionString, Execution run)
        {
            string command = (string)step["command"];
            switch (((string)step["subsystem"]).ToUpperInvariant())
            {
                case "TSQL":
                    NpgsqlConnectionStringBuilder csb = new NpgsqlConnectionStringBuilder(connectionString);
                    if (!string.IsNullOrEmpty(step["database_name"] as string))
                        csb.Database = (string)step["database_name"];
                    foreach (string part in Regex.Split(command, @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                    {
                        string batch = part;
                        Match use = Regex.Match(batch, @"\A\s*USE\s+(\[(?<db>[^\]]+)\]|(?<db>[^\s;]+))\s*;?", RegexOptions.IgnoreCase);
                        if (use.Success)
                        {
                            csb.Database = use.Groups["db"].Value;
                            batch = batch.Substring(use.Length);
                        }
                        if (run.Stop)
                            throw new OperationCanceledException("The step was stopped.");
                        if (batch.Trim().Length == 0)
                            continue;
                        using (NpgsqlConnection cn = new NpgsqlConnection(csb.ConnectionString))
                        using (NpgsqlCommand cmd = new NpgsqlCommand(batch, cn) { CommandTimeout = 0 })
                        {
                            cn.Open();
                            run.Command = cmd;
                            cmd.ExecuteNonQuery();
                            run.Command = null;
                        }
                    }
                    return "Ran on database " + csb.Database + ".";
                case "SSIS":
                    // Only the package path after /SQL, /DTS or /FILE is taken. Other dtexec
                    // options in the command, such as /SET or /CONNECTION, which Agent's SSIS step
                    // applies, are ignored.
                    Match path = Regex.Match(command, @"/(SQL|DTS|FILE)\s+(""(?<p>[^""]*)""|(?<p>\S+))", RegexOptions.IgnoreCase);
                    if (!path.Success)
                        throw new InvalidOperationException("The command names no package.");
                    PackageStore.Run(path.Groups["p"].Value);
                    return "Package \"" + path.Groups["p"].Value + "\" was run.";
                case "ANALYSISCOMMAND":
                    new OlapServer((string)step["server"]).Execute(null, command);
                    return "The command was run on " + step["server"] + ".";
                default:
                    throw new NotSupportedException("The " + step["subsystem"] + " subsystem is not available.");
            }
        }

        // Writes a history row (step 0 = the job outcome) and the step's or job's last run.
        private void Record(string jobId, DataRow step, int status, string message, DateTime started)
        {
            Use(ds =>
            {
                DataRow job = ds.Tables["Jobs"].Rows.Cast<DataRow>().FirstOrDefault(j => (string)j["job_id"] == jobId);
                if (job == null)
                    return false;
                DataTable history = ds.Tables["History"];
                TimeSpan took = DateTime.Now - started;
                int date = int.Parse(started.ToString("yyyyMMdd", CultureInfo.InvariantCulture)), time = int.Parse(started.ToString("HHmmss", CultureInfo.InvariantCulture));
                int duration = (int)took.TotalHours * 10000 + took.Minutes * 100 + took.Seconds;
                // A failed row gets the fixed message id 50000 and severity 16, where Agent stores
                // the number and severity of the error that was raised.
                history.Rows.Add(history.Rows.Count == 0 ? 1 : history.Rows.Cast<DataRow>().Max(h => (int)h["instance_id"]) + 1, jobId, step["step_id"], step["step_name"],
                    status == 0 ? 50000 : 0, status == 0 ? 16 : 0, message, status, date, time, duration, 0, server);
                DataRow target = (int)step["step_id"] == 0 ? job : Of(ds, "Steps", job).FirstOrDefault(s => (int)s["step_id"] == (int)step["step_id"]);
                if (target != null)
                {
                    target["last_run_date"] = date;
                    target["last_run_time"] = time;
                    target["last_run_outcome"] = status;
                    if (target.Table.Columns.Contains("last_run_duration"))
                        target["last_run_duration"] = duration;
                }
                return true;
            });
        }

        private static void Cancel(Execution run)
        {
            run.Stop = true;
            try { run.Command?.Cancel(); } catch (Exception) { }
        }

        private static void SetSchedule(DataRow schedule, string name, bool enabled, int[] values)
        {
            schedule["schedule_name"] = name;
            schedule["enabled"] = enabled ? 1 : 0;
            for (int i = 0; i < 10; i++)
                schedule[4 + i] = i == 7 && values[i] == 0 ? 99991231 : values[i]; // no end date (0) is kept as 99991231
        }

        private static void Touch(DataRow job)
        {
            job["date_modified"] = DateTime.Now;
            job["version_number"] = (int)job["version_number"] + 1;
        }

        private string Key(DataRow job)
        {
            return file + "|" + job["job_id"];
        }

        private static DataRow[] Of(DataSet ds, string table, DataRow job)
        {
            return ds.Tables[table].Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && (string)r["job_id"] == (string)job["job_id"]).ToArray();
        }

        private static DataRow Job(DataSet ds, string name)
        {
            DataRow job = ds.Tables["Jobs"].Rows.Cast<DataRow>().FirstOrDefault(j => (string)j["name"] == name);
            if (job == null)
                throw new InvalidOperationException("The specified @job_name ('" + name + "') does not exist.");
            return job;
        }

        private static DataRow Schedule(DataSet ds, string name)
        {
            DataRow schedule = ds.Tables["Schedules"].Rows.Cast<DataRow>().FirstOrDefault(s => (string)s["schedule_name"] == name);
            if (schedule == null)
                throw new InvalidOperationException("The specified @schedule_name ('" + name + "') does not exist.");
            return schedule;
        }

        private T Use<T>(Func<DataSet, T> work)
        {
            lock (Sync)
            {
                DataSet ds = Schema();
                if (File.Exists(file))
                    ds.ReadXml(file, XmlReadMode.IgnoreSchema);
                ds.AcceptChanges();
                T result = work(ds);
                if (ds.HasChanges())
                {
                    ds.AcceptChanges();
                    ds.WriteXml(file);
                }
                return result;
            }
        }

        private static DataSet Schema()
        {
            DataSet ds = new DataSet("msdb");
            Table(ds, "Jobs", "job_id", "name", "enabled:i", "description", "category", "date_created:d", "date_modified:d", "version_number:i", "last_run_date:i", "last_run_time:i", "last_run_outcome:i");
            Table(ds, "Steps", "job_id", "step_id:i", "step_name", "subsystem", "command", "database_name", "server", "on_success_action:i", "on_fail_action:i", "last_run_date:i", "last_run_time:i", "last_run_duration:i", "last_run_outcome:i");
            Table(ds, "Schedules", "schedule_id:i", "schedule_uid", "schedule_name", "enabled:i", "freq_type:i", "freq_interval:i", "freq_subday_type:i", "freq_subday_interval:i", "freq_relative_interval:i",
                "freq_recurrence_factor:i", "active_start_date:i", "active_end_date:i", "active_start_time:i", "active_end_time:i");
            Table(ds, "JobSchedules", "job_id", "schedule_id:i");
            Table(ds, "History", "instance_id:i", "job_id", "step_id:i", "step_name", "sql_message_id:i", "sql_severity:i", "message", "run_status:i", "run_date:i", "run_time:i", "run_duration:i", "retries_attempted:i", "server");
            return ds;
        }

        private static void Table(DataSet ds, string name, params string[] columns)
        {
            DataTable table = ds.Tables.Add(name);
            foreach (string column in columns)
            {
                string[] part = column.Split(':');
                DataColumn col = table.Columns.Add(part[0], part.Length == 1 ? typeof(string) : part[1] == "i" ? typeof(int) : typeof(DateTime));
                if (part.Length > 1 && part[1] == "i")
                    col.DefaultValue = 0;
            }
        }
    }
}
