/*
 * Adds a free-text annotation whose box is resized to fit its text. updateBoundingBoxForText
 * widens the box to fit the longest word and sets the height from the number of wrapped lines,
 * using the annotation's font name and size. Draw then creates the annotation with that box, sets
 * its font and colours, and generates its appearance. Finally it moves the box's bottom edge using
 * the words that WordFinder reads from the page. Font must be set, because its name and size are
 * read without a check.
 */
using Datalogics.PDFL;
using Meldanix.Applications.PlanReview.Services;
using Meldanix.PDF;
using Meldanix.PDF.Annotations;
using System;
using System.Collections.Generic;
using System.Drawing;
using Font = Datalogics.PDFL.Font;
using Color = System.Drawing.Color;
using FreeTextAnnotation = Meldanix.PDF.Annotations.FreeTextAnnotation;

namespace Meldanix.Rendering.Annotations.Drawers.Pdf
{
    internal class FreeTextDrawer : IPDFDrawer
    {
        public int Draw(PDFDrawerProperties drawerProperties)
        {
            var page = drawerProperties.PDFPage;
            var matchedAnnotation = drawerProperties.Annotation.Properties;

            var annotationProperties = new PDFAnnotationProperties()
            {
                BoundingBox = updateBoundingBoxForText(drawerProperties),
                DPI = drawerProperties.Annotation.Properties.DPI,
            };

            using (IFreeTextAnnotation freeTextAnnotation = page.AddAnnotation<FreeTextAnnotation>(annotationProperties))
            {
                // The frame is black, while the text itself takes the annotation's colour.
                // FontSize and FontFace come from the System.Drawing font.
                freeTextAnnotation.Opacity = 1;
                freeTextAnnotation.SetColor(Color.Black);
                freeTextAnnotation.FontSize = drawerProperties.Annotation.Properties.Font.Size;
                freeTextAnnotation.FontFace = drawerProperties.Annotation.Properties.Font.Name;
                freeTextAnnotation.SetTextColor(matchedAnnotation.Color);
                freeTextAnnotation.SetText(drawerProperties.Annotation.Properties.Text);

                // The text is always set because it is the annotation's content. Only the author
                // and timestamp depend on ShouldRenderText.
                if (matchedAnnotation.ShouldRenderText)
                {
                    freeTextAnnotation.Author = matchedAnnotation.Author;
                    freeTextAnnotation.SetLastModifiedDateTime(matchedAnnotation.Timestamp);
                }
                // The appearance is generated before the box is adjusted, and the bottom edge then
                // comes from words found on the page.
                freeTextAnnotation.GenerateAppearance();
                // UpdateSize must run before the utility is disposed, because Dispose walks the
                // word list that UpdateSize fetches.
                using (UpdateBBoxUtility utility = new UpdateBBoxUtility(freeTextAnnotation, drawerProperties, page))
                {
                    utility.UpdateSize();
                }
            }
            return 0;
        }

        /// <summary>
        /// Function to update the bounding box for the annotation based on the 
        /// text for the note.
        /// </summary>
        private Rectangle updateBoundingBoxForText(PDFDrawerProperties drawerProperties)
        {
            // Creates a Datalogics font with the same name as the annotation's System.Drawing
            // font, used only to measure words.
            using (Font font = new Font(drawerProperties.Annotation.Properties.Font.Name, FontCreateFlags.Embedded | FontCreateFlags.Subset))
            {
                using (TextState textState = new TextState())
                {
                    textState.FontSize = drawerProperties.Annotation.Properties.Font.Size;

                    using (GraphicState gState = new GraphicState())
                    {
                        using (Matrix m = new Matrix())
                        {
                            // A scale of 1 means text is measured at the font size in PDF points.
                            m.Scale(1, 1);

                            using (Text t = new Text())
                            {
                                Datalogics.PDFL.Rect cropBoxRect = drawerProperties.PDFPage.DatalogicsPage.CropBox;

                                // Converts the pixel box to PDF coordinates against the crop box,
                                // so its width can be compared with the measured words in points.
                                Datalogics.PDFL.Rect bboxRect = PDFConvert.ToPDFCoordinates(cropBoxRect,
                                    drawerProperties.Annotation.Properties.BoundingBox.X,
                                    drawerProperties.Annotation.Properties.BoundingBox.Y,
                                    drawerProperties.Annotation.Properties.BoundingBox.Width,
                                    drawerProperties.Annotation.Properties.BoundingBox.Height,
                                    drawerProperties.Annotation.Properties.DPI);


                                // Records whether any word is wider than the box. If none is, the
                                // original pixel width is kept and no conversion back to pixels is
                                // done.
                                bool newWordFound = false;

                                // Set the width to the longest word in the annotation
                                double newWidth = bboxRect.Width;
                                // Words are split on the space character only, so text joined by
                                // tabs or line feeds is measured as one run.
                                foreach (string word in drawerProperties.Annotation.Properties.Text.Split('\u0020'))
                                {
                                    using (TextRun textRun = new TextRun(word, font, gState, textState, m))
                                    {
                                        // The widest word wins and is rounded up. For example,
                                        // with a box 60 points wide, words measuring 45.2 and 80.3
                                        // points leave newWidth at 81.
                                        if (textRun.BoundingBox.Width > newWidth)
                                        {
                                            newWidth = Math.Ceiling(textRun.BoundingBox.Width);
                                            newWordFound = true;
                                        }
                                    }
                                }

                                // Height is the wrapped line count times the font size, scaled
                                // from points to pixels by DPI/72. Three lines at size 12 and 144
                                // DPI give 3 × 12 × 2 = 72 pixels. Dividing by 72 as a double
                                // keeps a DPI such as 96 from truncating the ratio to 1.
                                double newHeight = (PDFViewerMarkupBurn
                                        .GetWordWrappedText(drawerProperties.Annotation.Properties.Text, font, textState, newWidth)
                                        .Split('\u000A').Length * drawerProperties.Annotation.Properties.Font.Size * (drawerProperties.Annotation.Properties.DPI / (double)72));



                                // A widened width is converted back to pixels, so 81 points at 144
                                // DPI becomes 162. Otherwise the original pixel width stays.
                                newWidth = newWordFound ? (newWidth * (drawerProperties.Annotation.Properties.DPI / (double)72)) : drawerProperties.Annotation.Properties.BoundingBox.Width;

                                // The box keeps its original X and Y. The width is rounded up and
                                // the height truncated to whole pixels.
                                Rectangle originalRect = new Rectangle(
                                    drawerProperties.Annotation.Properties.BoundingBox.X,
                                    drawerProperties.Annotation.Properties.BoundingBox.Y,
                                    (int)Math.Ceiling(newWidth),
                                    (int)newHeight
                                    );

                                return originalRect;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads the page's words and moves the free-text annotation's bottom edge to the bottom of
        /// the last word found. It owns the WordFinder, its config and the words it fetched, and
        /// releases all of them on Dispose.
        /// </summary>
        private class UpdateBBoxUtility : IDisposable
        {
            IList<Word> _pageWords;
            readonly IFreeTextAnnotation _freeTextAnnotation;
            readonly PDFDrawerProperties _drawerProps;
            readonly PDFPage _PDFPage;
            readonly WordFinder _wordFinder;
            readonly WordFinderConfig _wordFinderConfig;
            bool _isDisposed;
            public UpdateBBoxUtility(IFreeTextAnnotation freeTextAnnotation, PDFDrawerProperties drawerProps, PDFPage page)
            {
                _freeTextAnnotation = freeTextAnnotation;
                _drawerProps = drawerProps;
                _PDFPage = page;
                // NoXYSort leaves the words in the order the finder extracts them, rather than
                // sorting them by position.
                _wordFinderConfig = new WordFinderConfig() { NoXYSort = true };
                _wordFinder = new WordFinder(_drawerProps.PDFPage.Document.Document, WordFinderVersion.Latest, _wordFinderConfig);
            }
            public void UpdateSize()
            {
                // The word list covers the whole page, not just this annotation.
                _pageWords = _wordFinder.GetWordList(_PDFPage.PageNumber);
                if (_pageWords?.Count > 0)
                {
                    // Only the lower-left y changes: it becomes the floor of the bottom-left V
                    // coordinate of the last word's first quad. LLx, URx and URy stay as they are,
                    // and with no words the box is not changed.
                    _freeTextAnnotation.Rect = new Rect(_freeTextAnnotation.Rect.LLx, Math.Floor(_pageWords[_pageWords.Count - 1].Quads[0].BottomLeft.V), _freeTextAnnotation.Rect.URx, _freeTextAnnotation.Rect.URy);
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool isDisposing)
            {
                if (_isDisposed)
                {
                    return;
                }

                // Each word fetched by UpdateSize is disposed before the finder that produced it.
                foreach (Word item in _pageWords)
                {
                    item?.Dispose();
                }
                _wordFinderConfig?.Dispose();
                _wordFinder?.Dispose();
                _isDisposed = true;
            }
        }
    }
}
