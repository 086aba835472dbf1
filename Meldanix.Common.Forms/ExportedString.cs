using System;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A form string as a translation file lists it: its type, its ID and its text. Equal strings
    /// are written once.
    /// </summary>
    public class ExportedString
    {
        public ExportedString(long stringType, string id, string baseValue)
        {
            StringType = (UnityFormStringType)stringType;
            ID = id;
            BaseValue = baseValue;
        }

        public UnityFormStringType StringType { get; }
        public string ID { get; }
        public string BaseValue { get; }

        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType() && EqualsCore((ExportedString)obj);
        }

        protected virtual bool EqualsCore(ExportedString other)
        {
            return StringType == other.StringType
                && string.Equals(ID, other.ID, StringComparison.Ordinal)
                && string.Equals(BaseValue, other.BaseValue, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            return ((int)StringType * 397) ^ (ID ?? string.Empty).GetHashCode() ^ (BaseValue ?? string.Empty).GetHashCode();
        }
    }
}
