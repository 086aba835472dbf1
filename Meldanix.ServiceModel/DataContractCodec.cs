using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml;
using Meldanix.ServiceModel.Streaming;

namespace Meldanix.ServiceModel
{
	/// <summary>
	/// Provides options for use with the <see cref="DataContractCodec{T}"/> class.
	/// </summary>
	public sealed class DataContractCodecOptions
	{
		/// <summary>
		/// Binary XML is the default encoding, so a reader must use the same provider as the writer
		/// or the payload will not parse.
		/// </summary>
		internal IXmlProvider XmlProvider { get; set; } = new BinaryXmlDictionaryProvider();
	}

	/// <summary>
	/// A codec whose things are DataContracts encoded with the help of a
	/// <see cref="DataContractSerializer"/>.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The use of <see cref="DataContractCodec{T}"/> is preferred over direct use of
	/// <see cref="DataContractSerializer"/> when computationalPerformance is important, since
	/// <see cref="DataContractCodec{T}"/> automatically caches and re-uses serializer instances as
	/// well as known types.
	/// </para>
	/// <para>
	/// The type specified for <typeparamref name="T"/> must have a <see
	/// cref="DataContractAttribute"/>, as determined by the <see
	/// cref="DataContractExtensions.HasDataContract"/> method. Furthermore, the type must be
	/// serializable by the default <see cref="DataContractSerializer"/>, meaning that it should not
	/// have a <see cref="DataContractAttribute.IsReference"/> of <c>true</c>.
	/// </para>
	/// </remarks>
	/// <typeparam name="T">The type of data contract to serialize.</typeparam>
	public class DataContractCodec<T> : ICodec<T>
	{
		/// <summary>
		/// Gets the name of the XML element generated for serialized instances of type
		/// <typeparamref name="T"/>.
		/// </summary>
		public static string TypeName { get; } = typeof(T).Name;

		/// <summary>
		/// This field is static in a generic class, so there is one cache per closed type T, shared
		/// by every codec instance and every thread.
		/// </summary>
		private static readonly DataContractSerializerCache _serializerCache
			= new DataContractSerializerCache(typeof(T));

		private readonly IXmlProvider _xmlProvider;

		/// <summary>
		/// Constructs an instance with the specified options.
		/// </summary>
		/// <param name="options">Specifies options for the new instance.</param>
		/// <exception cref="ArgumentException">The type argument <typeparamref name="T"/> does not
		/// have <see cref="DataContractAttribute"/> applied.</exception>
		/// <exception cref="PlatformNotSupportedException">This platform, such as Windows UWP,
		/// does not support creating a <see cref="DataContractSerializer"/>.
		/// </exception>
		public DataContractCodec(DataContractCodecOptions options = null)
		{
			// The attribute is checked without inheritance, so a type whose DataContract attribute
			// sits only on a base class is rejected.
			if (!typeof(T).HasDataContract())
			{
				throw new ArgumentException($"{typeof(T)} is not a data contract type.");
			}

			options = options ?? new DataContractCodecOptions();

			this._xmlProvider = options.XmlProvider;
		}

		public void Put(IEnumerable<T> source, Stream target)
		{
			// The writer and the wrapper are disposed together at the end of the using block.
			// Whether that closes the caller's target depends on WrappingStream's defaults.
			using (WrappingStream wrappedTarget = new WrappingStream(target))
			using (XmlWriter writer = _xmlProvider.CreateWriter(wrappedTarget))
			{
				foreach (T thing in source)
				{
					// The runtime type of each item is passed so that the serializer learns
					// derived types it has not seen before. A null item passes null, and the cache
					// filters that out.
					_serializerCache.GetSerializer(new Type[] { thing?.GetType() })
						.WriteObject(writer, thing);
				}
			}
		}

		/// <summary>
		/// This is an iterator, so nothing is read until enumeration starts, and the stream must
		/// stay open until enumeration ends.
		/// </summary>
		public IEnumerable<T> Take(Stream source)
		{
			using (WrappingStream wrappedSource = new WrappingStream(source))
			using (XmlReader reader = this._xmlProvider.CreateReader(wrappedSource))
			{
				// ReadObject leaves the reader past the element it read, so the loop does not call
				// Read again after a match. The next element may be adjacent.
				while (!reader.EOF)
				{
					// To avoid buffering the source content, we must consume it in a streaming
					// manner; therefore, we must inspect each node as we pull it out of the reader.
					if ((reader.NodeType == XmlNodeType.Element)
						&& _serializerCache.GetSerializer().IsStartObject(reader))
					{
						// This XmlDictionaryReader is encapsulated in this class, such that it only
						// contains serialized objects of type T. Therefore, it is expected that such
						// serialized objects will be adjacent to each other. Thus, it is more
						// efficient to use the ReadObject method on an XmlReader than to use the
						// ReadObject method on a DataContractSerializer, since that latter approach
						// would scan to the start of the object of type T, eating up lots of time.
						object o = _serializerCache.GetSerializer().ReadObject(reader);

						// A null serialized element makes this cast produce default for reference
						// types, and it throws for value types.
						yield return (T)o;
					}
					else if (!reader.Read())
					{
						break;
					}
				}
			}
		}
	}
}
