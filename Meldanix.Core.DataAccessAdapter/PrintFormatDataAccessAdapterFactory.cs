/*
 * Reads print formats and the print formats each user may access. The factory builds a
 * PrintFormatContext for the data source unless one is passed in, and the adapter forwards both
 * reads to it.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
namespace Meldanix.Core.DataAccessAdapter
{
  public class PrintFormatDataAccessAdapterFactory : IPrintFormatDataAccessFactory
  {
    #region IPrintFormatDataAccessFactory Members

    public IPrintFormatDataAccess Create(string dataSourceName)
    {
      return Create(dataSourceName, PrintFormatContext.Create(dataSourceName));
    }

    public IPrintFormatDataAccess Create(string dataSourceName, IPrintFormatContext context)
    {
      return new PrintFormatDataAccessAdapter(dataSourceName, context);
    }

    #endregion
  }

  class PrintFormatDataAccessAdapter : IPrintFormatDataAccess
  {
    string _dataSourceName;
    IPrintFormatContext _context;

    internal PrintFormatDataAccessAdapter(string dataSourceName, IPrintFormatContext context)
    {
      _dataSourceName = dataSourceName;
      _context = context;
    }

    #region IPrintFormatDataAccess Members

    public PrintFormatList GetPrintFormats()
    {
      // The context returns printformat rows, which are converted into a PrintFormatList using the
      // data source name.
      return _context.GetPrintFormats().ConvertTo<printformat, PrintFormatList>(_dataSourceName);
    }

    public System.Collections.Generic.IEnumerable<AggregateDataObject> GetPrintFormatAccessForUser(long userID)
    {
      // Unlike GetPrintFormats, the aggregate rows are returned exactly as the context gives them,
      // without conversion.
      return _context.GetPrintFormatAccessForUser(userID);
    }

    #endregion
  }
}
