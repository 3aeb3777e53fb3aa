/*
 * Three service kinds with explicit values 0 to 2.
 */
namespace BELMEVEL.Analytics.Classes
{
    public enum ServiceType
    { 
        Administration = 0,
        AnalyticsDB = 1,
        Utilities = 2

    }
}
