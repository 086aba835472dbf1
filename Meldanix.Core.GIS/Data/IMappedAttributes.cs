
/*
 * Gives implementing types a GIS attribute mapping list that can be both read and replaced.
 */
namespace Meldanix.Core.GIS.Data
{
    internal interface IMappedAttributes
    {
        GisAttributeMappingList Attributes { get; set; }
    }
}
