using System;

namespace Meldanix.UserDefinedCustomQuery.Models.Enumerations
{
    /// <summary>
    /// Raw Flag Bits on Query
    /// </summary>
    public enum CustomQueryFlags : long
    {
        /// <summary>
        /// Values are single bits, so a query combines them by OR into RawFlags; for example
        /// AllowText | DropDown gives 0x82.
        /// </summary>
        AllowOffline = 0x00001,                 // Allow Search when Offline
        AllowText = 0x00002,                    // Allow Text Search
        AllowNearline = 0x00004,                // Allow Search Data on Nearline Storage
        AllowPrint = 0x00008,                   // Allow Print Operations on Results
        AllowCount = 0x00010,                   // Allow result counts from search
        UnaryOperator = 0x00020,                // Unary query (on/after/before)
        BinaryOperator = 0x00040,               // Binary query (between)
        DropDown = 0x00080,                     // Display document types in the drop down list
        HTML = 0x00100,                         // A Browser query
        Customized = 0x00200,                   // A customized browser query
        UseOrForDuplicates = 0x00400,           // Allow duplicate clauses when building the query
        DocumentType = 0x00800,                 // A Document Type query
        DocumentTypeGroup = 0x01000,            // An Document Type Group query
        Keyword = 0x02000,                      // An Keyword query
        WorkflowFilterOnly = 0x04000,           // Used only for filtering of tasks
        SortByDocumentType = 0x08000,           // Sort results by document type
        RestrictByDocumentType = 0x10000,       // Restrict results to users assigned Document Types
        FolderFilter = 0x20000,                 // When set, and this is a browser query, folder filtering will be allowed
        Distinct = 0x40000,                     // An extended query with 'Distinct' attribute
        FolderType = 0x80000,                   // Search for Folder Types
        SortByFolderType = 0x100000,            // Sort results by Folder Type
        RestrictByFolderType = 0x200000,        // Search for Folder Types
        FullText = 0x400000,                    //Legacy Full Text - obsolete now that it is same as keyword
        MobileReady = 0x800000,                 // When the query is to be used in a mobile query
        /// <summary>
        /// 0x1000000 is the highest bit in use; a new flag must take an unused power of two.
        /// </summary>
        UserDefined = 0x1000000,                // This is used on the old data modeled SearchConfiguration type
                                                // User defined queries do not have any bound tokens and any old
                                                // properties like the DocumentTypes do not form part of the query logic
        SearchTypeUdcAttributes = UserDefined,  // The query module's name for a user defined query searching attributes
    }

    /// <summary>
    /// General query types used to select query logic
    /// </summary>
    public enum CustomQueryType
    {
        /// <summary>
        /// Numbering starts at 1, so an unset value of 0 matches no member.
        /// </summary>
        DocumentType = 1,                       // Document Type based query
        DocumentTypeGroup = 2,                  // Document Type Group based query
        Keyword = 3,                            // Keyword query
        Custom = 4,                             // Custom Query
        HTMLDocumentType = 5,                   // HTML based Document Type query
        HTMLDocumentTypeGroup = 6,              // HTMLbased Document Type Group query
        HTMLKeyword = 7,                        // HTML based Keyword query
        FolderType = 8,                         // Folder type query
        HTMLFolderType = 9,                     // HTML based Folder Type query
        FullText = 10,                          // NO LONGER USED!   Full text Search legacy type ... no longer used
        HTMLFullText = 11,                      // NO LONGER USED
        UserDefined = 12,                       // User defined protocol
    }

    /// <summary>
    /// Date search type options
    /// </summary>
    public enum DateType : long
    {
        /// <summary>
        /// The day values 1 to 7 sit in the low bits and the period values are multiples of 0x100,
        /// so the two groups never share a number.
        /// </summary>
        None = 0x00000,                         // No Date Filter
        LastWeekday = 0x00001,                  // Last Weekday
        Yesterday = 0x00002,                    // Yesterday
        LastBusinessDay = 0x00003,              // Last Business Day
        Today = 0x00004,                        // Today
        FirstOfMonth = 0x00005,                 // First of the Month
        LastOfMonth = 0x00006,                  // Last of the Month
        SpecificDay = 0x00007,                  // Specified a Specific Day
        LastMonth = 0x00100,                    // Last Month
        CurrentMonth = 0x00200,                 // Month to date
        CurrentWeek = 0x00300,                  // Week to date
        MonthToDate = 0x00400,                  // Month to date
        YearToDate = 0x00500,                   // Year to date
        /// <summary>
        /// The LastN values read their count from IDocumentDate.Span; for example LastNDays with
        /// Span 3 covers three days.
        /// </summary>
        LastNDays = 0x00600,                    // Days of records
        LastNWeeks = 0x00700,                   // Weeks of records
        LastNMonths = 0x00800,                  // Months of records
    }

    /// <summary>
    /// Search result display token types
    /// </summary>
    public enum DisplayItemTokenType : long
    {
        /// <summary>
        /// Invalid is -1, so a default of zero is not Invalid either and matches no member.
        /// </summary>
        Invalid = -1,                           // Invalid protocol type
        Keyword = 1,                            // It is a keyword
        Attribute = 2,                          // It is a Document Type attribute
        WVAttribute = 3,                        // It is a Work View attribute
        KeywordType = Keyword,                  // The query module's name for a keyword type display item
    }

    /// <summary>
    /// The keyword operators
    /// </summary>
    public enum KeywordOperator : long
    {
        /// <summary>
        /// The members have no explicit values and are numbered from 0 in order, so inserting one
        /// renumbers those after it and changes the meaning of stored numbers.
        /// </summary>
        Equal,                                  // A is equal to B
        LessThan,                               // A is less than B
        GreaterThan,                            // A is greater than B
        LessThanEqual,                          // A is less than or equal to B
        GreaterThanEqual,                       // A is greater than or equal to B
        NotEqual,                               // A is not equal to B (to be determined, not used at this time)
        Literal,                                // Keep remainder of tokens as is ... literal
        IsNull,                                 // Keyword value is NULL
        In,                                     // A is in values B,D,...n
        NotIn                                   // A not in values B,D,...n
    }

    /// <summary>
    /// Keyword relationship tokens.
    /// </summary>
    public enum KeywordRelation : long
    {
        /// <summary>
        /// The members are numbered from 0 in order; a zero default therefore reads as And.
        /// </summary>
        And,                                    // Must compare to the next
        Or,                                     // Must compare to the next
        To                                      // Between two items
    }

    /// <summary>
    /// Result sort order options
    /// </summary>
    public enum SortOrder
    {
        /// <summary>
        /// Unknown is 0, so a default or freshly copied sort has no direction.
        /// </summary>
        Unknown,                                // Unknown sort order type
        Ascending,                              // Sort results ascending
        Descending                              // Sort results descending
    }

    /// <summary>
    /// QueryToken types
    /// </summary>
    /// <remarks>These are public as they appear in the Query Management user interface</remarks>
    public enum CustomQueryTokenType : long
    {
        /// <summary>
        /// These values appear in the management interface, so changing a number changes what
        /// existing configurations mean.
        /// </summary>
        Unknown = 0,                                // Unknown 
        FindTable = 1,                              // A table to start the search with
        SearchColumn = 2,                           // A search criteria column
        SearchJoinTable = 3,                        // A table used in search criteria
        ExternalJoinTable = 4,                      // A table to be included in the results
        ExternalJoinColumn = 5,                     // A column to join the table to the results list with
        Keyword = 6,                                // A keyword subclause
        SecurityKeyword = 7,                        // Security keyword permission clause
        Sort = 8,                                   // A sort protocol
        DisplayColumn = 9,                          // A display column protocol
        Hint = 10,                                  // A hint type
        SubClause = 11,                             // A generic subclause
        KeywordSubClause = 12,                      // A Keyword column search subclause
        GroupColumn = 13,                           // An output group by clause
        Filter = 14,                                // Where clause
        SortColumn = Sort,                          // The query module's name for a sort protocol
    }
}
