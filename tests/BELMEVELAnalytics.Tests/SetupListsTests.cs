/*
 * Each test opens one setup list screen inside a host form and drives it by invoking the screen's
 * private event handlers through reflection, as toolbar clicks, grid edits and row selections
 * would. It then checks the dialog texts Dialogs recorded and the rows left in the master
 * database. The constructor points the app-server folder and the program's temp path at a fresh
 * folder, reads the launch file and installs the answer hook. Test data is written straight
 * through the master database object and carries a per-instance tag, because that database is
 * shared across tests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using AxXtremeReportControl;
using BELMEVEL.Analytics.Classes;
using XtremeCommandBars;
using XtremePropertyGrid;
using XtremeReportControl;
using Xunit;

namespace BELMEVEL.Analytics.Tests
{
    /// <summary>Setup list screens (companies, operators, analysis objects, templates, OLAP objects) driven through their
    /// own handlers on the shared master database; the host stand-in answers the company list and app-server files.</summary>
    [Collection("MasterDb")]
    public class SetupListsTests : IDisposable
    {
        /// <summary>
        /// DeclaredOnly is added in Find, so each class in the chain is searched on its own and
        /// private members of base classes are reached.
        /// </summary>
        private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// A folder unique to this instance serves as the app-server store, the program's temp path
        /// and the place for import and export files; Dispose deletes it with its contents.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "setuplists_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Eight hex characters appended to names written to the shared database, so rows from this
        /// test cannot collide with rows from other tests or earlier runs.
        /// </summary>
        private readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Every opened screen is docked into this form, which replaces whatever screen it held
        /// before.
        /// </summary>
        private readonly Form host = new Form { Size = new Size(900, 700) };
        private readonly Dialogs dialogs;
        /// <summary>
        /// Dialogs is given a lambda that reads this field on each call, so a test can reassign it
        /// mid-test and later dialogs get the new answer.
        /// </summary>
        private Func<string, DialogResult> answer = t => DialogResult.Yes;
        /// <summary>
        /// The screen last opened; Get, Call, Cmd, Set and Pick act on it unless told otherwise.
        /// </summary>
        private ControlTemplate screen;

        public SetupListsTests()
        {
            Helper.RunEnvironment = true;
            MsgClass.LoadMessages();
            CurrentUser.Initialise();
            Directory.CreateDirectory(dir);
            // The host reads this variable each time it resolves its store, so app-server files
            // are written to and looked up in this test's folder first.
            Environment.SetEnvironmentVariable("BELMEVEL_APPSERVER_DIR", dir);
            // Walks up from the output folder to the first ancestor that holds a stubs folder,
            // where the launch file is kept.
            DirectoryInfo root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(root.FullName, "stubs"))) root = root.Parent;
            File.Copy(Path.Combine(root.FullName, "stubs", "CCI", "ExampleLaunch.xml"), Path.Combine(dir, "launch.xml"));
            // Program.ReadCommandLineFile is private and static, so it is found and invoked
            // through reflection, with the copied launch file as the program would read it at
            // start-up.
            typeof(Helper).Assembly.GetType("BELMEVEL.Analytics.Program").GetMethod("ReadCommandLineFile", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { Path.Combine(dir, "launch.xml") });
            // From here on, every host call made by the screens (company list, app-server queries,
            // updates and posts) is answered by this object.
            Helper.CCIObject = new sysproreportingservices.sysproreportingservicesClass();
            Helper.TempPathName = dir;
            Helper.TransYes = Helper.Translate("Yes");   // as the splash does
            Helper.TransNo = Helper.Translate("No");
            // The host's create-table list (app-server file CT): the tables an analysis object may be named after.
            File.WriteAllText(Path.Combine(dir, "CT.xml"), "<CreateTable>" + string.Concat(new[] { "Fact_Sales", "Fact_Debtors", "Fact_New" + tag, "Fact_Old" + tag }.Select(t => "<Table><TableName>" + t + "</TableName></Table>")) + "</CreateTable>");
            // Created last so that no dialog can be answered before the rest of the state is in
            // place. The CT.xml written above lies in the store folder, which the host searches
            // before Scripts, so it overrides the shipped create-table list.
            dialogs = new Dialogs(t => answer(t));
        }

        /// <summary>
        /// Stops the answering timer before the form it may act on is disposed, then removes the
        /// folder recursively.
        /// </summary>
        public void Dispose() { dialogs.Dispose(); host.Dispose(); Directory.Delete(dir, true); }

        /// <summary>
        /// Dialog texts in the order they were answered; most tests assert on the whole list, so
        /// any extra dialog fails them.
        /// </summary>
        private List<string> Shown { get { return dialogs.Shown; } }

        // ---- E. Companies ----

        [Fact]
        public void E1_Companies_ListsHostCompaniesWithAvailabilityAndAnalyticsName()
        {
            // Writes or updates a master row for company B only, so B shows the given name while A
            // shows only what comes from the host list.
            Company("B", "Bee " + tag, true);
            Open<FormCompanies>(ControlType.Companies);
            // Single throws unless exactly one record carries each code, which also proves the
            // list holds no duplicate company rows.
            ReportRecord a = Records().Single(r => Text(r, 0) == "A"), b = Records().Single(r => Text(r, 0) == "B");
            Assert.Equal(new[] { "true", MsgClass.Item(128) }, new[] { Text(a, 7), Text(a, 8) });
            Assert.Equal(new[] { "Bee " + tag, "Yes", "7.0 Update 1" }, new[] { Text(b, 10), Text(b, 6), Text(b, 5) });
        }

        [Fact]
        public void E2_Company_NamedEnabledAndSaved()
        {
            Open<FormCompanies>(ControlType.Companies);
            Pick(r => Text(r, 0) == "A");
            Set("pgiAnalyticsName", "Alpha " + tag);
            Set("pgiEnabled", true);
            // Command 101 is the save command on every screen in this class.
            Cmd(101);
            Assert.Equal(new[] { MsgClass.Item(93, "Alpha " + tag) }, Shown);
            DataRow row = Rows(Mdb.Company.Select("A")).Single();
            // Version and SQL login are not set by the test, so these values show what the save
            // fills in besides the edited name and enabled flag.
            Assert.Equal(new object[] { "Alpha " + tag, true, "7.0.001", "belmevel" }, new[] { row["Company_LocalDescription"], row["Company_Enabled"], row["Company_Version"], row["Company_SQLLoginId"] });
        }

        [Fact]
        public void E2_Company_DuplicateAnalyticsName_IsRefused()
        {
            // B takes the name first, so saving A with it must fail with message 9 and leave A's
            // description unchanged.
            Company("B", "Taken " + tag, false);
            Open<FormCompanies>(ControlType.Companies);
            Pick(r => Text(r, 0) == "A");
            Set("pgiAnalyticsName", "Taken " + tag);
            Cmd(101);
            Assert.Equal(new[] { MsgClass.Item(9) }, Shown);
            Assert.DoesNotContain(Rows(Mdb.Company.Select("A")), r => (string)r["Company_LocalDescription"] == "Taken " + tag);
        }

        [Fact]
        public void E3_Company_TestSqlConnection_ReportsSuccessThenFailure()
        {
            Open<FormCompanies>(ControlType.Companies);
            Pick(r => Text(r, 0) == "A");
            // The second in-place button on property grid item 14; it is passed in the event the
            // handler receives, as a click on that button would pass it.
            PropertyGridInplaceButton test = ((AxXtremePropertyGrid.AxPropertyGrid)Get("pgDetail")).FindItem(14).InplaceButtons[1];
            Call("pgDetail_InplaceButtonDown", null, new AxXtremePropertyGrid._DPropertyGridEvents_InplaceButtonDownEvent(test));
            // The first test runs with the password loaded for A and succeeds; changing it makes
            // the second run fail.
            Set("pgiPassword", "wrong");
            Call("pgDetail_InplaceButtonDown", null, new AxXtremePropertyGrid._DPropertyGridEvents_InplaceButtonDownEvent(test));
            Assert.Equal(MsgClass.Item(10), Shown[0]);
            // StartsWith because the failure message has text appended after message 11.
            Assert.StartsWith(MsgClass.Item(11), Shown[1]);
        }

        // ---- F. Operators (host operator list stubs/CCI/LO.xml: ADMIN, VIEWER) ----

        [Fact]
        public void F1_Operators_ListsHostOperatorsWithTheirAnalyticsFlags()
        {
            // Writes VIEWER as locked with reason "Locked", which the list shows in column 16 next
            // to its master user id in column 0.
            int user = Viewer(locked: true);
            Open<FormOperators>(ControlType.Operators);
            ReportRecord admin = Records().Single(r => Text(r, 1) == "ADMIN"), viewer = Records().Single(r => Text(r, 1) == "VIEWER");
            Assert.Equal(new[] { "Yes", "Yes" }, new[] { Text(admin, 3), Text(admin, 4) });
            Assert.Equal(new[] { user.ToString(), "No", "Yes", "Yes", "Locked" }, new[] { Text(viewer, 0), Text(viewer, 3), Text(viewer, 4), Text(viewer, 6), Text(viewer, 16) });
        }

        [Fact]
        public void F2_Operator_LockPermissionsAndDefaultSite_Saved()
        {
            // The operator needs a site before a default site can be picked by name; the save
            // turns "Site <tag>" into this site's id.
            int site = Site(Viewer());
            SaveViewer(() =>
            {
                Set("pgiLocked", true);
                Set("pgiLockedReason", "Audit " + tag);
                Set("pgiViewBooks", true);
                Set("pgiCreateBooks", true);
                Set("pgiDefaultSite", "Site " + tag);
            });
            DataRow row = Rows(Mdb.User.Select("VIEWER")).Single();
            // View Cubes was not ticked in the edit, so it is expected false and shows that fields
            // left alone are saved as they were.
            Assert.Equal(new object[] { true, "Audit " + tag, true, true, false, site }, new[] { row["User_Locked"], row["User_LockedReason"], row["User_AllowViewBooks"], row["User_AllowCreateBooks"], row["User_AllowViewCubes"], row["User_DefaultSite"] });
        }

        [Fact]
        public void F3_Operator_TemplatesGrantedWithSelectAll()
        {
            int user = Viewer(), site = Site(user);
            // Ticking View Templates, then command 1 on the template bar, grants every template on
            // the operator's site.
            SaveViewer(() => { Set("pgiViewTemplates", true); Cmd(1, "TemplateBars_Execute"); });
            Assert.Equal(new object[] { true }, Granted(Mdb.User.Template.SelectByUser(user), site));
        }

        [Fact]
        public void F4_Operator_BookGrantedByTickingIt()
        {
            int user = Viewer(), site = Site(user);
            Mdb.Book.Update(site, -1, "Book " + tag, "Author", "ADMIN", false, "");
            SaveViewer(() =>
            {
                Set("pgiViewBooks", true);
                // Column 4 holds the book name and item 0 is the tick box. Checked is set before
                // the handler is called, because the handler is handed the item in that state.
                ReportRecordItem tick = Records("repBooks").Single(r => Text(r, 4) == "Book " + tag)[0];
                tick.Checked = true;
                Call("reportItem_ItemCheck", null, new AxXtremeReportControl._DReportControlEvents_ItemCheckEvent(null, tick));
            });
            Assert.Equal(new object[] { true }, Granted(Mdb.User.Book.SelectByUser(user), site));
        }

        [Fact]
        public void F5_Operator_CubesGrantedThenRevokedWithViewCubes()
        {
            int user = Viewer(), site = Site(user);
            SaveViewer(() => { Set("pgiViewCubes", true); Cmd(1, "CubeBars_Execute"); });
            Assert.Equal(new object[] { true }, Granted(Mdb.User.Cube.SelectByUser(user), site));
            // A second save with View Cubes cleared turns every cube grant on that site off, which
            // Granted shows as the single value false.
            SaveViewer(() => Set("pgiViewCubes", false));
            Assert.Equal(new object[] { false }, Granted(Mdb.User.Cube.SelectByUser(user), site));
        }

        [Fact]
        public void F6_Operator_FilterToggled_SaveOffWithNoSelection()
        {
            Viewer();
            Open<FormOperators>(ControlType.Operators);
            Pick(r => Text(r, 1) == "VIEWER");
            // Command 110 toggles the filter; afterwards nothing is selected, so Save must be
            // disabled.
            Cmd(110);
            Assert.False(((CommandBarControl)Get("btnSave")).Enabled);
        }

        /// <summary>
        /// Opens the operators screen, selects VIEWER, applies the edit and saves, asserting that
        /// the last dialog is message 188 for "Report Viewer".
        /// </summary>
        private void SaveViewer(Action edit)
        {
            Open<FormOperators>(ControlType.Operators);
            Pick(r => Text(r, 1) == "VIEWER");
            edit();
            Cmd(101);
            Assert.Equal(MsgClass.Item(188, "Report Viewer"), Shown.Last());
        }

        /// <summary>
        /// Distinct Enabled values of one site's rows: true,true gives {true}; true,false gives
        /// {true,false}; no rows gives an empty array, so asserting {true} also proves at least one
        /// row exists.
        /// </summary>
        private static object[] Granted(DataSet ds, int site) { return Rows(ds).Where(r => (int)r["Site_Id"] == site).Select(r => r["Enabled"]).Distinct().ToArray(); }

        // ---- H. Analysis objects ----

        [Fact]
        public void H1_AnalysisObjects_ListsUsedOnes_ShowAllAddsUnused()
        {
            // Created without a cube link, so the object is unused and hidden until command 112
            // (show all) lists it as Custom.
            AnalysisObject("Fact_Old" + tag, "Unused");
            Open<FormAnalysisObjects>(ControlType.AnalysisObjects);
            Assert.Contains(Records(), r => Text(r, 1) == "Fact_Debtors" && Text(r, 4) == "Standard");
            Assert.DoesNotContain(Records(), r => Text(r, 1) == "Fact_Old" + tag);
            Cmd(112);
            Assert.Equal("Custom", Text(Records().Single(r => Text(r, 1) == "Fact_Old" + tag), 4));
        }

        [Fact]
        public void H2_AnalysisObject_CreatedWithCubeAndDimension()
        {
            Open<FormAnalysisObjects>(ControlType.AnalysisObjects);
            Cmd(100);
            Set("pgiName", "Fact_New" + tag);
            Set("pgiDescription", "New object");
            Set("pgiPackageName", "Pkg" + tag);
            // Ticks are set straight on the cube and dimension records without calling a handler;
            // the save reads them from the lists.
            Records("repCubes").Single(r => Text(r, 2) == "Sales")[0].Checked = true;
            Records("repDimensions").Single(r => Text(r, 2) == "Customer")[0].Checked = true;
            Cmd(101);
            Assert.Equal(new[] { MsgClass.Item(229, "Fact_New" + tag) }, Shown);
            DataRow row = Rows(Mdb.AnalysisObject.Select("Fact_New" + tag, false)).Single();
            Assert.Equal(new object[] { "New object", "Pkg" + tag, (short)0 }, new[] { row["AnalysisObject_Description"], row["AnalysisObject_PackageName"], row["AnalysisObject_Standard"] });
            // Links puts cubes first and sorts dimensions, so the expected order is cube Sales,
            // then dimension Customer.
            Assert.Equal(new[] { "Sales", "Customer" }, Links((int)row["AnalysisObject_Id"]));
        }

        [Fact]
        public void H2_AnalysisObject_NameOfStageTableUnknownTableOrTakenName_RefusesTheSave()
        {
            Open<FormAnalysisObjects>(ControlType.AnalysisObjects);
            Cmd(100);
            Set("pgiDescription", "Bad " + tag);
            Set("pgiPackageName", "Bad");
            // A stage-table name, a name missing from CT.xml, and the name of an existing standard
            // object; each save is refused with message 9.
            foreach (string name in new[] { "Stage_X", "Fact_Unknown", "Fact_Sales" })
            {
                Set("pgiName", name);
                Cmd(101);
            }
            Assert.Equal(new[] { MsgClass.Item(9), MsgClass.Item(9), MsgClass.Item(9) }, Shown);
            Assert.DoesNotContain(Rows(Mdb.AnalysisObject.SelectAll()), r => (string)r["AnalysisObject_Description"] == "Bad " + tag);
        }

        [Fact]
        public void H3_AnalysisObject_StandardOneChanged_IsSavedAsCustomCopy()
        {
            // With CT.xml gone, the host's Query falls through from the store folder to the
            // Scripts folder beside the running program.
            File.Delete(Path.Combine(dir, "CT.xml"));  // the create-table list the product ships
            Open<FormAnalysisObjects>(ControlType.AnalysisObjects);
            Pick(r => Text(r, 1) == "Fact_Debtors" && Text(r, 4) == "Standard");
            Set("pgiDescription", "Debtors " + tag);
            Cmd(101);
            // Select with false returns both the standard row and the custom copy under the same
            // name, so Single can separate them by the standard flag and by description.
            DataRow[] rows = Rows(Mdb.AnalysisObject.Select("Fact_Debtors", false));
            Assert.Equal("Debtor balances", rows.Single(r => (short)r["AnalysisObject_Standard"] == 1)["AnalysisObject_Description"]);
            DataRow copy = rows.Single(r => (string)r["AnalysisObject_Description"] == "Debtors " + tag);
            Assert.Equal((short)0, copy["AnalysisObject_Standard"]);
            Assert.Equal(new[] { "Debtors", "Company", "Date" }, Links((int)copy["AnalysisObject_Id"]));
        }

        [Fact]
        public void H4_AnalysisObjects_CustomDeleted_StandardRefused()
        {
            // Linked to the Sales cube, so this custom object is listed without show all and can
            // be picked for deletion.
            AnalysisObject("Fact_Old" + tag, "Old", "Sales");
            Open<FormAnalysisObjects>(ControlType.AnalysisObjects);
            Pick(r => Text(r, 1) == "Fact_Sales" && Text(r, 4) == "Standard");
            // Command 102 deletes: on the standard object it gives message 240 and nothing is
            // removed, and on the custom one message 237 follows.
            Cmd(102);
            Pick(r => Text(r, 1) == "Fact_Old" + tag);
            Cmd(102);
            Assert.Equal(new[] { MsgClass.Item(240), MsgClass.Item(237, "Fact_Old" + tag) }, Shown);
            Assert.Empty(Rows(Mdb.AnalysisObject.Select("Fact_Old" + tag, false)));
            Assert.NotEmpty(Rows(Mdb.AnalysisObject.Select("Fact_Sales", true)));
        }

        [Fact]
        public void H5_AnalysisObjects_Imported_NameClashRenamed()
        {
            AnalysisObject("Fact_Old" + tag, "Imported", "Sales");
            string file = Path.Combine(dir, "objects.xml");
            File.WriteAllText(file, "<AnalysisObjects><AnalysisObject><AnalysisObject_Name>Fact_Old" + tag + "</AnalysisObject_Name><AnalysisObject_Description>Imported</AnalysisObject_Description>" +
                "<AnalysisObject_PackageName>Pkg</AnalysisObject_PackageName><AnalysisObject_HistoryType>1</AnalysisObject_HistoryType><AnalysisObject_HistoryPeriod>12</AnalysisObject_HistoryPeriod>" +
                "<AffectedCubes><CubeName>Sales</CubeName></AffectedCubes><AffectedDimensions><DimensionName>Date</DimensionName></AffectedDimensions></AnalysisObject></AnalysisObjects>");
            Open<FormAnalysisObjects>(ControlType.AnalysisObjects);
            // The file dialog opened by import (command 108) gets the path typed in and confirmed;
            // other dialogs are still answered Yes.
            answer = t => PickFile(t, file);
            Cmd(108);
            Assert.Equal(MsgClass.Item(250, file), Shown.Last());
            // The file's name matches the existing custom object, so the import adds " (2)" to the
            // name and takes its description, history fields and links from the file.
            DataRow row = Rows(Mdb.AnalysisObject.Select("Fact_Old" + tag + " (2)", false)).Single();
            Assert.Equal(new object[] { "Imported", 1, 12 }, new[] { row["AnalysisObject_Description"], row["AnalysisObject_HistoryType"], row["AnalysisObject_HistoryPeriod"] });
            Assert.Equal(new[] { "Sales", "Date" }, Links((int)row["AnalysisObject_Id"]));

            // Imported again: the numbered name now matches in full, so nothing is added.
            Cmd(108);
            Assert.Empty(Rows(Mdb.AnalysisObject.Select("Fact_Old" + tag + " (3)", false)));
        }

        [Fact]
        public void H6_AnalysisObject_ExportedWithCubesAndDimensions()
        {
            Open<FormAnalysisObjects>(ControlType.AnalysisObjects);
            Pick(r => Text(r, 1) == "Fact_Debtors" && Text(r, 4) == "Standard");
            // Export goes through the save dialog to export.xml in the test folder, and message
            // 249 must be the last dialog.
            XmlDocument x = Export(MsgClass.Item(249));
            Assert.Equal("Debtor balances", x.SelectSingleNode("/AnalysisObjects/AnalysisObject[AnalysisObject_Name='Fact_Debtors']/AnalysisObject_Description").InnerText);
            Assert.Equal(new[] { "Debtors", "Company", "Date" }, x.SelectNodes("//CubeName|//DimensionName").Cast<XmlNode>().Select(n => n.InnerText));
        }

        // Cube names then dimension names linked to an analysis object.
        private static string[] Links(int id)
        {
            // Cube names in the order the database returns them, then dimension names sorted, e.g.
            // Fact_Debtors gives Debtors, then Company, Date.
            return Rows(Mdb.AnalysisObject.Cubes.SelectByObject(id)).Select(r => (string)r["Cube_Name"])
                .Concat(Rows(Mdb.AnalysisObject.Dimensions.SelectAll(id)).Select(r => (string)r["Dimension_Name"]).OrderBy(n => n)).ToArray();
        }

        // ---- I. Templates and measures ----

        [Fact]
        public void I1_Templates_ListedWithTheirMeasures()
        {
            Open<FormTemplates>(ControlType.Templates);
            Pick(r => Text(r, 1) == "Sales Analysis" && Text(r, 3) == "Standard");
            // The standard template's measures in list order, read from column 1 of the measure
            // list.
            Assert.Equal(new[] { "Sales Value", "Margin" }, Records("repMeasures").Select(r => Text(r, 1)));
        }

        [Fact]
        public void I2_Template_CreatedWithNewMeasures_TheSecondMaintained()
        {
            Open<FormTemplates>(ControlType.Templates);
            Cmd(100);
            Set("pgiName", "T " + tag);
            Set("pgiDescription", "Quantities");
            answer = t => Measure(t, "Qty", "MEMBER [Measures].[Qty] AS 1");
            // Command 100 on the measure bar opens FormMeasure, which Measure fills; the new rows
            // show state "2" until the template is saved.
            Cmd(100, "MeasureBars_Execute");
            answer = t => Measure(t, "Cost", "1");
            Cmd(100, "MeasureBars_Execute");
            Assert.Equal(new[] { "2", "2" }, Records("repMeasures").Select(r => Text(r, 2)));   // New until the template is saved
            Assert.False(((CommandBarControl)Get("btnMeasureMaintain")).Enabled);
            // Selecting the second row (Cost) and raising SelectionChanged is what enables
            // Maintain and Delete.
            Rep("repMeasures").Rows[1].Selected = true;
            Call("repMeasures_SelectionChanged", null, EventArgs.Empty);
            Assert.True(((CommandBarControl)Get("btnMeasureMaintain")).Enabled && ((CommandBarControl)Get("btnMeasureDelete")).Enabled);
            answer = t => Measure(t, "Cost", "MEMBER [Measures].[Cost] AS 2");
            // Command 113 maintains the selected measure, replacing Cost's statement before the
            // template is first saved.
            Cmd(113, "MeasureBars_Execute");
            Assert.True(((CommandBarControl)Get("btnSave")).Enabled);
            Cmd(101);
            Assert.Equal(new[] { "FormMeasure", "FormMeasure", "FormMeasure", MsgClass.Item(278, "T " + tag) }, Shown);
            DataRow t = Rows(Mdb.Template.SelectAll()).Single(r => (string)r["Template_Name"] == "T " + tag);
            Assert.Equal(new object[] { "Quantities", (short)0 }, new[] { t["Template_Target"], t["Template_Standard"] });
            Assert.Equal(new[] { "Cost=MEMBER [Measures].[Cost] AS 2", "Qty=MEMBER [Measures].[Qty] AS 1" }, Measures((int)t["Template_Id"]).Select(m => m.Key + "=" + m.Value).OrderBy(m => m));
        }

        [Fact]
        public void I2_Template_TakenNameOrNoMeasure_RefusesTheSave()
        {
            Open<FormTemplates>(ControlType.Templates);
            answer = t => Measure(t, "Qty", "1");
            Cmd(100);
            Set("pgiDescription", "Dup " + tag);
            // A lower-case spelling of the standard template's name is still refused with message
            // 9, so the name comparison ignores case.
            Set("pgiName", "sales analysis");
            Cmd(100, "MeasureBars_Execute");
            Cmd(101);
            Set("pgiName", "T " + tag);
            Rep("repMeasures").Rows[0].Selected = true;
            // Deleting the only measure raises message 272 for Qty; the following save is refused
            // with message 9 because no measure remains.
            Cmd(102, "MeasureBars_Execute");
            Cmd(101);
            Assert.Equal(new[] { "FormMeasure", MsgClass.Item(9), MsgClass.Item(272, "Qty"), MsgClass.Item(9) }, Shown);
            Assert.DoesNotContain(Rows(Mdb.Template.SelectAll()), r => (string)r["Template_Target"] == "Dup " + tag);
        }

        [Fact]
        public void I3_Template_StandardOneChanged_IsSavedAsCustomCopyWithItsMeasures()
        {
            Open<FormTemplates>(ControlType.Templates);
            Pick(r => Text(r, 1) == "Sales Analysis" && Text(r, 3) == "Standard");
            Set("pgiDescription", "Copy " + tag);
            Cmd(101);
            // The standard row and the custom copy share the name and differ by Template_Standard
            // and Template_Target.
            DataRow[] rows = Rows(Mdb.Template.SelectAll()).Where(r => (string)r["Template_Name"] == "Sales Analysis").ToArray();
            Assert.Equal("Sales values and margin", rows.Single(r => (short)r["Template_Standard"] == 1)["Template_Target"]);
            DataRow copy = rows.Single(r => (string)r["Template_Target"] == "Copy " + tag);
            Assert.Equal(new[] { "Margin", "Sales Value" }, Measures((int)copy["Template_Id"]).Keys.OrderBy(k => k));
        }

        [Fact]
        public void I3_Template_StandardOneWithAMeasureDeleted_CopyLeavesItOut()
        {
            Open<FormTemplates>(ControlType.Templates);
            Pick(r => Text(r, 1) == "Sales Analysis" && Text(r, 3) == "Standard");
            Set("pgiDescription", "Copy " + tag);
            // The measure is removed from the copy being edited only; the standard template's
            // definitions must still hold both.
            Rep("repMeasures").Rows.Cast<ReportRow>().Single(r => Text(r.Record, 1) == "Margin").Selected = true;
            Cmd(102, "MeasureBars_Execute");
            Cmd(101);
            DataRow[] rows = Rows(Mdb.Template.SelectAll()).Where(r => (string)r["Template_Name"] == "Sales Analysis").ToArray();
            Assert.Equal(new[] { "Margin", "Sales Value" }, Measures((int)rows.Single(r => (short)r["Template_Standard"] == 1)["Template_Id"]).Keys.OrderBy(k => k));
            Assert.Equal(new[] { "Sales Value" }, Measures((int)rows.Single(r => (string)r["Template_Target"] == "Copy " + tag)["Template_Id"]).Keys);
        }

        [Fact]
        public void I4_Measure_TakenNameRefused()
        {
            int id = Template("T " + tag, "Qty");
            Open<FormTemplates>(ControlType.Templates);
            // "QTY" differs from the stored "Qty" only by case and is refused with message 270,
            // which names the measure and the template; the list keeps one record.
            answer = t => Measure(t, "QTY", "2");
            Pick(r => Text(r, 0) == id.ToString());
            Cmd(100, "MeasureBars_Execute");
            Assert.Equal(new[] { "FormMeasure", MsgClass.Item(270, "QTY", "T " + tag) }, Shown);
            Assert.Single(Records("repMeasures"));
        }

        [Fact]
        public void I5_Measure_Changed_AndSavedWithTheTemplate_ThenDeleted()
        {
            int id = Template("T " + tag, "Qty");
            Open<FormTemplates>(ControlType.Templates);
            answer = t => Measure(t, "Qty", "MEMBER [Measures].[Qty] AS 2");
            Pick(r => Text(r, 0) == id.ToString());
            Rep("repMeasures").Rows[0].Selected = true;
            // Maintaining a stored measure marks it Changed, and the save writes the new statement
            // over the stored one.
            Cmd(113, "MeasureBars_Execute");
            Assert.Equal("3", Text(Records("repMeasures").Single(), 2));   // Changed
            Cmd(101);
            Assert.Equal("MEMBER [Measures].[Qty] AS 2", Measures(id)["Qty"]);
            // A measure maintained in this session (Changed) is deleted like a stored one.
            Pick(r => Text(r, 0) == id.ToString());
            Rep("repMeasures").Rows[0].Selected = true;
            Cmd(113, "MeasureBars_Execute");
            // Deleting the measure now marks it for removal, so the save leaves the template with
            // no definitions.
            Cmd(102, "MeasureBars_Execute");
            Assert.Empty(Rep("repMeasures").Rows.Cast<ReportRow>());
            Cmd(101);
            Assert.Empty(Measures(id));
        }

        [Fact]
        public void I6_Measure_Removed_AndDeletedOnSave()
        {
            int id = Template("T " + tag, "Qty", "Cost");
            Open<FormTemplates>(ControlType.Templates);
            Pick(r => Text(r, 0) == id.ToString());
            Rep("repMeasures").Rows.Cast<ReportRow>().Single(r => Text(r.Record, 1) == "Cost").Selected = true;
            // The removed measure disappears from the list at once but leaves the database only
            // when command 101 saves.
            Cmd(102, "MeasureBars_Execute");
            Assert.Single(Rep("repMeasures").Rows.Cast<ReportRow>());
            Cmd(101);
            Assert.Equal(new[] { "Qty" }, Measures(id).Keys);
        }

        [Fact]
        public void I7_Templates_DeletedTogether_NotWithAStandardOne()
        {
            int a = Template("T1 " + tag, "Qty"), b = Template("T2 " + tag, "Qty");
            Open<FormTemplates>(ControlType.Templates);
            // A custom template together with a standard one: the delete is refused with message
            // 265 and nothing is removed.
            Pick(r => Text(r, 0) == a.ToString() || Text(r, 3) == "Standard");
            Cmd(102);
            Pick(r => Text(r, 0) == a.ToString() || Text(r, 0) == b.ToString());
            // Two custom templates together: messages 266 and 267 follow, and both are deleted.
            Cmd(102);
            Assert.Equal(new[] { MsgClass.Item(265), MsgClass.Item(266), MsgClass.Item(267) }, Shown);
            Assert.DoesNotContain(Rows(Mdb.Template.SelectAll()), r => ((string)r["Template_Name"]).EndsWith(tag));
            Assert.Contains(Rows(Mdb.Template.SelectAll()), r => (short)r["Template_Standard"] == 1);
        }

        [Fact]
        public void I8_Templates_Imported_NameClashRenamed()
        {
            Template("T " + tag, "Qty");
            string file = Path.Combine(dir, "templates.xml");
            File.WriteAllText(file, "<Templates><Template><Template_Name>T " + tag + "</Template_Name><Template_Description>Other</Template_Description>" +
                "<Measures><Measure><Measure_Name>Cost</Measure_Name><Measure_Expression>MEMBER [Measures].[C] AS 1</Measure_Expression></Measure></Measures></Template></Templates>");
            Open<FormTemplates>(ControlType.Templates);
            answer = t => PickFile(t, file);
            Cmd(108);
            Assert.Equal(MsgClass.Item(281, file), Shown.Last());
            // The imported name clashes with the existing template, so it arrives as "T <tag> (2)"
            // with the file's description and measure.
            DataRow t2 = Rows(Mdb.Template.SelectAll()).Single(r => (string)r["Template_Name"] == "T " + tag + " (2)");
            Assert.Equal("Other", t2["Template_Target"]);
            Assert.Equal("MEMBER [Measures].[C] AS 1", Measures((int)t2["Template_Id"])["Cost"]);
        }

        [Fact]
        public void I9_Template_ExportedWithItsMeasures()
        {
            Open<FormTemplates>(ControlType.Templates);
            Pick(r => Text(r, 1) == "Sales Analysis" && Text(r, 3) == "Standard");
            // Export writes the selected standard template with its measures in list order, and
            // message 279 is the last dialog.
            XmlDocument x = Export(MsgClass.Item(279));
            Assert.Equal("Sales values and margin", x.SelectSingleNode("/Templates/Template/Template_Description").InnerText);
            Assert.Equal(new[] { "Sales Value", "Margin" }, x.SelectNodes("//Measure/Measure_Name").Cast<XmlNode>().Select(n => n.InnerText));
        }

        private static Dictionary<string, string> Measures(int template)
        {
            // Measure name to OLAP statement for one template; ToDictionary throws if a name
            // repeats within that template.
            return Rows(Mdb.Template.Definitions.SelectAll(template)).ToDictionary(r => (string)r["Template_Measured"], r => (string)r["Template_OlapStatement"]);
        }

        // The user fills FormMeasure and presses OK; posted, so a message it raises is answered too, then the form is left.
        private static DialogResult Measure(string text, string name, string statement)
        {
            if (text != "FormMeasure") return DialogResult.Yes;
            // Single throws unless exactly one FormMeasure is open. None is returned so the
            // answering tick leaves the form open, and the posted OK click runs only after that
            // tick returns.
            FormMeasure f = Application.OpenForms.OfType<FormMeasure>().Single();
            f.Controls["txtName"].Text = name;
            f.Controls["txtStatement"].Text = statement;
            f.BeginInvoke((Action)(() => { ((Button)f.Controls["btnOk"]).PerformClick(); if (f.Visible) f.Close(); }));
            return DialogResult.None;
        }

        // ---- J. OLAP objects (no menu entry opens it; the control is created and loaded as FormMain.ShowSetupOLAPObjects does) ----

        [Fact]
        public void J1_OlapObjects_SiteBrowsedToItsOlapAndSqlObjects()
        {
            string olap = "olap_" + tag;
            // CreateOlap returns an empty string on success; the script defines one data source
            // view, one dimension and one cube, which the browse must count.
            Assert.Equal("", ServerUtilityTasks.CreateOlap("localhost", Helper.MasterDatabase, false, "belmevel", "belmevel", "localhost", olap,
                "<Create><ObjectDefinition><Database><ID>A</ID><Name>A</Name><DataSourceViews><DataSourceView><ID>Dsv</ID><Name>BELMEVEL ANALYTICS</Name></DataSourceView></DataSourceViews>" +
                "<Dimensions><Dimension><ID>Company</ID><Name>Company</Name><Source><DataSourceViewID>Dsv</DataSourceViewID></Source></Dimension></Dimensions>" +
                "<Cubes><Cube><ID>Sales</ID><Name>Sales</Name><Source><DataSourceViewID>Dsv</DataSourceViewID></Source></Cube></Cubes></Database></ObjectDefinition></Create>"));
            try
            {
                // The site is tied to the new OLAP database name, so browsing it reaches both the
                // OLAP objects and the tables of the master SQL database.
                int site = Site(Viewer(), olap);
                Open<FormOlapObjects>(ControlType.OlapObjects);
                ((CommandBarComboBox)Get("btnSiteList")).Text = "Site " + tag;
                // Command 114 browses the site named in the combo box, yielding a single top
                // record whose children are the object groups.
                Cmd(114);
                ReportRecord top = Records().Single();
                Assert.Equal(new[] { "Site " + tag, site.ToString(), olap }, new[] { Text(top, 0), Text(top, 5), ((PropertyGridItem)Get("pgiDatabaseName")).Value });
                string[] groups = top.Childs.Cast<ReportRecord>().Select(r => Text(r, 0)).ToArray();
                Assert.Equal(new[] { "Data Source Views (1)", "Dimensions (1)", "Cubes (1)" }, groups.Take(3));
                Assert.Contains(groups, g => g.StartsWith("Tables ("));
                Assert.Empty(Shown);
            }
            finally { ServerUtilityTasks.RunOlapScript("localhost", olap, "<Delete><Object><DatabaseID>" + olap + "</DatabaseID></Object></Delete>"); }
        }

        // ---- N. List-screen behaviours (ControlTemplate) ----

        [Fact]
        public void N1_FilterRows_NarrowsTheListUntilClosed()
        {
            Open<FormCompanies>(ControlType.Companies);
            // Command 215 opens the filter window, and typing into its text box narrows repList
            // right away.
            Cmd(215);
            FormFilterRows filter = Application.OpenForms.OfType<FormFilterRows>().Single();
            ((TextBox)Get("txtFilter", filter)).Text = "company b";
            // The lower-case filter text still matches company B.
            Assert.Equal(new[] { "B" }, Rep().Rows.Cast<ReportRow>().Select(r => Text(r.Record, 0)));
            filter.Close();
            // Closing the filter brings back both companies.
            Assert.Equal(2, Rep().Rows.Count);
        }

        [Fact]
        public void N2_FieldChooser_LinkedToTheListAndClosedWithIt()
        {
            Open<FormCompanies>(ControlType.Companies);
            // Command 210 opens the field chooser window, whose control must be the one the list
            // uses.
            Cmd(210);
            Plugins.FormFieldChooser chooser = Application.OpenForms.OfType<Plugins.FormFieldChooser>().Single();
            Assert.Same(chooser.FieldChooser, Rep().FieldChooser);
            // Closing the screen's pane must also hide the chooser.
            screen.ClosePane();
            Assert.False(chooser.Visible);
        }

        [Fact]
        public void N3_ListLayout_SavedPerScreenWhenClosedAndRestored()
        {
            Open<FormAnalysisObjects>(ControlType.AnalysisObjects);
            // Command 207 turns on the group box and 112 shows all objects; closing the pane
            // stores this layout for the screen.
            Cmd(207);
            Cmd(112);
            screen.ClosePane();
            Open<FormAnalysisObjects>(ControlType.AnalysisObjects);
            // Read before the layout is toggled back, and asserted last, so the reset runs even
            // when the layout was not restored.
            bool restored = Rep().ShowGroupBox && ((CommandBarControl)Get("btnAnalysisObject")).Checked;
            Cmd(207);   // put the user's layout back for the other tests
            Cmd(112);
            screen.ClosePane();
            Assert.True(restored);
        }

        [Fact]
        public void N5_UnsavedEdit_SavedWhenLeavingTheScreenAndAnsweredYes()
        {
            Viewer();
            Open<FormOperators>(ControlType.Operators);
            Pick(r => Text(r, 1) == "VIEWER");
            Set("pgiViewCubes", true);
            // The edit is left unsaved; closing asks with message 186, the default Yes answer
            // saves it, and message 188 confirms.
            screen.ClosePane();
            Assert.Equal(new[] { MsgClass.Item(186, "Report Viewer"), MsgClass.Item(188, "Report Viewer") }, Shown);
            Assert.Equal(true, Rows(Mdb.User.Select("VIEWER")).Single()["User_AllowViewCubes"]);
        }

        // ---- master data as the other screens leave it ----

        private static BusinessObjects.MasterDb Mdb { get { return Helper.MasterDbObj(); } }

        /// <summary>
        /// Only the first table of the data set is used.
        /// </summary>
        private static DataRow[] Rows(DataSet ds) { return ds.Tables[0].Rows.Cast<DataRow>().ToArray(); }

        private static void Company(string code, string name, bool enabled)
        {
            DataRow old = Rows(Mdb.Company.Select(code)).SingleOrDefault();
            // Inserts with id -1 when the code is new, otherwise updates the existing row; the
            // password is stored encrypted.
            Mdb.Company.Update(old == null ? -1 : (int)old["Company_Id"], code, name, "localhost", false, "belmevel", GlobalHelper.EncryptString("belmevel"), "", enabled, false, "7.0.001");
        }

        private static int Viewer(bool locked = false)
        {
            DataRow old = Rows(Mdb.User.Select("VIEWER")).SingleOrDefault();
            // Upserts VIEWER with every permission cleared and returns its id; a locked operator
            // gets "Locked" as the reason.
            return (int)Rows(Mdb.User.Update(old == null ? -1 : (int)old["User_Id"], "VIEWER", locked, false, false, false, false, false, false, false, false, 0, 0, locked ? "Locked" : "")).Single()["User_Id"];
        }

        // A site on this PostgreSQL server (its SQL database is the master database) with the operator on it.
        private int Site(int user, string olap = "")
        {
            // Server row for localhost; each call then adds a new site named "Site <tag>" and puts
            // the one operator on it.
            int server = (int)Rows(Mdb.Server.Update(0, false, "localhost", 0, "", "", false, "")).Single()["Server_Id"];
            int site = (int)Rows(Mdb.Site.Update(-1, server, "Site " + tag, false, "", "localhost", false, "belmevel", GlobalHelper.EncryptString("belmevel"), "C",
                Helper.MasterDatabase, "", "", "localhost", 11, olap, "localhost", Helper.LatestAnalyticsRelease)).Single()["Site_Id"];
            Mdb.Site.User.Update(site, new[] { user });
            return site;
        }

        private static void AnalysisObject(string name, string description, string cube = null)
        {
            // A custom object with zero history settings; the optional cube is looked up by name,
            // and Single throws unless exactly one matches.
            int id = (int)Rows(Mdb.AnalysisObject.Update(-1, name, description, "Pkg", 0, 0, 0)).Single()["AnalysisObject_Id"];
            if (cube != null) Mdb.AnalysisObject.Cubes.Update(id, new[] { (int)Rows(Mdb.Cube.Select(cube)).Single()["Cube_Id"] });
        }

        private static int Template(string name, params string[] measures)
        {
            // A custom template whose measures each get the statement MEMBER [Measures].[name] AS
            // 1.
            int id = (int)Rows(Mdb.Template.Update(-1, name, "Target", 0)).Single()["Template_Id"];
            foreach (string m in measures) Mdb.Template.Definitions.Update(-1, id, m, "MEMBER [Measures].[" + m + "] AS 1");
            return id;
        }

        // ---- driving a screen as FormMain opens it and the user works it ----

        private T Open<T>(ControlType type) where T : ControlTemplate
        {
            // The screen type's constructor takes the ControlType, and the screen is added to the
            // host before the host is shown.
            T c = (T)Activator.CreateInstance(typeof(T), type);
            c.Dock = DockStyle.Fill;
            host.Controls.Clear();
            host.Controls.Add(c);
            host.Show();
            // Child controls are created before LoadControl fills the lists; the screen is kept in
            // screen for the helpers below.
            c.CreateChildControl();
            c.LoadControl();
            return (T)(screen = c);
        }

        private static MemberInfo Find(object on, string name)
        {
            // Searches each class from the runtime type upward; if no class declares the name, the
            // walk runs past object and ends with a NullReferenceException.
            for (Type t = on.GetType(); ; t = t.BaseType)
            {
                MemberInfo m = t.GetMember(name, All | BindingFlags.DeclaredOnly).FirstOrDefault();
                if (m != null) return m;
            }
        }

        /// <summary>
        /// on defaults to screen, and the assignment inside the call makes GetValue read from that
        /// same object.
        /// </summary>
        private object Get(string name, object on = null) { return ((FieldInfo)Find(on = on ?? screen, name)).GetValue(on); }

        /// <summary>
        /// Invokes a handler directly with the given arguments, as its event would.
        /// </summary>
        private void Call(string method, params object[] args) { ((MethodInfo)Find(screen, method)).Invoke(screen, args); }

        private AxReportControl Rep(string name = "repList") { return (AxReportControl)Get(name); }

        private ReportRecord[] Records(string name = "repList") { return Rep(name).Records.Cast<ReportRecord>().ToArray(); }

        private static string Text(ReportRecord r, int column) { return Convert.ToString(r[column].Value); }

        // A toolbar or popup command: the screen's CommandBars_Execute, or a detail pane's own bar handler.
        private void Cmd(int id, string handler = "CommandBars_Execute")
        {
            // A button carrying only the command id, passed with a null sender in the execute
            // event the handler expects.
            CommandBarControl b = new CommandBarButton();
            typeof(CommandBarControl).GetProperty("Id").SetValue(b, id);
            Call(handler, null, new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent(b));
        }

        // The user types a value in the property grid.
        private void Set(string item, object value)
        {
            // The new value is set first, then ValueChanged is called with the item, so the screen
            // sees it as a typed value.
            PropertyGridItem i = (PropertyGridItem)Get(item);
            i.Value = value;
            Call("pgDetail_ValueChanged", null, new AxXtremePropertyGrid._DPropertyGridEvents_ValueChangedEvent(i));
        }

        // The user clicks the rows whose records match (several only where the list allows it).
        private void Pick(Func<ReportRecord, bool> match)
        {
            // Clears the selection, selects every row whose record matches (rows without a record
            // are skipped), then raises SelectionChanged.
            Rep().SelectedRows.DeleteAll();
            foreach (ReportRow row in Rep().Rows.Cast<ReportRow>().Where(x => x.Record != null && match(x.Record)).ToList()) row.Selected = true;
            Call("repList_SelectionChanged", null, EventArgs.Empty);
        }

        // Export 109 on the selected rows into a file picked in the save dialog; the program's message and the file.
        private XmlDocument Export(string message)
        {
            // The same path is used on every export, and the file is loaded only after the
            // program's message has been checked.
            string file = Path.Combine(dir, "export.xml");
            answer = t => PickFile(t, file);
            Cmd(109);
            Assert.Equal(message, Shown.Last());
            XmlDocument x = new XmlDocument();
            x.Load(file);
            return x;
        }

        // The file dialog (Mono's DialogForm): the user types the path and presses Save or Open (posted, outside the answering tick).
        private static DialogResult PickFile(string text, string path)
        {
            if (text != "DialogForm") return DialogResult.Yes;
            // The most recent modal form is the file dialog; its editable combo box is the file
            // name field.
            Form f = Application.OpenForms.Cast<Form>().Last(x => x.Modal);
            f.Controls.OfType<ComboBox>().First(x => x.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            // The Save or Open click is posted, and None keeps the answering tick from closing the
            // dialog first.
            f.BeginInvoke((Action)f.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick);
            return DialogResult.None;
        }
    }
}
