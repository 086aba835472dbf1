using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using System.Runtime.CompilerServices;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents <see cref="clinicalmetadata">clinical metadata</see> information for a document.
    /// </summary>
    /// <remarks>
    /// Clinical metadata contains information used to streamline common Medical Records actions.
    /// Clinical relevant date is used in sorting a chart's documents.
    /// </remarks>
    public class ClinicalMetadata : CoreDataObjectContainerSessionBased<clinicalmetadata>
    {
    #region Default Ctor
        public ClinicalMetadata() {}

        /// <summary>Creates a new <see cref="ClinicalMetadata"/> with the <see cref="Session"/> set to the given session.</summary>
        /// <param name="session">The <see cref="Session"/> to set.</param>
        public ClinicalMetadata(Session session)
        {
            Session = session;
        }

        /// <summary>Creates a new <see cref="ClinicalMetadata"/> using an existing clinicalmetadata object and the given session</summary>
        /// <param name="session">The <see cref="Session"/> to use.</param>
        /// <param name="dataObject">The <see cref="clinicalmetadata"/> data object that provides data for this object.</param>
        public ClinicalMetadata(Session session, clinicalmetadata dataObject) : base(dataObject)
        {
            Session = session;
        }
    #endregion

    #region Properties
        /// <summary>
        /// The <see cref="Document"/> id.
        /// Named itemnum due to the way OnBase stores document ids.
        /// This property is not shared across different document versions.
        /// </summary>
        public long DocumentID
        {
            get { return dataObject.itemnum; }
            internal set { dataObject.itemnum = value; }
        }

        /// <summary>
        /// The <see cref="Document"/>'s clinically relevant date.
        /// </summary>
        public DateTime RelevantDate
        {
            get { return dataObject.relevantdate; }
            internal set { dataObject.relevantdate = value; }
        }

        /// <summary>
        /// This property indicates this document does not need to be reviewed before concluding the chart.
        /// Bit 1 of flags
        /// </summary>
        public bool IsChartOptional
        {
            get { return dataObject.flags.IsFlagSet(ClinicalMetaDataFlags.IsChartOptional); }
        }

        /// <summary>
        /// This property indicates this document will not create deficiencies when concluding a chart.
        /// This does not indicate if deficiencies already exist on the document.
        /// Bit 2 of flags
        /// </summary>
        public bool DoNotAddAutoDeficiencies
        {
            get { return dataObject.flags.IsFlagSet(ClinicalMetaDataFlags.DoNotAddAutoDeficiencies); }
        }
    #endregion

    #region Methods

    #region Data Methods
        /// <summary>Saves the clinical metadata for the document. If the Clinical Metadata is new it will add a row to clinicalmetadata
        /// else it will update the clinicalmetatdata for the document</summary>
        public void Save()
        {
            // Chooses insert or update from IsNew, so a row is added only once per document; later
            // saves always go through Update.
            var dao = new ClinicalMetadataDataAccess(Session);
            if (!IsNew)
            {
                dao.Update(this);
                return;
            }

            dao.Save(this);
        }

        /// <summary>Deletes the clinical metadata for the document</summary>
        /// <returns>true is deletion is successful, else false</returns>
        public bool Delete()
        {
            var dao = new ClinicalMetadataDataAccess(Session);
            return dao.Delete(this);
        }
    #endregion

        /// <summary>
        /// When creating a <see cref="Document"/> or updating the active <see cref="Document"/>, run this
        /// to calculate the <see cref="RelevantDate"/> and assign the value to this class's property.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="chart">The chart.</param>
        public void UpdateRelevantDate(Document document, Chart chart)
        {
            // Only sets the property in memory; Save must still be called to persist the new date.
            RelevantDate = calculateClinicallyRelevantDate(document, chart);
        }

        /// <summary>
        /// Walks the document type's relevant-date rules in the order returned and stops at the
        /// first rule that yields a date. If no rule applies, a rule throws, or none are
        /// configured, the document date is returned, so the result is never null.
        /// </summary>
        private DateTime calculateClinicallyRelevantDate(Document document, Chart chart)
        {
            DateTime? result = null;
            try
            {
                var itemXTypeClinicMetadata = ItemTypeXClinicMetadata.GetItemTypeClinicMetadata(Session.DataSourceName, document.DocumentTypeID, ClinicalMetadataType.RelevantDate);

                if (itemXTypeClinicMetadata != null)
                {
                    foreach (var metadata in itemXTypeClinicMetadata)
                    {
                        // Once a date is found the later rules are skipped, so the first matching
                        // rule wins.
                        if (result != null)
                        {
                            break;
                        }

                        Keyword keyword;
                        switch (metadata.MethodType)
                        {
                            case ClinicalMetadataMethodType.Keyword:
                                // Uses the document's first keyword of the configured type; a
                                // blank or non-date keyword yields nothing and the loop moves on
                                // to the next rule.
                                keyword = document.DocumentKeywords(false).Find(k => k.KeywordType.ID == metadata.KeyTypeNum);

                                if (keyword != null && !keyword.IsBlank && keyword.KeywordType.IsDateKind())
                                {
                                    result = keyword.GetValue<DateTime>();
                                }
                                break;
                            case ClinicalMetadataMethodType.ChartMetadata:
                                // Chart rules are skipped when no chart is passed, so the next
                                // rule gets a chance.
                                if (chart != null)
                                {
                                    // Starts at the OnBase empty time so an unknown field number
                                    // leaves it empty and the check below rejects it.
                                    var dateValue = BelviZaEmptyTime.Value;
                                    switch ((ChartMetaDataType)metadata.FieldNum)
                                    {
                                        case ChartMetaDataType.PatientDOB:
                                            dateValue = chart.PatientDOB;
                                            break;
                                        case ChartMetaDataType.AccountAdmitDate:
                                            dateValue = chart.AdmitDate;
                                            break;
                                        case ChartMetaDataType.AccountDischargeDate:
                                            dateValue = chart.DischargeDate;
                                            break;
                                    }

                                    // An empty chart date, such as a missing discharge date, does
                                    // not count as a result; the next rule is tried instead.
                                    if (!dateValue.IsBelviZaNull())
                                    {
                                        result = dateValue;
                                    }
                                }
                                break;
                            case ClinicalMetadataMethodType.ItemDate:
                                result = document.DocumentDate;
                                break;
                            case ClinicalMetadataMethodType.StoredDate:
                                result = document.DateStored;
                                break;
                            // Unknown method types fall back to the document date and end the
                            // search.
                            default:
                                result = document.DocumentDate;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so a faulty rule never blocks creating or
                // updating the document; the document date is used instead.
                ErrorViewerWriter.Write(ex, "There was an error calculating the clinically relevant date.");
                result = null;
            }

            return result ?? document.DocumentDate;
        }

        internal static bool Delete(Session session, long documentID)
        {
            var dao = new ClinicalMetadataDataAccess(session);
            return dao.Delete(documentID);
        }

        internal static ClinicalMetadata FromDocumentID(Session session, long documentID)
        {
            var dao = new ClinicalMetadataDataAccess(session);
            return dao.FromDocumentID(documentID);
        }
    #endregion
    }
}
