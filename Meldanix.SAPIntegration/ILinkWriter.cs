/*
 * Declares a disposable contract for linking an archived document to a business object.
 */
using System;

namespace Meldanix.SAPIntegration
{
    public interface ILinkWriter : IDisposable
    {
        /// <summary>
        /// Its only output is the out string named Exception, since the method returns void.
        /// </summary>
        void CreateLink(
            string archive_date,
            string sapDocumentType,
            string archiv_GUID,
            string repositoryName,
            string businessObjectID,
            string businessObjectType,
            out string Exception,
            string descr = "");
    }
}
