/*
 * Exercises the master database business objects against a PostgreSQL database built once per run
 * from the shipped SAN_Create_Master.sql. MasterDbFixture creates that database for the MasterDb
 * collection, points Helper's static master settings at it and clears Helper's cached MasterDb, so
 * the next Helper.MasterDbObj() call connects to it; Dispose drops it. MasterDbTests reaches every
 * business object through that cached instance. It creates servers, sites, operators, books and
 * rights through helpers that also assert no error came back. The database is shared by every test
 * in the collection, so tests use distinct descriptions and codes and look rows up by them rather
 * than expecting empty tables.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using BELMEVEL.Analytics.BusinessObjects;
using BELMEVEL.Analytics.Classes;
using Npgsql;
using Xunit;

namespace BELMEVEL.Analytics.Tests
{
    /// <summary>Creates a master database from the shipped SAN_Create_Master.sql, points Helper at it, and drops it afterwards.</summary>
    public sealed class MasterDbFixture : IDisposable
    {
        private const string Admin = "Host=localhost;Username=belmevel;Password=belmevel;Database=postgres;Pooling=false";
        /// <summary>
        /// A prefix plus 32 lowercase hex digits; the name is still quoted in CREATE and DROP.
        /// </summary>
        public readonly string Database = "mdbtest_" + Guid.NewGuid().ToString("N");

        public MasterDbFixture()
        {
            string script = File.ReadAllText(FindScript());
            Sql(Admin, "CREATE DATABASE \"" + Database + "\"");
            // The script is split at its --SANBreak markers and each part runs as one command on
            // the new database. RemoveEmptyEntries drops empty pieces, for example the one after a
            // trailing marker.
            foreach (string part in script.Split(new[] { "--SANBreak" }, StringSplitOptions.RemoveEmptyEntries))
                Sql(Admin.Replace("Database=postgres", "Database=" + Database), part);

            // Helper's master connection settings are static, so every test in the collection sees
            // these values, and ServersTests restores them to this database.
            Helper.MasterSqlServer = "localhost";
            Helper.MasterNtSecurity = false;
            Helper.MasterLoginId = "belmevel";
            Helper.MasterPassword = "belmevel";
            Helper.MasterDatabase = Database;
            // The client keeps one MasterDb per process; start from a fresh one for this database.
            typeof(Helper).GetField("oMasterDbObject", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Runs once, after the last test of the MasterDb collection.
        /// </summary>
        public void Dispose()
        {
            Sql(Admin, "DROP DATABASE IF EXISTS \"" + Database + "\"");
        }

        private static void Sql(string connection, string sql)
        {
            using (NpgsqlConnection cn = new NpgsqlConnection(connection))
            {
                cn.Open();
                new NpgsqlCommand(sql, cn).ExecuteNonQuery();
            }
        }

        private static string FindScript()
        {
            // Walks up from the test binary folder through each parent until
            // 001_BELMEVELAnalytics/Scripts/SAN_Create_Master.sql exists, so the script is found
            // from any build output folder below it. Reaching the root without it throws
            // FileNotFoundException.
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
            {
                string path = Path.Combine(d.FullName, "001_BELMEVELAnalytics", "Scripts", "SAN_Create_Master.sql");
                if (File.Exists(path)) return path;
            }
            throw new FileNotFoundException("SAN_Create_Master.sql");
        }
    }

    /// <summary>
    /// ICollectionFixture makes xUnit create one MasterDbFixture and share it among all classes
    /// marked [Collection("MasterDb")], including ServersTests. DisableParallelization keeps this
    /// collection from running alongside others.
    /// </summary>
    [CollectionDefinition("MasterDb", DisableParallelization = true)]
    public class MasterDbCollection : ICollectionFixture<MasterDbFixture> { }

    [Collection("MasterDb")]
    public class MasterDbTests
    {
        /// <summary>
        /// Every access goes through Helper.MasterDbObj(), so the instance built for the fixture's
        /// database is reused until its cached field is cleared.
        /// </summary>
        private static MasterDb Mdb { get { return Helper.MasterDbObj(); } }

        /// <summary>
        /// Fails the test unless GetBusinessLayerError finds no error in the DataSet, then returns
        /// the named table's first row; a table with no rows throws IndexOutOfRangeException.
        /// </summary>
        private static DataRow Row(DataSet ds, string table)
        {
            Assert.Equal(string.Empty, Helper.GetBusinessLayerError(ds));
            return ds.Tables[table].Rows[0];
        }

        /// <summary>
        /// Reads the column as text and parses it, so the helper works whatever integer type the
        /// column has.
        /// </summary>
        private static int Id(DataSet ds, string table, string column) { return int.Parse(Row(ds, table)[column].ToString()); }

        private static int NewSite(string description)
        {
            // Server.Update with Id 0 returns a ServerDetails row with a new Server_Id, and the
            // site is placed on that server.
            int serverId = Id(Mdb.Server.Update(0, false, "localhost", 0, "", "", false, ""), "ServerDetails", "Server_Id");
            // -1 is passed as the Id when creating. Only the returned row is checked for errors,
            // and the Id is looked up again by description, so site descriptions must be unique in
            // the shared database.
            Row(Mdb.Site.Update(-1, serverId, description, false, "", "localhost", false, "belmevel", "secret", "C", "site_db", "", "", "localhost", 11, "site_olap", "localhost", Helper.LatestAnalyticsRelease), "SiteDetails");
            return Id(Mdb.Site.Select(description), "SiteDetails", "Site_Id");
        }

        private static int NewUser(string code)
        {
            // The operator is created the same way, then found again by its code, which must be
            // unique.
            Row(Mdb.User.Update(-1, code, false, false, false, true, true, true, true, true, true, 0, 0, ""), "OperatorDetails");
            return Id(Mdb.User.Select(code), "OperatorDetails", "User_Id");
        }

        /// <summary>
        /// Builds the one-row rights table that User.Template, User.Cube and User.Book.Update take.
        /// Columns added by name are string columns, so the values are stored as text, e.g. true as
        /// "True".
        /// </summary>
        private static DataTable Rights(string name, int userId, int siteId, int itemId, bool enabled)
        {
            DataTable t = new DataTable(name);
            foreach (string c in new[] { "User_Id", "Site_Id", "Item_Id", "Enabled" }) t.Columns.Add(c);
            t.Rows.Add(userId, siteId, itemId, enabled);
            return t;
        }

        [Fact]
        public void ShippedSchema_WritesTheLatestRelease()
        {
            // The schema script writes the release row itself; its highest SiteVersion_Version
            // must equal the client's LatestAnalyticsRelease.
            Assert.Equal(Helper.LatestAnalyticsRelease, Row(Mdb.SiteVersion.SelectMax(), "SiteVersionDetails")["SiteVersion_Version"].ToString());
        }

        [Fact]
        public void Site_SavedListedLinkedToCompanyAndOperator_ThenDeleted()
        {
            int siteId = NewSite("Site A");
            // Site_Locked is compared as text, where a false boolean prints as "False".
            Assert.Contains(Mdb.Site.SelectAll().Tables["SiteDetails"].Rows.Cast<DataRow>(), r => r["Site_Description"].ToString() == "Site A" && r["Site_Locked"].ToString() == "False");

            int companyId = Id(Mdb.Company.Update(-1, "C01", "Company 1", "localhost", false, "belmevel", "enc", "erp", true, false, "7.0.001"), "CompanyDetails", "Company_Id");
            // Linking takes an array of company Ids and returns an empty string on success, unlike
            // the Update calls, which return DataSets.
            Assert.Equal(string.Empty, Mdb.Site.Company.Update(siteId, new[] { companyId }));
            Assert.Equal("C01", Row(Mdb.Site.Company.SelectBySite(siteId), "SiteCompanyDetails")["Company_Code"].ToString());

            int userId = NewUser("OPA");
            Assert.Equal(string.Empty, Mdb.Site.User.Update(siteId, new[] { userId }));
            Assert.Equal("OPA", Row(Mdb.Site.User.SelectBySite(siteId), "SiteUserDetails")["User_Code"].ToString());
            Assert.Equal(siteId.ToString(), Row(Mdb.Site.User.SelectByUser(userId), "SiteUserDetails")["Site_Id"].ToString());

            // Deleting the site removes the site and its company links; the links are checked from
            // the company's side.
            Assert.Equal(string.Empty, Mdb.Site.Delete(siteId));
            Assert.Empty(Mdb.Site.Select("Site A").Tables["SiteDetails"].Rows);
            Assert.Empty(Mdb.Site.Company.SelectByCompany(companyId).Tables["SiteCompanyDetails"].Rows);
        }

        [Fact]
        public void Server_SavedAndStatusSet()
        {
            int serverId = Id(Mdb.Server.Update(0, true, "apphost", 1, "8001", "8002", false, ""), "ServerDetails", "Server_Id");
            Assert.Equal(string.Empty, Mdb.Server.SetServerStatus(serverId, true, "Maintenance"));

            DataTable t = Mdb.Server.SelectAll().Tables["ServerDetails"];
            // Rows are matched on the first column, the server Id, because the table may hold
            // servers from other tests.
            DataRow r = t.Rows.Cast<DataRow>().Single(x => x[0].ToString() == serverId.ToString());
            Assert.Equal(8, t.Columns.Count);
            // ItemArray equality compares types as well as values: the Id and the connection
            // method must come back as int and the ports as strings. The last two columns show
            // SetServerStatus(true, "Maintenance"), not the false and "" given when the server was
            // created.
            Assert.Equal(new object[] { serverId, true, "apphost", 1, "8001", "8002", true, "Maintenance" }, r.ItemArray);
        }

        [Fact]
        public void Book_WithCategoryAndView_SavedAndReadBack()
        {
            int siteId = NewSite("Site B");
            DataTable books = Mdb.Book.Update(siteId, -1, "Book 1", "Author", "AUT", true, "enc").Tables["BookDetails"];
            // Book.Update returns the site's BookDetails table, which may hold more than the new
            // book, so the new one is found by its description.
            int bookId = int.Parse(books.Rows.Cast<DataRow>().Single(r => r["Book_Description"].ToString() == "Book 1")["Book_Id"].ToString());
            int categoryId = Id(Mdb.Book.Category.Update(-1, bookId, "Category 1"), "BookCategoryDetails", "Category_Id");
            int viewId = Id(Mdb.Book.Category.View.Update(-1, categoryId, "View 1", "<PivotTable/>"), "BookCategoryViewDetails", "View_Id");

            DataRow book = Row(Mdb.Book.Select(siteId, bookId), "BookDetails");
            // A book saved with the password flag true and "enc" reads back with Book_HasPassword
            // True and Book_Password "enc".
            Assert.Equal("True", book["Book_HasPassword"].ToString());
            Assert.Equal("enc", book["Book_Password"].ToString());
            Assert.Equal("Category 1", Row(Mdb.Book.Category.SelectAll(bookId), "BookCategoryDetails")["Category_Description"].ToString());
            DataRow view = Row(Mdb.Book.Category.View.SelectAll(categoryId), "BookCategoryViewDetails");
            Assert.Equal(viewId.ToString(), view["View_Id"].ToString());
            Assert.Equal("<PivotTable/>", view["View_Source"].ToString());
        }

        [Fact]
        public void Operator_TemplatesCubesAndBooks()
        {
            int siteId = NewSite("Site C");
            int userId = NewUser("OPC");
            Assert.Equal(string.Empty, Mdb.Site.User.Update(siteId, new[] { userId }));
            // No template or cube is created here; the first existing row of each list is used.
            int templateId = Id(Mdb.Template.SelectAll(), "TemplateDetails", "Template_Id");
            int cubeId = Id(Mdb.Cube.SelectAll(), "CubeDetails", "Cube_Id");
            int bookId = Id(Mdb.Book.Update(siteId, -1, "Book C", "Author", "OPC", false, ""), "BookDetails", "Book_Id");

            Assert.Equal(string.Empty, Mdb.User.Template.Update(Rights("UserTemplates", userId, siteId, templateId, true)));
            Assert.Equal(string.Empty, Mdb.User.Cube.Update(Rights("UserCubes", userId, siteId, cubeId, true)));
            // Saving the same cube right a second time must still succeed.
            Assert.Equal(string.Empty, Mdb.User.Cube.Update(Rights("UserCubes", userId, siteId, cubeId, true)));
            Assert.Equal(string.Empty, Mdb.User.Book.Update(Rights("UserBooks", userId, siteId, bookId, true)));

            DataTable templates = Mdb.User.Template.SelectByUser(userId).Tables["UserTemplateDetails"];
            // SelectByUser lists every template with an Enabled flag, not just the granted ones,
            // so its row count equals the whole template list.
            Assert.Equal(Mdb.Template.SelectAll().Tables["TemplateDetails"].Rows.Count, templates.Rows.Count);
            Assert.Equal("True", templates.Select("Template_Id = " + templateId)[0]["Enabled"].ToString());
            DataTable cubes = Mdb.User.Cube.SelectByUser(userId).Tables["UserCubeDetails"];
            Assert.Equal("True", cubes.Select("Cube_Id = " + cubeId)[0]["Enabled"].ToString());
            // Cubes that were not granted are listed too, with Enabled False; this check needs at
            // least one other cube in the list.
            Assert.Equal("False", cubes.Select("Cube_Id <> " + cubeId)[0]["Enabled"].ToString());
            DataRow book = Row(Mdb.User.Book.SelectByUser(userId), "UserBookDetails");
            Assert.Equal("Book C", book["Book_Description"].ToString());
            Assert.Equal("True", book["Enabled"].ToString());
            // SelectBySite shows the same book right from the site's side, carrying the operator's
            // code.
            Assert.Equal("OPC", Row(Mdb.User.Book.SelectBySite(siteId), "UserBookDetails")["User_Code"].ToString());
        }

        [Fact]
        public void Variable_Template_AndDiagnostic()
        {
            // The variable's value is an MDX expression, stored and returned as text.
            int variableId = Id(Mdb.Variables.Update(-1, "LastYear", "Previous year", "[Date].[Year].LastChild.PrevMember"), "VariableDetails", "Variable_Id");
            Assert.Contains(Mdb.Variables.SelectAll().Tables["VariableDetails"].Rows.Cast<DataRow>(), r => r["Variable_Id"].ToString() == variableId.ToString());
            Assert.Equal(string.Empty, Mdb.Variables.Delete(variableId));

            int templateId = Id(Mdb.Template.Update(-1, "My Template", "Mine", 0), "TemplateDetails", "Template_Id");
            Row(Mdb.Template.Definitions.Update(-1, templateId, "Cost", "MEMBER [Measures].[C] AS 1"), "TemplateDefinitionsDetails");
            Assert.Equal("Cost", Row(Mdb.Template.Definitions.SelectAll(templateId), "TemplateDefinitionsDetails")["Template_Measured"].ToString());
            // Saving the template again under its own Id returns its row with Template_Standard
            // "0".
            Assert.Equal("0", Row(Mdb.Template.Update(templateId, "My Template", "Mine", 0), "TemplateDetails")["Template_Standard"].ToString());

            Row(Mdb.Diagnostic.Update(-1, "Site count", "SQLScript", "", "", true, "SELECT count(*) FROM sysaf_SiteMaster"), "DiagnosticDetails");
            // A diagnostic saved with the standard flag true reads back with
            // Diagnostic_StandardScript True.
            Assert.Equal("True", Row(Mdb.Diagnostic.Select("Site count"), "DiagnosticDetails")["Diagnostic_StandardScript"].ToString());
            Assert.NotEmpty(Mdb.Diagnostic.SelectAll().Tables["DiagnosticDetails"].Rows);
        }

        [Fact]
        public void StandardDiagnostic_SavedAgain_ReplacesTheEarlierOne()
        {
            // Both saves use Id -1 under the same name with the standard flag set; afterwards a
            // single row must remain, holding the later script "SELECT 2".
            foreach (string script in new[] { "SELECT 1", "SELECT 2" })
                Row(Mdb.Diagnostic.Update(-1, "Standard twice", "SQLScript", "", "", true, script), "DiagnosticDetails");
            Assert.Equal("SELECT 2", Assert.Single(Mdb.Diagnostic.Select("Standard twice").Tables["DiagnosticDetails"].Rows.Cast<DataRow>())["Diagnostic_Script"]);
        }

        [Fact]
        public void FailingStatement_ComesBackAsErrorTable()
        {
            // No server has Id -5, so the save fails. The failure comes back inside the DataSet,
            // where GetBusinessLayerError finds it, and not as an exception.
            DataSet ds = Mdb.Site.Update(-1, -5, "No server", false, "", "", false, "", "", "", "", "", "", "", 0, "", "", "");
            Assert.NotEqual(string.Empty, Helper.GetBusinessLayerError(ds));

            int siteId = NewSite("Site D");
            int serverId = Id(Mdb.Site.Select(siteId), "SiteDetails", "Server_Id");
            // A server still used by a site cannot be deleted, and that error also comes back in
            // the DataSet.
            Assert.NotEqual(string.Empty, Helper.GetBusinessLayerError(Mdb.Server.Delete(serverId)));
        }
    }
}
