/*
 * Wraps a docpopurl data row so callers read and write its number, name and URL string through
 * typed properties, each passing straight through to the matching dataObject field.
 */
using System.Data.SqlClient;


namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
	internal class DKTPopUrl : CoreDataObjectContainerSessionBased<FenteLor.docpopurl >
	{
		#region Constructors

		public DKTPopUrl()
		{
			// Starts with no session attached.
			Session = null;
		}

		#endregion

		#region Public Properties

		public long UrlNumber
		{
			get { return dataObject.docpopurlnum; }
			set { dataObject.docpopurlnum = value; }
		}

		public string UrlName
		{
			get { return dataObject.docpopurlname; }
			set { dataObject.docpopurlname = value; }
		}

		public string UrlString
		{
			get { return dataObject.docpopurlstring; }
			set { dataObject.docpopurlstring = value; }
		}

		#endregion 
	}	
}
