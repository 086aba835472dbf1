/*
 * Column identifiers for a JSON query-result writer; members up to StoreMaskCharacters take
 * implicit values 0 to 30 in declaration order.
 */
namespace Meldanix.WorkView
{
    public enum JsonQueryResultWriterColumnEnum
    {
        /// <summary>
        /// Implicit values count from 0, so for example DisplayColumnId is 0, Hidden is 9 and
        /// ShowAsFilter is 27.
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
        /// <summary>
        /// StoreMaskCharacters is 30, the last implicit value; a member inserted above shifts every
        /// later implicit value by one, and one appended here without a number would take 31 and
        /// share it with AttributeType.
        /// </summary>
        StoreMaskCharacters,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AttributeType = 31,
        ColClassID = 32,
        ColIsReadOnly = 33,
        ColName = 34,
        ColumnAlignment = 35,
        DsID = 36,
        DsParentID = 37,
        EditableColAttribType = 38,
        EditableColFilID = 39,
        EditableColIsHidden = 40,
        EditableColIsLocked = 41,
        FullName = 42,
        Heading = 43,
        ID = 44,
        IsColCompositeClass = 45,
        IsFloat = 46,
        IsHidden = 47,
        IsHyperText = 48,
        IsMediaResource = 49,
        IsTransient = 50,
        NegativeShavingMask = 51,
        RecalculatesOnChange = 52,
        Sort = 53,
        /// <summary>
        /// Explicit values run from 31 to 54 without gaps, so the next free number is 55.
        /// </summary>
        ViewAttributeID = 54,
    }
}
