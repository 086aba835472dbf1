using Meldanix.Common.Core.WorkView;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView
{
    /// <summary>
    /// The data type of a WorkView stock attribute, whose ID the validation casts to
    /// <see cref="SystemAttributeType"/>. The IDs are those of the repository's stock attribute
    /// list (WVAttribute.StockAttributes): the object, class, active status and institution
    /// numbers, the created and revision dates, and the names.
    /// </summary>
    internal static class SystemAttributeTypeExtensions
    {
        public static Meldanix.WorkView.AttributeType GetDataType(this SystemAttributeType stockAttribute)
        {
            switch ((long)stockAttribute)
            {
                case 1:     // objectid
                case 4:     // classid
                case 55:    // activestatus
                case 56:    // institution
                    return Meldanix.WorkView.AttributeType.Integer;
                case 6:     // createddate
                case 53:    // revisiondate
                    return Meldanix.WorkView.AttributeType.DateTime;
                default:    // objectname, createdby, revisionby and the class names
                    return Meldanix.WorkView.AttributeType.Alphanumeric;
            }
        }
    }
}
