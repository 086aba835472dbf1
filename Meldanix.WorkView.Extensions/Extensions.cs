namespace Meldanix.WorkView.Extensions
{
    /// <summary>
    /// Helpers on WorkView attribute definitions.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// True for the attribute type whose values are stored encrypted.
        /// </summary>
        public static bool IsEncrypted(this AttributeType type)
        {
            return type == AttributeType.EncryptedAlphanumeric;
        }

        /// <summary>
        /// True for the attribute types that hold a number: the integers, currency, float and
        /// decimal.
        /// </summary>
        public static bool IsNumericType(this AttributeType type)
        {
            switch (type)
            {
                case AttributeType.ShortInt:
                case AttributeType.LargeInt:
                case AttributeType.Currency:
                case AttributeType.Float:
                case AttributeType.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for the attribute types that hold text: alphanumeric, text, formatted text and
        /// encrypted alphanumeric.
        /// </summary>
        public static bool IsStringType(this AttributeType type)
        {
            switch (type)
            {
                case AttributeType.Char:
                case AttributeType.Text:
                case AttributeType.FormattedText:
                case AttributeType.EncryptedAlphanumeric:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for an alphanumeric longer than 256 characters, whose text is kept out of the row
        /// in the separate text table.
        /// </summary>
        public static bool IsLongTextAttribute(AttributeType type, long dataLen)
        {
            return type == AttributeType.Char && dataLen > 256;
        }

        /// <summary>
        /// The prefix of an attribute's column in the class's instance table, before the attribute
        /// ID: documents, relations, memo text, formatted text and encrypted alphanumerics point
        /// into their side tables (dk, fk, mk, ft, ea), as does a long alphanumeric (tk, the text
        /// table); every other attribute keeps its value in an attr column.
        /// </summary>
        public static string AttributePrefix(AttributeType type, bool isLongChar)
        {
            switch (type)
            {
                case AttributeType.Document:
                    return "dk";
                case AttributeType.Relation:
                    return "fk";
                case AttributeType.Text:
                    return "mk";
                case AttributeType.FormattedText:
                    return "ft";
                case AttributeType.EncryptedAlphanumeric:
                    return "ea";
                case AttributeType.Char:
                    return isLongChar ? "tk" : "attr";
                default:
                    return "attr";
            }
        }

        /// <summary>
        /// The attribute's column prefix (see AttributePrefix(AttributeType, bool)).
        /// </summary>
        public static string AttributePrefix(this IAttribute attribute)
        {
            return AttributePrefix(attribute.Type, attribute.IsLongTextAttribute);
        }

        /// <summary>
        /// The database type of the attribute's column.
        /// </summary>
        public static Meldanix.Data.DataType AttributeDataType(this IAttribute attribute)
        {
            return attribute.DBType;
        }

        /// <summary>
        /// The column prefix of a stored attribute row (see AttributePrefix(AttributeType, bool)).
        /// </summary>
        public static string AttributePrefix(this FenteLor.rmattribute attribute)
        {
            AttributeType type = (AttributeType)attribute.datatype;
            return AttributePrefix(type, IsLongTextAttribute(type, attribute.datalength));
        }

        /// <summary>
        /// The database type of a stored attribute row's column, as the WorkView attribute's DBType
        /// gives it.
        /// </summary>
        public static Meldanix.Data.DataType AttributeDataType(this FenteLor.rmattribute attribute)
        {
            switch ((AttributeType)attribute.datatype)
            {
                case AttributeType.Boolean:
                    return Meldanix.Data.DataType.Boolean;
                case AttributeType.Float:
                    return Meldanix.Data.DataType.Double;
                case AttributeType.Date:
                case AttributeType.DateTime:
                    return Meldanix.Data.DataType.DateTime;
                case AttributeType.Alphanumeric:
                    return attribute.datalength > 256 ? Meldanix.Data.DataType.Long : Meldanix.Data.DataType.String;
                case AttributeType.Currency:
                    return Meldanix.Data.DataType.Decimal;
                default:
                    return Meldanix.Data.DataType.Long;
            }
        }
    }
}
