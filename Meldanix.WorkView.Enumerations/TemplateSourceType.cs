/*
 * Picks where a template comes from; None, which is 0, is the default.
 */
namespace Meldanix.WorkView.Enumerations
{
    public enum TemplateSourceType
    {
        None = 0,
        SpecificTemplate = 1,
        FromAttributeValue = 2,
        FromProperty = 3
    }
}
