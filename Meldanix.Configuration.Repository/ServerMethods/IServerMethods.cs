using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Notifications;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.TaskDialog;
using Meldanix.Common.Core.WorkView;
using Meldanix.Public;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.ServerMethods
{
    /// <summary>
    /// Root of the server calls for one connection, with sub-areas reached through the properties
    /// below.
    /// </summary>
    public interface IServerMethods
    {
        /// <summary>
        /// Session of the current connection; valid only after ConnectAsync succeeds.
        /// </summary>
        string SessionID { get; }
        /// <summary>
        /// Gets the application server URL.
        /// </summary>
        string AppServerURL { get; }
        /// <summary>
        /// Data source the connection is bound to.
        /// </summary>
        string DataSourceName { get; }

        /// <summary>
        /// Each property groups the server calls for one product area over the same connection.
        /// </summary>
        IWorkflowServerMethods Workflow { get; }
        IWorkflowTaskServerMethods WorkflowTask { get; }
        IWorkViewServerMethods WorkView { get; }
        IEISServerMethods EIS { get; }
        INotificationsServerMethods Notifications { get; }
        IScanProcessServerMethods ScanProcess { get; }

        /// <summary>
        /// Connects to the app server, gets preinitial data, initializes the connections services, then does
        /// initial logic (such as getting version info, etc.) 
        /// </summary>
        Task ConnectAsync(ConnectParameters connectParam, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress);

        /// <summary>
        /// Performs any necessary logic to close a connection to the app server.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Asynchronously gets pre-initial data from the app server.
        /// </summary>
        Task<PreInitialConnectData> OnPreInitialConnectAsync(Version clientVersion);

        /// <summary>
        /// Synchonously gets pre-initial data from teh app server.
        /// </summary>
        PreInitialConnectData OnPreInitialConnect(Version clientVersion);

        /// <summary>
        /// Does any logic necessary at initial connect to the app server (calls the
        /// Core.OnInitialConnect function).
        /// </summary>
        Task<OnInitialConnectResult> OnInitialConnectAsync(Version clientVersion);

        /// <summary>
        /// Synchonously does any logic necessary at initial connect to the app server (calls the
        /// Core.OnInitialConnect function).
        /// </summary>
        OnInitialConnectResult OnInitialConnect(Version clientVersion);

        /// <summary>
        /// Gets items from the repository.
        /// </summary>
        /// <param name="itemTypeList">The item types to load (for item types that aren't loaded, an empty collection will be returned).</param>
        /// <param name="cancellation">A cancellation token that can be used to cancel the operation.</param>
        /// <param name="progress">An object that will get progress updates.</param>
        Task<GetRepositoryContentsResults> GetRepositoryItemsAsync(HashSet<RepositoryItemType> itemTypeList, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress);

        /// <summary>
        /// Retrieves the list of items that are on-demand loaded that are related to passed in items.
        /// </summary>
        /// <param name="relatedToItemList">The items that the on-demand data should be related to.</param>
        /// <param name="cancellation">A cancellation token that can be used to cancel the operation.</param>
        /// <param name="progress">An object that will get progress updates.</param>
        Task<GetRelatedOnDemandItemsResults> GetRelatedOnDemandItemsAsync(IEnumerable<ItemID> relatedToItemList, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress);

        /// <summary>
        /// Pings the app server (if pingviaapp is set to true). This is really only useful for healthcheck.
        /// </summary>
        void PingAppServer();

        /// <summary>
        /// Assynchronously Archives a report to the app server.
        /// </summary>
        /// <param name="fileType">The type of file to archive.</param>
        /// <param name="fileExtension">The extension to use for the file.</param>
        /// <param name="contents">A stream containing the file contents.</param>
        /// <param name="description">A description to use for the file.</param>
        Task ArchiveConfigurationReportAsync(FileTypes fileType, string fileExtension, Stream contents, string description);

        /// <summary>
        /// Archives a report to the app server.
        /// </summary>
        /// <param name="fileType">The type of file to archive.</param>
        /// <param name="fileExtension">The extension to use for the file.</param>
        /// <param name="contents">A stream containing the file contents.</param>
        /// <param name="description">A description to use for the file.</param>
        void ArchiveConfigurationReport(FileTypes fileType, string fileExtension, Stream contents, string description);

        /// <summary>
        /// Clears the app server's cache so it reloads repository data.
        /// </summary>
        Task ResetAppServerCacheAsync();

        /// <summary>
        /// Blocking form of ResetAppServerCacheAsync.
        /// </summary>
        void ResetAppServerCache();

        /// <summary>
        /// Gets the OnBase Module IDs of those installed and licensed modules that the repository item
        /// data associates with. Note that not all product codes have a module ID associated with it,
        /// and the resulting list of module IDs may contain duplicates.
        /// </summary>
        Task<IEnumerable<long>> GetProductCodesAsync();

        /// <summary>
        /// Save the repository to the server.
        /// </summary>
        Task<SaveRepositoryResults> SaveRepositoryAsync(SaveCommandsInfo saveData, Version studioVersion, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress);

        /// <summary>
        /// Gets Server locks
        /// </summary>
        /// <returns>An element list of lock information. </returns>
        Task<ElementList> GetServerLocksAsync();

        /// <summary>
        /// Removes server locks
        /// </summary>
        Task<bool> RemoveServerLocksAsync(ElementList lockElementList);

        /// <summary>
        /// Gets images by ID from the app server.
        /// </summary>
        Task<Dictionary<long, byte[]>> GetImagesAsync(IEnumerable<long> imageIDList);
        /// <summary>
        /// Blocking form of GetImagesAsync; result keys are image IDs and values are the raw image
        /// bytes.
        /// </summary>
        Dictionary<long, byte[]> GetImages(IEnumerable<long> imageIDList);

        /// <summary>
        /// Gets the service client and session ID.
        /// </summary>
        void GetServiceClientAndSessionId(out IServiceClient serviceClient, out string sessionID);

        /// <summary>
        /// Gets the item documentation associated with the specified item IDs.
        /// </summary>
        IEnumerable<RepositoryItemDocumentation> GetItemDocumentation(IEnumerable<ItemID> idList);

        /// <summary>
        /// Gets the item documentation associated with the specified item IDs.
        /// </summary>
        Task<IEnumerable<RepositoryItemDocumentation>> GetItemDocumentationAsync(IEnumerable<ItemID> idList);

        /// <summary>
        /// Gets the list of information for items with icons.
        /// </summary>
        IEnumerable<DocumentIDAndNameData> GetIconsInformation(bool largeIcons, CancellationToken cancellation);

        /// <summary>
        /// Asynchronously gets the list of information for items with icons.
        /// </summary>
        Task<IEnumerable<DocumentIDAndNameData>> GetIconsInformationAsync(bool largeIcons, CancellationToken cancellation);

        /// <summary>
        /// Gets any on-demand loaded relationships for the passed in parent items with their relationships.
        /// </summary>
        /// <returns>Each object in the collection is for given relationship-type of a parent item.</returns>
        Task<IEnumerable<RepositoryRelationshipItemDataList>> GetRelationshipsAsync(IEnumerable<RepositoryItemType2RelationshipKeyPair> parent2RelKeyList, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress);
        
        /// <param name="parent2RelKeyList">See the async method for more info on this parameter.</param>
        /// <param name="cancellation">See the async method for more info on this parameter.</param>
        /// <param name="progress">See the async method for more info on this parameter.</param>
        /// <returns>See the async method for more info on the return value of this method.</returns>
        IEnumerable<RepositoryRelationshipItemDataList> GetRelationships(IEnumerable<RepositoryItemType2RelationshipKeyPair> parent2RelKeyList, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress);

        /// <summary>
        /// Blocking form of GetHTMLFormTemplatesAsync.
        /// </summary>
        IEnumerable<DocumentIDAndNameData> GetHTMLFormTemplates(CancellationToken cancellation);

        /// <summary>
        /// Gets a list of HTML Form Templates on app server.
        /// </summary>
        /// <param name="cancellation">A cancellation token.</param>
        Task<IEnumerable<DocumentIDAndNameData>> GetHTMLFormTemplatesAsync(CancellationToken cancellation);

        /// <summary>
        /// Gets any in-progress generator batches.
        /// </summary>
        Task<ElementList> GetGeneratorBatchesAsync();

        /// <summary>
        /// Executes an item generator on the server.
        /// </summary>
        /// <param name="generatorID">The ID of the generator to execute.</param>
        /// <param name="cancellation">A cancellation token that can be used to cancel the operation.</param>
        /// <param name="progress">An object that will get progress updates.</param>
        /// <returns>True if the operation ran successfully.</returns>
        Task<bool> ExecuteGeneratorAsync(long generatorID, CancellationToken cancellation, IProgress<ItemGeneratorExecuteProgressInfo> progress);

        /// <summary>
        /// Executes a set of item generators on the server.
        /// </summary>
        /// <param name="generatorSetID">The ID of the generator set to execute.</param>
        /// <param name="cancellation">A cancellation token that can be used to cancel the operation.</param>
        /// <param name="progress">An object that will get progress updates.</param>
        /// <returns>True if the operation ran successfully.</returns>
        Task<bool> ExecuteGeneratorSetAsync(long generatorSetID, CancellationToken cancellation, IProgress<ItemGeneratorExecuteProgressInfo> progress);

        /// <summary>
        /// Removes the server generator batch for a given generator or generator set.
        /// </summary>
        /// <param name="batchID">The ID of the generator batch to remove.</param>
        Task<bool> RemoveServerGeneratorBatchAsync(long batchID);

        /// <summary>
        /// Returns true if a server generator batch exists for the given generator ID.
        /// </summary>
        /// <param name="generatorID">The generator ID</param>
        bool BatchExistsForGenerator(long generatorID);

        /// <summary>
        /// True if a server generator batch exists for the given generator set; the set counterpart
        /// of BatchExistsForGenerator.
        /// </summary>
        bool BatchExistsForGeneratorSet(long generatorSetID);
    }
}
