namespace Meldanix.Common.Core.Forms
{
    /// <summary>
    /// How a posted field's name is read when the post data is taken as workflow properties
    /// (<see cref="HTMLUtil.GetKeyIdentifierStyle"/>).
    /// </summary>
    public enum HtmlKeywordIdType
    {
        /// <summary>A field the product fills or reads itself (keywords, dates, system properties, page fields).</summary>
        IdTypeNone = 0,

        /// <summary>A button: OBBtn_... or submit.</summary>
        IdTypePage = 1,

        /// <summary>A field with no OB name: a user (workflow) property.</summary>
        IdTypeProperty = 2,
    }
}
