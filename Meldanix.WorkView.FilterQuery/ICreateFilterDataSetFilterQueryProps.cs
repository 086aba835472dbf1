/*
 * Creation inputs naming a data set, a saved filter and a search term.
 */
namespace Meldanix.WorkView.FilterQuery
{
  public interface ICreateFilterDataSetFilterQueryProps : ICreateFilterQueryPropsBase
  {
    IDataSet DataSet { get; }
    IFilter SavedFilter { get; }
    string SearchTerm { get; }
  }
}
