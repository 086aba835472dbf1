/*
 * A class filter query that also yields Unity script results as name-to-value dictionaries.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.FilterQuery
{
  public interface IUnityScriptFilterQuery : IClassFilterQuery, IFilterQuery
  {
    IList<Dictionary<string, object>> GetResultsFromUnityScript(IFilterQuery filterQuery);
  }
}
