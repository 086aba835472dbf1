/*
 * Creation inputs that add a sub-filter to those of a filter query.
 */
namespace Meldanix.WorkView.FilterQuery
{
  public interface ICreateSubFilterQueryProps: ICreateFilterQueryProps
  {
    ISubFilter SubFilter { get; }
  }
}
