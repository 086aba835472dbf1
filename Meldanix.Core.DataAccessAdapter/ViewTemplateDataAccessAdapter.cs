/*
 * Loads all view templates from a context and converts them to a ViewTemplateList for the data
 * source given at construction.
 */
using Meldanix.Core.DICOM;
using Meldanix.Core.DICOM.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
  internal class ViewTemplateDataAccessAdapter : IViewTemplateDataAccess
  {
    private string _dataSourceName;
    private IViewTemplateContext _context;

    internal ViewTemplateDataAccessAdapter(string dataSource, IViewTemplateContext context)
    {
      _dataSourceName = dataSource;
      _context = context;
    }

    public ViewTemplateList GetViewTemplates()
    {
      return _context.GetViewTemplates().ConvertTo<viewtemplate, ViewTemplateList>(_dataSourceName);
    }
  }
}
