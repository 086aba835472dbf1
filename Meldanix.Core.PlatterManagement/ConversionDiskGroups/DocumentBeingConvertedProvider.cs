/*
 * Binds one Session so that callers can load a DocumentBeingConverted by ID without passing the
 * session each time.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class DocumentBeingConvertedProvider
    {
        private readonly Session _session;

        public DocumentBeingConvertedProvider(Session session)
        {
            _session = session;
        }

        public DocumentBeingConverted FromId(long id)
        {
            return DocumentBeingConverted.FromID(_session, id);
        }
    }
}
