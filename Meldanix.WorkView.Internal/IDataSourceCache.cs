using System.Collections.Generic;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Cached configuration for one data source. Each method returns a list of one configuration
  /// type, and the overloads that take an ID narrow it to one parent.
  /// </summary>
  internal interface IDataSourceCache
  {

    /// <summary>
    /// Actions for this data source.
    /// </summary>
    ICoreObjectList<IAction> GetActions();

    ICoreObjectList<IApplication> GetApplications();

    ICoreObjectList<IAttributeKeyType> GetAttributeKeyTypes();

    ICoreObjectList<IAttributeKeyTypeMap> GetAttributeKeyTypeMaps();

    ICoreObjectList<IAttributeMask> GetAttributeMasks();

    ICoreObjectList<IAttributeMaskDefinition> GetAttributeMaskDefinitions();

    ICoreObjectList<IAttribute> GetAttributes();

    ICoreObjectList<ICalendarView> GetCalendarViews();

    ICoreObjectList<ILobInfo> GetLobInfos();

    // Classes
    ICoreObjectList<IClass> GetClasses();

    // Triggers
    ICoreObjectList<IClassTrigger> GetClassTriggers();

    /// <summary>
    /// Retrieves list of ClassTriggers that have trigger buckets which can process the specified aggregateID.
    /// </summary>
    /// <returns></returns>
    ICoreObjectList<IClassTriggerBucket> GetClassTriggerBucketsForAggregate(long aggregateID);

    ICoreObjectList<IClassTriggerBucket> GetClassTriggerBuckets();

    // Client Scripts
    ICoreObjectList<IClientScript> GetClientScripts();

    // Constraint Sets
    ICoreObjectList<IConstraintSet> GetConstraintSets();

    /// <summary>
    /// Data sets for this data source.
    /// </summary>
    ICoreObjectList<IDataSet> GetDataSets();

    ICoreObjectList<IDataSetValue> GetDataSetValues();

    /// <summary>
    /// Values that belong to one data set.
    /// </summary>
    ICoreObjectList<IDataSetValue> GetDataSetValuesForDataSetID(long dataSetID);

    // Display Props
    ICoreObjectList<IDisplayObjProps> GetDisplayObjProps();

    // Constraints
    ICoreObjectList<IConstraint> GetConstraints();

    /// <summary>
    /// Constraints that belong to one constraint set.
    /// </summary>
    ICoreObjectList<IConstraint> GetConstraintsForSet(long constraintSetID);

    // Doc Folders
    ICoreObjectList<IDocFolder> GetDocFolders();

    /// <summary>
    /// Document types linked to doc folders.
    /// </summary>
    ICoreObjectList<IDocFolderDocType> GetDocFolderDocTypes();

    // Doc Type Associations
    ICoreObjectList<IDocTypeAssociation> GetDocTypeAssociations();

    // Filters
    ICoreObjectList<IFilter> GetFilters();

    /// <summary>
    /// Filter entry attributes for every filter.
    /// </summary>
    ICoreObjectList<IFilterEntryAttribute> GetFilterEntryAttributes();

    /// <summary>
    /// Filter entry attributes for one filter ID.
    /// </summary>
    ICoreObjectList<IFilterEntryAttribute> GetFilterEntryAttributes(long filterID);

    /// <summary>
    /// Filter constraints for every filter.
    /// </summary>
    ICoreObjectList<IFilterConstraint> GetFilterConstraints();

    /// <summary>
    /// Filter constraints for one filter ID.
    /// </summary>
    ICoreObjectList<IFilterConstraint> GetFilterConstraints(long filterID);

    // Filter Bars
    ICoreObjectList<IFilterBar> GetFilterBars();

    /// <summary>
    /// Filter bar items for every filter bar.
    /// </summary>
    ICoreObjectList<IFilterBarItem> GetFilterBarItems();

    /// <summary>
    /// Filter bar items for one filter bar ID.
    /// </summary>
    ICoreObjectList<IFilterBarItem> GetFilterBarItemsForFilterBar(long filterBarID);

    // Filter Bar SubFilters
    ICoreObjectList<IFilterBarSubFilter> GetFilterBarSubFilters();

    /// <summary>
    /// Filter sorts for every filter.
    /// </summary>
    ICoreObjectList<IFilterSort> GetFilterSorts();

    /// <summary>
    /// Filter sorts for one filter ID.
    /// </summary>
    ICoreObjectList<IFilterSort> GetFilterSorts(long filterID);

    /// <summary>
    /// Gets all of the FilterViewAttributes.
    /// </summary>
    ICoreObjectList<IFilterViewAttribute> GetFilterViewAttributes();

    /// <summary>
    /// Gets the FilterViewAttributes for a filterID.
    /// </summary>
    /// <param name="filterID">The filter ID of the filter view attributes.</param>
    ICoreObjectList<IFilterViewAttribute> GetFilterViewAttributes(long filterID);

    // Full Text
    ICoreObjectList<IFullTextAttribute> GetFullTextAttributes();

    // Global Styles
    ICoreObjectList<IGlobalStyle> GetGlobalStyles();

    // Module Association
    ICoreObjectList<IModuleAssociation> GetModuleAssociations();

    // Object Headers and Footers
    ICoreObjectList<IObjectHeaderFooter> GetObjectHeaderFooters();

    /// <summary>
    /// Cells belonging to object headers and footers.
    /// </summary>
    ICoreObjectList<IObjectHeaderFooterCell> GetObjectHeaderFooterCells();

    // Outlook Task Pane Sections
    ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSections();

    /// <summary>
    /// Constraints for one Outlook task pane section.
    /// </summary>
    ICoreObjectList<IOutlookTaskPaneSectionConstraint> GetOutlookTaskPaneConstraintsForSection(long sectionID);

    // Outlook Task Pane Sub Sections
    ICoreObjectList<IOutlookTaskPaneSubSection> GetOutlookTaskPaneSubSections();

    /// <summary>
    /// Sub sections for one Outlook task pane section.
    /// </summary>
    ICoreObjectList<IOutlookTaskPaneSubSection> GetOutlookTaskPaneSubSectionsForSection(long sectionID);

    /// <summary>
    /// Screen actions for this data source.
    /// </summary>
    ICoreObjectList<IScreenAction> GetScreenActions();

    /// <summary>
    /// Sequences for this data source.
    /// </summary>
    ICoreObjectList<ISequence> GetSequences();

    /// <summary>
    /// Sub filters used by every Outlook task pane section.
    /// </summary>
    ICoreObjectList<ISubFilter> GetSubFiltersForOutlookTaskPane();

    /// <summary>
    /// Sub filters used by one Outlook task pane section.
    /// </summary>
    ICoreObjectList<ISubFilter> GetSubFiltersForOutlookTaskPane(long sectionID);

    /// <summary>
    /// Sub filter constraints for every sub filter.
    /// </summary>
    ICoreObjectList<ISubFilterConstraint> GetSubFilterConstraints();

    /// <summary>
    /// Sub filter constraints for one sub filter ID.
    /// </summary>
    ICoreObjectList<ISubFilterConstraint> GetSubFilterConstraints(long subFilterID);

    // Task Pane Sections
    ICoreObjectList<ITaskPaneSectionUserOverride> GetTaskPaneSectionUserOverrides();

    // Timers
    ICoreObjectList<ITimerAction> GetTimerActions();

    /// <summary>
    /// Unity scripts for this data source.
    /// </summary>
    ICoreObjectList<IUnityScript> GetUnityScripts();

    /// <summary>
    /// User security attributes for this data source.
    /// </summary>
    ICoreObjectList<IUserSecurityAttribute> GetUserSecurityAttributes();

    /// <summary>
    /// WSDL information for this data source.
    /// </summary>
    ICoreObjectList<IWsdlInfo> GetWsdlInfos();

    /// <summary>
    /// Gets V2Styles
    /// </summary>
    ICoreObjectList<Solutions.IV2Style> GetV2Styles();

    /// <summary>
    /// Gets V2ViewItems
    /// </summary>
    ICoreObjectList<IV2ViewItem> GetV2ViewItems();

    /// <summary>
    /// Gets V2ViewItemFilterActions
    /// </summary>
    ICoreObjectList<IV2ViewItemFilterAction> GetFilterActions();

    /// <summary>
    /// Gets V2ViewItemFilterColumns
    /// </summary>
    ICoreObjectList<IV2ViewItemFilterColumn> GetFilterColumns();

    /// <summary>
    /// Gets Class Doc Types
    /// </summary>
    ICoreObjectList<IClassDocType> GetClassDocTypes();

    /// <summary>
    /// Gets Security attributes.
    /// </summary>
    ICoreObjectList<IClassSecurityAttribute> GetClassSecurityAttributes();

    /// <summary>
    /// Gets mobile Apps.
    /// </summary>
    /// <returns></returns>
    ICoreObjectList<IMobileApp> GetMobileApps();

    /// <summary>
    /// Gets mobile app Props.
    /// </summary>
    /// <returns></returns>
    ICoreObjectList<IMobileAppProp> GetMobileAppProps();

    /// <summary>
    /// Gets mobile app pages.
    /// </summary>
    /// <returns></returns>
    ICoreObjectList<IMobileAppPage> GetMobileAppPages();

    /// <summary>
    /// Gets mobile components.
    /// </summary>
    /// <returns></returns>
    ICoreObjectList<IMobileComponent> GetMobileComponents();

    /// <summary>
    /// Gets mobile component Props.
    /// </summary>
    /// <returns></returns>
    ICoreObjectList<IMobileComponentProp> GetMobileComponentProps();

    /// <summary>
    /// Gets partials.
    /// </summary>
    /// <returns></returns>
    ICoreObjectList<IPartial> GetPartials();

    /// <summary>
    /// Gets Partial attributes.
    /// </summary>
    /// <returns></returns>
    ICoreObjectList<IPartialAttribute> GetPartialAttributes();

    /// <summary>
    /// Gets system properties.
    /// </summary>
    /// <returns></returns>
    ICoreObjectList<ISystemProperty> GetSystemProperties();

    /// <summary>
    /// Gets user defined filter bar sub filters.
    /// </summary>
    /// <param name="filterBarItemID"></param>
    /// <returns></returns>
    ICoreObjectList<IFilterBarSubFilter> GetFilterBarSubFiltersForFilterBarItem(long filterBarItemID);

    /// <summary>
    /// Retrieves a collection of workflow system task IDs.
    /// </summary>
    /// <returns></returns>
    List<long> GetWorkflowSystemTaskIDs();
  }
}
