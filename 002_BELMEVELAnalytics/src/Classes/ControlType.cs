namespace BELMEVEL.Analytics.Classes
{
    /// <summary>
    /// The values are explicit and start at 0. Changing or reusing a number shifts which control a
    /// stored value refers to.
    /// </summary>
    public enum ControlType
    { // When adding/removing/updating change to xxx in Helper.LoadControl and add/remove/update xxxSettingNames in AcBelmevelAnalyticsSch.Default
        SetupForm = 0,
        MainForm = 1,
        Servers = 2,
        Sites = 3,
        Companies = 4,
        Operators = 5,
        GlobalVariables = 6,
        AnalysisObjects = 7,
        Templates = 8,
        Diagnostics = 9,
        Jobs = 10,
        OlapObjects = 11

    } // ControlType
} // Namespace
