/*
 * Defines a fixed set of single-instance Oracle column types, each wrapping an OracleDbType from
 * the managed Oracle client and compared by identity rather than by the wrapped value.
 */
using Oracle.ManagedDataAccess.Client;
using System;

namespace Meldanix.Data.Oracle
{
    // Rough equivalent of System.Data.DbType, but for Oracle
    internal class OracleDataType : IEquatable<OracleDataType>
    {
        internal static OracleDataType Varchar2 { get; } = new OracleDataType(OracleDbType.Varchar2);
        internal static OracleDataType NVarchar2 { get; } = new OracleDataType(OracleDbType.NVarchar2);
        internal static OracleDataType Char { get; } = new OracleDataType(OracleDbType.Char);
        internal static OracleDataType NChar { get; } = new OracleDataType(OracleDbType.NChar);
        internal static OracleDataType Int32 { get; } = new OracleDataType(OracleDbType.Int32);
        internal static OracleDataType Int64 { get; } = new OracleDataType(OracleDbType.Int64);
        internal static OracleDataType Decimal { get; } = new OracleDataType(OracleDbType.Decimal);
        internal static OracleDataType Double { get; } = new OracleDataType(OracleDbType.Double);
        internal static OracleDataType DateWithTime { get; } = new OracleDataType(OracleDbType.Date);
        internal static OracleDataType TimeStampTZ { get; } = new OracleDataType(OracleDbType.TimeStampTZ);
        /// <summary>
        /// Shares OracleDbType.Date with DateWithTime but is a separate instance, so the two
        /// compare unequal even though their DbType matches.
        /// </summary>
        internal static OracleDataType DateOnly { get; } = new OracleDataType(OracleDbType.Date);
        internal static OracleDataType XmlType { get; } = new OracleDataType(OracleDbType.XmlType);


        /// <summary>
        /// Private, so the static properties are the only instances, which is what lets reference
        /// equality stand in for value equality.
        /// </summary>
        private OracleDataType(OracleDbType dbType)
        {
            DbType = dbType;
        }

        internal OracleDbType DbType { get; }

        public bool Equals(OracleDataType other)
        {
            if (other == null)
            {
                return false;
            }

            // Compares identity, not DbType: DateOnly.Equals(DateWithTime) is false although both
            // carry Date.
            return ReferenceEquals(this, other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as OracleDataType);
        }

        public override int GetHashCode()
        {
            // The object identity hash stays consistent with the reference comparison in Equals.
            return base.GetHashCode();
        }

        public static bool operator ==(OracleDataType firstType, OracleDataType secondType)
        {
            // Checking the left side here avoids calling Equals on null, and null == null yields
            // true.
            if (firstType is null)
            {
                return secondType is null;
            }

            return firstType.Equals(secondType);
        }

        public static bool operator !=(OracleDataType firstType, OracleDataType secondType)
        {
            return !(firstType == secondType);
        }
    }
}
