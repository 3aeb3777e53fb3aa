/*
 * Only declares four enumerations, with no logic or state.
 */
using System;

namespace BELMEVEL.Analytics.Classes
{
	public enum xmlTableType { Belmevel, Site, Index }

	/// <summary>
	/// Values run 0 to 7 in listed order; reordering renumbers them.
	/// </summary>
	public enum SiteWizardStatus { WizardWelcome, SetupAnalytics, SetupSQLServers, SetupOperators, SetupCompanies, SetupConfirmation, SetupFinal, WizardFinished }

	public enum UpdateScriptType { Immediate, Diagnostic, Other }

    public enum TableType { Temp, Stage }
}
