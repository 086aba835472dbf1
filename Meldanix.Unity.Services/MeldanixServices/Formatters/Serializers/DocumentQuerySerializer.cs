/*
 * Turns a document query into one "DocumentQuery" element whose properties mix nested element
 * lists, comma-separated ID strings and plain values. Each nested collection goes through its own
 * FullSerializer: custom queries, date ranges, display fields, document ID ranges, keyword
 * records, keywords and sort fields. These serializers are created once in the constructor and
 * reused for every query. Document type groups, document types and note types are written as ID
 * strings by SerializeAsIDList.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
	internal class DocumentQuerySerializer : ItemSerializer<DocumentQuery>
	{
    private CustomQueryConstraintSerializer CustomQueryConstraintSerializer { get; }


    private DateRangeSerializer DateRangeSerializer { get; }

    private DisplayFieldSerializer DisplayFieldSerializer { get; }

    private IDRangeSerializer IDRangeSerializer { get; }

    private QueryKeywordRecordSerializer QueryKeywordRecordSerializer { get; }


    private QueryKeywordSerializer QueryKeywordSerializer { get; }


    private SortFieldSerializer SortFieldSerializer { get; }

    public DocumentQuerySerializer()
		{
			this.CustomQueryConstraintSerializer = new CustomQueryConstraintSerializer();
			this.DateRangeSerializer = new DateRangeSerializer();
			this.DisplayFieldSerializer = new DisplayFieldSerializer();
			this.IDRangeSerializer = new IDRangeSerializer();
			this.QueryKeywordSerializer = new QueryKeywordSerializer();
			this.QueryKeywordRecordSerializer = new QueryKeywordRecordSerializer();
			this.SortFieldSerializer = new SortFieldSerializer();

		}

		public override Meldanix.Types.Element Serialize(DocumentQuery item)
		{
			Meldanix.Types.Element element = new Meldanix.Types.Element("DocumentQuery");
			// Some property names differ from the query member they come from, such as
			// DocumentRanges for DocumentIdRanges, QueryRecords for KeywordRecords and SortBy for
			// SortByFields.
			element.Properties.Add("CustomQueries", this.CustomQueryConstraintSerializer.SerializeList(item.CustomQueries));
			element.Properties.Add("DateRanges", this.DateRangeSerializer.SerializeList(item.DateRanges));
			element.Properties.Add("DisplayField", this.DisplayFieldSerializer.SerializeList(item.DisplayFields));
			element.Properties.Add("Distinct", item.Distinct);
			element.Properties.Add("DocumentRanges", this.IDRangeSerializer.SerializeList(item.DocumentIdRanges));
			// Type groups, types and note types travel as comma-joined IDs, e.g. "10,11", not as
			// nested lists.
			element.Properties.Add("DocumentTypeGroups", this.SerializeAsIDList(item.DocumentTypeGroups));
			element.Properties.Add("DocumentTypes", this.SerializeAsIDList(item.DocumentTypes));
			element.Properties.Add("FullTextSearchString", item.FullTextSearchString);
			element.Properties.Add("QueryRecords", this.QueryKeywordRecordSerializer.SerializeList(item.KeywordRecords));
			element.Properties.Add("QueryKeywords", this.QueryKeywordSerializer.SerializeList(item.Keywords));
			element.Properties.Add("NoteTypes", this.SerializeAsIDList(item.NoteTypes));
			element.Properties.Add("SortBy", this.SortFieldSerializer.SerializeList(item.SortByFields));
			element.Properties.Add("TextSearchType", item.SearchType);
			return element;
		}
	}
}
