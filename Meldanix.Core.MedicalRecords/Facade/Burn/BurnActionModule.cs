/*
 * Burns a batch of deficiency notes into a document's PDF rendition. The deficiencies are first
 * loaded and converted with ToBurnDocDeficiency. Next come the rendition, its page resolution and
 * the PDF content. PDFBurner then writes a temporary burned file. Post-processing runs only when
 * the burner reported no failures, and that temporary file is deleted afterwards. Failures are
 * reported through the shared failedReasonList and the boolean result.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Canvas;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.Facade.Burn
{
	class BurnActionModule : MRMModuleBase
	{
		internal BurnActionModule(Session session)
			: base(session)
		{
		}

		/// <summary>
		/// Returns true only when post-processing succeeds. When loading or post-processing throws,
		/// every requested deficiency ID is added to failedReasonList with a single reason.
		/// </summary>
		public bool BurnPdf(long documentId, List<long> deficiencyList, ref List<PDFBurnFailureReason> failedReasonList)
		{

			bool hasBurnSucceeded = false;
			PageData pdfPageData = null;
			// This starts true, so an empty deficiency list still loads the rendition and runs the
			// burner with no notes.
			bool hasBurnProcessStarted = true;

			// A DPI of 200 is used unless the first page reports a nonzero value for that axis,
			// and each axis falls back on its own.
			long horizontalDPI = MarkupConstants.DEFAULT_DATALOGICS_PDF_DPI;
			long verticalDPI = MarkupConstants.DEFAULT_DATALOGICS_PDF_DPI;

			Rendition renditionToBurn = null;
			List<BurnDocDeficiency> burnDefList = new List<BurnDocDeficiency>();
			List<DocumentDeficiency> defToDenote = new List<DocumentDeficiency>();
			DocumentPage testPage = null;

			try
			{
				foreach (var defId in deficiencyList)
				{
					DocumentDeficiency curDef = DocumentDeficiency.GetDeficiency(Session, defId);
					BurnDocDeficiency curBurnDef = curDef.ToBurnDocDeficiency();
					if (curBurnDef != null)
					{
						defToDenote.Add(curDef);
						burnDefList.Add(curBurnDef);
					}
					else
					{
						// One unconvertible deficiency cancels the whole batch. No failure reasons
						// are recorded for this case, so the method simply returns false.
						DiagnosticsLogger.WriteTraceMessage("Deficiency not found");
						burnDefList.Clear();
						hasBurnProcessStarted = false;
						break;
					}
				}
				if (hasBurnProcessStarted)
				{
					//Get the Rendition
					renditionToBurn = DocumentHelper.GetRenditionFromIds(Session, documentId, -1, -1, false);
					testPage = renditionToBurn.Pages.FirstOrDefault();
					if (testPage.HorizontalDPI != 0)
					{
						horizontalDPI = testPage.HorizontalDPI;
					}
					if (testPage.VerticalDPI != 0)
					{
						verticalDPI = testPage.VerticalDPI;
					}

					//Get the PageData
					DocumentDataProvider docDataProvider = new DocumentDataProvider(Session);
					pdfPageData = docDataProvider.GetDocument(renditionToBurn, ContentType.PDF);
				}

			}
			catch (Exception ex)
			{
				// Any exception while loading deficiencies, the rendition or the PDF content marks
				// every requested ID as DocumentNotFound.
				DiagnosticsLogger.WriteError(ex);
				HandleBulkBurnError(failedReasonList, deficiencyList, BurnFailureReason.DocumentNotFound);
				hasBurnProcessStarted = false;
			}
			if (hasBurnProcessStarted)
			{

				PDFBurner burner = new PDFBurner();
				string destTempFile = burner.BurnDeficienciesOnPdf(pdfPageData.Stream, burnDefList, ref failedReasonList, horizontalDPI, verticalDPI);

				if (!string.IsNullOrWhiteSpace(destTempFile))
				{
					// Post-processing is gated on the burner leaving the failure list empty, so a
					// partially burned file is never handed to BurnActionDataAccess.
					if (failedReasonList == null || failedReasonList.Count() == 0)
					{
						try
						{
							BurnActionDataAccess burnAccess = new BurnActionDataAccess(Session);
							hasBurnSucceeded = burnAccess.HandlePostPorecessing(defToDenote, renditionToBurn, destTempFile);

							if (hasBurnSucceeded)
							{
								DiagnosticsLogger.WriteTraceMessage("Burning Successful for documentId - " + documentId.ToString());
							}
							else
							{
								DiagnosticsLogger.WriteTraceMessage("Burning Process rolled back. Wait for next cycle for documentId - " + documentId.ToString());
							}
						}
						catch (Exception ex)
						{
							DiagnosticsLogger.WriteError(ex);
							HandleBulkBurnError(failedReasonList, deficiencyList, BurnFailureReason.DocumentAccess);
							hasBurnSucceeded = false;
						}
						finally
						{
							// The temporary burned file is removed whether post-processing
							// succeeded, rolled back or threw.
							if (StringUtils.IsNotNullOrWhiteSpace(destTempFile))
							{
								File.Delete(destTempFile);
							}
						}
					}
				}
			}
			return hasBurnSucceeded;
		}

        /// <summary>
        /// Adds one failure entry per requested deficiency, all with the same status, appended to
        /// any entries already in the list.
        /// </summary>
        private void HandleBulkBurnError(List<PDFBurnFailureReason> defResultList, List<long> deficiencyList, BurnFailureReason errorStatus) 
		{
			foreach (var curDefId in deficiencyList)
			{
                PDFBurnFailureReason defError = new PDFBurnFailureReason(curDefId, errorStatus);
                defResultList.Add(defError);
			}
		}

	}
}
