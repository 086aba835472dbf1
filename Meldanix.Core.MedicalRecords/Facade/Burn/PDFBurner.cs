using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.Facade.Burn
{
    #region

    using Datalogics.PDFL;
    using Meldanix.Common;
    using Meldanix.Common.MedicalRecords;
    using Meldanix.Core.MedicalRecords.Serialization;
    using Meldanix.Logging;
    using Meldanix.PDF;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;

    #endregion
    /// <summary>
    /// Class responsible for Burning pages
    /// </summary>
    internal class PDFBurner
    {
        #region Methods

        /// <summary>
        /// This method takes a Document and applies all the deficiency notes to the appropriate
        /// pages.
        /// </summary>
        /// <param name="fileStream">Input document from content server.</param>
        /// <param name="deficiencyList">Deficiencies with Burn texts to be applied to the document.</param>
        /// <param name="failedReasonList">List of failures. This list is added to if any failure occur during burning.</param>
        /// <param name="pageHorizontaldpi">Page X Horizontal dpi</param>
        /// <param name="pageVerticaldpi">Page Y Vertical dpi</param>
        /// <returns>If successful, the PDF document with the notes burned into them. Empty string if not successful.</returns>
        internal string BurnDeficienciesOnPdf(Stream fileStream, List<BurnDocDeficiency> deficiencyList, ref List<PDFBurnFailureReason> failedReasonList, long pageHorizontaldpi, long pageVerticaldpi)
        {
            // Stays empty unless every deficiency burns, so callers get either a fully stamped
            // document or an empty string, never a partly stamped one.
            var documentText = String.Empty;
            var allDeficiencySuccess = true;

            try
            {
                //Initialize PDFLibrary and get newly created instance
                PDFLibrary.InitializePDFLibraryInstance(FilePathUtils.CurrentExecutingDirectory, true);

                //now grab any instance (in this case, the only instance)
                using (var lib = PDFLibrary.GetPDFLibrary())
                {
                    using (var pdfDocument = new PDFDocument(fileStream, false))
                    {
                        // The loop stops at the first failure of any kind, so the failure list
                        // gets one entry from this loop and later deficiencies are never tried.
                        foreach (var deficiency in deficiencyList)
                        {
                            // in place for safety incase some empty defiecincy
                            // present in the list
                            if (deficiency == null)
                            {
                                continue;
                            }

                            // Page numbers are 1-based. Any note pointing at page 0, a negative
                            // page or a page past PageCount stops the whole run, and nothing is
                            // saved.
                            if (deficiency.PageNumber > pdfDocument.PageCount || deficiency.PageNumber <= 0)
                            {
                                // One of the pages inside deficiency is not valid Stop Burning and return failure.
                                DiagnosticsLogger.WriteTraceMessage("Note Page not Found - note pageNumber : {0}", deficiency.PageNumber);
                                failedReasonList.Add(new PDFBurnFailureReason(deficiency.ID, deficiency.PageNumber, BurnFailureReason.PageNotFound));
                                allDeficiencySuccess = false;
                                break;
                            }

                            try
                            {
                                // The deficiency's 1-based page number becomes the library's
                                // 0-based page index.
                                using (var page = pdfDocument.GetPage((int)(deficiency.PageNumber - 1)))
                                {
                                    var defNote = deficiency.Note;
                                    PDFBurnFailureReason failedNoteText = null;
                                    // A non-null result means CreateBox rejected the note's
                                    // position. The page and deficiency ids are filled in here
                                    // because BurnPdfText does not know them.
                                    failedNoteText = BurnPdfText(page, defNote, pageHorizontaldpi, pageVerticaldpi);
                                    if (failedNoteText != null)
                                    {
                                        failedNoteText.DeficiencyId = deficiency.ID.ToString();
                                        failedNoteText.PageCount = deficiency.PageNumber.ToString();
                                        failedReasonList.Add(failedNoteText);
                                        allDeficiencySuccess = false;
                                        break;
                                    }
                                }
                            }
                            catch (LibraryException libraryexcptn)
                            {
                                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(libraryexcptn));
                                failedReasonList.Add(new PDFBurnFailureReason(deficiency.ID, deficiency.PageNumber,
                                                                              BurnFailureReason.TextBurnFailed));
                                allDeficiencySuccess = false;
                                break;
                            }
                            catch (Exception e)
                            {
                                DiagnosticsLogger.WriteError(e);
                                failedReasonList.Add(new PDFBurnFailureReason(deficiency.ID, deficiency.PageNumber, BurnFailureReason.TextBurnFailed));
                                allDeficiencySuccess = false;
                                break;
                            }
                        }

                        if (allDeficiencySuccess)
                        {
                            // Saving happens only when no deficiency failed. It runs inside the
                            // document's using block, before the document and library are
                            // disposed.
                            documentText = pdfDocument.Save(PDFDocument.PDFContentType.ContentStreamOnly);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DiagnosticsLogger.WriteError(e);
                HandleBulkBurnError(failedReasonList, deficiencyList, BurnFailureReason.TextBurnFailed);
            }

            return documentText;
        }

        /// <summary>
        /// Adds all the deficiencies from the list to the result list as failed with the
        /// specified status.
        /// </summary>
        /// <param name="defResultList">List to add deficiencies to.</param>
        /// <param name="documentDeficiencyList">Document deficiencies to add.</param>
        /// <param name="errorStatus">Status associated to the deficiencies.</param>
        private void HandleBulkBurnError(List<PDFBurnFailureReason> defResultList,
                                                                         List<BurnDocDeficiency> documentDeficiencyList,
                                                                         BurnFailureReason errorStatus)
        {
            // One failure entry per input deficiency, in input order, all with the same status and
            // no page number.
            foreach (var dd in documentDeficiencyList)
            {
                var def = new PDFBurnFailureReason(dd.ID, errorStatus);
                defResultList.Add(def);
            }
        }

        /// <summary>
        /// Burns text on the pdfPage provided. Xdpi and ImageWidth must be even. Ydpi and
        /// ImageHeight must be even.
        /// </summary>
        /// <param name="pdfPage">PDF Page Being Burned</param>
        /// <param name="defNote">Deficiency Note</param>
        /// <param name="pageXDPI">X Dpi for the treatment to page.</param>
        /// <param name="pageYDPI">Y Dpi for the treatment to page.</param>
        /// <returns>The failure reason, or null if successful.</returns>
        private PDFBurnFailureReason BurnPdfText(PDFPage pdfPage, BurnDeficiencyNote defNote, long pageXDPI, long pageYDPI)
        {
            // Only the lowest two flag bits choose the text angle, which is either 0 or 270 here.
            // Page rotation is added later in BuildPDFText.
            var textAngle = GetTextAngle(defNote.Flags);
            PDFBurnFailureReason failedBurnReason = null;
            using (var tempRect = CreateBox(pdfPage.DatalogicsPage.Rotation, pdfPage.DatalogicsPage.MediaBox, defNote, textAngle, pageXDPI, pageYDPI, ref failedBurnReason))
            {
                // When the position is rejected, the rectangle is still created and disposed, but
                // nothing is added to the page.
                if (failedBurnReason == null)
                {
                    using (var text = BuildPDFText(tempRect, pdfPage, textAngle, defNote.BurnText, pageXDPI))
                    {
                        //Add Text to the content on the page 
                        pdfPage.DatalogicsPage.Content.AddElement(text);
                        //save the page changes
                        pdfPage.DatalogicsPage.UpdateContent();
                    }
                }
            }
            return failedBurnReason;

        }

        /// <summary>
        /// This creates and returns a new rectangle, in PDF Space, based on the given point and
        /// rotation. This also verifies the note would fit onto the page, true also for rotated
        /// documents, or false if otherwise.
        /// </summary>
        /// <param name="rotation">Rotation to apply to the passed in point.</param>
        /// <param name="mediaBox">MediaBox used for setting up the transform.</param>
        /// <param name="defNote">Deficiency Note.</param>
        /// <param name="pageXDPI">X Dpi for the treatment to page.</param>
        /// <param name="pageYDPI">Y Dpi for the treatment to page.</param>
        /// <param name="failedBurnReason">reason for the failure of creating the rectangle</param>
        /// <returns>A new rectangle (transformed) into file space.</returns>
        private Rect CreateBox(PageRotation rotation, Rect mediaBox, BurnDeficiencyNote defNote, long textRotation, long pageXDPI, long pageYDPI, ref PDFBurnFailureReason failedBurnReason)
        {
            failedBurnReason = null;
            double x1 = 0.0;
            double y1 = 0.0;
            double x2 = 0.0;
            double y2 = 0.0;
            var mediaBoxWidth = mediaBox.Width;
            var mediaBoxHeight = mediaBox.Height;
            var mediaBoxLlx = mediaBox.LLx;
            var mediaBoxLly = mediaBox.LLy;
            // Pixels-to-points factor, 72/dpi. For example, at 300 dpi an XPos of 600 becomes 600
            // * 0.24 = 144 points.
            double pointToPixel_X = 0.0;
            double pointToPixel_Y = 0.0;
            double scaleFactor_X = 1.0;
            double scaleFactor_Y = 1.0;
            // Both scales stay at 1, so the matrices below only translate, rotate and flip the y
            // axis.
            double scaleX = 1.0 * scaleFactor_X;
            double scaleY = 1.0 * scaleFactor_Y;
            //This value is to account for other plugin causing the pages to offset to the left or right  
            double marginForPageOffsetGap_Y = Math.Floor(mediaBoxHeight * 0.050000000000000044);
            double marginPageOffsetGap_X = Math.Floor(mediaBoxWidth * 0.050000000000000044);
            var insertPt = new Point(0, 0);
            var insertPtAfter = new Point(0, 0);

            switch (rotation)
            {
                case PageRotation.Rotate0:
                    // Transform xdpi -> /72, ydpi -> / 72, then transform it from upper left to
                    // bottom left.
                    pointToPixel_X = 72.0 / pageXDPI;
                    pointToPixel_Y = 72.0 / pageYDPI;
                    x1 = pointToPixel_X * defNote.XPos;
                    x2 = x1 + pointToPixel_X * defNote.Width;
                    y1 = pointToPixel_Y * defNote.YPos;
                    y2 = y1 + pointToPixel_Y * defNote.Height;
                    insertPt = new Point(x1, y1);
                    insertPtAfter = new Point(x2, y2);

                    // Moves the origin to the top-left of the media box and flips y, because note
                    // positions are measured downward from the top.
                    using (var mat = new Matrix().Translate(mediaBox.Left, mediaBox.URy)
                                                 .Scale(1.0 / scaleX, -1.0 / scaleY))
                    {
                        var f1 = Transform(insertPt, mat);
                        var f2 = Transform(insertPtAfter, mat);
                        x1 = f1.H;
                        y1 = f1.V;
                        x2 = f2.H;
                        y2 = f2.V;

                        // Check Fitiixs to Page flag set to false burn text normally
                        if (!defNote.ShouldFitToPage)
                        {
                            if (textRotation == 0)
                            {
                                // Verify this fits on the page, logic already incorporates to cover for page offsets.
                                if (y1 > mediaBoxHeight + marginForPageOffsetGap_Y || x1 < -marginPageOffsetGap_X || y2 < -marginForPageOffsetGap_Y || x2 > mediaBoxWidth + marginPageOffsetGap_X)
                                {
                                    DiagnosticsLogger.WriteTraceMessage("Note Position Invalid for pageRotation-0");
                                    failedBurnReason = new PDFBurnFailureReason(BurnFailureReason.InvalidNotePosition);
                                    // Leaves the switch early with the failure set. The
                                    // coordinates still get the media-box offset below, but the
                                    // caller discards the rectangle.
                                    break;
                                }
                                // Each of these adjustments moves both edges on one axis by the
                                // same amount, so the note keeps its size. Later checks can undo
                                // earlier ones when the note is larger than the page.
                                if (y1 > mediaBoxHeight - (marginForPageOffsetGap_Y / 2)) // Bottom edge
                                {
                                    // We need to move both the top and the bottom back by the same amount
                                    double topDelta = (y2 - y1);

                                    y1 = mediaBoxHeight - (marginForPageOffsetGap_Y / 2);
                                    y2 = y1 + topDelta;

                                }

                                if (x1 < 0) // Left Edge
                                {
                                    // We need to move both Left and the Right by the same amount
                                    double deltaOfX2Move = x2 - x1;
                                    x2 =  x2 - x1;
                                    x1 = 0;
                                    x2 = x1 + deltaOfX2Move;
                                }
                                if (y2 < 0) // Top edge.
                                {
                                    // We need to move both Top and the Bottom by the same amount.
                                    double deltaOfYCorrectionMove = y1 - y2;
                                    y2 = 0;
                                    y1 = y2 + deltaOfYCorrectionMove;
                                }
                                if (x2 > mediaBoxWidth)
                                {
                                    var deltaOfX1Move = x2 - x1;
                                    x2 = mediaBoxWidth;
                                    x1 = x2 - deltaOfX1Move;
                                }
                            }
                            else if (textRotation == 270) // Handling 270 text rotation
                            {
                                // Verify this fits on the page, logic already incorporates to cover for page offsets.
                                if (x2 > mediaBoxWidth + marginPageOffsetGap_X || y2 > mediaBoxHeight + marginForPageOffsetGap_Y || y1 < -marginForPageOffsetGap_Y || x1 < -marginPageOffsetGap_X)
                                {
                                    DiagnosticsLogger.WriteTraceMessage("Note Position Invalid for pageRotation-0");
                                    failedBurnReason = new PDFBurnFailureReason(BurnFailureReason.InvalidNotePosition);
                                    break;

                                }
                                if (x2 > mediaBoxWidth - (marginPageOffsetGap_X / 2)) // Right edge
                                 {
                                    // We need to move both X1 and X2 with the same amount
                                    double deltaOfXMove = x2 - x1;
                                    x2 = mediaBoxWidth - (marginPageOffsetGap_X / 2);
                                    x1 = x2 - deltaOfXMove;

                                }
                                if (y1 < 0) // Top Edge
                                {
                                   // We need to move both the Y1 and Y2 with the same amount
                                   double deltaOfYMove = y2 - y1;
                                   y1 = 0;
                                   y2 = y1 + deltaOfYMove;
                                }
                                if (x1 < 0) // Left Edge
                                {
                                    // We need to move both X1 and X2 with the same amount.
                                    double deltaOfX2Move = x2 - x1;
                                    x1 = 0;
                                    x2 = x1 + deltaOfX2Move;
                                }
                                if (y2 > (mediaBoxHeight))
                                {
                                    // We need to move both Y1 and Y2 with the same amount
                                    double deltaOfYMove = y2 - y1;
                                    y2 = mediaBoxHeight;
                                    y1 = y2 - deltaOfYMove;
                                }
                            }
                        }
                    }

                    break;
                case PageRotation.Rotate90:
                    pointToPixel_X = 72.0 / pageYDPI;
                    pointToPixel_Y = 72.0 / pageXDPI;
                    // Transform xdpi -> /72, ydpi -> / 72, then transform point to bottom
                    x1 = pointToPixel_X * defNote.XPos;
                    x2 = x1 + pointToPixel_X * defNote.Width;
                    y1 = pointToPixel_Y * defNote.YPos;
                    y2 = y1 + pointToPixel_Y * defNote.Height;
                    insertPt = new Point(x1, y1);
                    insertPtAfter = new Point(x2, y2);

                    // For a page shown at 90 degrees, the origin is the bottom-left of the media
                    // box, then the axes are rotated and y is flipped, so displayed coordinates
                    // land on the unrotated page.
                    using (var mat = new Matrix().Translate(mediaBox.Left, mediaBox.Bottom).Rotate(90)
                                                 .Scale(1.0 / scaleX, -1.0 / scaleY))
                    {
                        var f1 = Transform(insertPt, mat);
                        var f2 = Transform(insertPtAfter, mat);
                        x1 = f1.H;
                        y1 = f1.V;
                        x2 = f2.H;
                        y2 = f2.V;

                        // Check Fitiixs to Page flag set to false burn text normally
                        if (!defNote.ShouldFitToPage)
                        {

                            if (textRotation == 0)
                            {
                                // Verify this fits on the page, logic already incorporates to cover for page offsets.
                                if (y1 < -marginForPageOffsetGap_Y || x1 < -marginPageOffsetGap_X || x2 > mediaBoxWidth + marginPageOffsetGap_X || y2 > mediaBoxHeight + marginForPageOffsetGap_Y)
                                {
                                    DiagnosticsLogger.WriteTraceMessage("Note Position Invalid for pageRotation-90");
                                    failedBurnReason = new PDFBurnFailureReason(BurnFailureReason.InvalidNotePosition);
                                    break;

                                }
                                if (y1 < 0) // Top edge
                                {
                                    double deltaOfYCorrectionMove = y2 - y1;
                                    y1 = 0;
                                    y2 = y1 + deltaOfYCorrectionMove;
                                }
                                if (x1 < marginPageOffsetGap_X / 2) // Left Edge
                                {
                                    double deltaOfX2Move = x2 - x1;
                                    x1 = marginPageOffsetGap_X / 2;
                                    x2 = deltaOfX2Move + x1;
                                }
                                if(x2 > mediaBoxWidth) // Right Edge
                                {
                                    double deltaOfXMove = x2 - x1;
                                    x2 = mediaBoxWidth;
                                    x1 = x2 - deltaOfXMove;
                                }
                                if(y2 > mediaBoxHeight) // Bottom Edge
                                {
                                    double deltaOfYMove = y2 - y1;
                                    y2 = mediaBoxHeight;
                                    y1 = y2 - deltaOfYMove;
                                }
                            }
                            else if (textRotation == 270) // Handling of 270 text rotation.
                            {
                                // Verify this fits on the page, logic already incorporates to cover for page offsets.
                                if (x1 < -marginPageOffsetGap_X || x2 > mediaBoxWidth + marginPageOffsetGap_X || y2 > mediaBoxHeight + marginForPageOffsetGap_Y || y1 < -marginForPageOffsetGap_Y)
                                {
                                    DiagnosticsLogger.WriteTraceMessage("Note Position Invalid for pageRotation-90");
                                    failedBurnReason = new PDFBurnFailureReason(BurnFailureReason.InvalidNotePosition);
                                    break;
                                }
                                if (x1 < marginPageOffsetGap_X / 2) // Left Edge
                                {
                                    double deltaOfX2Move = x2 - x1;
                                    x1 = marginPageOffsetGap_X / 2;
                                    x2 = deltaOfX2Move + x1;
                                }
                                if (x2 > mediaBoxWidth) // Right Edge
                                {
                                    double deltaOfXMove = x2 - x1;
                                    x2 = mediaBoxWidth;
                                    x1 = x2 - deltaOfXMove;
                                }
                                if(y2 > mediaBoxHeight - (marginForPageOffsetGap_Y / 2)) // Bottom Edge
                                {
                                    double deltaOfYMove = y2 - y1;
                                    y2 = mediaBoxHeight - (marginForPageOffsetGap_Y / 2);
                                    y1 = y2 - deltaOfYMove;
                                }
                                if(y1 < 0) // Top Edge
                                {
                                    double deltaOfYCorrectionMove = y2 - y1;
                                    y1 = 0;
                                    y2 = y1 + deltaOfYCorrectionMove;
                                }
                            }
                        }
                    }

                    break;
                case PageRotation.Rotate180:

                    // Transform xdpi -> /72, ydpi -> / 72, then transform it from upper left to bottom right
                    pointToPixel_X = 72.0 / pageXDPI;
                    pointToPixel_Y = 72.0 / pageYDPI;

                    x1 = pointToPixel_X * defNote.XPos;
                    x2 = x1 + pointToPixel_X * defNote.Width;
                    y1 = pointToPixel_Y * defNote.YPos;
                    y2 = y1 + pointToPixel_Y * defNote.Height;
                    insertPt = new Point(x1, y1);
                    insertPtAfter = new Point(x2, y2);

                    // For 180 degrees the origin is the bottom-right corner, so x and y run
                    // opposite to the displayed page.
                    using (var mat = new Matrix().Translate(mediaBox.URx, mediaBox.Bottom).Rotate(180)
                                                 .Scale(1.0 / scaleX, -1.0 / scaleY))
                    {
                        var f1 = Transform(insertPt, mat);
                        var f2 = Transform(insertPtAfter, mat);
                        x1 = f1.H;
                        y1 = f1.V;
                        x2 = f2.H;
                        y2 = f2.V;

                        // Check Fitiixs to Page flag set to false burn text normally
                        if (!defNote.ShouldFitToPage)
                        {
                            if (textRotation == 0)
                            {
                                // Verify this fits on the page, logic already incorporates to cover for page offsets.
                                if (y1 < -(marginForPageOffsetGap_Y / 2) || y2 > mediaBoxHeight + marginForPageOffsetGap_Y || x1 > mediaBoxWidth + marginPageOffsetGap_X || x2 < -marginPageOffsetGap_X)
                                {
                                    DiagnosticsLogger.WriteTraceMessage("Note Position Invalid for pageRotation-180");
                                    failedBurnReason = new PDFBurnFailureReason(BurnFailureReason.InvalidNotePosition);
                                    break;
                                }
                                if (y1 < marginForPageOffsetGap_Y  / 2) // Top Edge.
                                {
                                    double deltaOfYMove = y2 - y1;

                                    y1 = marginForPageOffsetGap_Y  / 2;
                                    y2 = y1 + deltaOfYMove;
                                }
                                if (y2 > mediaBoxHeight) // Bottom Edge.
                                {
                                    double deltaOfYMove = y2 - y1;
                                    y2 = mediaBoxHeight;
                                    y1 = y2 - deltaOfYMove;
                                }
                                if (x1 > mediaBoxWidth) // Right Edge.
                                {
                                    double deltaOfXMove = x2 - x1;
                                    x1 = mediaBoxWidth;
                                    x2 = x1 + deltaOfXMove;
                                }
                                if (x2 < 0) // Left Edge.
                                {
                                    // Shifts the note right by the amount x2 overhangs the left
                                    // edge. x1 is above x2 in this orientation.
                                    x1 -= x2;
                                    x2 = 0;
                                }
                            }
                            else if (textRotation == 270) // This handles 270 rotation.
                            {
                                // Verify this fits on the page, logic already incorporates to cover for page offsets.
                                if (y1 < -(marginForPageOffsetGap_Y / 2) || x2 < -marginPageOffsetGap_X || y2 > mediaBoxHeight + marginForPageOffsetGap_Y || x1 > mediaBoxWidth + marginPageOffsetGap_X)
                                    {
                                        DiagnosticsLogger.WriteTraceMessage("Note Position Invalid for pageRotation-180");
                                        failedBurnReason = new PDFBurnFailureReason(BurnFailureReason.InvalidNotePosition);
                                        break;
                                    }

                                if (y1 < marginForPageOffsetGap_Y / 2) // Top Edge.
                                {
                                    var deltaOfMove = y2 - y1;
                                    y1 = marginForPageOffsetGap_Y / 2;
                                    y2 = y1 + deltaOfMove;
                                }
                                if (x2 < marginPageOffsetGap_X) // Left Edge.
                                {
                                    var deltaOfMove = x2 - x1;
                                    x2 = marginPageOffsetGap_X;
                                    x1 = x2 - deltaOfMove;
                                }
                                if (y2 > mediaBoxHeight)
                                {
                                    var deltaOfMove = y2 - y1;
                                    y2 = mediaBoxHeight;
                                    y1 = y2 - deltaOfMove;
                                }
                                if (x1 > mediaBoxWidth)
                                {
                                    var deltaOfMove = x2 - x1;
                                    x1 = mediaBoxWidth;
                                    x2 = x1 + deltaOfMove;
                                }
                            }
                        }
                    }

                    break;
                case PageRotation.Rotate270:
                    pointToPixel_X = 72.0 / pageYDPI;
                    pointToPixel_Y = 72.0 / pageXDPI;
                    x1 = pointToPixel_X * defNote.XPos;
                    x2 = x1 + pointToPixel_X * defNote.Width;
                    y1 = pointToPixel_Y * defNote.YPos;
                    y2 = y1 + pointToPixel_Y * defNote.Height;
                    insertPt = new Point(x1, y1);
                    insertPtAfter = new Point(x2, y2);
                    // For 270 degrees the origin is the top-right corner of the media box.
                    using (var mat = new Matrix().Translate(mediaBox.URx, mediaBox.URy).Rotate(270)
                                                 .Scale(1.0 / scaleX, -1.0 / scaleY))
                    {
                        var f1 = Transform(insertPt, mat);
                        var f2 = Transform(insertPtAfter, mat);
                        x1 = f1.H;
                        y1 = f1.V;
                        x2 = f2.H;
                        y2 = f2.V;

                        // Check Fitiixs to Page flag set to false burn text normally
                        if (!defNote.ShouldFitToPage)
                        {
                            if (textRotation == 0)
                            {
                                // Verify this fits on the page, logic already incorporates to cover for page offsets.
                                if (x1 > mediaBoxWidth + marginPageOffsetGap_X || y1 > mediaBoxHeight + marginForPageOffsetGap_Y || x2 < -marginPageOffsetGap_X || y2 < -marginForPageOffsetGap_Y)
                                {
                                    DiagnosticsLogger.WriteTraceMessage("Note Position Invalid for pageRotation-270");
                                    failedBurnReason = new PDFBurnFailureReason(BurnFailureReason.InvalidNotePosition);
                                    break;
                                }
                                if (x1 > (mediaBoxWidth - marginPageOffsetGap_X / 2))
                                {
                                    double deltaOfMove = x2 - x1;
                                    x1 = mediaBoxWidth - marginPageOffsetGap_X / 2;
                                    x2 = x1 + deltaOfMove;
                                }
                                if (y1 > mediaBoxHeight)
                                {
                                    double deltaOfMove = y2 - y1;
                                    y1 = mediaBoxHeight;
                                    y2 = y1 + deltaOfMove;
                                }
                                if (x2 < 0)
                                {
                                    x1 -= x2;
                                    x2 = 0;
                                }
                                if (y2 < 0)
                                {
                                    y1 -= y2;
                                    y2 = 0;
                                }
                            }
                            else if (textRotation == 270)
                            {
                                // Verify this fits on the page, logic already incorporates to cover for page offsets.
                                if (x1 > mediaBoxWidth + marginPageOffsetGap_X || y2 < -marginForPageOffsetGap_Y || x2 < -marginPageOffsetGap_X || y1 > mediaBoxHeight + marginForPageOffsetGap_Y)
                                {
                                    DiagnosticsLogger.WriteTraceMessage("Note Position Invalid for pageRotation-270");
                                    failedBurnReason = new PDFBurnFailureReason(BurnFailureReason.InvalidNotePosition);
                                    break;
                                }
                                if (x1 > mediaBoxWidth - (marginPageOffsetGap_X / 2)) // Right Edge.
                                {
                                    double deltaOfMove = x2 - x1;
                                    x1 = mediaBoxWidth - (marginPageOffsetGap_X / 2);
                                    x2 = x1 + deltaOfMove;
                                }
                                if (y2 < marginForPageOffsetGap_Y / 2)
                                {
                                    double deltaOfYMove = y2 - y1;
                                    y2 = marginForPageOffsetGap_Y / 2;
                                    y1 = y2 - deltaOfYMove;
                                }
                                if (x2 < 0) // Left Edge.
                                {
                                    x1 -= x2;
                                    x2 = 0;
                                }
                                if (y1 > mediaBoxHeight)
                                {
                                    var deltaOfMove = y2 - y1;
                                    y1 = mediaBoxHeight;
                                    y2 = y1 + deltaOfMove;
                                }
                            }

                        }
                    }

                    break;
                default:
                    //PageRoation not defined.
                    pointToPixel_X = 72.0 / pageXDPI;
                    pointToPixel_Y = 72.0 / pageYDPI;
                    x1 = pointToPixel_X * defNote.XPos;
                    x2 = x1 + pointToPixel_X * defNote.Width;
                    y1 = pointToPixel_Y * defNote.YPos;
                    y2 = y1 + pointToPixel_Y * defNote.Height;
                    break;
            }

            // Offset them by mediaBox left, bottom now.
            y1 = mediaBoxLly + y1;
            y2 = mediaBoxLly + y2;
            x1 = mediaBoxLlx + x1;
            x2 = mediaBoxLlx + x2;

            // The Rect is built from the two corners as computed. For rotated pages x1 can exceed
            // x2, and later code reads LLx/URx from it.
            return new Rect(x1, y1, x2, y2);
        }

        /// <summary>
        /// Builds a pdf text element.
        /// </summary>
        /// <param name="rectBounds">rectangle we need to burn the text to.</param>
        /// <param name="pdfPage">pdfPage layer in which the text has to burned into</param>
        /// <param name="noteTobeBurned">the note to burned into the pages</param>
        /// <param name="pageXDPI">X Dpi for the treatment to page</param>
        /// <returns>A datalogics text element.</returns>
        private Text BuildPDFText(Rect rectBounds, PDFPage pdfPage, long textAngle, string noteTobeBurned, long pageXDPI)
        {
            // Returns an empty Text element when the note text is null or empty. The caller still
            // adds it to the page.
            var text = new Text();
            var fColor = new Color(0,0,0);
            var fontName = "ArialBoldMT";
            long fontSize = 8;
            var rectLX = rectBounds.LLx;
            var rectUY = rectBounds.URy;
            var rectLY = rectBounds.LLy;
            var rectRX = rectBounds.URx;

            if (!string.IsNullOrEmpty(noteTobeBurned))
            {
                var fnt = new Font(fontName, FontCreateFlags.Embedded | FontCreateFlags.Subset);

                using (var ts = new TextState())
                {
                    ts.FontSize = fontSize;
                    var angleVerticalOffset = 0.0;
                    var angleHorizontalOffset = 0.0;
                    var pageRotation = GetPageRotationNumericValue(pdfPage.DatalogicsPage.Rotation);
                    // The drawn angle combines the note's own angle with the page rotation. For
                    // example, text at 270 on a page rotated 90 gives 360, which normalizes to 0.
                    textAngle = NormalizeAngle(textAngle + pageRotation);

                    // The text's line length runs along the rectangle's height when the text is
                    // vertical, and along its width otherwise.
                    var boundaryHorizontalOffset = textAngle == 90 || textAngle == 270
                                                       ? rectBounds.Height
                                                       : rectBounds.Width;

                    // This value is to account for the case where the page being burned is shifted by another plugin
                    // More House Keeping is required if this value change
                    var marginPageOffsetGap_X = pdfPage.DatalogicsPage.MediaBox.Width * 0.050000000000000044;
                    var marginPageOffsetGap_Y = pdfPage.DatalogicsPage.MediaBox.Height * 0.050000000000000044;
                    var mediaBoxWidth = pdfPage.DatalogicsPage.MediaBox.Width;
                    var mediaBoxHeight = pdfPage.DatalogicsPage.MediaBox.Height;
                    var annotationText = "";

                    if (boundaryHorizontalOffset > 0)
                    {
                        // Minimum annotation width, based on the page x dpi.
                        var oneInchDistanceToPDFPoint = 96.0 / pageXDPI;
                        var minimumXValue = oneInchDistanceToPDFPoint * 220;
                        if (boundaryHorizontalOffset < minimumXValue)
                        {
                            boundaryHorizontalOffset = minimumXValue;
                            if (textAngle == 0)
                            {
                                // check x + width > mediabox.width
                                if (rectLX + boundaryHorizontalOffset > mediaBoxWidth)
                                {
                                    // Places the widened text flush with the right edge, or at 0
                                    // if it is wider than the page.
                                    rectLX = ((mediaBoxWidth - boundaryHorizontalOffset) > 0) ? (mediaBoxWidth - boundaryHorizontalOffset) : 0;
                                }

                                if (rectLX < 0)
                                {
                                    rectLX = 0;
                                }
                            }
                            else if (textAngle == 90)
                            {
                                if (rectLX < 0)
                                {
                                    rectLX = marginPageOffsetGap_X / 2;
                                }

                                if (rectLY < 0)
                                {
                                    rectLY = marginPageOffsetGap_Y / 2;
                                }

                                if (rectLY + boundaryHorizontalOffset > mediaBoxHeight)
                                {
                                    rectLY = mediaBoxHeight - boundaryHorizontalOffset;
                                }
                            }
                            else if (textAngle == 180)
                            {
                                if (rectLY < marginPageOffsetGap_X / 2)
                                {
                                    rectLY = marginPageOffsetGap_X / 2;
                                }

                                if (rectRX > mediaBoxWidth)
                                {
                                    rectRX = mediaBoxWidth - marginPageOffsetGap_Y / 2;
                                }

                                if (rectLX < marginPageOffsetGap_Y / 2)
                                {
                                    var deltaRX = rectRX - rectLX;
                                    rectLX = marginPageOffsetGap_Y / 2;
                                    rectRX = deltaRX + rectLX;
                                }
                            }
                            else if (textAngle == 270) // this is when we have 270 deg
                            {
                                if (rectRX + marginPageOffsetGap_Y / 2 > mediaBoxWidth)
                                {
                                    rectRX = mediaBoxWidth - (marginPageOffsetGap_Y / 2);
                                }

                                if (rectUY > mediaBoxHeight)
                                {
                                    rectUY = mediaBoxHeight - marginPageOffsetGap_X / 2;
                                }
                            }
                        }

                        // Wrapping uses the possibly widened width. The line count and longest
                        // line of the result drive the edge corrections below.
                        annotationText = GetWordWrappedText(noteTobeBurned, fnt, ts,
                                                            boundaryHorizontalOffset);

                        // Gets the max horizontal and vertical offset of the lines in the given annotation
                        // we need this value to setup the annotation off the edge of the page, if the
                        // annotation text is going to be written outside the page
                        var offsetVH = GetMaxHeightWidthhOfText(annotationText, fontSize, textAngle);
                        var maxAnnotateVerticalOffset = offsetVH.Item2;
                        var maxAnnotateHorizontalOffset = offsetVH.Item1;

                        if (textAngle == 0)
                        {
                            // For horizontal text the first baseline is at the top of the box. If
                            // the stack of lines would run below 0, the box is lifted so the last
                            // line stays on the page.
                            if ((rectUY - maxAnnotateHorizontalOffset) <= 0)
                            {
                                rectUY = maxAnnotateHorizontalOffset;
                                rectLY = 0;
                            }

                            if ((rectLX + (maxAnnotateVerticalOffset * oneInchDistanceToPDFPoint)) >
                                mediaBoxWidth)
                            {
                                rectLX = mediaBoxWidth - (maxAnnotateVerticalOffset * oneInchDistanceToPDFPoint);
                            }

                            if (rectLX < 0)
                            {
                                rectLX = marginPageOffsetGap_Y / 2;
                            }

                            if (rectUY > (mediaBoxHeight - (marginPageOffsetGap_Y / 2)))
                            {
                                var deltaRectUY = rectUY - rectLY;
                                rectUY = mediaBoxHeight - (marginPageOffsetGap_Y / 2);
                                rectLY = rectUY - deltaRectUY;
                            }
                        }
                        else if (textAngle == 90)
                        {
                            if ((rectLX) + maxAnnotateHorizontalOffset > mediaBoxWidth)
                            {
                                var deltaX = rectRX - rectLX;
                                rectLX = (mediaBoxWidth - maxAnnotateHorizontalOffset) + marginPageOffsetGap_X / 2;
                                rectRX = rectLX + deltaX;
                            }

                            if (rectLX < marginPageOffsetGap_Y / 2)
                            {
                                var deltaX = rectRX - rectLX;
                                rectLX = marginPageOffsetGap_Y / 2;
                                rectRX = deltaX + rectLX;
                            }

                            if ((rectLY + (maxAnnotateVerticalOffset * oneInchDistanceToPDFPoint)) >
                                mediaBoxHeight)
                            {
                                rectLY = mediaBoxHeight - (maxAnnotateVerticalOffset * oneInchDistanceToPDFPoint);
                            }

                            if (rectLY < 0)
                            {
                                rectLY = 0;
                            }
                        }
                        else if (textAngle == 180)
                        {
                            if ((rectLY) + maxAnnotateHorizontalOffset > mediaBoxHeight)
                            {
                                rectLY = mediaBoxHeight - maxAnnotateHorizontalOffset;
                            }

                            if (rectRX - (maxAnnotateVerticalOffset * oneInchDistanceToPDFPoint) <
                                marginPageOffsetGap_Y / 2)
                            {
                                double deltaX = rectRX - rectLX;
                                rectRX = (maxAnnotateVerticalOffset * oneInchDistanceToPDFPoint) +
                                         (marginPageOffsetGap_Y / 2);
                                rectLX = rectRX - deltaX;
                            }

                            if (rectRX > mediaBoxWidth)
                            {
                                rectRX = mediaBoxWidth;
                            }
                        }
                        else if (textAngle == 270) // this is for 270
                        {
                            if (rectRX - maxAnnotateHorizontalOffset < 0)
                            {
                                rectRX = maxAnnotateHorizontalOffset;
                            }

                            if (rectUY - (maxAnnotateVerticalOffset * oneInchDistanceToPDFPoint) <
                                marginPageOffsetGap_X / 2)
                            {
                                rectUY = (maxAnnotateVerticalOffset * oneInchDistanceToPDFPoint) +
                                         (marginPageOffsetGap_X / 2);
                            }

                            if (rectUY > mediaBoxHeight)
                            {
                                rectUY = mediaBoxHeight;
                            }
                        }
                    }

                    // The start point is the corner where the first line begins for that angle:
                    // top-left for 0, bottom-right for 180, bottom-left for 90 and top-right for
                    // 270.
                    var RCX = 0.0;
                    var RCY = 0.0;

                    switch ((int)textAngle)
                    {
                        case 0:
                            RCX = rectLX;
                            RCY = rectUY;
                            break;
                        case 180:
                            RCX = rectRX;
                            RCY = rectLY;
                            break;
                        case 90:
                            RCX = rectLX;
                            RCY = rectLY;
                            break;
                        case 270:
                            RCX = rectRX;
                            RCY = rectUY;
                            break;
                        default:
                            RCX = rectLX;
                            RCY = rectUY;
                            break;
                    }

                    // we need to iterate per line and based on the page rotation we need to decide
                    // the row offset, the above RCX and RCY values are the base for the those offset.
                    var lines = annotationText.Split('\n');

                    foreach (var line in lines)
                    {
                        var lineText = line.Trim();
                        var textExtent = GetTextExtent(lineText, fnt, ts);

                        // Create the text with the provided string, we crete run of text in this case.

                        using (var gsTxt = new GraphicState())
                        {
                            // Set the graphic state fill color
                            gsTxt.FillColor = fColor;

                            // Scale the matrix by the given size
                            using (var mat = new Matrix().Translate((RCX - angleHorizontalOffset), (RCY - angleVerticalOffset))
                                                         .Scale(fontSize, fontSize)
                                                         .Rotate(textAngle)/*You need this to scale perfectly with doc rotation.*/)
                            {
                                // A new TextState is passed here; font size comes from the matrix
                                // scale rather than from ts.
                                using (var tx = new TextRun(lineText, fnt, gsTxt, new TextState(), mat))
                                {
                                    text.AddRun(tx);
                                }
                            }

                            // this just switches based on the page rotation to move the line offset.
                            switch ((int)textAngle)
                            {
                                case 0:
                                    angleVerticalOffset += ts.FontSize + 1;
                                    break;
                                case 90:
                                    angleHorizontalOffset -= (ts.FontSize - 1);
                                    break;
                                case 180:
                                    angleVerticalOffset -= (ts.FontSize - 1);
                                    break;
                                case 270:
                                    angleHorizontalOffset += (ts.FontSize + 1);
                                    break;
                                default:
                                    angleVerticalOffset += ts.FontSize + 1;
                                    break;
                            }
                        }
                    }
                }
            }

            return text;
        }

        /// <summary>
        /// Gets the maximum vertical height along with the maximum width of the multi-line text
        /// being passed into known font family, font size,  and the text rotation to apply on
        /// this text.
        /// </summary>
        /// <param name="annotationText">Multi-line annotation text built to be burned into the page.</param>
        /// <param name="fontSize">Font size of the text to count the amount of characters.</param>
        /// <param name="textAngle">rotation of page in degress</param>
        /// <returns>tuple with maximum height and maximum length of the multi line text</returns>
        private Tuple<double, double> GetMaxHeightWidthhOfText(String annotationText, long fontSize, long textAngle)
        {
            // Returns null for empty or whitespace text. Otherwise, 3 lines at size 8 give Item1 =
            // 27, and a longest line of 20 characters gives Item2 = 160.
            Tuple<double, double> retTuple = null;
            if (!string.IsNullOrWhiteSpace(annotationText))
            {
                var lines = annotationText.Split('\n');
                double maxHorizontalOffSetOfText = 0;
                foreach (var lineText in lines)
                {
                    // Uses a rough estimate of one font size per character rather than the
                    // measured glyph widths.
                    long lenOfLine = lineText.Length * fontSize;
                    if (maxHorizontalOffSetOfText < lenOfLine)
                    {
                        maxHorizontalOffSetOfText = lenOfLine;
                    }
                }

                retTuple = new Tuple<double, double>((lines.Length * (fontSize + 1.0)), maxHorizontalOffSetOfText);
            }

            return retTuple;
        }

        /// <summary>
        /// Gets the datalogics pageRoation enum to number
        /// </summary>
        /// <param name="pageRotation">the angle in datalogics system.</param>
        /// <returns>ingeter value of the angle corresponds to datalogics system numbers.</returns>
        private int GetPageRotationNumericValue(PageRotation pageRotation)
        {
            int retValue = 0;
            switch (pageRotation)
            {
                case PageRotation.Rotate0:
                    retValue = 0;
                    break;
                case PageRotation.Rotate90:
                    retValue = 90;
                    break;
                case PageRotation.Rotate180:
                    retValue = 180;
                    break;
                case PageRotation.Rotate270:
                    retValue = 270;
                    break;
                default:
                    retValue = 0;
                    break;
            }

            return retValue;
        }

        /// <summary>
        /// Normalize the Angle to [0 - 360d)
        /// </summary>
        /// <param name="angle">angle to normalize</param>
        /// <returns>a positive angle in the range [0-360).</returns>
        private long NormalizeAngle(long angle)
        {
            if (angle < 0)
            {
                // Adds enough whole turns to make the angle non-negative before the modulo. For
                // example, -90 becomes 270 and -450 becomes 270; 450 becomes 90.
                int s = (int)Math.Truncate(Math.Abs(angle) / 360.0) + 1;
                angle = angle + (360 * s);
            }

            angle = angle % 360;
            return angle;
        }

        /// <summary>
        /// Returns a new point that's the transformed input point with the provided matrix.
        /// </summary>
        /// <param name="point">Point to transform new point from.</param>
        /// <param name="matrix">Transform to apply to the input point.</param>
        /// <returns>A new transformed point.</returns>
        private Point Transform(Point point, Matrix matrix)
        {
            // Applies the matrix's six values to a point directly instead of using a library call.
            var tempPoint = new Point();
            double h = point.H;
            double v = point.V;
            tempPoint.H = h * matrix.A + v * matrix.B + matrix.H;
            tempPoint.V = h * matrix.C + v * matrix.D + matrix.V;
            return tempPoint;
        }

        /// <summary>
        /// Convert given Text into word wrapped lines based on the given font, textstate, and
        /// width.
        /// </summary>
        /// <param name="text">text to convert.</param>
        /// <param name="font">Font of the text.</param>
        /// <param name="ts">Graphic State of the given font.</param>
        /// <param name="maxWidth">Max Width of particular line.</param>
        /// <returns>text converted to lines.</returns>
        private string GetWordWrappedText(string text, Font font, TextState ts, double maxWidth)
        {
            var returnString = new StringBuilder();
            // Existing line breaks are kept. Each paragraph is trimmed and then wrapped on its
            // own.
            var lines = text.Split('\n');
            foreach (var line in lines)
            {
                var lineText = line.Trim();
                while (true)
                {
                    var length = GetTextExtent(lineText, font, ts);
                    if (length > maxWidth)
                    {
                        var lineTextTemp = String.Copy(lineText);
                        // Drops trailing words one space at a time until the remainder fits. The
                        // text up to the last removed space becomes one output line.
                        int index = lineTextTemp.LastIndexOf(' ');
                        while (index > 0)
                        {
                            lineTextTemp = lineTextTemp.Substring(0, index).Trim();
                            length = GetTextExtent(lineTextTemp, font, ts);
                            if (length <= maxWidth)
                            {
                                break;
                            }
                            else
                            {
                                index = lineTextTemp.LastIndexOf(' ');
                                // When no space is left and even the first word is too wide, that
                                // word is emitted on its own line unbroken and wrapping continues
                                // with the rest.
                                if (index <= 0)
                                {
                                    if (length > maxWidth)
                                    {
                                        index = lineText.IndexOf(' ');

                                        if (index > 0)
                                        {
                                            returnString.AppendLine(lineTextTemp);
                                            lineText = lineText.Substring(lineTextTemp.Length).Trim();
                                            lineTextTemp = String.Copy(lineText);
                                            index = lineText.Length;
                                        }
                                    }
                                }
                            }

                        }

                        // A line with no usable space, such as one long word, is left as it is
                        // even if it is wider than maxWidth.
                        if (index <= 0)
                        {
                            break;
                        }

                        returnString.AppendLine(lineTextTemp);
                        lineText = lineText.Substring(index).Trim();
                    }
                    else
                    {
                        break;
                    }
                }

                returnString.AppendLine(lineText);
            }

            // Trimming removes the final line break. An all-whitespace input gives an empty
            // string.
            return returnString.ToString().Trim();
        }

        /// <summary>
        /// Get the text extent of a given string, with a specified font and TextState.
        /// </summary>
        /// <param name="lineText">Text to get the extent of.</param>
        /// <param name="f">Font to use.</param>
        /// <param name="ts">TextState to use.</param>
        /// <returns>The Advance.X component of a text run.</returns>
        private double GetTextExtent(string lineText, Font f, TextState ts)
        {
            double advance = 0.0;
            using (var gsTxt = new GraphicState())
            {
                using (var mat = new Matrix())
                {

                    // The identity matrix scaled by 1 measures the run at the text state's font
                    // size only, with no placement or rotation.
                    using (var mat2 = mat.Scale(1, 1))
                    {
                        using (var tx = new TextRun(lineText, f, gsTxt, ts, mat2))
                        {
                            advance = tx.Advance;
                        }
                    }
                }
            }

            return advance;
        }

        /// <summary>
        /// Converts the Flag integer mask to determine content rotation.
        /// </summary>
        /// <param name="noteFlag">Note Flags mask.</param>
        /// <returns>double for rotation.</returns>
        private long GetTextAngle(long noteFlag)
        {
            long textAngle = 0;
            // The value goes through its hex string and back, so values above Int32 range throw an
            // overflow exception. Bits 0 and 1 are kept.
            var mask = Int32.Parse(noteFlag.ToString("X"), NumberStyles.HexNumber) & 3;

            if (mask == 0)
            {
                textAngle = 0;
            }
            else if (mask == 1)
            {
                // Mask 1 means text at 270 degrees. Masks 2 and 3 fall through to 0.
                textAngle = 270;
            }
            return textAngle;
        }
        #endregion
    }
}
