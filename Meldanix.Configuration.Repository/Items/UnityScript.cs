using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.WorkView;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a unity script.
    /// </summary>
    [RepositoryItem(RepositoryItemType.UnityScript)]
    public class UnityScript : RepositoryItem_Element
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnityScript"/> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="itemType">The type of repository item.</param>
        /// <param name="itemData">The data for the repository item.</param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public UnityScript(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        { }

        /// <summary>
        /// Gets a value indicating if this instance is a workflow script.
        /// </summary>
        /// <value>
        ///	<c>true</c> if this instance is a workflow script; otherwise, <c>false</c>.
        /// </value>
        public bool IsWorkflowScript => GetPropertyAsBoolean("IsWorkflowScript");

        /// <summary>
        /// Gets a value indicating whether this instance is a client workflow script.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is a client workflow script; otherwise, <c>false</c>.
        /// </value>
        public bool IsClientWorkflowScript => GetPropertyAsBoolean("RunAtClientSide");

        /// <summary>
        /// Gets a value indicating if this instance is a workflow approval role member script.
        /// </summary>
        /// <value>
        ///	<c>true</c> if this instance is a workflow approval role member script; otherwise, <c>false</c>.
        /// </value>
        public bool IsWorkflowApprovalRoleMemberScript => GetPropertyAsBoolean("IsApprovalRoleMemberScript");

        /// <summary>
        /// Gets a value indicating whether this instance is a BRE script.
        /// </summary>
        /// <value>
        ///	<c>true</c> if this instance is a BRE script; otherwise, <c>false</c>.
        /// </value>
        public bool IsBREScript => GetPropertyAsBoolean("IsBREScript");

        /// <summary>
        /// Gets a value indicating if this instance is a WorkView script.
        /// </summary>
        /// <value>
        ///	<c>true</c> if this instance is a WorkView script; otherwise, <c>false</c>.
        /// </value>
        public bool IsWorkViewScript => GetPropertyAsBoolean("IsWorkViewScript");

        /// <summary>
        /// Gets a value indicating whether this instance is a EIS script.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is a EIS script; otherwise, <c>false</c>.
        /// </value>
        public bool IsEISScript => GetPropertyAsBoolean("IsEISScript");

        /// <summary>
        /// Gets a value indicating whether this instance is a EIS message broker enrichment script.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is a EIS MB enrichment script; otherwise, <c>false</c>.
        /// </value>
        public bool IsEISMessageBrokerEnrichmentScript => GetPropertyAsBoolean("IsEISMessageBrokerEnrichmentScript");

        /// <summary>
        /// Gets a value indicating whether this instance is a EIS Message Broker On Fault script.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is a EIS Message Broker On Fault script; otherwise, <c>false</c>.
        /// </value>
        public bool IsEISMessageBrokerOnFaultScript => GetPropertyAsBoolean("IsEISMessageBrokerOnFaultScript");

        /// <summary>
        /// Gets a value indicating whether this instance is a EIS MB Response Handler script.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is a EIS MB Response Handler script; otherwise, <c>false</c>.
        /// </value>
        public bool IsEISMessageBrokerResponseHandlerScript => GetPropertyAsBoolean("IsEISMessageBrokerResponseHandlerScript");

        /// <summary>
        /// Gets a value indicating whether this instance is a Normalization script.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is a Normalization script; otherwise, <c>false</c>.
        /// </value>
        public bool IsEISMessageItemNormalizationScript => GetPropertyAsBoolean("IsEISMessageItemNormalizationScript");

        /// <summary>
        /// Gets the event type or <see cref="F:Meldanix.WorkView.EventType.None"/> if not a WorkView script.
        /// </summary>
        public EventType WorkViewEventType => IsWorkViewScript
            ? (EventType)GetPropertyAsInt64("WorkViewEventType")
            : EventType.None;

        /// <summary>
        /// Gets all unity scripts from the repository.
        /// </summary>
        /// <param name="repository">The repoitory</param>
        /// <param name="cancellation">A cancellation token for the asynchronous call.</param>
        /// <returns>All unity scripts;</returns>
        public static Task<RepositoryItemList<UnityScript>> GetUnityScriptsAsync(Repository repository, CancellationToken cancellation)
        {
            // Returns every stored script of this type with no filtering by the type flags above.
            return repository.GetAllItemsAsync<UnityScript>(RepositoryItemType.UnityScript, cancellation);
        }

        /// <summary>
        /// Gets a unity script from the given id.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="id">The unity script id.</param>
        /// <returns>A unity script</returns>
        public static UnityScript FromID(Repository repository, ItemID id)
        {
            // A failed lookup leaves this variable unused and the method returns null instead.
            UnityScript unityScript;
            // Null covers both an unknown id and an item of another type, so callers must test for
            // it.
            return repository.TryGetRepositoryItem<UnityScript>(id, out unityScript) ? unityScript : null;
        }
    }
}
