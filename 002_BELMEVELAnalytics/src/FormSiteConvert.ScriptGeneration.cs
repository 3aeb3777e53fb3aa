/*
 * Builds the T-SQL text that re-creates analytics tables, plus small helpers the form uses around
 * that work. The SQLScript methods append to one StringBuilder passed by ref, so the caller
 * controls script order: header, drop, begin transaction, table creation, indexes, then the insert
 * that copies rows from the base table into the temporary table. The insert step picks a select
 * expression for each column, sending some fact tables through their own builders, such as the
 * debtors one, which can swap in a numeric-key expression. The return checkers look for error text
 * in script results, raise it as an exception and, in one case, record it through
 * UpdateColumnValue. Every method logs exceptions through LogClass when logging is on and rethrows
 * them; most also log their start and end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Text;

namespace BELMEVEL.Analytics
{
    public partial class FormSiteConvert
    {

        #region Global Subroutines and Functions

        /// <summary>
        /// Raises an exception when the return text carries a BELMEVELAnalytics/ErrorMessage
        /// element. Otherwise it does nothing.
        /// </summary>
        private void CheckBoReturnString(string ReturnString)
        {
            // Defaults to now, but is replaced by the value WriteMethodStart returns when logging
            // is on, so the exception and end entries measure from the same start point.
            System.DateTime startTime = System.DateTime.Now;
            const String _methodName = "CheckBoReturnString";

            //Log method start
            if (LogClass.LogRequired) startTime = LogClass.WriteMethodStart(ClassName, _methodName);

            //Start main function code
            try
            {
                // A cheap substring test runs before any parsing, so results without both words
                // skip XML loading entirely and return without effect.
                if (ReturnString.Contains("BELMEVELAnalytics") && ReturnString.Contains("ErrorMessage"))
                {
                    System.Xml.XmlDocument myXML = new System.Xml.XmlDocument();
                    string errorMessage = string.Empty;
                    // Parse errors are swallowed here on purpose: if the text is not well-formed
                    // XML, errorMessage stays empty and nothing is thrown, even though both words
                    // appeared.
                    try
                    {
                        myXML.LoadXml(ReturnString);
                        // The leading "//" makes the path match the element anywhere in the
                        // document; only the first match is read.
                        if (myXML.SelectSingleNode("//BELMEVELAnalytics/ErrorMessage") != null)
                            errorMessage = myXML.SelectSingleNode("//BELMEVELAnalytics/ErrorMessage").InnerText;
                    }
                    catch
                    {
                    }

                    // An ErrorMessage element that exists but has no text also leaves this empty,
                    // so no exception is raised for it.
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        if (LogClass.LogRequired) LogClass.WriteMethodMessage(ClassName, _methodName, errorMessage);
                        // The throw happens inside the outer try, so the catch below logs it as an
                        // exception before rethrowing it to the caller.
                        throw (new System.Exception(errorMessage));
                    }
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, _methodName, ex.Message, startTime);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
            finally //Log Method End
            {
                // The finally block runs on both the success and the exception path, so the end
                // entry is written after any exception entry.
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, _methodName, startTime);
            }
        }
        /// <summary>
        /// Accepts either XML text or a DataSet returned by a script run, pulls out its first error
        /// message, records it through UpdateColumnValue and throws only when ThrowError is set. A
        /// non-empty ClientError is put before the server message with a blank line between, for
        /// example "Could not truncate X" and "Permission denied" become "Could not truncate X", an
        /// empty line, then "Permission denied".
        /// </summary>
        private void CheckReturnString(object ScriptReturn, bool ThrowError, string ClientError = "")
        {
            System.DateTime startTime = System.DateTime.Now;
            const String _methodName = "CheckReturnString";

            //Log method start
            if (LogClass.LogRequired) startTime = LogClass.WriteMethodStart(ClassName, _methodName, ThrowError);

            //Start main function body
            try
            {
                string errorMessage = string.Empty;
                // The exact-type comparison means only a plain string or a plain DataSet is
                // examined; any other object passes through with no error found. A null
                // ScriptReturn throws when GetType is called.
                if (ScriptReturn.GetType() == typeof(string) && ((string)ScriptReturn).Contains("ErrorTable"))
                {
                    System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    xmlDoc.LoadXml((string)ScriptReturn);
                    // Unlike CheckBoReturnString, a load failure or a missing node is not caught
                    // locally; the resulting exception reaches the outer catch and is rethrown.
                    errorMessage = xmlDoc.SelectSingleNode("//ErrorTable/ErrorMessage").InnerText;
                }
                // The DataSet table indexer returns null when no table of that name exists, which
                // is what this test relies on.
                if (ScriptReturn.GetType() == typeof(System.Data.DataSet) && ((System.Data.DataSet)ScriptReturn).Tables["ErrorTable"] != null)
                {
                    // Only the ErrorMessage column of the first row is read; any further error
                    // rows are ignored.
                    errorMessage = ((System.Data.DataSet)ScriptReturn).Tables["ErrorTable"].Rows[0]["ErrorMessage"].ToString();
                }
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    // The error is recorded before the ThrowError check, so it is stored even when
                    // the caller asked not to throw.
                    UpdateColumnValue(COLUMN_ERROR, errorMessage);
                    if (ThrowError)
                    {
                        throw (new System.Exception(string.IsNullOrEmpty(ClientError) ? errorMessage : ClientError + System.Environment.NewLine + System.Environment.NewLine + errorMessage));
                    }
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, _methodName, ex.Message, startTime);
                throw;
            }
            finally //LOG end of method
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, _methodName, startTime);
            }
        }
        /// <summary>
        /// Returns the time since startTime as hours:minutes:seconds.hundredths and, through ref,
        /// resets the caller's variable to now, so repeated calls with the same variable give
        /// consecutive lap times. Only exceptions are logged here, not start or end.
        /// </summary>
        private string GetElapsedTime(ref System.DateTime startTime)
        {
            System.DateTime methodStartTime = System.DateTime.Now;
            string _methodName = "GetElapsedTime";
            //Start main function body
            try
            {
                System.DateTime endTime = System.DateTime.Now;
                System.TimeSpan timeTaken = endTime.Subtract(startTime);
                // Hours is the hour component of the span, 0 to 23, so whole days are not shown.
                // Example: 1 h 2 min 3 s 456 ms gives "01:02:03.45", because 456 / 10 is 45 in
                // integer division.
                string _returnValue = string.Format("{0:00}:{1:00}:{2:00}.{3:00}", timeTaken.Hours, timeTaken.Minutes, timeTaken.Seconds, timeTaken.Milliseconds / 10);
                // The reset takes a fresh Now after endTime was read, so the time spent formatting
                // falls outside both laps.
                startTime = System.DateTime.Now;

                return _returnValue;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, _methodName, ex.Message, methodStartTime);
                throw;
            }
        }
        /// <summary>
        /// Merges the platform's invalid path characters and invalid file-name characters into one
        /// list without duplicates. Path characters come first, in their original order, followed
        /// by any file-name characters not already present.
        /// </summary>
        private List<char> GetInvalidChars()
        {
            System.DateTime startTime = System.DateTime.Now;
            const String _methodName = "GetInvalidChars";

            //Log method start
            if (LogClass.LogRequired) startTime = LogClass.WriteMethodStart(ClassName, _methodName);

            //Start main function body
            try
            {

                char[] badChars = System.IO.Path.GetInvalidPathChars();
                char[] badFile = System.IO.Path.GetInvalidFileNameChars();

                List<char> uniqueChrList = new List<char>();
                for (int i = 0; i < badChars.Length; i++)
                {
                    // List.Contains is a linear search, which keeps duplicates out because both
                    // arrays are short.
                    if (!uniqueChrList.Contains(badChars[i]))
                        uniqueChrList.Add(badChars[i]);
                }
                for (int i = 0; i < badFile.Length; i++)
                {
                    if (!uniqueChrList.Contains(badFile[i]))
                        uniqueChrList.Add(badFile[i]);
                }
                return uniqueChrList;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, _methodName, ex.Message, startTime);
                throw;
            }
            finally //LOG end of method
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, _methodName, startTime);
            }
        }
        /// <summary>
        /// Turns a short object-type code into a readable label. Matching is exact and
        /// case-sensitive, so "c", an unknown code or null all give an empty string rather than an
        /// error.
        /// </summary>
        private string GetObjectTypeName(string ObjectType)
        {
            System.DateTime startTime = System.DateTime.Now;
            const String _methodName = "GetObjectTypeName";

            //Log method start
            if (LogClass.LogRequired) startTime = LogClass.WriteMethodStart(ClassName, _methodName, ObjectType);

            //Start main function body
            try
            {
                string objectName = string.Empty;
                switch (ObjectType)
                {
                    case "C":
                        objectName = "Computed column";
                        break;
                    case "CC":
                        objectName = "Check constraint";
                        break;
                    case "DC":
                        objectName = "Default constraint";
                        break;
                    case "F":
                        objectName = "Foreign key";
                        break;
                    case "I":
                        objectName = "Index";
                        break;
                    case "TR":
                        objectName = "Trigger";
                        break;
                    case "V":
                        objectName = "View";
                        break;
                }

                return objectName;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, _methodName, ex.Message, startTime);
                throw;
            }
            finally //LOG end of method
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, _methodName, startTime);
            }
        }

        /// <summary>
        /// Creates a new command-bar global settings object, replacing any earlier instance held in
        /// myCommandBar, and assigns it the license string returned by the license helper.
        /// </summary>
        private void SetLicense()
        {
            System.DateTime startTime = System.DateTime.Now;
            const String _methodName = "SetLicense";

            //Log method start
            if (LogClass.LogRequired) startTime = LogClass.WriteMethodStart(ClassName, _methodName);

            //Start main function body
            try
            {
                this.myCommandBar = new XtremeCommandBars.CommandBarsGlobalSettingsClass();
                this.myCommandBar.License = BELMEVEL.Analytics.Classes.Codejock.Licenses.CommandBar();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, _methodName, ex.Message, startTime);
                throw;
            }
            finally //LOG end of method
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, _methodName, startTime);
            }
        }
        /// <summary>
        /// Empties the named table if it exists, using the form's connection settings, and throws
        /// with message 436 if the server reports an error. A null name is treated as empty, so the
        /// existence check finds nothing and no table is truncated.
        /// </summary>
        private void TruncateTable(string tableName)
        {
            System.DateTime methodStartTime = DateTime.Now;
            string _methodName = "TruncateTable";
            if (LogClass.LogRequired) methodStartTime = LogClass.WriteMethodStart(ClassName, _methodName, tableName);
            try
            {
                string safeTableName = tableName ?? string.Empty;
                // The name is escaped twice in different ways: single quotes are doubled for the
                // string literal and closing brackets are doubled for the bracketed identifier.
                // Example: Sales]X' becomes 'Sales]X''' in the WHERE clause and [Sales]]X'] after
                // TRUNCATE TABLE.
                string returnValue = BELMEVEL.Analytics.Classes.ServerUtilityTasks.RunSqlScript(this.SqlServer, this.UseNtSecurity, this.LoginId, this.Password, this.SQLDb, string.Format("IF EXISTS(SELECT name FROM sys.tables WHERE name = '{0}') TRUNCATE TABLE [{1}]", safeTableName.Replace("'", "''"), safeTableName.Replace("]", "]]")), false, WebServicePath);
                // The unescaped original name, which may be null, is passed into the client
                // message that goes before the server's error text.
                CheckReturnString(returnValue, true, BELMEVEL.Analytics.Classes.MsgClass.Item(436, new string[] { tableName }));
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, _methodName, ex.Message, methodStartTime);
                throw;
            }
            finally //Log Method End
            {
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, _methodName, methodStartTime);
            }
        }
        #endregion


        #region SQLScript Subroutines and Functions

        /// <summary>
        /// Writes the opening block for one table's re-creation: a SQL comment, a PRINT for
        /// progress, and an update of its DiagTables row to status 1 with message 'Re-creating',
        /// the current start date and a cleared end date.
        /// </summary>
        private void SQLScriptAddHeader(ref System.Text.StringBuilder tempStr, string TableName)
        {
            System.DateTime startTime = System.DateTime.Now;
            const String _methodName = "SQLScriptAddHeader";
            try
            {
                tempStr.AppendLine(string.Format("--Re-creating Table '{0}'", TableName));
                tempStr.AppendLine(string.Format("PRINT 'Starting re-creation of Table {0}.'", TableName));
                // Append rather than AppendLine, so the WHERE clause below continues on the same
                // line as the UPDATE.
                tempStr.Append("UPDATE DiagTables SET ConvStatus = 1,ConvMessage = 'Re-creating',StartDate = GetDate(),EndDate = NULL");
                tempStr.AppendLine(string.Format(" WHERE TableName = '{0}'", TableName));
                // GO is a batch separator read by SQL client tools rather than by the server, so
                // this header ends up as a batch of its own.
                tempStr.AppendLine("GO");
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, _methodName, ex.Message, startTime);
                throw;
            }
        }

        /// <summary>
        /// Emits a conditional DROP TABLE. TableName is used as the string literal in the
        /// INFORMATION_SCHEMA lookup and SafeTableName as the identifier being dropped. The prefix
        /// is placed before each emitted line, so the block can be indented inside an outer
        /// statement.
        /// </summary>
        private void SQLScriptDropTable(ref System.Text.StringBuilder tempStr, string TableName, string SafeTableName, string prefix = "")
        {
            System.DateTime startTime = System.DateTime.Now;
            const String _methodName = "SQLScriptDropTable";
            try
            {
                tempStr.Append(prefix + "IF (SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES");
                // The prefix also appears mid-line here, before WHERE, where it only adds spacing
                // after the text appended above.
                tempStr.AppendLine(string.Format("{0}  WHERE TABLE_NAME = '{1}') <> 0", prefix, TableName));
                tempStr.AppendLine(prefix + "BEGIN");
                tempStr.AppendLine(string.Format("{0}  DROP TABLE {1}", prefix, SafeTableName));
                tempStr.AppendLine(prefix + "END");
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, _methodName, ex.Message, startTime);
                throw;
            }
        }

        /// <summary>
        /// Opens a transaction and a TRY block and leaves both open; the script is only valid T-SQL
        /// once later text ends the TRY block, adds a CATCH block and ends the transaction.
        /// </summary>
        private void SQLScriptBeginTransaction(ref System.Text.StringBuilder tempStr)
        {
            System.DateTime startTime = System.DateTime.Now;
            const String _methodName = "SQLScriptBeginTransaction";
            try
            {
                tempStr.AppendLine("BEGIN TRANSACTION");
                tempStr.AppendLine("BEGIN TRY");
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, _methodName, ex.Message, startTime);
                throw;
            }
        }

        /// <summary>
        /// Defines the temporary table with every column nullable: a leading Company_Id, each
        /// column from the list, then TimeStamp, DateValidFrom and DateValidTo. The last line has
        /// no comma, which closes the column list.
        /// </summary>
        private void SQLScriptCreateTempTable(ref System.Text.StringBuilder tempStr, BELMEVEL.Analytics.Classes.dbTableItem aTable)
        {
            System.DateTime startTime = System.DateTime.Now;
            const String _methodName = "SQLScriptCreateTempTable";

            try
            {
                string TempTableName = aTable.TempTableName;
                // The temporary table name is bracketed here directly, while the column names come
                // already escaped through ColumnNameSafe.
                tempStr.AppendLine(string.Format("  CREATE TABLE [{0}] (", TempTableName));
                tempStr.AppendLine("    [Company_Id]              BIGINT               NULL,");

                foreach (BELMEVEL.Analytics.Classes.dbColumnItem columnItem in aTable.ColumnList)
                {
                    // The {0,-25} and {1,-20} widths only pad names and types into aligned
                    // columns; longer values are not cut, they push the rest of the line along.
                    tempStr.AppendLine(
                        string.Format("    {0,-25} {1,-20} NULL,", columnItem.ColumnNameSafe, columnItem.DataType.ToUpper()));
                }

                tempStr.AppendLine("    [TimeStamp]               BIGINT               NULL,");
                tempStr.AppendLine("    [DateValidFrom]           DATETIME             NULL,");
                tempStr.AppendLine("    [DateValidTo]             DATETIME             NULL");
                tempStr.AppendLine("  )");
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, _methodName, ex.Message, startTime);
                throw;
            }
        }

        private void SQLScriptCreateTmpTable(ref System.Text.StringBuilder tempStr, BELMEVEL.Analytics.Classes.dbTableItem Table)
        {

            System.DateTime startTime = System.DateTime.Now;
            const String _methodName = "SQLScriptCreateTmpTable";

            try
            {

                // Defines the tmp table in three parts: the ordinary columns, the custom columns,
                // then an optional clustered primary key.
                tempStr.AppendLine(string.Format("  CREATE TABLE {0}(", Table.TmpTableNameSafe));

                //Add columns

                int lastIndex = Table.ColumnList.ColumnsBySequence.Count() - 1;

                foreach (BELMEVEL.Analytics.Classes.dbColumnItem Column in Table.ColumnList)
                {
                    // A non-empty Suffix is appended as is and takes the place of the comma
                    // decision for that line.
                    if (!string.IsNullOrEmpty(Column.Suffix))
                    {
                        //this will not add a comma
                        tempStr.AppendLine("    " + Column.ColumnCreateDef + Column.Suffix);
                    }
                    else if (Table.KeyColumnCount > 0 || Table.customColumnList.Count() > 0)
                    {
                        // Without a suffix, a comma is added only if something follows the
                        // ordinary columns, that is a key constraint or custom columns. Example:
                        // with a key present, "[Amount] DECIMAL(18,2)" is written as "[Amount]
                        // DECIMAL(18,2),".
                        tempStr.AppendLine("    " + Column.ColumnCreateDef + ",");
                    }
                    else
                    {
                        tempStr.AppendLine("    " + Column.ColumnCreateDef);
                    }
                }

                // Custom columns use CustomCreateDef, and only a following key constraint earns
                // them a comma.
                foreach (BELMEVEL.Analytics.Classes.dbColumnItem CustomColumn in Table.customColumnList)
                {
                    if (!string.IsNullOrEmpty(CustomColumn.Suffix))
                    {
                        //this will not add a comma
                        tempStr.AppendLine("    " + CustomColumn.CustomCreateDef + CustomColumn.Suffix);
                    }
                    else if (Table.KeyColumnCount > 0)
                    {
                        tempStr.AppendLine("    " + CustomColumn.CustomCreateDef + ",");
                    }
                    else
                    {
                        tempStr.AppendLine("    " + CustomColumn.CustomCreateDef);
                    }
                }

                //Add constraints
                if (Table.KeyColumnCount > 0)
                {
                    // The constraint name is built from the plain base table name, while the key
                    // columns below use their escaped names.
                    tempStr.AppendLine(string.Format("    CONSTRAINT [PK_{0}7] PRIMARY KEY CLUSTERED(", Table.BaseTableName));
                    lastIndex = Table.KeyColumnCount - 1;
                    // Keys are listed in position order, ascending. The comma is left off at index
                    // KeyColumnCount - 1. Example: three key columns get commas after the first
                    // two only.
                    for (int i = 0; i < Table.ColumnList.KeyColumnsByPosition.Count; i++)
                    {
                        tempStr.AppendLine(string.Format("      {0} ASC{1}", Table.ColumnList.KeyColumnsByPosition[i].ColumnNameSafe, (i == lastIndex ? "" : ",")));
                    }
                    tempStr.AppendLine("    ) ON [PRIMARY]");
                }

                tempStr.AppendLine("  )");

            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, _methodName, ex.Message, startTime);
                throw;
            }
        }

        /// <summary>
        /// Adds a CREATE INDEX statement for each index in the list that is not the primary key,
        /// since the key is already defined in the table body. Nothing is written when IndexCount
        /// is zero.
        /// </summary>
        private void SQLScriptCreateAddIndexes(ref System.Text.StringBuilder tempStr, BELMEVEL.Analytics.Classes.dbTableItem Table)
        {
            System.DateTime startTime = System.DateTime.Now;
            const String _methodName = "SQLScriptCreateAddIndexes";

            try
            {
                if (Table.IndexCount > 0)
                {
                    foreach (BELMEVEL.Analytics.Classes.dbIndexItem Index in Table.IndexList)
                    {
                        if (!Index.IsPrimaryKey)
                        {//Add Index
                            tempStr.AppendLine("");
                            // Every index emitted here is declared UNIQUE, and it is created on
                            // BaseTableNameSafe rather than on the tmp table.
                            tempStr.AppendLine(string.Format("  CREATE UNIQUE INDEX {0} ON {1}(", Index.IndexNameSafe, Table.BaseTableNameSafe));

                            int lastIndex = Index.columnList.Count - 1;
                            for (int i = 0; i < Index.columnList.Count; i++)
                            {
                                // Columns keep the index's own order, with a comma after each one
                                // except the last.
                                tempStr.AppendLine("    " + Index.columnList[i].ColumnNameSafe + (i == lastIndex ? "" : ","));
                            }
                            tempStr.AppendLine("  )");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, _methodName, ex.Message, startTime);
                throw;
            }
        }
        /// <summary>
        /// Builds the statement that copies rows from the base table into the tmp table, wrapped in
        /// EXEC('...') so it runs as dynamic SQL. Because the body is one string literal, any quote
        /// inside it has to be doubled, which is why the GenTransaction declares use ''. CompanyId
        /// and CompKeys are optional; their defaults mean no company filter and no company keys.
        /// </summary>
        private void SQLScriptInsertIntoTmp(ref System.Text.StringBuilder tempStr, BELMEVEL.Analytics.Classes.dbTableItem Table, string CompanyCode = "", int CompanyId = 0, BELMEVEL.Analytics.Classes.dbCompanyKeyItem CompKeys = null)
        {
            System.DateTime startTime = System.DateTime.Now;
            const String _methodName = "SQLScriptInsertIntoTmp";

            try
            {
                tempStr.AppendLine("");
                tempStr.AppendLine("  EXEC('");
                // Only this table gets the key-type and prefix variable declarations, placed
                // inside the EXEC so the variables exist in the same batch as the INSERT. The
                // upper-case comparison matches any casing of the name.
                if (Table.BaseTableNameUpper == "FACT_GENTRANSACTION")
                {
                    tempStr.AppendLine(SQLScriptAddGenTransactionDeclares(CompanyCode));
                }

                if (Table.HasIdentityColumn)
                {
                    // IDENTITY_INSERT has to be on to write explicit values into an identity
                    // column; it is turned off again before the EXEC string is closed.
                    tempStr.AppendLine(string.Format("  SET IDENTITY_INSERT [dbo].{0} ON", Table.TmpTableNameSafe));
                    tempStr.AppendLine("");
                }

                tempStr.AppendLine(string.Format("  INSERT INTO {0} WITH (TABLOCK) (", Table.TmpTableNameSafe));

                // The target column list follows the same suffix rule as the table definition, but
                // here the only reason for a trailing comma is custom columns following.
                foreach (BELMEVEL.Analytics.Classes.dbColumnItem Column in Table.ColumnList)
                {
                    if (!string.IsNullOrEmpty(Column.Suffix))
                    {
                        //this will not add a comma
                        tempStr.AppendLine("    " + Column.ColumnNameSafe + Column.Suffix);
                    }
                    else if (Table.customColumnList.Count() > 0)
                    {
                        tempStr.AppendLine("    " + Column.ColumnNameSafe + ",");
                    }
                    else
                    {
                        tempStr.AppendLine("    " + Column.ColumnNameSafe);
                    }
                }

                if (Table.customColumnList.Count > 0)
                {
                    foreach (BELMEVEL.Analytics.Classes.dbColumnItem CustomColumn in Table.customColumnList)
                    {
                        // Custom columns are always written with their Suffix and no added comma.
                        tempStr.AppendLine("    " + CustomColumn.ColumnNameSafe + CustomColumn.Suffix);
                    }
                }
                tempStr.AppendLine("  )");
                tempStr.AppendLine("  SELECT");
                foreach (BELMEVEL.Analytics.Classes.dbColumnItem Column in Table.ColumnList)
                {
                    // Every Dim_ table uses the column's generic insert expression. Other tables
                    // go through the switch, where the listed fact tables get their own builders.
                    if (Table.BaseTableName.StartsWith("Dim_"))
                    {
                        tempStr.AppendLine(SqlScriptCreateDef(Column.ColumnInsertDef, Column.Suffix, Table.customColumnList.Count()));
                    }
                    else
                    {
                        // This switch compares names exactly, unlike the upper-case test above, so
                        // a name differing only in case falls to the default branch.
                        switch (Table.BaseTableName)
                        {
                            case "Fact_Debtors":
                                tempStr.AppendLine(SQLScriptInsertIntoTmpDebtors(Column, CompKeys, Table.customColumnList.Count()));
                                break;
                            case "Fact_GenBudgets":
                                tempStr.AppendLine(SQLScriptInsertIntoTmpGenBudgets(Column, Table.customColumnList.Count()));
                                break;
                            case "Fact_GenTransaction":
                                tempStr.AppendLine(SQLScriptInsertIntoTmpGenTransaction(Column, CompKeys, Table.customColumnList.Count()));
                                break;
                            case "Fact_InvMovements":
                                tempStr.AppendLine(SQLScriptInsertIntoTmpInvMovements(Column, CompKeys, Table.customColumnList.Count()));
                                break;
                            case "Fact_PorHistReceipt":
                                tempStr.AppendLine(SQLScriptInsertIntoTmpPorHistReceipt(Column, CompKeys, Table.customColumnList.Count()));
                                break;
                            case "Fact_PorMasterDetail":
                                tempStr.AppendLine(SQLScriptInsertIntoTmpPorMasterDetail(Column, CompKeys, Table.customColumnList.Count()));
                                break;
                            case "Fact_PorMasterHdr":
                                tempStr.AppendLine(SQLScriptInsertIntoTmpPorMasterHdr(Column, CompKeys, Table.customColumnList.Count()));
                                break;
                            case "Fact_Sales":
                                tempStr.AppendLine(SQLScriptInsertIntoTmpSales(Column, CompKeys, Table.customColumnList.Count()));
                                break;
                            case "Fact_SalesOrder":
                                tempStr.AppendLine(SQLScriptInsertIntoTmpSalesOrder(Column, CompKeys, Table.customColumnList.Count()));
                                break;
                            case "Fact_SalesOrderCancelled":
                                tempStr.AppendLine(SQLScriptInsertIntoTmpSalesCancelled(Column, CompKeys, Table.customColumnList.Count()));
                                break;
                            case "Fact_WipJobAllLab":
                                tempStr.AppendLine(SQLScriptInsertIntoTmpWipJobAllLab(Column, CompKeys, Table.customColumnList.Count()));
                                break;
                            case "Fact_WipJobAllMat":
                                tempStr.AppendLine(SQLScriptInsertIntoTmpWipJobAllMat(Column, CompKeys, Table.customColumnList.Count()));
                                break;
                            case "Fact_WipJobPost":
                                tempStr.AppendLine(SQLScriptInsertIntoTmpWipJobPost(Column, CompKeys, Table.customColumnList.Count()));
                                break;
                            case "Fact_WipMaster":
                                tempStr.AppendLine(SQLScriptInsertIntoTmpWipMaster(Column, CompKeys, Table.customColumnList.Count()));
                                break;
                            case "Fact_WipPartBook":
                                tempStr.AppendLine(SQLScriptInsertIntoTmpWipPartBook(Column, CompKeys, Table.customColumnList.Count()));
                                break;
                            default:
                                {
                                    tempStr.AppendLine(SqlScriptCreateDef(Column.ColumnInsertDef, Column.Suffix, Table.customColumnList.Count()));
                                    break;
                                }
                        }
                    }
                }

                if (Table.customColumnList.Count > 0)
                {
                    foreach (BELMEVEL.Analytics.Classes.dbColumnItem CustomColumn in Table.customColumnList)
                    {
                        // Custom columns are selected by their own names, so each value is read
                        // from the base-table column with the same name.
                        tempStr.AppendLine("    " + CustomColumn.ColumnNameSafe + CustomColumn.Suffix);
                    }
                }

                // TABLOCKX with HOLDLOCK takes an exclusive table lock on the source and keeps it
                // to the end of the transaction, while TABLOCK on the target allows a table-level
                // lock during the insert.
                tempStr.AppendLine(string.Format("  FROM {0} WITH (HOLDLOCK TABLOCKX)", Table.BaseTableNameSafe));
                // A CompanyId of zero means no filter, so rows for every company are copied.
                if (CompanyId != 0)
                {
                    // The alignment {0,0} has width zero, so the number is written plainly; for
                    // example 12 gives "WHERE Company_Id = 12".
                    tempStr.AppendLine(string.Format("  WHERE Company_Id = {0,0}", CompanyId));
                }

                // Rows are ordered by the key columns in position order, the same order used for
                // the tmp table's clustered primary key.
                if (Table.KeyColumnCount > 0)
                {
                    int lastIndex = Table.KeyColumnCount - 1;

                    tempStr.AppendLine("  ORDER BY");
                    for (int i = 0; i < Table.KeyColumnCount; i++)
                    {
                        tempStr.AppendLine(string.Format("    {0}{1}", Table.ColumnList.KeyColumnsByPosition[i].ColumnNameSafe, (i == lastIndex ? "" : ",")));
                    }
                }

                if (Table.HasIdentityColumn)
                {
                    tempStr.AppendLine("");
                    tempStr.AppendLine(string.Format("  SET IDENTITY_INSERT [dbo].{0} OFF", Table.TmpTableNameSafe));
                }

                // Closes both the string literal and the EXEC opened at the start of this method.
                tempStr.AppendLine("  ')");
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, _methodName, ex.Message, startTime);
                throw;
            }
        }

        /// <summary>
        /// Returns DECLARE and SET statements for six alpha/numeric key flags and six numeric
        /// prefixes, each read from DiagCompanySetup for the given company code. The quotes are
        /// doubled because the text is placed inside the EXEC string literal; a code A appears as
        /// ''A'' there and runs as 'A'.
        /// </summary>
        private string SQLScriptAddGenTransactionDeclares(string CompanyCode)
        {
            System.DateTime startTime = System.DateTime.Now;
            const String _methodName = "SQLScriptAddGenTransactionDeclares";
            try
            {
                System.Text.StringBuilder tempStr = new System.Text.StringBuilder();
                tempStr.AppendLine("  --  Alpha/Numeric key type (A,N)");
                tempStr.AppendLine("  DECLARE @ApGrnAlphaNumeric CHAR(1)");
                tempStr.AppendLine("  DECLARE @ApSupAlphaNumeric CHAR(1)");
                tempStr.AppendLine("  DECLARE @ArCusAlphaNumeric CHAR(1)");
                tempStr.AppendLine("  DECLARE @ArInvAlphaNumeric CHAR(1)");
                tempStr.AppendLine("  DECLARE @SoOrdAlphaNumeric CHAR(1)");
                tempStr.AppendLine("  DECLARE @WpJobAlphaNumeric CHAR(1)");
                tempStr.AppendLine("");
                tempStr.AppendLine(string.Format("  SET @ApGrnAlphaNumeric = (SELECT ApGrnAlphaNumeric FROM DiagCompanySetup WHERE CompanyId = ''{0}'')", CompanyCode));
                tempStr.AppendLine(string.Format("  SET @ApSupAlphaNumeric = (SELECT ApSupAlphaNumeric FROM DiagCompanySetup WHERE CompanyId = ''{0}'')", CompanyCode));
                tempStr.AppendLine(string.Format("  SET @ArCusAlphaNumeric = (SELECT ArCusAlphaNumeric FROM DiagCompanySetup WHERE CompanyId = ''{0}'')", CompanyCode));
                tempStr.AppendLine(string.Format("  SET @ArInvAlphaNumeric = (SELECT ArInvAlphaNumeric FROM DiagCompanySetup WHERE CompanyId = ''{0}'')", CompanyCode));
                tempStr.AppendLine(string.Format("  SET @SoOrdAlphaNumeric = (SELECT SoOrdAlphaNumeric FROM DiagCompanySetup WHERE CompanyId = ''{0}'')", CompanyCode));
                tempStr.AppendLine(string.Format("  SET @WpJobAlphaNumeric = (SELECT WpJobAlphaNumeric FROM DiagCompanySetup WHERE CompanyId = ''{0}'')", CompanyCode));
                tempStr.AppendLine("");
                tempStr.AppendLine("  --  Prefix if numeric");
                tempStr.AppendLine("  DECLARE @ApGrnPrefix VARCHAR(20)");
                tempStr.AppendLine("  DECLARE @ApSupPrefix VARCHAR(20)");
                tempStr.AppendLine("  DECLARE @ArCusPrefix VARCHAR(20)");
                tempStr.AppendLine("  DECLARE @ArInvPrefix VARCHAR(20)");
                tempStr.AppendLine("  DECLARE @SoOrdPrefix VARCHAR(20)");
                tempStr.AppendLine("  DECLARE @WpJobPrefix VARCHAR(20)");
                tempStr.AppendLine("");
                tempStr.AppendLine(string.Format("  SET @ApGrnPrefix = (SELECT ApGrnPrefix FROM DiagCompanySetup WHERE CompanyId = ''{0}'')", CompanyCode));
                tempStr.AppendLine(string.Format("  SET @ApSupPrefix = (SELECT ApSupPrefix FROM DiagCompanySetup WHERE CompanyId = ''{0}'')", CompanyCode));
                tempStr.AppendLine(string.Format("  SET @ArCusPrefix = (SELECT ArCusPrefix FROM DiagCompanySetup WHERE CompanyId = ''{0}'')", CompanyCode));
                tempStr.AppendLine(string.Format("  SET @ArInvPrefix = (SELECT ArInvPrefix FROM DiagCompanySetup WHERE CompanyId = ''{0}'')", CompanyCode));
                tempStr.AppendLine(string.Format("  SET @SoOrdPrefix = (SELECT SoOrdPrefix FROM DiagCompanySetup WHERE CompanyId = ''{0}'')", CompanyCode));
                tempStr.AppendLine(string.Format("  SET @WpJobPrefix = (SELECT WpJobPrefix FROM DiagCompanySetup WHERE CompanyId = ''{0}'')", CompanyCode));
                tempStr.Append("");
                return tempStr.ToString();
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, _methodName, ex.Message, startTime);
                throw;
            }
        }

        #region Specific Facts
        /// <summary>
        /// Picks the select expression for one Debtors column. Only the Invoice column looks at
        /// CompanyKeys, so other columns work when the keys are null. Every branch passes its
        /// result through SqlScriptCreateDef with the column's suffix and the custom column count.
        /// </summary>
        private string SQLScriptInsertIntoTmpDebtors(BELMEVEL.Analytics.Classes.dbColumnItem aColumn, BELMEVEL.Analytics.Classes.dbCompanyKeyItem CompanyKeys, int CustomColumnCount)
        {
            System.DateTime startTime = System.DateTime.Now;
            const String _methodName = "SQLScriptInsertIntoTmpDebtors";

            try
            {
                string _returnValue = string.Empty;
                switch (aColumn.ColumnName)
                {
                    case "Invoice":
                        // The comparison is exact: only "N" selects the numeric-key expression,
                        // and any other value, including "n", uses the generic one.
                        if (CompanyKeys.Im50InvKey == "N")
                        {//NonAlphaNumeric
                            // NumericKeyInsertString is filled with the escaped column name as {0}
                            // and the company's invoice prefix as {1}.
                            _returnValue = SqlScriptCreateDef(string.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im50InvPrefix), aColumn.Suffix, CustomColumnCount);
                        }
                        else
                        {
                            _returnValue = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
                        }
                        break;
                    default:
                        {
                            _returnValue = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
                            break;
                        }
                }
                return _returnValue;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, _methodName, ex.Message, startTime);
                throw;
            }
        }
        #endregion



        #endregion

    }

}
