/*
 * Runs the program's administration and viewer screens inside xUnit. The constructor repeats the
 * program's startup on its static state and opens FormMain. Each test then opens a screen through
 * FormMain and drives it by calling the screen's private handlers and fields through reflection
 * (Find, Call, Get). Results are checked through the business layer, through ServerUtilityTasks,
 * or through direct PostgreSQL queries. Modal forms and message boxes go through Dialogs: Answer
 * hands the newest modal form to onForm when its type name matches the prompt, says Yes to every
 * other prompt, and the test compares dialogs.Shown with the expected messages. Each object a test
 * makes registers an undo action in cleanup, and Dispose runs these newest first.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AxXtremeReportControl;
using BELMEVEL.Analytics.Classes;
using Npgsql;
using XtremeCommandBars;
using XtremePropertyGrid;
using XtremeReportControl;
using Xunit;

namespace BELMEVEL.Analytics.Tests
{
    // FormJobs and the viewer read every site in the master database, so these tests keep a master database of their own.
    [CollectionDefinition("AdminViewer", DisableParallelization = true)]
    public class AdminViewerCollection : ICollectionFixture<MasterDbFixture> { }

    /// <summary>Diagnostics, jobs and viewer jobs, driven through FormMain and the screens it opens, as the user reaches them.</summary>
    [Collection("AdminViewer")]
    public class AdminViewerTests : IDisposable
    {
        /// <summary>
        /// DeclaredOnly returns only the members a type declares itself, which is why Find walks
        /// the base-type chain by hand. Static is included so Call can reach Program's static
        /// methods when a Type is passed as the target.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
        /// <summary>
        /// PostgreSQL admin connection string with the database name left open; Scalar appends the
        /// database name and Pooling=false.
        /// </summary>
        private const string Admin = "Host=localhost;Username=belmevel;Password=belmevel;Database=";
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own FormMain, created
        /// and shown in the constructor and closed in Dispose.
        /// </summary>
        private readonly FormMain main;
        /// <summary>
        /// Answers the prompts raised during one test; its Shown list is what the tests compare
        /// with the expected messages and form names.
        /// </summary>
        private readonly Dialogs dialogs;
        /// <summary>
        /// Undo actions, added as each object is made. Dispose reverses the list, so a job is
        /// deleted before its site, and a site row before its database is dropped (NewSite
        /// registers the DROP first and the site delete second).
        /// </summary>
        private readonly System.Collections.Generic.List<Action> cleanup = new System.Collections.Generic.List<Action>();
        /// <summary>
        /// Chooses the answer for the modal form Answer matches. The default Yes suits message
        /// boxes; tests swap in ChooseFile, Later-based fillers or the dialog helpers just before
        /// the click that opens the form.
        /// </summary>
        private Func<Form, DialogResult> onForm = f => DialogResult.Yes;
        /// <summary>
        /// Holds an exception thrown by an action Later runs inside a modal form's loop, which
        /// would otherwise not reach the test. Tests that use Later rethrow it after the click that
        /// opened the form returns.
        /// </summary>
        private Exception failure;
        /// <summary>
        /// Value of BELMEVEL_APPSERVER_DIR before the constructor changes it; Dispose puts it back.
        /// </summary>
        private readonly string appServer = Environment.GetEnvironmentVariable("BELMEVEL_APPSERVER_DIR");

        public AdminViewerTests()
        {
            // Points the program's app-server folder at a fixed temp folder, creating it when
            // missing.
            Environment.SetEnvironmentVariable("BELMEVEL_APPSERVER_DIR", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tview_appserver")).FullName);
            Helper.RunEnvironment = true;
            // The next calls repeat, through reflection on Program, the startup steps that run
            // before FormMain: the log file name, the messages, the current user, the launch file
            // and LoadCCIObject.
            Call(Program, "BuildLogFileName");
            MsgClass.LoadMessages();
            CurrentUser.Initialise();
            string launch = Path.GetTempFileName();  // the program deletes its launch file once read
            // The launch file is copied over a fresh temp file, so ExampleLaunch.xml under stubs
            // stays for later tests.
            File.Copy(Path.Combine(Root(), "stubs", "CCI", "ExampleLaunch.xml"), launch, true);
            Call(Program, "ReadCommandLineFile", launch);
            Call(Program, "LoadCCIObject");
            Helper.ShowAdministrator = Helper.ShowSetup = Helper.ShowViewer = true;
            Helper.AnalyticsRelease = Helper.LatestAnalyticsRelease;  // the splash's outcome with the master database found
            Helper.ShowInitialDBSetup = false;
            Helper.TransYes = Helper.Translate("Yes");  // as the splash's last step
            Helper.TransNo = Helper.Translate("No");
            CurrentUser.ShowTemplates = CurrentUser.ShowBooks = CurrentUser.ShowCubes = true;  // the viewer options an earlier test may have left
            CurrentUser.AutoExecute = CurrentUser.AutoSynchronize = false;
            CurrentUser.SaveViewerOptions();
            // The ADMIN operator is created only when the master database has none, with -1 as the
            // id, as the other Update calls here use for a new row. The viewer tests grant it
            // sites, templates, cubes and books.
            if (Mdb.User.Select("ADMIN").Tables["OperatorDetails"].Rows.Count == 0)
                Mdb.User.Update(-1, "ADMIN", false, false, false, true, true, true, true, true, true, 0, 0, "");
            dialogs = new Dialogs(Answer);
            main = new FormMain(DateTime.Now);
            main.Show();
            // Lets the messages posted while the form was shown run before the test starts.
            Pump();
        }

        /// <summary>
        /// The main form is closed and disposed first, then the undo actions run in reverse order
        /// of registration. Helper.MainForm is cleared so the static reference does not outlive
        /// this test's form.
        /// </summary>
        public void Dispose()
        {
            main.Close();
            main.Dispose();
            dialogs.Dispose();
            cleanup.Reverse();
            cleanup.ForEach(a => a());
            Helper.MainForm = null;
            Environment.SetEnvironmentVariable("BELMEVEL_APPSERVER_DIR", appServer);
        }

        // ---- helpers -------------------------------------------------------------------------------------------

        private static Type Program { get { return typeof(FormMain).Assembly.GetType("BELMEVEL.Analytics.Program"); } }
        /// <summary>
        /// The master-database business object all helpers go through, fetched from
        /// Helper.MasterDbObj on each use.
        /// </summary>
        private static BusinessObjects.MasterDb Mdb { get { return Helper.MasterDbObj(); } }

        /// <summary>
        /// Walks up from the test binaries' folder to the first folder holding a stubs folder;
        /// launch files and shipped scripts are read from there. If no such folder exists, d
        /// becomes null above the file-system root and the loop throws NullReferenceException.
        /// </summary>
        private static string Root()
        {
            DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(d.FullName, "stubs"))) d = d.Parent;
            return d.FullName;
        }

        /// <summary>
        /// Searches the type, then each base type, and returns the first member of that name it
        /// finds. A member declared lower in the hierarchy therefore hides a base one, and among
        /// overloads whichever GetMember lists first is taken. Throws MissingMemberException when
        /// no type in the chain declares the name.
        /// </summary>
        private static MemberInfo Find(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                MemberInfo m = t.GetMember(name, Any).FirstOrDefault();
                if (m != null) return m;
            }
            throw new MissingMemberException(name);
        }

        /// <summary>
        /// A Type as target means a static method, invoked with a null instance; otherwise the
        /// method is looked up on the object's runtime type. TargetInvocationException is unwrapped
        /// and its inner exception rethrown with its own stack trace, so asserts and failure see
        /// the handler's real error. The bare throw after it is never reached.
        /// </summary>
        private static object Call(object target, string method, params object[] args)
        {
            MethodInfo m = (MethodInfo)Find(target as Type ?? target.GetType(), method);
            try { return m.Invoke(target is Type ? null : target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        /// <summary>
        /// Reads fields only. When the name found is a property or method, the cast to FieldInfo
        /// throws InvalidCastException; a wrong T fails in the final cast.
        /// </summary>
        private static T Get<T>(object target, string field)
        {
            return (T)((FieldInfo)Find(target.GetType(), field)).GetValue(target);
        }

        /// <summary>
        /// Ten rounds of DoEvents with 10 ms sleeps, about 100 ms in all. This lets messages posted
        /// by the last action (selection, load, BeginInvoke) be handled before the test reads the
        /// screen.
        /// </summary>
        private static void Pump()
        {
            for (int i = 0; i < 10; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
        }

        /// <summary>
        /// Dialogs calls this with each prompt's text. The last open form that is modal and visible
        /// is the newest dialog; when its type name equals the text, onForm answers it. Every other
        /// prompt gets Yes. Example: with onForm = BookDialog, a FormBook is filled and saved,
        /// while a confirmation message gets Yes.
        /// </summary>
        private DialogResult Answer(string text)
        {
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            return form != null && form.GetType().Name == text ? onForm(form) : DialogResult.Yes;
        }

        // Drives a modal form from its own message loop (so the message boxes it opens get answered), then closes it if still open.
        private DialogResult Later(Form form, Action action)
        {
            // BeginInvoke only posts the action, so it runs once the form's modal loop starts
            // pumping. Any exception goes to failure. A form still without a DialogResult
            // afterwards gets Cancel, which closes a modal form so the click that opened it can
            // return.
            form.BeginInvoke((Action)(() => { try { action(); } catch (Exception e) { failure = e; } finally { if (form.DialogResult == DialogResult.None) form.DialogResult = DialogResult.Cancel; } }));
            return DialogResult.None;
        }

        // Types a path into the program's open/save file dialog and presses its Open/Save button.
        private static DialogResult ChooseFile(Form form, string path)
        {
            // The file dialog is reached through the given form's owner field; its file name box
            // and its Open/Save handler are that dialog's own private members.
            object dialog = Get<object>(form, "owner");
            Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
            Call(dialog, "OnClickOpenSaveButton", null, EventArgs.Empty);
            return DialogResult.OK;
        }

        /// <summary>
        /// Raises a command-bar button as a click would: the screen's own control field is wrapped
        /// in an Execute event and passed straight to the handler with a null sender. Panes with
        /// their own bars name their handler, such as ScriptBars_Execute, ScheduleBars_Execute or
        /// HistoryBars_Execute.
        /// </summary>
        private static void Click(object screen, string button, string handler = "CommandBars_Execute")
        {
            Call(screen, handler, null, new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent(Get<CommandBarControl>(screen, button)));
        }

        /// <summary>
        /// Sets a property-grid item's value and calls the screen's ValueChanged handler for that
        /// item by hand. Wizard pages pass pgDetails_ValueChanged instead.
        /// </summary>
        private static void Edit(object screen, string item, object value, string handler = "pgDetail_ValueChanged")
        {
            PropertyGridItem pgi = Get<PropertyGridItem>(screen, item);
            Call(Get<object>(pgi, "Grid"), "EndEdit", false);  // the value is typed over any open in-place editor
            pgi.Value = value;
            Call(screen, handler, null, new AxXtremePropertyGrid._DPropertyGridEvents_ValueChangedEvent(pgi));
        }

        private static AxReportControl List(object screen, string name = "repList") { return Get<AxReportControl>(screen, name); }

        /// <summary>
        /// Text of one column for each non-group row, in display order. Convert.ToString turns a
        /// null value into an empty string, which is why the expected progress rows can end in a
        /// bare bar.
        /// </summary>
        private static string[] Column(AxReportControl list, int column)
        {
            return list.Rows.Cast<ReportRow>().Where(r => !r.GroupRow).Select(r => Convert.ToString(r.Record[column].Value)).ToArray();
        }

        /// <summary>
        /// Selects exactly the rows whose column text is among values and clears the rest, then
        /// raises the selection handler by hand. Multiple selection is switched on only for two or
        /// more values.
        /// </summary>
        private static void SelectRows(object screen, int column, params string[] values)
        {
            AxReportControl list = List(screen);
            list.MultipleSelection = values.Length > 1;
            foreach (ReportRow r in list.Rows)
                r.Selected = !r.GroupRow && values.Contains(Convert.ToString(r.Record[column].Value));
            Call(screen, "repList_SelectionChanged", null, EventArgs.Empty);
        }

        /// <summary>
        /// Calls FormMain's show method by name and pumps. It then returns the screen FormMain
        /// keeps in the named field.
        /// </summary>
        private T Open<T>(string show, string field)
        {
            Call(main, show);
            Pump();
            return Get<T>(main, field);
        }

        /// <summary>
        /// Runs one statement on the named database and returns the first column of the first row.
        /// Pooling=false closes the physical connection on dispose, so no pooled connection to a
        /// test database remains. A count(*) comes back as a long (PostgreSQL bigint), hence the 1L
        /// and 0L in the asserts.
        /// </summary>
        private static object Scalar(string database, string sql)
        {
            using (NpgsqlConnection cn = new NpgsqlConnection(Admin + database + ";Pooling=false"))
            {
                cn.Open();
                return new NpgsqlCommand(sql, cn).ExecuteScalar();
            }
        }

        /// <summary>
        /// Message text from MsgClass with its parameters filled in, so it can be matched against
        /// dialogs.Shown.
        /// </summary>
        private static string Msg(int n, params string[] p) { return MsgClass.Item(n, p); }

        /// <summary>
        /// The prefix plus the first eight hex digits of a new GUID, so objects left in the shared
        /// master database by earlier runs don't clash. For example, NewName("Job ") gives "Job "
        /// followed by eight characters such as 3f9c01ab.
        /// </summary>
        private static string NewName(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 8); }

        // ---- J. OLAP objects: the Administration menu's task lists it in the Summary list, opens the screen and keeps it there

        [Fact]
        public void J1_OlapObjectsTask_InTheAdministrationMenuAndSummaryList_OpensTheScreen_KeptAcrossSections()
        {
            // The Admin_OlapObjects node is looked up after bar item 2 is chosen. Selecting its
            // parent must fill the main Summary list so that column 2 holds the task's key, and
            // selecting the node itself shows the screen.
            var bar = Get<AxXtremeShortcutBar.AxShortcutBar>(main, "sbMain");
            bar.Selected = bar.FindItem(2);
            Pump();
            TreeNode task = Tree.Nodes.Find("Admin_OlapObjects", true).Single();
            Tree.SelectedNode = task.Parent;
            Pump();
            Assert.Contains("Admin_OlapObjects", Column(List(main), 2));
            Tree.SelectedNode = task;
            Pump();
            Assert.True(Get<FormOlapObjects>(main, "OLAPObjectsControl").Visible);
            // Moving to bar item 1 must hide the OLAP objects screen, and returning to item 2 must
            // show it again without the task being selected anew.
            bar.Selected = bar.FindItem(1);
            Pump();
            Assert.False(Get<FormOlapObjects>(main, "OLAPObjectsControl").Visible);
            bar.Selected = bar.FindItem(2);
            Pump();
            Assert.True(Get<FormOlapObjects>(main, "OLAPObjectsControl").Visible);
        }

        // ---- K. Diagnostics ------------------------------------------------------------------------------------

        private FormDiagnostics Diagnostics() { return Open<FormDiagnostics>("ShowAdminDiagnostics", "DiagnosticsControl"); }

        /// <summary>
        /// Creates a SQL-script diagnostic with a unique name straight in the master database (-1
        /// as id for a new row) for the given target type, so the screen lists it when opened.
        /// </summary>
        private static string NewDiagnostic(string target, string script)
        {
            string name = NewName("Diag ");
            Mdb.Diagnostic.Update(-1, name, "SQLScript", target, "", false, script);
            return name;
        }

        [Fact]
        public void K1_ListsTheDiagnosticScripts()
        {
            string name = NewDiagnostic("Master Database", "SELECT 1");
            Assert.Contains(name, Column(List(Diagnostics()), 1));
        }

        [Fact]
        public void K2_NewScript_IsSaved_AndADuplicateNameIsRefused()
        {
            string other = NewDiagnostic("Master Database", "SELECT 1");
            FormDiagnostics screen = Diagnostics();
            string name = NewName("Diag ");
            // Another diagnostic is selected first, so New must clear the script box rather than
            // keep that diagnostic's script.
            SelectRows(screen, 1, other);
            Click(screen, "btnNew");
            Assert.Equal("", Get<TextBox>(screen, "txtScript").Text);  // not the selected diagnostic's script
            Edit(screen, "pgiDescription", name);
            Edit(screen, "pgiTargetType", "Analytics Database");
            Get<TextBox>(screen, "txtScript").Text = "SELECT 2";
            Click(screen, "btnSave");
            // Msg 344 with the name is expected after the save. The stored row is then read back
            // to check its target, its script and that it is not a standard script.
            Assert.Contains(Msg(344, name), dialogs.Shown);
            DataRow row = Mdb.Diagnostic.Select(name).Tables["DiagnosticDetails"].Rows[0];
            Assert.Equal(new[] { "Analytics Database", "SELECT 2", "False" }, new[] { row["Diagnostic_Target"], row["Diagnostic_Script"], row["Diagnostic_StandardScript"] }.Select(Convert.ToString));

            // A second new diagnostic under the same name, even with another target and script,
            // must be refused with Msg 9 and leave a single stored row.
            Click(screen, "btnNew");
            Edit(screen, "pgiDescription", name);
            Edit(screen, "pgiTargetType", "Master Database");
            Get<TextBox>(screen, "txtScript").Text = "SELECT 3";
            Click(screen, "btnSave");
            Assert.Contains(Msg(9), dialogs.Shown);
            Assert.Single(Mdb.Diagnostic.Select(name).Tables["DiagnosticDetails"].Rows);
        }

        [Fact]
        public void K3_ChangedScript_IsSaved()
        {
            string name = NewDiagnostic("Master Database", "SELECT 1");
            string other = NewDiagnostic("Master Database", "SELECT 1");
            FormDiagnostics screen = Diagnostics();
            SelectRows(screen, 1, name);
            Get<TextBox>(screen, "txtScript").Text = "SELECT 4";
            Click(screen, "btnSave");
            Assert.Contains(Msg(344, name), dialogs.Shown);
            Assert.Equal("SELECT 4", Mdb.Diagnostic.Select(name).Tables["DiagnosticDetails"].Rows[0]["Diagnostic_Script"]);

            // The saved row stays shown, and a script edited alone is offered for saving when the row is left.
            Get<TextBox>(screen, "txtScript").Text = "SELECT 5";
            // Leaving the row with an unsaved script raises Msg 342. Answer's default Yes accepts
            // it, so the database ends up holding SELECT 5.
            SelectRows(screen, 1, other);
            Assert.Contains(Msg(342, name), dialogs.Shown);
            Assert.Equal("SELECT 5", Mdb.Diagnostic.Select(name).Tables["DiagnosticDetails"].Rows[0]["Diagnostic_Script"]);
        }

        [Fact]
        public void K4_ScriptText_LoadedFromFile_ReplacedOrAppended()
        {
            string file = Path.Combine(Path.GetTempPath(), NewName("k4_") + ".sql");
            File.WriteAllText(file, "SELECT 5");
            FormDiagnostics screen = Diagnostics();
            TextBox text = Get<TextBox>(screen, "txtScript");
            text.Text = "old";
            // The open dialog raised by Open is answered by typing the temp file's path. Append
            // uses the same answer, so the file's text is added after a line break: SELECT 5, a
            // new line, SELECT 5.
            onForm = f => ChooseFile(f, file);
            Click(screen, "btnScriptOpen", "ScriptBars_Execute");
            Assert.Equal("SELECT 5", text.Text);
            Click(screen, "btnScriptAppend", "ScriptBars_Execute");
            Assert.Equal("SELECT 5" + Environment.NewLine + "SELECT 5", text.Text);
            File.Delete(file);
        }

        // Runs the selected script through FormExecuteSqlDiagnostic on the ticked databases; returns the progress rows.
        private string[] Execute(FormDiagnostics screen, string description, string database)
        {
            string[] progress = null;
            // The Execute click opens the run form modally. Later ticks the target database
            // (column 1), starts the script and, before the form closes, reads each progress row
            // as text|status from columns 0 and 1. Refresh comes first so a diagnostic made after
            // the screen opened is listed and can be selected.
            onForm = f => Later(f, () =>
            {
                Tick(f, "repExecute", 1, database);
                Click(f, "btnScriptExecute");
                progress = Column(List(f, "repExecute"), 0).Zip(Column(List(f, "repExecute"), 1), (a, b) => a + "|" + b).ToArray();
            });
            Click(screen, "btnRefresh");
            SelectRows(screen, 1, description);
            Click(screen, "btnExecute");
            if (failure != null) throw failure;
            return progress;
        }

        [Fact]
        public void K5_Script_RunsOnTheMasterDatabase_AndOnASiteDatabase()
        {
            string table = NewName("k5_");
            FormDiagnostics screen = Diagnostics();
            // On the master database the table must exist afterwards. The progress must be Msg
            // 356, then Msg 357 for the database on localhost marked Complete, then Msg 359, the
            // outer two with an empty status.
            string[] progress = Execute(screen, NewDiagnostic("Master Database", "CREATE TABLE " + table + " (a int)"), Helper.MasterDatabase);
            Assert.Equal(1L, Scalar(Helper.MasterDatabase, "SELECT count(*) FROM pg_tables WHERE tablename = '" + table + "'"));
            Assert.Equal(new[] { Msg(356) + "|", Msg(357, Helper.MasterDatabase, "localhost") + "|Complete", Msg(359) + "|" }, progress);

            Site site = NewSite();
            // The same script with an Analytics Database target runs on a new site's database when
            // that database is ticked.
            progress = Execute(screen, NewDiagnostic("Analytics Database", "CREATE TABLE " + table + " (a int)"), site.Database);
            Assert.Equal(1L, Scalar(site.Database, "SELECT count(*) FROM pg_tables WHERE tablename = '" + table + "'"));
            Assert.Contains(Msg(357, site.Database, "localhost") + "|Complete", progress);
        }

        [Fact]
        public void K5_FailingScript_MarksTheDatabaseFailed_AndReportsTheError()
        {
            FormDiagnostics screen = Diagnostics();
            // A query on a missing table must mark the master database Failed and show a message
            // holding Msg 358 and PostgreSQL's error, which names no_such_table.
            string[] progress = Execute(screen, NewDiagnostic("Master Database", "SELECT * FROM no_such_table"), Helper.MasterDatabase);
            Assert.Contains(Msg(357, Helper.MasterDatabase, "localhost") + "|Failed", progress);
            Assert.Contains(dialogs.Shown, s => s.Contains(Msg(358)) && s.Contains("no_such_table"));
        }

        [Fact]
        public void K6_SelectedScripts_AreDeleted()
        {
            string one = NewDiagnostic("Master Database", "SELECT 1"), two = NewDiagnostic("Master Database", "SELECT 1"), three = NewDiagnostic("Master Database", "SELECT 1");
            FormDiagnostics screen = Diagnostics();
            // Deleting one row must show Msg 345 with its name; deleting two must show Msg 216 and
            // then Msg 349. Answer's Yes lets each go ahead, so none of the three is left.
            SelectRows(screen, 1, one);
            Click(screen, "btnDelete");
            SelectRows(screen, 1, two, three);
            Click(screen, "btnDelete");
            Assert.Equal(new[] { Msg(345, one), Msg(216), Msg(349) }, dialogs.Shown);
            Assert.DoesNotContain(new[] { one, two, three }, n => Mdb.Diagnostic.Select(n).Tables["DiagnosticDetails"].Rows.Count > 0);
        }

        [Fact]
        public void K7_K8_ExportedScripts_ImportUnderFreeNames()
        {
            // The first script holds a <, which the XML export must escape and the import read
            // back.
            string one = NewDiagnostic("Master Database", "SELECT 1 WHERE 1 < 2"), two = NewDiagnostic("Analytics Database", "SELECT 2");
            string file = Path.Combine(Path.GetTempPath(), NewName("k8_") + ".xml");
            FormDiagnostics screen = Diagnostics();
            SelectRows(screen, 1, one, two);
            onForm = f => ChooseFile(f, file);
            Click(screen, "btnExport");
            Assert.Contains(Msg(354), dialogs.Shown);
            Assert.Equal(2, System.Xml.Linq.XDocument.Load(file).Root.Elements("DiagnosticScript").Count());

            // Only the second diagnostic is changed before the import, to SELECT 22. The import
            // then finds its name taken by different content and adds the exported one as the name
            // plus " (2)" with SELECT 2. The unchanged first one gets no " (2)" copy.
            Mdb.Diagnostic.Update(int.Parse(Mdb.Diagnostic.Select(two).Tables["DiagnosticDetails"].Rows[0]["Diagnostic_Id"].ToString()), two, "SQLScript", "Analytics Database", "", false, "SELECT 22");
            Click(screen, "btnImport");
            Assert.Contains(Msg(206, file), dialogs.Shown);
            Assert.Equal("SELECT 2", Mdb.Diagnostic.Select(two + " (2)").Tables["DiagnosticDetails"].Rows[0]["Diagnostic_Script"]);
            Assert.Empty(Mdb.Diagnostic.Select(one + " (2)").Tables["DiagnosticDetails"].Rows);
            File.Delete(file);
        }

        [Fact]
        public void K7_ImportOfAnotherDocument_IsRefused()
        {
            string file = Path.Combine(Path.GetTempPath(), NewName("k7_") + ".xml");
            // A file whose root is Templates rather than DiagnosticScripts must be refused with
            // Msg 215, naming the expected root first and the found one second.
            File.WriteAllText(file, "<Templates/>");
            onForm = f => ChooseFile(f, file);
            Click(Diagnostics(), "btnImport");
            Assert.Contains(Msg(215, "DiagnosticScripts", "Templates"), dialogs.Shown);
            File.Delete(file);
        }

        // ---- L. SQL Agent jobs and schedules -------------------------------------------------------------------

        private const string Sql = "localhost", Login = "belmevel", Password = "belmevel";

        private FormJobs Jobs() { return Open<FormJobs>("ShowAdminJobs", "JobsControl"); }

        // A job on the site's SQL server (the Agent stand-in) with one TSQL step, through the business layer.
        private string NewJob(Site site, string stepSql, params string[] schedules)
        {
            return NamedJob(NewName("Job "), site, stepSql, schedules);
        }

        private string NamedJob(string job, Site site, string stepSql, params string[] schedules)
        {
            // The delete is registered before the job is made, so a failing assert below still
            // leaves the job to be removed. The asserts expect an empty string back from each
            // ServerUtilityTasks call.
            cleanup.Add(() => ServerUtilityTasks.DeleteJob(Sql, false, Login, Password, site.Database, job));
            Assert.Equal("", ServerUtilityTasks.UpdateJob(Sql, false, Login, Password, site.Database, "", job, true, "by tview", "", ""));
            Assert.Equal("", ServerUtilityTasks.UpdateJobStep(Sql, false, Login, Password, site.Database, job, "Step 1", "TSQL", stepSql, 1, 2, ""));
            foreach (string schedule in schedules)
                Assert.Equal("", ServerUtilityTasks.AttachSchedule(Sql, false, Login, Password, site.Database, job, schedule));
            return job;
        }

        private string NewSchedule(Site site)
        {
            string schedule = NewName("Schedule ");
            // The delete is forced, so a schedule still attached to a job is removed too.
            cleanup.Add(() => ServerUtilityTasks.DeleteSchedule(Sql, false, Login, Password, site.Database, schedule, true));
            // Ten schedule values follow the name and the enabled flag; 99991231 as the end date
            // stands for no end date.
            Assert.Equal("", ServerUtilityTasks.AddSchedule(Sql, false, Login, Password, site.Database, schedule, true, 4, 1, 1, 0, 0, 0, 20240101, 99991231, 10000, 235959));
            return schedule;
        }

        private static DataRow[] ScheduleRows(Site site, string name)
        {
            // DataTable.Select with the name in quotes; names from NewName hold no quote, so the
            // filter stays valid.
            return ServerUtilityTasks.SelectAllSchedules(Sql, false, Login, Password, site.Database).Tables["ScheduleDetails"].Select("schedule_name = '" + name + "'");
        }

        private static string[] Ticked(FormJobs screen)
        {
            // Names (column 2) of the schedule rows whose column-0 box is checked, which L4 and L9
            // then expect to find attached after a save.
            return List(screen, "repSchedule").Records.Cast<ReportRecord>().Where(r => r[0].Checked).Select(r => Convert.ToString(r[2].Value)).ToArray();
        }

        private static DataRow[] History(Site site, string job, int rows)
        {
            // Start returns before the run ends, so this polls every 100 ms, up to 150 times
            // (about 15 s). It waits for at least rows history rows, one of them the job outcome
            // (step_id 0), which is written last; a one-step job needs 2. Otherwise it throws
            // TimeoutException with the job name.
            for (int i = 0; i < 150; i++, System.Threading.Thread.Sleep(100))
            {
                DataRow[] h = ServerUtilityTasks.SelectJobHistory(Sql, false, Login, Password, site.Database, job).Tables["JobHistoryDetails"].Rows.Cast<DataRow>().ToArray();
                if (h.Length >= rows && h.Any(r => r["step_id"].ToString() == "0")) return h;
            }
            throw new TimeoutException(job);
        }

        // Sets the check boxes of a list as the user clicks them (each click raises the list's ItemCheck).
        private static void Tick(object form, string list, int column, params string[] values)
        {
            // Only rows whose box differs from the wanted state are flipped, each followed by the
            // list's ItemCheck handler, so rows already right raise nothing and every row not
            // named ends unticked. Example: with first ticked and values {second}, first is
            // unchecked and second checked, raising two events.
            AxReportControl grid = List(form, list);
            foreach (ReportRow row in grid.Rows)
                if (!row.GroupRow && row.Record[0].Checked != values.Contains(Convert.ToString(row.Record[column].Value)))
                {
                    row.Record[0].Checked = !row.Record[0].Checked;
                    Call(form, list + "_ItemCheck", null, new _DReportControlEvents_ItemCheckEvent(row, row.Record[0]));
                }
        }

        [Fact]
        public void L1_ListsJobsWithTheirSteps_AndTicksTheAttachedSchedules()
        {
            // Two schedules exist but only the first is attached, so it must be the only one
            // ticked while the other is still listed.
            Site site = NewSite();
            string schedule = NewSchedule(site), other = NewSchedule(site);
            string job = NewJob(site, "SELECT 1", schedule);
            FormJobs screen = Jobs();
            ReportRecord row = List(screen).Records.Cast<ReportRecord>().Single(r => Convert.ToString(r[0].Value) == job);
            // Columns 2 to 4 of the job's row hold the server, the enabled flag shown as Yes, and
            // the description. The first child row holds the step name.
            Assert.Equal(new[] { "localhost", "Yes", "by tview" }, new[] { row[2].Value, row[3].Value, row[4].Value });
            Assert.Equal("Step 1", row.Childs[0][0].Value);
            SelectRows(screen, 0, job);
            Assert.Equal(new[] { schedule }, Ticked(screen));
            Assert.Contains(other, Column(List(screen, "repSchedule"), 2));
        }

        [Fact]
        public void L4_EditedJob_AndItsScheduleTicks_AreSaved()
        {
            Site site = NewSite();
            string first = NewSchedule(site), second = NewSchedule(site);
            string job = NewJob(site, "SELECT 1", first), renamed = job + " renamed";
            // The job will be saved under a new name, so a delete is registered under that name
            // too.
            cleanup.Add(() => ServerUtilityTasks.DeleteJob(Sql, false, Login, Password, site.Database, renamed));
            FormJobs screen = Jobs();
            SelectRows(screen, 0, job);
            Edit(screen, "pgiName", renamed);
            Edit(screen, "pgiDescription", "changed");
            Edit(screen, "pgiEnabled", false);
            // Ticking second leaves first unticked, so the saved job's only schedule must be
            // second.
            Tick(screen, "repSchedule", 2, second);
            Click(screen, "btnSave");
            Assert.Contains(Msg(340, renamed), dialogs.Shown);
            DataRow saved = ServerUtilityTasks.SelectJob(Sql, false, Login, Password, site.Database, renamed).Tables["JobDetails"].Rows[0];
            Assert.Equal(new[] { "changed", "0" }, new[] { saved["description"].ToString(), saved["enabled"].ToString() });
            Assert.Equal(new[] { second }, ServerUtilityTasks.SelectJobSchedule(Sql, false, Login, Password, site.Database, renamed).Tables["JobScheduleDetails"].Rows.Cast<DataRow>().Select(r => r["schedule_name"].ToString()));
        }

        [Fact]
        public void L4_JobNameInUse_IsRefused()
        {
            Site site = NewSite();
            string job = NewJob(site, "SELECT 1"), other = NewJob(site, "SELECT 1");
            FormJobs screen = Jobs();
            SelectRows(screen, 0, job);
            // The other job's name in upper case differs only in letter case, yet it must be
            // refused with Msg 9. The job must still be found under its own name.
            Edit(screen, "pgiName", other.ToUpper());
            Click(screen, "btnSave");
            Assert.Contains(Msg(9), dialogs.Shown);
            Assert.Equal(1, ServerUtilityTasks.SelectJob(Sql, false, Login, Password, site.Database, job).Tables["JobDetails"].Rows.Count);
        }

        [Fact]
        public void L5_L11_StartedJob_RunsItsStep_AndTheHistoryPaneShowsTheRun()
        {
            Site site = NewSite();
            string job = NewJob(site, "CREATE TABLE l5 (a int)");
            FormJobs screen = Jobs();
            SelectRows(screen, 0, job);
            // Msg 335 with the job's name must be the only prompt. The run goes on in the
            // background, so the test waits for its step and outcome rows before checking the
            // table.
            Click(screen, "btnStart");
            Assert.Equal(new[] { Msg(335, job) }, dialogs.Shown);
            History(site, job, 2);
            Assert.Equal(1L, Scalar(site.Database, "SELECT count(*) FROM pg_tables WHERE tablename = 'l5'"));
            Click(screen, "btnRefresh");
            // Counting each history record plus its child rows must give the run's two history
            // rows.
            Assert.Equal(2, List(screen, "repHistory").Records.Cast<ReportRecord>().Sum(r => 1 + r.Childs.Count));
        }

        [Fact]
        public void L5_StartFromAStep_RunsFromThatStep()
        {
            Site site = NewSite();
            string job = NewJob(site, "CREATE TABLE l5a (a int)");
            // A second step is added. SelectStep picks child index 1, Step 2, so Start must report
            // Msg 336 with that step. Only l5b is then created (count 1), and l5a stays absent
            // (count 0).
            ServerUtilityTasks.UpdateJobStep(Sql, false, Login, Password, site.Database, job, "Step 2", "TSQL", "CREATE TABLE l5b (a int)", 1, 2, "");
            FormJobs screen = Jobs();
            SelectRows(screen, 0, job);
            SelectStep(screen, job, 1);
            Click(screen, "btnStart");
            Assert.Equal(new[] { Msg(336, job, "Step 2") }, dialogs.Shown);
            History(site, job, 2);
            Assert.Equal(new object[] { 0L, 1L }, new[] { "l5a", "l5b" }.Select(t => Scalar(site.Database, "SELECT count(*) FROM pg_tables WHERE tablename = '" + t + "'")));
        }

        // The user expands the job's row and clicks one of its step rows.
        private static void SelectStep(FormJobs screen, string job, int step)
        {
            // Populate after Expanded rebuilds the visible rows so the step's child row exists to
            // be selected. The row is matched by its record, and the selection handler is then
            // raised by hand.
            ReportRecord row = List(screen).Records.Cast<ReportRecord>().Single(r => Convert.ToString(r[0].Value) == job);
            row.Expanded = true;
            List(screen).Populate();
            List(screen).Rows.Cast<ReportRow>().Single(r => r.Record == row.Childs[step]).Selected = true;
            Call(screen, "repList_SelectionChanged", null, EventArgs.Empty);
        }

        // Refresh with a step row selected clears the details; a click on the job's row (the first) shows it again.
        [Fact]
        public void L3_AfterRefreshOnAStep_AClickOnTheFirstJobShowsIt()
        {
            Site site = NewSite();
            // The "0 " prefix puts this job first in the list, which the check on index 0 needs.
            // After Refresh with a step selected, pgiName must be empty; selecting the job's row
            // again must fill it.
            string job = NamedJob("0 " + NewName("Job "), site, "SELECT 1");
            FormJobs screen = Jobs();
            AxReportControl list = List(screen);
            SelectStep(screen, job, 0);
            Click(screen, "btnRefresh");
            Assert.Equal("", Get<PropertyGridItem>(screen, "pgiName").Value);
            SelectRows(screen, 0, job);
            Assert.Equal(0, list.SelectedRows[0].Index);
            Assert.Equal(job, Get<PropertyGridItem>(screen, "pgiName").Value);
        }

        [Fact]
        public void L6_RunningJob_IsStopped()
        {
            Site site = NewSite();
            // pg_sleep(30) keeps the step's command running. Half a second after Start, Stop
            // cancels it, and the outcome row must carry run_status 3, the stopped state.
            string job = NewJob(site, "SELECT pg_sleep(30)");
            FormJobs screen = Jobs();
            SelectRows(screen, 0, job);
            Click(screen, "btnStart");
            System.Threading.Thread.Sleep(500);
            Click(screen, "btnStop");
            Assert.Equal(new[] { Msg(335, job), Msg(337, job) }, dialogs.Shown);
            DataRow[] history = History(site, job, 2);
            Assert.Equal("3", history.Single(r => r["step_id"].ToString() == "0")["run_status"].ToString());
        }

        // Fills the schedule dialog the Schedules pane opens (the frequency picked by its text) and presses Create.
        private Func<Form, DialogResult> ScheduleDialog(string name, string frequency = "Daily")
        {
            // FindStringExact returns -1 for a frequency not in the list, which clears the
            // selection. btnCreate_Click then saves as the dialog's button would.
            return f => Later(f, () =>
            {
                Get<TextBox>(f, "txtScheduleName").Text = name;
                ComboBox frequencies = Get<ComboBox>(f, "cmbFrequencyType");
                frequencies.SelectedIndex = frequencies.FindStringExact(frequency);
                Call(f, "btnCreate_Click", null, EventArgs.Empty);
            });
        }

        [Fact]
        public void L8_L9_ScheduleAddedFromThePane_IsListedAndSelected_ThenRenamed()
        {
            Site site = NewSite();
            string job = NewJob(site, "SELECT 1"), name = NewName("Schedule "), renamed = name + " renamed";
            // Deletes are registered under both names, since the schedule is renamed midway.
            cleanup.Add(() => ServerUtilityTasks.DeleteSchedule(Sql, false, Login, Password, site.Database, name, true));
            cleanup.Add(() => ServerUtilityTasks.DeleteSchedule(Sql, false, Login, Password, site.Database, renamed, true));
            FormJobs screen = Jobs();
            SelectRows(screen, 0, job);
            // Weekly is picked by its text; the stored row must then have freq_type 8.
            onForm = ScheduleDialog(name, "Weekly");
            Click(screen, "btnNewSchedule", "ScheduleBars_Execute");
            Assert.Equal(name, List(screen, "repSchedule").SelectedRows[0].Record[2].Value);  // selected, to be ticked and saved
            Assert.Empty(Ticked(screen));
            DataRow added = ScheduleRows(site, name)[0];
            Assert.Equal("8", added["freq_type"].ToString());

            onForm = ScheduleDialog(renamed);
            // Maintain reopens the selected schedule, still the added one. Saving it under the new
            // name must replace the old name in the list.
            Click(screen, "btnMaintainSchedule", "ScheduleBars_Execute");
            Assert.Contains(renamed, Column(List(screen, "repSchedule"), 2));
            Assert.DoesNotContain(name, Column(List(screen, "repSchedule"), 2));
            Assert.Equal("99991231", ScheduleRows(site, renamed)[0]["active_end_date"].ToString());  // reopened and kept without an end date
        }

        [Fact]
        public void L9_AttachedScheduleRenamed_StaysTicked_AndTheJobSavesWithAnotherTicked_AndAnUntickedOneDetached()
        {
            Site site = NewSite();
            // The job starts with attached and unticked attached. Ticking attached and other
            // unticks unticked. Renaming attached while it is ticked must keep it ticked under its
            // new name. The save then attaches other, keeps renamed and detaches unticked.
            string attached = NewSchedule(site), other = NewSchedule(site), unticked = NewSchedule(site), renamed = attached + " renamed";
            cleanup.Add(() => ServerUtilityTasks.DeleteSchedule(Sql, false, Login, Password, site.Database, renamed, true));
            string job = NewJob(site, "SELECT 1", attached, unticked);
            FormJobs screen = Jobs();
            SelectRows(screen, 0, job);
            Tick(screen, "repSchedule", 2, attached, other);
            List(screen, "repSchedule").Rows.Cast<ReportRow>().Single(r => Convert.ToString(r.Record[2].Value) == attached).Selected = true;
            onForm = ScheduleDialog(renamed);
            Click(screen, "btnMaintainSchedule", "ScheduleBars_Execute");
            if (failure != null) throw failure;
            Assert.Equal(new[] { other, renamed }.OrderBy(n => n), Ticked(screen).OrderBy(n => n));
            Click(screen, "btnSave");
            // FormSchedule is the schedule dialog's own entry in Shown, followed by the save
            // message Msg 340.
            Assert.Equal(new[] { "FormSchedule", Msg(340, job) }, dialogs.Shown);
            Assert.Equal(new[] { other, renamed }.OrderBy(n => n), ServerUtilityTasks.SelectJobSchedule(Sql, false, Login, Password, site.Database, job)
                .Tables["JobScheduleDetails"].Rows.Cast<DataRow>().Select(r => r["schedule_name"].ToString()).OrderBy(n => n));
        }

        // A schedule every 30 minutes and one on the last Friday of the month, maintained and updated unchanged.
        [Fact]
        public void L9_MaintainedSchedule_KeepsItsUnitIntervalAndMonthlyDay()
        {
            Site site = NewSite();
            string job = NewJob(site, "SELECT 1"), minutes = NewName("Schedule "), friday = NewName("Schedule ");
            foreach (string name in new[] { minutes, friday })
                cleanup.Add(() => ServerUtilityTasks.DeleteSchedule(Sql, false, Login, Password, site.Database, name, true));
            // In Agent's codes, freq_type 4 with subday type 4 and interval 30 is the
            // every-30-minutes schedule. freq_type 32 with interval 6 and relative interval 16 is
            // the last Friday of the month.
            Assert.Equal("", ServerUtilityTasks.AddSchedule(Sql, false, Login, Password, site.Database, minutes, true, 4, 1, 4, 30, 0, 0, 20240101, 99991231, 10000, 235959));
            Assert.Equal("", ServerUtilityTasks.AddSchedule(Sql, false, Login, Password, site.Database, friday, true, 32, 6, 1, 0, 16, 1, 20240101, 99991231, 10000, 235959));
            FormJobs screen = Jobs();
            SelectRows(screen, 0, job);
            foreach (string name in new[] { minutes, friday })
            {
                // Every column of the stored row is kept as text before the dialog is opened and
                // saved unchanged. Any value the dialog does not load back would show as a
                // difference.
                string[] before = ScheduleRows(site, name)[0].ItemArray.Select(Convert.ToString).ToArray();
                List(screen, "repSchedule").Rows.Cast<ReportRow>().Single(r => Convert.ToString(r.Record[2].Value) == name).Selected = true;
                onForm = f => Later(f, () => Call(f, "btnCreate_Click", null, EventArgs.Empty));
                Click(screen, "btnMaintainSchedule", "ScheduleBars_Execute");
                if (failure != null) throw failure;
                Assert.Equal(before, ScheduleRows(site, name)[0].ItemArray.Select(Convert.ToString));
            }
            Assert.Equal(new[] { "FormSchedule", "FormSchedule" }, dialogs.Shown);  // and no error
        }

        [Fact]
        public void L8_DuplicateScheduleName_IsNotAdded()
        {
            Site site = NewSite();
            string schedule = NewSchedule(site), job = NewJob(site, "SELECT 1");
            FormJobs screen = Jobs();
            SelectRows(screen, 0, job);
            onForm = ScheduleDialog(schedule);
            // Creating a schedule under a name already in use must leave one row with that name
            // and tick nothing.
            Click(screen, "btnNewSchedule", "ScheduleBars_Execute");
            Assert.Single(ScheduleRows(site, schedule));
            Assert.Empty(Ticked(screen));
        }

        [Fact]
        public void L10_ScheduleAttachedToAJob_IsDeletedWhenForced()
        {
            Site site = NewSite();
            string schedule = NewSchedule(site), job = NewJob(site, "SELECT 1", schedule);
            FormJobs screen = Jobs();
            SelectRows(screen, 0, job);
            AxReportControl list = List(screen, "repSchedule");
            list.Rows.Cast<ReportRow>().Single(r => Convert.ToString(r.Record[2].Value) == schedule).Selected = true;
            // The schedule is attached to the job, so deleting it shows Msg 291 and then Msg 293.
            // Both get Yes, and the schedule must be gone from both the pane and the store.
            Click(screen, "btnDeleteSchedule", "ScheduleBars_Execute");
            Assert.Equal(new[] { Msg(291, schedule), Msg(293, schedule) }, dialogs.Shown);
            Assert.DoesNotContain(schedule, Column(list, 2));
            Assert.Empty(ScheduleRows(site, schedule));
        }

        [Fact]
        public void L12_JobHistory_IsCleared()
        {
            Site site = NewSite();
            string job = NewJob(site, "SELECT 1");
            // The job is run through the business layer rather than the screen, and waited for
            // before the screen opens, so the history pane has rows once the job is selected.
            ServerUtilityTasks.StartJob(Sql, false, Login, Password, site.Database, job, "");
            History(site, job, 2);
            FormJobs screen = Jobs();
            SelectRows(screen, 0, job);
            Assert.NotEmpty(List(screen, "repHistory").Records.Cast<ReportRecord>());
            // Msg 326 and then Msg 325 must be shown; afterwards both the pane and the stored
            // history must be empty.
            Click(screen, "btnDeleteHistory", "HistoryBars_Execute");
            Assert.Equal(new[] { Msg(326, job), Msg(325, job) }, dialogs.Shown);
            Assert.Empty(List(screen, "repHistory").Records.Cast<ReportRecord>());
            Assert.Empty(ServerUtilityTasks.SelectJobHistory(Sql, false, Login, Password, site.Database, job).Tables["JobHistoryDetails"].Rows);
        }

        // A detail tab shows its panel when the user selects it, again after the screen is closed and opened,
        // and a right-click on the screen's pane caption opens its View Panes popup.
        [Fact]
        public void L1_DetailTabs_ShowTheirPanels_AlsoAfterReopening_AndTheCaptionOpensThePanePopup()
        {
            FormJobs screen = Jobs();
            var panes = Get<AxXtremeDockingPane.AxDockingPane>(screen, "DockingPaneManager");
            // Activates a detail pane as the user would. Pane 12 must show pnlHistory and, after
            // reopening, pane 11 must show pnlSchedule.
            Call(panes, "UserActivate", panes.FindPane(12));
            Pump();
            Assert.True(Get<Panel>(screen, "pnlHistory").Visible);
            var mainPanes = Get<AxXtremeDockingPane.AxDockingPane>(main, "DockingPaneManager");
            // The main form's pane holding the Jobs screen has PANE_JOBS as its id when the user
            // keeps panes separate, and 3 otherwise. Closing it and reopening through Jobs() must
            // keep the history panel shown.
            XtremeDockingPane.Pane pane = mainPanes.FindPane(CurrentUser.SeperatePanes ? Get<int>(main, "PANE_JOBS") : 3);
            Call(mainPanes, "UserClose", pane);
            screen = Jobs();
            Assert.True(Get<Panel>(screen, "pnlHistory").Visible);
            Call(panes, "UserActivate", panes.FindPane(11));
            Pump();
            Assert.True(Get<Panel>(screen, "pnlSchedule").Visible);
            // A right mouse-up on the caption panel of the pane's group must open the screen's
            // View Panes popup. The popup is hidden again so it does not stay open for the next
            // test.
            Call(Get<Panel>(Get<object>(pane, "Group"), "caption"), "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
            ToolStrip popup = Get<ToolStrip>(Get<object>(screen, "PanePopup"), "Strip");
            Assert.True(popup.Visible);
            popup.Hide();
        }

        // A site whose analytics database holds company <code> (linked to the site in the master database).
        private Site WizardSite(out string code)
        {
            Site site = NewSite();
            // The shipped create script is split on its --SANBreak markers, empty parts dropped,
            // and each part is run separately through RunSqlScript.
            foreach (string part in File.ReadAllText(Path.Combine(Root(), "001_BELMEVELAnalytics", "Scripts", "SAN_Create_Analytics.sql")).Split(new[] { "--SANBreak" }, StringSplitOptions.RemoveEmptyEntries))
                Assert.Equal("", ServerUtilityTasks.RunSqlScript(Sql, false, Login, Password, site.Database, part, true));
            // The company code is the first six characters of NewName("C"): a C and five hex
            // digits, such as C3f9c0.
            code = NewName("C").Substring(0, 6);
            Scalar(site.Database, "INSERT INTO dim_company (company_code, company_name) VALUES ('" + code + "', 'Company')");
            // The same company is registered in the master database, with its password encrypted,
            // and linked to the site so the wizard lists it. The packages the wizard makes for the
            // site are deleted in cleanup.
            int company = (int)Mdb.Company.Update(-1, code, "Company", "localhost", false, "belmevel", GlobalHelper.EncryptString("belmevel"), site.Database, true, false, "7.0.001").Tables["CompanyDetails"].Rows[0]["Company_Id"];
            Mdb.Site.Company.Update(site.Id, new[] { company });
            cleanup.Add(() => ServerUtilityTasks.DeletePackage(site.Description, "", "", true, ""));
            return site;
        }

        // New in Job Maintenance, then the wizard's pages as the user fills them; returns the final page's progress rows.
        private string[] JobWizard(FormJobs screen, Site site, string code, string job, string buildType, string item, string schedule, params string[] steps)
        {
            cleanup.Add(() => ServerUtilityTasks.DeleteJob(Sql, false, Login, Password, site.Database, job));
            string[] progress = null;
            // Only FormJobWizard is driven; other prompts get Yes. The pages in turn take the
            // site, job name, build type and extra step options, then the company by code, the
            // item to build and the schedule, then Finish. A null schedule ticks nothing, since no
            // row's text converts to null. The final list is read as text|status before the form
            // closes.
            onForm = f => !(f is FormJobWizard) ? DialogResult.Yes : Later(f, () =>
            {
                Call(f, "btnNext_Click", null, EventArgs.Empty);
                Edit(f, "pgiAnalyticsSite", site.Description, "pgDetails_ValueChanged");
                Edit(f, "pgiName", job, "pgDetails_ValueChanged");
                Edit(f, "pgiObjectType", buildType, "pgDetails_ValueChanged");
                foreach (string step in steps) Edit(f, step, true, "pgDetails_ValueChanged");
                Call(f, "btnNext_Click", null, EventArgs.Empty);
                Tick(f, "repCompanies", 2, code);
                Call(f, "btnNext_Click", null, EventArgs.Empty);
                Tick(f, "repObjects", 2, item);
                Call(f, "btnNext_Click", null, EventArgs.Empty);
                Tick(f, "repSchedule", 2, schedule);
                Call(f, "btnNext_Click", null, EventArgs.Empty);
                Call(f, "btnFinish_Click", null, EventArgs.Empty);
                progress = Get<ListView>(f, "lvFinal").Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[1].Text).ToArray();
            });
            Click(screen, "btnNew");
            if (failure != null) throw failure;
            return progress;
        }

        private static DataRow[] Steps(Site site, string job)
        {
            return ServerUtilityTasks.SelectAllJobStep(Sql, false, Login, Password, site.Database, job).Tables["JobStepDetails"].Rows.Cast<DataRow>().ToArray();
        }

        [Fact]
        public void L2_JobWizard_CreatesTheEtlJob_ItsPackagesAndSchedule()
        {
            string code;
            Site site = WizardSite(out code);
            string schedule = NewSchedule(site), job = NewName("Job ");
            FormJobs screen = Jobs();
            string[] progress = JobWizard(screen, site, code, job, "Analysis Objects", "Fact_Sales", schedule);
            // The progress must be Msg 305, then Msg 306 for localhost and Msg 310 for the job,
            // both Complete, then Msg 322, the outer two with an empty status.
            Assert.Equal(new[] { Msg(305) + "|", Msg(306, "localhost") + "|Complete", Msg(310, job, "localhost") + "|Complete", Msg(322) + "|" }, progress);
            DataRow step = Steps(site, job).Single();
            // The wizard must make one SSIS step named after the package and the company's code
            // and name. It must also store the package under the site's and company's folder.
            Assert.Equal("Execute SSIS package 'Fact_Sales' for Company '" + code + " - Company'", step["step_name"]);
            Assert.Equal("SSIS", step["subsystem"]);
            Assert.Equal(schedule, ServerUtilityTasks.SelectJobSchedule(Sql, false, Login, Password, site.Database, job).Tables["JobScheduleDetails"].Rows[0]["schedule_name"]);
            Assert.True(IntegrationServices.PackageStore.Exists("\\BELMEVEL Analytics\\" + site.Description + "\\Company " + code + " - Company\\Fact_Sales"));
            // After the wizard closes, the new job must be the one shown in the screen, so Start
            // runs it; its outcome row must have run_status 1.
            Assert.Equal(job, Get<PropertyGridItem>(screen, "pgiName").Value);
            Click(screen, "btnStart");
            Assert.Equal("1", History(site, job, 2).Single(r => r["step_id"].ToString() == "0")["run_status"].ToString());
        }

        [Fact]
        public void L2_SiteNotOnTheCurrentRelease_IsRefused()
        {
            Site site = NewSite();
            // The site's version in the master database is set to something other than the current
            // release. The wizard must then stay on page 1, with Msg 417 as the site item's
            // tooltip.
            Scalar(Helper.MasterDatabase, "UPDATE sysaf_SiteMaster SET \"Site_Version\" = '6.1.005' WHERE \"Site_Id\" = " + site.Id);
            int page = -1;
            string error = null;
            onForm = f => !(f is FormJobWizard) ? DialogResult.Yes : Later(f, () =>
            {
                Call(f, "btnNext_Click", null, EventArgs.Empty);
                Edit(f, "pgiAnalyticsSite", site.Description, "pgDetails_ValueChanged");
                Edit(f, "pgiName", "Job", "pgDetails_ValueChanged");
                Call(f, "btnNext_Click", null, EventArgs.Empty);
                page = Get<int>(f, "CurrentPage");
                error = Get<PropertyGridItem>(f, "pgiAnalyticsSite").Tooltip;
            });
            Click(Jobs(), "btnNew");
            Assert.Equal(1, page);
            Assert.Equal(Msg(417, site.Description, Helper.AnalyticsRelease), error);
        }

        [Fact]
        public void L3_JobWizard_CreatesTheCubeJob_WithProcedureDimensionAndCubeSteps()
        {
            string code;
            Site site = WizardSite(out code);
            string olap = OlapDatabase(site), job = NewName("Job ");
            // A Cubes build with the dimension and cube steps ticked and no schedule. It must
            // yield an SSIS load, the stored procedure as a TSQL step, one processing step per
            // dimension, and the cube last.
            string[] progress = JobWizard(Jobs(), site, code, job, "Cubes", "Sales", null, "pgiDimensionSteps", "pgiCubeSteps");
            Assert.Equal(Msg(322) + "|", progress.Last());
            DataRow[] steps = Steps(site, job);
            Assert.Equal(new[] { "SSIS", "TSQL", "ANALYSISCOMMAND", "ANALYSISCOMMAND", "ANALYSISCOMMAND", "ANALYSISCOMMAND" }, steps.Select(r => r["subsystem"].ToString()));
            Assert.Equal(new[] { "Execute stored procedure 'Load_Fact_Sales'", "Processing dimension Company", "Processing dimension Customer", "Processing dimension Date", "Processing cube Sales" },
                steps.Skip(1).Select(r => r["step_name"].ToString()));
            // The cube step's XMLA command must name the site's OLAP database.
            Assert.Contains("<DatabaseID>" + olap + "</DatabaseID>", steps.Last()["command"].ToString());
            Assert.Equal("1", steps.Last()["on_success_action"].ToString());  // the last step ends the job
            // Starting at steps[2], the first dimension step, runs four steps; with the outcome
            // row that gives the five history rows waited for. The outcome must be 1.
            ServerUtilityTasks.StartJob(Sql, false, Login, Password, site.Database, job, steps[2]["step_name"].ToString());
            Assert.Equal("1", History(site, job, 5).Single(r => r["step_id"].ToString() == "0")["run_status"].ToString());
        }

        // ---- M. Viewer -----------------------------------------------------------------------------------------

        // The site's OLAP database on the Analysis Services stand-in, made from the script the site wizard runs.
        private string OlapDatabase(Site site)
        {
            // The OLAP database is named olap_ plus the site database, the name the viewer tree
            // shows. It is built from the shipped XMLA script and removed in cleanup with an XMLA
            // Delete.
            string olap = "olap_" + site.Database;
            string script = File.ReadAllText(Path.Combine(Root(), "001_BELMEVELAnalytics", "Scripts", "SAN_Entire_Analytics.xmla"));
            Assert.Equal("", ServerUtilityTasks.CreateOlap(Sql, site.Database, false, Login, Password, "localhost", olap, script));
            cleanup.Add(() => ServerUtilityTasks.RunOlapScript("localhost", olap, "<Delete><Object><DatabaseID>" + olap + "</DatabaseID></Object></Delete>"));
            return olap;
        }

        /// <summary>
        /// Read anew on each use from the ADMIN operator row.
        /// </summary>
        private static int AdminId { get { return int.Parse(Mdb.User.Select("ADMIN").Tables["OperatorDetails"].Rows[0]["User_Id"].ToString()); } }

        /// <summary>
        /// One grant row for each row of the items' first table, all for ADMIN on the given site
        /// and all enabled. The columns are added without a type, so they are string columns.
        /// </summary>
        private static DataTable Grant(string table, int siteId, string idColumn, DataSet items)
        {
            DataTable t = new DataTable(table);
            foreach (string c in new[] { "User_Id", "Site_Id", "Item_Id", "Enabled" }) t.Columns.Add(c);
            foreach (DataRow r in items.Tables[0].Rows) t.Rows.Add(AdminId, siteId, r[idColumn], true);
            return t;
        }

        // A site the operator belongs to, with its OLAP database (cube Sales) and the standard template and cubes granted.
        private Site ViewerSite()
        {
            Site site = NewSite();
            OlapDatabase(site);
            // ADMIN joins the site and is granted every template and cube in the master database,
            // which covers the Sales Analysis template and the Sales cube the viewer tests open.
            Mdb.Site.User.Update(site.Id, new[] { AdminId });
            Mdb.User.Template.Update(Grant("UserTemplates", site.Id, "Template_Id", Mdb.Template.SelectAll()));
            Mdb.User.Cube.Update(Grant("UserCubes", site.Id, "Cube_Id", Mdb.Cube.SelectAll()));
            return site;
        }

        /// <summary>
        /// A bare command-bar button with only its Id set, through reflection on the Id property,
        /// so a handler can be given a command by number.
        /// </summary>
        private static CommandBarControl Control(int id)
        {
            CommandBarControl c = new CommandBarButton();
            typeof(CommandBarControl).GetProperty("Id").SetValue(c, id);
            return c;
        }

        /// <summary>
        /// Sends the command with that id to FormMain's handler, or to the viewer bar's when named.
        /// Checked carries a toggle's new state; the call then pumps.
        /// </summary>
        private void Main(int id, string handler = "CommandBars_Execute", bool isChecked = false)
        {
            CommandBarControl c = Control(id);
            c.Checked = isChecked;
            Call(main, handler, null, new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent(c));
            Pump();
        }

        /// <summary>
        /// FormMain's navigation tree, fetched anew on each use.
        /// </summary>
        private TreeView Tree { get { return (TreeView)Call(main, "GetTreeviewControl"); } }

        // Viewer panel, then the site picked in the Available Sites box.
        private TreeView EnterViewer(Site site)
        {
            var bar = Get<AxXtremeShortcutBar.AxShortcutBar>(main, "sbMain");
            // Bar item 3 is the Viewer. The site is picked by its description in the combo box,
            // then the combo's Execute event is raised.
            bar.Selected = bar.FindItem(3);
            CommandBarComboBox sites = Get<CommandBarComboBox>(main, "btnViewerSite");
            sites.ListIndex = sites.FindItem(site.Description);
            Call(main, "CommandBars_Execute", null, new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent(sites));
            Pump();
            return Tree;
        }

        /// <summary>
        /// Follows the path text by text from the root nodes, taking the first match at each level.
        /// The first level with no match gives null.
        /// </summary>
        private static TreeNode Node(TreeView tree, params string[] path)
        {
            TreeNodeCollection nodes = tree.Nodes;
            TreeNode node = null;
            foreach (string text in path)
            {
                node = nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == text);
                if (node == null) return null;
                nodes = node.Nodes;
            }
            return node;
        }

        /// <summary>
        /// Selecting the node opens it; the viewer screen is then read from FormMain.
        /// </summary>
        private FormViewer Show(TreeView tree, params string[] path)
        {
            tree.SelectedNode = Node(tree, path);
            Pump();
            return Get<FormViewer>(main, "ViewerControl");
        }

        private static string Mdx(FormViewer viewer) { return Get<TextBox>(viewer, "txtMDX").Text; }
        private static AxOWC11.AxPivotTable Pivot(FormViewer viewer) { return Get<AxOWC11.AxPivotTable>(viewer, "PivotTable"); }
        private static AxOWC11.AxChartSpace Chart(FormViewer viewer) { return Get<AxOWC11.AxChartSpace>(viewer, "ChartSpace"); }

        /// <summary>
        /// The tree must show the template's two measures, the Sales cube under the site's OLAP
        /// database, and Books. Picking the site must also store it as ADMIN's current site.
        /// </summary>
        [Fact]
        public void M1_PickedSite_ShowsItsTemplatesBooksAndCubes()
        {
            Site site = ViewerSite();
            TreeView tree = EnterViewer(site);
            Assert.Equal(new[] { "Sales Value", "Margin" }.OrderBy(x => x), Node(tree, "Analytic Templates", "Sales Analysis").Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(x => x));
            Assert.NotNull(Node(tree, "OLAP Cubes", "olap_" + site.Database, "Sales"));
            Assert.NotNull(Node(tree, "Books"));
            Assert.Equal(site.Id.ToString(), Mdb.User.Select("ADMIN").Tables["OperatorDetails"].Rows[0]["User_CurrentSite"].ToString());
        }

        [Fact]
        public void M1_LockedSite_IsRefused()
        {
            Site site = ViewerSite();
            DataRow r = Mdb.Site.Select(site.Id).Tables["SiteDetails"].Rows[0];
            // The site row is saved again with the lock flag set and Month end as the reason, its
            // other values kept. Entering the site must then show Msg 367 with the reason and load
            // no templates.
            Mdb.Site.Update(site.Id, (int)r["Server_Id"], site.Description, true, "Month end", "localhost", false, "belmevel", r["Site_SQLPassword"].ToString(), "C", site.Database, "", "", "localhost", 11, "olap_" + site.Database, "localhost", Helper.LatestAnalyticsRelease);
            TreeView tree = EnterViewer(site);
            Assert.Contains(dialogs.Shown, m => m.StartsWith(Msg(367, site.Description)) && m.Contains("Month end"));
            Assert.Null(Node(tree, "Analytic Templates", "Sales Analysis"));
        }

        [Fact]
        public void M2_TemplatesBranch_IsHidden_ButNotTheLastBranch()
        {
            TreeView tree = EnterViewer(ViewerSite());
            // Commands 302 and 304, sent as checked, must leave Books as the only branch. Command
            // 303 must then be refused with Msg 361, and Books stays.
            Main(302, isChecked: true);
            Main(304, isChecked: true);
            Assert.Equal(new[] { "Books" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Main(303, isChecked: true);
            Assert.Equal(new[] { Msg(361) }, dialogs.Shown);
            Assert.NotNull(Node(tree, "Books"));
        }

        [Fact]
        public void M3_Reload_ShowsABookGrantedMeanwhile()
        {
            Site site = ViewerSite();
            TreeView tree = EnterViewer(site);
            // A book is made and granted after the viewer was entered. Command 220 on the Books
            // branch reloads it, so the new book must appear.
            int book = int.Parse(Mdb.Book.Update(site.Id, -1, "Book M3", "Administrator", "ADMIN", false, "").Tables["BookDetails"].Rows[0]["Book_Id"].ToString());
            Mdb.User.Book.Update(Grant("UserBooks", site.Id, "Book_Id", Mdb.Book.Select(site.Id, book)));
            tree.SelectedNode = Node(tree, "Books");
            Main(220, "ViewerBar_Execute");
            Assert.NotNull(Node(tree, "Books", "Book M3"));
        }

        [Fact]
        public void M4_M7_M8_TemplateMeasure_OpensItsMdx_RunsItAndChartsIt()
        {
            Site site = ViewerSite();
            FormViewer viewer = Show(EnterViewer(site), "Analytic Templates", "Sales Analysis", "Margin");
            var panes = Get<AxXtremeDockingPane.AxDockingPane>(viewer, "DockingPaneManager");
            Call(panes, "UserActivate", panes.FindPane(3));  // the MDX tab
            Pump();
            Assert.True(Get<TextBox>(viewer, "txtMDX").Visible);
            Assert.StartsWith("WITH MEMBER ", Mdx(viewer));  // the global variables, then the measure without its own WITH
            Assert.Contains(" MEMBER [Measures].[CurrentYear] as '[Date].[Year].LastChild' ", Mdx(viewer));
            Assert.EndsWith("'  MEMBER [Measures].[Margin] AS [Measures].[Value] - [Measures].[Cost]", Mdx(viewer));
            // A SELECT is appended to the generated WITH text so it runs as a query. Command 400
            // runs it into the pivot table, which must connect to the site's OLAP database, hold
            // the text as its command and have Margin as its data field. Command 401 charts from
            // that same pivot table.
            Get<TextBox>(viewer, "txtMDX").Text += " SELECT {[Measures].[Margin]} ON COLUMNS, {[Customer].[Customer].Members} ON ROWS FROM [Sales]";
            Main(400);
            AxOWC11.AxPivotTable pivot = Pivot(viewer);
            Assert.Contains("Initial Catalog=olap_" + site.Database + ";", pivot.ConnectionString);
            Assert.Equal(Mdx(viewer), pivot.CommandText);
            Assert.Contains("<DataAxis><Field Name=\"Margin\" />", pivot.XMLData);
            Main(401);
            Assert.Same(pivot, Chart(viewer).DataSource);
            Assert.Contains("<Series Name=\"Margin\"", Chart(viewer).XMLData);
        }

        [Fact]
        public void M5_Cube_OpensAStarterQuery()
        {
            Site site = ViewerSite();
            FormViewer viewer = Show(EnterViewer(site), "OLAP Cubes", "olap_" + site.Database, "Sales");
            // A cube's starter query has empty row and column sets on that cube.
            Assert.EndsWith(" Select NON EMPTY {} ON ROWS, NON EMPTY {} ON COLUMNS from [Sales]", Mdx(viewer));
        }

        // Fills FormBook as the user does and presses Save.
        private Func<Form, DialogResult> BookDialog(string description, string password, Action<FormBook> more = null)
        {
            // Drives only FormBook. The same password goes into both boxes unless it is null,
            // which leaves them as loaded; more can change the form before Save.
            return f => !(f is FormBook) ? DialogResult.Yes : Later(f, () =>
            {
                Get<TextBox>(f, "txtDescription").Text = description;
                if (password != null) Get<TextBox>(f, "txtPassword").Text = Get<TextBox>(f, "txtRepeatPassword").Text = password;
                if (more != null) more((FormBook)f);
                Call(f, "btnSave_Click", null, EventArgs.Empty);
            });
        }

        private Func<Form, DialogResult> PasswordDialog(string password)
        {
            // Drives only FormBookPassword: types the password and presses OK.
            return f => !(f is FormBookPassword) ? DialogResult.Yes : Later(f, () =>
            {
                Get<TextBox>(f, "txtBookPassword").Text = password;
                Call(f, "btnOK_Click", null, EventArgs.Empty);
            });
        }

        /// <summary>
        /// The site's book with that description, or null when there is none; SingleOrDefault
        /// throws if two match.
        /// </summary>
        private static DataRow Book(Site site, string description)
        {
            return Mdb.Book.SelectAll(site.Id).Tables["BookDetails"].Select("Book_Description = '" + description + "'").SingleOrDefault();
        }

        [Fact]
        public void M9_NewBook_IsSavedWithPasswordDefaultCategoryAndSharing()
        {
            // Command 200 opens FormBook for a new book. It must be stored with the password
            // encrypted, ADMIN as author, shared with ADMIN and enabled, and given one category.
            Site site = ViewerSite();
            TreeView tree = EnterViewer(site);
            onForm = BookDialog("Book M9", "pw");
            Main(200);
            DataRow book = Book(site, "Book M9");
            Assert.Equal("pw", GlobalHelper.DecryptString(book["Book_Password"].ToString()));
            Assert.Equal("ADMIN", book["Book_AuthorCode"]);
            Assert.NotNull(Node(tree, "Books", "Book M9"));
            Assert.Equal("True", Mdb.User.Book.SelectByUser(AdminId).Tables["UserBookDetails"].Select("Book_Id = " + book["Book_Id"])[0]["Enabled"].ToString());
            Assert.Single(Mdb.Book.Category.SelectAll((int)book["Book_Id"]).Tables["BookCategoryDetails"].Rows);
        }

        [Fact]
        public void M9_BookNameInUse_OrPasswordsDiffering_AreRefused()
        {
            Site site = ViewerSite();
            EnterViewer(site);
            Mdb.Book.Update(site.Id, -1, "Book M9b", "Administrator", "ADMIN", false, "");
            // The first attempt reuses an existing name and the second types differing passwords.
            // Each must show FormBook and then Msg 9, and the site must keep only the existing
            // book.
            onForm = BookDialog("Book M9b", "");
            Main(200);
            onForm = BookDialog("Book M9c", "pw", f => Get<TextBox>(f, "txtRepeatPassword").Text = "other");
            Main(200);
            Assert.Equal(new[] { "FormBook", Msg(9), "FormBook", Msg(9) }, dialogs.Shown);
            Assert.Single(Mdb.Book.SelectAll(site.Id).Tables["BookDetails"].Rows);
        }

        // A site with a password-protected book shared with the operator: category "Category" and view "View" holding a layout.
        private TreeView SiteWithBook(out Site site, string layout)
        {
            site = ViewerSite();
            // The book is protected with pw stored encrypted, granted to ADMIN, and given one
            // category and one view holding the layout. The viewer is then entered on the site.
            int book = int.Parse(Mdb.Book.Update(site.Id, -1, "Book", "Administrator", "ADMIN", true, GlobalHelper.EncryptString("pw")).Tables["BookDetails"].Rows[0]["Book_Id"].ToString());
            Mdb.User.Book.Update(Grant("UserBooks", site.Id, "Book_Id", Mdb.Book.Select(site.Id, book)));
            int category = (int)Mdb.Book.Category.Update(-1, book, "Category").Tables["BookCategoryDetails"].Rows[0]["Category_Id"];
            Mdb.Book.Category.View.Update(-1, category, "View", layout);
            return EnterViewer(site);
        }

        // Types a label over the node the program put in edit mode and presses Enter.
        private static void Type(TreeView tree, string label)
        {
            // edit_text_box is the tree's in-place edit box. Its text is set, then EndEdit(false)
            // commits the label.
            Get<TextBox>(tree, "edit_text_box").Text = label;
            tree.SelectedNode.EndEdit(false);
            Pump();
        }

        [Fact]
        public void M6_M12_ViewSavedFromTheGrid_ReopensTheSame()
        {
            Site site;
            TreeView tree = SiteWithBook(out site, "");
            FormViewer viewer = Show(tree, "OLAP Cubes", "olap_" + site.Database, "Sales");
            // A query is run and charted and both XML layouts are kept. With the password given,
            // command 223 on the category adds a view, named by typing. Its source must be the
            // pivot XML followed by the chart XML.
            Get<TextBox>(viewer, "txtMDX").Text = "SELECT {[Measures].[Value]} ON COLUMNS, {[Date].[Year].Members} ON ROWS FROM [Sales]";
            Main(400);
            Main(401);
            string pivot = Pivot(viewer).XMLData, chart = Chart(viewer).XMLData;
            onForm = PasswordDialog("pw");
            Node(tree, "Books", "Book").Expand();
            tree.SelectedNode = Node(tree, "Books", "Book", "Category");
            Main(223, "ViewerBar_Execute");
            Type(tree, "View M12");
            Assert.Equal(pivot + chart, Mdb.Book.Category.View.SelectAll(CategoryId(site)).Tables["BookCategoryViewDetails"].Select("View_Description = 'View M12'")[0]["View_Source"]);

            // Reopening the cube runs its starter query, so the pivot layout changes. After Books
            // is reloaded, the saved view must bring back both original layouts.
            Show(tree, "OLAP Cubes", "olap_" + site.Database, "Sales");
            Main(400);
            Assert.NotEqual(pivot, Pivot(viewer).XMLData);
            tree.SelectedNode = Node(tree, "Books");
            Main(220, "ViewerBar_Execute");
            Show(tree, "Books", "Book", "Category", "View M12");
            Main(400);
            Assert.Equal(new[] { pivot, chart }, new[] { Pivot(viewer).XMLData, Chart(viewer).XMLData });
            Assert.All(dialogs.Shown, m => Assert.Equal("FormBookPassword", m));  // asked again after the reload, no error
        }

        // The category of the site's one book.
        private static int CategoryId(Site site)
        {
            return (int)Mdb.Book.Category.SelectAll((int)Mdb.Book.SelectAll(site.Id).Tables["BookDetails"].Rows[0]["Book_Id"]).Tables["BookCategoryDetails"].Rows[0]["Category_Id"];
        }

        [Fact]
        public void M6_WrongBookPassword_KeepsTheBookClosed()
        {
            Site site;
            TreeView tree = SiteWithBook(out site, "");
            // PW differs from pw only in case and must be refused: the book stays collapsed, and
            // Msg 388 follows the password form.
            onForm = PasswordDialog("PW");
            Node(tree, "Books", "Book").Expand();
            Assert.False(Node(tree, "Books", "Book").IsExpanded);
            Assert.Equal(new[] { "FormBookPassword", Msg(388) }, dialogs.Shown);
        }

        /// <summary>
        /// A saved view source: pivot XML with Date on rows and Value as data, followed by a pie
        /// chart of Value. The export and rename tests look for these fields.
        /// </summary>
        private const string Layout = "<PivotTable DataMember=\"Sales\"><ColumnAxis /><RowAxis><Field Name=\"Date\" /></RowAxis><DataAxis><Field Name=\"Value\" /></DataAxis></PivotTable>" +
            "<ChartSpace><Chart Type=\"Pie\" PlotArea=\"chLineSolid\"><Series Name=\"Value\" Border=\"chLineSolid\" /></Chart></ChartSpace>";

        private static DataRow View(Site site)
        {
            return Mdb.Book.Category.View.SelectAll(CategoryId(site)).Tables["BookCategoryViewDetails"].Rows.Cast<DataRow>().Single();
        }

        [Fact]
        public void M10_BookProperties_AndSharing_AreChanged()
        {
            Site site;
            TreeView tree = SiteWithBook(out site, "");
            // The VIEWER operator is found, or created when missing, then made a member of the
            // site so FormBook can list it for sharing.
            int viewer = int.Parse(((Mdb.User.Select("VIEWER").Tables["OperatorDetails"].Rows.Cast<DataRow>().FirstOrDefault() ??
                Mdb.User.Update(-1, "VIEWER", false, false, false, true, true, false, false, false, true, 0, 0, "").Tables["OperatorDetails"].Rows[0])["User_Id"]).ToString());
            Mdb.Site.User.Update(site.Id, new[] { viewer });
            tree.SelectedNode = Node(tree, "Books", "Book");
            Func<Form, DialogResult> password = PasswordDialog("pw"), book = BookDialog("Book M10", null, b => Get<ListView>(b, "lvUsers").Items.Cast<ListViewItem>().ToList().ForEach(i => i.Checked = true));
            // The password form comes first, as the book is protected, then FormBook, where the
            // book is renamed and every listed user ticked. No password is typed there, so the
            // stored one must stay pw.
            onForm = f => f is FormBook ? book(f) : password(f);
            Main(218, "ViewerBar_Execute");
            Assert.Null(Book(site, "Book"));
            Assert.Equal("pw", GlobalHelper.DecryptString(Book(site, "Book M10")["Book_Password"].ToString()));
            Assert.Equal("True", Mdb.User.Book.SelectByUser(viewer).Tables["UserBookDetails"].Select("Site_Id = " + site.Id)[0]["Enabled"].ToString());
            Assert.NotNull(Node(tree, "Books", "Book M10"));
        }

        [Fact]
        public void M11_M14_CategoryAdded_ThenNamedByTheUser()
        {
            Site site;
            TreeView tree = SiteWithBook(out site, "");
            onForm = PasswordDialog("pw");
            tree.SelectedNode = Node(tree, "Books", "Book");
            // Command 222 on the book adds a category and puts it into label editing. Typing names
            // it, so the book must hold the new category beside the existing one.
            Main(222, "ViewerBar_Execute");
            Type(tree, "Cat M11");
            int book = (int)Book(site, "Book")["Book_Id"];
            Assert.Equal(new[] { "Cat M11", "Category" }, Mdb.Book.Category.SelectAll(book).Tables["BookCategoryDetails"].Rows.Cast<DataRow>().Select(r => r["Category_Description"].ToString()).OrderBy(x => x));
            Assert.NotNull(Node(tree, "Books", "Book", "Cat M11"));
        }

        [Fact]
        public void M13_OpenView_IsUpdatedWithTheCurrentLayout()
        {
            Site site;
            TreeView tree = SiteWithBook(out site, Layout);
            onForm = PasswordDialog("pw");
            FormViewer viewer = Show(tree, "Books", "Book", "Category", "View");
            Main(400);
            // The open view's pivot command is changed. btnUpdateView must show Msg 393 and store
            // the current pivot and chart XML, now holding Cost.
            Pivot(viewer).CommandText = "SELECT {[Measures].[Cost]} ON COLUMNS FROM [Sales]";
            Click(viewer, "btnUpdateView");
            Assert.Contains(Msg(393, "View"), dialogs.Shown);
            Assert.Equal(Pivot(viewer).XMLData + Chart(viewer).XMLData, View(site)["View_Source"]);
            Assert.Contains("<Field Name=\"Cost\" />", View(site)["View_Source"].ToString());
        }

        [Fact]
        public void M14_BookAndView_AreRenamed()
        {
            Site site;
            TreeView tree = SiteWithBook(out site, Layout);
            onForm = PasswordDialog("pw");
            tree.SelectedNode = Node(tree, "Books", "Book");
            // Command 221 puts the selected node into label editing. Renaming the book must keep
            // its password, and the renamed view must still open with the Date layout.
            Main(221, "ViewerBar_Execute");
            Type(tree, "Book M14");
            Assert.Equal("pw", GlobalHelper.DecryptString(Book(site, "Book M14")["Book_Password"].ToString()));
            tree.SelectedNode = Node(tree, "Books", "Book M14", "Category", "View");
            Main(221, "ViewerBar_Execute");
            Type(tree, "View M14");
            Assert.Equal("View M14", View(site)["View_Description"]);
            FormViewer viewer = Show(tree, "Books", "Book M14", "Category", "View M14");
            Main(400);
            Assert.Contains("<Field Name=\"Date\" />", Pivot(viewer).XMLData);
        }

        [Fact]
        public void M15_ViewCategoryAndBook_AreDeleted()
        {
            Site site;
            TreeView tree = SiteWithBook(out site, Layout);
            onForm = PasswordDialog("pw");
            int book = (int)Book(site, "Book")["Book_Id"], category = CategoryId(site);
            tree.SelectedNode = Node(tree, "Books", "Book", "Category", "View");
            // Command 219 deletes the selected node: the view, then the category, then the book.
            // After the one password prompt, each deletion shows a pair of messages, as the last
            // assert lists.
            Main(219, "ViewerBar_Execute");
            Assert.Empty(Mdb.Book.Category.View.SelectAll(category).Tables["BookCategoryViewDetails"].Rows);
            tree.SelectedNode = Node(tree, "Books", "Book", "Category");
            Main(219, "ViewerBar_Execute");
            Assert.Empty(Mdb.Book.Category.SelectAll(book).Tables["BookCategoryDetails"].Rows);
            tree.SelectedNode = Node(tree, "Books", "Book");
            Main(219, "ViewerBar_Execute");
            Assert.Null(Book(site, "Book"));
            Assert.Empty(Node(tree, "Books").Nodes);
            Assert.Equal(new[] { "FormBookPassword", Msg(375, "View", "Category"), Msg(376, "View", "Category"), Msg(373, "Category", "Book"), Msg(374, "Category", "Book"), Msg(370, "Book"), Msg(372, "Book") }, dialogs.Shown);
        }

        private static string Exported(string extension)
        {
            // The fixed path the exports write to under the temp folder. Any file from an earlier
            // run is deleted first, so the checks read this run's file.
            string file = Path.Combine(Path.GetTempPath(), "BELMEVELAnalytics", "BELMEVEL Analytics Export" + extension);
            File.Delete(file);
            return file;
        }

        [Fact]
        public void M16_ViewExportedToWord_FromTheTreePopup()
        {
            Site site;
            TreeView tree = SiteWithBook(out site, Layout);
            onForm = PasswordDialog("pw");
            Show(tree, "Books", "Book", "Category", "View");
            Main(400);
            string file = Exported(".docx");
            // Command 213 exports the open view to Word; the document's text must name the grid,
            // the chart's series and its type.
            Main(213, "ViewerBar_Execute");
            using (var doc = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Open(file, false))
            {
                string text = doc.MainDocumentPart.Document.Body.InnerText;
                Assert.Contains("Grid", text);
                Assert.Contains("Name: Value", text);
                Assert.Contains("Type: Pie", text);
            }
        }

        [Fact]
        public void M17_ViewExportedToPowerPoint_FromTheFileMenu()
        {
            Site site;
            SiteWithBook(out site, Layout);
            var bar = Get<AxXtremeShortcutBar.AxShortcutBar>(main, "sbMain");
            bar.Selected = bar.FindItem(2);  // Export stays enabled on a second visit to the Viewer
            TreeView tree = EnterViewer(site);
            onForm = PasswordDialog("pw");
            Show(tree, "Books", "Book", "Category", "View");
            Main(400);
            Call(Get<object>(main, "CommandBars"), "RecalcLayout");  // the command bars' update
            Assert.True(Get<CommandBarControl>(main, "btnPopupExportPowerPoint").Enabled);
            string file = Exported(".pptx");
            // Command 214 exports to PowerPoint: one slide must start with Grid and hold the
            // series name, and one must start with Chart and hold the chart type.
            Main(214);
            using (var doc = DocumentFormat.OpenXml.Packaging.PresentationDocument.Open(file, false))
            {
                string[] slides = doc.PresentationPart.SlideParts.Select(p => p.Slide.InnerText).ToArray();
                Assert.Contains(slides, t => t.StartsWith("Grid") && t.Contains("Name: Value"));
                Assert.Contains(slides, t => t.StartsWith("Chart") && t.Contains("Type: Pie"));
            }
        }

        [Fact]
        public void M19_ClosedChartPane_IsRememberedAndShownAgain()
        {
            Site site = ViewerSite();
            FormViewer viewer = Show(EnterViewer(site), "OLAP Cubes", "olap_" + site.Database, "Sales");
            // The chart pane (pane 1) is closed and the viewer section left. A new FormViewer must
            // start with pane 1 closed and pane 2 open, and command 201 must reopen pane 1.
            Get<AxXtremeDockingPane.AxDockingPane>(viewer, "DockingPaneManager").FindPane(1).Close();
            var bar = Get<AxXtremeShortcutBar.AxShortcutBar>(main, "sbMain");
            bar.Selected = bar.FindItem(2);
            using (FormViewer reopened = new FormViewer())
            {
                var panes = Get<AxXtremeDockingPane.AxDockingPane>(reopened, "DockingPaneManager");
                Assert.True(panes.FindPane(1).Closed);
                Assert.False(panes.FindPane(2).Closed);
                Call(reopened, "CommandBars_Execute", null, new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent(Control(201)));
                Assert.False(panes.FindPane(1).Closed);
            }
        }

        // ---- sites ---------------------------------------------------------------------------------------------

        private sealed class Site { public int Id; public string Description, Database; }

        // A site on localhost whose SQL database exists and holds the shipped analytics schema (the quick way, through MDB).
        private Site NewSite()
        {
            Site s = new Site { Description = NewName("Site "), Database = NewName("tview_site_") };
            // The DROP is registered before the database is made, and the site delete after the
            // site is saved. Cleanup runs in reverse, so the site row goes before its database is
            // dropped; WITH (FORCE) ends any session still on it.
            cleanup.Add(() => Scalar("postgres", "DROP DATABASE IF EXISTS " + s.Database + " WITH (FORCE)"));
            Scalar("postgres", "CREATE DATABASE " + s.Database);
            // Saves the localhost server entry (0 as id) and takes the Server_Id it returns for
            // the site.
            string serverId = Mdb.Server.Update(0, false, "localhost", 0, "", "", false, "").Tables["ServerDetails"].Rows[0]["Server_Id"].ToString();
            Mdb.Site.Update(-1, int.Parse(serverId), s.Description, false, "", "localhost", false, "belmevel", GlobalHelper.EncryptString("belmevel"), "C", s.Database, "", "", "localhost", 11, "olap_" + s.Database, "localhost", Helper.LatestAnalyticsRelease);
            // The new site's id is read back by its unique description.
            s.Id = int.Parse(Mdb.Site.Select(s.Description).Tables["SiteDetails"].Rows[0]["Site_Id"].ToString());
            cleanup.Add(() => Mdb.Site.Delete(s.Id));
            return s;
        }
    }
}
