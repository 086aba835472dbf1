/*
 * Four revision kinds, declared in order from Draft to Maximum.
 */
namespace Meldanix.Common.Forms
{
    public enum TemplateRevisionType
    {
        Draft,
        Publish,
        DraftVersion,
        Maximum
    }
}
