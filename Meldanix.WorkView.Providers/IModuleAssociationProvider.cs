/*
 * Declares module association lookups by ID or by name, each through an ISession or a data source
 * name. It also declares filtered lists in three scopes.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IModuleAssociationProvider
    {
        IModuleAssociation FromID(ISession session, long applicationId);
        IModuleAssociation FromID(string dataSourceName, long ID);
        IModuleAssociation FromName(ISession session, string name);
        IModuleAssociation FromName(string dataSourceName, string name);
        /// <summary>
        /// On all three list overloads, moduleType defaults to ModuleType.Unknown and objectType to
        /// ObjectType.AllObjects, so callers may omit both.
        /// </summary>
        ICoreObjectList<IModuleAssociation> GetModuleAssociations(ISession session, ModuleType moduleType = ModuleType.Unknown, ObjectType objectType = ObjectType.AllObjects);
        /// <summary>
        /// Scopes the list by data source name with an explicit IUser instead of a session.
        /// </summary>
        ICoreObjectList<IModuleAssociation> GetModuleAssociations(string dataSourceName, IUser user, ModuleType moduleType = ModuleType.Unknown, ObjectType objectType = ObjectType.AllObjects);
        ICoreObjectList<IModuleAssociation> GetModuleAssociations(string dataSourceName, ModuleType moduleType = ModuleType.Unknown, ObjectType objectType = ObjectType.AllObjects);
    }
}
