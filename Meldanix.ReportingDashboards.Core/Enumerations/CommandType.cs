/*
 * Names the commands a handler can be bound to through ICommandHandler.CommandType. No member has
 * an explicit value, so each takes its zero-based position in declaration order. Inserting,
 * removing or reordering a member therefore changes the number of every member after it.
 */
namespace Meldanix.ReportingDashboards.Core.Enumerations
{
    /// <summary>
    /// Specifies a command.
    /// </summary>
    public enum CommandType
    {
        /// <summary>
        /// Value 0. The next member is 1, and each later member counts up by one.
        /// </summary>
        AddDashboardToCategoryCommand,
        AddDashboardToDataProviderCommand,
        AddUserToCategoryCommand,
        AddUserToDashboardCommand,
        AddUserToDataProviderCommand,
        CreateCategoryCommand,
        CreateDashboardCommand,
        CreateDataProviderCommand,
        DeleteCategoryCommand,
        DeleteDashboardCommand,
        DeleteDataProviderCommand,
        PurgeDashboardHistoryCommand,
        PurgeDataProviderHistoryCommand,
        RemoveDashboardFromCategoryCommand,
        RemoveDashboardFromDataProviderCommand,
        RemoveUserFromCategoryCommand,
        RemoveUserFromDashboardCommand,
        RemoveUserFromDataProviderCommand,
        SaveDashboardXMLCommand,
        UpdateDashboardCommand,
        UpdateDataProviderCommand,
        UpdateCategoryCommand,
        UpdateUserForCategoryCommand,
        UpdateUserForDashboardCommand,
        UpdateUserForDataProviderCommand,
        /// <summary>
        /// QueryEngineGetConfigurationCommand is the 26th member, so its value is 25.
        /// </summary>
        QueryEngineGetConfigurationCommand,
        QueryEngineHandleConfigurationCommand,
        QueryEngineGetPreviewDataCommand,
        QueryEngineGetInputParametersDefinitionCommand,
        QueryEngineSaveConfigurationCommand,
        QueryEngineResolveValuesDomainCommand,
        AddDisplayActionCommand,
        RemoveDisplayActionCommand,
        UpdateDisplayActionCommand,
        PurgeExecutionHistoryCommand,
        CreateExternalDatabaseCommand,
        DeleteExternalDatabaseCommand,
        UpdateExternalDatabaseCommand,
        CopyDataProviderCommand,
        /// <summary>
        /// CreateReportCommand has value 39. The report commands from here on follow the query
        /// engine, display action, external database and copy commands.
        /// </summary>
        CreateReportCommand,
        AddReportToCategoryCommand,
        AddUserToReportCommand,
        RemoveReportFromCategoryCommand,
        RemoveUserFromReportCommand,
        SetDataProviderForReportCommand,
        UpdateReportCommand,
        UpdateUserForReportCommand,
        AddReportDisplayActionCommand,
        RemoveReportDisplayActionCommand,
        UpdateReportDisplayActionCommand,
        PurgeReportHistoryCommand,
        /// <summary>
        /// Last member, with value 51, since 52 members are declared.
        /// </summary>
        DeleteReportCommand
    }
}
