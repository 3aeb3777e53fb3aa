/*
 * Builds one select-list expression for a generated T-SQL insert script, choosing the text by the
 * column's name. Most SubMod columns cut fixed-position slices out of the Comment field. The slice
 * is picked by the row's Source and Origin codes and, for some, by a marker such as 'Chq:', 'Br:'
 * or 'Reg:' at a fixed offset. The two Id columns look up a current staging row and fall back to a
 * default row. Supplier, customer and invoice key columns use a prefixed numeric-key template when
 * the company's key flag is "N". Every branch passes its text, the column's suffix and the custom
 * column count to SqlScriptCreateDef, and any exception is logged and rethrown.
 */
using System;
using System.Data.SqlClient;
using System.Security;
using System.Security.AccessControl;
using System.Text;
using System.Windows.Forms;

using BELMEVEL.Analytics.AdminTasks;
using BELMEVEL.Analytics.Classes;
using BELMEVEL.Analytics.Interfaces;

namespace BELMEVEL.Analytics
{
  // the site convert form class
  public partial class FormSiteConvert : Form
  {
    // creates the SQL script for inserting data into TmpGenTransaction
    private string SQLScriptInsertIntoTmpGenTransaction(dbColumnItem aColumn, dbCompanyKeyItem CompanyKeys, int CustomColumnCount)
    {
      // The start time is taken before any work so it can be handed to the exception log in the
      // catch block.
      DateTime dtStart = DateTime.Now;
      // Literal method name used only in the exception log entry.
      string sMethodName = "SQLScriptInsertIntoTmpGenTransaction";
      try
      {
        // Every case, including default, assigns this before the return, so the empty starting
        // value is never what is returned.
        string resultString = string.Empty;

        // Only the three key-column cases use this, to hold the filled numeric-key template before
        // it is passed on.
        string dynSQLString;

        // Matching is exact and case-sensitive. A name that matches no case, including a null
        // name, falls to the default branch and uses the column's own insert definition unchanged.
        switch (aColumn.ColumnName)
        {
          case ("Supplier_Code"):
            // The key flag must be exactly "N"; a lower-case "n", null or any other value takes
            // the else branch. For "N", the shared numeric-key template is filled with the
            // column's safe name as argument 0 and the supplier prefix as argument 1.
            if (CompanyKeys.Im0SupKey == "N")
            {
              dynSQLString = string.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0SupPrefix);
              resultString = SqlScriptCreateDef(dynSQLString, aColumn.Suffix, CustomColumnCount);
            }
            else
            {
              resultString = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            }
            break;

          case ("Customer_Code"):
            // Same choice as for supplier keys, driven by the customer key flag and customer
            // prefix.
            if (CompanyKeys.Im0CusKey == "N")
            {
              dynSQLString = string.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0CusPrefix);
              resultString = SqlScriptCreateDef(dynSQLString, aColumn.Suffix, CustomColumnCount);
            }
            else
            {
              resultString = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            }
            break;

          case ("Invoice_Code"):
            // Same choice again for invoice keys, reading the Im50 flag and prefix rather than the
            // Im0 ones used above.
            if (CompanyKeys.Im50InvKey == "N")
            {
              dynSQLString = string.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im50InvPrefix);
              resultString = SqlScriptCreateDef(dynSQLString, aColumn.Suffix, CustomColumnCount);
            }
            else
            {
              resultString = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            }
            break;

          case ("SubModSupplier"):
            // Each SubMod fragment is built in its own builder. The SQL is written with doubled
            // single quotes, which T-SQL reads as one quote inside a string literal, so the text
            // only parses once it sits inside an outer quoted string that is executed later.
            StringBuilder sbSubModSupplier = new StringBuilder();
            // The empty first line starts the expression on a fresh line after whatever precedes
            // it in the generated script.
            sbSubModSupplier.AppendLine("");
            // RTRIM, NULLIF and ISNULL together turn any blank or NULL result into a single space.
            // A slice of seven spaces trims to an empty string, NULLIF makes that NULL, and ISNULL
            // replaces it with one space.
            sbSubModSupplier.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            // Creditor rows with origin CREE or CREH take the supplier code from characters 40 to
            // 46 of Comment; SUBSTRING is 1-based, so start 40 with length 7 ends at 46.
            sbSubModSupplier.AppendLine("        WHEN [Source] = ''AP'' AND (Origin = ''CREE'' OR Origin = ''CREH'')");
            // The @ variables must be declared in the script that runs this fragment. When
            // supplier numbering is flagged "N" and the slice is numeric, the prefix is prepended,
            // so prefix P and slice 0001234 give P0001234; otherwise the slice is kept as is.
            sbSubModSupplier.AppendLine("            THEN CASE WHEN @ApSupAlphaNumeric = ''N'' AND ISNUMERIC(SUBSTRING(Comment,40,7)) = 1");
            sbSubModSupplier.AppendLine("                           THEN @ApSupPrefix + SUBSTRING(Comment,40,7)");
            sbSubModSupplier.AppendLine("                      ELSE SUBSTRING(Comment,40,7)");
            sbSubModSupplier.AppendLine("                 END");
            // CASE branches are tried in order and the first true one wins. CRED rows are split on
            // whether characters 11 to 14 read 'Chq:', which moves the supplier code from position
            // 26 to position 28.
            sbSubModSupplier.AppendLine("        WHEN (SUBSTRING(Comment,11,4) = ''Chq:'') AND [Source] = ''AP'' AND Origin = ''CRED''");
            sbSubModSupplier.AppendLine("            THEN CASE WHEN @ApSupAlphaNumeric = ''N'' AND ISNUMERIC(SUBSTRING(Comment,26,7)) = 1");
            sbSubModSupplier.AppendLine("                           THEN @ApSupPrefix + SUBSTRING(Comment,26,7)");
            sbSubModSupplier.AppendLine("                      ELSE SUBSTRING(Comment,26,7)");
            sbSubModSupplier.AppendLine("                 END");
            sbSubModSupplier.AppendLine("        WHEN (SUBSTRING(Comment,11,4) <> ''Chq:'') AND [Source] = ''AP'' AND Origin = ''CRED''");
            sbSubModSupplier.AppendLine("            THEN CASE WHEN @ApSupAlphaNumeric = ''N'' AND ISNUMERIC(SUBSTRING(Comment,28,7)) = 1");
            sbSubModSupplier.AppendLine("                           THEN @ApSupPrefix + SUBSTRING(Comment,28,7)");
            sbSubModSupplier.AppendLine("                      ELSE SUBSTRING(Comment,28,7)");
            sbSubModSupplier.AppendLine("                 END");
            // Rows matching no branch get a single space, the same value that blanks are folded
            // to.
            sbSubModSupplier.AppendLine("        ELSE '' ''");
            // The last line uses Append rather than AppendLine, so the aliased expression ends
            // without a newline; the AS alias is part of the text handed on.
            sbSubModSupplier.Append("    END),''''),'' '') AS SubModSupplier");
            resultString = SqlScriptCreateDef(sbSubModSupplier.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModCustomer"):
            StringBuilder sbSubModCustomer = new StringBuilder();
            sbSubModCustomer.AppendLine("");
            sbSubModCustomer.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            // SA rows from DEBS whose comment starts 'Reg:' take the customer code from characters
            // 26 to 32, with the same prefix rule driven by the receivable customer settings.
            sbSubModCustomer.AppendLine("        WHEN (SUBSTRING(Comment,1,4) = ''Reg:'') AND [Source] = ''SA'' AND Origin = ''DEBS''");
            sbSubModCustomer.AppendLine("            THEN CASE WHEN @ArCusAlphaNumeric = ''N'' AND ISNUMERIC(SUBSTRING(Comment,26,7)) = 1");
            sbSubModCustomer.AppendLine("                           THEN @ArCusPrefix + SUBSTRING(Comment,26,7)");
            sbSubModCustomer.AppendLine("                      ELSE SUBSTRING(Comment,26,7)");
            sbSubModCustomer.AppendLine("                 END");
            // AR rows from DEBP whose comment does not start 'Br:' take the customer code from
            // characters 15 to 21 instead.
            sbSubModCustomer.AppendLine("        WHEN (SUBSTRING(Comment,1,3) <> ''Br:'') AND [Source] = ''AR'' AND Origin = ''DEBP''");
            sbSubModCustomer.AppendLine("            THEN CASE WHEN @ArCusAlphaNumeric = ''N'' AND ISNUMERIC(SUBSTRING(Comment,15,7)) = 1");
            sbSubModCustomer.AppendLine("                           THEN @ArCusPrefix + SUBSTRING(Comment,15,7)");
            sbSubModCustomer.AppendLine("                      ELSE SUBSTRING(Comment,15,7)");
            sbSubModCustomer.AppendLine("                 END");
            sbSubModCustomer.AppendLine("        ELSE '' ''");
            sbSubModCustomer.Append("    END),''''),'' '') AS SubModCustomer");
            resultString = SqlScriptCreateDef(sbSubModCustomer.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModArBranch"):
            StringBuilder sbSubModArBranch = new StringBuilder();
            sbSubModArBranch.AppendLine("");
            sbSubModArBranch.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            // Branch codes are two characters wide. SA and AR rows starting 'Br:' read characters
            // 4 and 5, right after the marker, while 'Reg:' SA rows read positions 37 and 38, and
            // AR rows without 'Br:' read positions 26 and 27.
            sbSubModArBranch.AppendLine("        WHEN (SUBSTRING(Comment,1,3) = ''Br:'') AND [Source] = ''SA'' AND Origin = ''DEBS''");
            sbSubModArBranch.AppendLine("            THEN SUBSTRING(Comment,4,2)");
            sbSubModArBranch.AppendLine("        WHEN (SUBSTRING(Comment,1,4) = ''Reg:'') AND [Source] = ''SA'' AND Origin = ''DEBS''");
            sbSubModArBranch.AppendLine("            THEN SUBSTRING(Comment,37,2)");
            sbSubModArBranch.AppendLine("        WHEN (SUBSTRING(Comment,1,3) = ''Br:'') AND [Source] = ''AR'' AND Origin = ''DEBP''");
            sbSubModArBranch.AppendLine("            THEN SUBSTRING(Comment,4,2)");
            sbSubModArBranch.AppendLine("        WHEN (SUBSTRING(Comment,1,3) <> ''Br:'') AND [Source] = ''AR'' AND Origin = ''DEBP''");
            sbSubModArBranch.AppendLine("            THEN SUBSTRING(Comment,26,2)");
            sbSubModArBranch.AppendLine("        ELSE '' ''");
            sbSubModArBranch.Append("    END),''''),'' '') AS SubModArBranch");
            resultString = SqlScriptCreateDef(sbSubModArBranch.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModApBranch"):
            StringBuilder sbSubModApBranch = new StringBuilder();
            sbSubModApBranch.AppendLine("");
            // The payables branch is not taken from Comment at all; every row gets a single space,
            // with no CASE.
            sbSubModApBranch.Append("    '' '' AS SubModApBranch");
            resultString = SqlScriptCreateDef(sbSubModApBranch.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModBank"):
            StringBuilder sbSubModBank = new StringBuilder();
            sbSubModBank.AppendLine("");
            sbSubModBank.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            // For AP CRED rows the two-character bank code starts at 39 on cheque comments and at
            // 16 on the others.
            sbSubModBank.AppendLine("        WHEN (SUBSTRING(Comment,11,4) = ''Chq:'') AND [Source] = ''AP'' AND Origin = ''CRED''");
            sbSubModBank.AppendLine("            THEN SUBSTRING(Comment,39,2)");
            sbSubModBank.AppendLine("        WHEN (SUBSTRING(Comment,11,4) <> ''Chq:'') AND [Source] = ''AP'' AND Origin = ''CRED''");
            sbSubModBank.AppendLine("            THEN SUBSTRING(Comment,16,2)");
            sbSubModBank.AppendLine("        WHEN (SUBSTRING(Comment,1,3) <> ''Br:'') AND [Source] = ''AR'' AND Origin = ''DEBP''");
            sbSubModBank.AppendLine("            THEN SUBSTRING(Comment,53,2)");
            // Here the marker is the seven characters 'Bank : ', spaces included, and the code
            // follows at characters 8 and 9. The next branch looks for 'Bank:' at position 11 and
            // reads characters 16 and 17.
            sbSubModBank.AppendLine("        WHEN (SUBSTRING(Comment,1,7) = ''Bank : '') AND [Source] = ''CS'' AND (Origin = ''CSBK'' OR Origin = ''    '')");
            sbSubModBank.AppendLine("            THEN SUBSTRING(Comment,8,2)");
            sbSubModBank.AppendLine("        WHEN (SUBSTRING(Comment,11,5) = ''Bank:'') AND [Source] = ''CS'' AND (Origin = ''CSBK'' OR Origin = ''    '')");
            sbSubModBank.AppendLine("            THEN SUBSTRING(Comment,16,2)");
            sbSubModBank.AppendLine("        ELSE '' ''");
            sbSubModBank.Append("    END),''''),'' '') AS SubModBank");
            resultString = SqlScriptCreateDef(sbSubModBank.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModWh"):
            StringBuilder sbSubModWh = new StringBuilder();
            sbSubModWh.AppendLine("");
            sbSubModWh.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            // Warehouse codes come from characters 4 and 5 after a 'Wh:' marker on SA rows, from
            // 28 and 29 on GRN rows and from 14 and 15 on INV rows.
            sbSubModWh.AppendLine("        WHEN (SUBSTRING(Comment,1,3) = ''Wh:'') AND [Source] = ''SA'' AND Origin = ''DEBS''");
            sbSubModWh.AppendLine("            THEN SUBSTRING(Comment,4,2)");
            // T-SQL equality ignores trailing spaces, so comparing Origin with four spaces also
            // matches an empty or all-space Origin, but never a NULL one.
            sbSubModWh.AppendLine("        WHEN [Source] = ''GR'' AND (Origin = ''GRN'' OR Origin = ''    '')");
            sbSubModWh.AppendLine("            THEN SUBSTRING(Comment,28,2)");
            sbSubModWh.AppendLine("        WHEN [Source] = ''IN'' AND Origin = ''INV''");
            sbSubModWh.AppendLine("            THEN SUBSTRING(Comment,14,2)");
            sbSubModWh.AppendLine("        ELSE '' ''");
            sbSubModWh.Append("    END),''''),'' '') AS SubModWh");
            resultString = SqlScriptCreateDef(sbSubModWh.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModArInvoice"):
            StringBuilder sbSubModArInvoice = new StringBuilder();
            sbSubModArInvoice.AppendLine("");
            sbSubModArInvoice.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            sbSubModArInvoice.AppendLine("        WHEN (SUBSTRING(Comment,1,4) = ''Reg:'') AND [Source] = ''SA'' AND Origin = ''DEBS''");
            // Receivable invoice numbers are six characters from position 15 on 'Reg:' SA rows,
            // prefixed under the receivable invoice flag.
            sbSubModArInvoice.AppendLine("            THEN CASE WHEN @ArInvAlphaNumeric = ''N'' AND ISNUMERIC(SUBSTRING(Comment,15,6)) = 1");
            sbSubModArInvoice.AppendLine("                           THEN @ArInvPrefix + SUBSTRING(Comment,15,6)");
            sbSubModArInvoice.AppendLine("                      ELSE SUBSTRING(Comment,15,6)");
            sbSubModArInvoice.AppendLine("                 END");
            // This ELSE belongs to the outer CASE despite its indentation; the inner CASE closes
            // on the line above.
            sbSubModArInvoice.AppendLine("            ELSE '' ''");
            sbSubModArInvoice.Append("    END),''''),'' '') AS SubModArInvoice");
            resultString = SqlScriptCreateDef(sbSubModArInvoice.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModApInvoice"):
            StringBuilder sbSubModApInvoice = new StringBuilder();
            sbSubModApInvoice.AppendLine("");
            sbSubModApInvoice.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            // Payables invoice references are 20 characters wide: from position 15 on CREE and
            // CREH rows, and from 46 on cheque CRED rows. No prefix rule applies here.
            sbSubModApInvoice.AppendLine("        WHEN [Source] = ''AP'' AND (Origin = ''CREE'' OR Origin = ''CREH'')");
            sbSubModApInvoice.AppendLine("            THEN SUBSTRING(Comment,15,20)");
            sbSubModApInvoice.AppendLine("        WHEN (SUBSTRING(Comment,11,4) = ''Chq:'') AND [Source] = ''AP'' AND Origin = ''CRED''");
            sbSubModApInvoice.AppendLine("            THEN SUBSTRING(Comment,46,20)");
            sbSubModApInvoice.AppendLine("        ELSE '' ''");
            sbSubModApInvoice.Append("    END),''''),'' '') AS SubModApInvoice");
            resultString = SqlScriptCreateDef(sbSubModApInvoice.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModJnlArea"):
            StringBuilder sbSubModJnlArea = new StringBuilder();
            sbSubModJnlArea.AppendLine("");
            sbSubModJnlArea.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            // Only AR DEBP rows without 'Br:' carry this two-character value, at characters 34 and
            // 35.
            sbSubModJnlArea.AppendLine("        WHEN (SUBSTRING(Comment,1,3) <> ''Br:'') AND [Source] = ''AR'' AND Origin = ''DEBP''");
            sbSubModJnlArea.AppendLine("            THEN SUBSTRING(Comment,34,2)");
            sbSubModJnlArea.AppendLine("        ELSE '' ''");
            sbSubModJnlArea.Append("    END),''''),'' '') AS SubModJnlArea");
            resultString = SqlScriptCreateDef(sbSubModJnlArea.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModStock"):
            StringBuilder sbSubModStock = new StringBuilder();
            sbSubModStock.AppendLine("");
            sbSubModStock.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            // Stock codes are 30-character slices starting at 44, 35 or 36, depending on whether
            // the row is an SA 'Reg:', GR or IN row. RTRIM drops the padding.
            sbSubModStock.AppendLine("        WHEN (SUBSTRING(Comment,1,4) = ''Reg:'') AND [Source] = ''SA'' AND Origin = ''DEBS''");
            sbSubModStock.AppendLine("            THEN SUBSTRING(Comment,44,30)");
            sbSubModStock.AppendLine("        WHEN [Source] = ''GR'' AND (Origin = ''GRN'' OR Origin = ''    '')");
            sbSubModStock.AppendLine("            THEN SUBSTRING(Comment,35,30)");
            sbSubModStock.AppendLine("        WHEN [Source] = ''IN'' AND Origin = ''INV''");
            sbSubModStock.AppendLine("            THEN SUBSTRING(Comment,36,30)");
            sbSubModStock.AppendLine("        ELSE '' ''");
            sbSubModStock.Append("    END),''''),'' '') AS SubModStock");
            resultString = SqlScriptCreateDef(sbSubModStock.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModAsset"):
            StringBuilder sbSubModAsset = new StringBuilder();
            sbSubModAsset.AppendLine("");
            sbSubModAsset.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            // Only AS rows with a blank Origin have an asset code: 15 characters from position 17.
            sbSubModAsset.AppendLine("        WHEN [Source] = ''AS'' AND Origin = ''    ''");
            sbSubModAsset.AppendLine("            THEN SUBSTRING(Comment,17,15)");
            sbSubModAsset.AppendLine("        ELSE '' ''");
            sbSubModAsset.Append("    END),''''),'' '') AS SubModAsset");
            resultString = SqlScriptCreateDef(sbSubModAsset.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModRef"):
            StringBuilder sbSubModRef = new StringBuilder();
            sbSubModRef.AppendLine("");
            sbSubModRef.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            // Reference widths differ by source: 30 characters from 48 on CREE and CREH rows, 20
            // from 41 on CS rows not starting 'Bank:', and 8 from 53 on WP COSL rows.
            sbSubModRef.AppendLine("        WHEN [Source] = ''AP'' AND (Origin = ''CREE'' OR Origin = ''CREH'')");
            sbSubModRef.AppendLine("            THEN SUBSTRING(Comment,48,30)");
            sbSubModRef.AppendLine("        WHEN (SUBSTRING(Comment,1,5) <> ''Bank:'') AND [Source] = ''CS'' AND (Origin = ''CSBK'' OR Origin = ''    '')");
            sbSubModRef.AppendLine("            THEN SUBSTRING(Comment,41,20)");
            sbSubModRef.AppendLine("        WHEN [Source] = ''WP'' AND Origin = ''COSL''");
            sbSubModRef.AppendLine("            THEN SUBSTRING(Comment,53,8)");
            sbSubModRef.AppendLine("        ELSE '' ''");
            sbSubModRef.Append("    END),''''),'' '') AS SubModRef");
            resultString = SqlScriptCreateDef(sbSubModRef.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModCheck"):
            StringBuilder sbSubModCheck = new StringBuilder();
            sbSubModCheck.AppendLine("");
            sbSubModCheck.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            // Cheque numbers are six characters. On AP cheque rows they start at 15, right after
            // the 'Chq:' marker at 11 to 14; on CS rows not starting 'Bank:' they start at 34.
            sbSubModCheck.AppendLine("        WHEN (SUBSTRING(Comment,11,4) = ''Chq:'') AND [Source] = ''AP'' AND Origin = ''CRED''");
            sbSubModCheck.AppendLine("            THEN SUBSTRING(Comment,15,6)");
            sbSubModCheck.AppendLine("        WHEN (SUBSTRING(Comment,1,5) <> ''Bank:'') AND [Source] = ''CS'' AND (Origin = ''CSBK'' OR Origin = ''    '')");
            sbSubModCheck.AppendLine("            THEN SUBSTRING(Comment,34,6)");
            sbSubModCheck.AppendLine("        ELSE '' ''");
            sbSubModCheck.Append("    END),''''),'' '') AS SubModCheck");
            resultString = SqlScriptCreateDef(sbSubModCheck.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModTransDesc"):
            StringBuilder sbSubModTransDesc = new StringBuilder();
            sbSubModTransDesc.AppendLine("");
            sbSubModTransDesc.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            // Description slice lengths differ by source: 10 from 37 for AR, 12 from 33 for AS, 10
            // from 19 for CS and 14 from 17 for IN.
            sbSubModTransDesc.AppendLine("        WHEN (SUBSTRING(Comment,1,3) <> ''Br:'') AND [Source] = ''AR'' AND Origin = ''DEBP''");
            sbSubModTransDesc.AppendLine("            THEN SUBSTRING(Comment,37,10)");
            sbSubModTransDesc.AppendLine("        WHEN [Source] = ''AS'' AND Origin = ''    ''");
            sbSubModTransDesc.AppendLine("            THEN SUBSTRING(Comment,33,12)");
            sbSubModTransDesc.AppendLine("        WHEN (SUBSTRING(Comment,1,5) <> ''Bank:'') AND [Source] = ''CS'' AND (Origin = ''CSBK'' OR Origin = ''    '')");
            sbSubModTransDesc.AppendLine("            THEN SUBSTRING(Comment,19,10)");
            sbSubModTransDesc.AppendLine("        WHEN [Source] = ''IN'' AND Origin = ''INV''");
            sbSubModTransDesc.AppendLine("            THEN SUBSTRING(Comment,17,14)");
            sbSubModTransDesc.AppendLine("        ELSE '' ''");
            sbSubModTransDesc.Append("    END),''''),'' '') AS SubModTransDesc");
            resultString = SqlScriptCreateDef(sbSubModTransDesc.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModGrn"):
            StringBuilder sbSubModGrn = new StringBuilder();
            sbSubModGrn.AppendLine("");
            sbSubModGrn.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            sbSubModGrn.AppendLine("        WHEN [Source] = ''GR'' AND (Origin = ''GRN'' OR Origin = ''    '')");
            // GRN numbers are nine characters from position 15, prefixed under the same rule as
            // supplier codes but with the GRN flag and prefix.
            sbSubModGrn.AppendLine("            THEN CASE WHEN @ApGrnAlphaNumeric = ''N'' AND ISNUMERIC(SUBSTRING(Comment,15,9)) = 1");
            sbSubModGrn.AppendLine("                           THEN @ApGrnPrefix + SUBSTRING(Comment,15,9)");
            sbSubModGrn.AppendLine("                      ELSE SUBSTRING(Comment,15,9)");
            sbSubModGrn.AppendLine("                 END");
            sbSubModGrn.AppendLine("        ELSE '' ''");
            sbSubModGrn.Append("    END),''''),'' '') AS SubModGrn");
            resultString = SqlScriptCreateDef(sbSubModGrn.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModJob"):
            StringBuilder sbSubModJob = new StringBuilder();
            sbSubModJob.AppendLine("");
            sbSubModJob.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            // COSL and COSB rows get the same job expression, eight characters from position 15
            // under the work-in-progress job prefix rule.
            sbSubModJob.AppendLine("        WHEN [Source] = ''WP'' AND Origin = ''COSL''");
            sbSubModJob.AppendLine("            THEN CASE WHEN @WpJobAlphaNumeric = ''N'' AND ISNUMERIC(SUBSTRING(Comment,15,8)) = 1");
            sbSubModJob.AppendLine("                           THEN @WpJobPrefix + SUBSTRING(Comment,15,8)");
            sbSubModJob.AppendLine("                      ELSE SUBSTRING(Comment,15,8)");
            sbSubModJob.AppendLine("                 END");
            sbSubModJob.AppendLine("        WHEN [Source] = ''WP'' AND Origin = ''COSB''");
            sbSubModJob.AppendLine("            THEN CASE WHEN @WpJobAlphaNumeric = ''N'' AND ISNUMERIC(SUBSTRING(Comment,15,8)) = 1");
            sbSubModJob.AppendLine("                           THEN @WpJobPrefix + SUBSTRING(Comment,15,8)");
            sbSubModJob.AppendLine("                      ELSE SUBSTRING(Comment,15,8)");
            sbSubModJob.AppendLine("                 END");
            sbSubModJob.AppendLine("        ELSE '' ''");
            sbSubModJob.Append("    END),''''),'' '') AS SubModJob");
            resultString = SqlScriptCreateDef(sbSubModJob.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModWorkCenter"):
            StringBuilder sbSubModWorkCenter = new StringBuilder();
            sbSubModWorkCenter.AppendLine("");
            sbSubModWorkCenter.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            // Work centre codes are six characters from 35 on COSL rows; the WorkCentre_Id lookup
            // below matches on the same slice.
            sbSubModWorkCenter.AppendLine("        WHEN [Source] = ''WP'' AND Origin = ''COSL''");
            sbSubModWorkCenter.AppendLine("            THEN SUBSTRING(Comment,35,6)");
            sbSubModWorkCenter.AppendLine("        ELSE '' ''");
            sbSubModWorkCenter.Append("    END),''''),'' '') AS SubModWorkCenter");
            resultString = SqlScriptCreateDef(sbSubModWorkCenter.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModEmployee"):
            StringBuilder sbSubModEmployee = new StringBuilder();
            sbSubModEmployee.AppendLine("");
            sbSubModEmployee.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            // The ISNUMERIC guard keeps non-numeric slices out of the cast, and those rows get the
            // single-space default.
            sbSubModEmployee.AppendLine("        WHEN [Source] = ''WP'' AND Origin = ''COSL'' AND ISNUMERIC(SUBSTRING(Comment,46,6)) = 1");
            // Casting through DECIMAL(6,0) to VARCHAR(6) drops leading zeros, so '000123' becomes
            // '123' and '000000' becomes '0'.
            sbSubModEmployee.AppendLine("            THEN CAST(CAST(SUBSTRING(Comment,46,6) AS DECIMAL(6,0)) AS VARCHAR(6))");
            sbSubModEmployee.AppendLine("        ELSE '' ''");
            sbSubModEmployee.Append("    END),''''),'' '') AS SubModEmployee");
            resultString = SqlScriptCreateDef(sbSubModEmployee.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModSalesOrder"):
            StringBuilder sbSubModSalesOrder = new StringBuilder();
            sbSubModSalesOrder.AppendLine("");
            sbSubModSalesOrder.AppendLine("    ISNULL(NULLIF(RTRIM(CASE");
            sbSubModSalesOrder.AppendLine("        WHEN [Source] = ''WP'' AND Origin = ''COSB''");
            // Sales order numbers exist only on COSB rows: six characters from position 28, under
            // the sales-order prefix rule.
            sbSubModSalesOrder.AppendLine("            THEN CASE WHEN @SoOrdAlphaNumeric = ''N'' AND ISNUMERIC(SUBSTRING(Comment,28,6)) = 1");
            sbSubModSalesOrder.AppendLine("                           THEN @SoOrdPrefix + SUBSTRING(Comment,28,6)");
            sbSubModSalesOrder.AppendLine("                      ELSE SUBSTRING(Comment,28,6)");
            sbSubModSalesOrder.AppendLine("                 END");
            sbSubModSalesOrder.AppendLine("        ELSE '' ''");
            sbSubModSalesOrder.Append("    END),''''),'' '') AS SubModSalesOrder");
            resultString = SqlScriptCreateDef(sbSubModSalesOrder.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModJournal"):
            StringBuilder sbSubModJournal = new StringBuilder();
            sbSubModJournal.AppendLine("");
            // The numeric columns use a bare CASE with no ISNULL/NULLIF wrapper, and their default
            // is 0 rather than a space.
            sbSubModJournal.AppendLine("    CASE");
            sbSubModJournal.AppendLine("        WHEN [Source] = ''AP'' AND (Origin = ''CREE'' OR Origin = ''CREH'')");
            // Each branch converts the five characters from position 5 only when ISNUMERIC accepts
            // them. CAST to DECIMAL with no precision uses SQL Server's default DECIMAL(18,0), so
            // '00042' becomes 42 and any fraction is rounded. A NULL Comment makes ISNUMERIC
            // return 0, giving 0.
            sbSubModJournal.AppendLine("            THEN CASE ISNUMERIC(SUBSTRING(Comment,5,5))");
            sbSubModJournal.AppendLine("                      WHEN 1 THEN CAST(SUBSTRING(Comment,5,5) AS DECIMAL)");
            sbSubModJournal.AppendLine("                      ELSE 0");
            sbSubModJournal.AppendLine("                 END");
            sbSubModJournal.AppendLine("        WHEN (SUBSTRING(Comment,1,3) <> ''Br:'') AND [Source] = ''AR'' AND Origin = ''DEBP''");
            sbSubModJournal.AppendLine("            THEN CASE ISNUMERIC(SUBSTRING(Comment,5,5))");
            sbSubModJournal.AppendLine("                      WHEN 1 THEN CAST(SUBSTRING(Comment,5,5) AS DECIMAL)");
            sbSubModJournal.AppendLine("                      ELSE 0");
            sbSubModJournal.AppendLine("                 END");
            sbSubModJournal.AppendLine("        WHEN (SUBSTRING(Comment,1,5) <> ''Bank:'') AND [Source] = ''CS'' AND (Origin = ''CSBK'' OR Origin = ''    '')");
            sbSubModJournal.AppendLine("            THEN CASE ISNUMERIC(SUBSTRING(Comment,5,5))");
            sbSubModJournal.AppendLine("                      WHEN 1 THEN CAST(SUBSTRING(Comment,5,5) AS DECIMAL)");
            sbSubModJournal.AppendLine("                      ELSE 0");
            sbSubModJournal.AppendLine("                 END");
            sbSubModJournal.AppendLine("        WHEN [Source] = ''GR'' AND (Origin = ''GRN'' OR Origin = ''    '')");
            sbSubModJournal.AppendLine("            THEN CASE ISNUMERIC(SUBSTRING(Comment,5,5))");
            sbSubModJournal.AppendLine("                      WHEN 1 THEN CAST(SUBSTRING(Comment,5,5) AS DECIMAL)");
            sbSubModJournal.AppendLine("                      ELSE 0");
            sbSubModJournal.AppendLine("                 END");
            sbSubModJournal.AppendLine("        WHEN [Source] = ''IN'' AND Origin = ''INV''");
            sbSubModJournal.AppendLine("            THEN CASE ISNUMERIC(SUBSTRING(Comment,5,5))");
            sbSubModJournal.AppendLine("                      WHEN 1 THEN CAST(SUBSTRING(Comment,5,5) AS DECIMAL)");
            sbSubModJournal.AppendLine("                      ELSE 0");
            sbSubModJournal.AppendLine("                 END");
            sbSubModJournal.AppendLine("        WHEN [Source] = ''WP'' AND Origin = ''COSL''");
            sbSubModJournal.AppendLine("            THEN CASE ISNUMERIC(SUBSTRING(Comment,5,5))");
            sbSubModJournal.AppendLine("                      WHEN 1 THEN CAST(SUBSTRING(Comment,5,5) AS DECIMAL)");
            sbSubModJournal.AppendLine("                      ELSE 0");
            sbSubModJournal.AppendLine("                 END");
            sbSubModJournal.AppendLine("        WHEN [Source] = ''WP'' AND Origin = ''COSB''");
            sbSubModJournal.AppendLine("            THEN CASE ISNUMERIC(SUBSTRING(Comment,5,5))");
            sbSubModJournal.AppendLine("                      WHEN 1 THEN CAST(SUBSTRING(Comment,5,5) AS DECIMAL)");
            sbSubModJournal.AppendLine("                      ELSE 0");
            sbSubModJournal.AppendLine("                 END");
            sbSubModJournal.AppendLine("        ELSE 0");
            sbSubModJournal.Append("    END AS SubModJournal");
            resultString = SqlScriptCreateDef(sbSubModJournal.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModAssetReg"):
            StringBuilder sbSubModAssetReg = new StringBuilder();
            sbSubModAssetReg.AppendLine("");
            sbSubModAssetReg.AppendLine("    CASE");
            // Only AS rows with a blank Origin get a register number, taken from the same
            // five-character slice at position 5.
            sbSubModAssetReg.AppendLine("        WHEN [Source] = ''AS'' AND Origin = ''    ''");
            sbSubModAssetReg.AppendLine("            THEN CASE ISNUMERIC(SUBSTRING(Comment,5,5))");
            sbSubModAssetReg.AppendLine("                      WHEN 1 THEN CAST(SUBSTRING(Comment,5,5) AS DECIMAL)");
            sbSubModAssetReg.AppendLine("                      ELSE 0");
            sbSubModAssetReg.AppendLine("                 END");
            sbSubModAssetReg.AppendLine("        ELSE 0");
            sbSubModAssetReg.Append("    END AS SubModAssetReg");
            resultString = SqlScriptCreateDef(sbSubModAssetReg.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModOperation"):
            StringBuilder sbSubModOperation = new StringBuilder();
            sbSubModOperation.AppendLine("");
            sbSubModOperation.AppendLine("    CASE");
            sbSubModOperation.AppendLine("        WHEN [Source] = ''WP'' AND Origin = ''COSL''");
            // Operation numbers are four characters from position 27 on COSL rows, so '0010'
            // becomes 10.
            sbSubModOperation.AppendLine("            THEN CASE ISNUMERIC(SUBSTRING(Comment,27,4))");
            sbSubModOperation.AppendLine("                      WHEN 1 THEN CAST(SUBSTRING(Comment,27,4) AS DECIMAL)");
            sbSubModOperation.AppendLine("                      ELSE 0");
            sbSubModOperation.AppendLine("                 END");
            sbSubModOperation.AppendLine("        ELSE 0");
            sbSubModOperation.Append("    END AS SubModOperation");
            resultString = SqlScriptCreateDef(sbSubModOperation.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("SubModInvoiceReg"):
            StringBuilder sbSubModInvoiceReg = new StringBuilder();
            sbSubModInvoiceReg.AppendLine("");
            sbSubModInvoiceReg.AppendLine("    CASE");
            // The cheque and non-cheque CRED branches read the same slice, so between them they
            // cover every AP CRED row whose characters 11 to 14 are not NULL.
            sbSubModInvoiceReg.AppendLine("        WHEN (SUBSTRING(Comment,11,4) = ''Chq:'') AND [Source] = ''AP'' AND Origin = ''CRED''");
            sbSubModInvoiceReg.AppendLine("            THEN CASE ISNUMERIC(SUBSTRING(Comment,5,5))");
            sbSubModInvoiceReg.AppendLine("                      WHEN 1 THEN CAST(SUBSTRING(Comment,5,5) AS DECIMAL)");
            sbSubModInvoiceReg.AppendLine("                      ELSE 0");
            sbSubModInvoiceReg.AppendLine("                 END");
            sbSubModInvoiceReg.AppendLine("        WHEN (SUBSTRING(Comment,11,4) <> ''Chq:'') AND [Source] = ''AP'' AND Origin = ''CRED''");
            sbSubModInvoiceReg.AppendLine("            THEN CASE ISNUMERIC(SUBSTRING(Comment,5,5))");
            sbSubModInvoiceReg.AppendLine("                      WHEN 1 THEN CAST(SUBSTRING(Comment,5,5) AS DECIMAL)");
            sbSubModInvoiceReg.AppendLine("                      ELSE 0");
            sbSubModInvoiceReg.AppendLine("                 END");
            sbSubModInvoiceReg.AppendLine("        WHEN (SUBSTRING(Comment,1,4) = ''Reg:'') AND [Source] = ''SA'' AND Origin = ''DEBS''");
            sbSubModInvoiceReg.AppendLine("            THEN CASE ISNUMERIC(SUBSTRING(Comment,5,5))");
            sbSubModInvoiceReg.AppendLine("                      WHEN 1 THEN CAST(SUBSTRING(Comment,5,5) AS DECIMAL)");
            sbSubModInvoiceReg.AppendLine("                      ELSE 0");
            sbSubModInvoiceReg.AppendLine("                 END");
            sbSubModInvoiceReg.AppendLine("        ELSE 0");
            sbSubModInvoiceReg.Append("    END AS SubModInvoiceReg");
            resultString = SqlScriptCreateDef(sbSubModInvoiceReg.ToString(), aColumn.Suffix, CustomColumnCount);
            break;

          case ("WorkCentre_Id"):
            StringBuilder sbWorkCentre_Id = new StringBuilder();
            sbWorkCentre_Id.AppendLine("");
            sbWorkCentre_Id.AppendLine("    ISNULL(CASE");
            sbWorkCentre_Id.AppendLine("        WHEN [Source] = ''WP'' AND Origin = ''COSL''");
            // The scalar subquery correlates on [Fact_GenTransaction], so the statement using this
            // fragment must read from a table or alias of that name. More than one current
            // matching staging row for a company and code makes SQL Server raise an error at run
            // time.
            sbWorkCentre_Id.AppendLine("          THEN (SELECT st.ID");
            sbWorkCentre_Id.AppendLine("                FROM Stage_BomWorkCentre st");
            sbWorkCentre_Id.AppendLine("                WHERE st.Company_Id = [Fact_GenTransaction].Company_Id");
            sbWorkCentre_Id.AppendLine("                      AND RTRIM(st.WorkCentre) = RTRIM(SUBSTRING([Fact_GenTransaction].Comment,35,6))");
            sbWorkCentre_Id.AppendLine("                      AND st.DateValidTo IS NULL)");
            sbWorkCentre_Id.AppendLine("        ELSE NULL");
            // For a non-COSL row, or when no work centre matches, the CASE yields NULL. ISNULL
            // then falls back to the company's current staging row with a blank work centre code;
            // if that row is missing too, the Id is NULL.
            sbWorkCentre_Id.AppendLine("      END,(SELECT st.ID");
            sbWorkCentre_Id.AppendLine("           FROM Stage_BomWorkCentre st");
            sbWorkCentre_Id.AppendLine("           WHERE st.Company_Id = [Fact_GenTransaction].Company_Id");
            sbWorkCentre_Id.AppendLine("                 AND RTRIM(st.WorkCentre) = ''''");
            sbWorkCentre_Id.AppendLine("                 AND st.DateValidTo IS NULL)) AS WorkCentre_Id");
            resultString = SqlScriptCreateDef(sbWorkCentre_Id.ToString(), aColumn.Suffix, CustomColumnCount);
            break;
            
          case ("Employee_Id"):
            StringBuilder sbEmployee_Id = new StringBuilder();
            sbEmployee_Id.AppendLine("");
            sbEmployee_Id.AppendLine("    ISNULL(CASE");
            // Only COSL rows whose six-character employee slice at 46 is numeric after trimming go
            // on to the lookup; every other row takes the fallback.
            sbEmployee_Id.AppendLine("        WHEN [Source] = ''WP'' AND Origin = ''COSL'' AND ISNUMERIC(RTRIM(SUBSTRING([Fact_GenTransaction].Comment,46,6))) = 1");
            sbEmployee_Id.AppendLine("          THEN");
            sbEmployee_Id.AppendLine("            CASE");
            // An all-zero slice is caught first and sent to the fallback. Without this check
            // PATINDEX would find no non-zero digit and return 0, and the slice below would start
            // at 45 with length 7.
            sbEmployee_Id.AppendLine("              WHEN SUBSTRING([Fact_GenTransaction].Comment,46,6) = ''000000''");
            sbEmployee_Id.AppendLine("                THEN NULL");
            sbEmployee_Id.AppendLine("              ELSE(SELECT st.ID");
            sbEmployee_Id.AppendLine("                   FROM Stage_BomEmployee st");
            sbEmployee_Id.AppendLine("                   WHERE st.Company_Id = [Fact_GenTransaction].Company_Id");
            sbEmployee_Id.AppendLine("                         AND RTRIM(st.Employee) = RTRIM(SUBSTRING([Fact_GenTransaction].Comment,");
            // PATINDEX gives the position of the first non-zero character, and the start and
            // length are shifted so leading zeros are dropped. For '000123' it returns 4, giving
            // start 46+4-1 = 49 and length 6-4+1 = 3, so '123' is compared with the staging
            // employee code.
            sbEmployee_Id.AppendLine("                                                        46 + PATINDEX(''%[^0]%'',SUBSTRING([Fact_GenTransaction].Comment,46,6)) - 1,");
            sbEmployee_Id.AppendLine("                                                        6 - PATINDEX(''%[^0]%'',SUBSTRING([Fact_GenTransaction].Comment,46,6)) + 1))");
            sbEmployee_Id.AppendLine("                         AND st.DateValidTo IS NULL)");
            sbEmployee_Id.AppendLine("            END");
            sbEmployee_Id.AppendLine("        ELSE NULL");
            // Any NULL from the CASE (not COSL, non-numeric, all zeros or no match) falls back to
            // the company's current staging row whose employee code is '0'.
            sbEmployee_Id.AppendLine("      END, (SELECT st.ID");
            sbEmployee_Id.AppendLine("            FROM Stage_BomEmployee st");
            sbEmployee_Id.AppendLine("            WHERE st.Company_Id = [Fact_GenTransaction].Company_Id");
            sbEmployee_Id.AppendLine("                  AND RTRIM(st.Employee) = ''0''");
            sbEmployee_Id.AppendLine("                  AND st.DateValidTo IS NULL)) AS Employee_Id");
            resultString = SqlScriptCreateDef(sbEmployee_Id.ToString(), aColumn.Suffix, CustomColumnCount);
            break;
          
          default:
            // Column names without a case of their own use their stored insert definition, passed
            // on with the same suffix and custom column count as every other branch.
            resultString = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;
          }

        return resultString;
      }

      catch (Exception ex)
      {
        // The exception is logged only when logging is switched on, with the class name, this
        // method's name, the message and the start time. It is rethrown either way, so the caller
        // still sees the failure.
        if (LogClass.LogRequired)
          LogClass.WriteMethodException(ClassName, sMethodName, ex.Message, dtStart);

        throw ex;
      }
    }
  }
}
