namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Kind of operation item; the schema builders filter items by this value.
    /// </summary>
    public enum EISFieldType : long
    {
        None = 0,
        InternalElement = 1,
        Keyword = 2,
        MIKG = 3,
        SIKG = 4,
        UnityFormField = 5,
        EFormField = 6,
        UnityFormRepeater = 7,
        DisplayColumn = 8,
        WorkViewAttribute = 9,
        UserConstraint = 10,
        WVDisplayColumn = 11,
        UnityNestedTable = 12,
        UnityNestedSubTable = 13,
        WVClass = 14,
        WVRelatedClass = 15,
        EFormRepeatedField = 16,
        // The web services publishing's (061) names of the same op item kinds.
        Field = UnityFormField,
        RepeaterFieldContainer = UnityFormRepeater,
        NestTableFieldContainer = UnityNestedTable,
        NestedTableInstance = UnityNestedSubTable,
        StandAloneField = EFormField,
        RepeatedSection = EFormRepeatedField,
        SingleKeywordGroup = SIKG,
        SingleInstanceKeywordGroup = SIKG,
        MultiInstanceKeywordGroup = MIKG,
        KeywordType = Keyword,
        Attribute = WorkViewAttribute,
        FilterUserConstraint = UserConstraint,
        // A custom query's document data field (document properties, as opposed to keyword
        // display columns); no caller or data gives its number, so it takes the next one.
        DocumentDataField = 17,
    }
}
