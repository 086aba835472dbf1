using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.TaskDialog;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Models.FilterModels;
using Meldanix.Configuration.Repository.Items.WorkView;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.ServerMethods
{
    /// <summary>
    /// Server calls for WorkView: data sources, templates, filters, validation, purging,
    /// aggregates, import/export and locking.
    /// </summary>
    public interface IWorkViewServerMethods
    {
        /// <summary>
        /// Lists the data source names available on the server.
        /// </summary>
        IEnumerable<string> GetDSNs();

        /// <summary>
        /// Writes the text of a WorkView message template file on the server.
        /// </summary>
        void SetWorkViewMessageTemplateContents(string fileName, string templateContents);

        /// <summary>
        /// Lists the WorkView message template file names on the server.
        /// </summary>
        IEnumerable<string> GetWorkViewMessageTemplateFileNames();

        /// <summary>
        /// Reports whether template syncing is stored in the file database.
        /// </summary>
        bool CheckIfTemplateSyncInFileDB();

        /// <summary>
        /// Loads and returns a list of linked servers on the server that WorkView Studio is
        /// connected to.
        /// </summary>
        IEnumerable<string> GetWorkViewLinkedServers();

        /// <summary>
        /// Indicates if the list of classes passed in exist on the server.
        /// </summary>
        /// <param name="classIds">The list of class Ids to check.</param>
        /// <returns>0 = They exist. Otherwise, the class Id that does not.</returns>
        long IsClassObjectsExist(IEnumerable<long> classIds);

        /// <summary>
        /// Runs filter data objects as a preview; results are capped at maxResults, and
        /// getOnlyDeletedResults limits them to deleted objects.
        /// </summary>
        CompressedFilterModel GetFilterPreviewResults(IEnumerable<DataObject> filterDataObjects, bool getOnlyDeletedResults, long maxResults);

        /// <summary>
        /// Tests access to a table column on a local or linked server; the returned strings are the
        /// test messages.
        /// </summary>
        IEnumerable<string> TestConnection_LocalOrLinkedServer(string serverName, string database, string tableName, string columnName, long? flags);

        /// <summary>
        /// Tests an ODBC connection using a plain text password given by the caller.
        /// </summary>
        IEnumerable<string> TestConnection_ODBCConnection(string dataSource, string userName, string tableName, string columnName, string plainTextPassword, long? flags);

        /// <summary>
        /// Like the ODBC test, but uses the password stored with the given data set instead of one
        /// passed in.
        /// </summary>
        IEnumerable<string> TestConnection_ODBCConnection_StoredPassword(string dataSource, string userName, string tableName, string columnName, long dataSetID, long? flags);

        /// <summary>
        /// Returns the text of a message template file.
        /// </summary>
        string GetTemplateContents(string fileName);

        /// <summary>
        /// True when the named message template file exists.
        /// </summary>
        bool CheckIfWorkViewMessageTemplateFileExists(string fileName);

        /// <summary>
        /// Clears the Filter Friendly View for a given WorkView Filter.
        /// </summary>
        /// <param name="viewName">The name of the filter's view.</param>
        long ClearFilterFriendlyView(string viewName);

        /// <summary>
        /// Creates the Filter Friendly View.
        /// </summary>
        /// <param name="viewName">The filter's view.</param>
        /// <param name="filterId">The WorkView Filter Id selected on the client side</param>
        long CreateFilterFriendlyView(string viewName, long filterId);

        /// <summary>
        /// Asynchronously validates the WorkView application.
        /// </summary>
        /// <param name="appID">The application ID.</param>
        /// <returns>
        /// A tuple containing the WorkView document ID for a dependency validation document type and a
        /// boolean indicating whether the validation encountered errors or warnings.
        /// If the document ID is 0, the validation passed without errors.
        /// </returns>
        Task<Tuple<long, bool>> ValidateApplicationAsync(long appID, CancellationToken cancellation);

        /// <summary>
        /// Asynchronously fix the WorkView application's database issues
        /// </summary>
        /// <param name="appID">The application ID.</param>
        /// <returns>
        /// A tuple containing the WorkView document ID for a fixed application dependency validation document type and a
        /// boolean indicating whether the fix encountered errors or warnings.
        /// If the document ID is 0, the fix passed without errors.
        /// </returns>
        Task<Tuple<long, bool>> FixApplicationIssuesAsync(long appID, CancellationToken cancellation);

        /// <summary>
        /// Asynchronously gets a WorkView application validation report.
        /// </summary>
        /// <param name="reportDocumentID">The report document ID.</param>
        Task<string> GetWVAppValidationReportAsync(long reportDocumentID);
        /// <summary>
        /// Blocking form of GetWVAppValidationReportAsync.
        /// </summary>
        string GetWVAppValidationReport(long reportDocumentID);

        /// <summary>
        /// Clears each item in the WorkView catalog for the specified class
        /// </summary>
        /// <param name="catalogID">ID of the catalog that holds the classes</param>
        /// <param name="classID">ID of the class that is being cleared</param>
        /// <returns>A boolean indicates whether the clear operation completed successfully.</returns>
        Task<bool> ClearWVCatalogClassDataAsync(long catalogID, long classID, CancellationToken cancellation);

        /// <summary>
        /// Purges class history older than purgeDate. The dictionary holds server results keyed by
        /// name.
        /// </summary>
        Task<Dictionary<string, string>> PurgeWVClassHistoryAsync(long applicationID, long classID,
            DateTime purgeDate, CancellationToken cancellation, ProgressDialogProgressInfo progress);

        /// <summary>
        /// Deletes every object of a class and reports progress; the dictionary holds server
        /// results.
        /// </summary>
        Task<Dictionary<string, string>> DeleteClassObjectsAsync(long classID, CancellationToken cancellation, ProgressDialogProgressInfo progress);

        /// <summary>
        /// Purges inactive and/or deleted objects older than purgeDate, as chosen by the two flags.
        /// </summary>
        Task<Dictionary<string, string>> PurgeWVInactiveOrDeletedObjectsAsync(bool includeInactiveObjects,
            bool includeDeletedObjects, DateTime purgeDate, CancellationToken cancellation, ProgressDialogProgressInfo progress);

        /// <summary>
        /// Tries to create the WorkView index path. On failure, errorMessage explains why.
        /// </summary>
        bool TryCreateWVIndexPath(string path, out string errorMessage);

        /// <summary>
        /// Asynchronously queues sites for full text indexing.
        /// </summary>
        /// <param name="catalogID">The catalog ID containing the class.</param>
        /// <param name="classID">The class to index.</param>
        /// <param name="cancellation">A cancellation token that can be used to cancel the operation.</param>
        Task<Tuple<long, string, long>> FullTextIndexWVClassAsync(long catalogID, long classID, CancellationToken cancellation);

        /// <summary>
        /// Returns the longest stored value of an attribute across a class; use it before shrinking
        /// the attribute length.
        /// </summary>
        long GetMaxAttributeValueLengthByClassID(long classID, long attributeID);

        /// <summary>
        /// Returns the maximum allowed alphanumeric attribute length with a flag from the server.
        /// </summary>
        Tuple<long, bool> GetMaxAllowedAlphanumericTypeAttributeLength();

        /// <summary>
        /// Checks whether an attribute's data type can be changed given its existing data.
        /// </summary>
        bool ChangeAttributeDataTypeValidation(long attributeId, long classId);

        /// <summary>
        /// Checks whether existing values fit the new decimal precision.
        /// </summary>
        bool ChangeDecimalPrecisionValidation(long attributeId, long classId, long newPrecision);

        /// <summary>
        /// True if the class has composite keys defined.
        /// </summary>
        bool CompositeKeysExist(long classId);

        /// <summary>
        /// Restores deleted objects of a class; the returned string is the server's result text.
        /// </summary>
        Task<string> UndeleteObjectsAsync(List<long> objectIds, long classId, CancellationToken cancellation);

        /// <summary>
        /// Permanently removes the given objects and reports progress.
        /// </summary>
        Task<Dictionary<string, string>> PurgeObjectsAsync(List<long> objectIds, CancellationToken cancellation, ProgressDialogProgressInfo progress);

        /// <summary>
        /// Rebuilds object names for a class and returns the server's count value.
        /// </summary>
        Task<long> UpdateObjectNamesAsync(long classid, CancellationToken cancellation);

        /// <summary>
        /// Checks calculation equation syntax; the returned string is the server's message.
        /// </summary>
        Task<string> ValidateCalculationSyntaxAsync(string equation, CancellationToken cancellation);

        /// <summary>
        /// Runs all aggregates of a class; the result reports success.
        /// </summary>
        Task<bool> ExecuteClassAggregatesAsync(long classID, CancellationToken cancellation, IProgress<AggregateExecuteProgressInfo> progress);

        /// <summary>
        /// Runs a single aggregate of a class.
        /// </summary>
        Task<bool> ExecuteSingleAggregateAsync(long classID, long aggregateID, CancellationToken cancellation, IProgress<AggregateExecuteProgressInfo> progress);

        /// <summary>
        /// Checks to see if the class is used as the target class in a user defined filter.
        /// </summary>
        /// <param name="classId">The class Id to check.</param>
        /// <returns>True if found.</returns>
        bool IsClassUsedInUserDefinedFilter(long classId);

        /// <summary>
        /// Checks to see if the attribute used in a user defined filter.
        /// </summary>
        /// <param name="classId">The class Id to check.</param>
        /// <param name="attributeId">The attribute Id to check.</param>
        /// <returns>True if found.</returns>
        bool IsAttributeUsedInUserDefinedFilter(long classId, long attributeId);

        /// <summary>
        /// Checks to see if the attribute used in Outlook integration
        /// </summary>
        /// <param name="classId">The class Id to check.</param>
        /// <param name="attributeId">The attribute Id to check.</param>
        /// <returns>True if found.</returns>
        bool IsAttributeUsedInOutlookIntegration(long classId, long attributeId);

        /// <summary>
        /// Checks to see if the filter is used in Outlook integration
        /// </summary>
        /// <param name="filterId">The filter Id to check.</param>
        /// <returns>True if found.</returns>
        bool IsFilterUsedInOutlookIntegration(long filterId);

        /// <summary>
        /// Checks to see if the document folder is used in Outlook integration
        /// </summary>
        /// <param name="folderId">The folder Id to check.</param>
        /// <returns>True if found.</returns>
        bool IsClassDocFolderUsedInOutlookIntegration(long folderId);

        /// <summary>
        /// Exports data for the selected classes / filter using the selected template.
        /// </summary>
        /// <param name="classId">The list of classes to export</param>
        /// <param name="filterId">An optional filter to use for the export (optional)</param>
        /// <param name="template">The export template to use</param>
        /// <param name="cancellation">A cancellation token that can be used to cancel the operation.</param>
        /// <returns>Returns a boolean value that indicates whether the export ran successfully or not and a stream which can be an empty XML if something went wrong.</returns>
        Task<Tuple<bool, Stream>> ExportDataAsync(IEnumerable<long> classId, IEnumerable<long> filterId, string template, CancellationToken cancellation);

        /// <summary>
        /// Imports data from an import template and data
        /// </summary>
        /// <param name="datasourceName">The target datasource</param>
        /// <param name="applicationID">The target application ID</param>
        /// <param name="template">The XML template for the import</param>
        /// <param name="data">The actual data to import</param>
        /// <param name="specificLifecycles">The specific lifecycles to import</param>
        /// <param name="isTest">Indicates if you are testing this import or running it for real</param>
        /// <param name="cancellation">A cancellation token that can be used to cancel the operation.</param>
        /// <returns>A results log in Xml Format</returns>
        Task<string> ImportDataAsync(string datasourceName, long applicationID, string template, string data, Dictionary<long, IEnumerable<long>> specificLifecycles, bool isTest, CancellationToken cancellation);

        /// <summary>
        /// Runs the WorkView Doctor tests chosen by testFlags in the given mode and returns a
        /// results log.
        /// </summary>
        Task<WVResultsLog> WorkViewDoctorPerformAnalysis(
            IProgress<WVDoctorProgressInfo> progress,
            WorkViewDoctorTests testFlags,
            WorkViewDoctorMode mode,
            CancellationToken cancellation);

        /// <summary>
        /// Checks whether database views need updates without changing them.
        /// </summary>
        Task<WVResultsLog> CheckForViewUpdatesAsync(IProgress<WVDoctorProgressInfo> progress, CancellationToken cancellation);

        /// <summary>
        /// Applies the view updates that CheckForViewUpdatesAsync reports.
        /// </summary>
        Task<WVResultsLog> UpdateViewsAsync(IProgress<WVDoctorProgressInfo> progress, CancellationToken cancellation);
        /// <summary>
        /// Returns the data of a stored resource.
        /// </summary>
        Task<string> GetResourceDataAsync(long resourceid, CancellationToken cancellation);
        
        /// <summary>
        /// Sends a raw service request and returns the raw response.
        /// </summary>
        Response ExecuteServiceRequest(Request request);

        /// <summary>
        /// Password-locks an application's configuration.
        /// </summary>
        void SetApplicationConfigurationLockingPassword(long applicationID, string password);
        /// <summary>
        /// Unlocking needs the password unless the WithoutPassword form is used.
        /// </summary>
        void RemoveApplicationConfigurationLockingPassword(long applicationID, string password);
        void RemoveApplicationConfigurationLockingPasswordWithoutPassword(long applicationID);
        /// <summary>
        /// True when the application's configuration is password locked.
        /// </summary>
        bool IsApplicationConfigurationLocked(long applicationID);
        /// <summary>
        /// Returns the application's raw flag value.
        /// </summary>
        long GetApplicationFlags(long applicationID);

        /// <summary>
        /// Returns the configuration of the responsive apps.
        /// </summary>
        string GetResponsiveAppsConfiguration();

        /// <summary>
        /// Locks the responsive app with the specified ID.
        /// </summary>
        /// <param name="mobileAppID">The mobile application ID.</param>
        /// <param name="lockedByUser">Receives the user who currently has the object locked.</param>
        /// <param name="lockedTime">Receives the time when the object was locked.</param>
        /// <returns><c>true</c> if the object was locked, otherwise <c>false</c>.</returns>
        bool TryLockMobileApp(long mobileAppID, out string lockedByUser, out DateTime lockedTime);

        /// <summary>
        /// Releases the responsive app lock.
        /// </summary>
        /// <param name="mobileAppID">The mobile application ID.</param>
        void ReleaseMobileAppLock(long mobileAppID);

        /// <summary>
        /// Runs the given notifications for a timer.
        /// </summary>
        void ExecuteNotificationsForTimer(long timerID, List<long> notificationIDs);
    }
}
