/*
 * Declares a cloneable, aliased join table wrapping a legacy JoinTable. Its columns are read by
 * name, added from a definition or by name and type with optional length, and checked with
 * Contains.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using System;

namespace Meldanix.WorkView.Core.Query
{
    internal interface IQueryJoinTable : ICloneable
    {
        JoinColumn this[string columnName] { get; }
        string Alias { get; }
        JoinTable JoinTable { get; }
        void AddColumn(ColumnDefinition cd);
        void AddColumn(string columnName, DataType columnType);
        void AddColumn(string columnName, DataType columnType, long columnLength);
        object Clone();
        bool Contains(string columnName);
    }
}
