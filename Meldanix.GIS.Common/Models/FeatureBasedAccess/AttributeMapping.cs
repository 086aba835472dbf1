namespace Meldanix.GIS.Common.Models.FeatureBasedAccess
{
    /// <summary>
    /// Maps one attribute of a map layer to an OnBase keyword type or a WorkView class attribute,
    /// and says whether the value is imported, retrieved, filtered on or shown.
    /// </summary>
    public class AttributeMapping
    {
        public bool Import { get; set; }

        public bool Retrieve { get; set; }

        public bool IsFilterKeyword { get; set; }

        public bool IsDisplayKeyword { get; set; }

        /// <summary>
        /// The name of the layer attribute.
        /// </summary>
        public string MapAttribute { get; set; }

        public string OnBaseKeywordType { get; set; }

        public long OnBaseKeywordTypeId { get; set; }

        /// <summary>
        /// A keyword operator, by its number.
        /// </summary>
        public long KeywordOperator { get; set; }

        /// <summary>
        /// A keyword relation, by its number.
        /// </summary>
        public long KeywordRelation { get; set; }

        public long ClassAttributeId { get; set; }

        public string ClassAttributeName { get; set; }

        /// <summary>
        /// A value the keyword must contain, added to the query as a wildcard match.
        /// </summary>
        public string KeywordFilterValue { get; set; }

        /// <summary>
        /// Whether the mapping is a bound of a numeric range: its operator is greater-or-equal
        /// (the minimum) or less-or-equal (the maximum).
        /// </summary>
        public bool IsRangeTypeKeyword()
        {
            return KeywordOperator == (long)Meldanix.Keywords.KeywordOperator.GreaterThanEqual
                || KeywordOperator == (long)Meldanix.Keywords.KeywordOperator.LessThanEqual;
        }
    }
}
