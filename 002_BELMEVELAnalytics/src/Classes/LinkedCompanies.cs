using System.Collections.Generic;

namespace BELMEVEL.Analytics.Classes
{
    /// <summary>
    /// The companies linked to a site. The string indexer finds a company by its code and gives
    /// null when the code is not in the list.
    /// </summary>
    public class linkedCompanyList : List<linkedCompanyItem>
    {
        public linkedCompanyItem this[string CompanyCode]
        {
            get { return Find(c => c.CompanyCode == CompanyCode); }
        }
    }

    public class linkedCompanyItem
    {
        public linkedCompanyItem(string companyId, string companyCode)
        {
            int id;
            int.TryParse(companyId, out id);
            CompanyId = id;
            CompanyCode = companyCode;
        }

        public int CompanyId { get; private set; }

        public string CompanyCode { get; private set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// The start of the name of the company's package folder, "Company [code] - " (as FormJobWizard and FormSiteConvert name it).
        /// </summary>
        public string CompanyPrefix
        {
            get { return "Company " + CompanyCode + " - "; }
        }

        public List<sourceFilterItem> SourceFilterItems { get; set; }
    }

    public class sourceFilterItem
    {
        public sourceFilterItem(string filterTable, string filterValue)
        {
            FilterTable = filterTable;
            FilterValue = filterValue;
        }

        public string FilterTable { get; private set; }

        public string FilterValue { get; private set; }
    }
}
