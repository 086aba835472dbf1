using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{
    /// <summary>
    /// ExpandKeysetsOnSuccessfulAttachment
    /// </summary>
    internal sealed class ExpandKeysetsOnSuccessfulAttachment : IDocAttachSuccess
    {
        private readonly ISession _session;
        private readonly IPatientRecordProvider _recordLoader;
        private readonly IMedicalKeysetGenerator _generator;

        private IDocumentKeywordUpdate _document;
        private IMasterPatientIndex _mpi;
        private IMedicalRecord _mrn;
        private IChart _chart;

        public ExpandKeysetsOnSuccessfulAttachment(ISession session, IPatientRecordProvider recordLoader, IMedicalKeysetGenerator generator)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(recordLoader, "recordLoader");
            Guard.VerifyArgumentNotNull(generator, "generator");
            _session = session;
            _recordLoader = recordLoader;
            _generator = generator;

            _mpi = null;
            _mrn = null;
            _chart = null;
        }

        /// <summary>
        /// <see cref="IDocAttachSuccess.OnAttachmentSuccess(IDocumentKeywordUpdate, IMasterPatientIndex, IMedicalRecord, IChart)"/>
        /// </summary>
        public bool OnAttachmentSuccess(IDocumentKeywordUpdate doc, IMasterPatientIndex mpi, IMedicalRecord mrn, IChart chart)
        {
            Guard.VerifyArgumentNotNull(doc);
            // State from a previous call is cleared first because one instance can handle many
            // documents and the fields would otherwise carry the last patient's records over.
            ResetState();
            _document = doc;

            // verify if the provided identifers are valid.
            if (!validateProvidedIdentifiers(mpi, mrn, chart))
            {
                TraceLogWriter.Write(string.Format("Document {0} did not have valid attachment, not attempting keyset expansion.", doc.ID));
                return false;
            }

            IEnumerable<IWrappedKeyset> keysetsToUpdate = getKeysetsToUpdateForDocument(doc, mpi, mrn, chart);
            // No matching keyset means nothing to expand, and the document is left unsaved.
            if (!keysetsToUpdate.Any())
            {
                return false;
            }

            // This must run before the MPI check below, because an attachment made only by MRN or
            // chart gets its MPI loaded here.
            loadMissingDataForKeysets(keysetsToUpdate, mpi, mrn, chart);

            if (_mpi is null)
            {
                TraceLogWriter.Write(string.Format("Could find associated MPI for {0}, not attempting keyset expansion.", doc.ID));
                return false;
            }

            // The generator requires an MPI, which the check above guarantees.
            IEnumerable<IKeysetData> keysetData = _generator.ExpandAllKeysets(keysetsToUpdate, _mpi, _mrn, _chart);
            doc.PreloadKeywordsForKeysets(keysetData);
            foreach (IKeysetData keysetValues in keysetData)
            {
                doc.ApplyKeysetToDocument(keysetValues);
            }

            // Keywords are stored only after every keyset has been applied, so a failure part way
            // leaves the stored document unchanged.
            doc.Save();
            return true;
        }

        /// <summary>
        /// Attempts to resets the state of the keyset expansion.
        /// </summary>
        private void ResetState()
        {
            _document = null;
            _mpi = null;
            _mrn = null;
            _chart = null;
        }

        /// <summary>
        /// Validate the different identifiers on this document are consistent with each other.
        /// </summary>
        /// <param name="mpi">The MPI.</param>
        /// <param name="mrn">The MRN.</param>
        /// <param name="chart">The chart.</param>
        /// <returns>True if the identifers are valid, otherwise FALSE.</returns>
        private bool validateProvidedIdentifiers(IMasterPatientIndex mpi, IMedicalRecord mrn, IChart chart)
        {
            // At least an MPI or an MRN is required; a chart on its own is rejected.
            if (mpi is null && mrn is null)
            {
                TraceLogWriter.Write(string.Format("Document {0} did not have valid attachment, not attempting keyset expansion.", _document.ID));
                return false;
            }

            if (chart is not null)
            {
                if (mrn is not null && !chart.ChildOfMRN(mrn))
                {
                    TraceLogWriter.Write(string.Format(@"Document {0} ontains a mismatch between chart {1} and MRN {2}.", _document.ID, chart.ID, mrn.ID));
                    return false;
                }

                if (mpi is not null && !chart.ChildOfMPI(mpi))
                {
                    TraceLogWriter.Write(string.Format(@"Document {0} contains a mismatch between chart {1} and MPI {2}.", _document.ID, chart.ID, mpi.ID));
                    return false;
                }
            }

            // Each pair that is present must agree, e.g. chart under MRN, chart under MPI and MRN
            // under MPI; any mismatch stops expansion.
            if (mrn is not null && mpi is not null && !mrn.ChildOfMPI(mpi))
            {
                TraceLogWriter.Write(string.Format(@"Document {0} contains a mismatch MRN {1} does not match the provided MPI {2}.", _document.ID, mrn.ID, mpi.ID));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads any missing data for the keysets that will be expanded.
        /// </summary>
        /// <param name="keysets">The keysets.</param>
        /// <param name="mpi">The MPI.</param>
        /// <param name="mrn">The MRN.</param>
        /// <param name="chart">The chart.</param>
        private void loadMissingDataForKeysets(IEnumerable<IWrappedKeyset> keysets, IMasterPatientIndex mpi, IMedicalRecord mrn, IChart chart)
        {
            _mpi = mpi;
            _mrn = mrn;
            _chart = chart;

            // Our evaluation context for the keyset generator
            foreach (var keyset in keysets)
            {
                // If the keyset is Medical Record-based and this did not have an MPI, get it from the MRN.
                if (keyset.MedicalRecordBased)
                {
                    if (_mpi is null)
                    {
                        // The MRN is known to be present here, since validation rejects an
                        // attachment with neither MPI nor MRN.
                        _mpi = _recordLoader.MPIFromInternalID(mrn.MasterPatientIndexID);
                    }
                }
                // If the keyset is chart-based and the document has one attached, then we need to load the MPI for the keyset
                // generator and if ALSO the document only has a chart attached, we need to load up the MRN for the chart.
                else if (keyset.ChartBased)
                {
                    if (_mpi is null)
                    {
                        _mpi = _recordLoader.MPIFromInternalID(chart.MPIID);
                    }

                    // Tests the argument rather than the field, so a chart-only attachment loads
                    // the chart's MRN.
                    if (mrn is null)
                    {
                        _mrn = _recordLoader.MRNFromInternalID(chart.MRNumber);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the keysets to update for the specified document.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="mpi">The master patient Index.</param>
        /// <param name="medicalRecord">The medical record (MRN).</param>
        /// <param name="chart">The chart.</param>
        /// <returns></returns>
        private IEnumerable<IWrappedKeyset> getKeysetsToUpdateForDocument(IDocumentKeywordUpdate doc, IMasterPatientIndex mpi, IMedicalRecord medicalRecord, IChart chart)
        {
            var keysets = new List<IWrappedKeyset>();

            if (chart is not null)
            {
                // Each identifier level adds its keyset only when the configured keyset matches
                // that level.
                var chartKeyset = _generator.GetKeysetForChartMetaData(ChartMetaDataType.PrimaryChartID);
                if (chartKeyset is not null && chartKeyset.ChartBased)
                {
                    keysets.Add(chartKeyset);
                }
            }

            if (medicalRecord is not null)
            {
                var mrnKeyset = _generator.GetKeysetForChartMetaData(ChartMetaDataType.MRN);
                if (mrnKeyset is not null && mrnKeyset.MedicalRecordBased)
                {
                    keysets.Add(mrnKeyset);
                }
            }

            if (mpi is not null)
            {
                var mpiKeyset = _generator.GetKeysetForChartMetaData(ChartMetaDataType.MPI);
                if (mpiKeyset is not null && mpiKeyset.MasterPatientIndexBased)
                {
                    keysets.Add(mpiKeyset);
                }
            }

            // Also include the autofill keyset
            {
                var docKeyset = doc.DocumentLevelKeyset;
                if (docKeyset is not null && docKeyset.MedicalBased)
                {
                    if ((docKeyset.ChartBased && chart is not null) ||
                        (docKeyset.MedicalRecordBased && medicalRecord is not null) ||
                        (docKeyset.MasterPatientIndexBased && mpi is not null))
                    {
                        // The autofill keyset is added only once when it is also one of the
                        // identifier keysets.
                        if (!keysets.Contains(docKeyset))
                        {
                            keysets.Add(docKeyset);
                        }
                    }
                }
            }

            return keysets;
        }
    }
}
