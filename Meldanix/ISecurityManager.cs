/*
 * Returns the security keyword types for a given SecurityKeywordType kind.
 */
using Meldanix.Keywords;

namespace Meldanix
{
    public interface ISecurityManager
    {
        ICoreObjectList<IKeywordType> GetSecurityKeywordTypes(SecurityKeywordType type);
    }
}
