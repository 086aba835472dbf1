namespace Meldanix.WorkView
{
    /// <summary>
    /// Association type enum for <see 
    /// cref="Meldanix.WorkView.AttributeDefinition"/>.
    /// </summary>
    public enum AssociationType
    {
        /// <summary>
        /// Numbering starts at 1, so a default zero value is not a named association type.
        /// </summary>
        Class = 1,

        Filter = 2,

        Eform = 3,

        UnityForm = 4,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ClassAssociation = 5,
        DocumentClassType = 6,
        EForm = 7,
        FilterAssociation = 8,
        Form = 9,
        SecondaryForm = 10,
        SecondaryLongForm = 11,
        Annotation = 12,
        // Other names 120's WVClass gives the types above: class associations, and the form
        // associations (Compose, Edit) that it sequences in one list with Form and Annotation.
        ClassOne = Class,
        Compose = Form,
        Edit = Annotation,
        // The names 120's document type associations give their kinds: electronic and Unity form
        // links are the types above; document type and keyword set links take unused numbers.
        EFormDocTypeAssociation = Eform,
        UnityFormAssociation = UnityForm,
        DocumentTypeAssociation = 13,
        KeywordSetAssociation = 14,
        // The names the workflow validations give a document type association and its filter
        // (list view) association.
        DocTypeType = DocumentTypeAssociation,
        FilterType = Filter,
        ListView = Filter,
        // The kinds of document type associations the WorkView filter constraints and the workflow
        // document import look for: a filter's document type constraint takes an unused number, and
        // an uploading association is a class's document type association.
        WorkView = 15,
        Uploading = DocumentTypeAssociation,
        // The canvas WorkView service's name for a document type association made by keyword
        // criteria (the keyword set association).
        ByKeywordCriteria = KeywordSetAssociation,
    }
}
