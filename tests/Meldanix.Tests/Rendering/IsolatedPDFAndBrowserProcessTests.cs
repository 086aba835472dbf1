/*
 * Sends work through two out-of-process proxies and checks each result independently with PdfPig.
 * In the first test, two temporary PNG files become one PDF, whose page count is read through the
 * proxy and again through PdfPig. In the second, the browser proxy loads an HTML file, a script
 * reads its text back, and the page is printed to a PDF that must hold that text. The shared
 * helper creates every temporary file, and each test deletes its own files at the end.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using Meldanix.Rendering.ProxyObjects;
using Xunit;

namespace Meldanix.Tests.Rendering
{
    // The PDF proxy and the browser proxy (part 088) start the PDF service (program 039) and the
    // Chromium service (program 114) through the process isolation manager.
    [Collection("Logging")]
    public class IsolatedPDFAndBrowserProcessTests
    {
        public IsolatedPDFAndBrowserProcessTests()
        {
            IsolatedImageProcessTests.UseCurrentLogger();
        }

        /// <summary>
        /// Builds a random file name in the temp directory with the given extension, lets the
        /// caller write the file, and returns its path; the caller deletes it.
        /// </summary>
        private static string write(string extension, System.Action<string> save)
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + extension);
            save(file);
            return file;
        }

        [Fact]
        public void PDFMadeFromTwoImagesHasTwoPagesAndItsPageCountIsReadBack()
        {
            // ToList runs the lazy Select once, so both PNG files exist before CreatePDF and the
            // same paths are deleted at the end; enumerating twice would write two new files.
            var images = new[] { Color.Red, Color.Blue }.Select(color => write(".png", file =>
            {
                using (var bmp = new Bitmap(60, 30))
                {
                    using (var g = Graphics.FromImage(bmp)) g.Clear(color);
                    bmp.Save(file, ImageFormat.Png);
                }
            })).ToList();

            using (var pdf = new ProxyPDF())
            {
                string made = pdf.CreatePDF(new List<string>(images));
                using (var stream = File.OpenRead(made))
                {
                    Assert.Equal(2, pdf.GetPageCount(stream));
                }
                using (var document = UglyToad.PdfPig.PdfDocument.Open(made))
                {
                    Assert.Equal(2, document.NumberOfPages);
                    // 60 px / 96 dpi = 0.625 in, and 0.625 × 72 = 45 points; the third argument
                    // compares the two values to one decimal place.
                    Assert.Equal(45, document.GetPage(1).Width, 1); // 60 pixels at 96 dpi, in points
                }
                File.Delete(made);
            }
            images.ForEach(File.Delete);
        }

        [Fact]
        public void HtmlPagePrintedToPDFByTheChromiumServiceHoldsThePageText()
        {
            string html = write(".html", file => File.WriteAllText(file, "<html><body><p id='note'>Isolated Chromium prints this page</p></body></html>"));
            string pdf = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");

            using (var browser = new ProxyBrowser(html, CultureInfo.InvariantCulture, false))
            {
                // Result blocks until the script's value comes back from the isolated process.
                Assert.Equal("Isolated Chromium prints this page", browser.RunScriptAsync("document.getElementById('note').textContent").Result);
                // Printing happens inside the using block, while the browser proxy is still alive.
                browser.PrintToPDF(pdf);
            }
            using (var document = UglyToad.PdfPig.PdfDocument.Open(pdf))
            {
                Assert.Contains("Isolated Chromium prints this page", document.GetPage(1).Text);
            }
            File.Delete(pdf);
            File.Delete(html);
        }
    }
}
