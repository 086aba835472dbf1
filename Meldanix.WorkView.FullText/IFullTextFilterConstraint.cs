using FenteLor;

namespace Meldanix.WorkView.FullText
{
  /// <summary>
  /// Used specifically to indicate to the IFilterQuery Clause Handler that the Constraint
  /// will be a Freeform Constraint. See PROD00016590.
  /// </summary>
  public interface IFullTextFilterConstraint : IFilterConstraint
  {
    /// <summary>
    /// Indicates the automatic vs. manual Full Text Constraint type.
    /// Starting with PROD00153730, manual constraints are not supported therefore Auto is always used.
    /// </summary>
    FullTextEntryConstraintType Type { get; set; }
  }
}
