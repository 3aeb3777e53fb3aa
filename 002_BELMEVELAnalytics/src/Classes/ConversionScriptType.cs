/*
 * Conversion script kinds, numbered by order from DropScript 0 to CreateScript 4.
 */
namespace BELMEVEL.Analytics.Classes
{
    public enum ConversionScriptType
    {
        DropScript,
        TempTableScript,
        StageTableScript,
        SiteTableScript,
        CreateScript

    } // ConversionScriptType
} // Namespace
