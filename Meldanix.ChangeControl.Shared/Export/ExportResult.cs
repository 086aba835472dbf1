/*
 * Holds the outcome of an export: the status it was created with, the process report, and a
 * deferred way to open the package stream. Status is recomputed from the report on every read, so
 * errors or warnings added to the report later change it. Results made by Canceled have no package
 * stream, and asking for one throws ArgumentException.
 */
using System;
using System.IO;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.Export {
    public class ExportResult {
        /// <summary>
        /// This default stays in place only when the private constructor runs alone, as in
        /// Canceled; the public constructor replaces it.
        /// </summary>
        private readonly Func<Stream> _getPackageStream = () => throw new ArgumentException("Unable to retrieve package stream as it was not initialized");
        private readonly ExportReturnValue _specifiedStatus;

        public static ExportResult Canceled(ProcessReport report) {
            return new ExportResult(ExportReturnValue.Canceled, report);
        }

        public ExportReturnValue Status {
            get {
                return this.DetermineStatus(this._specifiedStatus);
            }
        }

        public ProcessReport ExportReport { get; }

        private ExportResult(ExportReturnValue status, ProcessReport report) {
            this._specifiedStatus = status;
            this.ExportReport = report;
        }

        public ExportResult(ExportReturnValue status, ProcessReport report, Func<ProcessReport, Stream> getPackageStream) : this(status, report) {
            // Captures the report and passes it to the callback on each GetPackageStream call, so
            // the stream is produced on demand and not stored.
            this._getPackageStream = () => getPackageStream(report);
        }

        public Stream GetPackageStream() {
            return this._getPackageStream();
        }

        /// <summary>
        /// An explicit Errors status is kept. Otherwise any report error gives Errors, even for a
        /// canceled export, and with no errors any warning gives Warning unless the status was
        /// Canceled. For example, Canceled with one warning stays Canceled, while Canceled with one
        /// error becomes Errors.
        /// </summary>
        private ExportReturnValue DetermineStatus(ExportReturnValue status) {
            var result = status;
            if(result != ExportReturnValue.Errors) {
                if(this.ExportReport.Errors.Count > 0) {
                    result = ExportReturnValue.Errors;
                } else if(this.ExportReport.Warnings.Count > 0 && result != ExportReturnValue.Canceled) {
                    result = ExportReturnValue.Warning;
                }
            }
            return result;
        }
    }
}
