/*
 * Exposes the session a filter-query validator works under.
 */
namespace Meldanix.WorkView.FilterQuery
{
  public interface IFilterQueryValidator
  {
    ISession Session { get; }
  }
}
