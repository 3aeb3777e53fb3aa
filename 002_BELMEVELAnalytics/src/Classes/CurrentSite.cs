/*
 * Process-wide static fields describing one site at a time: its id and description, Analytics
 * server, SQL connection settings and OLAP server and database. All readers share this single
 * copy, so assigning any field changes it for every caller.
 */
using System;

namespace BELMEVEL.Analytics.Classes
{
    internal static class CurrentSite
    {
        internal static Int32 SiteId;
        internal static String Description;
        internal static AnalyticsServer SiteServer;
        internal static String SqlServer;
        internal static Boolean UseWindowsNtSecurity;
        internal static String SqlLoginId;
        internal static String SqlPassword;
        internal static String SqlDatabase;
        internal static Int32 OlapVersion;
        internal static String OlapServer;
        internal static String OlapDatabase;

    } // CurrentSite class
} // Namespace
