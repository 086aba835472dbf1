/*
 * Links a class to a document type, given both by id and as an object, with a sequence.
 */
namespace Meldanix.WorkView
{
  public interface IClassDocType : ICoreObjectIndexedById
  {
    long ClassID { get; }

    long DocTypeID { get; }

    IDocumentType DocumentType { get; }

    string Name { get; }

    long SequenceID { get; }
  }
}
