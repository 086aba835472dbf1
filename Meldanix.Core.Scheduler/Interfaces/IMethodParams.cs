/*
 * Exposes a string-keyed dictionary of parameter values typed as object.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Scheduler.Interfaces;

public interface IMethodParams
{
  IDictionary<string, object> Params { get; }
}
