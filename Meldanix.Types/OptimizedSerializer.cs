/*
 * Converts request and response lists to and from a binary stream of tagged commands, and back
 * again. Each command is a zero byte followed by a code byte, and most codes are followed by
 * length-prefixed values. Writing walks the object tree and emits commands in a fixed order.
 * Reading looks up each code byte in a table of processors that build objects on a shared stack
 * kept in a DeserializationContext. When Signed is set, both sides keep a running checksum over
 * codes, lengths and payload bytes, and compare a SHA-1 based signature of it at the end of a
 * request list.
 */
using Meldanix.Types.Streaming;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using Meldanix.Public;

namespace Meldanix.Types
{
	/// <summary>
	/// One instance holds mutable per-call state (checksum, buffers, context), so concurrent calls
	/// on the same instance would interfere with each other.
	/// </summary>
	public class OptimizedSerializer
	{
		/// <summary>
		/// _validationVersion starts at this value on every request read and stays there unless a
		/// RequestValidationVersion command sets it.
		/// </summary>
		const int INVALID_VERSION = 0;
		const int CURRENT_VERSION = 1;
		const int MINIMUM_VERSION = 1; 

		/// <summary>
		/// Turns on the version and signature commands when writing request lists, and requires
		/// them when reading. It also folds every payload byte into the checksum, where otherwise
		/// only codes and lengths count.
		/// </summary>
		public Boolean Signed { get; set; }

		private System.Text.Encoding _Encoding = System.Text.Encoding.UTF8;
		/// <summary>
		/// Element 0 is never assigned, so it stays zero and supplies the BeginCommand marker byte
		/// that ReadCommand insists on.
		/// </summary>
		private byte[] _writebuffer = new byte[2];
		private byte[] _smallbuffer = new byte[2];

		/// <summary>
		/// Indexed directly by the code byte read from the stream, so entry n must handle the
		/// ControlCodeIndex value n.
		/// </summary>
		private Action<PatientBinaryReader>[] CommandProcessors;

		public OptimizedSerializer()
		{
			this.Signed = false;

			// The order here mirrors ControlCodeIndex one-to-one: 33 entries for codes 0 through
			// 32. A code byte above 32 indexes past the array and throws IndexOutOfRangeException.
			this.CommandProcessors = new Action<PatientBinaryReader>[]
			{
				this.NoOpCommandProcessor,
				this.StartRequestListCommandProcessor,
				this.EndRequestListCommandProcessor,
				this.StartRequestCommandProcessor,
				this.EndRequestCommandProcessor,
				this.RequestServiceProviderCommandProcessor,
				this.RequestNameCommandProcessor,
				this.RequestGuidCommandProcessor,
				this.RequestSignatureCommandProcessor,
				this.StartParameterListCommandProcessor,
				this.EndParameterListCommandProcessor,
				this.StartParameterCommandProcessor,
				this.EndParameterCommandProcessor,
				this.ParameterNameCommandProcessor,
				this.ParameterValueCommandProcessor,
				this.StartAuthenticationTokenCommandProcessor,
				this.EndAuthenticationTokenCommandProcessor,
				this.StartResponseListCommandProcessor,
				this.EndResponseListCommandProcessor,
				this.StartResponseCommandProcessor,
				this.EndResponseCommandProcessor,
				this.ResponseGuidCommandProcessor,
				this.StartErrorCommandProcessor,
				this.EndErrorCommandProcessor,
				this.ErrorMessageCommandProcessor,
				this.ErrorCodeCommandProcessor,
				this.ErrorSourceCommandProcessor,
				this.ErrorStackTraceCommandProcessor,
				this.ErrorMethodCommandProcessor,
				this.RequestValidationVersionCommandProcessor,
				this.RequestValidationSignatureCommandProcessor,
                this.StreamedParameterValueCommandProcessor,
				this.LanguageCodesCommandProcessor
			};	
		}

		private void NoOpCommandProcessor(PatientBinaryReader reader)
		{
		}

		public void Serialize(RequestList list, Stream stream)
		{
			// The checksum is reset here so each serialized list starts from zero, as
			// DeserializeRequestList does when reading.
			this._checksum = 0;
			// The BinaryWriter is not disposed, so the caller's stream stays open after
			// serialization.
			var writer = new BinaryWriter(stream);
			WriteRequestList(list, writer);
		}

		public void Serialize(ResponseList list, Stream stream)
		{
			this._checksum = 0;
			var writer = new BinaryWriter(stream);
			WriteResponseList(list, writer);
		}

		/// <summary>
		/// The byte values are the wire protocol, so entries must not be reordered or inserted in
		/// the middle. New codes go at the end together with a matching processor.
		/// </summary>
		private enum ControlCodeIndex : byte
		{
			BeginCommand = 0,
			StartRequestList,
			EndRequestList,
			StartRequest,
			EndRequest,
			RequestServiceProvider,
			RequestName,
			RequestGuid,
			RequestSignature,
			StartParameterList,
			EndParameterList,
			StartParameter,
			EndParameter,
			ParameterName,
			ParameterValue,
			StartAuthenticationToken,
			EndAuthenticationToken,
			StartResponseList,
			EndResponseList,
			StartResponse,
			EndResponse,
			ResponseGuid,
			StartError,
			EndError,
			ErrorMessage,
			ErrorCode,
			ErrorSource,
			ErrorStackTrace,
			ErrorMethod,
			RequestValidationVersion,
			RequestValidationSignature,
            StreamedParameterValue,
			LanguageCodes
		};

		/// <summary>
		/// Emits the two-byte command [0, code] and adds the code to the checksum. For example,
		/// StartRequestList writes bytes 0 and 1 and adds 1.
		/// </summary>
		private void WriteCode(BinaryWriter writer, OptimizedSerializer.ControlCodeIndex code)
		{
			var bcode = (byte)code;
			this._writebuffer[1] = bcode;
			writer.Write(this._writebuffer);
			this._checksum += bcode;
		}

		private void WriteValue(BinaryWriter writer, String value)
		{
			byte[] bvalue;
			// A null string is written as length 0 with no bytes. It reads back as an empty
			// string, not null.
			if (value == null)
			{
				bvalue = new byte[0];
			}
			else
			{
				bvalue = this._Encoding.GetBytes(value);
			}
			WriteValue(writer, bvalue);
		}

		private void WriteValue(BinaryWriter writer, Byte[] bytes)
		{
			// The length is counted in the checksum whether or not Signed is set, so an unsigned
			// stream still accumulates codes plus lengths.
			Int32 length = bytes.Length;
			this._checksum += length;

			AddToChecksum(bytes, length);

			// BinaryWriter writes the Int32 length as four little-endian bytes, which ReadInt32 on
			// the reading side expects.
			writer.Write(length);
			writer.Write(bytes);
		}

		/// <summary>
		/// Adds each of the first length bytes to the checksum, but only when Signed is set.
		/// ReadValue can pass its reusable 80000-byte buffer, so length, not bytes.Length, bounds
		/// the loop.
		/// </summary>
		private unsafe void AddToChecksum(Byte[] bytes, Int32 length)
		{
			if (Signed)
			{
				fixed (byte* source = bytes)
				{
					for (Int32 i = 0; i < length; i++)
					{
						this._checksum += source[i];
					}
				}
			}
		}

		private void WriteRequestList(RequestList list, BinaryWriter writer)
		{
			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.StartRequestList);
			// Language codes go right after StartRequestList, while the list is the current stack
			// entry. LanguageCodesCommandProcessor casts the current entry to RequestList, so this
			// command cannot follow StartRequest.
			this.WriteLanguageCodes(list, writer);
			if (list.Authentication != null)
			{
				WriteAuthenticationToken(list.Authentication, writer);
			}
			if (this.Signed)
			{
				// The version is written as the decimal string "1". The reader parses it with
				// Convert.ToInt32 and compares it against MINIMUM_VERSION.
				WriteCode(writer, OptimizedSerializer.ControlCodeIndex.RequestValidationVersion);

				WriteValue(writer, OptimizedSerializer.CURRENT_VERSION.ToString());
			}
			foreach (Request r in list)
			{
				WriteRequest(r, writer);
			}
			if (Signed)
			{
				// The signature code is written before the signature is computed, so its code byte
				// is already in _checksum. The reader matches this, because ReadCommand adds the
				// code before the processor captures the checksum.
				WriteCode(writer, OptimizedSerializer.ControlCodeIndex.RequestValidationSignature);

				WriteValue(writer, GetValidationSignature(_checksum));
			}
			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.EndRequestList);
		}

		private void WriteResponseList(ResponseList list, BinaryWriter writer)
		{
			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.StartResponseList);
			foreach (Response r in list)
			{
				WriteResponse(r, writer);
			}
			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.EndResponseList);
		}

		/// <summary>
		/// The decimal text of the checksum is UTF-8 encoded, SHA-1 hashed and Base64 encoded. A
		/// 20-byte hash always yields a 28-character string.
		/// </summary>
		private string GetValidationSignature(long checksum)
		{
			string sig; 
			using (HashAlgorithm hash = new SHA1Cng())
			{
				string chksum = checksum.ToString();
				byte[] chksumbytes = Encoding.UTF8.GetBytes(chksum);
				sig = Convert.ToBase64String(hash.ComputeHash(chksumbytes));
			}
			return sig;
		}

		private void WriteRequest(Request r, BinaryWriter writer)
		{
			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.StartRequest);

			if (r.AuthenticationToken != null)
			{
				// The as cast gives null if the token is not an AuthenticationToken, and
				// WriteAuthenticationToken then fails when it reads token.Parameters.
				WriteAuthenticationToken(r.AuthenticationToken as AuthenticationToken, writer);
			}

			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.RequestGuid);
			// Guid.ToByteArray always yields 16 bytes, which is the exact length
			// RequestGuidCommandProcessor and ResponseGuidCommandProcessor demand.
			WriteValue(writer, r.Guid.ToByteArray());

			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.RequestServiceProvider);
			WriteValue(writer, r.ServiceProvider);

			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.RequestName);
			WriteValue(writer, r.Name);

			WriteParameterList(r.Parameters as ParameterList, writer);

			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.EndRequest);
		}

		private void WriteResponse(Response r, BinaryWriter writer)
		{
			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.StartResponse);

			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.ResponseGuid);
			WriteValue(writer, r.Guid.ToByteArray());

			WriteParameterList(r.Parameters as ParameterList, writer);

			if (r.Error != null)
			{
				WriteError(r.Error as ServiceError, writer);
			}

			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.EndResponse);
		}

		private void WriteLanguageCodes(RequestList list, BinaryWriter writer)
		{
			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.LanguageCodes);
			WriteValue(writer, list.LanguageCode);
			WriteValue(writer, list.LanguageCodeUI);
		}

		private void WriteAuthenticationToken(AuthenticationToken token, BinaryWriter writer)
		{
			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.StartAuthenticationToken);
			WriteParameterList(token.Parameters as ParameterList, writer);
			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.EndAuthenticationToken);
		}

		private void WriteParameterList(ParameterList list, BinaryWriter writer)
		{
			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.StartParameterList);
			foreach (Parameter p in list)
			{
				this.WriteParameter(p, writer);
			}
			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.EndParameterList);
		}

		private void WriteParameter(Parameter p, BinaryWriter writer)
		{
			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.StartParameter);

			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.ParameterName);
			WriteValue(writer, p.Name);

			// Values that can stream themselves are written as a type name followed by whatever
			// the value writes directly. Those bytes bypass WriteValue and are not counted in the
			// checksum.
			if (p.Value is IBinaryParameterDataWriter)
			{
				var binaryWriter = p.Value as IBinaryParameterDataWriter;
				WriteCode(writer, OptimizedSerializer.ControlCodeIndex.StreamedParameterValue);
				// The reading side resolves this name with Type.GetType, so it must be a name that
				// Type.GetType can resolve on the reading side.
				WriteValue(writer, binaryWriter.BinaryParameterDataReaderTypeName);
				
				binaryWriter.WriteValue(writer);
			}
			else
			{
				WriteCode(writer, OptimizedSerializer.ControlCodeIndex.ParameterValue);

				// Every other value is sent as its ToString text. It reads back as a string, so
				// type information is lost, and a null value reads back as an empty string.
				var stringValue = p.Value == null ? null : p.Value.ToString();
				WriteValue(writer, stringValue);
			}

			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.EndParameter);
		}

		private void WriteError(ServiceError error, BinaryWriter writer)
		{
			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.StartError);

			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.ErrorCode);
			WriteValue(writer, error.ErrorCode);

			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.ErrorMessage);
			WriteValue(writer, error.Message);

			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.ErrorMethod);
			WriteValue(writer, error.Method);

			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.ErrorSource);
			WriteValue(writer, error.Source);

			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.ErrorStackTrace);
			WriteValue(writer, error.StackTrace);

			WriteCode(writer, OptimizedSerializer.ControlCodeIndex.EndError);
		}

		/// <summary>
		/// A shared scratch buffer for values shorter than BUFFER_LEN. Its contents are only valid
		/// until the next ReadValue call.
		/// </summary>
		private byte[] _optimizingbuffer = new byte[OptimizedSerializer.BUFFER_LEN];
		private long _checksum = 0;
		private int _validationVersion = OptimizedSerializer.INVALID_VERSION;
		private bool _validationNodeExists = false;

		DeserializationContext _Dscontext;
		const Int32 BUFFER_LEN = 80000;

		public RequestList DeserializeRequestList(Stream stream)
		{
			this._checksum = 0;
			this._validationVersion = OptimizedSerializer.INVALID_VERSION;
			this._validationNodeExists = false;
			this._Dscontext = new DeserializationContext();

			// Every stream must end with EndRequestList. If a different list end code arrives
			// first, the loop keeps reading past it.
			using (PatientBinaryReader reader = new PatientBinaryReader(stream, true))
			{
				Byte command = ReadCommand(reader);
				while (true)
				{
					// The processor runs before the end check, so EndRequestList still pops the
					// list into _Dscontext.RequestList before the loop exits.
					CommandProcessors[command](reader);
					if (command == (byte)OptimizedSerializer.ControlCodeIndex.EndRequestList)
					{
						break;
					}

					command = ReadCommand(reader);
				}
			}

			RequestList list = _Dscontext.RequestList;
			this._Dscontext = null;

			// This check only fires after the whole stream has been read. A signed reader rejects
			// any request list that never carried a RequestValidationSignature command.
			if (this.Signed && !_validationNodeExists)
			{
				throw new Exception("Request is invalid. Signature cannot be found.");
			}

			return list;
		}

		public ResponseList DeserializeResponseList(Stream stream)
		{
			this._Dscontext = new DeserializationContext();

			using (PatientBinaryReader reader = new PatientBinaryReader(stream, true))
			{
				Byte command = ReadCommand(reader);
				while (true)
				{
					CommandProcessors[command](reader);
					if (command == (byte)OptimizedSerializer.ControlCodeIndex.EndResponseList)
					{
						break;
					}

					command = ReadCommand(reader);
				}
			}

			ResponseList list = _Dscontext.ResponseList;
			this._Dscontext = null;
			return list;
		}

		private byte ReadCommand(PatientBinaryReader reader)
		{
			// Both header bytes come from one Read call. If the reader returns fewer than 2 bytes,
			// that also counts as an invalid command.
			var bytesRead = reader.Read(this._smallbuffer, 0, 2);

			if (bytesRead != 2 || this._smallbuffer[0] != (int)ControlCodeIndex.BeginCommand)
			{
				throw new Exception("Invalid command code.");
			}

			// Only the code byte is summed, matching WriteCode; the leading zero would add
			// nothing.
			this._checksum += this._smallbuffer[1];

			return this._smallbuffer[1];
		}

		private string ReadValue(PatientBinaryReader reader)
		{
			Int32 length = reader.ReadInt32();
			var remainingLength = length;

			this._checksum += length;

			Byte[] bytes;

			// Lengths below 80000 are read into the shared buffer. Because Read may return fewer
			// bytes than asked, the loop keeps reading at offset length minus remainingLength
			// until the value is complete. For example, with length 100 and a first read of 60,
			// the next read asks for 40 bytes at offset 60.
			if (length < OptimizedSerializer.BUFFER_LEN)
			{
				remainingLength -= reader.Read(this._optimizingbuffer, 0, length);
				while (remainingLength > 0)
				{
					remainingLength -= reader.Read(this._optimizingbuffer, (length - remainingLength), remainingLength);
				}

				bytes = this._optimizingbuffer;
			}
			else
			{
				// Large values get a fresh array from ReadBytes, which can return fewer bytes than
				// requested at end of stream.
				bytes = reader.ReadBytes(length);
			}

			AddToChecksum(bytes, length);

			if (length != 0)
			{
				return _Encoding.GetString(bytes, 0, length);
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Collects a parameter's name and value while its commands are read.
		/// EndParameterCommandProcessor then builds the real Parameter from it.
		/// </summary>
		public class TempParameter
		{
			public string Name { get; set; }
			public Object Value { get; set; }
		}

		/// <summary>
		/// Holds error fields as they arrive in any order, so the ServiceError can be built with
		/// all five fields at EndError.
		/// </summary>
		public class TempServiceError
		{
			public string Message { get; set; }
			public string Code { get; set; }
			public string Source { get; set; }
			public string StackTrace { get; set; }
			public string Method { get; set; }
		}

		public class DeserializationContext
		{
			public RequestList RequestList { get; set; }
			public ResponseList ResponseList { get; set; }

			private int _currentindex = 0;
			/// <summary>
			/// The stack is a fixed array of 256 slots. Slot 0 is never written, so GetCurrent on
			/// an empty stack returns null, and the deepest usable slot is 255.
			/// </summary>
			private object[] _commandstack = new object[256];

			public object GetCurrent()
			{
				return this._commandstack[this._currentindex];
			}

			public void Push(object o)
			{
				// The index is pre-incremented, so the first Push fills slot 1 and leaves slot 0
				// as the empty sentinel.
				this._commandstack[++this._currentindex] = o;
			}

			public object Pop()
			{
				// The popped slot is not cleared. The object stays referenced until a later Push
				// overwrites it.
				return this._commandstack[this._currentindex--];
			}
		}

		private void StartParameterCommandProcessor(PatientBinaryReader reader)
		{
			var parameter = new TempParameter();
			this._Dscontext.Push(parameter);
		}

		private void EndParameterCommandProcessor(PatientBinaryReader reader)
		{
			var tempParam = this._Dscontext.Pop() as TempParameter;
			var param = new Parameter(tempParam.Name, tempParam.Value);
			(this._Dscontext.GetCurrent() as ParameterizedObject).Parameters.Add(param);
		}

        private void StreamedParameterValueCommandProcessor(PatientBinaryReader reader)
        {
			// The parameter stays on the stack, so the stream's StartParameter must come before
			// this command.
			var tempParam = this._Dscontext.GetCurrent() as TempParameter;
			var readerType = Type.GetType(this.ReadValue(reader));
			// The name must resolve to a type that implements IBinaryParameterDataReader.
			// Otherwise the read stops with an exception before anything is created.
			if (readerType == null || !typeof(IBinaryParameterDataReader).IsAssignableFrom(readerType))
			{
				throw new Exception("Invalid streamed parameter reader type.");
			}
			// Activator.CreateInstance needs a public parameterless constructor. The created
			// reader then consumes its own payload straight from the stream.
			var type = Activator.CreateInstance(readerType) as IBinaryParameterDataReader;
            tempParam.Value = type.ReadValue(reader);
        }

        private void LanguageCodesCommandProcessor(PatientBinaryReader reader)
        {
			var list = this._Dscontext.GetCurrent() as RequestList;
			list.LanguageCode = this.ReadValue(reader);
			list.LanguageCodeUI = this.ReadValue(reader);
		}

        private void ParameterNameCommandProcessor(PatientBinaryReader reader)
		{
			string name = this.ReadValue(reader);
			var tempParam = this._Dscontext.GetCurrent() as TempParameter;
			tempParam.Name = name;
		}

		private void ParameterValueCommandProcessor(PatientBinaryReader reader)
		{
			string value = this.ReadValue(reader);
			var tempParam = this._Dscontext.GetCurrent() as TempParameter;
			tempParam.Value = value;
		}

		private void StartRequestListCommandProcessor(PatientBinaryReader read)
		{
			this._Dscontext.Push(new RequestList());
		}

		private void EndRequestListCommandProcessor(PatientBinaryReader read)
		{
			var list = this._Dscontext.Pop() as RequestList;
			_Dscontext.RequestList = list;
		}

		private void StartRequestCommandProcessor(PatientBinaryReader read)
		{
			this._Dscontext.Push(new Request());
			((ParameterizedObject)this._Dscontext.GetCurrent()).SerializationContext.SetClientVersion(ClientVersion.Version1);
		}

		private void EndRequestCommandProcessor(PatientBinaryReader read)
		{
			var request = this._Dscontext.Pop() as Request;
			var currentList = this._Dscontext.GetCurrent() as RequestList;
			currentList.Add(request);
		}

		private void RequestServiceProviderCommandProcessor(PatientBinaryReader reader)
		{
			var serviceProvider = this.ReadValue(reader);

			var request = this._Dscontext.GetCurrent() as Request;
			request.ServiceProvider = serviceProvider;
		}

		private void RequestNameCommandProcessor(PatientBinaryReader reader)
		{
			var name = this.ReadValue(reader);

			var request = this._Dscontext.GetCurrent() as Request;
			request.Name = name;
		}

		private void RequestGuidCommandProcessor(PatientBinaryReader reader)
		{
			var request = this._Dscontext.GetCurrent() as Request;
			// The GUID length is read inline rather than through ReadValue, so the 16 bytes never
			// pass through the shared buffer.
			Int32 length = reader.ReadInt32();
			if (length != 16)
			{
				throw new Exception(string.Format("Invalid length for request guid. Expecting 16, read {0}", length));
			}

			// The length and bytes are added to the checksum here just as ReadValue would, keeping
			// it in step with WriteValue on the writing side.
			this._checksum += length;

			var bytes = reader.ReadBytes(length);
			AddToChecksum(bytes, length);

			var guid = new Guid(bytes);
			request.Guid = guid;
		}

		private void RequestSignatureCommandProcessor(PatientBinaryReader reader)
		{
		}

		private void StartParameterListCommandProcessor(PatientBinaryReader reader)
		{
			var any = this._Dscontext.GetCurrent();
		}

		private void EndParameterListCommandProcessor(PatientBinaryReader reader)
		{
			var any = this._Dscontext.GetCurrent();
		}

		private void StartAuthenticationTokenCommandProcessor(PatientBinaryReader reader)
		{
			this._Dscontext.Push(new AuthenticationToken());
		}

		private void EndAuthenticationTokenCommandProcessor(PatientBinaryReader reader)
		{
			var token = this._Dscontext.Pop() as AuthenticationToken;
			// A token ends with either a Request or the RequestList on top of the stack, depending
			// on where it was written. If the top is neither, the token is dropped.
			var request = this._Dscontext.GetCurrent() as Request;
			if (request != null)
			{
				request.AuthenticationToken = token;
			}
			else
			{
				var rlist = this._Dscontext.GetCurrent() as RequestList;
				if (rlist != null)
				{
					rlist.AuthenticationToken = token;
				}
			}
		}

		private void StartResponseListCommandProcessor(PatientBinaryReader reader)
		{
			this._Dscontext.Push(new ResponseList());
		}
		private void EndResponseListCommandProcessor(PatientBinaryReader reader)
		{
			var list = this._Dscontext.Pop() as ResponseList;
			this._Dscontext.ResponseList = list;
		}
		private void StartResponseCommandProcessor(PatientBinaryReader reader)
		{
			this._Dscontext.Push(new Response());
			((ParameterizedObject)this._Dscontext.GetCurrent()).SerializationContext.SetClientVersion(ClientVersion.Version1);
		}
		private void EndResponseCommandProcessor(PatientBinaryReader reader)
		{
			var response = this._Dscontext.Pop() as Response;
			var list = this._Dscontext.GetCurrent() as ResponseList;
			list.Add(response);
		}
		private void ResponseGuidCommandProcessor(PatientBinaryReader reader)
		{
			var response = this._Dscontext.GetCurrent() as Response;

			Int32 length = reader.ReadInt32();
			if (length != 16)
			{
				throw new Exception(string.Format("Invalid length for request guid. Expecting 16, read {0}", length));
			}
			var bytes = reader.ReadBytes(length);

			var guid = new Guid(bytes);
			response.Guid = guid;
		}
		private void StartErrorCommandProcessor(PatientBinaryReader reader)
		{
			this._Dscontext.Push(new TempServiceError());
		}
		private void EndErrorCommandProcessor(PatientBinaryReader reader)
		{
			var serror = this._Dscontext.Pop() as TempServiceError;
			// The constructor takes the fields in the order message, code, source, stack trace,
			// method. The stream order differs, so the temporary object is needed.
			var error = new ServiceError(serror.Message, serror.Code, serror.Source, serror.StackTrace, serror.Method);
			var response = this._Dscontext.GetCurrent() as Response;
			response.Error = error;
		}
		private void ErrorMessageCommandProcessor(PatientBinaryReader reader)
		{
			var message = this.ReadValue(reader);
			var tservicerr = this._Dscontext.GetCurrent() as TempServiceError;
			tservicerr.Message = message;
		}
		private void ErrorCodeCommandProcessor(PatientBinaryReader reader)
		{
			var code = this.ReadValue(reader);
			var serror = this._Dscontext.GetCurrent() as TempServiceError;
			serror.Code = code;
		}
		private void ErrorSourceCommandProcessor(PatientBinaryReader reader)
		{
			var source = this.ReadValue(reader);
			var serror = this._Dscontext.GetCurrent() as TempServiceError;
			serror.Source = source;
		}
		private void ErrorStackTraceCommandProcessor(PatientBinaryReader reader)
		{
			var stacktrace = this.ReadValue(reader);
			var serror = this._Dscontext.GetCurrent() as TempServiceError;
			serror.StackTrace = stacktrace;
		}
		private void ErrorMethodCommandProcessor(PatientBinaryReader reader)
		{
			var method = this.ReadValue(reader);
			var serror = this._Dscontext.GetCurrent() as TempServiceError;
			serror.Method = method;
		}

		private void RequestValidationVersionCommandProcessor(PatientBinaryReader reader)
		{
			var requestVersion = this.ReadValue(reader);
			// Convert.ToInt32 throws FormatException on text that is not a number. An empty value
			// yields 0, which fails the version check.
			_validationVersion = Convert.ToInt32(requestVersion);
		}

		private void RequestValidationSignatureCommandProcessor(PatientBinaryReader reader)
		{
			_validationNodeExists = true;
			// The checksum is captured before ReadValue adds this value's own length and bytes.
			// The writer computed its signature at the same point.
			var chksum = _checksum;
			var requestSig = this.ReadValue(reader);

			if (this.Signed)
			{
				// The version check runs only if the version command was seen, or
				// _validationVersion stays at 0 and fails here, since MINIMUM_VERSION is 1.
				if (_validationVersion < MINIMUM_VERSION)
				{
					throw new Exception("Failed to validate request. Request version is less than the minimum required version.");
				}

				string serializedSignature = GetValidationSignature(chksum);

				// The comparison is ordinal and case-sensitive, and Base64 output is
				// deterministic, so any change to a counted code, length or signed payload byte
				// changes the signature.
				if (!requestSig.Equals(serializedSignature))
				{
					throw new Exception("Request is invalid. Signatures do not match.");
				}
			}
		}
	}
}
