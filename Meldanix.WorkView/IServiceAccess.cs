/*
 * Gathers WorkView services behind one contract, in the same form as IProviderAccess but for
 * services. Each member is a getter only, so an implementation decides which service instances
 * callers receive.
 */
namespace Meldanix.WorkView
{
    using Meldanix.WorkView;
    using Meldanix.WorkView.Core.Services;
    using Meldanix.WorkView.Internal;
    using Meldanix.WorkView.Services;

    /// <summary>
    /// Implementers must supply all eighteen getters, because none declares a body and adding one
    /// breaks every implementer.
    /// </summary>
    public interface IServiceAccess
    {
        IAttributeEncryptionService AttributeEncryptionService { get; }
        IAttributeService AttributeService { get; }
        ICompositeKeyService CompositeKeyService { get; }
        IDataSetValueService DataSetValueService { get; }
        IExternalDataManagerService ExternalDataManagerService { get; }
        /// <summary>
        /// Separate from FilterService below; callers choose between the two by type.
        /// </summary>
        IFilterQueryService FilterQueryService { get; }
        IFilterService FilterService { get; }
        IInstitutionService InstitutionService { get; }
        IItemListEntryService ItemListEntryService { get; }


        INotificationService NotificationService { get; }
        IObjectDocumentService ObjectDocumentService { get; }
        IObjectService ObjectService { get; }
        IResourceService ResourceService { get; }

        ISequenceService SequenceService { get; }
        ISessionStateService SessionStateService { get; }
        IUnityScriptService UnityScriptService { get; }

        IUserSecurityService UserSecurityService { get; }

        IViewDataService ViewDataService { get; }
    }
}
