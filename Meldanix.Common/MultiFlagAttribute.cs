/*
 * Attribute allowed at most once per field, carrying a flag value and a column number that are
 * fixed in the constructor and exposed read-only.
 */
using System;

namespace Meldanix.Common
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class MultiFlagAttribute : Attribute
    {
        private long _column;
        private long _flagValue;

        public MultiFlagAttribute(long flagValue, long column)
        {
            _flagValue = flagValue;
            _column = column;
        }

        public long Column
        {
            get { return _column; }
        }

        public long FlagValue
        {
            get { return _flagValue; }
        }
    }
}
