namespace BELMEVEL.Analytics
{
    using System;

    /// <summary>
    /// How a remote analytics server is reached (the values FormServers stores; 0 = local).
    /// </summary>
    public enum eConnectionMethod { HTTP = 1, NETTCP = 2 }

    /// <summary>
    /// An analytics server record and the addresses of its services. A local server has empty
    /// service paths, so the business layer runs in process. The paths agree with the host
    /// (001_BELMEVELAnalytics/Host/Program.cs).
    /// </summary>
    public class AnalyticsServer
    {
        private int connectionMethod;

        public AnalyticsServer()
        {
        }

        public AnalyticsServer(string machineName, string connectionMethod, string adminPort, string port, string useWebService)
        {
            ServerName = machineName;
            int.TryParse(connectionMethod, out this.connectionMethod);
            AdminPort = adminPort;
            BusinessPort = port;
            bool web;
            UseWebService = bool.TryParse(useWebService, out web) && web;
        }

        public string ServerName { get; set; }

        public string AdminPort { get; set; }

        public string BusinessPort { get; set; }

        public bool UseWebService { get; set; }

        // Held as the stored number, so a grid cell holding it reads back as that number.
        public object ConnectionMethod
        {
            get { return connectionMethod; }
            set { connectionMethod = Convert.ToInt32(value); }
        }

        public string AdminServicePath
        {
            get { return ServicePath(AdminPort, "Administration"); }
        }

        public string UtilitiesServicePath
        {
            get { return ServicePath(BusinessPort, "Utilities"); }
        }

        public string AnalyticsDbServicePath
        {
            get { return ServicePath(BusinessPort, "AnalyticsDb"); }
        }

        private string ServicePath(string port, string service)
        {
            if (!UseWebService) return string.Empty;
            return string.Format("{0}://{1}:{2}/BELMEVELAnalytics/{3}",
                connectionMethod == (int)eConnectionMethod.NETTCP ? "net.tcp" : "http", ServerName, port, service);
        }
    }
}
