/*
 * Action kinds with fixed values; Unknown is zero, any unset field's default.
 */
namespace BELMEVEL.Analytics.Classes
{
    public enum ActionType
    {
        Unknown = 0,
        All = 1,
        JobWizard = 2,
        Viewer = 3
    
    } // ActionType
} // Namespace
