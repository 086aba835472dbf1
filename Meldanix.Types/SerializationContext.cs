/*
 * SerializationContext packs wire options into one SerializationFlags integer: bits 0–7 hold
 * serialization types, bits 8–15 the validation version and bits 16–23 the client version. The
 * value travels as a decimal string in an HTTP header, set by SetRequestContext and read by
 * GetClientSerializationContext or the header-checking constructor. Serializers call Contextualize
 * and Decontextualize to URL-encode and decode text when the URLEncode flag is set, and
 * ValidationContext to get a validator for the encoded version. GetContext fetches the server's
 * flags over HTTP for a client.
 */
using System;
using System.Net;
using System.Collections.Specialized;

namespace Meldanix.Types
{
	/// <summary>
	/// This is the contextual information sent along in the header as part of the 
	/// optimized request pipeline.
	/// Any property changes requires a new service version rollout.
	/// </summary>
	[Serializable]
	public class SerializationContext : IEquatable<SerializationContext>, ICloneable
	{
		#region Constants

		internal const string FlagHeader = "x-hylandtypesflags";

		private const Int32 clientVersionMask = 0x00FF0000;
		private const Int32 versionMask = 0x0000FF00;
		private const Int32 serializationMask = 0x000000FF;

		#endregion

		#region Fields

		/// <summary>
		/// Empty returns this shared instance itself, not a clone, so a Set call on it changes it
		/// for every holder.
		/// </summary>
		private static readonly SerializationContext _empty = new SerializationContext(SerializationFlags.None);

		public static ValidationVersion HighestValidationVersion = ValidationVersion.ValidationVersion1;
		public static ValidationVersion LowestValidationVersion = ValidationVersion.ValidationVersion1;

		public static readonly SerializationContext _clientDefault = new SerializationContext(SerializationFlags.CV1V1URLEncode);
		public static readonly SerializationContext _serverDefault = new SerializationContext(SerializationFlags.URLEncode);

		private SerializationFlags _flags;

		#endregion
		
		#region Constructors

		public SerializationContext(SerializationFlags flags)
		{
			_flags = flags;
		}

		public SerializationContext(SerializationFlags flags, NameValueCollection httpRequestHeaders)
		{
			// Only the low byte of the incoming header decides: when it is zero, or the header is
			// missing so Convert.ToInt64 yields 0, flags become None; otherwise the flags passed
			// in are used, not the header's. A non-numeric header throws FormatException.
			if ((Convert.ToInt64(httpRequestHeaders[SerializationContext.FlagHeader]) & serializationMask) == 0)
			{
				_flags = SerializationFlags.None;
			}
			else
			{
				_flags = flags;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// ClientDefault and ServerDefault hand out clones so callers can change their copy without
		/// altering the shared defaults.
		/// </summary>
		public static SerializationContext ClientDefault
		{
			get{ return _clientDefault.Clone() as SerializationContext; }
		}

		public static SerializationContext ServerDefault
		{
			get{ return _serverDefault.Clone() as SerializationContext; }
		}

		#endregion

		#region Methods

		public override bool Equals(object obj)
		{
			return _flags == ((SerializationContext)obj)._flags;
		}

		public override int GetHashCode()
		{
			return _flags.GetHashCode();
		}

		public override string ToString()
		{
			return _flags.ToString();
		}

		public void SetClientVersion(ClientVersion version)
		{
			// Clears bits 16–23, then ORs in the version shifted by 16. Worked number: flags
			// 0x00010101 with version 2 become 0x00000101 and then 0x00020101. A version above
			// 0xFF would spill past bit 23.
			const UInt32 mask = unchecked((UInt32)~clientVersionMask);

			_flags = (SerializationFlags)((UInt32)_flags & mask);
			_flags = (SerializationFlags)((Int32)_flags | ((Int32)version << 16));
		}

		public void SetValidation(ValidationVersion version)
		{
			// Same scheme for bits 8–15: 0x00020101 with version 2 becomes 0x00020001 and then
			// 0x00020201.
			const UInt32 mask = unchecked((UInt32)~versionMask);

			_flags = (SerializationFlags)((UInt32)_flags & mask);
			_flags = (SerializationFlags)((Int32)_flags | ((Int32)version << 8));
		}

		public void SetSerialization(SerializationTypes serialization)
		{
			// Unlike the other setters this only ORs bits in; serialization bits already set stay
			// set.
			_flags = (SerializationFlags)((Int32)_flags | (Int32)serialization);
		}

		internal static void SetRequestContext(WebRequest request, SerializationContext context)
		{
			// The header carries the flags as a signed decimal Int32; the readers parse it with
			// Convert.ToInt64.
			request.Headers.Add(SerializationContext.FlagHeader, ((Int32)context._flags).ToString());
		}

		#endregion

		#region Public Interface

		public SerializationFlags Flags
		{
			get { return _flags; }
		}

		public static SerializationContext Empty
		{
			get { return _empty; }
		}

		#endregion

		#region Client Helpers

		/// <summary>
		/// Uses boilerplate codeto make a single HTTP request to the server and returns a serialization
		/// context and SessionID.
		/// </summary>
		internal static SerializationContext GetContext(string url, CookieContainer container, string OBToken = "")
		{
			SerializationContext context = null;
			// Relative resolution keeps the base URL's last path segment only when the base ends
			// in a slash; without one that segment is replaced by the handler name.
			Uri uri = new Uri(new Uri(url), "OptimizedServicePipeline.ashx?gsc=");
			string uriString = uri.ToString();

			try
			{
				HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(uri);
				request.CookieContainer = container;
				request.PreAuthenticate = true;
				request.UseDefaultCredentials = true;
				request.Credentials = CredentialCache.DefaultCredentials;
				// The request announces the client default flags; the server's reply headers
				// supply the flags actually used, after which the client version is forced to
				// Version2.
				request.Headers[SerializationContext.FlagHeader] = ((Int32)SerializationContext.ClientDefault.Flags).ToString();
				if (!string.IsNullOrEmpty(OBToken))
				{
					request.Headers.Add("OBToken", OBToken);
				}
				HttpHeaderUtility.PopulateForwardedHeaders(System.Web.HttpContext.Current, request);
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
					context = SerializationContext.GetClientSerializationContext(response.Headers);
					context.SetClientVersion(ClientVersion.Version2);
				}
			}
			catch (Exception ex)
			{
				Meldanix.Diagnostics.DiagnosticsLogger.WriteErrorMessage("Unable to acquire SerializationContext from url '{0}'. Error: '{1}'.", uriString, ex.Message);

				throw ex; // Any exception from above means we don't want to continue.
			}

			return context;
		}

		public static SerializationContext GetClientSerializationContext(NameValueCollection httpRequestHeaders)
		{
			return new SerializationContext((SerializationFlags)Convert.ToInt64(httpRequestHeaders[FlagHeader]));
		}

		public static ValidationVersion GetValidationContextVersion(SerializationFlags flags)
		{
			// Worked number: 0x00020201 gives 0x0200 >> 8 = 2 here, 2 from GetClientVersion and
			// 0x01 from GetSerializationTypes.
			return (ValidationVersion)(((Int32)flags & versionMask) >> 8);
		}

		public static ClientVersion GetClientVersion(SerializationFlags flags)
		{
			return (ClientVersion)(((Int32)flags & clientVersionMask) >> 16);
		}

		public static SerializationTypes GetSerializationTypes(SerializationFlags flags)
		{
			return (SerializationTypes)((Int32)flags & serializationMask);
		}

		#endregion

		#region Server Observers

		public Boolean URLEncode
		{
			get { return (_flags & SerializationFlags.URLEncode) == SerializationFlags.URLEncode; }
		}

		public Boolean IsCompressionOn
		{
			get { return (_flags & SerializationFlags.Compression) == SerializationFlags.Compression; }
		}

		public Boolean IsClientVersion1
		{
			get { return ((((Int32)_flags & clientVersionMask) >> 16) == (Int32)ClientVersion.Version1); }
		}

		public Boolean IsClientVersion2
		{
			get { return ((((Int32)_flags & clientVersionMask) >> 16) == (Int32)ClientVersion.Version2); }
		}

		public Boolean ValidateRequest
		{
			// True when any validation-version bit is set, that is when the version is not 0.
			get { return (((Int32)_flags & versionMask) > 0); }
		}

		public ValidationContext ValidationContext
		{
			get
			{
				// Each access builds a new ValidationContext from the version bits; a version
				// other than None or ValidationVersion1 throws.
				switch (GetValidationContextVersion(_flags))
				{
					case ValidationVersion.None:
					{
						return new ValidationContext(ValidationVersion.None);
					}
					case ValidationVersion.ValidationVersion1:
					{
						return new ValidationContext(ValidationVersion.ValidationVersion1);
					}
					default:
					{
						throw new Exception("Unknown validation context version.");
					}
				}
			}
		}

		#endregion

		#region Framework Observers

		internal string Contextualize(string value)
		{
			// Decontextualize must see the same URLEncode setting as the writer's Contextualize,
			// otherwise text comes back still encoded or decoded twice.
			if (URLEncode)
			{
				value = UrlUtility.UrlEncode(value);
			}

			return value;
		}

		internal string Decontextualize(string value)
		{
			if (URLEncode)
			{
				value = UrlUtility.UrlDecode(value);
			}

			return value;
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			return new SerializationContext(_flags);
		}

		#endregion

		#region IEquatable<SerializationContext> Members

		public bool Equals(SerializationContext other)
		{
			return _flags == other._flags;
		}

		#endregion
	}
}
