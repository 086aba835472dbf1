using System;
using System.Runtime.InteropServices;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    /// <summary>
    ///    Container for a specific filter property value
    /// </summary>
    public class FilterProperty
    {
        /// <summary>
        /// Property set unique ID - PSGUID.
        /// </summary>
        private Guid _guid;

        /// <summary>
        /// Unicode property name.
        /// </summary>
        private string _lpwstr;

        /// <summary>
        /// Integer property ID.
        /// </summary>
        private uint _propId;

        /// <summary>
        /// Property value.
        /// </summary>
        private string _value;

        /// <summary>
        /// Property value type.
        /// </summary>
        private VarEnum _valueType;


        /// <summary>
        /// Get Property set unique ID - PSGUID.
        /// </summary>
        public Guid Guid
        {
            get { return _guid; }
        }

        /// <summary>
        /// Get Unicode property name.
        /// </summary>
        public string LpwStr
        {
            get { return _lpwstr; }
        }

        /// <summary>
        /// Get Integer property ID.
        /// </summary>
        public uint PropID
        {
            get { return _propId; }
        }

        /// <summary>
        /// Get Property value.
        /// </summary>
        public string Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Get Property value type.
        /// </summary>
        public VarEnum ValueType
        {
            get { return _valueType; }
        }


        /// <summary>
        ///     Construct a filter property object based on data.
        /// </summary>
        /// <param name="guid">Property set unique ID - PSGUID</param>
        /// <param name="lpwstr">Unicode property name</param>
        /// <param name="value">Property value</param>
        /// <param name="valueType">Property value type</param>
        public FilterProperty(Guid guid, string lpwstr, string value, VarEnum valueType)
        { 
            _guid = guid;
            _lpwstr = lpwstr;
            // UInt32.MaxValue marks a property that is named by string and has no numeric ID.
            // Readers should check LpwStr, because a real ID equal to that value cannot be told
            // apart.
            _propId = UInt32.MaxValue;
            // Value is stored as a string whatever ValueType says, so any conversion to the
            // declared variant type happens elsewhere.
            _value = value;
            _valueType = valueType;
        }

        /// <summary>
        ///     Construct a filter property object based on data.
        /// </summary>
        /// <param name="guid">Property set unique ID - PSGUID</param>
        /// <param name="propId">Integer property ID</param>
        /// <param name="value">Property value</param>
        /// <param name="valueType">Property value type</param>
        public FilterProperty(Guid guid, UInt32 propId, string value, VarEnum valueType)
        {
            _guid = guid;
            // For a numeric-ID property the name is an empty string rather than null, so callers
            // may test it with string.IsNullOrEmpty.
            _lpwstr = string.Empty;
            _propId = propId;
            _value = value;
            _valueType = valueType;
        }
    }
}
