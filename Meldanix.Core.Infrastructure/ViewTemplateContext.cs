using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
  /// <summary>
  /// Context for ViewTemplate database interaction.
  /// </summary>  
  public class ViewTemplateContext : IViewTemplateContext
  {
    static IQuery _getViewTemplates = Select.From<viewtemplate>().EndQuery;
    private DatabaseContext _context;

    internal ViewTemplateContext(DatabaseContext context)
    {
      _context = context;
    }

    /// <summary>
    /// Create a ViewTemplateContext 
    /// </summary>
    /// <param name="dataSourceName">The DataSourceName used to connect to the database.</param>
    /// <returns>The ViewTemplateContext.</returns>
    public static IViewTemplateContext Create(string dataSourceName)
    {
      // Opens a separate DatabaseContext for the named data source.
      return Create(new DatabaseContext(dataSourceName));
    }

    /// <summary>
    /// Create a ViewTemplateContext 
    /// </summary>
    /// <param name="context">The Database context to use to connect to the database</param>
    /// <returns>The ViewTemplateContext.</returns>
    public static IViewTemplateContext Create(DatabaseContext context)
    {
      return new ViewTemplateContext(context);
    }

    /// <summary>
    /// Retrieve the ViewTemplates information from the database.
    /// </summary>
    /// <returns>The ViewTemplates.</returns>
    public IEnumerable<viewtemplate> GetViewTemplates()
    {
      // Reads every view template unfiltered; mapping is deferred until enumeration.
      return _context.Execute(_getViewTemplates).Select((x) => x.GetDataObject<viewtemplate>());
    }
  }
}
