/*
 * Declares data-source-scoped reads of class document types: by ID, all of them, or per class ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IClassDocTypeProvider : IProviderBase
    {
        IClassDocType FromID(string dataSourceName, long id);
        ICoreObjectList<IClassDocType> GetClassDocTypes(string dataSourceName);
        ICoreObjectList<IClassDocType> GetClassDocTypesForClass(string dataSourceName, long classId);
        /// <summary>
        /// Unlike the other members, this one needs both an ISession and a data source name.
        /// </summary>
        ICoreObjectList<IClassDocType> GetUploadDocumentTypesForUser(ISession session, string dataSourceName, long classId);
    }
}
