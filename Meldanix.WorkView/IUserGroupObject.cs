/*
 * Grants a user group access rights on one object, named by object type and key; the group number
 * and rights are read-only here.
 */
namespace Meldanix.WorkView
{
    using FenteLor;

    public interface IUserGroupObject : ICoreObjectIndexedById, IDataObjectContainer<rmusergobject>
    {
        ObjectType ObjectType { get; set; }
        long UserGroupNum { get; }                                                              
        AccessRight Rights { get; }                          
        long ObjectKey { get; set; }
        void GenerateIdIfRequired();
    }
}
