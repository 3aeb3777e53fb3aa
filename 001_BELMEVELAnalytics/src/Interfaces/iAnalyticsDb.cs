/*
 * Declares the WCF contract for reading and changing dimension rows in an analytics database:
 * company entries, the date range and fiscal periods. Every operation takes the SQL server,
 * security mode, login, password and database on each call, so no connection state lives between
 * calls. Selects return a DataSet and changes return a string.
 */
namespace BELMEVEL.Analytics.Interfaces
{
    using System;
    using System.Data;
    using System.ServiceModel;

    /// <summary>
    /// Each Action is the bare operation name instead of WCF's default built from namespace and
    /// contract name, so clients must send exactly these action strings.
    /// </summary>
    [ServiceContract(Namespace = "http://BELMEVELAnalyticsWcfAnalyticsDbServiceSoap")]
    public interface iAnalyticsDb
    {
        /// <summary>
        /// Select and update address a company by both CompanyId and CompanyCode, while insert
        /// takes only the code and name.
        /// </summary>
        [OperationContract(Action = "SelectCompanyDimension")]
        DataSet SelectCompanyDimension(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, int CompanyId, string CompanyCode);

        [OperationContract(Action = "InsertCompanyDimension")]
        string InsertCompanyDimension(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string CompanyCode, string CompanyName);

        [OperationContract(Action = "UpdateCompanyDimension")]
        string UpdateCompanyDimension(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, int CompanyId, string CompanyCode, string CompanyName);

        [OperationContract(Action = "SelectDateDimensionRange")]
        DataSet SelectDateDimensionRange(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase);

        [OperationContract(Action = "SetDateDimensionRange")]
        string SetDateDimensionRange(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, DateTime StartDate, DateTime EndDate);

        [OperationContract(Action = "SelectAllFiscalPeriod")]
        DataSet SelectAllFiscalPeriod(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase);

        [OperationContract(Action = "SelectFiscalPeriod")]
        DataSet SelectFiscalPeriod(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, int PeriodId, int PeriodMonth);

        [OperationContract(Action = "InsertFiscalPeriod")]
        string InsertFiscalPeriod(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, int PeriodMonth, string Description);

        /// <summary>
        /// Takes twelve descriptions in fixed positions, Period1 to Period12, where
        /// UpdateFiscalPeriod changes one entry chosen by PeriodMonth.
        /// </summary>
        [OperationContract(Action = "UpdateAllFiscalPeriod")]
        string UpdateAllFiscalPeriod(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string Period1, string Period2, string Period3, string Period4, string Period5, string Period6, string Period7, string Period8, string Period9, string Period10, string Period11, string Period12);

        [OperationContract(Action = "UpdateFiscalPeriod")]
        string UpdateFiscalPeriod(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, int PeriodMonth, string Description);
    }
}
