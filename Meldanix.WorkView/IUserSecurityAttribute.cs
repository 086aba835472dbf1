/*
 * Read-only security rule for a user group: a token compared by an operator with a data value,
 * with rights, flags and a sequence ID.
 */
namespace Meldanix.WorkView
{
    public interface IUserSecurityAttribute : ICoreObjectIndexedById
    {
        string DataValue { get; }                                          
        long Flags { get; }                 
        bool IsExclusion { get; }                          
        long Op { get; }                              
        AccessRight Rights { get; }                         
        long SequenceID { get; }                                  
        string TokenName { get; }                             
        long UserGroupNum { get; }        
    }
}
