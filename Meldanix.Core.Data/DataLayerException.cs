/*
 * Defines a serializable exception type for the data layer; every constructor and the
 * serialization override pass straight through to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Exception raised by the data layer
	/// </summary>
	[Serializable]
	public class DataLayerException : Exception
	{
		public DataLayerException()
			: base()
		{
		}

		public DataLayerException(string message)
			: base(message)
		{
		}

		public DataLayerException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Used when the exception is rebuilt from serialized data, letting the base restore
		/// message and inner exception.
		/// </summary>
		protected DataLayerException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
	}
}
