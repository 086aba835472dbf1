/*
 * Describes one constraint of a sub-filter: a mapped address compared by an operator with a value
 * address, joined by a connector and a grouping.
 */
namespace Meldanix.WorkView
{
    using FenteLor;

    public interface ISubFilterConstraint : ICoreObjectIndexedById, IDataObjectContainer<rmsubfilterconstraint>
    {
        long ID { get; set; }
        wvConnector Connector { get; set; }
        wvGrouping Grouping { get; set; }
        string MappedDottedAddress { get; set; }
        /// <summary>
        /// The two Named addresses have getters only, unlike MappedDottedAddress and
        /// ValueDottedAddress.
        /// </summary>
        string NamedMappedDottedAddress { get; }
        string NamedValueDottedAddress { get; }
        wvOperator Operator { get; set; }
        long SubFilterID { get; set; }                      
        string ValueDottedAddress { get; set; }                      
    }
}
