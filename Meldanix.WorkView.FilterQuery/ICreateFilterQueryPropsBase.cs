using System.Collections.Generic;

namespace Meldanix.WorkView.FilterQuery
{
  /// <summary>
  /// Settings shared by every kind of filter query creation request.
  /// </summary>
  public interface ICreateFilterQueryPropsBase
  {
    ISession Session { get; set; }

    bool IsCacheable { get; set; }

    long BaseClassId { get; set; }

    long BaseObjectId { get; set; }

    /// <summary>
    /// Constraint values dictionary where the constraint value collections are indexed by dotted-address strings.
    /// </summary>
    Dictionary<string, List<ConstraintModel>> DottedAddressConstraints { get; set; }

    /// <summary>
    /// The explicit active statuses to match on the filter query; see <see cref="ObjectStatus"/> for usage of this property.
    /// </summary>
    ObjectStatus ActiveStatusMatch { get; set; }
    bool SuppressDefaultSort { get; set; }
    /// <summary>
    /// Formatting options used when the SQL is built.
    /// </summary>
    IQueryConstructionProps QueryConstructionProps { get; set; }
  }
}
