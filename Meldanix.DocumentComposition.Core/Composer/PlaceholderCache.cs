/*
 * Holds the lookup state for one composition run, which placeholders reach through their
 * PlaceholderCache property. That state covers template fields keyed by field ID, fragments,
 * opened Word documents, form, ODBC and dashboard values, and the placeholder list with an index
 * by ID. It also holds the XPath navigator and namespace manager used for data lookups.
 * Placeholders read their formatting from TemplateFields[Field.ID], so that entry must be loaded
 * before a placeholder value is set or read. Local IDs come from a counter shared by every cache
 * instance.
 */
using DocumentFormat.OpenXml.Packaging;
using Meldanix.Core;
using Meldanix.DocumentComposition.Core.Data;
using Meldanix.DocumentComposition.Shared.Composer;
using Meldanix.DocumentComposition.Shared.Data;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

namespace Meldanix.DocumentComposition.Core.Composer
{
	public class PlaceholderCache
	{
		/// <summary>
		/// Static, so it is shared by all instances; it stays null until the first getNewLocalID
		/// call and then counts down from long.MaxValue.
		/// </summary>
		private static long? nextID = null;

		#region Properties

		/// <summary>
		/// Every collection starts empty except EFormValues and TemplateDocument, which stay null
		/// until assigned; the two reporting dashboard maps can be filled from outside but not
		/// replaced.
		/// </summary>
		public PlaceholderCache()
		{
			EFormValues = null;
			UnityFormValues = new Dictionary<string, string>();
			UnityFormFieldsUserVisibility = new Dictionary<string, bool>();
			WordprocessingDocuments = new Dictionary<long, WordprocessingDocument>();
			Fragments = new Dictionary<FullFragmentID, Fragment>();
			TemplateFields = new Dictionary<long, TemplateField>();
			OdbcInputValues = new Dictionary<long, TableData>();
			ReportingDashboardsTableValues = new Dictionary<long, TableData>();
			ReportingDashboardsStringValues = new Dictionary<long, string>();
			TemplateDocument = null;
			PlaceholderDataList = new PlaceholderDataList();
			PlaceholderIndexMap = new Dictionary<long, PlaceholderData>();
			SourceDocumentKeywordsLoaded = false;
		}

		public Document SourceDocument { get; set; }
		
		public bool SourceDocumentKeywordsLoaded { get; set; }
		
		public WordprocessingDocument TemplateDocument { get; set; }

		public PostData EFormValues { get; set; }

		public Dictionary<string, string> UnityFormValues { get; set; }

		public Dictionary<string, bool> UnityFormFieldsUserVisibility { get; set; }

		public Dictionary<long, WordprocessingDocument> WordprocessingDocuments { get; set; }
		
		public Dictionary<FullFragmentID, Fragment> Fragments { get; set; }
		
		public Dictionary<long, TemplateField> TemplateFields { get; set; }

		public Dictionary<long, TableData> OdbcInputValues { get; set; }

		public Dictionary<long, TableData> ReportingDashboardsTableValues { get; private set; }

		public Dictionary<long, string> ReportingDashboardsStringValues { get; private set; }

		public PlaceholderDataList PlaceholderDataList { get; set; }

		public Dictionary<long, PlaceholderData> PlaceholderIndexMap { get; set; }
		
		public XPathNavigator XPathNavigator { get; set; }
		public XmlNamespaceManager NamespaceManager { get; set; }

		/// <summary>
		/// Loads the bound fragments for a configuration.
		/// </summary>
		/// <param name="templateID">The configuration ID to load children for.</param>
		/// <param name="datasourceName">Name of the datasource.</param>
		/// <returns></returns>
		private Dictionary<string, long> LoadBoundFragments(long templateID, string datasourceName)
		{
			// Builds a map from fragment name to ID; a null fragment list gives an empty map, and
			// two fragments with the same name make Add throw ArgumentException.
			Dictionary<string, long> retval = new Dictionary<string, long>();
			ConfigDataAccess configDataAccess = new ConfigDataAccess(datasourceName);
			FragmentList fragments = configDataAccess.GetFragments(templateID);
			if (fragments != null)
			{
				foreach (var fragment in fragments)
				{
					retval.Add(fragment.Name, fragment.ID);
				}
			}
			return retval;
		}
		#endregion

		/// <summary>
		/// Returns the current counter and then decrements it, so the first call yields
		/// long.MaxValue and the second long.MaxValue - 1.
		/// </summary>
		public long getNewLocalID()
		{
			if (!nextID.HasValue)
			{
				nextID = long.MaxValue;
			}
			long? tempID = nextID;
			nextID = tempID - 1;
			return tempID.Value;
		}
	}
}
