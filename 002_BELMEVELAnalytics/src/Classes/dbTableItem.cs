/*
 * Holds in-memory models of database tables with their columns and indexes, plus lists of obsolete
 * tables, obsolete objects and company keys, built from XML elements and, for columns, also from
 * DataRows. A dbTableList makes one dbTableItem per child of its Tables root. Each table builds
 * its dbColumnList and, for Site tables, a dbIndexList, and each index builds its own column list
 * with the Index table type. Bracketed names and SQL column fragments are worked out on every read
 * from the stored fields, while a table's counts are captured once at construction. Each list
 * offers a name indexer that scans the items linearly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Xml.Linq;

namespace BELMEVEL.Analytics.Classes
{
    internal class dbTableList : List<dbTableItem>
    {
        /// <summary>
        /// Compares with case-sensitive ==, so "orders" does not find "Orders". The loop does not
        /// stop at a match, so with duplicate names the last one is returned, and null is returned
        /// when none match.
        /// </summary>
        internal dbTableItem this[string tableName]
        {
            get
            {
                dbTableItem tmpTable = null;

                foreach (dbTableItem aTable in this)
                {
                    if (aTable.BaseTableName == tableName)
                    {
                        tmpTable = aTable;
                    }
                }

                return tmpTable;
            }
        }

        #region Constructors

        internal dbTableList()
        {

        }

        /// <summary>
        /// Adds one item per direct child of the root Tables element, whatever the child is called.
        /// A document whose root is not Tables makes Element return null, and calling Elements on
        /// it throws.
        /// </summary>
        internal dbTableList(xmlTableType xmlType, XDocument tableDoc)
        {
            try
            {
                var qTables =
                    from table in tableDoc.Element("Tables").Elements()
                    select table;

                foreach (XElement aElement in qTables)
                {
                    this.Add(new dbTableItem(xmlType, aElement));
                }
            }
            catch
            {
                throw;
            }
        }

        #endregion

    }

    internal class dbTableItem
    {
        #region Properties

        internal xmlTableType TableType { get; set; }

        internal string BaseTableName { get; set; }

        internal string BaseTableNameUpper
        {
            get { return BaseTableName.ToUpper(); }
        }

        /// <summary>
        /// Wraps the name in square brackets for SQL, so Orders becomes [Orders]; an empty or null
        /// name gives an empty string rather than [].
        /// </summary>
        internal string BaseTableNameSafe
        {
            get
            {
                string safeTableName = string.Empty;
                if (!string.IsNullOrEmpty(BaseTableName))
                {
                    safeTableName = "[" + BaseTableName + "]";
                }
                return safeTableName;
            }
        }

        /// <summary>
        /// Only Belmevel tables have a stage name. A Belmevel table Orders gives Stage_Orders,
        /// while a Site table Orders gives an empty string, which in turn makes StageTableNameSafe
        /// empty.
        /// </summary>
        internal string StageTableName
        {
            get
            {
                string stageTableName = string.Empty;

                if (this.TableType == xmlTableType.Belmevel && !string.IsNullOrEmpty(BaseTableName))
                {
                    stageTableName = "Stage_" + BaseTableName;
                }

                return stageTableName;
            }
        }

        internal string StageTableNameSafe
        {
            get
            {
                string safeTableName = string.Empty;
                if (!string.IsNullOrEmpty(StageTableName))
                {
                    safeTableName = "[" + StageTableName + "]";
                }
                return safeTableName;
            }
        }

        /// <summary>
        /// Same rule as the stage name but with the Temp_ prefix, so a Belmevel table Orders gives
        /// Temp_Orders and [Temp_Orders], and a Site table gives empty strings.
        /// </summary>
        internal string TempTableName
        {
            get
            {
                string tempTableName = string.Empty;

                if (this.TableType == xmlTableType.Belmevel && !string.IsNullOrEmpty(BaseTableName))
                {
                    tempTableName = "Temp_" + BaseTableName;
                }

                return tempTableName;
            }
        }

        internal string TempTableNameSafe
        {
            get
            {
                string safeTableName = string.Empty;
                if (!string.IsNullOrEmpty(TempTableName))
                {
                    safeTableName = "[" + TempTableName + "]";
                }
                return safeTableName;
            }
        }

        /// <summary>
        /// The reverse case: only Site tables get this name, with a _Tmp suffix. A Site table
        /// Orders gives Orders_Tmp and [Orders_Tmp], while a Belmevel table gives empty strings.
        /// </summary>
        internal string TmpTableName
        {
            get
            {
                string tmpTableName = string.Empty;

                if (this.TableType == xmlTableType.Site && !string.IsNullOrEmpty(BaseTableName))
                {
                    tmpTableName = BaseTableName + "_Tmp";
                }

                return tmpTableName;
            }
        }

        internal string TmpTableNameSafe
        {
            get
            {
                string safeTableName = string.Empty;
                if (!string.IsNullOrEmpty(TmpTableName))
                {
                    safeTableName = "[" + TmpTableName + "]";
                }
                return safeTableName;
            }
        }

        /// <summary>
        /// For Site tables this holds the FieldId attribute and is compared with
        /// Helper.AnalyticsRelease to set NewTable; it stays empty for Belmevel tables.
        /// </summary>
        internal string InitialVersion { get; set; }

        // Belmevel Flags
        internal bool NewTable { get; set; }

        internal bool HasIdentityColumn { get; set; }

        internal bool TempConversionRequired { get; set; }

        internal bool ConversionRequired { get; set; }

        // Site Flags
        internal int RecordLength { get; set; }

        internal int KeyLength { get; set; }

        internal int ColumnCount { get; set; }

        internal int KeyColumnCount { get; set; }

        internal int IndexCount { get; set; }

        internal dbColumnList ColumnList { get; set; }

        internal dbColumnList customColumnList { get; set; }

        internal dbIndexList IndexList { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        internal dbTableItem() { }


        /// <summary>
        /// Table Constructor
        /// </summary>
        /// <param name="xmlType">The source of the table definition</param>
        /// <param name="aTable">Xml element holding the table definition</param>
        internal dbTableItem(xmlTableType xmlType, XElement aTable)
        {

            try
            {
                // Names, lengths and the new-table flag are reset first, so the fields that one
                // source does not read hold empty or zero values rather than null.
                this.TableType = xmlType;
                BaseTableName = InitialVersion = string.Empty;
                RecordLength = KeyLength = 0;
                this.NewTable = false;

                switch (this.TableType)
                {

                    case xmlTableType.Belmevel:

                        // Belmevel definitions read the name with ValueString and count as new
                        // when NewTable is Y in any letter case. They carry no index data, so the
                        // index list stays empty.
                        BaseTableName = aTable.ValueString("TableName", "", true);
                        
                        this.NewTable = string.Compare(aTable.ValueString("NewTable", "", true), "Y", true) == 0;

                        IndexList = new dbIndexList();
                        
                        break;
                    case xmlTableType.Site:

                        // Site definitions read the name, version and lengths from attributes.
                        BaseTableName = aTable.AttributeValueString("Name", "", true);

                        InitialVersion = aTable.AttributeValueString("FieldId", "", true);

                        // A Site table counts as new only when its FieldId equals
                        // Helper.AnalyticsRelease exactly.
                        this.NewTable = (InitialVersion == Helper.AnalyticsRelease);

                        RecordLength = aTable.AttributeValueInt("RecordLength", 0, true);

                        KeyLength = aTable.AttributeValueInt("KeyLength", 0, true);

                        // ** INDEXES

                        if (aTable.Element("Indexes") == null)
                        {
                            // The Indexes element is optional. Without it the table gets an empty
                            // index list, so IndexCount is 0 rather than failing on a null list.
                            IndexList = new dbIndexList();
                        }
                        else
                        {
                            IndexList = new dbIndexList(aTable.Element("Indexes").Elements());
                        }

                        break;
                }

                // Both sources require a Columns element: if it is absent, Element returns null
                // and calling Elements throws. The column list receives the base table name, which
                // decides NOT NULL for Dim_ tables in ColumnCreateDef.
                ColumnList =
                    new dbColumnList(
                        this.BaseTableName,
                        xmlType,
                        aTable.Element("Columns").Elements().ToList());

                // ** COLUMNS

                HasIdentityColumn = ColumnList.HasIdentity;

                // These counts are snapshots taken here, so later changes to ColumnList or
                // IndexList do not update them. For Belmevel tables KeyColumnCount is 0, because
                // their columns never set KeyFlag to K.
                ColumnCount = ColumnList.Count;

                KeyColumnCount = ColumnList.KeyColumnsByPosition.Count;

                IndexCount = IndexList.Count;
            }
            catch
            {
                throw;
            }
        }

        #endregion
    }

    internal class dbColumnList : List<dbColumnItem>
    {
        /// <summary>
        /// Same lookup rule as the table list: exact case-sensitive match, the last duplicate wins,
        /// and null is returned when nothing matches.
        /// </summary>
        internal dbColumnItem this[string columnName]
        {
            get
            {
                dbColumnItem tmpColumn = null;

                foreach (dbColumnItem aColumn in this)
                {
                    if (aColumn.ColumnName == columnName)
                    {
                        tmpColumn = aColumn;
                    }

                }

                return tmpColumn;
            }
        }

        /// <summary>
        /// Stops at the first identity column found and gives false for an empty list.
        /// </summary>
        internal bool HasIdentity
        {
            get
            {
                bool hasidentity = false;

                foreach (dbColumnItem aColumn in this)
                {
                    if (aColumn.IdentityColumn)
                    {
                        hasidentity = true;
                        break;
                    }
                }

                return hasidentity;
            }
        }

        /// <summary>
        /// Leaves out columns whose Sequence is 0, so Belmevel, index and DataRow-built columns,
        /// which never set it, never appear here. The rest are sorted ascending; sequences 3, 0, 1
        /// give the column with 1 and then the one with 3. List.Sort is not stable, so columns that
        /// share a sequence may come out in any order.
        /// </summary>
        internal List<dbColumnItem> ColumnsBySequence
        {
            get
            {
                List<dbColumnItem> aList = this.Where((c) => c.Sequence != 0).ToList();

                if (aList == null)
                {
                    aList = new List<dbColumnItem>();
                }
                else
                {
                    aList.Sort((c1, c2) => c1.Sequence.CompareTo(c2.Sequence));
                }

                return aList;
            }
        }

        /// <summary>
        /// Keeps only columns whose KeyFlag is exactly uppercase K and sorts them by KeyPosition;
        /// ties come out in no fixed order.
        /// </summary>
        internal List<dbColumnItem> KeyColumnsByPosition
        {
            get
            {
                List<dbColumnItem> aList = this.Where((c) => c.KeyFlag == "K").ToList();

                if (aList == null)
                {
                    aList = new List<dbColumnItem>();
                }
                else
                {
                    aList.Sort((c1, c2) => c1.KeyPosition.CompareTo(c2.KeyPosition));
                }

                return aList;
            }
        }

        #region Constructors

        internal dbColumnList()
        { }

        /// <summary>
        /// Every column except the last gets a comma suffix, so writing each column's text followed
        /// by its Suffix gives a comma-separated list. With three columns iLastItem is 2, so
        /// columns 0 and 1 get a comma and column 2 gets none. An empty list makes iLastItem -1 and
        /// adds nothing.
        /// </summary>
        internal dbColumnList(string parentTableName, xmlTableType xmlType, List<XElement> tableColumns)
        {
            try
            {
                int iLastItem = tableColumns.Count() - 1;

                for (int i = 0; i < tableColumns.Count(); i++)
                {
                    this.Add(new dbColumnItem(parentTableName, xmlType, tableColumns[i], (i == iLastItem)));
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Applies the same comma rule to columns read from DataRows.
        /// </summary>
        internal dbColumnList(string parentTableName, List<DataRow> tableColumns)
        {
            try
            {
                int iLastItem = tableColumns.Count() - 1;

                for (int i = 0; i < tableColumns.Count(); i++)
                {
                    this.Add(new dbColumnItem(parentTableName, tableColumns[i], (i == iLastItem)));
                }
            }
            catch
            {
                throw;
            }
        }

        #endregion
    }

    internal class dbColumnItem
    {
        #region Properties

        internal string ParentName { get; set; }

        internal string ColumnName { get; set; }

        internal string ColumnNameUpper
        {
            get { return ColumnName.ToUpper(); }
        }

        internal string ColumnNameSafe
        {
            get
            {
                string safeColumnName = string.Empty;
                if (!string.IsNullOrEmpty(ColumnName))
                {
                    safeColumnName = "[" + ColumnName + "]";
                }
                return safeColumnName;
            }
        }

        /// <summary>
        /// Builds a padded CREATE TABLE column line: the bracketed name is left-aligned in 25
        /// characters and the type in 20. An identity column Id of type int gives [Id], then INT
        /// IDENTITY(1,1), then NOT NULL. Otherwise key columns, and every column of a table whose
        /// name starts with Dim_, are NOT NULL, and the rest are NULL.
        /// </summary>
        internal string ColumnCreateDef
        {
            get
            {

                StringBuilder createDef = new StringBuilder();

                if (IdentityColumn)
                {
                    createDef.Append(string.Format("{0,-25} {1,-20} NOT NULL", ColumnNameSafe, DataTypeUpper + " IDENTITY(1,1)"));
                }
                else
                {
                    if (KeyFlag == "K" || ParentName.StartsWith("Dim_"))
                    {
                        createDef.Append(string.Format("{0,-25} {1,-20} NOT NULL", ColumnNameSafe, DataTypeUpper));
                    }
                    else
                    {
                        createDef.Append(string.Format("{0,-25} {1,-20} NULL", ColumnNameSafe, DataTypeUpper));
                    }
                }

                return createDef.ToString();

            }
        }

        /// <summary>
        /// Gives the SELECT expression that fills this column. New columns (NewColumn Y) get a
        /// constant: a blank for A and 0 for N, B and I. Existing and R columns read the source
        /// column: dates pass through unchanged, numbers turn null into 0, short text turns null
        /// into a blank, and longer text is also right-trimmed first. Any other type code, and a
        /// new D column, gives an empty string.
        /// </summary>
        internal string ColumnInsertDef
        {
            get
            {
                string insertDef = string.Empty;

                if (NewColumn == "Y")
                {
                    switch (AlphaNumericDate)
                    {
                        case "A":
                            // Inside a single-quoted SQL string literal the doubled quotes read as
                            // ' ', a one-space string.
                            insertDef = string.Format("'' '' AS {0}", ColumnNameSafe);
                            break;
                        case "N":
                        case "B":
                        case "I":
                            insertDef = string.Format("0 AS {0}", ColumnNameSafe);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    switch (AlphaNumericDate)
                    {
                        case "D":
                            insertDef = ColumnNameSafe;
                            break;
                        case "A":
                            // Text of 5 characters or fewer keeps its trailing spaces, because
                            // only the longer branch trims.
                            if (Length <= 5)
                            {
                                insertDef = string.Format("ISNULL({0},'' '')", ColumnNameSafe);
                            }
                            else
                            {
                                // NULLIF turns a value that is empty after RTRIM into NULL, so
                                // ISNULL then replaces it with the blank. For example 'abc   '
                                // becomes 'abc' and '   ' becomes ' '.
                                insertDef = string.Format("ISNULL(NULLIF(RTRIM({0}),''''),'' '')", ColumnNameSafe);
                            }
                            break;
                        case "N":
                        case "B":
                        case "I":
                            insertDef = string.Format("ISNULL({0},0)", ColumnNameSafe);
                            break;
                        default:
                            break;
                    }
                }

                return insertDef;
            }
        }

        internal string NewColumn { get; set; }

        internal string AlphaNumericDate { get; set; }
        /// <summary>
        /// K marks a key column. The value is compared case-sensitively and, unlike the type code,
        /// is not upper-cased when read.
        /// </summary>
        internal string KeyFlag { get; set; }
        internal string InitialVersion { get; set; }

        internal string ColumnDataType { get; set; }

        internal string DataType { get; set; }

        /// <summary>
        /// Upper-cased and trimmed for ColumnCreateDef, so " int " becomes INT.
        /// </summary>
        internal string DataTypeUpper
        {
            get { return DataType.ToUpper().Trim(); }
        }

        internal string Suffix { get; set; }

        internal string Collation { get; set; }
        internal string CustomCreateDef { get; set; }

        internal bool IdentityColumn { get; set; }

        internal bool NullableColumn { get; set; }

        internal bool GuidFlag { get; set; }

        internal int KeyPosition { get; set; }

        internal int Sequence { get; set; }

        internal int Length { get; set; }

        internal int Decimals { get; set; }

        #endregion

        #region Constructors

        internal dbColumnItem() { }

        internal dbColumnItem(string parentTableName, xmlTableType xmlType, XElement aColumn, bool LastColumn)
        {
            try
            {
                // Runs first so every field that the given source does not read stays empty, zero
                // or false rather than null.
                Initialize();

                ParentName = parentTableName;
                Suffix = (LastColumn ? "" : ",");
                string tmpNewColumn;

                switch (xmlType)
                {
                    case xmlTableType.Belmevel:

                        ColumnName = aColumn.ValueString(null, "", true);

                        AlphaNumericDate = aColumn.AttributeValueString("AlphaNumericDate", "", true).ToUpper();

                        DataType = aColumn.AttributeValueString("DataType", "", true);

                        Length = aColumn.AttributeValueInt("Length", 0, true);

                        Decimals = aColumn.AttributeValueInt("Decimals", 0, true);

                        tmpNewColumn = aColumn.AttributeValueString("NewColumn");

                        // Normalised to Y or R in any letter case; any other value, including a
                        // missing one, becomes N.
                        NewColumn = string.Compare(tmpNewColumn, "Y", true) == 0 ? "Y" :
                                    string.Compare(tmpNewColumn, "R", true) == 0 ? "R" :
                                    "N";

                        // True only when GuidFlag is G in any letter case.
                        GuidFlag = string.Compare(aColumn.AttributeValueString("GuidFlag"), "G", true) == 0;

                       ColumnDataType = aColumn.AttributeValueString("ColumnDataType");

                        break;

                    case xmlTableType.Site:

                        ColumnName = aColumn.AttributeValueString("Name", "", true);

                        AlphaNumericDate = aColumn.AttributeValueString("AlphaNumericDate", "", true).ToUpper();

                        DataType = aColumn.AttributeValueString("DataType", "", true);

                        Length = aColumn.AttributeValueInt("Length");

                        Decimals = aColumn.AttributeValueInt("Decimals");

                        KeyFlag = aColumn.AttributeValueString("KeyFlag");

                        // 6.1 is passed as the default for a missing FieldId. A column counts as
                        // new when its version starts with 7, so 7.0 gives Y and 6.1 gives N.
                        const string initialVersion = "6.1";
                        InitialVersion = aColumn.AttributeValueString("FieldId", initialVersion);
                        NewColumn = InitialVersion.Substring(0, 1) == "7" ? "Y" : "N";

                        KeyPosition = aColumn.AttributeValueInt("KeyPosition");

                        Sequence = aColumn.AttributeValueInt("Sequence");

                        // IsIdentity and IsNullable are each true only for Y in any letter case.
                        IdentityColumn = string.Compare(aColumn.AttributeValueString("IsIdentity"), "Y", true) == 0;

                        NullableColumn = string.Compare(aColumn.AttributeValueString("IsNullable"), "Y", true) == 0;

                        break;

                    case xmlTableType.Index:

                        // Index columns read only a name and KeyPart, which is stored as
                        // KeyPosition; KeyFlag stays empty.
                        ColumnName = aColumn.AttributeValueString("Name", "", true);

                        KeyPosition = aColumn.AttributeValueInt("KeyPart");

                        break;

                }

            }
            catch
            {
                throw;
            }

        }

        internal dbColumnItem(string parentTableName, DataRow aColumn, bool LastColumn)
        {
            try
            {
                Initialize();

                ParentName = parentTableName;
                Suffix = (LastColumn ? "" : ",");

                ColumnName = aColumn["ColumnName"].ToString().Trim();

                DataType = aColumn["DataType"].ToString().Trim();

                // True unless the Collation column holds N in any letter case. A row without one
                // of the named columns makes the DataRow indexer throw.
                NullableColumn = (string.Compare(aColumn["Collation"].ToString().Trim(), "N", true) != 0);

                Collation = aColumn["Collation"].ToString().Trim();
                // Brackets each occurrence of the column name in the custom definition, so
                // ColumnName Amt and CreateDef "Amt decimal(9,2)" give "[Amt] decimal(9,2)".
                CustomCreateDef = aColumn["CreateDef"].ToString().Trim().Replace(ColumnName, "[" + ColumnName + "]");

            }
            catch
            {
                throw;
            }

        }

        private void Initialize()
        {
            try
            {
                // Empty strings instead of null keep the Upper getters, the Safe getters and calls
                // such as ParentName.StartsWith from hitting a null reference.
                ParentName = ColumnName = NewColumn = AlphaNumericDate = KeyFlag = InitialVersion = ColumnDataType = DataType = Suffix = Collation = CustomCreateDef = string.Empty;
                KeyPosition = Sequence = Length = Decimals = 0;
                GuidFlag = IdentityColumn = NullableColumn = false;
            }
            catch
            {
                throw;
            }
        }

        #endregion
    }

    internal class dbIndexList : List<dbIndexItem>
    {
        /// <summary>
        /// Same lookup rule: exact case-sensitive name, the last duplicate wins, and null is
        /// returned when nothing matches.
        /// </summary>
        internal dbIndexItem this[string indexName]
        {
            get
            {

                dbIndexItem tmpIndex = null;

                foreach (dbIndexItem aIndex in this)
                {
                    if (aIndex.IndexName == indexName)
                    {
                        tmpIndex = aIndex;
                    }

                }

                return tmpIndex;
            }
        }

        #region Constructors

        internal dbIndexList()
        { }

        internal dbIndexList(IEnumerable<XElement> tableIndexes)
        {
            try
            {
                // Adds one item per element, in the order given.
                foreach (XElement aElement in tableIndexes)
                {
                    this.Add(new dbIndexItem(aElement));
                }

            }
            catch
            {
                throw;
            }
        }
        #endregion
    }

    internal class dbIndexItem
    {
        #region Properties

        internal string IndexName { get; set; }

        internal string IndexNameUpper
        {
            get { return IndexName.ToUpper(); }
        }

        internal string IndexNameSafe
        {
            get
            {
                string safeIdxName = string.Empty;
                if (!string.IsNullOrEmpty(IndexName))
                {
                    safeIdxName = "[" + IndexName + "]";
                }
                return safeIdxName;
            }
        }

        internal int KeyNumber { get; set; }

        internal bool IsPrimaryKey { get; set; }

        internal dbColumnList columnList { get; set; }

        #endregion

        #region Constructors

        internal dbIndexItem() { }

        internal dbIndexItem(XElement aIndex)
        {
            try
            {
                IndexName = aIndex.AttributeValueString("Name", "", true);

                KeyNumber = aIndex.AttributeValueInt("KeyNumber");

                // The index is the primary key only when PrimaryKey is Y in any letter case.
                IsPrimaryKey = string.Compare(aIndex.AttributeValueString("PrimaryKey"), "Y", true) == 0;
 
                // Requires an IndexColumns child; without one, Element returns null and this
                // throws. The columns' ParentName is the index name rather than the table name.
                columnList = new dbColumnList(IndexName, xmlTableType.Index, aIndex.Element("IndexColumns").Elements().ToList());

            }
            catch
            {
                throw;
            }
        }
        #endregion
    }

    internal class dbObsoleteTableList : List<dbObsoleteTableItem>
    {
        /// <summary>
        /// Exact case-sensitive match on TableName; the last duplicate wins, and null is returned
        /// when nothing matches.
        /// </summary>
        internal dbObsoleteTableItem this[string tableName]
        {
            get
            {

                dbObsoleteTableItem tmpObsolTable = null;

                foreach (dbObsoleteTableItem aTable in this)
                {
                    if (aTable.TableName == tableName)
                    {
                        tmpObsolTable = aTable;
                    }

                }

                return tmpObsolTable;
            }
        }

        #region Constructors

        internal dbObsoleteTableList()
        { }

        internal dbObsoleteTableList(XDocument obsoleteDoc)
        {
            try
            {
                // The root must be ObsoleteTables, and each child becomes one item.
                var qTables =
                    from obsItem in obsoleteDoc.Element("ObsoleteTables").Elements()
                    select obsItem;

                foreach (XElement aElement in qTables)
                {
                    this.Add(new dbObsoleteTableItem(aElement));
                }

            }
            catch
            {
                throw;
            }
        }
        #endregion
    }

    internal class dbObsoleteTableItem
    {
        #region Properties

        internal string TableName { get; set; }

        internal string TableNameUpper
        {
            get { return TableName.ToUpper(); }
        }

        internal string SafeTableName
        {
            get
            {
                string safeTableName = string.Empty;
                if (!string.IsNullOrEmpty(TableName))
                {
                    safeTableName = "[" + TableName + "]";
                }
                return safeTableName;
            }
        }

        /// <summary>
        /// Unlike dbTableItem, the Stage_ and Temp_ names here do not depend on any source type and
        /// are empty only when TableName is empty; Orders gives Stage_Orders and [Stage_Orders].
        /// </summary>
        internal string StageTableName
        {
            get
            {
                string stageTableName = string.Empty;
                if (!string.IsNullOrEmpty(TableName))
                {
                    stageTableName = "Stage_" + TableName;
                }
                return stageTableName;
            }
        }

        internal string SafeStageTableName
        {
            get
            {
                string safeStageTableName = string.Empty;
                if (!string.IsNullOrEmpty(StageTableName))
                {
                    safeStageTableName = "[" + StageTableName + "]";
                }
                return safeStageTableName;
            }
        }

        internal string TempTableName
        {
            get
            {
                string tempTableName = string.Empty;
                if (!string.IsNullOrEmpty(TableName))
                {
                    tempTableName = "Temp_" + TableName;
                }
                return tempTableName;
            }
        }

        internal string SafeTempTableName
        {
            get
            {
                string safeTempTableName = string.Empty;
                if (!string.IsNullOrEmpty(TempTableName))
                {
                    safeTempTableName = "[" + TempTableName + "]";
                }
                return safeTempTableName;
            }
        }

        #endregion

        #region Constructor

        internal dbObsoleteTableItem(XElement obsItem)
        {
            try
            {
                // Reads the name with ValueString, passing an empty default.
                TableName = obsItem.ValueString("TableName", "", true);

            }
            catch
            {
                throw;
            }
        }

        #endregion
    }

    internal class dbObsoleteObjectList : List<dbObsoleteObjectItem>
    {
        /// <summary>
        /// Needs both the table name and the object name to match exactly. With duplicate pairs the
        /// last one wins, and null is returned when nothing matches.
        /// </summary>
        internal dbObsoleteObjectItem this[string tableName, string objectName]
        {
            get
            {

                dbObsoleteObjectItem tmpObsolTable = null;

                foreach (dbObsoleteObjectItem aObject in this)
                {
                    if (aObject.TableName == tableName && aObject.ObjectName == objectName)
                    {
                        tmpObsolTable = aObject;
                    }

                }

                return tmpObsolTable;
            }
        }

        #region Constructors

        internal dbObsoleteObjectList()
        { }

        internal dbObsoleteObjectList(XDocument obsoleteDoc)
        {
            try
            {
                // The root must be ObsoleteObjects, and each child becomes one item.
                var qObjects =
                    from obsItem in obsoleteDoc.Element("ObsoleteObjects").Elements()
                    select obsItem;

                foreach (XElement aElement in qObjects)
                {
                    this.Add(new dbObsoleteObjectItem(aElement));
                }

            }
            catch
            {
                throw;
            }
        }
        #endregion
    }

    internal class dbObsoleteObjectItem
    {
        #region Properties

        internal string TableName { get; set; }

        internal string TableNameUpper
        {
            get { return TableName.ToUpper(); }
        }

        internal string SafeTableName
        {
            get
            {
                string safeTableName = string.Empty;
                if (!string.IsNullOrEmpty(TableName))
                {
                    safeTableName = "[" + TableName + "]";
                }
                return safeTableName;
            }
        }

        internal string StageTableName
        {
            get
            {
                string stageTableName = string.Empty;
                if (!string.IsNullOrEmpty(TableName))
                {
                    stageTableName = "Stage_" + TableName;
                }
                return stageTableName;
            }
        }

        internal string SafeStageTableName
        {
            get
            {
                string safeStageTableName = string.Empty;
                if (!string.IsNullOrEmpty(StageTableName))
                {
                    safeStageTableName = "[" + StageTableName + "]";
                }
                return safeStageTableName;
            }
        }

        internal string TempTableName
        {
            get
            {
                string tempTableName = string.Empty;
                if (!string.IsNullOrEmpty(TableName))
                {
                    tempTableName = "Temp_" + TableName;
                }
                return tempTableName;
            }
        }

        internal string SafeTempTableName
        {
            get
            {
                string safeTempTableName = string.Empty;
                if (!string.IsNullOrEmpty(TempTableName))
                {
                    safeTempTableName = "[" + TempTableName + "]";
                }
                return safeTempTableName;
            }
        }

        internal string ObjectName { get; set; }

        internal string ObjectType { get; set; }

        #endregion

        #region Constructor

        internal dbObsoleteObjectItem(XElement obsItem)
        {
            try
            {
                // Table, object name and object type are each read with ValueString, passing an
                // empty default.
                TableName = obsItem.ValueString("TableName", "", true);

                ObjectName = obsItem.ValueString("ObjectName", "", true);

                ObjectType = obsItem.ValueString("ObjectType", "", true);
            }
            catch
            {
                throw;
            }
        }

        #endregion
    }

    internal class dbCompanyKeyList : List<dbCompanyKeyItem>
    {
        /// <summary>
        /// Matches CompanyCode exactly and case-sensitively; the last duplicate wins, and null is
        /// returned when nothing matches.
        /// </summary>
        internal dbCompanyKeyItem this[string companyCode]
        {
            get
            {

                dbCompanyKeyItem tmpCompItem = null;

                foreach (dbCompanyKeyItem aComp in this)
                {
                    if (aComp.CompanyCode == companyCode)
                    {
                        tmpCompItem = aComp;
                    }

                }

                return tmpCompItem;
            }
        }

        #region Constructors

        internal dbCompanyKeyList()
        { }

        internal dbCompanyKeyList(XDocument companyDoc)
        {
            try
            {
                // The root must be Companies, and each child becomes one item.
                var qCompanies =
                    from aComp in companyDoc.Element("Companies").Elements()
                    select aComp;

                foreach (XElement aElement in qCompanies)
                {
                    this.Add(new dbCompanyKeyItem(aElement));
                }

            }
            catch
            {
                throw;
            }
        }
        #endregion
    }
}
