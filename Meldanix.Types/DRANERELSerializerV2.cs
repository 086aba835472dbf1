/*
 * Converts request and response lists to and from a compact binary format. The format is a stream
 * of one-byte control codes, each a ControlCodeIndex value with the high bit set, mixed with
 * length-prefixed UTF-8 or raw values. Writing starts at Serialize and walks the object graph
 * recursively, emitting a start code, the members and a matching end code for each list, request,
 * response, parameter, element and property bag. Reading runs a flat loop that decodes each code
 * and calls the processor at that index in CommandProcessors. Those processors share a
 * DeserializationContext whose object stack and side stacks stand in for recursion. Buffers, the
 * writer, the reader and the context are instance fields, so one instance handles one call at a
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using Meldanix.Public;
using Meldanix.Types.Streaming;
using Meldanix.Types;

namespace Meldanix.Types
{
	public sealed class DRANERELSerializerV2 : IDisposable
	{
		public bool Signed { get; set; }

		#region Construction and Destruction

		public DRANERELSerializerV2()
		{
			Signed = false;

			// Index i handles the code whose ControlCodeIndex value is i, from BeginCommand at 0
			// to LanguageCodes at 41, so inserting or reordering an entry without changing the
			// enum sends every later code to the wrong processor. A decoded code above 41 indexes
			// past the array, and the deserialize methods log and rethrow the resulting exception.
			CommandProcessors = new procs[] { 
                    new procs(NoOpCommandProcessor),       
                    new procs(StartRequestListCommandProcessor),
                    new procs(EndRequestListCommandProcessor),
                    new procs(StartRequestCommandProcessor),
                    new procs(EndRequestCommandProcessor),
                    new procs(RequestServiceProviderCommandProcessor),						
                    new procs(RequestNameCommandProcessor),
                    new procs(RequestGuidCommandProcessor),
                    new procs(RequestSignatureCommandProcessor),
                    new procs(StartParameterListCommandProcessor),
                    new procs(EndParameterListCommandProcessor),
                    new procs(StartParameterCommandProcessor),
                    new procs(EndParameterCommandProcessor),
                    new procs(ParameterNameCommandProcessor),
                    new procs(ParameterValueCommandProcessor),
                    new procs(StartAuthenticationTokenCommandProcessor),
                    new procs(EndAuthenticationTokenCommandProcessor),
                    new procs(StartResponseListCommandProcessor),
                    new procs(EndResponseListCommandProcessor),		
                    new procs(StartResponseCommandProcessor),
                    new procs(EndResponseCommandProcessor),
					new procs(ResponseGuidCommandProcessor),
                    new procs(StartErrorCommandProcessor),
                    new procs(EndErrorCommandProcessor),
					new procs(ErrorMessageCommandProcessor),
					new procs(ErrorCodeCommandProcessor),
					new procs(ErrorSourceCommandProcessor),
					new procs(ErrorStackTraceCommandProcessor),
					new procs(ErrorMethodCommandProcessor),
                    new procs(StreamedParameterValueCommandProcessor),
                    new procs(StartElementListCommandProcessor),
                    new procs(EndElementListCommandProcessor),
                    new procs(StartElementCommandProcessor),
                    new procs(EndElementCommandProcessor),
                    new procs(ElementNameCommandProcessor),
                    new procs(StartPropertyCommandProcessor),
                    new procs(EndPropertyCommandProcessor),
                    new procs(PropertyNameCommandProcessor),
                    new procs(PropertyValueCommandProcessor),
                    new procs(StartPropertyBagCommandProcessor),
                    new procs(EndPropertyBagCommandProcessor),
                    new procs(LanguageCodesCommandProcessor),
					};
		}

		#endregion

		#region Public Methods

		public void NoOpCommandProcessor()
		{
			// No-op
		}

		/// <summary>
		/// Wraps the caller's stream in a new BinaryWriter held in _writer, so a later Dispose
		/// closes that writer and, with it, the stream. A failure is logged with its message before
		/// it propagates.
		/// </summary>
		public void Serialize(RequestList list, Stream stream)
		{
			_writer = new BinaryWriter(stream);

			try
			{
				this.WriteRequestList(list);
			}
			catch (Exception er)
			{
				Meldanix.Diagnostics.DiagnosticsLogger.WriteErrorMessage("Error during serialization of request: {0}", er.Message);
				throw er;
			}
		}

		/// <summary>
		/// Same framing as the request overload, but it starts from StartResponseList and writes no
		/// language codes or list-level token.
		/// </summary>
		public void Serialize(ResponseList list, Stream stream)
		{
			_writer = new BinaryWriter(stream);

			try
			{
				this.WriteResponseList(list);
			}
			catch (Exception er)
			{
				Meldanix.Diagnostics.DiagnosticsLogger.WriteErrorMessage("Error during serialization of response: {0}", er.Message);
				throw er;
			}
		}
		#endregion

		#region Serialization Code

		/// <summary>
		/// Sets the high bit so ReadCommand can tell a code from other data; StartRequestList (1)
		/// goes out as 0x81. Enum values must stay below 128 or they would overlap that bit.
		/// </summary>
		private void WriteCode(ControlCodeIndex code)
		{
			byte c = (byte)((byte)code | (byte)0x80);

			_writer.Write(c);
		}

		/// <summary>
		/// No byte-order mark is written, and the second argument makes both GetBytes and GetString
		/// throw on invalid characters or bytes rather than substitute them.
		/// </summary>
		static private Encoding _Encoding = new System.Text.UTF8Encoding(false, true);

		private void WriteValue(string value)
		{
			byte[] bytes;
			// A null string is written as a zero-length value, which ReadValue returns as the
			// empty string, so null and empty are not told apart after a round trip.
			if (null == value)
			{
				bytes = new byte[0];
			}
			else
			{
				bytes = _Encoding.GetBytes(value);
                               
			}
			WriteValue(bytes);
		}

		/// <summary>
		/// Scratch space for the little-endian length bytes, reused by every WriteValue call; only
		/// the first lenlen entries are written each time.
		/// </summary>
		private byte[] intAsBytes = new byte[4];

		/// <summary>
		/// Frames a value as one byte giving the count of length bytes (1 to 4), then that many
		/// length bytes least significant first, then the data. For a 300-byte value (0x012C) the
		/// first two tests fail and the 0x0000ff00 test matches, giving lenlen 2, then 0x2C 0x01,
		/// then the 300 bytes. An empty value still writes lenlen 1 and a single zero byte.
		/// </summary>
		private void WriteValue(byte[] bytes)
		{
			int i = bytes.Length;

			byte lenlen = 0;
			if ((i & 0xff000000) > 0)
			{
				// len needs 4 bytes
				intAsBytes[3] = (byte)((i >> 24) & 0xff);
				intAsBytes[2] = (byte)((i >> 16) & 0xff);
				intAsBytes[1] = (byte)((i >> 8) & 0xff);
				intAsBytes[0] = (byte)((i) & 0xff);
				lenlen = 4;
			}
			else if ((i & 0x00ff0000) > 0)
			{
				// len needs 3 bytes
				intAsBytes[2] = (byte)((i >> 16) & 0xff);
				intAsBytes[1] = (byte)((i >> 8) & 0xff);
				intAsBytes[0] = (byte)((i) & 0xff);
				lenlen = 3;
			}
			else if ((i & 0x0000ff00) > 0)
			{
				// len needs 2 bytes
				intAsBytes[1] = (byte)((i >> 8) & 0xff);
				intAsBytes[0] = (byte)((i) & 0xff);
				lenlen = 2;
			}
			else
			{
				intAsBytes[0] = (byte)((i) & 0xff);
				lenlen = 1;
			}

			_writer.Write(lenlen);
			_writer.Write(intAsBytes, 0, lenlen);

			_writer.Write(bytes, 0, i);
		}

		/// <summary>
		/// Wire order is the start code, the language codes, the optional list-level token, each
		/// request and the end code. The reader relies on LanguageCodes arriving while the
		/// RequestList is on top of its stack.
		/// </summary>
		private void WriteRequestList(RequestList list)
		{
			WriteCode(ControlCodeIndex.StartRequestList);

			// it is highly unlikely that they would not have language codes - just in case
			WriteLanguageCodes(list);

			if (list.Authentication != null)
			{
				WriteAuthenticationToken(list.Authentication);
			}

			foreach (Request r in list)
			{
				WriteRequest(r);
			}

			WriteCode(ControlCodeIndex.EndRequestList);
		}

 
		private void WriteResponseList(ResponseList list)
		{
			WriteCode(ControlCodeIndex.StartResponseList);

			foreach (Response r in list)
			{
				WriteResponse(r);
			}

			WriteCode(ControlCodeIndex.EndResponseList);
		}

		/// <summary>
		/// The optional token is framed in its own start/end pair and is attached, at its end code,
		/// to the Request then on top of the reader's stack. The GUID is 16 bytes framed as lenlen
		/// 1 and length 16, which RequestGuidCommandProcessor checks.
		/// </summary>
		private void WriteRequest(Request r)
		{
			WriteCode(ControlCodeIndex.StartRequest);

			if (r.AuthenticationToken != null)
			{
				WriteAuthenticationToken(r.AuthenticationToken);
			}



			WriteCode(ControlCodeIndex.RequestGuid);
			byte[] bytes = r.Guid.ToByteArray();
			WriteValue(bytes);

			WriteCode(ControlCodeIndex.RequestServiceProvider);
			WriteValue(r.ServiceProvider);

			WriteCode(ControlCodeIndex.RequestName);
			WriteValue(r.Name);

			WriteParameterList(r.Parameters);

			WriteCode(ControlCodeIndex.EndRequest);
		}


		/// <summary>
		/// The error, when present, follows the parameters and is rebuilt on read against the
		/// Response that is then on top of the stack.
		/// </summary>
		private void WriteResponse(Response r)
		{
			WriteCode(ControlCodeIndex.StartResponse);

			WriteCode(ControlCodeIndex.ResponseGuid);
			byte[] bytes = r.Guid.ToByteArray();
			WriteValue(bytes);

			WriteParameterList(r.Parameters);

			if (r.Error != null)
			{
				WriteError(r.Error as ServiceError);
			}

			WriteCode(ControlCodeIndex.EndResponse);
		}

		private void WriteLanguageCodes(RequestList list)
		{
			WriteCode(ControlCodeIndex.LanguageCodes);

			// LanguageCode comes first, then LanguageCodeUI, with no code between them;
			// LanguageCodesCommandProcessor reads them in that order.
			WriteValue(list.LanguageCode);
			WriteValue(list.LanguageCodeUI);
		}

		private void WriteAuthenticationToken(IAuthenticationToken token)
		{
			WriteCode(ControlCodeIndex.StartAuthenticationToken);
			WriteParameterList(token.Parameters);
			WriteCode(ControlCodeIndex.EndAuthenticationToken);
		}

		private void WriteParameterList(IParameterList list)
		{
			WriteCode(ControlCodeIndex.StartParameterList);
			foreach (Parameter p in list)
			{
				WriteParameter(p);
			}
			WriteCode(ControlCodeIndex.EndParameterList);
        

		}

		/// <summary>
		/// StartParameter and ParameterName always come first, and every branch ends with
		/// EndParameter, which the reader uses to attach the parameter to its owner and reset
		/// per-parameter state.
		/// </summary>
		private void WriteParameter(Parameter p)
		{         
			WriteCode(ControlCodeIndex.StartParameter);
			WriteCode(ControlCodeIndex.ParameterName);
			WriteValue(p.Name);

			switch (p.ParamType)
			{
				case Parameter.paramType.ELEMENT:
					WriteElement(p.Value as Meldanix.Public.IElement);
					WriteCode(ControlCodeIndex.EndParameter);
					break;

				case Parameter.paramType.ELEMENTLIST:
					WriteElementList(p.Value as Meldanix.Public.IElementList);
					WriteCode(ControlCodeIndex.EndParameter);
					break;

				case Parameter.paramType.PROPERTYBAG:
					WritePropertyBag(p.Value as Meldanix.Public.IPropertyBag);
					WriteCode(ControlCodeIndex.EndParameter);
					break;

				default:
					// A value that writes itself is preceded by the type name of its matching
					// reader, and its bytes go straight to _writer with no length prefix from this
					// class. The reader type must therefore consume exactly what the writer
					// produced, or every later code is misread.
					if (p.Value is IBinaryParameterDataWriter)
					{
						IBinaryParameterDataWriter bpdw = p.Value as IBinaryParameterDataWriter;
						WriteCode(ControlCodeIndex.StreamedParameterValue);
						WriteValue(bpdw.BinaryParameterDataReaderTypeName);
						bpdw.WriteValue(_writer);
					}
					else
					{
						WriteCode(ControlCodeIndex.ParameterValue);
						// Any other value travels as its ToString text and is read back as a
						// string, so its original type is not restored.
						WriteValue(p.Value == null ? null : p.Value.ToString());
					}
					
					WriteCode(ControlCodeIndex.EndParameter);
					break;
			}
		}

		/// <summary>
		/// The write order here differs from the constructor argument order in
		/// EndErrorCommandProcessor. This does not matter, because each field has its own code and
		/// processor.
		/// </summary>
		private void WriteError(ServiceError error)
		{
			WriteCode(ControlCodeIndex.StartError);

			WriteCode(ControlCodeIndex.ErrorCode);
			WriteValue(error.ErrorCode);

			WriteCode(ControlCodeIndex.ErrorMessage);
			WriteValue(error.Message);

			WriteCode(ControlCodeIndex.ErrorMethod);
			WriteValue(error.Method);

			WriteCode(ControlCodeIndex.ErrorSource);
			WriteValue(error.Source);

			WriteCode(ControlCodeIndex.ErrorStackTrace);
			WriteValue(error.StackTrace);

			WriteCode(ControlCodeIndex.EndError);
		}

		private void WriteElementList(IElementList list)
		{
			WriteCode(ControlCodeIndex.StartElementList);

			for (int i = 0; i < list.Count; i++)
			{
				WriteElement(list[i]);
			}

			WriteCode(ControlCodeIndex.EndElementList);
		}

		private void WriteElement(IElement e)
		{
			WriteCode(ControlCodeIndex.StartElement);
			WriteCode(ControlCodeIndex.ElementName);
			WriteValue(e.Name);
			this.WritePropertyBag(e.Properties);
			WriteCode(ControlCodeIndex.EndElement);
		}

		/// <summary>
		/// StartProperty and PropertyName are written here while EndProperty is written by
		/// WriteProperty, so both methods must change together to keep each property's codes
		/// paired.
		/// </summary>
		private void WritePropertyBag(IPropertyBag pb)
		{
			WriteCode(ControlCodeIndex.StartPropertyBag);

			foreach (DictionaryEntry de in pb)
			{
				WriteCode(ControlCodeIndex.StartProperty);
 				WriteCode(ControlCodeIndex.PropertyName);
 				WriteValue(de.Key.ToString());
				WriteProperty(de.Value);
			}

			WriteCode(ControlCodeIndex.EndPropertyBag);
		}

		/// <summary>
		/// An element or element list is written as structure; anything else, including null,
		/// becomes a PropertyValue string. On read, _lastRoot tells EndElement whether a nested
		/// element is the property value itself or an item of a list.
		/// </summary>
		private void WriteProperty(object p)
		{
			Meldanix.Public.IElement si_hi = p as Meldanix.Public.IElement;
			if (si_hi != null)
			{
				this.WriteElement(si_hi);
			}
			else
			{
				Meldanix.Public.IElementList sil_hil = p as Meldanix.Public.IElementList;
				if (sil_hil != null)
				{
					this.WriteElementList(sil_hil);
				}
				else
				{
					WriteCode(ControlCodeIndex.PropertyValue);
					WriteValue(p == null ? null : p.ToString());
				}
			}
			WriteCode(ControlCodeIndex.EndProperty);
		}
		#endregion

		#region Deserialization

		/// <summary>
		/// Each call starts with a fresh context and reader. The loop keeps dispatching codes until
		/// it has run the EndRequestList processor, which stores the popped list in the context;
		/// any data after that code is left unread.
		/// </summary>
		public RequestList DeserializeRequestList(Stream stream)
		{
			try
			{
				_Dscontext = new DeserializationContext();

				_reader = new PatientBinaryReader(stream);

				byte code = ReadCommand();

				while (true)
				{
					CommandProcessors[code]();
					if (code == (byte)ControlCodeIndex.EndRequestList)
						break;

					code = ReadCommand();
				}

				return _Dscontext.RequestList;
			}
			catch (Exception er)
			{
				Meldanix.Diagnostics.DiagnosticsLogger.WriteErrorMessage("Error during deserialization of request: {0}", er.Message);
				throw er;
			}
		}

		/// <summary>
		/// Mirrors DeserializeRequestList but stops after the EndResponseList processor has stored
		/// the response list.
		/// </summary>
		public ResponseList DeserializeResponseList(Stream stream)
		{
			try
			{
				_Dscontext = new DeserializationContext();

				_reader = new PatientBinaryReader(stream);

				byte code = ReadCommand();

				while (true)
				{
					CommandProcessors[code]();
					if (code == (byte)ControlCodeIndex.EndResponseList)
						break;

					code = ReadCommand();
				}

				return _Dscontext.ResponseList;
			}
			catch (Exception er)
			{
				Meldanix.Diagnostics.DiagnosticsLogger.WriteErrorMessage("Error during deserialization of response: {0}", er.Message);
				throw er;
			}
		}

		/// <summary>
		/// Rejects any byte without the high bit and strips that bit with XOR, so 0x81 becomes 1
		/// (StartRequestList). The result indexes CommandProcessors directly.
		/// </summary>
		private byte ReadCommand()
		{
			byte code = _reader.ReadByte();
			if ((code & (byte)0x80) != (byte)0x80)
			{
				throw new Exception("Invalid command code.");
			}
			return (byte)(code ^ (byte)0x80);
		}

		#endregion


		#region Value Reading
		/// <summary>
		/// Shared decode buffer for values shorter than BUFFER_LEN; ReadValue turns its contents
		/// into a string before returning, so the data never outlives one call.
		/// </summary>
		private byte[] _optimizingbuffer = new byte[80000];
		/// <summary>
		/// Holds up to four little-endian length bytes. Only the first lenlen entries are combined,
		/// so stale higher bytes from an earlier value are ignored.
		/// </summary>
		byte[] bytesToIntegerize = new byte[4] { 0, 0, 0, 0 };
		private const int BUFFER_LEN = 80000;

		/// <summary>
		/// Reverses WriteValue: it reads the count byte, then that many length bytes, then the
		/// data, and decodes the data as UTF-8. For count 2 with bytes 0x2C 0x01, the loop gives
		/// 0x2C | 0x01 &lt;&lt; 8 = 300. A zero length yields the empty string, never null.
		/// </summary>
		string ReadValue()
		{
			int recordLength = 0;
			byte keyLen = 0;

			keyLen = _reader.ReadByte();
			recordLength |= keyLen;

			_reader.Read(bytesToIntegerize, 0, recordLength);


			int theKeyLength = 0;
			byte[] newbuff;

			for (int i = 0; i < recordLength; i++)
			{
				theKeyLength |= bytesToIntegerize[i] << (i * 8);
			}
			if (theKeyLength < BUFFER_LEN)
			{

				_reader.Read(_optimizingbuffer, 0, theKeyLength);
				// it's really the same, but if it's already allocated, no point in *risking* a GC.
				newbuff = _optimizingbuffer;
			}
			else
			{
				// don't allocate beyond the existing buffer, or a GC is imminent.
				newbuff = _reader.ReadBytes(theKeyLength);
			}
			if (theKeyLength != 0)
			{
				return _Encoding.GetString(newbuff, 0, theKeyLength);
			}
			return "";
		}
		#endregion
		#region Deserialization Command Processors

		/// <summary>
		/// The new Parameter is pushed on the object stack and also cached in _param, which the
		/// later name, value, element and list processors write to.
		/// </summary>
		void StartParameterCommandProcessor()
		{
			_Dscontext.Push(new Parameter());
			_Dscontext._param = _Dscontext.GetCurrent() as Parameter;
		}

		/// <summary>
		/// Pops the parameter, then adds _param, not the popped object, to the owner now on top (a
		/// Request, Response or token). For an ELEMENT parameter, EndElementCommandProcessor has
		/// already replaced _param with a new Parameter carrying the element, and that replacement
		/// is the one added. ClearStacks then resets all property-bag and list state before the
		/// next parameter.
		/// </summary>
		void EndParameterCommandProcessor()
		{
			_Dscontext.Pop();
			(_Dscontext.GetCurrent() as ParameterizedObject).Parameters.Add(_Dscontext._param);
			_Dscontext.ClearStacks();
		}

		/// <summary>
		/// Checks that the type named in the stream implements IBinaryParameterDataReader and
		/// creates it through its parameterless constructor. It then hands that object the raw
		/// reader so it can consume the bytes its matching writer produced.
		/// </summary>
		void StreamedParameterValueCommandProcessor()
		{
			Parameter param = _Dscontext.GetCurrent() as Parameter;
			string typeName = ReadValue();
			// Type.GetType resolves a name without an assembly part only in the calling assembly
			// and the core library, so the name written must be one it can resolve.
			Type readerType = Type.GetType(typeName);
			if (readerType == null || !typeof(IBinaryParameterDataReader).IsAssignableFrom(readerType))
			{
				throw new Exception(string.Format("Invalid binary parameter reader type: {0}", typeName));
			}
			IBinaryParameterDataReader BinReader = Activator.CreateInstance(readerType) as IBinaryParameterDataReader;
			param.Value = BinReader.ReadValue(_reader);
		}

		void LanguageCodesCommandProcessor()
		{
			RequestList list = _Dscontext.GetCurrent() as RequestList;
			list.LanguageCode = ReadValue();
			list.LanguageCodeUI = ReadValue();
		}

		void ParameterNameCommandProcessor()
		{
			_Dscontext.GetCurrent();
			_Dscontext._param.Name = ReadValue();
		}

		void ParameterValueCommandProcessor()
		{
			_Dscontext.GetCurrent();
			_Dscontext._param.Value = ReadValue();
		}

		void StartRequestListCommandProcessor()
		{
			_Dscontext.Push(new Meldanix.Types.RequestList());
		}

		/// <summary>
		/// Pops the list and stores it where DeserializeRequestList returns it from.
		/// </summary>
		void EndRequestListCommandProcessor()
		{
			RequestList rl = _Dscontext.Pop() as RequestList;
			_Dscontext.RequestList = rl;
		}

		void StartRequestCommandProcessor()
		{
			// Every request read here is marked on its SerializationContext as coming from a
			// Version2 client.
			_Dscontext.Push(new Meldanix.Types.Request());
			(_Dscontext.GetCurrent() as ParameterizedObject).SerializationContext.SetClientVersion(ClientVersion.Version2);
		}

		/// <summary>
		/// Adds the finished request to the RequestList beneath it and clears per-parameter state.
		/// </summary>
		void EndRequestCommandProcessor()
		{
			Request r = _Dscontext.Pop() as Request;
			(_Dscontext.GetCurrent() as RequestList).Add(r);
			_Dscontext.ClearStacks();
		}

		void RequestServiceProviderCommandProcessor()
		{
			(_Dscontext.GetCurrent() as Request).ServiceProvider = ReadValue();
		}

		void RequestNameCommandProcessor()
		{
			(_Dscontext.GetCurrent() as Request).Name = ReadValue();
		}

		/// <summary>
		/// Reads the framing WriteValue produces for a GUID. The first byte, the count of length
		/// bytes (1 for 16), is skipped, and the second is the length, which must be 16. Unlike
		/// ReadValue, any other length is an error rather than being accepted.
		/// </summary>
		void RequestGuidCommandProcessor()
		{
			Request r = _Dscontext.GetCurrent() as Request;

			_reader.ReadByte(); // always a byte array


			byte length = _reader.ReadByte();
			if (length != 16)
			{
				// must be 16
				throw new Exception(string.Format("Invalid length for request guid. Expecting 16, read {0}", length));
			}

			byte[] bytes = _reader.ReadBytes(length);

			Guid g = new Guid(bytes);
			r.Guid = g;
		}

		void RequestSignatureCommandProcessor()
		{
		}

		/// <summary>
		/// Parameter list markers carry no state, because parameters attach to their owner through
		/// the object stack at EndParameter.
		/// </summary>
		void StartParameterListCommandProcessor()
		{
			// no-op
		}

		void EndParameterListCommandProcessor()
		{
			// no-op
		}

		/// <summary>
		/// The token is pushed so that the parameters which follow attach to it at EndParameter.
		/// </summary>
		void StartAuthenticationTokenCommandProcessor()
		{
			_Dscontext.Push(new AuthenticationToken());
		}

		/// <summary>
		/// After the token is popped, the object beneath decides its owner: a Request takes it,
		/// otherwise a RequestList does, and for anything else it is dropped.
		/// </summary>
		void EndAuthenticationTokenCommandProcessor()
		{
			AuthenticationToken at = _Dscontext.Pop() as AuthenticationToken;
			Request r = _Dscontext.GetCurrent() as Request;
			if (r != null)
			{
				r.AuthenticationToken = at;
				return;
			}

			RequestList rl = _Dscontext.GetCurrent() as RequestList;
			if (rl != null)
			{
				rl.AuthenticationToken = at;
			}
		}

		void StartResponseListCommandProcessor()
		{
			_Dscontext.Push(new Meldanix.Types.ResponseList());
		}

		void EndResponseListCommandProcessor()
		{
			ResponseList rl = _Dscontext.Pop() as ResponseList;
			_Dscontext.ResponseList = rl;
		}

		/// <summary>
		/// The response is marked Version2 before it is pushed; its parameters and error attach to
		/// it while it is on top.
		/// </summary>
		void StartResponseCommandProcessor()
		{
			ParameterizedObject po = new Meldanix.Types.Response(); ;

			po.SerializationContext.SetClientVersion(ClientVersion.Version2);
			_Dscontext.Push(po);
		}

		void EndResponseCommandProcessor()
		{
			Response r = _Dscontext.Pop() as Response;

			(_Dscontext.GetCurrent() as ResponseList).Add(r);
			_Dscontext.ClearStacks();
		}

		/// <summary>
		/// Same framing check as RequestGuidCommandProcessor, including its message text.
		/// </summary>
		void ResponseGuidCommandProcessor()
		{
			Response r = _Dscontext.GetCurrent() as Response;

			_reader.ReadByte(); // always a byte array

			byte length = _reader.ReadByte();
			if (length != 16)
			{
				// must be 16
				throw new Exception(string.Format("Invalid length for request guid. Expecting 16, read {0}",length));
			}

			byte[] bytes = _reader.ReadBytes(length);

			Guid g = new Guid(bytes);
			r.Guid = g;
		}

		#region TempServiceError

		/// <summary>
		/// Collects the error fields between StartError and EndError, since ServiceError takes them
		/// all at construction.
		/// </summary>
		public class TempServiceError
		{
			#region Properties

			public string Message { get; set; }

			public string Code { get; set; }

			public string Source { get; set; }

			public string StackTrace { get; set; }

			public string Method { get; set; }

			#endregion

			public TempServiceError()
			{
			}
		}
		#endregion

		void StartErrorCommandProcessor()
		{
			_Dscontext.Push(new TempServiceError());
		}

		/// <summary>
		/// Builds a ServiceError from the collected fields and sets it on the Response now on top.
		/// The argument order here is what matters, not the order in which the codes arrived.
		/// </summary>
		void EndErrorCommandProcessor()
		{
			TempServiceError tse = _Dscontext.Pop() as TempServiceError;
			ServiceError error = new ServiceError(tse.Message, tse.Code, tse.Source, tse.StackTrace, tse.Method);
			(_Dscontext.GetCurrent() as Response).Error = error;
		}

		void ErrorMessageCommandProcessor()
		{
			(_Dscontext.GetCurrent() as TempServiceError).Message = ReadValue();
		}

		void ErrorCodeCommandProcessor()
		{
			(_Dscontext.GetCurrent() as TempServiceError).Code = ReadValue();
		}

		void ErrorSourceCommandProcessor()
		{
			(_Dscontext.GetCurrent() as TempServiceError).Source = ReadValue();
		}

		void ErrorStackTraceCommandProcessor()
		{
			(_Dscontext.GetCurrent() as TempServiceError).StackTrace = ReadValue();
		}

		void ErrorMethodCommandProcessor()
		{
			(_Dscontext.GetCurrent() as TempServiceError).Method = ReadValue();
		}

		/// <summary>
		/// Pushing 0 on _lastRoot marks a list as the innermost container. Outside any property,
		/// the list goes on the object stack and into _paramElemList as a parameter value. Inside a
		/// property it goes on its own stack, so lists nested in properties at several depths stay
		/// apart.
		/// </summary>
		void StartElementListCommandProcessor()
		{
			_Dscontext._lastRoot.Push(0);
			if (_Dscontext._tpbp == null)
			{
				_Dscontext.Push(new ElementList());
				_Dscontext._paramElemList = _Dscontext.GetCurrent() as ElementList;
				_Dscontext._paramElemList.IsChild = true;
			}
			else
			{
				_Dscontext._propertyElemLists.Push(new ElementList());
				_Dscontext._propertyElemList = _Dscontext._propertyElemLists.Peek();
				_Dscontext._propertyElemList.IsChild = true;
			}

		}

		/// <summary>
		/// The top of _lastRoot must be 0, showing the innermost open container is a list. With no
		/// open property, the list becomes the parameter's value with type ELEMENTLIST. Otherwise
		/// it becomes the current property's value, and _propertyElemList falls back to the
		/// enclosing list or null. A non-empty list takes its CollectionType from the parameter or
		/// property name.
		/// </summary>
		void EndElementListCommandProcessor()
		{
			ElementList el = null;
			if (_Dscontext._lastRoot.Peek() == 0)
			{
				_Dscontext._lastRoot.Pop();
			}
			else
			{
				throw new Exception("Nesting error in serializer at Property");
			}
			if (_Dscontext._tpbps.Count == 0)
			{
				el = _Dscontext.Pop() as ElementList;
				if (el.Count != 0)
				{
					el.CollectionType = _Dscontext._param.Name;
				}
				el.IsChild = false;
				_Dscontext._param.Value = el;
				_Dscontext._param.ParamType = Parameter.paramType.ELEMENTLIST;
				return;
			}
			else
			{ 
				el = _Dscontext._propertyElemLists.Pop();
				el.IsChild = false;
				if (el.Count != 0)
				{
					el.CollectionType = _Dscontext._tpbp._pbEntryName;
				}
				_Dscontext._tpbp._actualProperty = el;
				if (_Dscontext._propertyElemLists.Count == 0)
				{
					_Dscontext._propertyElemList = null;
				}
				else
				{
					_Dscontext._propertyElemList = _Dscontext._propertyElemLists.Peek();
				}
			}
		}

		/// <summary>
		/// _elementcount tracks open elements so EndPropertyBagCommandProcessor can tell an
		/// element's own bag from a bag that is a parameter's value. The pushed Element only
		/// collects its name.
		/// </summary>
		void StartElementCommandProcessor()
		{
			_Dscontext._elementcount++;
			_Dscontext.Push(new Element());
		}

		/// <summary>
		/// Rebuilds the element from the collected name and from _propbag, which EndPropertyBag has
		/// just set to this element's bag. Outside properties, the element joins the parameter's
		/// list or, with no list, becomes a new Parameter stored in _param. Inside a property,
		/// _propbag is first restored to the enclosing bag for EndProperty. The top of _lastRoot
		/// then decides: 0 adds the element to the innermost property list, and 1 makes it the
		/// property's value.
		/// </summary>
		void EndElementCommandProcessor()
		{
			Element elem = (_Dscontext.Pop() as Element);
			elem = new Element(elem.Name, _Dscontext._propbag);
			_Dscontext._elementcount--;
			if (_Dscontext._tpbps.Count == 0)
			{
				if (_Dscontext._paramElemList != null)
				{
					((ElementList)(_Dscontext._paramElemList)).AddFast(elem);
				}
				else
				{
					_Dscontext._param = _Dscontext.GetCurrent() as Parameter;
					_Dscontext._param = new Parameter(_Dscontext._param.Name, elem);
				}
			}
			else
			{ 
				// this element belongs to a property bag property
				_Dscontext._propbag = _Dscontext._propbags.Peek();
				if (_Dscontext._lastRoot.Peek() == 0)
				{
					((ElementList)(_Dscontext._propertyElemList)).AddFast(elem);
				}
				else
				{
					_Dscontext._tpbp._actualProperty = elem;
				}
			}
		}

		/// <summary>
		/// _propbag mirrors the innermost open bag while its properties are being read.
		/// </summary>
		void StartPropertyBagCommandProcessor()
		{
			_Dscontext._propbags.Push(new Meldanix.Types.PropertyBag());
			_Dscontext._propbag = _Dscontext._propbags.Peek();
		}

		/// <summary>
		/// After the pop, _propbag holds the finished bag, which EndElementCommandProcessor reads.
		/// Only a bag inside a parameter but outside any element, list or property becomes that
		/// parameter's value.
		/// </summary>
		void EndPropertyBagCommandProcessor()
		{
			_Dscontext._propbag = _Dscontext._propbags.Pop();
            if (_Dscontext._param != null && _Dscontext._elementcount == 0 && _Dscontext._paramElemList == null && _Dscontext._propertyElemList == null && _Dscontext._tpbp == null)
            {
                _Dscontext._param.ParamType = Parameter.paramType.PROPERTYBAG;
                _Dscontext._param.Value = _Dscontext._propbag;
            }

		}

		/// <summary>
		/// Pushing 1 on _lastRoot makes an element that ends directly inside this property become
		/// its value rather than a list item.
		/// </summary>
		void StartPropertyCommandProcessor()
		{
			_Dscontext._tpbps.Push(new TempPropBagProp());
			_Dscontext._tpbp = _Dscontext._tpbps.Peek();
			_Dscontext._lastRoot.Push(1);
		}

		/// <summary>
		/// The top of _lastRoot must be 1, showing the property is the innermost open container.
		/// The entry goes into the current bag under its name. _tpbp then returns to the enclosing
		/// property or null, which EndPropertyBag and StartElementList test.
		/// </summary>
		void EndPropertyCommandProcessor()
		{
			if (_Dscontext._lastRoot.Peek() == 1)
				_Dscontext._lastRoot.Pop();
			else
			{
				throw new Exception("Nesting error in serializer at Property");
			}
			_Dscontext._propbag.Add(_Dscontext._tpbp._pbEntryName, _Dscontext._tpbp._actualProperty);
			if (_Dscontext._tpbps.Count == 1)
			{
				_Dscontext._tpbps.Pop();
				_Dscontext._tpbp = null;
			}
			else
			{
				_Dscontext._tpbps.Pop();
				_Dscontext._tpbp = _Dscontext._tpbps.Peek();
			}


		}

		void PropertyNameCommandProcessor()
		{
			// Names the entry that EndProperty will add to the current bag.
			_Dscontext._tpbp._pbEntryName = ReadValue();
		}

		void PropertyValueCommandProcessor()
		{
			// it was just a value
			_Dscontext._tpbp._actualProperty = ReadValue();
		}

		void ElementNameCommandProcessor()
		{
			(_Dscontext.GetCurrent() as Element).Name = ReadValue();
		}

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Closes whichever reader and writer the latest calls left in the fields; closing the
        /// BinaryWriter also closes the stream given to Serialize. Later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            dispose(true);
        }

        #endregion

        #region Protected Methods
        private void dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing)
                {
                    if (null != _reader)
                    {
                        _reader.Close();
                        _reader = null;
                    }

                    if (null != _writer)
                    {
                        _writer.Close();
                        _writer = null;
                    }
                }
                _isDisposed = true;
            }
        }
        #endregion

        #region Data Members

        private const int INVALID_VERSION = 0;

        private const int CURRENT_VERSION = 1;

        private const int MINIMUM_VERSION = 1;

        /// <summary>
        /// Each value is both the wire code before the high bit is added and the index into
        /// CommandProcessors. Values run from 0 to 41, and inserting one shifts every later value.
        /// </summary>
        private enum ControlCodeIndex : byte
        {
            BeginCommand = 0,

            StartRequestList = BeginCommand + 1,
            EndRequestList = StartRequestList + 1,

            StartRequest = EndRequestList + 1,
            EndRequest = StartRequest + 1,

            RequestServiceProvider = EndRequest + 1,
            RequestName = RequestServiceProvider + 1,
            RequestGuid = RequestName + 1,
            RequestSignature = RequestGuid + 1,

            StartParameterList = RequestSignature + 1,
            EndParameterList = StartParameterList + 1,

            StartParameter = EndParameterList + 1,
            EndParameter = StartParameter + 1,
            ParameterName = EndParameter + 1,
            ParameterValue = ParameterName + 1,

            StartAuthenticationToken = ParameterValue + 1,
            EndAuthenticationToken = StartAuthenticationToken + 1,

            StartResponseList = EndAuthenticationToken + 1,
            EndResponseList = StartResponseList + 1,

            StartResponse = EndResponseList + 1,
            EndResponse = StartResponse + 1,
            ResponseGuid = EndResponse + 1,

            StartError = ResponseGuid + 1,
            EndError = StartError + 1,

            ErrorMessage = EndError + 1,
            ErrorCode = ErrorMessage + 1,
            ErrorSource = ErrorCode + 1,
            ErrorStackTrace = ErrorSource + 1,
            ErrorMethod = ErrorStackTrace + 1,

            StreamedParameterValue = ErrorMethod + 1,

            StartElementList = StreamedParameterValue + 1,
            EndElementList = StartElementList + 1,

            StartElement = EndElementList + 1,
            EndElement = StartElement + 1,
            ElementName = EndElement + 1,

            StartProperty = ElementName + 1,
            EndProperty = StartProperty + 1,
            PropertyName = EndProperty + 1,
            PropertyValue = PropertyName + 1,

            StartPropertyBag = PropertyValue + 1,
            EndPropertyBag = StartPropertyBag + 1,

            LanguageCodes = EndPropertyBag + 1
        };

        #region Helper Classes for Deserializaton and Processing

        /// <summary>
        /// Holds reader state across processor calls. It keeps an object stack for lists, requests,
        /// responses, parameters, tokens, errors and elements, plus separate stacks and cached tops
        /// for property bags, property entries and lists inside properties.
        /// </summary>
        public class DeserializationContext
        {
            #region Enumeration Declaration

            public enum Types
            {
				ElementList,
				PropertyBag
            }
            #endregion

            #region Fields

            #region variables (avoiding using stack to eek out some more performance)

            /// <summary>
            /// Index of the top object. Push increments before storing, so slot 0 is never filled
            /// and GetCurrent on an empty stack returns null.
            /// </summary>
            private int _currentindex;

            public int _elementcount = 0; //count How many Elements we are working on right now.
            public Parameter _param = null;
            public ElementList _paramElemList = null;
            public PropertyBag _propbag = null;
			public ElementList _propertyElemList = null;
			public TempPropBagProp _tpbp = null;
            #endregion

            #region Stacks
            public Stack<ElementList> _propertyElemLists; //ElementLists inside PropertyBag
            public Stack<PropertyBag> _propbags; //property bags
            public Stack<TempPropBagProp> _tpbps; //Temporary property bag property
            /// <summary>
            /// Holds 0 when the innermost open container is an element list and 1 when it is a
            /// property.
            /// </summary>
            public Stack<int> _lastRoot; //Add an element or Add a property;

			#endregion

			/// <summary>
			/// Fixed at 256 slots, so nesting deeper than 255 objects fails with an index error.
			/// </summary>
			private object[] _commandstack = new object[256]; 

			#endregion

			#region Constructor

			public DeserializationContext()
			{
				_propbags = new Stack<PropertyBag>(5);
				_propertyElemLists = new Stack<ElementList>(5);
				_tpbps = new Stack<TempPropBagProp>(5);
				_lastRoot = new Stack<int>(5);

				_elementcount = 0;
			}
			#endregion

			#region Properties

			public RequestList RequestList { get; set; }

            public ResponseList ResponseList { get; set; }


            #endregion

			public object GetCurrent()
			{
				return _commandstack[_currentindex];
			}


			public void Push(object o)
			{
				_commandstack[++_currentindex] = o;
			}

			/// <summary>
			/// Returns the top and moves the index down without clearing the slot.
			/// </summary>
			public object Pop()
			{
				return _commandstack[_currentindex--];
			}

            #region Public Methods

            /// <summary>
            /// Runs after each parameter, request and response. _lastRoot and _elementcount are
            /// left alone, relying on balanced start and end codes to return them to empty and
            /// zero.
            /// </summary>
            public void ClearStacks()
            {
                _propertyElemLists.Clear();
                _propbags.Clear();
                _tpbps.Clear();
                _propertyElemList = null;
                _paramElemList = null;
                _propbag = null;
                _param = null;
                _tpbp = null;

            }

            #endregion

        }

        /// <summary>
        /// Name and value of the property being read, filled by PropertyName and by the value,
        /// element or list processors, and added to a bag at EndProperty.
        /// </summary>
        public class TempPropBagProp
        {
            public String _pbEntryName;
            public Object _actualProperty;
        }
        #endregion
        #endregion
        #region Data Members

		/// <summary>
		/// Processors take no arguments and work only through _reader and _Dscontext.
		/// </summary>
		delegate void procs();

		procs[] CommandProcessors;

		/// <summary>
		/// Replaced at the start of each deserialize call.
		/// </summary>
		private DeserializationContext _Dscontext;


		// input/output streams (either _reader or _writer is set)
		private PatientBinaryReader _reader;

		private BinaryWriter _writer;

		private bool _isDisposed = false;

		#endregion
	}
}
