/*
 * Mutable link from an object ID to a document over rmobjectdocuments, with item number, name,
 * date, universal ID and source type. Initialize takes a data source name, GetDocument needs a
 * session, and SetDocument takes an IDocument.
 */
namespace Meldanix.WorkView
{
    public interface IObjectDocument : ICoreObjectIndexedById, IDataObjectContainer<FenteLor.rmobjectdocuments>
    {
        long ID { get; set; }
        System.DateTime ItemDate { get; set; }
        string ItemName { get; set; }
        long ItemNum { get; set; }
        long ObjectID { get; set; }
        string UniversalDocumentID { get; set; }
        Meldanix.WorkView.DocumentSourceType DocumentSource { get; set; }

        IDocument GetDocument(ISession session);
        void Initialize(string dataSourceName);
        void SetDocument(IDocument document);
    }
}
