namespace Meldanix.WorkView
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.WorkView.Internal;

    /// <summary>
    /// Results of a filter query; they can be enumerated as view data or read as generic data
    /// objects.
    /// </summary>
    public interface IQueryResults : System.Collections.Generic.IEnumerable<IViewData>, IEnumerable
    {
        GenericDataObjectList GenericDataObjectList { get; }
        /// <summary>
        /// Marks results that are produced through the Unity API.
        /// </summary>
        bool IsFromUnityApi { get; set; }

        /// <summary>
        /// Identify the class and object a query is run for.
        /// </summary>
        long BaseClassId { get; set; }
        long BaseObjectId { get; set; }

        /// <summary>Compress whenever possible. this only has an impact on LOB strings (ex: memo fields). 
        /// If provided a dotted address that ends in an undotted attribute, this flag should be used.</summary>
        bool Compress { get; set; }
        int Count { get; }
        /// <summary>
        /// Says whether the results may be edited.
        /// </summary>
        bool Editable { get; set; }
        IFilter Filter { get; }
        /// <summary>
        /// True when the filter shows an association between objects of the same class; the details
        /// are in SameClassAssociationFilterQueryInformation.
        /// </summary>
        bool FilterIsDisplayingSameClassAssociation { get; }
        ICoreObjectList<IFilterViewAttribute> FilterViewAttributes { get; set; }
        bool IsAssociation { get; }
        bool ObjectIDIsRequested { get; set; }
        /// <summary>
        /// Flags object IDs that need extra handling when results are written.
        /// </summary>
        bool ObjectIDMayRequireSpecialAttention { get; set; }
        /// <summary>
        /// ID of the class that result objects are opened as.
        /// </summary>
        long OpenAsClass { get; }
        ISameClassAssociationFilterQueryInformation SameClassAssociationFilterQueryInformation { get; }
        ISession Session { get; }
        /// <summary>
        /// When set, text field values may be shortened in the results.
        /// </summary>
        bool TruncateTextFields { get; set; }
        IClass WVClass { get; }


        /// <summary>
        /// Raw column values for each row, keyed by column name.
        /// </summary>
        IList<Dictionary<string, object>> ColumnsList { get; }

        /// <summary>
        /// Dotted addresses that must be loaded for this query but are not shown as columns.
        /// </summary>
        IList<string> TransientRequiredAddresses { get; set; }

        /// <summary>
        /// The two attributes that make up an association; they are only meaningful when
        /// IsAssociation is true.
        /// </summary>
        long AssociationAttributeID { get; }
        long OtherAssociationAttributeID { get; }

        /// <summary>
        /// Adds a column by display name; its values are then set per row through
        /// UpdateColumnValue.
        /// </summary>
        void AddColumn(string displayName, AttributeType type);

        /// <summary>
        /// If the attribute is a multi address, only the first can be used.
        /// If the attribute is a complex attribute (returns True to AttributeType.ImplicitlyContainsData), it can be either gotten as a serialized blob directly, or its members can be used.
        /// If the attribute is a clob (complex filter select only), it can not be used.
        /// </summary>
        IEnumerator<IViewData> GetEnumerator();

        /// <summary>
        /// Reads results one at a time, advancing the position shared by the other GetNext methods.
        /// </summary>
        GenericDataObject GetNextGenericDataObject();

        //Returns as many GenericDataObjects as is in between the top left corner item and maxResults.
        GenericDataObjectList GetNextGenericDataObjects(long maxResults);

        [Obsolete("get another bulk viewdata, get rid of filerows().")]
        IViewData GetNextViewData();

        /// <summary>
        /// Moves the cursor forward by count rows and returns the rows passed over.
        /// </summary>
        GenericDataObjectList MoveNext(long count);
        /// <summary>
        /// With the default of -1, no maximum is passed in.
        /// </summary>
        List<long> ToIDList(long maxResults = -1);
        /// <summary>
        /// The row is a zero-based position; the column is found by its display name.
        /// </summary>
        void UpdateColumnValue(int row, string displayName, object value);

        /// <summary>This is a replacement for the Filter/WVAPI use of GetViewableAttributes.</summary>
        bool ShouldViewAttributeBeIncludedInResults(string dottedAddress);

        /// <param name="context">WorkView flags that impact display column creation</param>
        /// <remarks>All previous behavior + IsSubReport is filtered out if not client execution</remarks>
        ICoreObjectList<IFilterDisplayColumn> GetDisplayColumns(FilterExecutionContext context);

        /// <summary>
        /// Checks an ID taken from an association attribute before it is used.
        /// </summary>
        bool IsAssociatedObjectIDValueValid(object id);
    }

    /// <summary>
    /// Cursor form of the results; the bulk read methods depend on SetupBulkReads having been
    /// called first.
    /// </summary>
    public interface IQueryResultsCursor : IQueryResults, IEnumerable<IViewData>, IEnumerable
    {
        /// <summary>
        /// Bulk reads return items from the batch prepared by SetupBulkReads.
        /// </summary>
        GenericDataObject GetNextBulkGenericDataObject();
        IViewData GetNextBulkViewData();
        GenericDataObject GetNextGenericDataObject();
        GenericDataObjectList GetNextGenericDataObjects(long maxResults);
        /// <summary>
        /// Returns the next row as raw column values without building a view data object.
        /// </summary>
        Dictionary<string, object> GetNextRawValue();
        IViewData GetNextViewData();
        GenericDataObjectList MoveNext(long count);

        /// <summary>In SetupBulkReads, if count is zero, it will fetch *all* items.</summary>
        void SetupBulkReads(long count);
    }
}
