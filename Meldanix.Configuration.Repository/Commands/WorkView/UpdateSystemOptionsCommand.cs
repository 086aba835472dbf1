/*
 * Applies repository-wide default settings to WorkViewGlobals and mirrors them into the client
 * payload. The constructor captures ten values, and ExecuteAsync assigns each one to a globals
 * property. SerializeAsync writes the same values under keys whose names partly differ from those
 * properties. The command changes no repository item, reports no dirty items, and treats any other
 * instance of its type as equal.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items;
using Meldanix.WorkView;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public class UpdateSystemOptionsCommand : CommandBase, ICommandInternal
    {
        private bool _trackChanges;
        private bool _trackMemoChanges;
        private long _documentType;
        /// <summary>
        /// This is an enum value. The globals receive it as the enum, but the payload receives it
        /// as a long.
        /// </summary>
        private StaticFolderSort _staticFolderSort;
        private bool _showFilterCount;
        private bool _useObjectNameInsteadOfObjectID;
        private bool _showViewAttributeLabelsByDefault;
        private string _defaultResponsiveAppsApi;
        private long _defaultFilterMaxResults;
        private bool _enablePerceptiveContent;

        /// <summary>
        /// No value is validated. For example, a negative defaultFilterMaxResults or a null
        /// defaultResponsiveAppsApi is stored as given.
        /// </summary>
        public UpdateSystemOptionsCommand(bool trackChanges, bool trackMemoChanges, long documentType, StaticFolderSort staticFolderSort, bool showFilterCount, bool useObjectNameInsteadOfObjectID, bool showViewAttributeLabelsByDefault, string defaultResponsiveAppsApi, long defaultFilterMaxResults, bool enablePerceptiveContent) 
            : base(RepositoryCommandType.UpdateSystemOptions, CommandScope.None)
        {
            _trackChanges = trackChanges;
            _trackMemoChanges = trackMemoChanges;
            _documentType = documentType;
            _staticFolderSort = staticFolderSort;
            _showFilterCount = showFilterCount;
            _useObjectNameInsteadOfObjectID = useObjectNameInsteadOfObjectID;
            _showViewAttributeLabelsByDefault = showViewAttributeLabelsByDefault;
            _defaultResponsiveAppsApi = defaultResponsiveAppsApi;
            _defaultFilterMaxResults = defaultFilterMaxResults;
            _enablePerceptiveContent = enablePerceptiveContent;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // The settings live on the globals rather than on items, so there is nothing to mark
            // dirty.
            return Task.FromResult<IEnumerable<RepositoryItem>>(Enumerable.Empty<RepositoryItem>());
        }

        public override bool AllowMultiple => false;

        public override bool IsEqualTo(ICommand command)
        {
            // Only the type is compared, so two commands with different settings still count as
            // equal.
            return command is UpdateSystemOptionsCommand;
        }

        /// <summary>
        /// Each field is copied to its globals property one by one. The method never awaits and
        /// returns an already completed task.
        /// </summary>
        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            repository.WorkViewGlobals.DefaultTrackChanges = _trackChanges;
            repository.WorkViewGlobals.DefaultTrackMemoChanges = _trackMemoChanges;
            repository.WorkViewGlobals.DefaultDocumentType = _documentType;
            repository.WorkViewGlobals.DefaultStaticFolderSort = _staticFolderSort;
            repository.WorkViewGlobals.ShowFilterCount = _showFilterCount;
            repository.WorkViewGlobals.UseObjectNameInsteadOfObjectID = _useObjectNameInsteadOfObjectID;
            repository.WorkViewGlobals.ShowViewAttributeLabelsByDefault = _showViewAttributeLabelsByDefault;
            repository.WorkViewGlobals.DefaultResponsiveAppsApi = _defaultResponsiveAppsApi;
            repository.WorkViewGlobals.DefaultFilterMaxResults = _defaultFilterMaxResults;
            repository.WorkViewGlobals.EnablePerceptiveContent = _enablePerceptiveContent;
            return Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("defaultTrackChanges", _trackChanges);
            command.SetProperty("defaultTrackMemoChanges", _trackMemoChanges);
            command.SetProperty("defaultDocumentType", _documentType);
            // The enum is cast to long for the payload. For example, a member with underlying
            // value 2 is sent as 2L.
            command.SetProperty("StaticFolderSort", (long)_staticFolderSort);
            // From here on several keys do not match the property names: ShowFilterCount is sent
            // as "ShowFilterCountsDefault", UseObjectNameInsteadOfObjectID as
            // "expandRelatedAttrsInHistory" and EnablePerceptiveContent as "pcEnabled". Code
            // reading the payload depends on these exact strings.
            command.SetProperty("ShowFilterCountsDefault", _showFilterCount);
            command.SetProperty("expandRelatedAttrsInHistory", _useObjectNameInsteadOfObjectID);
            command.SetProperty("showViewAttributeLabelsByDefault", _showViewAttributeLabelsByDefault);
            command.SetProperty("defaultResponsiveAppsApi", _defaultResponsiveAppsApi);
            command.SetProperty("defaultFilterMaxResults", _defaultFilterMaxResults);
            command.SetProperty("pcEnabled", _enablePerceptiveContent);

            return Task.FromResult(command);
        }
    }
}
