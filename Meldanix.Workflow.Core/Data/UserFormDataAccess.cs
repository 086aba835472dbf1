/*
 * Loads every row of the wfform table from a named data source and wraps each row in a UserForm,
 * returned together in a CoreObjectList. The class is registered as a singleton and holds only the
 * file and culture services given to its constructor. It passes those same service instances, plus
 * the data source name, into every UserForm it builds.
 */
using Meldanix.Common.Core;
using Meldanix.Data.StaticQuery;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using static Meldanix.Data.StaticQuery.Select;
using Schema = FenteLor;

namespace Meldanix.Workflow.Core.Data;

[ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")]
[DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IUserFormDataAccess))]
internal class UserFormDataAccess : DataAccessBase, IUserFormDataAccess
{

    /// <summary>
    /// Built once and shared by all calls; it has no filter or ordering, so the list follows
    /// whatever row order the database returns.
    /// </summary>
    private static readonly IQuery _getAllUserFormsQuery = From<Schema.wfform>().EndQuery;

    private readonly IFileService _fileService = null;
    private readonly ICultureInfoService _cultureInfoService = null;

    public UserFormDataAccess(IFileService fileService, ICultureInfoService cultureInfoService)
    {
        Guard.VerifyArgumentNotNull(fileService, nameof(fileService));
        Guard.VerifyArgumentNotNull(cultureInfoService, nameof(cultureInfoService));

        _fileService = fileService;
        _cultureInfoService = cultureInfoService;
    }

    public ICoreObjectList<IUserForm> GetUserForms(string dataSourceName)
    {
        // A null, empty or whitespace name is rejected before any database context is created.
        Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

        var returnList = new CoreObjectList<IUserForm>();
        // A fresh context is opened for each call, so one instance can serve any number of data
        // sources.
        var results = new Meldanix.Data.DatabaseContext(dataSourceName)
            .Execute(_getAllUserFormsQuery);
        foreach (var result in results)
        {
            var dataObject = result.GetDataObject<Schema.wfform>();
            returnList.Add(new UserForm(dataSourceName, dataObject, _fileService, _cultureInfoService));
        }

        return returnList;
    }
}
