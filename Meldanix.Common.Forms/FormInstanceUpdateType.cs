/*
 * Kinds of form instance update, numbered from 0 in declaration order.
 */
namespace Meldanix.Common.Forms
{
    public enum FormInstanceUpdateType
    {
        Specific,
        Previous,
        Original,
        SelectedRevision,
        Unknown
    }
}
