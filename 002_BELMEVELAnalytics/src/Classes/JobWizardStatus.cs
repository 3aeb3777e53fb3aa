/*
 * Wizard stages numbered in order from WizardWelcome = 0 up to WizardFinished = 7, so stages
 * compare by sequence.
 */
namespace BELMEVEL.Analytics.Classes
{
    public enum JobWizardStatus
    {
        WizardWelcome = 0,
        SetupDetails,
        SetupCompanies,
        SetupObjects,
        SetupSchedule,
        SetupConfirmation,
        SetupFinal,
        WizardFinished

    } // JobWizardStatus
} // Namespace
