/*
 * Wraps one ihesubmissionsetxattr row that links a submission set to an attribute number and its
 * string value; every property reads and writes that row directly. CreateSubmissionSet builds
 * these wrappers around rows that already carry the new submission set's ID. FromID returns the
 * stored rows for a submission set ID through the data-access root.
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
    public class IHESubmissionSetXAttribute
    {
        internal ihesubmissionsetxattr SubmissionSetXAttr
        {
            get;
        }

        /// <summary>
        /// Holds the parent submission set's ID, not an ID of the attribute row itself;
        /// IHESubmissionSet.Delete removes attribute rows by this same ID.
        /// </summary>
        public Int64 SubmissionSetID
        {
            get => SubmissionSetXAttr.iheregistryobjnum;
            internal set => SubmissionSetXAttr.iheregistryobjnum = value;
        }

        public String AttributeValue
        {
            get => SubmissionSetXAttr.iheattributevalue;
            internal set => SubmissionSetXAttr.iheattributevalue = value;
        }

        public Int64 AttributeID
        {
            get => SubmissionSetXAttr.iheattributenum;
            internal set => SubmissionSetXAttr.iheattributenum = value;
        }

        public IHESubmissionSetXAttribute( ihesubmissionsetxattr submissionSetXAttribute )
        {
            SubmissionSetXAttr = submissionSetXAttribute;
        }

        public static IEnumerable< IHESubmissionSetXAttribute > FromID( IDataAccessRoot root,
                                                                        Int64 ID )
        {
            // Returns a sequence, because one submission set can own several attribute rows.
            return root.SubmissionSetXAttributeDataAccess.FromID( ID );
        }
    }
}
