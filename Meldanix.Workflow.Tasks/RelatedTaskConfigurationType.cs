namespace Meldanix.Workflow.Tasks;

/// <summary>Represents the type of related configuration.</summary>
public enum RelatedTaskConfigurationType
{
  /// <summary>
  /// Kinds of item that a related configuration points to.
  /// </summary>
  Documents,
  Portfolios,
  Attributes,
}
