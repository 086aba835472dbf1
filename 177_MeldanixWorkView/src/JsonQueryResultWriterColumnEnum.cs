namespace Meldanix.WorkView
{
    /// <summary>
    /// Column keys for the JSON query result writer; the order decides the numbers.
    /// </summary>
    public enum JsonQueryResultWriterColumnEnum
    {
        /// <summary>
        /// Values are implicit from 0, so add new entries only at the end.
        /// </summary>
        DisplayColumnId,
        DataAddress,
        DottedAddress,
        DisplayText,
        Width,
        DataType,
        RelatedClassId,
        RelatedFilterId,
        AttributeName,
        Hidden,
        ReadOnly,
        Required,
        MaxLength,
        ParentDatasetId,
        DatasetId,
        Mask,
        RelatedDisplayDataType,
        SortSequence,
        SortDirection,
        HorizontalAlignment,
        OverrideApplied,
        MaskPlaceholder,
        LiveUpdate,
        LiveUpdateSources,
        SpecifyFloatPrecision,
        DisableCreateFromLookup,
        DisableRelationshipTypeAhead,
        /// <summary>
        /// relates to the new ShowAsFilter flag.
        /// </summary>
        ShowAsFilter,
        IsMultiAttributeAutocomplete,
        NamedAddress,
        StoreMaskCharacters
    }
}
