namespace Meldanix.WorkView
{
    /// <summary>
    /// One mutable constraint row of a section, keyed by SectionId, joining a dotted address with
    /// an operator, connector, grouping and mapping type; NamedDottedAddress is read-only.
    /// </summary>
    public interface IOutlookTaskPaneSectionConstraint : ICoreObjectIndexedById, IDataObjectContainer<FenteLor.rmotpsectionconstraint>
    {
        Meldanix.WorkView.wvConnector Connector { get; set; }
        string DottedAddress { get; set; }
        Meldanix.WorkView.wvGrouping Grouping { get; set; }
        long ID { get; set; }
        Meldanix.WorkView.OutlookTaskPaneSectionMappingType MappingType { get; set; }
        string NamedDottedAddress { get; }
        Meldanix.WorkView.wvOperator Operator { get; set; }
        long SectionId { get; set; }
    }
}
