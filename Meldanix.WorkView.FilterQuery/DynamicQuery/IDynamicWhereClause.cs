using Meldanix.Data;

namespace Meldanix.WorkView.FilterQuery.DynamicQuery
{

  /// <summary>
  ///  Represents a WHERE clause statement made up of an object, an operator, and
  ///  a data value.
  ///  e.g. (someobject = 'someValue').
  /// </summary>
  public interface IDynamicWhereClause : IDynamicClass
  {
    /// <summary>
    /// Gets and Sets the parenthesis surrounding this where clause.
    /// </summary>
    wvGrouping Grouping { get; }

    /// <summary>
    /// Gets the value of this WhereClause.
    /// </summary>
    object ColumnValue { get; }

    /// <summary>
    /// Gets the operator of this WhereClause.
    /// </summary>
    Operator Operator { get; }

    /// <summary>
    /// Gets and Sets the preceeding connector.
    /// </summary>
    Connector PreviousConnector { get; set; }

    /// <summary>
    /// Gets and Sets the  connector.
    /// </summary>
    Connector Connector { get; set; }

    /// <summary>
    /// Gets the IsNullOperator.
    /// </summary>
    bool IsNullOperator { get; }

    /// <summary>
    /// Gets the IsNotNullOperator.
    /// </summary>
    bool IsNotnullOperator { get; }

    /// <summary>
    /// Number of left parenthesis to the where clause.
    /// </summary>
    long LeftParenCount { get; set; }

    /// <summary>
    /// Number of right parenthesis to the where clause.
    /// </summary>
    long RightParenCount { get; set; }

    /// <summary>
    /// The constraint scope.
    /// Used for hidden origins
    /// </summary>
    ConstraintScope Scope { get; set; }
  }
}
