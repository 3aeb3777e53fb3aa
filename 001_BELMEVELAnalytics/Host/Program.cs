namespace BELMEVEL.Analytics.Host
{
    using System;
    using System.ServiceModel;
    using System.Threading;
    using System.Xml;

    using BELMEVEL.Analytics.AdminTasks;
    using BELMEVEL.Analytics.BusinessObjects;
    using BELMEVEL.Analytics.Interfaces;

    /// <summary>
    /// Opens Administration, UtilitiesClass and AnalyticsDb as WCF services over HTTP at the
    /// addresses the client's AnalyticsServer builds from the server record. (Mono's net.tcp
    /// listener takes its port for one service only, so Utilities and AnalyticsDb could not
    /// share the business port over net.tcp.)
    /// Usage: BELMEVELAnalytics.Host.exe server adminPort businessPort
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("Usage: BELMEVELAnalytics.Host.exe server adminPort businessPort");
                return 1;
            }

            Open(typeof(Administration), typeof(iAdministration), args[0], args[1], "Administration");
            Open(typeof(UtilitiesClass), typeof(iUtilities), args[0], args[2], "Utilities");
            Open(typeof(AnalyticsDb), typeof(iAnalyticsDb), args[0], args[2], "AnalyticsDb");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        // Same address format as AnalyticsServer (002_BELMEVELAnalytics/src/AnalyticsServer.cs).
        private static void Open(Type service, Type contract, string server, string port, string name)
        {
            BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.None)
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max,
                SendTimeout = TimeSpan.FromHours(4),
                ReceiveTimeout = TimeSpan.FromHours(4)
            };
            string address = string.Format("http://{0}:{1}/BELMEVELAnalytics/{2}", server, port, name);
            ServiceHost host = new ServiceHost(service);
            host.AddServiceEndpoint(contract, binding, address);
            host.Open();
            Console.WriteLine("Listening at " + address);
        }
    }
}
