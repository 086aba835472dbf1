using System;
using Meldanix.Common.Core;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// The answer to a scanned document stored as a revision or rendition: the date and document
    /// type of the document that was saved.
    /// </summary>
    public class RevisionResponseModel : ModelBase
    {
        public DateTime DocumentDate
        {
            get { return GetValue<DateTime>("DocumentDate"); }
            set { SetValue("DocumentDate", value); }
        }

        public long DocumentTypeID
        {
            get { return GetValue<long>("DocumentTypeID"); }
            set { SetValue("DocumentTypeID", value); }
        }
    }
}
