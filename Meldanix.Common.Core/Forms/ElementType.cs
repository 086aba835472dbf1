namespace Meldanix.Common.Core.Forms
{
    /// <summary>
    /// What an HTML form field stands for, read from its name by <see cref="HTMLUtil.GetKeyControl"/>.
    /// The post data parser (HTMLServices), the form renderer (HtmlFormRenderer) and the mobile
    /// custom query check name the same kinds differently; those names are aliases of one value:
    /// a keyword field named by its keyword type's name ("OBKey_Name_n") is ElementTypeKeyword,
    /// CharacterKeyword or TextArea; one named by its keyword type's number ("OBKey__id_n") is
    /// ElementTypeHiddenKeyword, NumericKeyword or Number.
    /// </summary>
    public enum ElementType
    {
        /// <summary>A field the product does not read: no OB name (a workflow property or the form author's own field).</summary>
        ElementTypeNone = 0,

        /// <summary>A keyword field named by its keyword type's name: OBKey_Name_n.</summary>
        ElementTypeKeyword = 1,
        CharacterKeyword = ElementTypeKeyword,
        TextArea = ElementTypeKeyword,

        /// <summary>A keyword field named by its keyword type's number: OBKey__id_n.</summary>
        ElementTypeHiddenKeyword = 2,
        NumericKeyword = ElementTypeHiddenKeyword,
        Number = ElementTypeHiddenKeyword,

        /// <summary>The comparison operator of a keyword field (=, &lt;, &gt;, ...): OBKeyOp_ followed by the keyword field's name part.</summary>
        ElementTypeKeywordOperation = 3,

        /// <summary>The joining of a keyword field to the next (AND, OR, TO): OBKeyFlow_ followed by the keyword field's name part.</summary>
        ElementTypeKeywordFlowParam = 4,

        /// <summary>The document date: OBDocumentDate.</summary>
        ElementTypeDate = 5,
        Date = ElementTypeDate,

        /// <summary>The start of a date range: OBFromDate.</summary>
        ElementTypeFromDate = 6,

        /// <summary>The end of a date range: OBToDate.</summary>
        ElementTypeToDate = 7,

        /// <summary>The full text search string: OBFullText.</summary>
        ElementTypeFullTextSearch = 8,

        /// <summary>A button that decides the form result: OBBtn_Yes, OBBtn_OK, OBBtn_Save..., OBBtn_No, submit.</summary>
        ElementTypeFormResult = 9,

        /// <summary>Another page field or button: OBBtn_..., OBDocumentType, OBDocTypeName, OBRevisionComment, OBWeb_..., OBToken.</summary>
        ElementTypePage = 10,

        /// <summary>A system property the server fills in: OBProperty_Name, or OBProperty_Name_n for its n-th value.</summary>
        ElementTypeGlobalProperty = 11,
        SystemProperty = ElementTypeGlobalProperty,

        /// <summary>A custom query button that runs a search: OBBtnCQid or OBBtn_CQid.</summary>
        ElementTypeSearch = 12,
    }
}
