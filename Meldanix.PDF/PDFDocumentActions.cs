/*
 * Applies watermarks and inserts pages into an open Datalogics PDFL document, turning the plain
 * settings in WatermarkAttributes and PageAssemblyAttributes into library parameter objects.
 * Watermarking works out the alignment, a page range that may count back from the end, and an
 * odd/even filter. It then stamps either the first page of a second PDF or a text string whose
 * placeholder tokens are filled in first, one page at a time when the text carries a per-page
 * token. Page assembly opens the source PDF and calls InsertPages once; its errors are logged and
 * swallowed, while watermark library errors are logged and rethrown.
 */
using System;
using Datalogics.PDFL;
using Meldanix.Logging;

namespace Meldanix.PDF
{
    internal class PDFDocumentActions
    {
        /// <summary>
        /// Passes the document's own page count as pageCount, so in this overload the
        /// document-page-count token and the total-page-count token resolve to the same number.
        /// </summary>
        internal static void ProcessWatermark(Datalogics.PDFL.Document doc, WatermarkAttributes _watermarkAttributes)
        {
            PDFDocumentActions.ProcessWatermark(doc, _watermarkAttributes, doc.NumPages);
        }

        /// <summary>
        /// pageCount only feeds the DocumentPageCountReplacementText token, while the
        /// TotalPageCountReplacementText token always takes doc.NumPages.
        /// </summary>
        internal static void ProcessWatermark(Datalogics.PDFL.Document doc, WatermarkAttributes _watermarkAttributes, int pageCount)
		{
			try
			{
				using (WatermarkParams wp = new WatermarkParams())
				{
                    wp.FixedPrint = false;
                    wp.PercentageVals = false;
                    int pageNumParse;

					//Alignment
					switch (_watermarkAttributes.HorizontalAlignment)
					{
						case WatermarkAttributes.AlignHorizontalOptions.Left:
							wp.HorizAlign = HorizontalAlignment.Left;
							break;
						// default shares this label, so any unlisted value centers the watermark;
						// the vertical and text-alignment switches below fall back to Center the
						// same way.
						case WatermarkAttributes.AlignHorizontalOptions.Center:
						default:
							wp.HorizAlign = HorizontalAlignment.Center;
							break;
						case WatermarkAttributes.AlignHorizontalOptions.Right:
							wp.HorizAlign = HorizontalAlignment.Right;
							break;
					}
					wp.HorizValue = _watermarkAttributes.HorizontalValue;
					switch (_watermarkAttributes.VerticalAlignment)
					{
						case WatermarkAttributes.AlignVerticalOptions.Top:
							wp.VertAlign = VerticalAlignment.Top;
							break;
						case WatermarkAttributes.AlignVerticalOptions.Center:
						default:
							wp.VertAlign = VerticalAlignment.Center;
							break;
						case WatermarkAttributes.AlignVerticalOptions.Bottom:
							wp.VertAlign = VerticalAlignment.Bottom;
							break;
					}
					wp.VertValue = _watermarkAttributes.VerticalValue;

					//Watermark Design
					wp.Opacity = _watermarkAttributes.Opacity;
					wp.Rotation = _watermarkAttributes.Rotation;
					wp.Scale = _watermarkAttributes.Scale;

					//Target Range
					if (_watermarkAttributes.StartPage < 0)
					{
						// A negative StartPage counts back from the end: with 10 pages, -3 gives
						// 10 - 3 + 1 = 8, and -1 gives 10, which is out of range.
						pageNumParse = doc.NumPages + _watermarkAttributes.StartPage + 1;
					}
					else
					{
						pageNumParse = _watermarkAttributes.StartPage;
					}
					// Any result outside 0..NumPages-1, such as 10 in a 10-page document, falls
					// back to the first page, index 0.
					wp.TargetRange.StartPage = pageNumParse >= 0 && pageNumParse < doc.NumPages ? pageNumParse : 0;

					if (_watermarkAttributes.EndPage < 0)
					{
						// Same arithmetic for EndPage: with 10 pages, -2 gives index 9 directly,
						// while -1 gives 10 and is caught by the range check below.
						pageNumParse = doc.NumPages + _watermarkAttributes.EndPage + 1;
					}
					else
					{
						pageNumParse = _watermarkAttributes.EndPage;
					}
					// Out-of-range values fall back to the last page index, so a 10-page document
					// with EndPage -1 ends at 9.
					wp.TargetRange.EndPage = pageNumParse >= 0 && pageNumParse < doc.NumPages ? pageNumParse : doc.NumPages - 1;

					switch (_watermarkAttributes.Pages)
					{
						case WatermarkAttributes.PageRangeOptions.All:
						// CurrentPage and any other unlisted value land on default and target
						// every page in the range.
						default:
							wp.TargetRange.PageSpec = PageSpec.AllPages;
							break;
						case WatermarkAttributes.PageRangeOptions.Odd:
							wp.TargetRange.PageSpec = PageSpec.OddPagesOnly;
							break;
						case WatermarkAttributes.PageRangeOptions.Even:
							wp.TargetRange.PageSpec = PageSpec.EvenPagesOnly;
							break;
					}

					wp.ZOrderTop = _watermarkAttributes.PlaceOnTop;
					wp.ShowOnPrint = _watermarkAttributes.ShowOnPrint;
					wp.ShowOnScreen = _watermarkAttributes.ShowOnScreen;
					// These overwrite the false values set just after wp was created, so the
					// attributes decide the final settings.
					wp.PercentageVals = _watermarkAttributes.UsePercentageValues;
					wp.FixedPrint = _watermarkAttributes.FixedPrintSize;

					if (_watermarkAttributes.IsImageWatermark)
					{
						// The image watermark is read as a PDF: the stream is opened as a Document
						// and its first page, index 0, is stamped onto the target pages.
						using (Datalogics.PDFL.Document imageDoc = new Document(_watermarkAttributes.WatermarkStream))
						{
							using (Datalogics.PDFL.Page page = new Datalogics.PDFL.Page(imageDoc, 0))
							{
								doc.Watermark(page, wp);
							}
						}
					}
					else
					{
						var watermarkText = _watermarkAttributes.Text;
						// string.Contains and Replace throw ArgumentNullException for a null
						// token, so text watermarks need all three replacement tokens set even
						// when the text does not use them.
						if (watermarkText.Contains(_watermarkAttributes.TotalPageCountReplacementText))
						{
							watermarkText = watermarkText.Replace(_watermarkAttributes.TotalPageCountReplacementText, doc.NumPages.ToString());
						}
						if (watermarkText.Contains(_watermarkAttributes.DocumentPageCountReplacementText))
						{
							watermarkText = watermarkText.Replace(_watermarkAttributes.DocumentPageCountReplacementText, pageCount.ToString());
						}

						using (WatermarkTextParams wt = new WatermarkTextParams())
						{
							wt.Text = watermarkText;
							wt.Color = new Color(_watermarkAttributes.TextColorRed, _watermarkAttributes.TextColorGreen, _watermarkAttributes.TextColorBlue);
							// The font is requested embedded and subset, and the int FontSize is
							// converted to float for the library.
							wt.Font = new Font(_watermarkAttributes.FontName, FontCreateFlags.Embedded | FontCreateFlags.Subset);
							wt.FontSize = Convert.ToSingle(_watermarkAttributes.FontSize);

							switch (_watermarkAttributes.TextAlignment)
							{
								case WatermarkAttributes.AlignTextOptions.Left:
									wt.TextAlign = HorizontalAlignment.Left;
									break;
								case WatermarkAttributes.AlignTextOptions.Center:
								default:
									wt.TextAlign = HorizontalAlignment.Center;
									break;
								case WatermarkAttributes.AlignTextOptions.Right:
									wt.TextAlign = HorizontalAlignment.Right;
									break;
							}

							// One text cannot hold a different number per page, so the range is
							// walked page by page, narrowing TargetRange to a single page with its
							// own text for each call.
							if (watermarkText.Contains(_watermarkAttributes.CurrentPageNumberReplacementText))
							{
								int pageRangeStart = wp.TargetRange.StartPage;
								int pageRangeEnd = wp.TargetRange.EndPage;
								PageSpec pageSpec = wp.TargetRange.PageSpec;
								// The saved PageSpec is applied by hand in the loop, so each
								// single-page range is issued with AllPages.
								wp.TargetRange.PageSpec = PageSpec.AllPages;

								for (int pageIndex = pageRangeStart; pageIndex <= pageRangeEnd; pageIndex++)
								{
									wp.TargetRange.StartPage = pageIndex;
									wp.TargetRange.EndPage = pageIndex;
									// Page numbers are 1-based: index 0 prints as 1 and counts as
									// odd, so OddPagesOnly stamps indices 0, 2, 4.
									var currentPageNumber = (pageIndex + 1);
									wt.Text = watermarkText.Replace(_watermarkAttributes.CurrentPageNumberReplacementText, currentPageNumber.ToString());

									var isCurrentPageTargeted = false;
									if (pageSpec == PageSpec.AllPages)
									{
										isCurrentPageTargeted = true;
									}
									else if (pageSpec == PageSpec.EvenPagesOnly && (currentPageNumber % 2) == 0)
									{
										isCurrentPageTargeted = true;
									}
									else if (pageSpec == PageSpec.OddPagesOnly && (currentPageNumber % 2) != 0)
									{
										isCurrentPageTargeted = true;
									}

									if (isCurrentPageTargeted)
									{
										doc.Watermark(wt, wp);
									}
								}
							}
							else
							{
								// Without the per-page token, one call covers the whole range,
								// using the PageSpec set above.
								doc.Watermark(wt, wp);
							}
						}
					}
				}
			}
			catch (LibraryException lEx)
			{
				// Library errors are logged to the error viewer and rethrown unchanged; other
				// exceptions pass through unlogged.
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(lEx));
				throw;
			}
		}

        /// <summary>
        /// Copies pages from AssemblyStream into doc with one InsertPages call. Both catches only
        /// log, so the caller gets no signal when nothing was inserted.
        /// </summary>
        internal static void ProcessPageAssembly(Datalogics.PDFL.Document doc, PageAssemblyAttributes _assemblyAttributes)
        {
            try
            {
				using (Datalogics.PDFL.Document assemblyDoc = new Document(_assemblyAttributes.AssemblyStream))
				{
					int insertAfterPage = 0;

					// Insert Location
					switch (_assemblyAttributes.InsertLocation)
					{
						// Prepend passes -1 and Append, along with any unlisted value, passes -2
						// as the after-page argument; AfterPage passes InsertPage unchanged.
						case PageAssemblyAttributes.PageInsertOptions.Prepend:
							insertAfterPage = -1;
							break;
						case PageAssemblyAttributes.PageInsertOptions.Append:
						default:
							insertAfterPage = -2;
							break;
						case PageAssemblyAttributes.PageInsertOptions.AfterPage:
							insertAfterPage = _assemblyAttributes.InsertPage;
							break;
					}

					// Insert Range
					int pagesToInsert = 0;
					// An InsertEndPage of -1 sends -3 as the count; otherwise the range is
					// inclusive, so start 2 and end 4 give 4 - 2 + 1 = 3 pages, and
					// InsertStartPage is passed as given.
					if (_assemblyAttributes.InsertEndPage == -1)
					{
						pagesToInsert = -3;
					}
					else
					{
						pagesToInsert = _assemblyAttributes.InsertEndPage - _assemblyAttributes.InsertStartPage + 1;
					}

					doc.InsertPages(insertAfterPage, assemblyDoc, _assemblyAttributes.InsertStartPage, pagesToInsert, PageInsertFlags.None);
					// The source is closed explicitly before the using block disposes it.
					assemblyDoc.Close();
				}
            }
			catch (LibraryException lEx)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(lEx));
			}
			catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
        }

    }
}
