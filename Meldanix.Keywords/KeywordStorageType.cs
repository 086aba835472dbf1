namespace Meldanix.Keywords
{
    /// <summary>
    /// Invalid at 0 is the default value of an unset field.
    /// </summary>
    public enum KeywordStorageType : long
    {
        Invalid = 0L,

        SingleInstance = 1L,

        MultiInstance = 2L,

        StandAlone = 3L,
        AndList = 4,
        BigString = 5,
        Clob = 6,
        Compound = 7,
        CrossTabledMultiValueField = 8,
        DBView = 9,
        Database = 10,
        Date = 11,
        Dynamic = 12,
        DynamicSingle = 13,
        Field = 14,
        Flat = 15,
        Folder = 16,
        FolderLevel = 17,
        Freeform = 18,
        Group = 19,
        IndexField = 20,
        IndexRecord = 21,
        InstanceData = 22,
        KT = 23,
        KeywordRecordMultiDistinct = 24,
        KeywordSetRecord = 25,
        Multi = 26,
        MultiGroup = 27,
        MultiRecord = 28,
        MultiType = 29,
        MultiValue = 30,
        Multiple = 31,
        MultipleKeywordRecord = 32,
        Multivalue = 33,
        NonStandardType = 34,
        Record = 35,
        RecordBased = 36,
        Reference = 37,
        Repeatable = 38,
        Repeated = 39,
        RestrictedType = 40,
        Retained = 41,
        SeriesFixed = 42,
        Single = 43,
        SingleKeywordRecord = 44,
        SingleValue = 45,
        Standard = 46,
        StandardType = 47,
        Static = 48,
        Table = 49,
        Text = 50,
        Tracked = 51,
        ExternalLink = 52,
        NonKeyword = 53,
        KeywordStorageTypeMultiple = MultiInstance,
        MultipleKeywordType = MultiInstance,
        Independent = MultiInstance,
        SingleKeywordType = SingleInstance,
        KeywordStorageTypeSingle = SingleInstance,
        MultiInstanceKeyGroup = MultiInstance,
        MultipleInstance = MultiInstance,
        MultipleInstanceRecord = MultiInstance,
        SingleInstanceKeyGroup = SingleInstance,
        SingleInstanceRecord = SingleInstance,
        Standalone = StandAlone,
        StandaloneKeywordType = StandAlone,
        // Document composition's name for the record of standalone keywords.
        Unique = StandAlone,
        Unknown = Invalid,
        /// <summary>
        /// The workflow, form and integration callers name the three record kinds by role: the
        /// record of standalone keywords, a single instance keyword group, a multi instance group.
        /// </summary>
        SingleInstanceAllStandalone = StandAlone,
        CrossReferenceKeys = StandAlone,
        Keyword = StandAlone,
        ManualEntry = StandAlone,
        Document = StandAlone,
        SingleInstanceInstanceSpecific = SingleInstance,
        LinkedKeys = SingleInstance,
        Subfield = SingleInstance,
        Selectable = SingleInstance,
        MultiInstanceInstanceSpecific = MultiInstance,
        MultiInstanceRecord = MultiInstance,
        PrimaryKey = MultiInstance,
        Sheet = MultiInstance,
        Array = MultiInstance,
        MultipleValues = MultiInstance,
        KeywordList = MultiInstance,
        // DocTrackChecklistItem's names: a stand-alone keyword (one keyword, no record), and a
        // single-instance group (one record holding several keywords).
        SingleKeywordAndSingleRecord = StandAlone,
        SingleRecordMultipleKeywords = SingleInstance,
        None = Invalid,
        // The forms' keyword copy names the record kinds by what they hold: a single instance
        // group (one value a type), the stand-alone keywords (every value a type may have), and
        // the multi instance group (a combo of keywords repeated as whole records).
        SingleKeyword = SingleInstance,
        MultipleKeyword = StandAlone,
        MultipleKeywordCombo = MultiInstance,
        // The record kinds of the document's last-page and information keywords, named by the
        // compatibility element providers; no caller or data gives their numbers (53 is taken).
        DocumentLastPage = 54,
        DocumentInformation = 55,
        // Keywords stored on the document's own table row, one record a type (HTMLServices puts
        // every posted value of such a type into instance 1); no source gives its number.
        OnTable = 56,
        // The form adapter's names: standalone keywords (a type may hold several values, added),
        // the single instance group (one value a type, replaced), and the multi instance group
        // (rows, matched by their values; a stored one has an ID).
        OccurrenceCanChange = StandAlone,
        SingleOccurrence = SingleInstance,
        UniqueOccurrence = MultiInstance,
        MetaField = MultiInstance,
        // The disconnected core's names: by the table its records are kept in (keywords alone,
        // one record a group, a group's instances in columns) and by how many keywords go to how
        // many records (a stand-alone keyword is stored under record -1, a single instance group
        // under 0, each multi instance record under its own number).
        KeywordTable = StandAlone,
        KeywordRecordTable = SingleInstance,
        ColumnStoredKeywordRecordTable = MultiInstance,
        OneToOne = StandAlone,
        ManyToOne = SingleInstance,
        ManyToMany = MultiInstance,
        StandAloneKeywordRecord = StandAlone,
        // The synchronizer's record that collects keywords freely (the stand-alone one).
        Autofill = StandAlone,
        // The workflow core's names for the three record kinds (notifications, match keyword to
        // user name); traditional attributes are the stand-alone keywords on the document.
        SingleInstanceKeyword = SingleInstance,
        SingleInstanceKeywordGroup = SingleInstance,
        MultiInstanceKeyword = MultiInstance,
        MultiInstanceKeywordGroup = MultiInstance,
        StandaloneKeyword = StandAlone,
        TraditionalAttributes = StandAlone,
        // The batch indexing's names: a group whose keywords are gathered into one record (the
        // single instance group), a group that takes one record per row (the multi instance
        // group), and the stand-alone keywords, one row each.
        Auto = SingleInstance,
        Block = MultiInstance,
        Row = StandAlone,
        // The mobile keyword module's names: stand-alone keyword values, walked type by type, and
        // the multi instance group's records of several segments, walked record by record.
        Value = StandAlone,
        MultiSegment = MultiInstance,
        // The batch indexing's short name of the single instance keyword group.
        Sik = SingleInstance,
        // The document packets' name of a keyword group whose records hold one keyword of every
        // type in the group (each missing type is filled with a blank keyword).
        Set = SingleInstance,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Chunk = 57,
        IndexedRecord = 58,
        Simple = 59,
        System = 60,
        // The document import's names for a child record's kinds: the single instance group and
        // the stand-alone keywords, whose values it replaces.
        Integer = SingleInstance,
        DateTime = StandAlone,
        // The scanning pipeline's names (041 bar code processor and scan storage): the single
        // instance (shared index) group, whose keywords are listed flat, and the multi instance
        // group, whose keywords go to a record of their own.
        SharedIndexKeywordGroup = SingleInstance,
        KeywordGroup = MultiInstance,
        MultiKeywordRecord = MultiInstance,
    }
}
