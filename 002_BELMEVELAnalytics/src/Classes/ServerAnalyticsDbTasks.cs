/*
 * Sends each analytics-database request either to an in-process business object or to a remote WCF
 * service, depending on whether a service path is given. Every public method follows the same
 * pattern. With a null or empty path, it creates the shared object in Helper.oAnalyticsDbObject if
 * needed and calls the method of the same name on it. Otherwise it builds a fresh channel through
 * InitializeChannel, makes one call, and closes the channel and then the factory.
 * InitializeChannel stores that factory in the static ChannelFac field, so each caller's close of
 * ChannelFac must come after its own InitializeChannel call. Results pass back unchanged: a
 * DataSet for selects and a message string for writes.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Windows.Forms;

using System.Data;
using BELMEVEL.Analytics.Interfaces;


namespace BELMEVEL.Analytics.Classes
{
    /// <summary>
    /// The only state is ChannelFac and the shared Helper object. After a successful remote call,
    /// both the channel and its factory are closed before the method returns.
    /// </summary>
    public static class ServerAnalyticsDbTasks
    {
        /// <summary>
        /// Holds the factory made by the most recent InitializeChannel call. It is replaced on
        /// every remote request and closed by that same request right after the service call, so it
        /// only matters between those two steps.
        /// </summary>
        private static ChannelFactory<iAnalyticsDb> ChannelFac;

        #region [Company Dimension]
        /// <summary>
        /// The connection details (server, NTSecurity flag, login, password, database) are not used
        /// here and go unchanged to whichever backend is chosen. The company id and code act as the
        /// lookup values.
        /// </summary>
        public static DataSet SelectCompanyDimension(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, int CompanyId, string CompanyCode, string AnalyticsDbServicePath = "")
        {
            // If the chosen backend returns null, the result stays null, because every successful
            // path assigns ds from that backend.
            DataSet ds = null;

            try
            {
                // An omitted or empty path picks the in-process route. Any other string is treated
                // as a service URI and handed to InitializeChannel.
                if (string.IsNullOrEmpty(AnalyticsDbServicePath))
                {
                    // The object is created on the first local call and then reused by every local
                    // method in this class, since all of them check and fill this same Helper
                    // field.
                    if (Helper.oAnalyticsDbObject == null) { Helper.oAnalyticsDbObject = new BusinessObjects.AnalyticsDb(); }
                    ds = Helper.oAnalyticsDbObject.SelectCompanyDimension(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, CompanyId, CompanyCode);
                }
                else
                {
                    // Each remote call gets a new factory and channel; no connection is kept
                    // between calls.
                    iAnalyticsDb client = InitializeChannel(AnalyticsDbServicePath);
                    ds = client.SelectCompanyDimension(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, CompanyId, CompanyCode);
                    ((IClientChannel)client).Close();
                    // Closes the factory that InitializeChannel stored for this request, after the
                    // channel made from it has already been closed.
                    ChannelFac.Close();
                }
            }
            catch { throw; }

            // Reached only when no exception was thrown above. A failure in the backend or in
            // channel setup goes to the caller instead of producing a null DataSet.
            return ds;
        }

        /// <summary>
        /// Adds a company given only its code and name, with no id passed in. The outcome is
        /// whatever text the backend returns.
        /// </summary>
        public static string InsertCompanyDimension(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string CompanyCode, string CompanyName, string AnalyticsDbServicePath = "")
        {
            // Every path that reaches the return assigns this value, so it stays empty only if the
            // backend itself returns an empty string.
            string message = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(AnalyticsDbServicePath))
                {
                    if (Helper.oAnalyticsDbObject == null) { Helper.oAnalyticsDbObject = new BusinessObjects.AnalyticsDb(); }
                    message = Helper.oAnalyticsDbObject.InsertCompanyDimension(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, CompanyCode, CompanyName);
                }
                else
                {
                    iAnalyticsDb client = InitializeChannel(AnalyticsDbServicePath);
                    message = client.InsertCompanyDimension(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, CompanyCode, CompanyName);
                    ((IClientChannel)client).Close();
                    ChannelFac.Close();
                }
            }
            catch { throw; }

            return message;
        }

        /// <summary>
        /// Unlike every other method here, the service path has no default, so callers must always
        /// pass it. Passing null or an empty string still selects the local route.
        /// </summary>
        public static string UpdateCompanyDimension(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, int CompanyId, string CompanyCode, string CompanyName, string AnalyticsDbServicePath)
        {
            string message = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(AnalyticsDbServicePath))
                {
                    if (Helper.oAnalyticsDbObject == null) { Helper.oAnalyticsDbObject = new BusinessObjects.AnalyticsDb(); }
                    message = Helper.oAnalyticsDbObject.UpdateCompanyDimension(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, CompanyId, CompanyCode, CompanyName);
                }
                else
                {
                    iAnalyticsDb client = InitializeChannel(AnalyticsDbServicePath);
                    message = client.UpdateCompanyDimension(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, CompanyId, CompanyCode, CompanyName);
                    ((IClientChannel)client).Close();
                    ChannelFac.Close();
                }
            }
            catch { throw; }

            return message;
        }
        #endregion [Company Dimension]


        #region [Date Dimension]
        /// <summary>
        /// Takes only connection details and returns the backend's DataSet as is; no date handling
        /// happens in this layer.
        /// </summary>
        public static DataSet SelectDateDimensionRange(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string AnalyticsDbServicePath = "")
        {
            DataSet ds = null;

            try
            {
                if (string.IsNullOrEmpty(AnalyticsDbServicePath))
                {
                    if (Helper.oAnalyticsDbObject == null) { Helper.oAnalyticsDbObject = new BusinessObjects.AnalyticsDb(); }
                    ds = Helper.oAnalyticsDbObject.SelectDateDimensionRange(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase);
                }
                else
                {
                    iAnalyticsDb client = InitializeChannel(AnalyticsDbServicePath);
                    ds = client.SelectDateDimensionRange(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase);
                    ((IClientChannel)client).Close();
                    ChannelFac.Close();
                }
            }
            catch { throw; }

            return ds;
        }

        /// <summary>
        /// StartDate and EndDate are passed on as given. This layer does not check their order, for
        /// example an end before the start, so any such check is up to the backend.
        /// </summary>
        public static string SetDateDimensionRange(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, DateTime StartDate, DateTime EndDate, string AnalyticsDbServicePath = "")
        {
            string message = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(AnalyticsDbServicePath))
                {
                    if (Helper.oAnalyticsDbObject == null) { Helper.oAnalyticsDbObject = new BusinessObjects.AnalyticsDb(); }
                    message = Helper.oAnalyticsDbObject.SetDateDimensionRange(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, StartDate, EndDate);
                }
                else
                {
                    iAnalyticsDb client = InitializeChannel(AnalyticsDbServicePath);
                    message = client.SetDateDimensionRange(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, StartDate, EndDate);
                    ((IClientChannel)client).Close();
                    ChannelFac.Close();
                }
            }
            catch { throw; }

            return message;
        }
        #endregion [Date Dimension]


        #region [Fiscal Period Dimension]
        /// <summary>
        /// Returns every fiscal period the backend reports, with no filter values, as a DataSet.
        /// </summary>
        public static DataSet SelectAllFiscalPeriod(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string AnalyticsDbServicePath = "")
        {
            DataSet ds = null;

            try
            {
                if (string.IsNullOrEmpty(AnalyticsDbServicePath))
                {
                    if (Helper.oAnalyticsDbObject == null) { Helper.oAnalyticsDbObject = new BusinessObjects.AnalyticsDb(); }
                    ds = Helper.oAnalyticsDbObject.SelectAllFiscalPeriod(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase);
                }
                else
                {
                    iAnalyticsDb client = InitializeChannel(AnalyticsDbServicePath);
                    ds = client.SelectAllFiscalPeriod(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase);
                    ((IClientChannel)client).Close();
                    ChannelFac.Close();
                }
            }
            catch { throw; }

            return ds;
        }

        /// <summary>
        /// PeriodId and PeriodMonth are both passed on as filters; this layer neither combines nor
        /// validates them.
        /// </summary>
        public static DataSet SelectFiscalPeriod(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, int PeriodId, int PeriodMonth, string AnalyticsDbServicePath = "")
        {
            DataSet ds = null;

            try
            {
                if (string.IsNullOrEmpty(AnalyticsDbServicePath))
                {
                    if (Helper.oAnalyticsDbObject == null) { Helper.oAnalyticsDbObject = new BusinessObjects.AnalyticsDb(); }
                    ds = Helper.oAnalyticsDbObject.SelectFiscalPeriod(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, PeriodId, PeriodMonth);
                }
                else
                {
                    iAnalyticsDb client = InitializeChannel(AnalyticsDbServicePath);
                    ds = client.SelectFiscalPeriod(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, PeriodId, PeriodMonth);
                    ((IClientChannel)client).Close();
                    ChannelFac.Close();
                }
            }
            catch { throw; }

            return ds;
        }

        /// <summary>
        /// The new period is described by a month number and a description; both backends get them
        /// in that order.
        /// </summary>
        public static string InsertFiscalPeriod(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, int PeriodMonth, string Description, string AnalyticsDbServicePath = "")
        {
            string message = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(AnalyticsDbServicePath))
                {
                    if (Helper.oAnalyticsDbObject == null) { Helper.oAnalyticsDbObject = new BusinessObjects.AnalyticsDb(); }
                    message = Helper.oAnalyticsDbObject.InsertFiscalPeriod(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, PeriodMonth, Description);
                }
                else
                {
                    iAnalyticsDb client = InitializeChannel(AnalyticsDbServicePath);
                    message = client.InsertFiscalPeriod(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, PeriodMonth, Description);
                    ((IClientChannel)client).Close();
                    ChannelFac.Close();
                }
            }
            catch { throw; }

            return message;
        }

        /// <summary>
        /// Period1 through Period12 are passed by position, in the same order, to both backends.
        /// Swapping two arguments at a call site would quietly move those values to the wrong
        /// months.
        /// </summary>
        public static string UpdateAllFiscalPeriod(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, string Period1, string Period2, string Period3, string Period4, string Period5, string Period6, string Period7, string Period8, string Period9, string Period10, string Period11, string Period12, string AnalyticsDbServicePath = "")
        {
            string message = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(AnalyticsDbServicePath))
                {
                    if (Helper.oAnalyticsDbObject == null) { Helper.oAnalyticsDbObject = new BusinessObjects.AnalyticsDb(); }
                    message = Helper.oAnalyticsDbObject.UpdateAllFiscalPeriod(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, Period1, Period2, Period3, Period4, Period5, Period6, Period7, Period8, Period9, Period10, Period11, Period12);
                }
                else
                {
                    iAnalyticsDb client = InitializeChannel(AnalyticsDbServicePath);
                    message = client.UpdateAllFiscalPeriod(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, Period1, Period2, Period3, Period4, Period5, Period6, Period7, Period8, Period9, Period10, Period11, Period12);
                    ((IClientChannel)client).Close();
                    ChannelFac.Close();
                }
            }
            catch { throw; }

            return message;
        }

        /// <summary>
        /// Changes the description of the period for one month, taking the same arguments as
        /// InsertFiscalPeriod.
        /// </summary>
        public static string UpdateFiscalPeriod(string SQLServer, bool NTSecurity, string SQLLoginId, string SQLPassword, string SQLDatabase, int PeriodMonth, string Description, string AnalyticsDbServicePath = "")
        {
            string message = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(AnalyticsDbServicePath))
                {
                    if (Helper.oAnalyticsDbObject == null) { Helper.oAnalyticsDbObject = new BusinessObjects.AnalyticsDb(); }
                    message = Helper.oAnalyticsDbObject.UpdateFiscalPeriod(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, PeriodMonth, Description);
                }
                else
                {
                    iAnalyticsDb client = InitializeChannel(AnalyticsDbServicePath);
                    message = client.UpdateFiscalPeriod(SQLServer, NTSecurity, SQLLoginId, SQLPassword, SQLDatabase, PeriodMonth, Description);
                    ((IClientChannel)client).Close();
                    ChannelFac.Close();
                }
            }
            catch { throw; }

            return message;
        }
        #endregion [Fiscal Period Dimension]


        /// <summary>
        /// Picks a binding from the endpoint string and sets its limits and timeouts. It then
        /// creates a factory for iAnalyticsDb at that address, stores the factory in ChannelFac for
        /// the caller to close, and returns a new channel.
        /// </summary>
        private static iAnalyticsDb InitializeChannel(string EndpointStr)
        {
            try
            {
                // Mono's WCF client can deadlock when called on a thread holding the WinForms SynchronizationContext.
                System.Threading.SynchronizationContext.SetSynchronizationContext(null);
                // Declared as the common Binding base type so the shared timeout settings below
                // can be set once for either branch.
                System.ServiceModel.Channels.Binding objBinding = null;
                // Lowercasing makes the test case-insensitive, so NET.TCP matches. Any string
                // containing net.tcp anywhere gets the TCP binding, and every other scheme falls
                // to the basic HTTP binding.
                if (EndpointStr.ToLower().Contains("net.tcp"))
                {
                    // Security is turned off and the size and quota limits are raised to
                    // Int32.MaxValue, with the reader depth set to 10000, so large DataSets are
                    // not rejected by the default message and reader quotas.
                    objBinding = new NetTcpBinding();
                    ((NetTcpBinding)objBinding).Security.Mode = SecurityMode.None;
                    ((NetTcpBinding)objBinding).MaxReceivedMessageSize = Int32.MaxValue;
                    ((NetTcpBinding)objBinding).MaxBufferSize = Int32.MaxValue;
                    ((NetTcpBinding)objBinding).MaxBufferPoolSize = Int32.MaxValue;
                    ((NetTcpBinding)objBinding).MaxConnections = 10000000;
                    ((NetTcpBinding)objBinding).ListenBacklog = 10000000;
                    ((NetTcpBinding)objBinding).ReaderQuotas.MaxDepth = 10000;
                    ((NetTcpBinding)objBinding).ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                    ((NetTcpBinding)objBinding).ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                    ((NetTcpBinding)objBinding).ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                    ((NetTcpBinding)objBinding).ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                }
                else
                {
                    // Set up the same way as the TCP branch, minus the connection and backlog
                    // settings, which exist only on the TCP binding.
                    objBinding = new BasicHttpBinding();
                    ((BasicHttpBinding)objBinding).Security.Mode = BasicHttpSecurityMode.None;
                    ((BasicHttpBinding)objBinding).MaxReceivedMessageSize = Int32.MaxValue;
                    ((BasicHttpBinding)objBinding).MaxBufferSize = Int32.MaxValue;
                    ((BasicHttpBinding)objBinding).MaxBufferPoolSize = Int32.MaxValue;
                    ((BasicHttpBinding)objBinding).ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                    ((BasicHttpBinding)objBinding).ReaderQuotas.MaxDepth = 10000;
                    ((BasicHttpBinding)objBinding).ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                    ((BasicHttpBinding)objBinding).ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                }

                // The same four-hour limit goes on all four binding timeouts, so long database
                // operations are not cut off by the shorter defaults.
                objBinding.CloseTimeout = TimeSpan.FromHours(4);
                objBinding.SendTimeout = TimeSpan.FromHours(4);
                objBinding.ReceiveTimeout = TimeSpan.FromHours(4);
                objBinding.OpenTimeout = TimeSpan.FromHours(4);

                // new Uri throws for a string that is not an absolute URI. That happens before any
                // factory is created, so in that case ChannelFac keeps whatever value it had
                // before.
                EndpointAddress remoteAddress = new EndpointAddress(new Uri(EndpointStr));
                // Replaces the previous factory; the calling method closes whichever factory this
                // line stores.
                ChannelFac = new ChannelFactory<iAnalyticsDb>(objBinding, remoteAddress);

                // CreateChannel does not connect by itself. The connection opens on the first
                // operation call, and that call is bounded by the four-hour OperationTimeout set
                // on the next line.
                iAnalyticsDb variable = ChannelFac.CreateChannel();
                ((IContextChannel)variable).OperationTimeout = TimeSpan.FromHours(4);
                // The proxy also implements IClientChannel, which the callers rely on when they
                // cast it to close it.
                return variable;
            }
            catch (Exception ex) { throw ex; }
        }

    }
}
