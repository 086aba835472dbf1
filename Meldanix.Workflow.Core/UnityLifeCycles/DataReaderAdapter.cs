/*
 * Presents three different row sources through one read interface. Each constructor captures the
 * given source in five delegates, and every public member simply invokes one of them. The source
 * chosen at construction therefore fixes how the object behaves for its whole lifetime, and the
 * object holds no state of its own beyond those delegates.
 */
using System;
using System.Data;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.UnityLifeCycles
{
    public class DataReaderAdapter : IDataReaderAdapter
    {
        #region Members
        /// <summary>
        /// Every constructor assigns all five of these, so none is left unset after construction.
        /// </summary>
        private readonly Func<int> _fnFieldCount;
        private readonly Func<string, object> _fnGetValue;
        private readonly Func<int, bool> _fnIsDBNull;
        private readonly Func<int, string> _fnGetName;
        private readonly Func<int, string> _fnGetString;
        #endregion

        #region Constructors
        public DataReaderAdapter(IDataReader dataReader)
        {
            Guard.VerifyArgumentNotNull(dataReader, nameof(dataReader));
            _fnFieldCount = () => dataReader.FieldCount;
            _fnGetValue = name => dataReader[name];
            _fnIsDBNull = index => dataReader.IsDBNull(index);
            _fnGetName = index => dataReader.GetName(index);
            _fnGetString = index => dataReader.GetString(index);
        }
        
        public DataReaderAdapter(IDisposableResults result)
        {
            Guard.VerifyArgumentNotNull(result, nameof(result));
            _fnFieldCount = () => result.FieldCount;
            // Scans the ordinals 0 to FieldCount-1 for the first column whose name matches while
            // ignoring case, then reads that ordinal. For columns "Id" and "NAME", this["name"]
            // reads ordinal 1. First throws InvalidOperationException when no column matches.
            _fnGetValue = name => result.DataRecord.GetValue(Enumerable.Range(0, result.FieldCount).First(i => string.Equals(result.GetName(i), name, StringComparison.OrdinalIgnoreCase)));
            // A column counts as null here only when the record's value is a null reference.
            _fnIsDBNull = index => result.DataRecord.GetValue(index) == null;
            _fnGetName = index => result.GetName(index);
            _fnGetString = index => result.DataRecord.GetString(index);
        }
        
        public DataReaderAdapter(DataObjectResultsDataReader dataReader)
        {
            Guard.VerifyArgumentNotNull(dataReader, nameof(dataReader));

            _fnFieldCount = () => dataReader.FieldCount;
            _fnGetValue = name => dataReader.GetValueFromReader(name, null);
            _fnIsDBNull = index => dataReader.IsDBNull(index);
            _fnGetName = index => dataReader.GetName(index);
            _fnGetString = index => dataReader.GetString(index);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Evaluated on every access, so it reflects the wrapped source's current field count.
        /// </summary>
        public int FieldCount => _fnFieldCount();
        public object this[string name] => _fnGetValue(name);
        public bool IsDBNull(int index)
        {
            Guard.DoNotVerify(index);
            return _fnIsDBNull(index);
        }

        public string GetName(int index)
        {
            Guard.DoNotVerify(index);
            return _fnGetName(index);
        }

        public string GetString(int index)
        {
            Guard.DoNotVerify(index);
            return _fnGetString(index);
        }
        #endregion
    }
}
