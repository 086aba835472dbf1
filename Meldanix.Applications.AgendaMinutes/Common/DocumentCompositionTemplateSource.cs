namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum DocumentCompositionTemplateSource {
        DocumentTemplate = 0,
        KeywordTable = 1,
        Property = 2,
        User = 3,
        StaticValue = 4,
        KeywordBased = 5,
        RelatedKeywordBased = 6,
        PropertyBased = 7,
    }
}
