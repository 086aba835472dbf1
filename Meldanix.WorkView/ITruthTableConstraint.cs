/*
 * One read-only truth table condition: address, operator and value, with connector and grouping
 * flags.
 */
namespace Meldanix.WorkView
{
    public interface ITruthTableConstraint
    {
        string AttributeValue { get; }   
        wvConnector ConnectorFlags { get; }      
        string DataAddress { get; }
        wvGrouping GroupingFlags { get; }                     
        wvOperator Operator { get; }
    }
}
