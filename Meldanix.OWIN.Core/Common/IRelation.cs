namespace Meldanix.OWIN.Core.Common
{
    /// <summary>
    /// Anything that stands under a rel in a HAL document: a link, a representation or an embedded
    /// collection; the formatter groups them by rel.
    /// </summary>
    public interface IRelation
    {
        Rel Rel { get; }
    }
}
