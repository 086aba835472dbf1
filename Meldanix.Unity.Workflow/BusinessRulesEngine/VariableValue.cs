/*
 * Wraps one value or one array of values for a business rule, recording whether it is an array and
 * a TypeCode for its contents. Implicit conversions from each primitive, DateTime, string and
 * their one-dimensional arrays route through private typed constructors into two core
 * constructors, one for scalars and one for arrays. Values are read back through GetValue,
 * GetArrayValue, or the explicit IConvertible members, which let Convert.ToXxx take a
 * VariableValue directly. Every ToXxx member except ToType rejects arrays with
 * InvalidCastException.
 */
using System;

namespace Meldanix.Unity.Workflow.BusinessRulesEngine
{
    /// <summary>
    /// A single value or a list of values passed to a business rule.
    /// </summary>
    public sealed class VariableValue : IConvertible
    {
        /// <summary>
        /// True only for instances built through an array constructor; scalar values, including
        /// strings, leave it false.
        /// </summary>
        public bool IsArray { get; }

        /// <summary>
        /// For scalars, this is the code Convert.GetTypeCode reports, for example Int32 for 5 and
        /// Empty for a null string. For typed arrays it is the element type's code, for example
        /// Int32 for an int[].
        /// </summary>
        public TypeCode TypeCode { get; }

        /// <summary>
        /// The wrapped object itself, or the array reference for arrays; assignment takes no copy.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Core scalar constructor. Convert.GetTypeCode returns Object for values that do not
        /// implement IConvertible and Empty for null.
        /// </summary>
        internal VariableValue(object value)
        {
            this.TypeCode = Convert.GetTypeCode(value);
            this.IsArray = false;
            this.Value = value;
        }

        /// <summary>
        /// Used for arrays that have no typed overload. Array does not implement IConvertible, so
        /// Convert.GetTypeCode yields Object here and TypeCode records no element type.
        /// </summary>
        internal VariableValue(Array value)
        {
            this.TypeCode = Convert.GetTypeCode(value);
            this.IsArray = true;
            this.Value = value;
        }

        /// <summary>
        /// The cast to object chains this to the scalar core constructor instead of back into an
        /// overload taking bool. The same pattern repeats for each typed scalar below.
        /// </summary>
        private VariableValue(bool value) : this((object)value)
        {
        }

        private VariableValue(byte value) : this((object)value)
        {
        }

        private VariableValue(char value) : this((object)value)
        {
        }

        private VariableValue(DateTime value) : this((object)value)
        {
        }

        private VariableValue(decimal value) : this((object)value)
        {
        }

        private VariableValue(double value) : this((object)value)
        {
        }

        private VariableValue(short value) : this((object)value)
        {
        }

        private VariableValue(int value) : this((object)value)
        {
        }

        private VariableValue(long value) : this((object)value)
        {
        }

        private VariableValue(sbyte value) : this((object)value)
        {
        }

        private VariableValue(float value) : this((object)value)
        {
        }

        private VariableValue(string value) : this((object)value)
        {
        }

        private VariableValue(ushort value) : this((object)value)
        {
        }

        private VariableValue(uint value) : this((object)value)
        {
        }

        private VariableValue(ulong value) : this((object)value)
        {
        }

        /// <summary>
        /// Casting to Array and passing the element's TypeCode selects the two-argument
        /// constructor. A bool[] therefore records Boolean rather than the Object the
        /// single-argument Array constructor would compute.
        /// </summary>
        private VariableValue(bool[] valueList) : this((Array)valueList, TypeCode.Boolean)
        {
        }

        private VariableValue(byte[] valueList) : this((Array)valueList, TypeCode.Byte)
        {
        }

        private VariableValue(char[] valueList) : this((Array)valueList, TypeCode.Char)
        {
        }

        private VariableValue(DateTime[] valueList) : this((Array)valueList, TypeCode.DateTime)
        {
        }

        private VariableValue(decimal[] valueList) : this((Array)valueList, TypeCode.Decimal)
        {
        }

        private VariableValue(double[] valueList) : this((Array)valueList, TypeCode.Double)
        {
        }

        private VariableValue(short[] valueList) : this((Array)valueList, TypeCode.Int16)
        {
        }

        private VariableValue(int[] valueList) : this((Array)valueList, TypeCode.Int32)
        {
        }

        private VariableValue(long[] valueList) : this((Array)valueList, TypeCode.Int64)
        {
        }

        private VariableValue(sbyte[] valueList) : this((Array)valueList, TypeCode.SByte)
        {
        }

        private VariableValue(float[] valueList) : this((Array)valueList, TypeCode.Single)
        {
        }

        private VariableValue(string[] valueList) : this((Array)valueList, TypeCode.String)
        {
        }

        private VariableValue(ushort[] valueList) : this((Array)valueList, TypeCode.UInt16)
        {
        }

        private VariableValue(uint[] valueList) : this((Array)valueList, TypeCode.UInt32)
        {
        }

        private VariableValue(ulong[] valueList) : this((Array)valueList, TypeCode.UInt64)
        {
        }

        /// <summary>
        /// Core typed-array constructor. The caller supplies the element TypeCode because Convert
        /// cannot derive it from an Array instance.
        /// </summary>
        private VariableValue(Array value, TypeCode typeCode)
        {
            this.TypeCode = typeCode;
            this.IsArray = true;
            this.Value = value;
        }

        /// <summary>
        /// Inside the class, overload resolution prefers the exact bool constructor over the object
        /// one, so each operator below reaches its matching private typed constructor. Example:
        /// VariableValue v = true gives TypeCode Boolean and IsArray false.
        /// </summary>
        public static implicit operator VariableValue(bool value) { return new VariableValue(value); }

        public static implicit operator VariableValue(byte value) { return new VariableValue(value); }

        public static implicit operator VariableValue(char value) { return new VariableValue(value); }

        public static implicit operator VariableValue(DateTime value) { return new VariableValue(value); }

        public static implicit operator VariableValue(decimal value) { return new VariableValue(value); }

        public static implicit operator VariableValue(double value) { return new VariableValue(value); }

        public static implicit operator VariableValue(short value) { return new VariableValue(value); }

        public static implicit operator VariableValue(int value) { return new VariableValue(value); }

        public static implicit operator VariableValue(long value) { return new VariableValue(value); }

        public static implicit operator VariableValue(sbyte value) { return new VariableValue(value); }

        public static implicit operator VariableValue(float value) { return new VariableValue(value); }

        /// <summary>
        /// A null string converts to an instance whose Value is null, TypeCode is Empty and IsArray
        /// is false.
        /// </summary>
        public static implicit operator VariableValue(string value) { return new VariableValue(value); }

        public static implicit operator VariableValue(ushort value) { return new VariableValue(value); }

        public static implicit operator VariableValue(uint value) { return new VariableValue(value); }

        public static implicit operator VariableValue(ulong value) { return new VariableValue(value); }

        /// <summary>
        /// Array operators go through the typed array constructors. A null array yields Value null
        /// with IsArray true and the element's TypeCode.
        /// </summary>
        public static implicit operator VariableValue(bool[] valueList) { return new VariableValue(valueList); }

        public static implicit operator VariableValue(byte[] valueList) { return new VariableValue(valueList); }

        public static implicit operator VariableValue(char[] valueList) { return new VariableValue(valueList); }

        public static implicit operator VariableValue(DateTime[] valueList) { return new VariableValue(valueList); }

        public static implicit operator VariableValue(decimal[] valueList) { return new VariableValue(valueList); }

        public static implicit operator VariableValue(double[] valueList) { return new VariableValue(valueList); }

        public static implicit operator VariableValue(short[] valueList) { return new VariableValue(valueList); }

        public static implicit operator VariableValue(int[] valueList) { return new VariableValue(valueList); }

        public static implicit operator VariableValue(long[] valueList) { return new VariableValue(valueList); }

        public static implicit operator VariableValue(sbyte[] valueList) { return new VariableValue(valueList); }

        public static implicit operator VariableValue(float[] valueList) { return new VariableValue(valueList); }

        public static implicit operator VariableValue(string[] valueList) { return new VariableValue(valueList); }

        public static implicit operator VariableValue(ushort[] valueList) { return new VariableValue(valueList); }

        public static implicit operator VariableValue(uint[] valueList) { return new VariableValue(valueList); }

        public static implicit operator VariableValue(ulong[] valueList) { return new VariableValue(valueList); }

        /// <summary>
        /// A direct cast, so T must match the stored array's element type. An int[] read with
        /// GetArrayValue&lt;int&gt;() succeeds, while GetArrayValue&lt;long&gt;() or a scalar Value
        /// throws InvalidCastException.
        /// </summary>
        public T[] GetArrayValue<T>() where T : IConvertible
        {
            return (T[])this.Value;
        }

        /// <summary>
        /// Converts with Convert.ChangeType under the current culture: a stored int 5 read as long
        /// gives 5L, and a stored "12" read as int gives 12. Array values throw
        /// InvalidCastException because arrays do not implement IConvertible.
        /// </summary>
        public T GetValue<T>() where T : IConvertible
        {
            return (T)Convert.ChangeType(this.Value, typeof(T));
        }

        /// <summary>
        /// Delegates to the wrapped object's ToString, so an int[] prints "System.Int32[]" rather
        /// than its elements.
        /// </summary>
        public override string ToString()
        {
            return this.Value.ToString();
        }

        /// <summary>
        /// Reports the stored TypeCode, so for a typed array Convert sees the element's code rather
        /// than Object.
        /// </summary>
        TypeCode IConvertible.GetTypeCode()
        {
            return this.TypeCode;
        }

        /// <summary>
        /// Each scalar conversion rejects arrays first, then lets Convert.ChangeType convert the
        /// wrapped value with the caller's provider. The unboxing cast matches because ChangeType
        /// returns the requested type. Example: a stored "true" gives true through
        /// Convert.ToBoolean.
        /// </summary>
        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            if (this.IsArray) throw new InvalidCastException();
            return (bool)Convert.ChangeType(this.Value, TypeCode.Boolean, provider);
        }

        byte IConvertible.ToByte(IFormatProvider provider)
        {
            if (this.IsArray) throw new InvalidCastException();
            return (byte)Convert.ChangeType(this.Value, TypeCode.Byte, provider);
        }

        char IConvertible.ToChar(IFormatProvider provider)
        {
            if (this.IsArray) throw new InvalidCastException();
            return (char)Convert.ChangeType(this.Value, TypeCode.Char, provider);
        }

        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            if (this.IsArray) throw new InvalidCastException();
            return (DateTime)Convert.ChangeType(this.Value, TypeCode.DateTime, provider);
        }

        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            if (this.IsArray) throw new InvalidCastException();
            return (decimal)Convert.ChangeType(this.Value, TypeCode.Decimal, provider);
        }

        double IConvertible.ToDouble(IFormatProvider provider)
        {
            if (this.IsArray) throw new InvalidCastException();
            return (double)Convert.ChangeType(this.Value, TypeCode.Double, provider);
        }

        short IConvertible.ToInt16(IFormatProvider provider)
        {
            if (this.IsArray) throw new InvalidCastException();
            // ChangeType checks range, so a stored 70000 converted to Int16 throws
            // OverflowException.
            return (short)Convert.ChangeType(this.Value, TypeCode.Int16, provider);
        }

        int IConvertible.ToInt32(IFormatProvider provider)
        {
            if (this.IsArray) throw new InvalidCastException();
            return (int)Convert.ChangeType(this.Value, TypeCode.Int32, provider);
        }

        long IConvertible.ToInt64(IFormatProvider provider)
        {
            if (this.IsArray) throw new InvalidCastException();
            return (long)Convert.ChangeType(this.Value, TypeCode.Int64, provider);
        }

        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            if (this.IsArray) throw new InvalidCastException();
            return (sbyte)Convert.ChangeType(this.Value, TypeCode.SByte, provider);
        }

        float IConvertible.ToSingle(IFormatProvider provider)
        {
            if (this.IsArray) throw new InvalidCastException();
            return (float)Convert.ChangeType(this.Value, TypeCode.Single, provider);
        }

        string IConvertible.ToString(IFormatProvider provider)
        {
            if (this.IsArray) throw new InvalidCastException();
            return (string)Convert.ChangeType(this.Value, TypeCode.String, provider);
        }

        /// <summary>
        /// TypeCode.Object makes Convert.ChangeType return the wrapped value unchanged, and unlike
        /// the other members this one does not reject arrays.
        /// </summary>
        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            return Convert.ChangeType(this.Value, TypeCode.Object, provider);
        }

        ushort IConvertible.ToUInt16(IFormatProvider provider)
        {
            if (this.IsArray) throw new InvalidCastException();
            return (ushort)Convert.ChangeType(this.Value, TypeCode.UInt16, provider);
        }

        uint IConvertible.ToUInt32(IFormatProvider provider)
        {
            if (this.IsArray) throw new InvalidCastException();
            return (uint)Convert.ChangeType(this.Value, TypeCode.UInt32, provider);
        }

        /// <summary>
        /// A negative stored value such as -1 throws OverflowException here.
        /// </summary>
        ulong IConvertible.ToUInt64(IFormatProvider provider)
        {
            if (this.IsArray) throw new InvalidCastException();
            return (ulong)Convert.ChangeType(this.Value, TypeCode.UInt64, provider);
        }
    }
}
