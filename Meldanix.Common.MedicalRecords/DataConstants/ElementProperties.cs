/*
 * Groups property names of release-of-information elements by element. Request is the only nested
 * group, and each of its twelve constants equals its own name.
 */
namespace Meldanix.Common.MedicalRecords.DataConstants
{
    /// <summary>Names of the properties of the release of information elements.</summary>
    public static class ElementProperties
    {
        /// <summary>Names of the request element's properties.</summary>
        public static class Request
        {
            /// <summary>
            /// The names are in ordinal order, as in the Chart constants. Because the values are
            /// const, renaming one requires rebuilding every caller that uses it.
            /// </summary>
            public const string AdditionalInfo = "AdditionalInfo";
            public const string Comments = "Comments";
            public const string CurrentInvoiceDate = "CurrentInvoiceDate";
            public const string DueDate = "DueDate";
            public const string ID = "ID";
            public const string OriginalInvoiceDate = "OriginalInvoiceDate";
            public const string PatientDOB = "PatientDOB";
            public const string PatientName = "PatientName";
            public const string PatientNumber = "PatientNumber";
            public const string Priority = "Priority";
            public const string ReferenceNumber = "ReferenceNumber";
            public const string RequesterName = "RequesterName";
        }
    }
}
