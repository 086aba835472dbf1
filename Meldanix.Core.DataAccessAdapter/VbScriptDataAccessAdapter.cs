/*
 * Serves VBScript lists for a data source. GetMiroRio converts context rows directly. The per-user
 * list loads each script one by one through a VBScriptCache, whose virtual lookup here just calls
 * VBScript.FromID.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using FenteLor;
using System.Linq;

namespace Meldanix.Core.DataAccessAdapter
{
  public class VbScriptDataAccessAdapter : IVbScriptDataAccess
  {
    private string _dataSourceName;
    private IVbScriptContext _context;
    private VBScriptCache _vbScriptCache;

    public VbScriptDataAccessAdapter(string dataSourceName, IVbScriptContext context, VBScriptCache vbScriptCache)
    {
      _dataSourceName = dataSourceName;
      _context = context;
      _vbScriptCache = vbScriptCache;
    }

    public VBScriptList GetMiroRio()
    {
      return _context.GetMiroRio().ConvertTo<vbscripttable, VBScriptList>(_dataSourceName);
    }

    public VBScriptList GetAllVBScriptsForUser(long userID)
    {
      // Each row's vbscriptnum is resolved through the cache, null results are dropped, and the
      // rest are added in order to a fresh list. If there are no rows, the list is empty.
      return _context.GetAllVBScriptsForUser(userID)
        .Select(agg => _vbScriptCache.GetCachedVBScript(_dataSourceName, agg.GetDataObject<vbscripttable>().vbscriptnum))
        .Where(vbscripts => vbscripts != null)
        .Aggregate(new VBScriptList(), (list, script) => { list.Add(script); return list; });
    }
  }

  public class VBScriptCache
  {
    public virtual VBScript GetCachedVBScript(string dataSourceName, long id)
    {
      return VBScript.FromID(dataSourceName, id);
    }
  }
}
