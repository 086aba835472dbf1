/*
 * Defines an exception for Windows service work that can carry an optional string error code next
 * to the message. The code defaults to an empty string and survives serialization under the key
 * "_errorCode", which GetObjectData writes and the protected constructor reads back.
 */
using System;
using System.Runtime.Serialization;

namespace Meldanix.Core.AdvancedAdmin.Common.Exceptions
{
	[Serializable]
	public class NTServiceException : Exception 
	{
		private string _errorCode = String.Empty;

		public  NTServiceException()
		{
		}

		public NTServiceException(string message) : base(message) 
		{
		}

		public NTServiceException(string message, string errorCode) : base(message) 
		{
			_errorCode = errorCode;
		}


		public NTServiceException(string message, Exception innerException) : base(message, innerException) 
		{
		}

		public NTServiceException(string message, string errorCode, Exception innerException) : base(message, innerException) 
		{
			_errorCode = errorCode;
		}

		/// <summary>
		/// The key must match the one GetObjectData writes, or the stored value cannot be found.
		/// </summary>
		protected NTServiceException(SerializationInfo info, StreamingContext context ) : base(info, context ) 
		{   
			_errorCode = info.GetString("_errorCode"); 
		}

		public string ErrorCode
		{
			get { return _errorCode; }
		}

		#region ISerializable Members

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue("_errorCode", _errorCode);
		}

		#endregion
	}
}
