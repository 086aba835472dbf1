using System;

namespace Meldanix.Common.Core.Data
{
    /// <summary>
    /// The stored values of a document that the core and the disconnected client share.
    /// </summary>
    public interface IDocumentDataObject
    {
        long DocumentID { get; set; }
        long DocumentTypeID { get; set; }
        string DocumentName { get; set; }
        DateTime DocumentDate { get; set; }
    }
}
