namespace Meldanix.Common.Core.Healthcare
{
    /// <summary>
    /// One column of a list's sort order: a chart metadata field, or a keyword type when
    /// KeywordTypeID is set, and its direction.
    /// </summary>
    public class SortColumn
    {
        public ChartMetaDataType Field { get; set; }

        public long KeywordTypeID { get; set; }

        public bool IsAscending { get; set; }

        public bool IsKeyword
        {
            get { return KeywordTypeID != 0; }
        }
    }
}
