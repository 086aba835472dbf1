// Stand-in for the SAP .NET Connector's data containers: structures, tables and functions that
// hold the values of their metadata's elements. Invoking a function needs the SAP system behind
// the destination, which this connector does not have.
using System;
using System.Collections;
using System.Collections.Generic;

namespace SAP.Middleware.Connector
{
    public interface IRfcDataContainer
    {
        int ElementCount { get; }

        /// <summary>The number of elements, as ElementCount; a table gives its row count.</summary>
        int Count { get; }

        RfcElementMetadata GetElementMetadata(int index);

        object GetValue(string name);

        string GetString(string name);

        void SetValue(string name, object value);

        IRfcStructure GetStructure(string name);

        IRfcTable GetTable(string name);
    }

    public interface IRfcStructure : IRfcDataContainer
    {
        RfcStructureMetadata Metadata { get; }
    }

    /// <summary>The rows of a table; the value members work on the current row.</summary>
    public interface IRfcTable : IRfcDataContainer, IEnumerable<IRfcStructure>
    {
        RfcTableMetadata Metadata { get; }

        int RowCount { get; }

        IRfcStructure this[int index] { get; }

        /// <summary>Adds an empty row and makes it current.</summary>
        void Append();

        /// <summary>Adds a copy of the row and makes it current.</summary>
        void Append(IRfcStructure row);
    }

    public interface IRfcFunction : IRfcDataContainer
    {
        RfcFunctionMetadata Metadata { get; }

        bool IsParameterActive(string name);

        void Invoke(RfcDestination destination);
    }

    internal abstract class RfcDataContainer : IRfcDataContainer
    {
        private readonly RfcContainerMetadata _metadata;
        private readonly object[] _values;

        protected RfcDataContainer(RfcContainerMetadata metadata)
        {
            _metadata = metadata;
            _values = new object[metadata.ElementCount];
            for (int i = 0; i < _values.Length; i++)
                _values[i] = metadata[i].CreateValue();
        }

        public int ElementCount
        {
            get { return _metadata.ElementCount; }
        }

        public int Count
        {
            get { return _metadata.ElementCount; }
        }

        public RfcElementMetadata GetElementMetadata(int index)
        {
            return _metadata[index];
        }

        public object GetValue(string name)
        {
            return _values[_metadata.IndexOf(name)];
        }

        public string GetString(string name)
        {
            return Convert.ToString(GetValue(name));
        }

        public void SetValue(string name, object value)
        {
            int index = _metadata.IndexOf(name);
            _values[index] = _metadata[index].ConvertValue(value);
        }

        public IRfcStructure GetStructure(string name)
        {
            return AsContainer<IRfcStructure>(name, RfcDataType.STRUCTURE);
        }

        public IRfcTable GetTable(string name)
        {
            return AsContainer<IRfcTable>(name, RfcDataType.TABLE);
        }

        private T AsContainer<T>(string name, RfcDataType dataType) where T : class
        {
            T value = GetValue(name) as T;
            if (value == null)
                throw new InvalidCastException(string.Format("Element {0} is not of type {1}", name, dataType));
            return value;
        }
    }

    internal class RfcStructure : RfcDataContainer, IRfcStructure
    {
        internal RfcStructure(RfcStructureMetadata metadata) : base(metadata)
        {
            Metadata = metadata;
        }

        public RfcStructureMetadata Metadata { get; private set; }

        /// <summary>Copies the values of the fields both structures have, by name.</summary>
        internal void CopyFrom(IRfcStructure source)
        {
            for (int i = 0; i < source.ElementCount; i++)
            {
                string name = source.GetElementMetadata(i).Name;
                for (int j = 0; j < ElementCount; j++)
                {
                    if (string.Equals(GetElementMetadata(j).Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        SetValue(name, source.GetValue(name));
                        break;
                    }
                }
            }
        }
    }

    internal class RfcTable : IRfcTable
    {
        private readonly List<RfcStructure> _rows = new List<RfcStructure>();

        internal RfcTable(RfcTableMetadata metadata)
        {
            Metadata = metadata;
            CurrentIndex = -1;
        }

        public RfcTableMetadata Metadata { get; private set; }

        public int ElementCount
        {
            get { return Metadata.LineType.ElementCount; }
        }

        public int Count
        {
            get { return _rows.Count; }
        }

        public int RowCount
        {
            get { return _rows.Count; }
        }

        /// <summary>
        /// This stub makes CurrentIndex internal and leaves it off IRfcTable. The SAP connector's
        /// IRfcTable lets callers get and set CurrentIndex to choose the current row.
        /// </summary>
        internal int CurrentIndex { get; set; }

        public IRfcStructure this[int index]
        {
            get { return _rows[index]; }
        }

        public void Append()
        {
            _rows.Add(new RfcStructure(Metadata.LineType));
            CurrentIndex = _rows.Count - 1;
        }

        public void Append(IRfcStructure row)
        {
            if (row == null)
                throw new ArgumentNullException(nameof(row));
            Append();
            _rows[CurrentIndex].CopyFrom(row);
        }

        public RfcElementMetadata GetElementMetadata(int index)
        {
            return Metadata.LineType[index];
        }

        public object GetValue(string name)
        {
            return CurrentRow.GetValue(name);
        }

        public string GetString(string name)
        {
            return CurrentRow.GetString(name);
        }

        public void SetValue(string name, object value)
        {
            CurrentRow.SetValue(name, value);
        }

        public IRfcStructure GetStructure(string name)
        {
            return CurrentRow.GetStructure(name);
        }

        public IRfcTable GetTable(string name)
        {
            return CurrentRow.GetTable(name);
        }

        public IEnumerator<IRfcStructure> GetEnumerator()
        {
            foreach (RfcStructure row in _rows)
                yield return row;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private RfcStructure CurrentRow
        {
            get
            {
                if (CurrentIndex < 0 || CurrentIndex >= _rows.Count)
                    throw new InvalidOperationException("The table has no current row");
                return _rows[CurrentIndex];
            }
        }
    }

    internal class RfcFunction : RfcDataContainer, IRfcFunction
    {
        internal RfcFunction(RfcFunctionMetadata metadata) : base(metadata)
        {
            Metadata = metadata;
        }

        public RfcFunctionMetadata Metadata { get; private set; }

        /// <summary>Every parameter of the function is active; an unknown name throws.</summary>
        public bool IsParameterActive(string name)
        {
            return GetElementMetadata(Metadata.IndexOf(name)) != null;
        }

        public void Invoke(RfcDestination destination)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            // This stub never reaches an SAP system: each call ends in the destination's
            // exception. The connector's Invoke instead runs the remote function and fills its
            // exporting and table parameters.
            throw destination.CannotConnect();
        }
    }
}
