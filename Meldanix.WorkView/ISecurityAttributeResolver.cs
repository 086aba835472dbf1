using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView
{
    /// <summary>This interface represents an object that can be plugged into the WorkView framework to handle resolving sub groups, rights functions, and attribute rights functions in user group custom really rights. Since user group full really rights are per dottedaddress, and this attribute rights are implemented per class, this inteface solves this problem by hooking this object up per datasourceName.</summary>
    public interface ISecurityAttributeResolver
    {
        /*
         * ApplyRights takes the source (custom really rights for the user group) and the current really rights of the 
         * user group and returns the actual rights.  If this method believes that no security checks are necessary by it, 
         * it should just return the currentRights.
         */
        AccessRight ApplyRights(IObject wvObject, AccessRight currentRights);
    }
}
