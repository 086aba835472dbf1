/*
 * Describes one configured response header or status code, serialized as an XML hdr element with
 * attributes. It also provides the display text, comparison and copying used for a header.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMessageItemResponse
{
	[XmlType("hdr")]
	public class HeaderInfo
	{
		/// <summary>
		/// The Name of the Header
		/// </summary>
		[XmlAttribute("name")]
		public string HeaderName { get; set; }

		/// <summary>
		/// The type of Header
		/// </summary>
		[XmlAttribute("hdrType")]
		public MessageItemResponseHeaderType HeaderType { get; set; }

		/// <summary>
		/// The way the value will be interepreted
		/// </summary>
		[XmlAttribute("valType")]
		public MessageItemResponseValueType ValueType { get; set; }

		/// <summary>
		/// The Value of the Header
		/// </summary>
		[XmlAttribute("value")]
		public string HeaderValue { get; set; }

		/// <summary>
		/// Whether the header is enabled or not
		/// </summary>
		[XmlAttribute("enabled")]
		public bool Enabled { get; set; }

		/// <summary>
		/// A disabled status-code header shows its name through the STR_RC_PROPERTY_DISABLED format
		/// string; every other header shows the bare name, whether enabled or not.
		/// </summary>
		public string DisplayName
		{
			get
			{
				if (HeaderType == MessageItemResponseHeaderType.StatusCode && !Enabled)
				{
					return Strings.GetString("STR_RC_PROPERTY_DISABLED", HeaderName);
				}
				else
				{
					return HeaderName;
				}
			}
		}

		/// <summary>
		/// Combines the localized labels for the header type and the value type. For example,
		/// StatusCode with Constant gives the status-code label followed by the constant label in
		/// parentheses. An enum value outside these cases leaves its part empty.
		/// </summary>
		public string DisplayType
		{
			get
			{
				string headerType = string.Empty;
				switch (HeaderType)
				{
					case MessageItemResponseHeaderType.StatusCode:
						headerType = Strings.GetString("STR_RC_STATUSCODE");
						break;

					case MessageItemResponseHeaderType.Header:
						headerType = Strings.GetString("STR_RC_HEADER");
						break;
				}
				string valueType = string.Empty;
				switch (ValueType)
				{
					case MessageItemResponseValueType.Property:
						valueType = Strings.GetString("STR_RC_PROPERTY");
						break;

					case MessageItemResponseValueType.Constant:
						valueType = Strings.GetString("STR_RC_CONSTANT");
						break;
				}
				return string.Format("{0} ({1})", headerType, valueType);
			}
		}

		/// <summary>
		/// Two headers are equal when their names match ignoring case, their values match exactly
		/// and their types match; ValueType and Enabled are ignored. Otherwise the result falls
		/// back to reference equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			var hd = obj as HeaderInfo;
			if (hd != null
				&& string.Equals(hd.HeaderName, HeaderName, StringComparison.InvariantCultureIgnoreCase)
				&& hd.HeaderValue == HeaderValue
				&& hd.HeaderType == HeaderType)
			{
				return true;
			}
			return base.Equals(obj);
		}

		/// <summary>
		/// Copies every serialized property; all of them are strings, enums or bools, so the copy
		/// can be edited without changing this instance.
		/// </summary>
		public HeaderInfo Clone()
		{
			return new HeaderInfo
			{
				HeaderName = HeaderName,
				HeaderType = HeaderType,
				HeaderValue = HeaderValue,
				ValueType = ValueType,
				Enabled = Enabled
			};
		}
	}
}
