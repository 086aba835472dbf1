using Meldanix.BarCodes;
using Meldanix.Common;
using static Meldanix.Common.TempFileStorage;
using Meldanix.Impersonation;
using Meldanix.Scanning;
using Meldanix.Scanning.OnBase;
using Meldanix.Scanning.Pipeline;
using Meldanix.Types;
using Meldanix.Types.Emit;
using DocumentInfo = Meldanix.Scanning.Pipeline.DocumentInfo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Represents a ScannedFile during the scanning process.
    /// </summary>
    public sealed class ScanningServicePage : IPageInfo, IDisposable
    {
        /// <summary>
        /// Kept so the temp file is read under the same Windows identity that was used to scan it.
        /// </summary>
        private WindowsIdentityImpersonationHelper Identity { get; }
        private FileDetails ScannedFile { get; }

        /// <summary>
        /// Gets the <see cref="TempFile"/> that contains the generated scanned file.
        /// </summary>
        public TempFile TempFile { get; }

        /// <inheritdoc />
        public bool IsBlank { get; set; }

        /// <summary>
        /// Gets the page number within the <see cref="Document"/> that this page represents.
        /// </summary>
        public long PageNumber { get; }

        /// <summary>
        /// Gets the current original file name of the file on the page.
        /// </summary>
        internal string OriginalFileName => ScannedFile.Pages.Single().OriginalFileName;

        /// <summary>
        /// Gets the current file extension of the page.
        /// </summary>
        internal string FileExtension => ScannedFile.Format.FileExtensions.First();

        /// <inheritdoc />
        public List<BarCode> BarCodes => ScannedFile.Pages.Single().BarCodes;

        /// <inheritdoc />
        public List<BarCode> PatchCodes => ScannedFile.Pages.Single().PatchCodes;

        /// <inheritdoc />
        public IReadOnlyCollection<Element> KeywordRecords { get; set; }

        /// <inheritdoc />
        public string UniqueBarCodeKeyTypeNames { get; set; }

        /// <inheritdoc />
        public bool HasUniqueBarCodes { get; set; }

        /// <inheritdoc />
        public DocumentInfo Document { get; set; }

        /// <inheritdoc />
        public long DocumentTypeID { get; set; }

        /// <inheritdoc />
        public DateTime? DocumentDate { get; set; }

        /// <inheritdoc />
        public long? PagesPerDocument { get; set; }

        /// <inheritdoc />
        public bool ShouldStartNewDocument { get; set; }

        /// <inheritdoc />
        public bool ShouldDeleteLastPage { get; set; }

        /// <inheritdoc />
        public bool ShouldDeleteLastImage { get; set; }

        /// <inheritdoc />
        public bool ShouldDeleteLastDocument { get; set; }

        /// <inheritdoc />
        public bool HasEmptyRequiredKeyword { get; set; }

        /// <inheritdoc />
        public bool IsDuplex => ScannedFile.Pages.Single().IsDuplex;

        /// <inheritdoc />
        public bool AdjustDuplex { get; set; }

        /// <inheritdoc />
        public bool IsMarkedForDeletion { get; set; }

        /// <inheritdoc />
        public PageRotation Rotation { get; set; }

        /// <inheritdoc />
        public PageFlip Flip { get; set; }

        /// <inheritdoc />
        public List<Meldanix.ServiceModel.Messages.Message> Messages { get; } = new List<Meldanix.ServiceModel.Messages.Message>();

        /// <inheritdoc />
        public long ScanFormatID { get; private set; }

        /// <summary>
        /// Instantiates an instance of the <see cref="ScanningServicePage"/> class using the values of the 
        /// given page and scan state.
        /// </summary>
        /// <param name="scannedFile">The <see cref="FileDetails"/> that represent the scanned file on the page.</param>
        /// <param name="pageNumber">The page number of the current page</param>
        /// <param name="scanState">The scan state of the current scanning session.</param>
        /// <param name="tempFile">The <see cref="TempFile"/> element that holds the data for the current scan file</param>
        /// <param name="identity">The impersonation information</param>
        public ScanningServicePage(FileDetails scannedFile, long pageNumber, ScanState scanState, TempFile tempFile,
            WindowsIdentityImpersonationHelper identity)
        {
            Guard.VerifyArgumentNotNull(scannedFile, nameof(scannedFile));
            Guard.VerifyArgumentNotNull(tempFile, nameof(tempFile));
            Guard.VerifyArgumentNotNull(identity, nameof(identity));

            // Members that read the page, such as BarCodes, PatchCodes, IsDuplex and
            // OriginalFileName, call Single() on Pages, so a file with zero pages or several would
            // make them throw.
            if (scannedFile.Pages.Count != 1)
            {
                throw new ArgumentException("Unexpected more than one page per file.");
            }

            ScannedFile = scannedFile;
            PageNumber = pageNumber;
            TempFile = tempFile;
            Identity = identity;

            InitializePropertiesUsingState(scanState);
        }

        /// <inheritdoc />
        public Stream OpenDataStream()
        {
            // The stream is opened while impersonating, and the impersonation ends when this
            // method returns; the caller owns the returned stream and reads it outside the
            // impersonated identity.
            using (Identity.Impersonate())
            {
                return TempFile.GetStream(false);
            }
        }

        /// <summary>
        /// Copies the scan state when the page is created, so later changes to scanState do not
        /// reach this page.
        /// </summary>
        private void InitializePropertiesUsingState(ScanState scanState)
        {
            DocumentTypeID = scanState.DocumentTypeID;
            DocumentDate = scanState.DocumentDate;
            PagesPerDocument = scanState.PagesPerDocument;

            if (scanState.KeywordRecords != null)
            {
                // ToArray takes a snapshot of the records; when the state has none, KeywordRecords
                // stays null rather than empty.
                KeywordRecords = scanState.KeywordRecords.ToArray();
            }

            ShouldDeleteLastDocument = scanState.ShouldDeleteLastDocument;
            ShouldDeleteLastPage = scanState.ShouldDeleteLastPage;
            ShouldDeleteLastImage = scanState.ShouldDeleteLastImage;
            ShouldStartNewDocument = scanState.ShouldStartNewDocument;

            AdjustDuplex = scanState.AdjustDuplex;
            Rotation = scanState.Rotation;
            Flip = scanState.Flip;
            // ScanFormatID can only be set here, so it stays fixed for the page's lifetime, unlike
            // the settable properties above.
            ScanFormatID = scanState.ScanFormatID;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Disposing the page also disposes its temp file, so any stream from OpenDataStream
            // should be closed before the page is disposed.
            TempFile?.Dispose();
        }
    }
}
