namespace Meldanix.WorkView.FilterQuery
{
  /// <summary>
  /// Inputs for a filter query that is built from its settings alone, with no base class query.
  /// </summary>
  public interface ICreateSimpleFilterQueryProps : ICreateFilterQueryPropsBase
  {
  }
}
