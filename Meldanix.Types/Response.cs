/*
 * Response holds one service reply: its Guid, an optional ServiceError and result parameters from
 * the ParameterizedObject base. Setting Error or Guid calls
 * InformationDisclosureUtility.UpdateServiceError, and Validate turns a set error into a
 * ServiceException. The XML form is a Response element with the Guid attribute, then the error and
 * the parameter list.
 */
using System;
using System.Xml;

using Meldanix.Public;

namespace Meldanix.Types
{
	[Serializable]
	public class Response : ParameterizedObject, IResponse
	{
		ServiceError _error;
		Guid _guid;

		public Response() { }
		public Response(Guid g) { _guid = g; }

		/// <summary>
		/// Copies through the Error and Guid setters, so UpdateServiceError runs once for each;
		/// parameters from the source are appended to any already present.
		/// </summary>
		public override void Copy(object o)
		{
			Response r = (Response)o;

			Error = r.Error;
			Guid = r.Guid;
			IsChild = r.IsChild;
			this.SerializationContext = r.SerializationContext;

			foreach (Parameter p in r.Parameters)
			{
				AddParameter(p.Name, p.Value);
			}
		}

		#region IResponse Members

		public IServiceError Error
		{
			get
			{ 
				return _error;
			}
			set
			{
				// The cast throws InvalidCastException for any IServiceError that isn't a
				// ServiceError; null is allowed and clears the error.
				_error = (ServiceError)value;
                InformationDisclosureUtility.UpdateServiceError(this);
			}
		}

		public Guid Guid
		{
			get{ return _guid; }
			set
			{
				_guid = value;
                InformationDisclosureUtility.UpdateServiceError(this);
			}
		}

		#endregion

		#region Additional Members

		public void Validate()
		{
			if (Error != null)
			{
				throw new ServiceException(Error);
			}
		}

		#endregion

		#region ISupportCustomXmlFormat Members

		protected override string XmlName
		{
			get { return ResponseName; }
		}

		protected override void encryptableWriteXml(XmlWriter writer, SerializationContext context)
		{
			writer.WriteStartElement(ResponseName);
			writer.WriteAttributeString(GuidName, _guid.ToString());

			if (_error != null)
			{
				_error.WriteXml(writer, context);
			}

            _parameters.WriteXml(writer, context);

			writer.WriteEndElement(); // </Response>
		}

		protected override void encryptableReadXmlInitial(XmlReader reader, SerializationContext context)
		{
			if (reader.MoveToAttribute(GuidName))
			{
				_guid = new Guid(reader.Value);

				reader.MoveToElement();
			}
		}

		protected override void encryptableReadXmlLoop(XmlReader reader, SerializationContext context)
		{
			if (reader.IsStartElement(ParameterListName))
			{
				_parameters.Clear();
				_parameters.ReadXml(reader, context);
			}
			else if (reader.IsStartElement(ServiceErrorName))
			{
				ServiceError error = new ServiceError();
				error.ReadXml(reader, context);
				// Assigning the field directly means UpdateServiceError is not called while
				// reading.
				_error = error;
			}
		}
		
		#endregion
	}
}
