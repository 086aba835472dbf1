/*
 * Declares the settable usergroupnum and usergroupname of a user group row.
 */
namespace Meldanix.Common.Core.Data
{
    public interface IUserGroupDataObject
    {
        string usergroupname { get; set; }
        long usergroupnum { get; set; }
    }
}
