/*
 * Wraps one ihesubmissionsetxcode row that links a submission set to a coded value under an
 * attribute number; every property reads and writes that row directly. CreateSubmissionSet wraps
 * code rows that already carry the new submission set's ID. FromID loads the stored rows for a
 * submission set ID through the data-access root.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.IHE
{
    public class IHESubmissionSetXCode
    {
        internal ihesubmissionsetxcode SubmissionSetXCode
        {
            get;
        }

        /// <summary>
        /// Holds the parent submission set's ID, which IHESubmissionSet.Delete also uses to remove
        /// these rows.
        /// </summary>
        public Int64 SubmissionSetID
        {
            get => SubmissionSetXCode.iheregistryobjnum;
            internal set => SubmissionSetXCode.iheregistryobjnum = value;
        }

        public Int64 CodedValueID
        {
            get => SubmissionSetXCode.ihecodedvaluenum;
            internal set => SubmissionSetXCode.ihecodedvaluenum = value;
        }

        public Int64 AttributeID
        {
            get => SubmissionSetXCode.iheattributenum;
            internal set => SubmissionSetXCode.iheattributenum = value;
        }

        public IHESubmissionSetXCode( ihesubmissionsetxcode submissionSetXCode )
        {
            SubmissionSetXCode = submissionSetXCode;
        }

        public static IEnumerable< IHESubmissionSetXCode > FromID( IDataAccessRoot root,
                                                                   Int64 ID )
        {
            // Returns a sequence, because one submission set can own several code rows.
            return root.SubmissionSetXCodeDataAccess.FromID( ID );
        }
    }
}
