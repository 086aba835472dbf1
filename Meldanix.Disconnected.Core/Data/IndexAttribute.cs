using System;
using System.Collections.Generic;

namespace Meldanix.Disconnected.Core.Data
{
    /// <summary>
    /// An index of a LINQ to SQL row type. DataContextHelper.CreateIndexes and DropIndexes read
    /// these from each mapped table's row type and name the index IDX_{table}_{Name}.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IndexAttribute : Attribute
    {
        /// <summary>An index over one column, named after that column.</summary>
        public IndexAttribute(string columnName)
            : this(columnName, new[] { columnName })
        {
        }

        /// <summary>An index over the given columns, named after them joined by underscores.</summary>
        public IndexAttribute(string[] columnNames)
            : this(string.Join("_", columnNames), columnNames)
        {
        }

        /// <summary>A named index over the given columns, in key order.</summary>
        public IndexAttribute(string name, params string[] columnNames)
        {
            Name = name;
            ColumnNames = new List<string>(columnNames);
        }

        public string Name { get; private set; }

        public IList<string> ColumnNames { get; private set; }
    }
}
