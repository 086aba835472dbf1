/*
 * Translates the stored data type of an approval role's SQL token into the type its value is bound
 * with. Two parallel switches do this, one for the data layer's column kinds and one for OLE DB
 * types. Both fall back to a variable-length string type, so Undefined, String and any unnamed
 * number bind as text.
 */
using System.Data.OleDb;
using Meldanix.Data;

namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// Gives the type an approval role's SQL token is bound with: the data layer's column kind
    /// for compiled operations, the OLE DB type for statements run through OLE DB.
    /// </summary>
    public static class SQLParamTypeConverter
    {
        /// <summary>
        /// Each named kind except Undefined and String maps to the DataType of the same name.
        /// </summary>
        public static DataType ToDataType(SQLParamType paramType)
        {
            switch (paramType)
            {
                case SQLParamType.Integer: return DataType.Integer;
                case SQLParamType.StringFixedLength: return DataType.StringFixedLength;
                case SQLParamType.DateTimeOffset: return DataType.DateTimeOffset;
                case SQLParamType.DateTime: return DataType.DateTime;
                case SQLParamType.Currency: return DataType.Currency;
                case SQLParamType.FloatingPoint: return DataType.FloatingPoint;
                case SQLParamType.Numeric: return DataType.Numeric;
                case SQLParamType.Decimal: return DataType.Decimal;
                case SQLParamType.XML: return DataType.XML;
                case SQLParamType.Date: return DataType.Date;
                // Undefined (0), String (2) and any number outside the enum end here and bind as
                // strings.
                default: return DataType.String;
            }
        }

        public static OleDbType ToOleDbType(SQLParamType paramType)
        {
            switch (paramType)
            {
                // Integer binds as the 64-bit BigInt.
                case SQLParamType.Integer: return OleDbType.BigInt;
                case SQLParamType.StringFixedLength: return OleDbType.WChar;
                // DateTimeOffset and DateTime both bind as DBTimeStamp.
                case SQLParamType.DateTimeOffset: return OleDbType.DBTimeStamp;
                case SQLParamType.DateTime: return OleDbType.DBTimeStamp;
                case SQLParamType.Currency: return OleDbType.Currency;
                case SQLParamType.FloatingPoint: return OleDbType.Double;
                case SQLParamType.Numeric: return OleDbType.Numeric;
                case SQLParamType.Decimal: return OleDbType.Decimal;
                // XML binds as the long Unicode text type.
                case SQLParamType.XML: return OleDbType.LongVarWChar;
                case SQLParamType.Date: return OleDbType.DBDate;
                default: return OleDbType.VarWChar;
            }
        }
    }
}
