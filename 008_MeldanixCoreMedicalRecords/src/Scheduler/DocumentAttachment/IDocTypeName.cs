using System;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    ///     An interface which provides the name of a document type
    /// </summary>
    internal interface IDocTypeName
    {
        /// <summary>
        ///     Gets the name for the Document Type given the object.
        /// </summary>
        /// <param name="docTypeID"></param>
        /// <returns></returns>
        String GetDocumentTypeName(long docTypeID);
    }
}
