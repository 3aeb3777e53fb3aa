/*
 * Groups the master-database queries as parts nested in MasterDb, each built with the MasterDb and
 * reaching its tables through Db.Fill, which returns a DataSet with a named table, and Db.Exec or
 * Db.ExecRows, which return a string. Parent parts create their child parts in their constructors,
 * so a chain such as Book.Category.View reaches book category views. Most Update methods insert
 * when the id is negative and update otherwise, and either way return the written row through
 * RETURNING so the caller sees the assigned id. Parameters are positional (@p0 and on) in argument
 * order. Rights queries list every site-and-item pair with Enabled defaulting to false.
 */
namespace BELMEVEL.Analytics.BusinessObjects
{
    using System.Data;

    /// <summary>Books, OLAP reference objects, analysis objects, templates, operator rights, variables, diagnostics and scripts.</summary>
    public partial class MasterDb
    {
        public class BookData : Part
        {
            /// <summary>
            /// Building the category part here also builds its view part, so one BookData exposes
            /// the whole book, category and view chain.
            /// </summary>
            internal BookData(MasterDb db) : base(db) { Category = new BookCategoryData(db); }
            public BookCategoryData Category { get; }

            /// <summary>
            /// Both keys must match, so a valid book id paired with another site returns an empty
            /// table.
            /// </summary>
            public DataSet Select(int siteId, int bookId) { return Db.Fill("BookDetails", "SELECT * FROM sysaf_BookMaster WHERE [Site_Id] = @p0 AND [Book_Id] = @p1", siteId, bookId); }
            public DataSet SelectAll(int siteId) { return Db.Fill("BookDetails", "SELECT * FROM sysaf_BookMaster WHERE [Site_Id] = @p0 ORDER BY [Book_Description]", siteId); }

            public DataSet Update(int siteId, int bookId, string description, string author, string authorCode, bool hasPassword, string password)
            {
                // For example, Update(3, -1, ...) inserts a book on site 3 and returns it with its
                // new Book_Id. bookId is still bound as @p1 so that both statements share the same
                // numbering. An update matching no row returns an empty table.
                string sql = bookId < 0
                    ? "INSERT INTO sysaf_BookMaster ([Site_Id], [Book_Description], [Book_Author], [Book_AuthorCode], [Book_HasPassword], [Book_Password]) VALUES (@p0, @p2, @p3, @p4, @p5, @p6) RETURNING *"
                    : "UPDATE sysaf_BookMaster SET [Book_Description] = @p2, [Book_Author] = @p3, [Book_AuthorCode] = @p4, [Book_HasPassword] = @p5, [Book_Password] = @p6 WHERE [Site_Id] = @p0 AND [Book_Id] = @p1 RETURNING *";
                return Db.Fill("BookDetails", sql, siteId, bookId, description, author, authorCode, hasPassword, password);
            }

            /// <summary>
            /// Matches by book id alone, whatever the site, and deletes only the book row; its
            /// categories are left to BookCategoryData.
            /// </summary>
            public string DeleteByBook(int bookId) { return Db.Exec("DELETE FROM sysaf_BookMaster WHERE [Book_Id] = @p0", bookId); }
        }

        public class BookCategoryData : Part
        {
            internal BookCategoryData(MasterDb db) : base(db) { View = new BookCategoryViewData(db); }
            public BookCategoryViewData View { get; }

            /// <summary>
            /// Sorting by Category_Id lists categories in creation order, since ids are assigned on
            /// insert.
            /// </summary>
            public DataSet SelectAll(int bookId) { return Db.Fill("BookCategoryDetails", "SELECT * FROM sysaf_BookCategories WHERE [Book_Id] = @p0 ORDER BY [Category_Id]", bookId); }

            public DataSet Update(int categoryId, int bookId, string description)
            {
                // The negative-id rule is the same; an update also rewrites Book_Id, so it can
                // move a category to another book.
                string sql = categoryId < 0
                    ? "INSERT INTO sysaf_BookCategories ([Book_Id], [Category_Description]) VALUES (@p1, @p2) RETURNING *"
                    : "UPDATE sysaf_BookCategories SET [Book_Id] = @p1, [Category_Description] = @p2 WHERE [Category_Id] = @p0 RETURNING *";
                return Db.Fill("BookCategoryDetails", sql, categoryId, bookId, description);
            }

            /// <summary>
            /// Removes only the category row; DeleteAll on the view part removes its views by
            /// category id.
            /// </summary>
            public string Delete(int categoryId) { return Db.Exec("DELETE FROM sysaf_BookCategories WHERE [Category_Id] = @p0", categoryId); }
        }

        public class BookCategoryViewData : Part
        {
            internal BookCategoryViewData(MasterDb db) : base(db) { }

            public DataSet SelectAll(int categoryId) { return Db.Fill("BookCategoryViewDetails", "SELECT * FROM sysaf_BookCategoryViews WHERE [Category_Id] = @p0 ORDER BY [View_Id]", categoryId); }

            public DataSet Update(int viewId, int categoryId, string description, string source)
            {
                // The update rewrites Category_Id, so a view can be moved to another category.
                string sql = viewId < 0
                    ? "INSERT INTO sysaf_BookCategoryViews ([Category_Id], [View_Description], [View_Source]) VALUES (@p1, @p2, @p3) RETURNING *"
                    : "UPDATE sysaf_BookCategoryViews SET [Category_Id] = @p1, [View_Description] = @p2, [View_Source] = @p3 WHERE [View_Id] = @p0 RETURNING *";
                return Db.Fill("BookCategoryViewDetails", sql, viewId, categoryId, description, source);
            }

            public string Delete(int viewId) { return Db.Exec("DELETE FROM sysaf_BookCategoryViews WHERE [View_Id] = @p0", viewId); }
            public string DeleteAll(int categoryId) { return Db.Exec("DELETE FROM sysaf_BookCategoryViews WHERE [Category_Id] = @p0", categoryId); }
        }

        public class CubeData : Part
        {
            /// <summary>
            /// Cubes are read-only here; their dimension and procedure links hang off the two child
            /// parts.
            /// </summary>
            internal CubeData(MasterDb db) : base(db) { CubeDimension = new CubeDimensionData(db); CubeProcedure = new CubeProcedureData(db); }
            public CubeDimensionData CubeDimension { get; }
            public CubeProcedureData CubeProcedure { get; }

            public DataSet SelectAll() { return Db.Fill("CubeDetails", "SELECT * FROM sysaf_CubeMaster ORDER BY [Cube_Name]"); }
            /// <summary>
            /// Exact name match; an unknown name gives an empty table rather than an error.
            /// </summary>
            public DataSet Select(string cubeName) { return Db.Fill("CubeDetails", "SELECT * FROM sysaf_CubeMaster WHERE [Cube_Name] = @p0", cubeName); }
        }

        public class CubeDimensionData : Part
        {
            internal CubeDimensionData(MasterDb db) : base(db) { }

            public DataSet Select(int cubeId)
            {
                // Goes through the sysaf_CubeDimensions link table and returns dimension master
                // columns only, one row per dimension linked to the cube.
                return Db.Fill("CubeDimensionDetails", "SELECT d.* FROM sysaf_CubeDimensions cd JOIN sysaf_DimensionMaster d ON d.[Dimension_Id] = cd.[Dimension_Id] WHERE cd.[Cube_Id] = @p0 ORDER BY d.[Dimension_Name]", cubeId);
            }

            public DataSet SelectByDimension(int dimensionId)
            {
                // The reverse link gives the cubes that use a dimension, ordered by cube name.
                return Db.Fill("CubeDimensionDetails", "SELECT c.* FROM sysaf_CubeDimensions cd JOIN sysaf_CubeMaster c ON c.[Cube_Id] = cd.[Cube_Id] WHERE cd.[Dimension_Id] = @p0 ORDER BY c.[Cube_Name]", dimensionId);
            }
        }

        public class CubeProcedureData : Part
        {
            internal CubeProcedureData(MasterDb db) : base(db) { }

            public DataSet Select(int cubeId)
            {
                // Procedures are joined on CubeProc_Id, so only procedures linked to the cube
                // appear.
                return Db.Fill("CubeProcedureDetails", "SELECT p.* FROM sysaf_CubeProcedures cp JOIN sysaf_ProcedureMaster p ON p.[CubeProc_Id] = cp.[CubeProc_Id] WHERE cp.[Cube_Id] = @p0 ORDER BY p.[CubeProc_StoredProcedure]", cubeId);
            }

            public DataSet SelectAll() { return Db.Fill("CubeProcedureDetails", "SELECT * FROM sysaf_ProcedureMaster ORDER BY [CubeProc_StoredProcedure]"); }

            public DataSet SelectByProcedure(int procedureId)
            {
                // The reverse link gives the cubes that use a procedure.
                return Db.Fill("CubeProcedureDetails", "SELECT c.* FROM sysaf_CubeProcedures cp JOIN sysaf_CubeMaster c ON c.[Cube_Id] = cp.[Cube_Id] WHERE cp.[CubeProc_Id] = @p0 ORDER BY c.[Cube_Name]", procedureId);
            }
        }

        public class DimensionData : Part
        {
            internal DimensionData(MasterDb db) : base(db) { }
            /// <summary>
            /// Plain lookups of the dimension master, either all rows or one exact name.
            /// </summary>
            public DataSet SelectAll() { return Db.Fill("DimensionDetails", "SELECT * FROM sysaf_DimensionMaster ORDER BY [Dimension_Name]"); }
            public DataSet Select(string dimensionName) { return Db.Fill("DimensionDetails", "SELECT * FROM sysaf_DimensionMaster WHERE [Dimension_Name] = @p0", dimensionName); }
        }

        public class FunctionData : Part
        {
            internal FunctionData(MasterDb db) : base(db) { }
            /// <summary>
            /// Read-only listing of sysaf_FunctionMaster sorted by Function_Name.
            /// </summary>
            public DataSet SelectAll() { return Db.Fill("FunctionDetails", "SELECT * FROM sysaf_FunctionMaster ORDER BY [Function_Name]"); }
        }

        public class TableData : Part
        {
            internal TableData(MasterDb db) : base(db) { }
            /// <summary>
            /// Read-only listing of sysaf_TableMaster sorted by Table_Name.
            /// </summary>
            public DataSet SelectAll() { return Db.Fill("TableDetails", "SELECT * FROM sysaf_TableMaster ORDER BY [Table_Name]"); }
        }

        public class ViewData : Part
        {
            internal ViewData(MasterDb db) : base(db) { }
            /// <summary>
            /// Read-only listing of sysaf_ViewMaster sorted by View_Name.
            /// </summary>
            public DataSet SelectAll() { return Db.Fill("ViewDetails", "SELECT * FROM sysaf_ViewMaster ORDER BY [View_Name]"); }
        }

        public class AnalysisObjectData : Part
        {
            /// <summary>
            /// Cubes and Dimensions manage this object's link tables.
            /// </summary>
            internal AnalysisObjectData(MasterDb db) : base(db) { Cubes = new AnalysisObjectCubesData(db); Dimensions = new AnalysisObjectDimensionsData(db); }
            public AnalysisObjectCubesData Cubes { get; }
            public AnalysisObjectDimensionsData Dimensions { get; }

            public DataSet SelectAll() { return Db.Fill("AnalysisObjectDetails", "SELECT * FROM sysaf_AnalysisObjectMaster ORDER BY [AnalysisObject_Id]"); }

            /// <summary>Every object of that name, standard first; callers pass false for the flag.</summary>
            public DataSet Select(string name, bool standardOnly)
            {
                // When the flag is true, only rows with AnalysisObject_Standard = 1 are kept. The
                // sort puts standard rows first and then orders by id, so the first row is the
                // standard object whenever one exists.
                return Db.Fill("AnalysisObjectDetails", "SELECT * FROM sysaf_AnalysisObjectMaster WHERE [AnalysisObject_Name] = @p0 AND (NOT @p1 OR [AnalysisObject_Standard] = 1) ORDER BY [AnalysisObject_Standard] DESC, [AnalysisObject_Id]", name, standardOnly);
            }

            public DataSet Update(int objectId, string name, string description, string packageName, short standard, int historyType, int historyPeriod)
            {
                // standard is a short because Select compares the column with 1; the negative-id
                // rule matches the other parts.
                string sql = objectId < 0
                    ? "INSERT INTO sysaf_AnalysisObjectMaster ([AnalysisObject_Name], [AnalysisObject_Description], [AnalysisObject_PackageName], [AnalysisObject_Standard], [AnalysisObject_HistoryType], [AnalysisObject_HistoryPeriod]) VALUES (@p1, @p2, @p3, @p4, @p5, @p6) RETURNING *"
                    : "UPDATE sysaf_AnalysisObjectMaster SET [AnalysisObject_Name] = @p1, [AnalysisObject_Description] = @p2, [AnalysisObject_PackageName] = @p3, [AnalysisObject_Standard] = @p4, [AnalysisObject_HistoryType] = @p5, [AnalysisObject_HistoryPeriod] = @p6 WHERE [AnalysisObject_Id] = @p0 RETURNING *";
                return Db.Fill("AnalysisObjectDetails", sql, objectId, name, description, packageName, standard, historyType, historyPeriod);
            }

            public string Delete(int objectId) { return Db.Exec("DELETE FROM sysaf_AnalysisObjectMaster WHERE [AnalysisObject_Id] = @p0", objectId); }
        }

        public class AnalysisObjectCubesData : Part
        {
            internal AnalysisObjectCubesData(MasterDb db) : base(db) { }

            public DataSet SelectByObject(int objectId)
            {
                // Adds the link's AnalysisObject_Id to each cube row, which SelectByCube does not
                // do.
                return Db.Fill("AnalysisObjectCubesDetails", "SELECT c.*, oc.[AnalysisObject_Id] FROM sysaf_AnalysisObjectCubes oc JOIN sysaf_CubeMaster c ON c.[Cube_Id] = oc.[Cube_Id] WHERE oc.[AnalysisObject_Id] = @p0 ORDER BY c.[Cube_Name]", objectId);
            }

            public DataSet SelectByCube(int cubeId)
            {
                return Db.Fill("AnalysisObjectCubesDetails", "SELECT o.* FROM sysaf_AnalysisObjectCubes oc JOIN sysaf_AnalysisObjectMaster o ON o.[AnalysisObject_Id] = oc.[AnalysisObject_Id] WHERE oc.[Cube_Id] = @p0 ORDER BY o.[AnalysisObject_Name]", cubeId);
            }

            /// <summary>
            /// Inserts one link per array element, so (5, {2, 7}) adds (5, 2) and (5, 7). Pairs
            /// already present are skipped, links missing from the array stay, and an empty array
            /// inserts nothing, so replacing the set needs Delete first. Without a column list, the
            /// table's first two columns must be object id then cube id.
            /// </summary>
            public string Update(int objectId, int[] cubeIds) { return Db.Exec("INSERT INTO sysaf_AnalysisObjectCubes SELECT @p0, unnest(@p1) ON CONFLICT DO NOTHING", objectId, cubeIds); }
            public string Delete(int objectId) { return Db.Exec("DELETE FROM sysaf_AnalysisObjectCubes WHERE [AnalysisObject_Id] = @p0", objectId); }
        }

        public class AnalysisObjectDimensionsData : Part
        {
            internal AnalysisObjectDimensionsData(MasterDb db) : base(db) { }

            /// <summary>
            /// Same rows as SelectByObject.
            /// </summary>
            public DataSet SelectAll(int objectId) { return SelectByObject(objectId); }

            public DataSet SelectByObject(int objectId)
            {
                return Db.Fill("AnalysisObjectDimensionsDetails", "SELECT d.*, od.[AnalysisObject_Id] FROM sysaf_AnalysisObjectDimensions od JOIN sysaf_DimensionMaster d ON d.[Dimension_Id] = od.[Dimension_Id] WHERE od.[AnalysisObject_Id] = @p0 ORDER BY d.[Dimension_Name]", objectId);
            }

            public DataSet SelectByDimension(int dimensionId)
            {
                return Db.Fill("AnalysisObjectDimensionsDetails", "SELECT o.* FROM sysaf_AnalysisObjectDimensions od JOIN sysaf_AnalysisObjectMaster o ON o.[AnalysisObject_Id] = od.[AnalysisObject_Id] WHERE od.[Dimension_Id] = @p0 ORDER BY o.[AnalysisObject_Name]", dimensionId);
            }

            /// <summary>
            /// Same insert-only behaviour as the cube links; existing dimension links are kept, so
            /// call Delete first to replace the set.
            /// </summary>
            public string Update(int objectId, int[] dimensionIds) { return Db.Exec("INSERT INTO sysaf_AnalysisObjectDimensions SELECT @p0, unnest(@p1) ON CONFLICT DO NOTHING", objectId, dimensionIds); }
            public string Delete(int objectId) { return Db.Exec("DELETE FROM sysaf_AnalysisObjectDimensions WHERE [AnalysisObject_Id] = @p0", objectId); }
        }

        public class TemplateData : Part
        {
            internal TemplateData(MasterDb db) : base(db) { Definitions = new TemplateDefinitionsData(db); }
            public TemplateDefinitionsData Definitions { get; }

            public DataSet SelectAll() { return Db.Fill("TemplateDetails", "SELECT * FROM sysaf_TemplateMaster ORDER BY [Template_Name], [Template_Id]"); }

            public DataSet Update(int templateId, string name, string description, short standard)
            {
                // The description argument is stored in Template_Target, and standard in
                // Template_Standard.
                string sql = templateId < 0
                    ? "INSERT INTO sysaf_TemplateMaster ([Template_Name], [Template_Target], [Template_Standard]) VALUES (@p1, @p2, @p3) RETURNING *"
                    : "UPDATE sysaf_TemplateMaster SET [Template_Name] = @p1, [Template_Target] = @p2, [Template_Standard] = @p3 WHERE [Template_Id] = @p0 RETURNING *";
                return Db.Fill("TemplateDetails", sql, templateId, name, description, standard);
            }

            public string Delete(int templateId) { return Db.Exec("DELETE FROM sysaf_TemplateMaster WHERE [Template_Id] = @p0", templateId); }
        }

        public class TemplateDefinitionsData : Part
        {
            internal TemplateDefinitionsData(MasterDb db) : base(db) { }

            public DataSet SelectAll(int templateId) { return Db.Fill("TemplateDefinitionsDetails", "SELECT * FROM sysaf_TemplateDefinitions WHERE [Template_Id] = @p0 ORDER BY [TemplateDefinitions_Id]", templateId); }

            public DataSet Update(int measureId, int templateId, string measureName, string expression)
            {
                // measureName goes to Template_Measured and expression to Template_OlapStatement;
                // updates can move a definition to another template.
                string sql = measureId < 0
                    ? "INSERT INTO sysaf_TemplateDefinitions ([Template_Id], [Template_Measured], [Template_OlapStatement]) VALUES (@p1, @p2, @p3) RETURNING *"
                    : "UPDATE sysaf_TemplateDefinitions SET [Template_Id] = @p1, [Template_Measured] = @p2, [Template_OlapStatement] = @p3 WHERE [TemplateDefinitions_Id] = @p0 RETURNING *";
                return Db.Fill("TemplateDefinitionsDetails", sql, measureId, templateId, measureName, expression);
            }

            public string Delete(int measureId) { return Db.Exec("DELETE FROM sysaf_TemplateDefinitions WHERE [TemplateDefinitions_Id] = @p0", measureId); }
            /// <summary>
            /// Removes all definitions of a template; the template row itself is deleted
            /// separately.
            /// </summary>
            public string DeleteByTemplate(int templateId) { return Db.Exec("DELETE FROM sysaf_TemplateDefinitions WHERE [Template_Id] = @p0", templateId); }
        }

        /// <summary>An operator's books: every book on the operator's sites, Enabled where granted.</summary>
        public class UserBookData : Part
        {
            internal UserBookData(MasterDb db) : base(db) { }

            /// <summary>
            /// Joins the operator's sites to the books on those sites. The LEFT JOIN keeps books
            /// with no grant, showing Enabled as false, so an operator on two sites holding 3 and 4
            /// books gets 7 rows.
            /// </summary>
            public DataSet SelectByUser(int userId)
            {
                return Db.Fill("UserBookDetails", "SELECT s.[Site_Id], s.[Site_Description], b.[Book_Id], b.[Book_Description], b.[Book_Author], b.[Book_AuthorCode], b.[Book_Password], COALESCE(ub.[Enabled], false) AS [Enabled] " +
                    "FROM sysaf_SiteUsers su JOIN sysaf_SiteMaster s ON s.[Site_Id] = su.[Site_Id] JOIN sysaf_BookMaster b ON b.[Site_Id] = s.[Site_Id] " +
                    "LEFT JOIN sysaf_UserBooks ub ON ub.[User_Id] = su.[User_Id] AND ub.[Site_Id] = s.[Site_Id] AND ub.[Book_Id] = b.[Book_Id] WHERE su.[User_Id] = @p0 ORDER BY s.[Site_Description], b.[Book_Description]", userId);
            }

            public DataSet SelectBySite(int siteId)
            {
                // The inner join returns only grant rows that exist for the site, with their
                // stored Enabled value.
                return Db.Fill("UserBookDetails", "SELECT u.[User_Code], ub.[Enabled], ub.[Book_Id] FROM sysaf_UserBooks ub JOIN sysaf_UserMaster u ON u.[User_Id] = ub.[User_Id] WHERE ub.[Site_Id] = @p0", siteId);
            }

            public string Update(DataTable userBooks)
            {
                // ExecRows takes the parameter values from userBooks. A new (user, site, book)
                // triple is inserted, and an existing one has only Enabled replaced by @p3. With
                // no column list, the values must follow the table's column order.
                return Db.ExecRows("INSERT INTO sysaf_UserBooks VALUES (@p0, @p1, @p2, @p3) ON CONFLICT ([User_Id], [Site_Id], [Book_Id]) DO UPDATE SET [Enabled] = @p3", userBooks);
            }
        }

        /// <summary>An operator's cubes: every cube on each of the operator's sites, Enabled where granted.</summary>
        public class UserCubeData : Part
        {
            internal UserCubeData(MasterDb db) : base(db) { }

            public DataSet SelectByUser(int userId)
            {
                // Cubes are not tied to a site, so the CROSS JOIN pairs every cube with every site
                // of the operator; 2 sites and 5 cubes give 10 rows, with Enabled false where no
                // grant exists.
                return Db.Fill("UserCubeDetails", "SELECT s.[Site_Id], s.[Site_Description], c.[Cube_Id], c.[Cube_Name], COALESCE(uc.[Enabled], false) AS [Enabled] " +
                    "FROM sysaf_SiteUsers su JOIN sysaf_SiteMaster s ON s.[Site_Id] = su.[Site_Id] CROSS JOIN sysaf_CubeMaster c " +
                    "LEFT JOIN sysaf_UserCubes uc ON uc.[User_Id] = su.[User_Id] AND uc.[Site_Id] = s.[Site_Id] AND uc.[Cube_Id] = c.[Cube_Id] WHERE su.[User_Id] = @p0 ORDER BY s.[Site_Description], c.[Cube_Name]", userId);
            }

            public string Update(DataTable userCubes)
            {
                // Upserts on (User_Id, Site_Id, Cube_Id), updating Enabled only, with parameters
                // taken from userCubes.
                return Db.ExecRows("INSERT INTO sysaf_UserCubes VALUES (@p0, @p1, @p2, @p3) ON CONFLICT ([User_Id], [Site_Id], [Cube_Id]) DO UPDATE SET [Enabled] = @p3", userCubes);
            }
        }

        /// <summary>An operator's templates: every template on each of the operator's sites, Enabled where granted.</summary>
        public class UserTemplateData : Part
        {
            internal UserTemplateData(MasterDb db) : base(db) { }

            public DataSet SelectByUser(int userId)
            {
                // Every template is paired with each of the operator's sites, like the cube query,
                // with missing grants shown as false.
                return Db.Fill("UserTemplateDetails", "SELECT s.[Site_Id], s.[Site_Description], t.[Template_Id], t.[Template_Name], t.[Template_Target], t.[Template_Standard], COALESCE(ut.[Enabled], false) AS [Enabled] " +
                    "FROM sysaf_SiteUsers su JOIN sysaf_SiteMaster s ON s.[Site_Id] = su.[Site_Id] CROSS JOIN sysaf_TemplateMaster t " +
                    "LEFT JOIN sysaf_UserTemplates ut ON ut.[User_Id] = su.[User_Id] AND ut.[Site_Id] = s.[Site_Id] AND ut.[Template_Id] = t.[Template_Id] WHERE su.[User_Id] = @p0 ORDER BY s.[Site_Description], t.[Template_Name]", userId);
            }

            public string Update(DataTable userTemplates)
            {
                // Upserts on (User_Id, Site_Id, Template_Id), updating Enabled only.
                return Db.ExecRows("INSERT INTO sysaf_UserTemplates VALUES (@p0, @p1, @p2, @p3) ON CONFLICT ([User_Id], [Site_Id], [Template_Id]) DO UPDATE SET [Enabled] = @p3", userTemplates);
            }
        }

        public class VariablesData : Part
        {
            internal VariablesData(MasterDb db) : base(db) { }

            public DataSet SelectAll() { return Db.Fill("VariableDetails", "SELECT * FROM sysaf_Variables ORDER BY [Variable_Name]"); }

            public DataSet Update(int variableId, string name, string description, string value)
            {
                // A negative id inserts a variable and any other id updates it; the written row is
                // returned.
                string sql = variableId < 0
                    ? "INSERT INTO sysaf_Variables ([Variable_Name], [Variable_Description], [Variable_Value]) VALUES (@p1, @p2, @p3) RETURNING *"
                    : "UPDATE sysaf_Variables SET [Variable_Name] = @p1, [Variable_Description] = @p2, [Variable_Value] = @p3 WHERE [Variable_Id] = @p0 RETURNING *";
                return Db.Fill("VariableDetails", sql, variableId, name, description, value);
            }

            public string Delete(int variableId) { return Db.Exec("DELETE FROM sysaf_Variables WHERE [Variable_Id] = @p0", variableId); }
        }

        public class DiagnosticData : Part
        {
            internal DiagnosticData(MasterDb db) : base(db) { }

            public DataSet SelectAll() { return Db.Fill("DiagnosticDetails", "SELECT * FROM sysaf_DiagnosticMaster ORDER BY [Diagnostic_Description]"); }
            public DataSet Select(string description) { return Db.Fill("DiagnosticDetails", "SELECT * FROM sysaf_DiagnosticMaster WHERE [Diagnostic_Description] = @p0", description); }

            public DataSet Update(int diagnosticId, string description, string type, string target, string returnType, bool standard, string script)
            {
                // On insert, the WITH step first deletes the stored standard diagnostic with the
                // same description, but only when the new one is standard (@p5), so a new standard
                // script replaces the old one while a non-standard insert deletes nothing.
                // PostgreSQL runs a data-modifying WITH even though nothing references it. Updates
                // do no such replacement.
                string sql = diagnosticId < 0
                    ? "WITH old AS (DELETE FROM sysaf_DiagnosticMaster WHERE @p5 AND [Diagnostic_StandardScript] AND [Diagnostic_Description] = @p1) INSERT INTO sysaf_DiagnosticMaster ([Diagnostic_Description], [Diagnostic_Type], [Diagnostic_Target], [Diagnostic_ReturnType], [Diagnostic_StandardScript], [Diagnostic_Script]) VALUES (@p1, @p2, @p3, @p4, @p5, @p6) RETURNING *"
                    : "UPDATE sysaf_DiagnosticMaster SET [Diagnostic_Description] = @p1, [Diagnostic_Type] = @p2, [Diagnostic_Target] = @p3, [Diagnostic_ReturnType] = @p4, [Diagnostic_StandardScript] = @p5, [Diagnostic_Script] = @p6 WHERE [Diagnostic_Id] = @p0 RETURNING *";
                return Db.Fill("DiagnosticDetails", sql, diagnosticId, description, type, target, returnType, standard, script);
            }

            public string Delete(int diagnosticId) { return Db.Exec("DELETE FROM sysaf_DiagnosticMaster WHERE [Diagnostic_Id] = @p0", diagnosticId); }
        }

        /// <summary>Stored scripts (SAN_Script), one row per type, name and SQL version; Update always upserts (callers pass id 0).</summary>
        public class ScriptData : Part
        {
            internal ScriptData(MasterDb db) : base(db) { }

            public DataSet Select(string scriptType, string scriptName)
            {
                // All SQL-version rows for the type and name, with the highest Script_Version
                // first.
                return Db.Fill("ScriptDetails", "SELECT * FROM SAN_Script WHERE [Script_Type] = @p0 AND [Script_Name] = @p1 ORDER BY [Script_Version] DESC", scriptType, scriptName);
            }

            public DataSet Update(int scriptId, string scriptType, string scriptName, string description, string sqlVersion, string content, string release, int version)
            {
                // Rows are keyed by type, name and SQL version. A repeat overwrites description,
                // content, release and version but keeps the key and id, and scriptId is bound as
                // @p0 without being used. Only the id and key columns come back.
                return Db.Fill("ScriptDetails", "INSERT INTO SAN_Script ([Script_Type], [Script_Name], [Script_Description], [Script_SQLVersion], [Script_Content], [Script_Release], [Script_Version]) VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7) " +
                    "ON CONFLICT ([Script_Type], [Script_Name], [Script_SQLVersion]) DO UPDATE SET [Script_Description] = @p3, [Script_Content] = @p5, [Script_Release] = @p6, [Script_Version] = @p7 RETURNING [Script_Id], [Script_Type], [Script_Name], [Script_SQLVersion]",
                    scriptId, scriptType, scriptName, description, sqlVersion, content, release, version);
            }
        }
    }
}
