/*
 * Adds a class, data addresses and a default-view-attribute switch to the base filter-query
 * creation inputs.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.FilterQuery
{
  public interface ICreateClassFilterQueryProps : ICreateFilterQueryPropsBase
  {
    ISession Session { get; }
    IClass Class { get; }
    bool SuppressDefaultViewAttributes { get; set; }
    IEnumerable<string> DataAddresses { get; set; }
  }
}
