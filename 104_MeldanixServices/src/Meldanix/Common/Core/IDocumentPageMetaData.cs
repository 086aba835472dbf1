namespace Meldanix.Common.Core
{
    public interface IDocumentPageMetaData
    {
        void Delete(Meldanix.Core.Rendition rendition);
        long Page { get; set; }
        void Save(Meldanix.Core.Rendition retVal);
    }
}
