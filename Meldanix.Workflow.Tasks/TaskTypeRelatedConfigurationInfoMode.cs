namespace Meldanix.Workflow.Tasks;

/// <summary>
/// Represents how the designer should show related configuration to the user.
/// </summary>
public enum TaskTypeRelatedConfigurationInfoMode
{
  /// <summary>
  /// No related configuration. Used with HandleAction.GetRelatedConfigurationType.
  ///   For actions, this can be used for cumulative and non-cumulative actions.
  /// </summary>
  None,
  /// <summary>
  /// The addin is an action which executes on each item in the queue individually
  /// and also uses its related items in that execution.
  /// </summary>
  ExecutesOnRelatedItems,
  /// <summary>
  /// Used with HandleAction.GetRelatedConfigurationType. For actions, this is
  ///   used for cumulative and non-cumulative actions, as well as rules.
  /// </summary>
  Other,
  ActionStandAlone,
  AddToItemButton,
  AdministrativeTaskOnly,
  Aggregate,
  Allow,
  Allowed,
  AssignedTo,
  ByContentTypes,
  CentralList,
  Configurable,
  ConfigurationReport,
  Constructable,
  CurrentQueue,
  Custom,
  Dependent,
  DestinationOnly,
  DocumentAssociated,
  Elements,
  ExactContentTypeMatch,
  Exchange,
  ForSingleWorkItem,
  GetConfigurationFromRelated,
  Ignore,
  IgnoreNew,
  IncludeWorkItemTypes,
  Inherit,
  IntersectFollowingTasksConfiguration,
  IsRelatedKeywordsOwner,
  Mirrored,
  NegatableProxyForAny,
  OfType,
  OneWay,
  OnlySupportedWorkItemContentTypes,
  OnlySupportedWorkItemTypes,
  PanelDisabled,
  PotentialSubflow,
  PropertyNames,
  Read,
  RelatedTaskTypeSetForModel,
  RelatedTaskTypes,
  RelatedTypesSupportingSameContentTypes,
  RuleDependentOnParent,
  SelectWorkItemContentType,
  SelectionFromRelated,
  Source,
  SpecificWorkItemTypes,
  Specified,
  SupportsDepartment,
  Switchable,
  UseContentTypes,
  UseRelatedConfiguration,
  Whitelist,
  WithPropsHandler,
  WorkItemContentTypes,
  RequireUnique,
  AllWorkItemContentTypes,
  AllowRelatedTypes,
  CurrentIntegrationToken,
  DatasetCategory,
  InformationProvidedByRelatedConfiguration,
  MustHaveIssuesOrBeEnabled,
  OnlyDocumentWorkItemType,
  Prohibit,
  Supported,
}
