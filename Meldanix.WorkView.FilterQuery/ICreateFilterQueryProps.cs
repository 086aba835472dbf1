/*
 * Creation inputs adding a filter and a full-text-search switch to the base.
 */
namespace Meldanix.WorkView.FilterQuery
{
  public interface ICreateFilterQueryProps : ICreateFilterQueryPropsBase
  {
    bool IsFullTextSearchEnabled { get; }

    IFilter Filter { get; }
  }
}
