using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.MedicalRecords;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal partial class DocumentDeficiencyDataAccess : DataAccessBase
    {
        /// <summary>
        /// Open transcription deficiencies with a resident assigned, optionally limited to those
        /// past the resident-only access period.
        /// </summary>
        private JoinWhereClause GetDualTranscriptionDeficiencies(JoinTable jDocDeficiency)
        {
            // The (int) cast drops any fractional part of ResidentOnlyAccessDays; e.g. 3 gives a
            // cutoff of today's midnight minus 3 days.
            TimeSpan xDaysSpan = new TimeSpan((int)ResidentOnlyAccessDays, 0, 0, 0);
            DateTime dbStartDate = DateTime.Today.Subtract(xDaysSpan);
            var jwcDualTrans = new JoinWhereClause();

            jwcDualTrans.Add(jDocDeficiency[docdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.Transcription);
            //Dual Transcription
            jwcDualTrans.Add(jDocDeficiency[docdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open);
            // Resident assigned is RESASSIGNEDNUM > 0; the plain transcription filter uses the
            // complement (< 1), so the two sets never overlap.
            jwcDualTrans.Add(jDocDeficiency[docdeficiency.Columns.RESASSIGNEDNUM], 0, Operator.GreaterThan);

            // Zero or negative ResidentOnlyAccessDays adds no date condition, so every open dual
            // transcription deficiency matches regardless of age.
            if (ResidentOnlyAccessDays > 0)
            {
                // Keeps only rows added strictly before the cutoff, i.e. older than the
                // resident-only window; a row added exactly at the cutoff is excluded.
                jwcDualTrans.Add(jDocDeficiency[docdeficiency.Columns.DATEADDED], dbStartDate, Operator.LessThan);
            }

            return jwcDualTrans;
        }

        /// <summary>
        /// Returns a JoinWhereClause object that specifies the selection criteria that defines
        /// which accepted DOCDEFICIENCY rows are dual transcription deficiencies
        /// </summary>
        /// <param name="jDocDeficiency">
        /// The DOCDEFICIENCY join object used in the select. This is used to specify the table
        /// that each column belongs to.
        /// </param>
        private static JoinWhereClause getAcceptedDualTranscriptionDeficiencies(JoinTable jDocDeficiency)
        {
            // Same type and resident test as the open dual transcription filter but with Accepted
            // status and no age limit.
            var jwcAcceptedDualTrans = new JoinWhereClause();

            jwcAcceptedDualTrans.Add(jDocDeficiency[docdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.Transcription);

            //Dual Transcription
            jwcAcceptedDualTrans.Add(jDocDeficiency[docdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Accepted);
            jwcAcceptedDualTrans.Add(jDocDeficiency[docdeficiency.Columns.RESASSIGNEDNUM], 0, Operator.GreaterThan);

            return jwcAcceptedDualTrans;
        }

        /// <summary>
        /// Returns a JoinWhereClause object that specifies the selection criteria that defines
        /// which DOCDEFICIENCY rows are transcription deficiencies
        /// </summary>
        /// <param name="jDocDeficiency">
        /// The DOCDEFICIENCY join object used in the select. This is used to specify the table
        /// that each column belongs to.
        /// </param>
        private static JoinWhereClause getTranscriptionDeficiencies(JoinTable jDocDeficiency)
        {
            var jwcTrans = new JoinWhereClause();

            jwcTrans.Add(jDocDeficiency[docdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.Transcription);

            // Status comes from the shared getDeficiencyStatus criteria rather than a fixed Open
            // or Accepted value.
            jwcTrans.Add(getDeficiencyStatus(jDocDeficiency));

            //Dual Transciption
            jwcTrans.Add(jDocDeficiency[docdeficiency.Columns.RESASSIGNEDNUM], 1, Operator.LessThan);

            return jwcTrans;
        }

        /// <summary>
        /// Returns a JoinWhereClause object that specifies the selection criteria that defines
        /// which DOCDEFICIENCY rows are non transcription and non signature deficiencies
        /// </summary>
        /// This method is used when the user doesn't have the records tech tab showing which means we
        /// need to hang on to every deficiency but not those rows that are deficiencies
        /// of type transcription or secondary signature
        /// @param jDocDeficiency
        /// The DOCDEFICIENCY join object used in the select. This is used to specify the table
        /// that each column belongs to.
        private static JoinWhereClause getNonTranscriptionAndNonSignatureDeficiencies(JoinTable jDocDeficiency)
        {
            var jwcNonTransSigDef = new JoinWhereClause();

            // Both NotEqualTo conditions on DFCYTYPE are added to the same clause, so a row must
            // differ from both types to match.
            jwcNonTransSigDef.Add(
                jDocDeficiency[docdeficiency.Columns.DFCYTYPE],
                (int)DeficiencyType.Transcription, Operator.NotEqual
                );
            jwcNonTransSigDef.Add(
                jDocDeficiency[docdeficiency.Columns.DFCYTYPE],
                (int)DeficiencyType.SecondarySignature, Operator.NotEqual
                );
            // Status uses the same shared criteria as the transcription filter.
            jwcNonTransSigDef.Add(getDeficiencyStatus(jDocDeficiency));

            return jwcNonTransSigDef;
        }

        /// <summary>
        /// Returns a JoinWhereClause object that specifies the selection criteria that defines
        /// which DOCDEFICIENCY rows are dual signature deficiencies
        /// </summary>
        /// <param name="jDocDeficiency">
        /// The DOCDEFICIENCY join object used in the select. This is used to specify the table
        /// that each column belongs to.
        /// </param>
        private JoinWhereClause getDualSignatureDeficiencies(JoinTable jDocDeficiency)
        {
            // The (int) cast drops any fractional part of ScndrySignerOnlyAccessDays; e.g. 5 gives
            // a cutoff of today's midnight minus 5 days.
            TimeSpan xDaysSpan = new TimeSpan((int)ScndrySignerOnlyAccessDays, 0, 0, 0);
            DateTime dbStartDate = DateTime.Today.Subtract(xDaysSpan);
            var jwcDualSig = new JoinWhereClause();

            jwcDualSig.Add(jDocDeficiency[docdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.SecondarySignature);
            //Dual Signature
            jwcDualSig.Add(jDocDeficiency[docdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Open);
            // A secondary signer counts as assigned when RESASSIGNEDNUM > 0, the same column and
            // test used for dual transcription.
            jwcDualSig.Add(jDocDeficiency[docdeficiency.Columns.RESASSIGNEDNUM], 0, Operator.GreaterThan);

            // Zero or negative ScndrySignerOnlyAccessDays adds no date condition, so all open dual
            // signature deficiencies match.
            if (ScndrySignerOnlyAccessDays > 0)
            {
                // Strictly earlier than the cutoff, so only rows older than the
                // secondary-signer-only window match.
                jwcDualSig.Add(jDocDeficiency[docdeficiency.Columns.DATEADDED], dbStartDate, Operator.LessThan);
            }


            return jwcDualSig;
        }

        /// <summary>
        /// Returns a JoinWhereClause object that specifies the selection criteria that defines
        /// which DOCDEFICIENCY rows are non-dual signature deficiencies
        /// </summary>
        /// <param name="jDocDeficiency">
        /// The DOCDEFICIENCY join object used in the select. This is used to specify the table
        /// that each column belongs to.
        /// </param>
        private static JoinWhereClause getNonDualSignatureDeficiencies(JoinTable jDocDeficiency)
        {
            var jwcNonDualSig = new JoinWhereClause();

            // Excludes every secondary signature row whatever its RESASSIGNEDNUM, unlike the dual
            // filters that require an assignment.
            jwcNonDualSig.Add(jDocDeficiency[docdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.SecondarySignature, Operator.NotEqual);

            jwcNonDualSig.Add(getDeficiencyStatus(jDocDeficiency));

            return jwcNonDualSig;
        }

        /// <summary>
        /// Returns a JoinWhereClause object that specifies the selection criteria that defines
        /// which accepted DOCDEFICIENCY rows are dual signature deficiencies
        /// </summary>
        /// <param name="jDocDeficiency">
        /// The DOCDEFICIENCY join object used in the select. This is used to specify the table
        /// that each column belongs to.
        /// </param>
        private static JoinWhereClause getAcceptedDualSignatureDeficiencies(JoinTable jDocDeficiency)
        {
            var jwcAcceptedDualSig = new JoinWhereClause();

            jwcAcceptedDualSig.Add(jDocDeficiency[docdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.SecondarySignature);

            //Dual Signature
            jwcAcceptedDualSig.Add(jDocDeficiency[docdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Accepted);
            // Accepted dual signature rows are matched with no age limit, unlike the open dual
            // signature filter.
            jwcAcceptedDualSig.Add(jDocDeficiency[docdeficiency.Columns.RESASSIGNEDNUM], 0, Operator.GreaterThan);

            return jwcAcceptedDualSig;
        }
    }
}
