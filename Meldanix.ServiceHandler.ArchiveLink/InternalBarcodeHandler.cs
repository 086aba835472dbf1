using System;
using Meldanix.Public;
using System.Web;
using System.Configuration;
using System.Collections;
using Meldanix.ServiceHandler;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.SAPIntegration;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Data;
using DestinationInfoList = Meldanix.SAPIntegration.Common.Data.SAPDestinationList;

namespace Meldanix.ServiceHandler.ArchiveLink
{
	/// <summary>
	/// This class will handle all of the reprocessing of internal barcodes 
	/// during the ALServiceTest
	/// </summary>
	public class InternalBarcodeHandler
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public InternalBarcodeHandler()
		{ }

		/// <summary>
		/// Copies the request parameters for one internal barcode onto a record and saves it. A
		/// missing "docTypeID" becomes 0 through Convert.ToInt64(null); the string fields stay null
		/// if they are absent.
		/// </summary>
		public static void Execute(Types.Request request, Types.Response response) 
		{
			//Get the parameters
			Hashtable items = request.Parameters.Values;
			
			DataAccess dataAccess = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);

			//Pull the parameters out of the barcode
			ArchiveLinkBarcodeInternalInfo internalBarcode = new ArchiveLinkBarcodeInternalInfo();
			internalBarcode.DocumentTypeNum = Convert.ToInt64(items["docTypeID"]);
			internalBarcode.SAPDocumentType = (string)items["sapdocumentType"];
			internalBarcode.ObjectKey = (string)items["objectKey"];
			internalBarcode.SAPObjectType = (string)items["objectType"];
			internalBarcode.Barcode = (string)items["barcode"];
			
			//Relate this back to the database object and update it.
			dataAccess.Update(internalBarcode.DataObject);
		}//end Execute()


		public static void ProcessInternalBarcodes() 
		{
			// Locking on the type means only one processing run at a time in this AppDomain, so
			// two runs cannot send or delete the same stored barcodes twice.
			lock(typeof(InternalBarcodeHandler)) 
			{
				DataAccess dataAccess = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);

				RepositoryInfoList repos = null;

				//Get all of the internal barcodes which are stored in the database
				ArchiveLinkBarcodeInternalInfoList internalBarcodes = dataAccess.GetInternalBarcodes();
			
				//Retrieve the configured repositories if we have barcodes to process
				if (internalBarcodes.Count > 0) 
				{
					// Repositories are only loaded when there is work. The loop below dereferences
					// repos only when it runs, and it runs only when the count is above zero.
					repos = dataAccess.GetRepositories();
				}//end if
			
				//Organize internal barcodes by destination key
				Hashtable requestDestinations = new Hashtable();

				// Groups barcodes by destination name so that each destination gets a single
				// writer connection. A doc type with no repository is skipped and its barcode
				// stays stored for a later run.
				foreach (ArchiveLinkBarcodeInternalInfo internalBarcode in internalBarcodes.GetArchiveLinkBarcodeInternalInfoList()) 
				{
					//Find out which document type we are working with
					long docTypeNum = internalBarcode.DocumentTypeNum;
					
					//Skip barcodes whose document type has no configured repository
					if (repos.GetRepositoryByDoctypeID(docTypeNum) == null) 
					{
						continue;
					}//end if
					
					//Which destination is this document type going to?
					string destinationKey = repos.GetRepositoryByDoctypeID(docTypeNum).Destination.Name;

					//Check to see if we have a queue for this key
					if (!requestDestinations.ContainsKey(destinationKey)) 
					{
						requestDestinations.Add(destinationKey, new ArrayList());
					}//end if

					//Add this internal barcode to the list
					((ArrayList)requestDestinations[destinationKey]).Add(internalBarcode);
				}//end foreach

				//Update work items by destination
				foreach (string key in requestDestinations.Keys) 
				{
					// Each destination is processed in turn; an exception from one stops the
					// destinations that come after it.
					UpdateInternalBarcodes(key, requestDestinations);
				}//end foreach
			}//end lock
		}//end ProcessInternalBarcodes()
		

		/// <summary>
		/// Sends every barcode queued under Key to that destination. Sent records are deleted and
		/// failed ones keep their status for a later run.
		/// </summary>
		internal static void UpdateInternalBarcodes(string Key, Hashtable RequestDestinations) 
		{
			DataAccess dataAccess = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);

			DestinationInfoList destinations = dataAccess.GetDestinations();
			
			//Acquire new connection from SAP
			using(Meldanix.SAPIntegration.Data.InternalBarcodeWriter writer = new InternalBarcodeWriter(destinations.Find(Key)))
			{
				//Update the records one by one
				string opStatus;
			
				foreach (ArchiveLinkBarcodeInternalInfo info in (ArrayList)RequestDestinations[Key]) 
				{
					opStatus = writer.WriteBarcode(info.SAPDocumentType, 
												   info.Barcode, 
												   info.ObjectKey, 
												   info.SAPObjectType);
					// Only the status "0" counts as success. Any other value, null included, is
					// stored as the error and the record is kept.
					if(opStatus == "0") 
					{
						//Results OK.  Delete the item
						dataAccess.Delete(info.DataObject);	
					}//end if
					else 
					{
						//Results negative.  Update the item
						//with the error status for later recovery
						info.Error = opStatus;
						dataAccess.Update(info.DataObject);
					}//end else
				}//end foreach
			}//end using
		}//end UpdateInternalBarcodes()

	}//end class
}//end namespace Meldanix.ServiceHandler.ArchiveLink
