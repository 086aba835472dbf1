/*
 * Gathers, behind one interface, a get-only accessor for the data access object of each stored
 * WorkView entity, so code holding a facade reaches all of them through a single reference instead
 * of many separate dependencies. The interface only hands these objects out; how each one is
 * built, cached or shared is left to the implementing class. Most accessor types come from
 * Meldanix.WorkView.Data, while the component and V2 view item accessors come from
 * Meldanix.WorkView.Solutions.
 */
namespace Meldanix.WorkView
{
    /// <summary>
    /// No access modifier is given, so the interface is internal and only code in this assembly can
    /// implement or consume it; every member is get-only, so callers cannot replace an accessor
    /// through it.
    /// </summary>
    interface IDataAccessFacade
    {
        Meldanix.WorkView.Data.IAssociationMapDataAccess AssociationMapDataAccess { get; }
        Meldanix.WorkView.Data.IAttributeDataAccess AttributeDataAccess { get; }
        Meldanix.WorkView.Data.IAttributeMaskDataAccess AttributeMaskDataAccess { get; }
        /// <summary>
        /// The property name drops the View part of its type ICalendarViewDataAccess, so a search
        /// for CalendarViewDataAccess by property name will not find it.
        /// </summary>
        Meldanix.WorkView.Data.ICalendarViewDataAccess CalendarDataAccess { get; }
        Meldanix.WorkView.Data.IClassDataAccess ClassDataAccess { get; }
        Meldanix.WorkView.Data.IClassDocTypeDataAccess ClassDocTypeDataAccess { get; }
        Meldanix.WorkView.Data.IClassTriggerBucketDataAccess ClassTriggerBucketDataAccess { get; }
        Meldanix.WorkView.Data.IClassTriggerDataAccess ClassTriggerDataAccess { get; }
        Meldanix.WorkView.Data.IClientScriptDataAccess ClientScriptDataAccess { get; }
        /// <summary>
        /// One of two accessors typed from Meldanix.WorkView.Solutions rather than
        /// Meldanix.WorkView.Data; V2ViewItemDataAccess is the other.
        /// </summary>
        Meldanix.WorkView.Solutions.IComponentDataAccess ComponentDataAccess { get; }
        Meldanix.WorkView.Data.IConstraintDataAccess ConstraintDataAccess { get; }
        Meldanix.WorkView.Data.IConstraintSetDataAccess ConstraintSetDataAccess { get; }
        Meldanix.WorkView.Data.IDataSetDataAccess DataSetDataAccess { get; }
        Meldanix.WorkView.Data.IDataSetValueDataAccess DataSetValueDataAccess { get; }
        Meldanix.WorkView.Data.IDBCommandDataAccess DBCommandDataAccess { get; }
        Meldanix.WorkView.Data.IDescriptionDataAccess DescriptionDataAccess { get; }
        Meldanix.WorkView.Data.IDocTypeAssociationDataAccess DocTypeAssociationDataAccess { get; }
        Meldanix.WorkView.Data.IEncryptedAlphanumericDataAccess EncryptedAlphanumericDataAccess { get; }
        /// <summary>
        /// The FilterBar and Filter accessors that follow are named after entity interfaces
        /// declared alongside this facade: IFilterBar, IFilterBarItem, IFilterBarItemUserSettings,
        /// IFilterBarSubFilter, and IFilter with its constraints, entry attributes, sorts, user
        /// overrides and view attributes.
        /// </summary>
        Meldanix.WorkView.Data.IFilterBarDataAccess FilterBarDataAccess { get; }
        Meldanix.WorkView.Data.IFilterBarItemDataAccess FilterBarItemDataAccess { get; }
        Meldanix.WorkView.Data.IFilterBarItemUserSettingsDataAccess FilterBarItemUserSettingsDataAccess { get; }
        Meldanix.WorkView.Data.IFilterBarSubFilterDataAccess FilterBarSubFilterDataAccess { get; }
        Meldanix.WorkView.Data.IFilterConstraintDataAccess FilterConstraintDataAccess { get; }
        Meldanix.WorkView.Data.IFilterDataAccess FilterDataAccess { get; }
        Meldanix.WorkView.Data.IFilterEntryAttributeDataAccess FilterEntryAttributeDataAccess { get; }
        Meldanix.WorkView.Data.IFilterSortDataAccess FilterSortDataAccess { get; }
        Meldanix.WorkView.Data.IFilterUserOverrideDataAccess FilterUserOverrideDataAccess { get; }
        Meldanix.WorkView.Data.IFilterViewAttributeDataAccess FilterViewAttributeDataAccess { get; }
        /// <summary>
        /// Formatless and formatted text get separate accessors, matching the separate
        /// IFormatlessText and IFormattedText interfaces, each wrapping its own data object.
        /// </summary>
        Meldanix.WorkView.Data.IFormatlessTextDataAccess FormatlessTextDataAccess { get; }
        Meldanix.WorkView.Data.IFormattedTextDataAccess FormattedTextDataAccess { get; }
        Meldanix.WorkView.Data.IHistMemoDataAccess HistMemoDataAccess { get; }
        Meldanix.WorkView.Data.IMemoDataAccess MemoDataAccess { get; }
        Meldanix.WorkView.Data.IMetadataListDataAccess MetadataListDataAccess { get; }
        Meldanix.WorkView.Data.IMobileAppDataAccess MobileAppDataAccess { get; }
        Meldanix.WorkView.Data.IMobileAppPageDataAccess MobileAppPageDataAccess { get; }
        Meldanix.WorkView.Data.IMobileAppPropDataAccess MobileAppPropDataAccess { get; }
        Meldanix.WorkView.Data.IMobileComponentDataAccess MobileComponentDataAccess { get; }
        Meldanix.WorkView.Data.IMobileComponentPropDataAccess MobileComponentPropDataAccess { get; }
        Meldanix.WorkView.Data.IModuleAssociationDataAccess ModuleAssociationDataAccess { get; }
        Meldanix.WorkView.Data.IObjectDataAccess ObjectDataAccess { get; }
        Meldanix.WorkView.Data.IObjectDocumentDataAccess ObjectDocumentDataAccess { get; }
        Meldanix.WorkView.Data.IObjectHeaderFooterCellDataAccess ObjectHeaderFooterCellDataAccess { get; }
        Meldanix.WorkView.Data.IObjectHeaderFooterDataAccess ObjectHeaderFooterDataAccess { get; }
        Meldanix.WorkView.Data.IObjectSyncDataAccess ObjectSyncDataAccess { get; }
        Meldanix.WorkView.Data.IOutlookDataAccess OutlookDataAccess { get; }
        Meldanix.WorkView.Data.IPartialAttributeDataAccess PartialAttributeDataAccess { get; }
        Meldanix.WorkView.Data.IPartialDataAccess PartialDataAccess { get; }
        Meldanix.WorkView.Data.IResourceDataAccess ResourceDataAccess { get; }
        Meldanix.WorkView.Data.ISequenceDataAccess SequenceDataAccess { get; }
        Meldanix.WorkView.Data.ISubFilterConstraintDataAccess SubFilterConstraintDataAccess { get; }
        Meldanix.WorkView.Data.ISubFilterDataAccess SubFilterDataAccess { get; }
        Meldanix.WorkView.Data.ISystemPropertyDataAccess SystemPropertyDataAccess { get; }
        Meldanix.WorkView.Data.ITextDataAccess TextDataAccess { get; }
        Meldanix.WorkView.Data.IUnityScriptDataAccess UnityScriptDataAccess { get; }
        Meldanix.WorkView.Data.IUserDefinedNotificationDataAccess UserDefinedNotificationDataAccess { get; }
        /// <summary>
        /// Like every member here it is fully qualified, since the file has no using directives;
        /// its type lives in Meldanix.WorkView.Solutions rather than Data.
        /// </summary>
        Meldanix.WorkView.Solutions.IV2ViewItemDataAccess V2ViewItemDataAccess { get; }
        Meldanix.WorkView.Data.IWorkflowUtilityDataAccess WorkflowUtilityDataAccess { get; }
        Meldanix.WorkView.Data.IWsdlInfoDataAccess WsdlInfoDataAccess { get; }
    }
}
