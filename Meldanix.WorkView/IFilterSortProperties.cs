namespace Meldanix.WorkView
{
    /// <summary>
    /// The class represents an rmfiltersort object.
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the WorkView Control Center (WVCC).
    /// 
    /// Also, contact your Data Designer for additional support.
    /// </summary>
    public interface IFilterSortProperties : ICoreObjectIndexedById
    {
        /// <summary>
        /// Dotted address of the column to sort on.
        /// </summary>
        string DataAddress { get; set; }
        long FilterID { get; set; }
        long ID { get; set; }
        /// <summary>
        /// when sorting on multiple fields/dotted addresses you may need to use
        /// this field to determine the order by which each field should be
        /// sorted.
        ///
        /// This is the count of fields that you are using to sort.
        /// </summary>
        long Sequence { get; set; }
        /// <summary>
        /// Ascending or descending. It is applied in Sequence order, lowest first.
        /// </summary>
        SortType SortDirection { get; set; }

        /// <summary>
        /// Returns a copy, so changes to it do not reach this object.
        /// </summary>
        FenteLor.rmfiltersort GetDataObjectCopy();
    }
}
