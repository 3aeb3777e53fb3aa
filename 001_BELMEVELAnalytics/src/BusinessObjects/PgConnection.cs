namespace BELMEVEL.Analytics.BusinessObjects
{
    using System;
    using Npgsql;

    /// <summary>
    /// Builds the connection string for a PostgreSQL server that stands in for SQL Server.
    /// The server is "host" or "host:port"; NT security connects as the operating-system
    /// user's own role with no password (through the local socket on this machine).
    /// </summary>
    internal static class PgConnection
    {
        internal static string ConnectionString(string server, bool ntSecurity, string loginId, string password, string database)
        {
            NpgsqlConnectionStringBuilder csb = new NpgsqlConnectionStringBuilder();
            string host = string.IsNullOrEmpty(server) ? "localhost" : server.Split('\\')[0];
            int colon = host.LastIndexOf(':');

            if (colon > 0)
            {
                csb.Port = int.Parse(host.Substring(colon + 1));
                host = host.Substring(0, colon);
            }

            if (ntSecurity)
            {
                csb.Username = Environment.UserName;
                bool local = host == "." || host == "(local)" || string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                    || host == "127.0.0.1" || string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
                host = local ? "/var/run/postgresql" : host;
            }
            else
            {
                csb.Username = loginId;
                csb.Password = password;
            }

            csb.Host = host;
            csb.Database = string.IsNullOrEmpty(database) ? "postgres" : database;
            csb.Pooling = false;
            return csb.ConnectionString;
        }

        internal static NpgsqlConnection Open(string server, bool ntSecurity, string loginId, string password, string database)
        {
            NpgsqlConnection cn = new NpgsqlConnection(ConnectionString(server, ntSecurity, loginId, password, database));
            cn.Open();
            return cn;
        }
    }
}
