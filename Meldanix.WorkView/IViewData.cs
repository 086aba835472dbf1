namespace Meldanix.WorkView
{
    /// <summary>
    /// This is a convenience object for holding data for a specific row. It is an enrichment over the GenericDataObject object. It has the ability to lookup properties of the loaded object or its class.
    /// </summary>
    public partial interface IViewData
    {
        /// <summary>
        /// The indexer reads a column by name; check ContainsColumn first when the column may be
        /// absent.
        /// </summary>
        object this[string columnName] { get; }
        string CompositeKey { get; }
        /// <summary>
        /// The display class and object IDs can be set, so the shown object may differ from the
        /// row's own ID.
        /// </summary>
        long DisplayClassID { get; set; }
        long DisplayObjectID { get; set; }
        long ID { get; }
        bool ObjectHasBeenResolved { get; }
        ISession Session { get; }

        /// <summary>
        /// Maps a key to a list of external attribute IDs related to the editor view.
        /// </summary>
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<long>> MapOfEditorViewRelatedOdbcExternalAttributeIds { get; set; }
        string Prefix { get; set; }

        /// <summary>
        /// Compares this row with another on the value found at the given data address, for sorting
        /// rows.
        /// </summary>
        int CompareTo(IViewData otherViewData, string dataAddress);
        bool ContainsColumn(string columnName);
        void CopyValuesTo(System.Collections.Generic.IEnumerable<IAttributeValue> attributes);
        IClass GetClass();
        object GetExternalFieldValueBy(string dottedAddress);
        /// <summary>
        /// This overload returns defaultValue instead of an object when the address gives no value.
        /// </summary>
        string GetExternalFieldValueBy(string dottedAddress, string defaultValue);
        /// <summary>
        /// Gets the field by its numeric index. 
        /// </summary>
        /// <param name="columnIndex">Index of the column.</param>
        /// <returns></returns>
        /// <remarks>Indices start at 0 for consistency with .NET collections.</remarks>
        /// <exception cref="System.ArgumentOutOfRangeException">Column index out of range.</exception>
        object GetFieldValueBy(int columnIndex);

        /// <summary>
        /// Gets the field by dotted address. 
        /// </summary>
        /// <param name="dottedAddress">The dotted address like A0R2A1.</param>
        /// <returns></returns>
        object GetFieldValueBy(string dottedAddress);
        /// <summary>
        /// The string form of GetFieldValueBy, returning defaultValue when the address gives no
        /// value.
        /// </summary>
        string GetFieldValueBy(string dottedAddress, string defaultValue);
        Meldanix.Data.Legacy.GenericDataObject GetResultDataObjectFromViewData();
        /// <summary>
        /// Loads the full object unless narrower GetObjectFlags are passed.
        /// </summary>
        IObject GetObject(GetObjectFlags getObjectFlags = GetObjectFlags.Full);
        /// <summary>
        /// Resolves the numeric object ID that matches CompositeKey.
        /// </summary>
        long ResolveIDForCompositeKey();
        /// <summary>
        /// A maxTextLength of -1 is the default; indent starts at 0.
        /// </summary>
        string ToExternalXML(long indent = 0, int maxTextLength = -1);
        string ToJSON();
        /// <summary>
        /// Converts entire ViewData to a list of Tuple objects. Tuple is 
        /// (dotted address, data)
        /// </summary>
        /// <returns><para>Entire ViewData as a list of Tuples.</para></returns>
        System.Collections.Generic.List<System.Tuple<string, string>> ToList();
        string ToXML(XMLStyle xmlStyle);

        /// <summary>
        /// Attempts to get field value by dotted address.
        /// </summary>
        /// <param name="dottedAddress">The dotted address like A0R2A1.</param>
        /// <param name="value">the returned value.</param>
        /// <returns><c>true</c> if found; otherwise, false.</returns>
        bool TryGetFieldValueBy(string dottedAddress, out object value);

        /// <summary>
        /// These GetValue overloads read by alias, and the type of defaultValue picks the return
        /// type.
        /// </summary>
        string GetValue(string alias, string defaultValue);
        System.DateTime GetValue(string alias, System.DateTime defaultValue);
        long GetValue(string alias, long defaultValue);
        /// <summary>
        /// Resolves transient values that depend on the view items.
        /// </summary>
        void ResolveViewItemTransients();

        Meldanix.Data.Legacy.GenericDataObject GetResultDataObject { get; }
    }
}
