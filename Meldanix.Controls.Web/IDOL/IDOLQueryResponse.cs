/*
 * Turns the parameter list returned by a search into display-ready data: the raw documents text,
 * the document count, the display column definitions and, for each document, a list of
 * heading/value pairs. The constructor does all the work. Display items are built by walking the
 * display columns, so DisplayColumnXml must be assigned before SetupDocumentList runs, which the
 * constructor's order ensures. When there is no "documents" entry, the result is empty and
 * Documents stays null.
 */
using System;
using Meldanix.Applications.Web;
using Meldanix.Types; using Meldanix.Public;
using System.Text.RegularExpressions;


namespace Meldanix.Controls.Web.IDOL
{
	public class IDOLQueryResponse {

        /// <summary>
        /// Matches a whole heading made of a K, an optional hyphen and digits, ignoring case: "K12"
        /// and "k-7" match, "K12a" does not.
        /// </summary>
        private static readonly Regex idolKeywordRegex = new Regex(@"^K-?(\d+)$", RegexOptions.IgnoreCase);

		public string ResultsXml { get; private set; }
		public int ResultCount { get; private set; }
		public IElementList DisplayColumnXml { get; private set; }
		public IElementList Documents { get; private set; }

		public IDOLQueryResponse(IParameterList responseParameters)
		{			
			if (responseParameters.Values.ContainsKey("documents"))
			{
				ResultsXml = responseParameters.Values["documents"].ToString();
				// The count is the number of elements in the documents list, not a figure read
				// from the response.
				ResultCount = responseParameters.AccessList("documents").Count;
				DisplayColumnXml = responseParameters.AccessList("displaycolumns");
				Documents = SetupDocumentList(responseParameters.AccessList("documents"));
			}
			else
			{				
				ResultsXml = string.Empty;
				DisplayColumnXml = null;
				ResultCount = 0;
			}
		}		

		/// <summary>
		/// Each input element becomes a new element holding its "id" and "name" properties under ID
		/// and name, plus a DisplayItems list; input order is kept.
		/// </summary>
		private IElementList SetupDocumentList(IElementList originalDocumentList)
		{
			ElementList documentsList = new ElementList("Document");
			foreach (Element element in originalDocumentList)
			{
				Element docresult = new Element();
				docresult.SetProperty("ID", element.Properties["id"]);
				docresult.SetProperty("name", element.Properties["name"]);

				ElementList documentList = serializeDisplayValues(element);
				docresult.SetProperty("DisplayItems", documentList);

				documentsList.Add(docresult);
				
			}
			return documentsList;
		}

		/// <summary>
		/// For each display column, the document property named by the column's "name" is looked up
		/// and paired with the column's "label" as the Heading.
		/// </summary>
		private ElementList serializeDisplayValues(Element document)
		{
			ElementList displayItems = new ElementList("DisplayItems");
			foreach (Element element in DisplayColumnXml)
			{				
				string heading = (string)element.Properties["label"];
				var keyvaluepair = new Element(heading);
				keyvaluepair["Heading"] = heading;

				bool isdate = Convert.ToBoolean(element.Properties["isdate"]);
				bool isdatetime = Convert.ToBoolean(element.Properties["isdatetime"]);
				bool isKeyword = Convert.ToBoolean(element.Properties["iskeyword"]);

				string val = (string)document.Properties[element.Properties["name"]];
				if (isdate || isdatetime)
				{
					// Date columns hold an epoch number converted by Utility.EpochToDateTime;
					// MinValue, MaxValue and values BelviZaEmptyTime.IsBelviZaNull accepts become
					// empty, which later drops the item.
					DateTime dateVal = Utility.EpochToDateTime(Convert.ToInt64(document.Properties[element.Properties["name"]]));
					if (dateVal == System.DateTime.MinValue ||
						dateVal == System.DateTime.MaxValue ||
						BelviZaEmptyTime.IsBelviZaNull(dateVal))
					{
						val = "";
					}
					else
					{
						// isdatetime wins over isdate: full date and time versus short date, both
						// formatted with the current culture.
						val = isdatetime ? dateVal.ToString() : dateVal.ToShortDateString();
					}
				}

                // Runs after date formatting, so a matching heading replaces any value: heading
                // "K5" yields Value "K5", and because the pattern needs digits the item is always
                // kept.
                if (idolKeywordRegex.IsMatch(heading))
                {
                    val = heading;
                }

				keyvaluepair["Value"] = val;
				// Only non-empty values are kept, so documents can end up with different numbers
				// of display items.
				if (StringUtils.IsNotNullOrEmpty(val))
				{
					displayItems.Add(keyvaluepair);
				}				
			}
			return displayItems;
		}
    }
}
