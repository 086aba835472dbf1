// Stand-in for Aspose.Words' field nodes: the start and end marks of a field in a paragraph, with
// the field's type. Plain nodes: no field is updated.
namespace Aspose.Words.Fields
{
    public enum FieldType
    {
        FieldNone,
        FieldPage,
        FieldNumPages
    }

    public class FieldStart : Node
    {
        public FieldStart(Document doc, FieldType fieldType)
        {
            Document = doc;
            FieldType = fieldType;
        }

        public override NodeType NodeType => NodeType.FieldStart;

        public FieldType FieldType { get; }
    }

    public class FieldEnd : Node
    {
        public FieldEnd(Document doc, FieldType fieldType)
        {
            Document = doc;
            FieldType = fieldType;
        }

        public override NodeType NodeType => NodeType.FieldEnd;

        public FieldType FieldType { get; }
    }
}
