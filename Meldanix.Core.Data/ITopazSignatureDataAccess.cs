/*
 * Declares lookups of signature definitions by document type and revision, and of signature
 * locations by location number. The factory takes a session or a data source name.
 */
namespace Meldanix.Core.Data
{
    public interface ITopazSignatureDataAccess
    {
        Meldanix.Core.Topaz.SignatureDefinitionList GetSignatureDefinitionByDocTypeAndDTRevision(long docTypeID, long docTypeRevisionID);
        Meldanix.Core.Topaz.SignatureLocationList GetSignatureLocationsBySigLocationNum(long sigLocationNum);
    }

    public interface ITopazSignatureDataAccessFactory
    {
        ITopazSignatureDataAccess Create(Session session);
        ITopazSignatureDataAccess Create(string dataSourceName);
    }
}
