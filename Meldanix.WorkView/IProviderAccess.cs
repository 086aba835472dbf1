/*
 * Gathers the WorkView data providers behind a single contract, so a caller holding one
 * IProviderAccess can reach every provider type listed here without building any itself. Each
 * member is a getter with no setter, so whatever implements the interface decides which provider
 * instances callers receive. One provider comes from a namespace outside WorkView. An internal
 * sub-interface adds a cache provider that only code inside this assembly can see.
 */
namespace Meldanix.WorkView
{
    using Meldanix.WorkView;
    using Meldanix.WorkView.Providers;
    using Meldanix.WorkView.Solutions;

    /// <summary>
    /// None of these members declares a body, so adding a member breaks every implementing class
    /// until it supplies the new getter.
    /// </summary>
    public interface IProviderAccess
    {
        IActionProvider ActionProvider { get; }

        IApplicationProvider ApplicationProvider { get; }

        IAttributeKeyTypeMapProvider AttributeKeyTypeMapProvider { get; }

        /// <summary>
        /// Separate from AttributeKeyTypeMapProvider above, which returns the map provider type
        /// rather than this one.
        /// </summary>
        IAttributeKeyTypeProvider AttributeKeyTypeProvider { get; }

        /// <summary>Gets an attribute mask definition</summary>
        IAttributeMaskDefinitionProvider AttributeMaskDefinitionProvider { get; }

        /// <summary>
        /// Distinct from AttributeMaskDefinitionProvider above; the two getters return different
        /// provider types.
        /// </summary>
        IAttributeMaskProvider AttributeMaskProvider { get; }

        IAttributeProvider AttributeProvider { get; }

        /// <summary>
        /// This calendar provider comes from the Meldanix.Providers namespace rather than the
        /// WorkView providers namespace.
        /// </summary>
        Meldanix.Providers.IBusinessCalendarProvider BusinessCalendarProvider { get; }

        /// <summary>
        /// The property name drops the View part of its type, ICalendarViewProvider, so trace
        /// callers by type as well as by name.
        /// </summary>
        ICalendarViewProvider CalendarProvider { get; }

        IClassDocTypeProvider ClassDocTypeProvider { get; }

        IClassProvider ClassProvider { get; }

        IClassSecurityAttributeProvider ClassSecurityAttributeProvider { get; }

        IClassTriggerBucketProvider ClassTriggerBucketProvider { get; }

        IClassTriggerProvider ClassTriggerProvider { get; }

        IClientScriptProvider ClientScriptProvider { get; }

        IConstraintProvider ConstraintProvider { get; }

        IConstraintSetProvider ConstraintSetProvider { get; }

        IDataSetProvider DataSetProvider { get; }

        IDataSetValueProvider DataSetValueProvider { get; }

        IDescriptionProvider DescriptionProvider { get; }

        IDocFolderDocTypeProvider DocFolderDocTypeProvider { get; }

        IDocFolderProvider DocFolderProvider { get; }

        IDocTypeAssociationProvider DocTypeAssociationProvider { get; }

        IDottedAddressProvider DottedAddressProvider { get; }

        IEncryptedAlphanumericProvider EncryptedAlphanumericProvider { get; }

        IEventLogProvider EventLogProvider { get; }

        IFilterBarItemProvider FilterBarItemProvider { get; }

        IFilterBarItemUserSettingsProvider FilterBarItemUserSettingsProvider { get; }

        IFilterBarProvider FilterBarProvider { get; }

        IFilterBarSubFilterProvider FilterBarSubFilterProvider { get; }

        IFilterConstraintProvider FilterConstraintProvider { get; }

        IFilterEntryAttributeProvider FilterEntryAttributeProvider { get; }

        IFilterProvider FilterProvider { get; }

        IFilterSortProvider FilterSortProvider { get; }

        IFilterViewAttributeProvider FilterViewAttributeProvider { get; }

        IFormatlessTextProvider FormatlessTextProvider { get; }

        IFormattedTextProvider FormattedTextProvider { get; }

        IFullTextAttributeProvider FullTextAttributeProvider { get; }

        IHistMemoProvider HistMemoProvider { get; }

        IMemoProvider MemoProvider { get; }

        IMobileAppPageProvider MobileAppPageProvider { get; }

        IMobileAppProvider MobileAppProvider { get; }

        IMobileComponentPropProvider MobileComponentPropProvider { get; }

        IMobileComponentProvider MobileComponentProvider { get; }

        IModuleAssociationProvider ModuleAssociationProvider { get; }

        /// <summary>Gets a user's personal notifications</summary>
        INotificationProvider NotificationProvider { get; }

        IObjectDocumentProvider ObjectDocumentProvider { get; }

        IObjectHistoryProvider ObjectHistoryProvider { get; }

        IObjectProvider ObjectProvider { get; }

        IOutlookMetadataProvider OutlookMetadataProvider { get; }

        IPartialAttributeProvider PartialAttributeProvider { get; }

        IPartialProvider PartialProvider { get; }

        IResourceProvider ResourceProvider { get; }

        ISequenceProvider SequenceProvider { get; }

        ISubFilterConstraintProvider SubFilterConstraintProvider { get; }

        ISubFilterProvider SubFilterProvider { get; }

        ISystemPropertyProvider SystemPropertyProvider { get; }

        ITextProvider TextProvider { get; }

        IUnityScriptProvider UnityScriptProvider { get; }

        /// <summary>Gets a user's notification settings</summary>
        IUserDefinedNotificationProvider UserDefinedNotificationProvider { get; }

        /// <summary>
        /// Paired by name with UserSecurityRepositoryProvider below; each returns its own provider
        /// type.
        /// </summary>
        IUserSecurityAttributeProvider UserSecurityAttributeProvider { get; }

        IUserSecurityRepositoryProvider UserSecurityRepositoryProvider { get; }

        IV2StyleProvider V2StyleProvider { get; }

        /// <summary>
        /// Named V2FilterColumnProvider although its type is IV2ViewItemFilterColumnProvider, so
        /// the name alone does not match the type.
        /// </summary>
        IV2ViewItemFilterColumnProvider V2FilterColumnProvider { get; }

        IV2ViewItemProvider V2ViewItemProvider { get; }

        IViewDataProvider ViewDataProvider { get; }
    }

    /// <summary>
    /// Extends the public contract with one member. Because this interface is internal, code
    /// outside the assembly can use IProviderAccess but never reach the cache provider through it.
    /// </summary>
    internal interface IProviderAccessPrivate : IProviderAccess
    {
        /// <summary>
        /// The Providers qualifier resolves from inside namespace Meldanix.WorkView to
        /// Meldanix.WorkView.Providers, the same namespace imported above.
        /// </summary>
        Providers.IDataSourceCacheProvider DataSourceCacheProvider { get; }
    }
}
