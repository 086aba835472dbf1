/*
 * Reads every row of the wfwebserviceinfo table from a named data source and wraps each row in a
 * WebServiceInfo tied to that data source name. The rows come back sorted by web service number.
 * Apart from the shared static query, the class keeps no state, so one singleton instance can
 * serve every data source. Unlike the user form loader, it passes no services into the objects it
 * builds.
 */
using Meldanix.Common.Core;
using Meldanix.Data.StaticQuery;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using System.Linq;
using static Meldanix.Data.StaticQuery.Select;
using Schema = FenteLor;

namespace Meldanix.Workflow.Core.Data;

[ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")]
[DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IWebServiceInfoDataAccess))]
internal class WebServiceInfoDataAccess : DataAccessBase, IWebServiceInfoDataAccess
{
    /// <summary>
    /// Ascending sort on WEBSERVICENUM; rows are added to the list one by one in this order, so the
    /// returned list keeps it.
    /// </summary>
    static private readonly IQuery _getAllWFWebSvcInfoQuery = From<Schema.wfwebserviceinfo>().OrderAscendingBy.Column(Schema.wfwebserviceinfo.Columns.WEBSERVICENUM).EndQuery;

    //-------------------------------------------------------------------
    //  Constructor
    //-------------------------------------------------------------------
    public WebServiceInfoDataAccess()
    {
    }

    //-------------------------------------------------------------------
    //  Public interface
    //-------------------------------------------------------------------

    public ICoreObjectList<IWebServiceInfo> GetAllWebServiceInfos(string dataSourceName)
    {
        // Blank or whitespace names fail here, before any context is requested from the base
        // class.
        Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

        var coreObjectList = new CoreObjectList<IWebServiceInfo>();

        var database = this.NewDatabaseContext(dataSourceName);

        // Each result row is turned into its typed wfwebserviceinfo object before being wrapped in
        // the loop below.
        var results = database.Execute(_getAllWFWebSvcInfoQuery)
                              .Select(o => o.GetDataObject<Schema.wfwebserviceinfo>());

        foreach (var result in results)
        {
            coreObjectList.Add(new WebServiceInfo(dataSourceName, result));
        }

        return coreObjectList;
    }
}
