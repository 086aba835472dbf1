// Stand-in for the SAP .NET Connector's metadata: the ABAP data types, the fields of a structure,
// the line type of a table and the parameters of a function module. Each creates the container
// that holds values of its shape.
using System;
using System.Collections.Generic;

namespace SAP.Middleware.Connector
{
    public enum RfcDataType
    {
        CHAR,
        DATE,
        BCD,
        TIME,
        BYTE,
        NUM,
        FLOAT,
        INT1,
        INT2,
        INT4,
        INT8,
        STRING,
        XSTRING,
        STRUCTURE,
        TABLE,
        UNKNOWN
    }

    /// <summary>One element of a structure or function: its name, ABAP type and length.</summary>
    public class RfcElementMetadata
    {
        public RfcElementMetadata(string name, RfcDataType dataType, int nucLength, RfcStructureMetadata valueMetadata = null)
        {
            Name = name;
            DataType = dataType;
            NucLength = nucLength;
            ValueMetadataAsStructureMetadata = valueMetadata;
        }

        public string Name { get; private set; }

        public RfcDataType DataType { get; private set; }

        public int NucLength { get; private set; }

        /// <summary>The structure, or table line type, of a STRUCTURE or TABLE element.</summary>
        public RfcStructureMetadata ValueMetadataAsStructureMetadata { get; private set; }

        internal object CreateValue()
        {
            switch (DataType)
            {
                case RfcDataType.STRUCTURE:
                    return ValueMetadataAsStructureMetadata.CreateStructure();
                case RfcDataType.TABLE:
                    return ValueMetadataAsStructureMetadata.CreateTable();
                case RfcDataType.INT1:
                case RfcDataType.INT2:
                case RfcDataType.INT4:
                    return 0;
                case RfcDataType.INT8:
                    return 0L;
                case RfcDataType.BCD:
                    return 0m;
                case RfcDataType.FLOAT:
                    return 0d;
                case RfcDataType.BYTE:
                case RfcDataType.XSTRING:
                    return new byte[0];
                // CHAR, NUM, DATE, TIME and every other type not listed start here as an empty
                // string, and NucLength plays no part. The connector instead gives NUM, DATE and
                // TIME fields their initial zero digits.
                default:
                    return string.Empty;
            }
        }

        /// <summary>Converts a value to the element's type; a container is copied into a new one.</summary>
        internal object ConvertValue(object value)
        {
            switch (DataType)
            {
                case RfcDataType.STRUCTURE:
                    {
                        RfcStructure structure = (RfcStructure)ValueMetadataAsStructureMetadata.CreateStructure();
                        if (value != null)
                            structure.CopyFrom((IRfcStructure)value);
                        return structure;
                    }
                case RfcDataType.TABLE:
                    {
                        IRfcTable table = ValueMetadataAsStructureMetadata.CreateTable();
                        if (value != null)
                            foreach (IRfcStructure row in (IRfcTable)value)
                                table.Append(row);
                        return table;
                    }
                case RfcDataType.INT1:
                case RfcDataType.INT2:
                case RfcDataType.INT4:
                    return Convert.ToInt32(value);
                case RfcDataType.INT8:
                    return Convert.ToInt64(value);
                case RfcDataType.BCD:
                    return Convert.ToDecimal(value);
                case RfcDataType.FLOAT:
                    return Convert.ToDouble(value);
                case RfcDataType.BYTE:
                case RfcDataType.XSTRING:
                    return (byte[])value ?? new byte[0];
                default:
                    return Convert.ToString(value) ?? string.Empty;
            }
        }
    }

    /// <summary>The ordered elements of a structure, a table line or a function's parameters.</summary>
    public abstract class RfcContainerMetadata
    {
        private readonly List<RfcElementMetadata> _elements = new List<RfcElementMetadata>();

        protected RfcContainerMetadata(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public int ElementCount
        {
            get { return _elements.Count; }
        }

        public RfcElementMetadata this[int index]
        {
            get { return _elements[index]; }
        }

        internal int IndexOf(string name)
        {
            int index = _elements.FindIndex(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
                throw new ArgumentException(string.Format("Element {0} of container metadata {1} unknown", name, Name), nameof(name));
            return index;
        }

        protected void AddElement(RfcElementMetadata element)
        {
            _elements.Add(element);
        }
    }

    public class RfcStructureMetadata : RfcContainerMetadata
    {
        public RfcStructureMetadata(string name) : base(name)
        {
        }

        public void AddField(RfcElementMetadata field)
        {
            AddElement(field);
        }

        public IRfcStructure CreateStructure()
        {
            return new RfcStructure(this);
        }

        public IRfcTable CreateTable()
        {
            return new RfcTable(new RfcTableMetadata(this));
        }
    }

    public class RfcTableMetadata
    {
        internal RfcTableMetadata(RfcStructureMetadata lineType)
        {
            LineType = lineType;
        }

        public RfcStructureMetadata LineType { get; private set; }
    }

    public class RfcFunctionMetadata : RfcContainerMetadata
    {
        public RfcFunctionMetadata(string name) : base(name)
        {
        }

        public void AddParameter(RfcElementMetadata parameter)
        {
            AddElement(parameter);
        }

        public IRfcFunction CreateFunction()
        {
            return new RfcFunction(this);
        }
    }
}
