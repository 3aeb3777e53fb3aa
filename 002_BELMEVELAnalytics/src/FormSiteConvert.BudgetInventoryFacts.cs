/*
 * Builds the SQL column definitions used when inserting rows into TmpGenBudgets and
 * TmpInvMovements. Each method takes a column description and usually hands its own insert
 * definition, suffix and custom column count to SqlScriptCreateDef. A few columns get a special
 * expression instead. Any exception is logged, when logging is on, and then thrown again, so
 * callers still see the failure.
 */
#region Using directives
using System;

using BELMEVEL.Analytics.Classes;

#endregion

namespace BELMEVEL.Analytics
{
    public partial class FormSiteConvert : System.Windows.Forms.Form
    {
        #region Sql Methods
        /// <summary>
        /// Returns the definition for one TmpGenBudgets column. Only a column named exactly GlCode
        /// gets the custom expression, and every other name uses the column's own ColumnInsertDef.
        /// </summary>
        private string SQLScriptInsertIntoTmpGenBudgets(dbColumnItem aColumn, int CustomColumnCount)
        {
            //=========================================================================================
            // SQLScriptInsertIntoTmpGenBudgets
            // Date:        3 March 2010
            //-----------------------------------------------------------------------------------------
            // Generates the Sql declaration for inserting into  Sql TmpGenBudgets
            // Account code is treated differently because it does not support ISNUMERIC
            //=========================================================================================

            DateTime tmFrom = DateTime.Now;
            String MethodName = "SQLScriptInsertIntoTmpGenBudgets";

            try
            {
                string SQLScript = String.Empty;

                switch (aColumn.ColumnName)
                {
                    case "GlCode":

                        // The expression keeps the first 35 characters, trims trailing spaces,
                        // turns an empty result into NULL and then replaces NULL with a single
                        // space. So an input of all blanks is stored as one space, not as an empty
                        // value. The doubled quotes are needed because the expression sits inside
                        // a quoted SQL string, where '''' reads as an empty literal and '' '' as a
                        // space.
                        string cInsertString = string.Format("ISNULL(NULLIF(RTRIM(SUBSTRING({0}, 1, 35)),''''),'' '')", aColumn.ColumnNameSafe);
                        SQLScript = SqlScriptCreateDef(
                                        cInsertString,
                                        aColumn.Suffix,
                                        CustomColumnCount);
                        break;

                    default:

                        SQLScript = SqlScriptCreateDef(
                                        aColumn.ColumnInsertDef,
                                        aColumn.Suffix,
                                        CustomColumnCount);
                        break;
                }

                return SQLScript;
            }
            catch (Exception ex)
            {
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, tmFrom);
                }

                throw ex;
            }
        }

        /// <summary>
        /// Returns the definition for one TmpInvMovements column. Only the Invoice column can
        /// depend on the company settings in CompanyKeys.
        /// </summary>
        private string SQLScriptInsertIntoTmpInvMovements(dbColumnItem aColumn, dbCompanyKeyItem CompanyKeys, int CustomColumnCount)
        {
            //=========================================================================================
            // SQLScriptInsertIntoTmpInvMovements
            // Date:        3 March 2010
            //-----------------------------------------------------------------------------------------
            // Generates the Sql declaration for inserting into  Sql TmpInvMovements
            // Invoice Number is prefixed when the company uses numeric invoice keys
            //=========================================================================================

            DateTime tmFrom = DateTime.Now;
            String MethodName = "SQLScriptInsertIntoTmpInvMovements";

            try
            {
                string SQLScript = String.Empty;

                switch (aColumn.ColumnName)
                {
                    case "Invoice":

                        // The comparison is exact and case-sensitive. Any value other than "N",
                        // including null, falls through to the column's plain insert definition.
                        if (CompanyKeys.Im50InvKey == "N")
                        {
                            // NumericKeyInsertString gets the safe column name as its first
                            // placeholder and the company's invoice prefix as its second.
                            SQLScript = SqlScriptCreateDef(
                                            string.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im50InvPrefix),
                                            aColumn.Suffix,
                                            CustomColumnCount);
                        }
                        else
                        {
                            SQLScript = SqlScriptCreateDef(
                                        aColumn.ColumnInsertDef,
                                        aColumn.Suffix,
                                        CustomColumnCount);

                        }

                        break;

                    default:

                        SQLScript = SqlScriptCreateDef(
                                        aColumn.ColumnInsertDef,
                                        aColumn.Suffix,
                                        CustomColumnCount);
                        break;
                }

                return SQLScript;
            }
            catch (Exception ex)
            {
                // A null CompanyKeys only fails for the Invoice column. That exception passes
                // through this handler like any other.
                if (LogClass.LogRequired)
                {
                    LogClass.WriteMethodException(ClassName, MethodName, ex.Message, tmFrom);
                }

                // The exception is thrown again after logging. The caller therefore gets no
                // partial script back from a failed build.
                throw ex;
            }
        }
        #endregion        
    }
}
