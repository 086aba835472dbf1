/*
 * Filter-query creation inputs naming a document-type association and a document ID.
 */
namespace Meldanix.WorkView.FilterQuery
{
  public interface ICreateDocTypeAssocFilterQueryProps : ICreateFilterQueryPropsBase
  {
    IDocTypeAssociation DocTypeAssociation { get; }
    long DocumentId { get; }
  }
}
