namespace Meldanix.Common.Forms
{
    /// <summary>
    /// Where the value of a keyword mapped onto an attached document comes from (the
    /// ufattachmapping row's sourcetype column).
    /// </summary>
    public enum AttachmentKeywordMappingType
    {
        None = 0,
        /// <summary>A form field; <see cref="AttachmentMappingSource.Field"/> and its ID name it.</summary>
        FormField = 1,
        Field = FormField,
        /// <summary>A fixed value, <see cref="AttachmentMappingSource.StaticValue"/>.</summary>
        StaticValue = 2,
        FixedValue = StaticValue,
        /// <summary>A keyword of the form's document; the source ID is its keyword type.</summary>
        OnBaseKeyword = 3,
        /// <summary>The form document's multi-instance keyword group of the mapped keyword type.</summary>
        OnBaseKeywordSet = 4,
        DocumentProperty = 5,
        FileName = 6,
        /// <summary>The next number of a key set; the source ID is the key set table.</summary>
        NextFileNumber = 7,
        CurrentDate = 8,
        CurrentDateAndTime = 9,
        SupportingDocumentType = 10,
        UnityFormDocumentId = 11,
        CommonKeyword = 12
    }
}
