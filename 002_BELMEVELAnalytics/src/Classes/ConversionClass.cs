/*
 * Parses two XML strings into the table, obsolete-table, obsolete-object and company lists that
 * the rest of the conversion reads from these fields. The first string must hold a ConvertDetails
 * element with Tables, ObsoleteTables, ObsoleteObjects and Companies sections, and the second a
 * DataDictionary element with Tables. Each section's outer XML is parsed again as its own
 * XDocument, so that the list constructors see that section as the root element.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace BELMEVEL.Analytics.Classes
{
	internal class ConversionClass
	{
		private const string ClassName = "BELMEVEL.Analytics.ConversionClass";

		internal dbTableList BelmevelTableList;
		internal dbTableList SiteTableList;
		internal dbObsoleteTableList ObsoleteTablesList;
		internal dbObsoleteObjectList ObsoleteObjectsList;
		internal dbCompanyKeyList CompList;

		#region ConversionClass Constructor

		/// <summary>
		/// The main constructor for the Conversion Class
		/// </summary>
		/// <param name="belmevelTableData">The returned XML table document from the Belmevel DB</param>
		/// <param name="siteTableData">The returned XML table document from the Site DB</param>
		internal ConversionClass(string belmevelTableData, string siteTableData)
		{

			// Assigned before the try so the catch and finally blocks can read it; when logging is
			// on, it is replaced by the start time the logger returns.
			DateTime methodStart = DateTime.Now;

			const string methodName = "ConversionClass";

			if (LogClass.LogRequired)
			{
				methodStart = LogClass.WriteMethodStart(ClassName, methodName);
			}

			try
			{
				var readDoc = new XmlDocument();

				readDoc.LoadXml(belmevelTableData);

				BelmevelTableList = new dbTableList(
					xmlTableType.Belmevel,
					XDocument.Parse(readDoc.SelectSingleNode(@"//ConvertDetails/Tables").OuterXml));

				ObsoleteTablesList = new dbObsoleteTableList(
					XDocument.Parse(readDoc.SelectSingleNode(@"//ConvertDetails/ObsoleteTables").OuterXml));

				ObsoleteObjectsList = new dbObsoleteObjectList(
					XDocument.Parse(readDoc.SelectSingleNode(@"//ConvertDetails/ObsoleteObjects").OuterXml));

				CompList = new dbCompanyKeyList(
					XDocument.Parse(readDoc.SelectSingleNode(@"//ConvertDetails/Companies").OuterXml));

				// Reloading the same XmlDocument discards the first document, so every section
				// from it must be read before this line.
				readDoc.LoadXml(siteTableData);

				SiteTableList = new dbTableList(
					xmlTableType.Site,
					XDocument.Parse(readDoc.SelectSingleNode(@"//DataDictionary/Tables").OuterXml));
			}
			catch (Exception ex)
			{
				// A missing section makes SelectSingleNode return null, and reading OuterXml then
				// throws; the error is logged when logging is on and rethrown unchanged.
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodException(ClassName, methodName, ex.Message, methodStart);
				}

				throw;
			}
			finally
			{
				if (LogClass.LogRequired)
				{
					LogClass.WriteMethodEnd(ClassName, methodName, methodStart);
				}
			}
		}

		#endregion


	}
}
