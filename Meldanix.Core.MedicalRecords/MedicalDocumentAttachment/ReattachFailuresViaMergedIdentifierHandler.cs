using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
#region [Using Directives]
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using Guard = Meldanix.Common.Guard;

#endregion

namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment {

    /// <summary>
    /// Handles an attachment failure by performing a lookup for a matching merged identifier for the MPI and MRN number.
    /// If one is found, then we update the Keywords of the current document and perform an attachment (if valid).
    /// </summary>
    internal sealed class ReattachFailuresViaMergedIdentifierHandler : IMedicalDocumentAttachmentFailure {
        private readonly IMergedIdentiferLookup _mergedIDLookup;
        private readonly IRecordLoader _recordLookup;
        private readonly IDocAttachSuccess _docAttachSuccess;


        /// <summary>
        /// Constructor for ReattachFailuresViaMergedIdentifierHandler. 
        /// </summary>
        public ReattachFailuresViaMergedIdentifierHandler(IMergedIdentiferLookup historyLookup, IRecordLoader recordLookup, IDocAttachSuccess success) {
            Guard.VerifyArgumentNotNull(historyLookup);
            Guard.VerifyArgumentNotNull(recordLookup);
            Guard.VerifyArgumentNotNull(success);

            _mergedIDLookup=historyLookup;
            _recordLookup=recordLookup;
            _docAttachSuccess=success;
        }

        //
        //  Attempts to get the correct Master Patient Index
        //      and Medical Record Number objects based on
        //      the provided data.
        //
        private IRelatedPatientRecords GetTargetPatient(IDocAttachResults status, IMasterPatientIndexExternalID mpiExternalID, IMedRecExternalID mrnExternalID) {

            //
            //  If the patient attachment was not conclusive, then we 
            //      should try to perform a lookup using the Merged
            //      IDs.
            //
            if(!status.PatientAttachmentConclusive) {

                //
                //  Try to do a lookup with the MPI number
                //      then the MRN number
                //
                if(mpiExternalID.IsValidID()) {
                    // In this branch only the MPI lookup is used, so no MRN is carried; the
                    // result's MedRecs is then expected to be empty and MRN keywords are not
                    // updated.
                    return new RelatedPatientRecords(_mergedIDLookup.FindMergedIdentifiler(mpiExternalID));
                }
                else if(!mpiExternalID.IsPopulated()&&mrnExternalID!=null&&mrnExternalID.IsValidID()) {
                    // The MRN is tried only when no MPI value was supplied at all; a populated but
                    // invalid MPI falls through to the empty result rather than to the MRN.
                    return _mergedIDLookup.FindMergedIdentifiler(mrnExternalID);
                }
            }

            //
            //  Otherwise, the patient attachment was conclusive, so
            //      we should check to see if there is a unique ID.
            //
            else {

                //
                //  Check for unique IDs
                //
                if(mpiExternalID.IsValidID()) {
                    // The "as" cast yields null when the loaded record is not an
                    // IMasterPatientIndex, which makes OnAttachmentFailure return false.
                    return new RelatedPatientRecords(((IMasterPatientIndexProvider)_recordLookup).FromMasterPatientIndexNumber(mpiExternalID) as IMasterPatientIndex);
                }
                else if(mrnExternalID.IsValidID()) {
                    // Unlike the branch above, mrnExternalID is not null-checked here; the public
                    // entry point guards it, so this relies on that caller.
                    return _recordLookup.FindMPIAndMRNByMRNExternalID(mrnExternalID);
                }
            }

            // Empty result means no patient was found; the caller treats a null Patient as
            // "nothing to attach".
            return new RelatedPatientRecords();
        }


        //
        //  Attempts to get the correct Chart Object
        //      based on the provided data.
        //
        private IChart GetTargetChart(IDocAttachResults status, IChartExternalID chartExternalID) {
            // A missing or invalid chart ID is not an error: the document may still be attached to
            // the patient with a null chart.
            if(chartExternalID==null||!chartExternalID.IsValidID()) {
                return null;
            }


            //
            //  If the chart attachment is not valid,
            //      then do a lookup with the merged
            //      identifiers.
            //
            if(!status.ChartAttachmentConclusive) {

                //
                //  Do the lookup
                //
                return _mergedIDLookup.FindMergedIdentifiler(chartExternalID);
            }

            //
            //  Otherwise, we should check for a 
            //      unique ID
            //
            else {

                //
                //  Check for the unique ID
                //
                return ((IChartProvider)_recordLookup).FromChartIDNumber(chartExternalID);
            }
        }

        //
        // Returns true if the current document attached to the appropiate MPI, MRN or Chart record AND
        //      if there is no need to attempt either the MPI, MRN or Chart attachment.
        //
        private static Boolean ShouldUpdateChartKeywords(IDocAttachResults docAttachResults, IMasterPatientIndex targetMPI, IChart targetChart, IChartExternalID chartExternalID) {
            // The chart must belong to the same MPI that was resolved, so a merged chart pointing
            // at another patient is never written onto this document.
            return targetMPI!=null&&targetChart!=null
                &&!docAttachResults.ChartAttachmentConclusive
                &&chartExternalID!=null&&targetChart.ChildOfMPI(targetMPI);
        }

        //
        // Returns true if the current document attached to the appropiate MPI AND
        //      there is a valid MRN external id number AND there is no need to attempt an MRN attachment.
        //
        private static Boolean ShouldUpdateMRNKeywords(IDocAttachResults docAttachResults, IMasterPatientIndex targetMPI, IMedicalRecord targetMRN, IMedRecExternalID mrnExternalID) {
            // The MRN is written only when it sits under the resolved MPI; an MRN from a different
            // patient is skipped even if the chart or MPI succeed.
            return targetMPI!=null&&targetMRN!=null
                &&!docAttachResults.PatientAttachmentConclusive
                &&mrnExternalID!=null&&targetMRN.ChildOfMPI(targetMPI);
        }

        //
        // Returns true if the current document attached to the appropiate MPI AND
        //      there is a valid MPI external id number AND there is no need to attempt an MPI attachment.
        //
        private static Boolean ShouldUpdateMPIKeywords(IDocAttachResults docAttachResults, IMasterPatientIndex targetMPI, IMasterPatientIndexExternalID mpiExternalID) {
            // No ChildOfMPI check is needed here because targetMPI is itself the resolved patient.
            return targetMPI!=null&&mpiExternalID!=null
                &&mpiExternalID.IsValidID()
                &&!docAttachResults.PatientAttachmentConclusive;
        }

        #region IMedicalDocumentAttachmentFailure Members

        /// <summary>
        /// Performs a secondary attempt to attach the document to a patient or chart using
        ///     the appropiate merged identifier.
        /// </summary>
        /// <param name="documentToUpdate">Document with proper keywords to update</param>
        /// <returns>Whether or not the current document should be attached to any records</returns> 
        public Boolean OnAttachmentFailure(IDocumentKeywordUpdate documentToUpdate, IDocAttachResults status, IMasterPatientIndexExternalID mpiExternalID, IMedRecExternalID mrnExternalID, IChartExternalID chartExternalID) {
            Guard.VerifyArgumentNotNull(documentToUpdate);
            Guard.VerifyArgumentNotNull(status);
            // All three external IDs are required non-null, so the null checks in the helpers are
            // extra guards only.
            Guard.VerifyArgumentNotNull(mpiExternalID);
            Guard.VerifyArgumentNotNull(mrnExternalID);
            Guard.VerifyArgumentNotNull(chartExternalID);

            //
            //  If both are conclusive - no need to continue...
            //
            if(status.ChartAttachmentConclusive&&status.PatientAttachmentConclusive) {
                // Both attachments already succeeded, so there is nothing to retry and keywords
                // stay as they are.
                return false;
            }

            //
            //  Attempt to get the correct MPI, MRN and
            //      Chart objects.
            //
            IMasterPatientIndex targetMPI = null;
            IMedicalRecord targetMRN = null;
            IChart targetChart = null;

            //
            //  Get the target MPI and MRN number
            //
            var relatedPatientRecords = GetTargetPatient(status, mpiExternalID, mrnExternalID);

            targetMPI = relatedPatientRecords.Patient;
            // FirstOrDefault means only the first related medical record is used; null when there
            // are none.
            targetMRN = relatedPatientRecords.MedRecs.FirstOrDefault();

            //
            //  Check to make sure an MPI was located
            //
            if(targetMPI==null) {
                // Without a patient no chart, MRN or MPI keywords are written, even when the chart
                // ID alone is valid.
                return false;
            }


            //
            //  Get the target chart object
            //
            targetChart = GetTargetChart(status, chartExternalID);


            //
            //  Keep track of whether or not we should
            //      attempt to attach the document.
            //
            var shouldAttachDocument = false;


            //
            //  Determine if the chart is valid and
            //      the chart attachment *AND* the MPI attachment are not onclusive
            //      *BUT* - if the patient attachment IS conclusive, and the chart is not, then go ahead.
            //

            if(ShouldUpdateChartKeywords(status, targetMPI, targetChart, chartExternalID)) {

                //
                //  Update the keywords
                //
                documentToUpdate.UpdateKeywords(targetChart);

                //
                //  We can proceed with the attachment
                //
                shouldAttachDocument=true;
            }




            //
            //  Check to see if the patient attachment was not conclusive
            //
            if(!status.PatientAttachmentConclusive) {

                //
                //  Determine if the MRN is valid and
                //      the MRN Attachment is not conclusive.
                //
                if(ShouldUpdateMRNKeywords(status, targetMPI, targetMRN, mrnExternalID)) {

                    //
                    //  Update the keywords
                    //
                    documentToUpdate.UpdateKeywords(targetMRN);

                    //
                    //  We can proceed with the attachment
                    //
                    shouldAttachDocument=true;
                }

                //
                //  Determine if the MPI is valid and
                //      the MPI attachment is not conclusive.
                //
                if(ShouldUpdateMPIKeywords(status, targetMPI, mpiExternalID)) {

                    //
                    //  Update the keywords
                    //
                    documentToUpdate.UpdateKeywords(targetMPI);

                    //
                    //  We can proceed with the attachment
                    //
                    shouldAttachDocument=true;
                }
            }

            //
            //  If there is no need to perform any document attachments,
            //      simply return false.
            //
            if(!shouldAttachDocument) {
                // Keywords were untouched, so no save is needed.
                return false;
            }

            //
            //  Attach the document to the MPI, MRN and Chart object
            //      to - if valid
            //
            _docAttachSuccess.OnAttachmentSuccess(documentToUpdate, targetMPI, targetMRN, targetChart);


            //
            //  Save the keyword changes
            //
            documentToUpdate.Save();

            //
            //  Indicate a successful MRN, MPI or Chart attachment
            //
            return true;
        }

        #endregion
    }
}
