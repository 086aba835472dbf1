using System;
using System.Web;
using System.Collections;
using System.Collections.Specialized;
using Meldanix.ServiceHandler;
using Meldanix.Data;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Services;
using Meldanix.SAPIntegration;
using Meldanix.SAPIntegration.Data;
using Meldanix.SAPIntegration.Common.Data;

namespace Meldanix.ServiceHandler.ArchiveLink
{
	public class WorkItemHandler
	{
		[Flags]
		public enum ProcessingFlags 
		{
			None = 0,
			Autoname = 1,
			Late = 2,
			/// <summary>
			/// Autoname and Late can be combined; the value 3 is the two flags together.
			/// </summary>
			AutonameAndLate = 3
		}//end ProcessingFlags{}

		//SAP-defined barcode constant
		//SAP uses this for "Barcode" processing options
		private const string LATE = "X";

		#region Constructors
		public WorkItemHandler()
		{ }
		#endregion Constructors

		#region Events
		public static void Execute(Types.Request request, Types.Response response)
		{
			Hashtable items = request.Parameters.Values;

			//Diagnostic data
			long docId = Convert.ToInt64(items["docID"]);
			string objectType = (string)items["objectType"];
			string sapDocType = (string)items["SAPDocType"];
			string barcodeLateIndicator = " "; //Whitespace =~ N
			// Enum.Parse accepts names such as "Late" or numbers, and throws if the option is
			// missing or not recognised.
			ProcessingFlags optionFlags = (ProcessingFlags)Enum.Parse(typeof(ProcessingFlags), (string)items["processingOptions"]);
			NameValueCollection namesAndValues = new NameValueCollection(); //CONTAINER
			
			if(items.Contains("container"))
			{
				namesAndValues = (NameValueCollection)items["container"];
			}//end if

			//Get a new ArchiveLink connection
			Session session = null;
			// The pooled session is given back in the finally block, even when creating the work
			// item fails.
			Pool<Session> pool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);
			
			try 
			{
				session = pool.Acquire();

				DataAccess dataAccess = new DataAccess(session);
				Document doc = Document.FromID(session, docId);

				RepositoryInfo repos = null;
				repos = dataAccess.GetRepositories().GetRepositoryByDoctypeID(doc.DocumentTypeID);

				//Is there a base SAP document already there for this doc?
				string baseSAPDocId = "";

				//Work item needs base document's docID.
				DocumentComponentInfo docComponentInfo = dataAccess.GetDocumentComponent(docId);
				// When a component record exists, its base document's SAP id is reused; otherwise
				// a new base link is created in SAP.
				if(docComponentInfo != null) 
				{
					baseSAPDocId = dataAccess.GetDocument(docComponentInfo.DocId).SAPDocID;
				}//end if
				else 
				{
					baseSAPDocId = ArchiveLinkCreateInternalMethods.CreateLinkOnBaseToSAP(docId, repos.Name);
				}//end else
				
				//Set autoname if requested
				if((optionFlags & ProcessingFlags.Autoname) == ProcessingFlags.Autoname)
				{
					// Add does not replace an existing "DocumentName" in the container; it appends
					// to it.
					namesAndValues.Add("DocumentName", doc.Name);
				}//end if

				//Set barcode late flag
				if((optionFlags & ProcessingFlags.Late) == ProcessingFlags.Late)
				{
					barcodeLateIndicator = LATE;
				}//end if

                //Transfer the iSeries or SAP HR, etc. object
                //to the destination.
				DataServiceFactory.NewWorkflowWriter(dataAccess.GetDestinations().Find(repos.DestinationID))
				    .CreateWorkItem(
						repos.Name,
						baseSAPDocId,
						objectType, //Obj type
						sapDocType,
						barcodeLateIndicator,
						namesAndValues);
			}//end try
			finally 
			{
				if(session != null) 
				{
					pool.Release(session);
				}//end if
			}//end finally

			//Return response status
			response.Parameters.Add(new Parameter("status",
				ArchiveLinkStatus.OK));
		}//end Execute()
		#endregion Events
	}//end class
}//end namespace Meldanix.ServiceHandler.ArchiveLink
