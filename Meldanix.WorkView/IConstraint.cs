/*
 * One constraint of a set: a data address tested against a value with an operator, joined to the
 * others through connector flags, grouping flags and parentheses. Only the grouping and the two
 * paren counts can be set.
 */
using Meldanix.Data;

namespace Meldanix.WorkView
{
  public interface IConstraint : ICoreObjectIndexedById, ITruthTableConstraint
  {
    string AttributeValue { get; }

    wvConnector ConnectorFlags { get; }

    long ConstraintSetID { get; }

    string DataAddress { get; }

    bool DataSetAvailable { get; }

    long DataSetId { get; }

    wvGrouping GroupingFlags { get; set; }

    /// <summary>
    /// The same connector and operator, given in Meldanix.Data's types.
    /// </summary>
    Connector MeldanixDataConnector { get; }

    Operator MeldanixDataOperator { get; }

    IAttribute LastAttribute { get; }

    long LeftParenCount { get; set; }

    wvOperator Operator { get; }

    long RightParenCount { get; set; }

    long SequenceID { get; }

    string GetNamedDataAddress(ISession session);
  }
}
