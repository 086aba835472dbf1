/*
 * Queues a client-supplied list of documents for ad hoc OCR after confirming that at least one of
 * three OCR products is licensed. It reports how many documents were newly queued, whether any
 * were already queued, and the size of the waiting backlog.
 */
using System;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.Core.Data;
using Meldanix.Types;

using Meldanix.Services;

namespace Meldanix.Canvas.Services
{
    [ServiceClass( typeof(CanvasProvider), "DataCapture\\FullPageOCR" )]
	public class FullPageOCR : ServiceClassBase
	{
		[ ServiceMethod("QueueDocsForAdHocOCR") ]
		[ ServiceParameter("docList", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("docCount", true, ServiceParameterDirection.Output) ]
		[ ServiceParameter("docAlreadyQueued", true, ServiceParameterDirection.Output) ]
		[ ServiceParameter("docAwaitingCount", true, ServiceParameterDirection.Output) ]
		[ RequiredClientPrivilege( ClientPrivilege.AICaptureAdministration ) ]
		void QueueDocsForAdHocOCR()
		{
			long docCount = -1;
			LicenseManager licMgr = LicenseManager.GetLicenseManager(Session.DataSourceName);
			if( licMgr.IsProductLicensed(ProductType.FullPageOCR) == false &&
				licMgr.IsProductLicensed(ProductType.OCR) == false &&
				licMgr.IsProductLicensed(ProductType.BatchOCR) == false )
			{
				throw new ProductNotLicensedException( "Full-Page OCR (Workstation), OCR, or Batch OCR" );
			}

			DataCaptureDataAccess dcDA = new DataCaptureDataAccess(Session);
			bool isAlreadyQueued = false;
			// Read before any insert, so it reports the backlog as it stood before this request.
			long awaitingCount = dcDA.GetAwaitingAdHocOcrDocumentCount();
			ElementList docListElems = this.GetRequestElementList("docList");
			if( docListElems != null )
			{
				// docCount stays -1 only when docList is missing. Example: ids 5, 0 and 7, with 7
				// already queued and 5 inserted, give docCount 1 and docAlreadyQueued true; 0 is
				// skipped by the positive check.
				docCount = 0;				
				foreach( Element docIdElem in docListElems )
				{
					// Convert.ToInt64 turns a null value into 0 and throws on text that is not a
					// number.
					long docId = Convert.ToInt64(docIdElem["dId"]);
					if( dcDA.IsDocumentQueuedForAdHocOCR(docId) == true )
					{
						isAlreadyQueued = true;
					}
					else if( docId > 0 && dcDA.InsertAdHocOcrDocument(docId) == true )
					{
						++docCount;
					}
				}
			}
			
			this.SoaResponse.AddParameter( "docCount", docCount );
			this.SoaResponse.AddParameter( "docAlreadyQueued", isAlreadyQueued );
			this.SoaResponse.AddParameter( "docAwaitingCount", awaitingCount );
		}
	}
}
