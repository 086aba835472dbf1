/*
 * ServiceError carries a failure across the service boundary as message, source, stack trace,
 * target method and an optional error code. It can be built from an exception or from explicit
 * strings, written to and read from a ServiceError XML element with each text URL-encoded per the
 * context, and binary-serialized through ISerializable, which also keeps the StackTraceFiltered
 * flag that the XML form does not carry.
 */
using System;
using System.Xml;

using Meldanix.Public;
using System.Runtime.Serialization;

namespace Meldanix.Types
{
	[Serializable]
	public class ServiceError : ServiceObject, IServiceError, ISerializable
	{
		public static readonly string InternalError = "ERROR_INTERNAL";
		public static readonly string KeywordMustExistError = "ERROR_KEYWORDMUSTEXIST";
		public static readonly string KeywordMustBeUniqueWarning = "WARNING_KEYWORDMUSTUNIQUE";
		public static readonly string SessionNotFound = "SESSION_NOT_FOUND";
		
		/// <summary>
		/// Left null unless a constructor, setter or reader supplies it; null suppresses the
		/// errorCode element on write, and a read without that element leaves it null.
		/// </summary>
		string _errorCode;
		string _message = string.Empty;
		string _source = string.Empty;
		string _stackTrace = string.Empty;
		string _targetSite = string.Empty;

		public ServiceError() { }

		public ServiceError(Exception e)
		{
			// A null exception yields empty strings; null members of the exception also become
			// empty strings, and no error code is set.
			if (e != null)
			{
				_message = e.Message ?? string.Empty;
				_source = e.Source ?? string.Empty;
				_stackTrace = e.StackTrace ?? string.Empty;
				_targetSite = (e.TargetSite != null ? e.TargetSite.ToString() : string.Empty);
			}
		}

		/// <summary>
		/// These constructors store their arguments as given, nulls included.
		/// </summary>
		public ServiceError(string msg, string source, string stackTrace, string targetSite)
		{
			_message = msg;
			_source = source;
			_stackTrace = stackTrace;
			_targetSite = targetSite;
		}

		public ServiceError(string msg, string code, string source, string stackTrace, string targetSite)
		{
			_message = msg;
			_errorCode = code;
			_source = source;
			_stackTrace = stackTrace;
			_targetSite = targetSite;
		}

		#region ISerializable Members

		public ServiceError(SerializationInfo info, StreamingContext context)
		{
			// Each key must be present in the SerializationInfo or GetString and GetBoolean throw
			// SerializationException; the keys match those written by GetObjectData.
			_message = info.GetString("ServiceError_Message");
			_source = info.GetString("ServiceError_Source");
			_stackTrace = info.GetString("ServiceError_StackTrace");
			_targetSite = info.GetString("ServiceError_TargetSite");
			_errorCode = info.GetString("ServiceError_ErrorCode");
			StackTraceFiltered = info.GetBoolean("ServiceError_StackTraceFiltered");
		}

		#endregion

		#region IServiceError Members

		public string ErrorCode
		{
			get { return _errorCode; }
			set { _errorCode = value; }
		}

        internal bool StackTraceFiltered { get; set; } = false;

        public string Message
		{
			get { return _message; }
		}

		public string Source
		{
			get { return _source; }
		}

		public string StackTrace
		{
			get { return _stackTrace; }
		}

		public string Method
		{
			get { return _targetSite; }
		}

		public override string ToString()
		{
			// The error code is not part of this text.
			return "Source: " + _source + Environment.NewLine +
				"TargetSite: " + _targetSite + Environment.NewLine +
				"Exception: "  + _message + " ---> " + _stackTrace;
		}

		#endregion

		#region ISupportCustomXmlFormat Members

		protected override string XmlName
		{
			get { return ServiceErrorName; }
		}

		public override void WriteXml(XmlWriter writer, SerializationContext context)
		{
			writer.WriteStartElement(ServiceErrorName);
			writer.WriteStartElement("message");
			writer.WriteString(context.Contextualize(_message));
			writer.WriteEndElement();
			writer.WriteStartElement("source");
			writer.WriteString(context.Contextualize(_source));
			writer.WriteEndElement();
			writer.WriteStartElement("stackTrace");
			writer.WriteString(context.Contextualize(_stackTrace));
			writer.WriteEndElement();
			writer.WriteStartElement("method");
			writer.WriteString(context.Contextualize(_targetSite));
			writer.WriteEndElement();

			// Only an error code that is not null is written, so an absent element on read means
			// null.
			if (_errorCode != null)
			{
				writer.WriteStartElement("errorCode");
				writer.WriteString(context.Contextualize(_errorCode));
				writer.WriteEndElement();
			}

			writer.WriteEndElement(); // </ServiceError>
		}
		
		protected override void ReadXmlInitial(XmlReader reader, SerializationContext context)
		{}
		
		protected override void ReadXmlLoop(XmlReader reader, SerializationContext context)
		{
			// Children are matched by name in any order; missing ones keep their current values,
			// which for a default-constructed error are empty strings and a null code.
			if (reader.IsStartElement("message"))
			{
				_message = context.Decontextualize(reader.ReadString());
			}
			else if (reader.IsStartElement("source"))
			{
				_source = context.Decontextualize(reader.ReadString());
			}
			else if (reader.IsStartElement("stackTrace"))
			{
				_stackTrace = context.Decontextualize(reader.ReadString());
			}
			else if (reader.IsStartElement("method"))
			{
				_targetSite = context.Decontextualize(reader.ReadString());
			}
			else if (reader.IsStartElement("errorCode"))
			{
				_errorCode = context.Decontextualize(reader.ReadString());
			}
		}

		#endregion
		#region ISerializable Members

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ServiceError_Message", _message);
			info.AddValue("ServiceError_Source", _source);
			info.AddValue("ServiceError_StackTrace", _stackTrace);
			info.AddValue("ServiceError_TargetSite", _targetSite);
			// A null string such as a missing error code is stored as null and comes back as null
			// from the deserializing constructor.
			info.AddValue("ServiceError_ErrorCode", _errorCode);
			info.AddValue("ServiceError_StackTraceFiltered", StackTraceFiltered);
		}


		#endregion
	}
}
