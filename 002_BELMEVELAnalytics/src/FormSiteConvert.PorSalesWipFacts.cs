/*
 * Builds the per-column lines of SQL insert scripts for the temporary purchase-order, sales,
 * sales-order, cancelled-sales, WIP and part-book tables, writes the closing part of each table's
 * conversion batch, and updates the progress list view. For a given column, each
 * SQLScriptInsertInto method either uses the column's stored ColumnInsertDef or, when the
 * company's setting for that key type is "N", formats NumericKeyInsertString with the safe column
 * name and that key's prefix. Every branch then passes through SqlScriptCreateDef, which indents
 * the text and adds the suffix or a trailing comma. SQLScriptCloseTransactionAndCatch writes the
 * commit, catch and GO lines that end a batch and records success or failure in DiagTables.
 * AddListItem and UpdateColumnValue share CurrentListItem, so each status update lands on the row
 * most recently added.
 */
using BELMEVEL.Analytics.Classes;
using System;
using System.Data.SqlClient;
using System.Resources;
using System.Text;
using System.Windows.Forms;

namespace BELMEVEL.Analytics
{
  public partial class FormSiteConvert : System.Windows.Forms.Form
  {
    #region SQL Scripting

    /* ^^^^^^^^^^^      Tmp Por Tables         ^^^^^^^^^^ */

    private String SQLScriptInsertIntoTmpPorHistReceipt(dbColumnItem aColumn, dbCompanyKeyItem CompanyKeys, int CustomColumnCount)
    {
      // The start time and method name are taken before the try so the catch block can pass both
      // to the exception log.
      DateTime MethodStartTime = DateTime.Now;
      String MethodName = "SQLScriptInsertIntoTmpPorHistReceipt";

      try
      {
        String sqlToReturn = String.Empty;
        // The string switch matches ordinally and case-sensitively, so only a column named exactly
        // PurchaseOrder gets key handling; every other column uses its own ColumnInsertDef
        // unchanged.
        switch (aColumn.ColumnName)
        {
          case "PurchaseOrder":
            // Only the exact value "N" selects the formatted key definition; any other value,
            // including null, falls to the else branch. Here ColumnNameSafe and Im0PurPrefix are
            // passed as format arguments 0 and 1 of NumericKeyInsertString.
            if (CompanyKeys.Im0PurKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0PurPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;

          default:
            sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;
        }
        return sqlToReturn;
      }
      catch (Exception ex)
      {
        // The failure is logged only when logging is switched on, and it is always rethrown, so
        // the caller still stops building this table's script.
        if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, ex.Message, MethodStartTime);
        throw ex;
      }
    }

    /* ^^^^^^^^^^^      Tmp Por Tables         ^^^^^^^^^^ */

    private String SQLScriptInsertIntoTmpPorMasterDetail(dbColumnItem aColumn, dbCompanyKeyItem CompanyKeys, int CustomColumnCount)
    {
      DateTime MethodStartTime = DateTime.Now;
      String MethodName = "SQLScriptInsertIntoTmpPorMasterDetail";

      try
      {
        String sqlToReturn = String.Empty;
        // This table has three key columns, and each is paired with its own flag and prefix:
        // PurchaseOrder with Pur, Job with Job and SalesOrder with Ord.
        switch (aColumn.ColumnName)
        {
          case "PurchaseOrder":
            if (CompanyKeys.Im0PurKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0PurPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;

          // Job follows the same pattern as PurchaseOrder but reads the job key flag and job
          // prefix.
          case "Job":
            if (CompanyKeys.Im0JobKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0JobPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;

          // SalesOrder reads the order key flag and prefix, the same pair used by the sales,
          // sales-order, cancelled and part-book methods.
          case "SalesOrder":
            if (CompanyKeys.Im0OrdKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0OrdPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;


          default:
            sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;
        }
        return sqlToReturn;
      }
      catch (Exception ex)
      {
        // Logging is conditional, but the rethrow is not.
        if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, ex.Message, MethodStartTime);
        throw ex;
      }
    }

    /* ^^^^^^^^^^^      Tmp Por Tables         ^^^^^^^^^^ */

    private String SQLScriptInsertIntoTmpPorMasterHdr(dbColumnItem aColumn, dbCompanyKeyItem CompanyKeys, int CustomColumnCount)
    {
      DateTime MethodStartTime = DateTime.Now;
      String MethodName = "SQLScriptInsertIntoTmpPorMasterHdr";

      try
      {
        String sqlToReturn = String.Empty;
        // Only PurchaseOrder is keyed in the header table; the other columns keep their stored
        // definitions.
        switch (aColumn.ColumnName)
        {
          case "PurchaseOrder":
            if (CompanyKeys.Im0PurKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0PurPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;

          default:
            sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;
        }
        return sqlToReturn;
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, ex.Message, MethodStartTime);
        throw ex;
      }
    }

    /* ^^^^^^^^^^^      Tmp Sales Tables       ^^^^^^^^^^ */

    private String SQLScriptInsertIntoTmpSales(dbColumnItem aColumn, dbCompanyKeyItem CompanyKeys, int CustomColumnCount)
    {
      DateTime MethodStartTime = DateTime.Now;
      String MethodName = "SQLScriptInsertIntoTmpSales";

      try
      {
        String sqlToReturn = String.Empty;
        // In the sales table both the invoice and the sales-order columns may be numeric keys, and
        // each is checked against its own flag.
        switch (aColumn.ColumnName)
        {
          case "Invoice":
            // Invoice keys use the Im50 flag and prefix rather than an Im0 pair; the same pair is
            // reused for LastInvoice in the sales-order table.
            if (CompanyKeys.Im50InvKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im50InvPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;

          case "SalesOrder":
            if (CompanyKeys.Im0OrdKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0OrdPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;

          default:
            sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;
        }
        return sqlToReturn;
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, ex.Message, MethodStartTime);
        throw ex;
      }
    }

    /* ^^^^^^^^^^^      Tmp Sales Order Tables ^^^^^^^^^^ */

    private String SQLScriptInsertIntoTmpSalesOrder(dbColumnItem aColumn, dbCompanyKeyItem CompanyKeys, int CustomColumnCount)
    {
      DateTime MethodStartTime = DateTime.Now;
      String MethodName = "SQLScriptInsertIntoTmpSalesOrder";

      try
      {
        String sqlToReturn = String.Empty;
        // A sales-order row carries its own order key plus the last invoice number, so both
        // columns need the key treatment.
        switch (aColumn.ColumnName)
        {
          case "SalesOrder":
            if (CompanyKeys.Im0OrdKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0OrdPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;

          case "LastInvoice":
            // LastInvoice is converted with the invoice key settings, so it is formatted the same
            // way as Invoice in the sales table.
            if (CompanyKeys.Im50InvKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im50InvPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;


          default:
            sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;
        }
        return sqlToReturn;
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, ex.Message, MethodStartTime);
        throw ex;
      }
    }

    /* ^^^^^^^^^^^      Tmp Sales Cancelled Tables       ^^^^^^^^^^ */

    private String SQLScriptInsertIntoTmpSalesCancelled(dbColumnItem aColumn, dbCompanyKeyItem CompanyKeys, int CustomColumnCount)
    {
      DateTime MethodStartTime = DateTime.Now;
      String MethodName = "SQLScriptInsertIntoTmpSalesCancelled";

      try
      {
        String sqlToReturn = String.Empty;
        // Cancelled sales rows key only on SalesOrder.
        switch (aColumn.ColumnName)
        {
          case "SalesOrder":
            if (CompanyKeys.Im0OrdKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0OrdPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;

          default:
            sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;
        }
        return sqlToReturn;
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, ex.Message, MethodStartTime);
        throw ex;
      }
    }

    /* ^^^^^^^^^^^      Tmp Wip Tables         ^^^^^^^^^^ */

    private String SQLScriptInsertIntoTmpWipJobAllLab(dbColumnItem aColumn, dbCompanyKeyItem CompanyKeys, int CustomColumnCount)
    {
      DateTime MethodStartTime = DateTime.Now;
      String MethodName = "SQLScriptInsertIntoTmpWipJobAllLab";

      try
      {
        String sqlToReturn = String.Empty;
        // Labour allocation rows key only on Job, the same as the material allocation, master and
        // part-book tables below.
        switch (aColumn.ColumnName)
        {
          case "Job":
            if (CompanyKeys.Im0JobKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0JobPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;

          default:
            sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;
        }
        return sqlToReturn;
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, ex.Message, MethodStartTime);
        throw ex;
      }
    }

    /* ^^^^^^^^^^^      Tmp Wip Tables        ^^^^^^^^^^ */

    private String SQLScriptInsertIntoTmpWipJobAllMat(dbColumnItem aColumn, dbCompanyKeyItem CompanyKeys, int CustomColumnCount)
    {
      DateTime MethodStartTime = DateTime.Now;
      String MethodName = "SQLScriptInsertIntoTmpWipJobAllMat";

      try
      {
        String sqlToReturn = String.Empty;
        // This has the same single Job case as the labour allocation table.
        switch (aColumn.ColumnName)
        {
          case "Job":
            if (CompanyKeys.Im0JobKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0JobPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;

          default:
            sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;
        }
        return sqlToReturn;
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, ex.Message, MethodStartTime);
        throw ex;
      }
    }

    /* ^^^^^^^^^^^      Tmp Wip Tables        ^^^^^^^^^^ */

    private String SQLScriptInsertIntoTmpWipJobPost(dbColumnItem aColumn, dbCompanyKeyItem CompanyKeys, int CustomColumnCount)
    {
      DateTime MethodStartTime = DateTime.Now;
      String MethodName = "SQLScriptInsertIntoTmpWipJobPost";

      try
      {
        String sqlToReturn = String.Empty;
        // Job postings carry two keys: the job, and in MPurchaseOrder a purchase-order number that
        // uses the purchase-order flag and prefix.
        switch (aColumn.ColumnName)
        {
          case "Job":
            if (CompanyKeys.Im0JobKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0JobPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;

          // The column name differs from PurchaseOrder, so it needs its own case to pick up the
          // Pur settings.
          case "MPurchaseOrder":
            if (CompanyKeys.Im0PurKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0PurPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;

          default:
            sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;
        }
        return sqlToReturn;
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, ex.Message, MethodStartTime);
        throw ex;
      }
    }

    /* ^^^^^^^^^^^      Tmp Wip Master Tables        ^^^^^^^^^^ */

    private String SQLScriptInsertIntoTmpWipMaster(dbColumnItem aColumn, dbCompanyKeyItem CompanyKeys, int CustomColumnCount)
    {
      DateTime MethodStartTime = DateTime.Now;
      String MethodName = "SQLScriptInsertIntoTmpWipMaster";

      try
      {
        String sqlToReturn = String.Empty;
        // The WIP master table keys only on Job.
        switch (aColumn.ColumnName)
        {
          case "Job":
            if (CompanyKeys.Im0JobKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0JobPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;

          default:
            sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;
        }
        return sqlToReturn;
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, ex.Message, MethodStartTime);
        throw ex;
      }
    }

    /* ^^^^^^^^^^^      Wip Part Book Tables        ^^^^^^^^^^ */

    private String SQLScriptInsertIntoTmpWipPartBook(dbColumnItem aColumn, dbCompanyKeyItem CompanyKeys, int CustomColumnCount)
    {
      DateTime MethodStartTime = DateTime.Now;
      String MethodName = "SQLScriptInsertIntoTmpWipPartBook";

      try
      {
        String sqlToReturn = String.Empty;
        // Part-book rows reference both a job and a sales order, and each is checked against its
        // own flag.
        switch (aColumn.ColumnName)
        {
          case "Job":
            if (CompanyKeys.Im0JobKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0JobPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;

          case "SalesOrder":
            if (CompanyKeys.Im0OrdKey == "N")
              sqlToReturn = SqlScriptCreateDef(String.Format(NumericKeyInsertString, aColumn.ColumnNameSafe, CompanyKeys.Im0OrdPrefix), aColumn.Suffix, CustomColumnCount);
            else
              sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;

          default:
            sqlToReturn = SqlScriptCreateDef(aColumn.ColumnInsertDef, aColumn.Suffix, CustomColumnCount);
            break;
        }
        return sqlToReturn;
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, ex.Message, MethodStartTime);
        throw ex;
      }
    }

    /// <summary>
    /// Adds a four-space indent to a column definition and ends it in one of three ways. Example
    /// with InsertDef "X": Suffix ")" gives "    X)"; an empty Suffix with CustomCount 3 gives "
    /// X,"; an empty Suffix with CustomCount 0 gives "    X". A null InsertDef concatenates as
    /// empty text.
    /// </summary>
    private String SqlScriptCreateDef(String InsertDef, String Suffix, int CustomCount)
    {
      DateTime MethodStartTime = DateTime.Now;
      String MethodName = "SqlScriptCreateDef";

      try
      {
        String sqlToReturn = String.Empty;

        // A non-empty Suffix takes priority and CustomCount is then ignored, so any separator the
        // line needs must already be inside the suffix. The comma is added only when custom
        // columns will follow this line.
        if (!String.IsNullOrEmpty(Suffix))
          sqlToReturn = "    " + InsertDef + Suffix;
        else if (CustomCount > 0)
          sqlToReturn = "    " + InsertDef + ",";
        else
          sqlToReturn = "    " + InsertDef;

        return sqlToReturn;
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, ex.Message, MethodStartTime);
        throw ex;
      }
    }

    /// <summary>
    /// Appends the end of one table's batch to the caller's builder. The text written earlier must
    /// already have opened BEGIN TRY and BEGIN TRANSACTION, because this adds COMMIT, END TRY and
    /// the whole CATCH block. TableName is placed directly inside the single-quoted SQL literals.
    /// </summary>
    private void SQLScriptCloseTransactionAndCatch(ref StringBuilder tempStr, String TableName)
    {
      DateTime MethodStartTime = DateTime.Now;
      String MethodName = "SQLScriptCloseTransactionAndCatch";

      try
      {
        // The blank line separates the closing block from the column lines written before it.
        tempStr.AppendLine("");
        // The success update is inside the quoted EXEC text, which is why its quotes are doubled.
        // It runs before COMMIT, so status 9 is saved only if the whole transaction commits.
        tempStr.AppendLine(String.Format("  EXEC ('UPDATE DiagTables SET ConvStatus = 9, ConvMessage = ''Converted'', EndDate = GetDate() WHERE TableName = ''{0}''')", TableName));
        tempStr.AppendLine(String.Format("  PRINT CONVERT(CHAR(19), GETDATE(), 120) + '   ' + 'Table {0} converted to BELMEVEL 7 format.'", TableName));

        // COMMIT must stay before END TRY so that an error anywhere in the batch, including in the
        // status update, goes to the CATCH block.
        tempStr.AppendLine("  COMMIT TRANSACTION");
        tempStr.AppendLine("END TRY");
        tempStr.AppendLine("BEGIN CATCH");
        // The rollback is guarded so the CATCH block does not raise a second error when no
        // transaction is open at the point of failure.
        tempStr.AppendLine("  IF @@TRANCOUNT > 0");
        tempStr.AppendLine("    ROLLBACK TRANSACTION");
        // This runs after the rollback, so the failure status 2, the message and the cleared
        // EndDate are not undone along with the data.
        tempStr.AppendLine(String.Format("  UPDATE DiagTables SET ConvStatus = 2, ConvMessage = 'Failed: ' + ERROR_MESSAGE(), EndDate = NULL WHERE TableName = '{0}'", TableName));
        tempStr.AppendLine(String.Format("  PRINT CONVERT(CHAR(19), GETDATE(), 120) + '   ' + 'Table {0} failed.'", TableName));
        tempStr.AppendLine("END CATCH");
        // The marker line names the table just before GO. GO is read as a batch separator by SQL
        // Server client tools, so each table's block runs as its own batch.
        tempStr.AppendLine("-- IMPC7C status: " + TableName);
        tempStr.AppendLine("GO");
      }
      catch (Exception ex)
      {
        if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, ex.Message, MethodStartTime);
        throw ex;
      }
    }

    #endregion SQL Scripting

    #region User Interface

    /// <summary>
    /// When called from a worker thread, the method calls itself again on the UI thread through the
    /// SetProgressText delegate with the same three arguments, and Invoke waits for that call to
    /// finish. Only Description is passed through Helper.Translate; Status and Message are shown as
    /// given.
    /// </summary>
    private void AddListItem(String Description, String Status = "", String Message = "")
    {
      if (this.lvExecute.InvokeRequired)
      {
        SetProgressText ProgressText = new SetProgressText(this.AddListItem);
        this.lvExecute.Invoke(ProgressText, new object[] { Description, Status, Message });
      }
      else
      {
        ListViewItem lviAdd = this.lvExecute.Items.Add(Helper.Translate(Description));
        lviAdd.SubItems.Add(Status);
        lviAdd.SubItems.Add(Message);
        // Later UpdateColumnValue calls read this row, so the progress of a step always goes to
        // the last row added here.
        this.CurrentListItem = lviAdd;
        this.CurrentListItem.EnsureVisible();
        // Refresh repaints the list right away, so the new row appears even while long work
        // continues.
        this.ListItemAdded = true;
        this.lvExecute.Refresh();
      }
    }

    /// <summary>
    /// Changes one cell of the most recently added row, marshalling to the UI thread the same way
    /// AddListItem does. AddListItem must have run first, because CurrentListItem is used with no
    /// null check.
    /// </summary>
    private void UpdateColumnValue(int ColumnNo, String Status)
    {
      if (this.lvExecute.InvokeRequired)
      {
        UpdateMessageText MessageText = new UpdateMessageText(this.UpdateColumnValue);
        this.lvExecute.Invoke(MessageText, new object[] { ColumnNo, Status });
      }
      else
      {
        // Only the status and error columns can be changed. Any other column number leaves the
        // text as it is but still scrolls the row into view and refreshes the list.
        switch (ColumnNo)
        {
          case COLUMN_STATUS:
            // The constants index SubItems directly, where index 0 is the translated description.
            // They must match the order in which AddListItem added Status and then Message.
            this.CurrentListItem.SubItems[COLUMN_STATUS].Text = Status;
            break;
          case COLUMN_ERROR:
            this.CurrentListItem.SubItems[COLUMN_ERROR].Text = Status;
            break;
        }
        this.CurrentListItem.EnsureVisible();
        this.lvExecute.Refresh();
      }
    }

    #endregion User Interface

    #region Windows Methods

    /// <summary>
    /// Releases the designer's components container only on an explicit dispose, not when called
    /// from a finalizer. The base Form then releases its own handles in both cases.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #endregion Windows Methods
  }
}
