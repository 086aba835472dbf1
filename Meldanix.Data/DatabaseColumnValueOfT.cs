using System;

namespace Meldanix.Data {
	/// <summary>
	/// Represents a value of a DatabaseColumn of a known type.
	/// </summary>
	/// <typeparam name="T">The known type.</typeparam>
	[Serializable]
	public sealed class DatabaseColumnValue<T> : DatabaseColumnValue {
		T _value;
		/// <summary>
		/// The value held in this object.
		/// </summary>
		public T Value {
			get {
				return _value;
			}
			set {
				_value = value;
			}
		}

		/// <summary>
		/// Creates a value for a column of a known type.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="name">The name of the column.</param>
		/// <param name="dataType">The datatype of the column.</param>
		/// <param name="length">The length of the value.</param>
		public DatabaseColumnValue(T value, string name, DataType dataType, long length) {
			// Setters on the base properties are protected, so only this constructor fixes name,
			// type and length.
			_value = value;
			this.DataType = dataType;
			this.Length = length;
			this.Name = name;
		}

		/// <summary>
		/// Creates a shallow copy of the DatabaseColumnValue.
		/// </summary>
		/// <returns>A shallow copy of the DatabaseColumnValue.</returns>
		public DatabaseColumnValue<T> ShallowCopy() {
			// Value-type payloads are copied, while a reference payload is shared by the copy and
			// the original.
			return (DatabaseColumnValue<T>)this.MemberwiseClone();
		}

		/// <summary>
		/// Gets the value associated with the column.
		/// </summary>
		/// <returns>The value</returns>
		public override object GetValue() {
			// Boxes value types on every call, so each call yields a separate object.
			return this.Value;
		}
	}
}
