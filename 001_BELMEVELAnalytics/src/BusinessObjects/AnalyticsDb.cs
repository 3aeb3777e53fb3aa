/*
 * Keeps a site's PostgreSQL analytics database in step through Npgsql, covering the company
 * dimension, the date dimension and the fiscal periods. Each public method takes the connection
 * settings and hands one SQL text to Fill or Execute, which open a connection with
 * PgConnection.Open for that call alone. Fill serves reads and returns a DataSet, and Execute
 * serves writes and returns an empty string on success. Neither throws: any failure comes back as
 * UtilitiesClass.ErrorData or ErrorText, so callers must inspect the result. The WCF attributes
 * make one shared instance that handles one call at a time.
 */
namespace BELMEVEL.Analytics.BusinessObjects
{
    using System;
    using System.Data;
    using System.ServiceModel;
    using Npgsql;

    using BELMEVEL.Analytics.Interfaces;

    /// <summary>
    /// A site's analytics database: the company dimension, the date dimension and the fiscal
    /// periods (tables made by Scripts/SAN_Create_Analytics.sql).
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single,
                  InstanceContextMode = InstanceContextMode.Single,
                  AddressFilterMode = AddressFilterMode.Any,
                  IncludeExceptionDetailInFaults = true,
                  ReleaseServiceInstanceOnTransactionComplete = false,
                  TransactionTimeout = "00:05:00",
                  AutomaticSessionShutdown = true,
                  MaxItemsInObjectGraph = Int32.MaxValue)]
    public class AnalyticsDb : iAnalyticsDb
    {
        /// <summary>
        /// The aliases are quoted because PostgreSQL folds unquoted names to lower case, and the
        /// quotes keep the mixed-case DataSet column names. The trailing space lets callers append
        /// WHERE or ORDER BY directly.
        /// </summary>
        private const string FiscalColumns = "SELECT period_id AS \"Period_Id\", month_of_year AS \"Month_Of_Year\", the_month AS \"The_Month\" FROM dim_fiscalperiod ";

        public DataSet SelectCompanyDimension(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, int CompanyId, string CompanyCode)
        {
            // A CompanyId of 0 matches any id, and an empty code matches any code, with null
            // turned into empty first. For example, (0, "A1") returns only the rows coded A1, and
            // (0, null) returns every company, sorted by company_id.
            return Fill(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, "SiteCompanyDetails",
                "SELECT company_id AS \"Company_Id\", company_code AS \"Company_Code\", company_name AS \"Company_Name\" FROM dim_company " +
                "WHERE (@p0 = 0 OR company_id = @p0) AND (@p1 = '' OR company_code = @p1) ORDER BY 1", CompanyId, CompanyCode ?? string.Empty);
        }

        public string InsertCompanyDimension(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string CompanyCode, string CompanyName)
        {
            // The database assigns company_id, so the new id is not returned; success is just an
            // empty string.
            return Execute(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase,
                "INSERT INTO dim_company (company_code, company_name) VALUES (@p0, @p1)", CompanyCode, CompanyName);
        }

        public string UpdateCompanyDimension(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, int CompanyId, string CompanyCode, string CompanyName)
        {
            // The arguments are bound in the order id, code, name, which is why the WHERE uses
            // @p0. If no row has that id, nothing changes and the result is still an empty string.
            return Execute(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase,
                "UPDATE dim_company SET company_code = @p1, company_name = @p2 WHERE company_id = @p0", CompanyId, CompanyCode, CompanyName);
        }

        public DataSet SelectDateDimensionRange(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase)
        {
            // The result is always a single row with both bounds as yyyymmdd text; on an empty
            // dim_date both columns are null.
            return Fill(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, "SiteDateDetails",
                "SELECT to_char(min(the_date), 'YYYYMMDD') AS \"Min_Date\", to_char(max(the_date), 'YYYYMMDD') AS \"Max_Date\" FROM dim_date");
        }

        // The date dimension holds one row per day from StartDate to EndDate.
        public string SetDateDimensionRange(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, DateTime StartDate, DateTime EndDate)
        {
            // Only the date parts are compared, so equal dates are accepted and give a one-day
            // range; the error is returned as text, like Execute.
            if (StartDate.Date > EndDate.Date) return UtilitiesClass.ErrorText(new ArgumentException("The start date is after the end date"));
            // Days outside the range are deleted first, then one row per day is generated. ON
            // CONFLICT keeps rows already present, so existing days inside the range are
            // untouched. A four-day range yields four rows, each keyed by its yyyymmdd value as an
            // integer.
            return Execute(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase,
                "DELETE FROM dim_date WHERE the_date < @p0::date OR the_date > @p1::date; " +
                "INSERT INTO dim_date (date_id, the_date, the_year, month_of_year) " +
                "SELECT to_char(d, 'YYYYMMDD')::int, d, extract(year FROM d), extract(month FROM d) " +
                "FROM generate_series(@p0::date, @p1::date, interval '1 day') AS g(d) ON CONFLICT (date_id) DO NOTHING", StartDate.Date, EndDate.Date);
        }

        public DataSet SelectAllFiscalPeriod(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase)
        {
            return Fill(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, "FiscalPeriodDetails", FiscalColumns + "ORDER BY month_of_year");
        }

        // 0 selects any id / any month.
        public DataSet SelectFiscalPeriod(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, int PeriodId, int PeriodMonth)
        {
            // Each parameter appears twice; passing (0, 0) returns the same rows as
            // SelectAllFiscalPeriod, and (0, 3) returns only month 3.
            return Fill(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, "FiscalPeriodDetails",
                FiscalColumns + "WHERE (@p0 = 0 OR period_id = @p0) AND (@p1 = 0 OR month_of_year = @p1) ORDER BY month_of_year", PeriodId, PeriodMonth);
        }

        public string InsertFiscalPeriod(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, int PeriodMonth, string Description)
        {
            // month_of_year carries a unique constraint, which UpdateAllFiscalPeriod's ON CONFLICT
            // relies on, so inserting a month that already exists fails and comes back as error
            // text.
            return Execute(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase,
                "INSERT INTO dim_fiscalperiod (month_of_year, the_month) VALUES (@p0, @p1)", PeriodMonth, Description);
        }

        public string UpdateAllFiscalPeriod(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string Period1, string Period2, string Period3, string Period4, string Period5, string Period6, string Period7, string Period8, string Period9, string Period10, string Period11, string Period12)
        {
            // Period1 is bound to @p0 for month 1, and so on up to Period12 for month 12. Months
            // that exist get the new text and missing months are created, so afterwards all twelve
            // are present. A null period stores NULL.
            return Execute(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase,
                "INSERT INTO dim_fiscalperiod (month_of_year, the_month) VALUES (1, @p0), (2, @p1), (3, @p2), (4, @p3), (5, @p4), (6, @p5), " +
                "(7, @p6), (8, @p7), (9, @p8), (10, @p9), (11, @p10), (12, @p11) ON CONFLICT (month_of_year) DO UPDATE SET the_month = excluded.the_month",
                Period1, Period2, Period3, Period4, Period5, Period6, Period7, Period8, Period9, Period10, Period11, Period12);
        }

        public string UpdateFiscalPeriod(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, int PeriodMonth, string Description)
        {
            // Rows are matched by month number, not by period_id; an unknown month changes nothing
            // and still returns an empty string.
            return Execute(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase,
                "UPDATE dim_fiscalperiod SET the_month = @p1 WHERE month_of_year = @p0", PeriodMonth, Description);
        }

        private static NpgsqlCommand Command(NpgsqlConnection cn, string sql, object[] args)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, cn);
            for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("p" + i, args[i] ?? (object)DBNull.Value);
            return cmd;
        }

        /// <summary>
        /// The connection is disposed right after the adapter fills the table named by table. On
        /// any exception the caller gets ErrorData instead of a partial DataSet.
        /// </summary>
        private static DataSet Fill(string server, bool nt, string login, string pwd, string db, string table, string sql, params object[] args)
        {
            try
            {
                DataSet ds = new DataSet();
                using (NpgsqlConnection cn = PgConnection.Open(server, nt, login, pwd, db))
                    new NpgsqlDataAdapter(Command(cn, sql, args)).Fill(ds, table);
                return ds;
            }
            catch (Exception ex) { return UtilitiesClass.ErrorData(ex); }
        }

        /// <summary>
        /// The affected-row count is ignored, so an empty string means only that the statement ran
        /// without an error.
        /// </summary>
        private static string Execute(string server, bool nt, string login, string pwd, string db, string sql, params object[] args)
        {
            try
            {
                using (NpgsqlConnection cn = PgConnection.Open(server, nt, login, pwd, db))
                    Command(cn, sql, args).ExecuteNonQuery();
                return string.Empty;
            }
            catch (Exception ex) { return UtilitiesClass.ErrorText(ex); }
        }
    }
}
