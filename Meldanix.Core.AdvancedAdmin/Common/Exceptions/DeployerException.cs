/*
 * Defines an exception classified by a message code and a sub code, which are joined as
 * "code:subcode" into the base class error code. Every constructor stores both codes. The
 * formatting overloads build the message with string.Format before the base constructor runs.
 * Serialization writes the two codes next to the base data, and the protected constructor reads
 * them back.
 */
using System;
using System.Runtime.Serialization;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;
using Meldanix.Types;

namespace Meldanix.Core.AdvancedAdmin.Common.Exceptions
{
	/// <summary>
	/// Custom Deployer exceptions to organize exceptions into a classification scheme
	/// </summary>

	[Serializable]
	public class DeployerException : MeldanixException 
	{
		private readonly DeployerMessageCode _code;
		private DeployerMessageSubCode _subCode;

		/// <summary>
		/// Restores the values written by GetObjectData and rebuilds ErrorCode in the same
		/// "code:subcode" form the other constructors use.
		/// </summary>
		protected DeployerException(SerializationInfo info, StreamingContext context) : base(info, null, context)
		{
			_code = (DeployerMessageCode)info.GetValue("DeployerMessageCode", typeof(DeployerMessageCode));
			_subCode = (DeployerMessageSubCode)info.GetValue("DeployerMessageSubCode", typeof(DeployerMessageSubCode));
			ErrorCode = _code + ":" + _subCode;
		}

		public DeployerException(
			DeployerMessageCode code,
			DeployerMessageSubCode subcode,
			string message) : base(message, code + ":" + subcode)
		{
			_code = code;
			_subCode = subcode;
		}

		public DeployerException(
			DeployerMessageCode code,
			DeployerMessageSubCode subcode,
			Exception innerexception,
			string message) : base(message, code + ":" + subcode, innerexception)
		{
			_code = code;
			_subCode = subcode;
		}

		/// <summary>
		/// The args follow string.Format rules, so a format string with more placeholders than args
		/// throws FormatException before this exception is built.
		/// </summary>
		public DeployerException(
			DeployerMessageCode code,
			DeployerMessageSubCode subcode,
			string errorformat, 
			params object[] args) : base(string.Format(errorformat,args), code + ":" + subcode)
		{
			_code = code;
			_subCode = subcode;

		}

		public DeployerException(
			DeployerMessageCode code,
			DeployerMessageSubCode subcode,
			Exception innerexception,
			string errorformat, 
			params object[] args) : base(string.Format(errorformat,args), code + ":" + subcode, innerexception)
		{
			_code = code;
			_subCode = subcode;
		}

		public DeployerMessageCode MessageCode
		{
			get { return _code; }
		}

		/// <summary>
		/// The sub code can be changed after construction; Utilities.reportServiceException uses it
		/// as the Event Log ID and MessageCode as the category.
		/// </summary>
		public DeployerMessageSubCode MessageSubCode
		{
			get { return _subCode; }
			set { _subCode = value; }
		}

		#region ISerializable Members

		/// <summary>
		/// Code and subcode are added to the serialized data here.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("DeployerMessageCode", _code);
			info.AddValue("DeployerMessageSubCode", _subCode);
		}
		#endregion
	}
}
