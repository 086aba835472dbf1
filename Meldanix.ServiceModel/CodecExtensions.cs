using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Meldanix.ServiceModel
{
	/// <summary>
	/// Extension methods for encoders, decoders and codecs.
	/// </summary>
	public static class CodecExtensions
	{
		/// <summary>
		/// Encodes the specified thing to the specified target stream using the specified encoder.
		/// </summary>
		/// <typeparam name="T">The type of thing to be encoded.</typeparam>
		/// <param name="encoder">The encoder to use. Cannot be null.</param>
		/// <param name="thing">This thing to encode.</param>
		/// <param name="target">The stream to which the thing should be encoded. Cannot be null and
		/// must be writable.</param>
		public static void Put<T>(this IEncoder<T> encoder, T thing, Stream target)
		{
			RContract.RequiresNotNull(encoder, nameof(encoder));
			RContract.RequiresNotNull(target, nameof(target));
			if (!target.CanWrite)
			{
				throw new ArgumentException(
					"The target stream must be writable.",
					nameof(target));
			}

			// A single thing is wrapped in a one-element array. A null thing is still written as
			// one element.
			encoder.Put(new[] { thing }, target);
		}

		/// <summary>
		/// Encodes the specified range of things to Base64 using the specified encoder.
		/// </summary>
		/// <typeparam name="T">The type of things to be encoded.</typeparam>
		/// <param name="encoder">The encoder to use. Cannot be null.</param>
		/// <param name="range">The range of things to encode. Cannot be null.</param>
		/// <returns>The Base64 representation of the encoded range.</returns>
		public static string ToBase64<T>(this IEncoder<T> encoder, IEnumerable<T> range)
		{
			RContract.RequiresNotNull(encoder, nameof(encoder));
			RContract.RequiresNotNull(range, nameof(range));

			using (MemoryStream stream = new MemoryStream())
			{
				encoder.Put(range, stream);

				// ToArray copies the whole buffer no matter where the position is, so resetting it
				// has no effect on the result.
				stream.Position = 0;
				return Convert.ToBase64String(stream.ToArray());
			}
		}

		/// <summary>
		/// Decodes things from the specified Base64-encoded string using the specified decoder.
		/// </summary>
		/// <typeparam name="T">The type of things to be decoded.</typeparam>
		/// <param name="decoder">The decoder to use. Cannot be null.</param>
		/// <param name="source">
		/// The string from which to decode things. Cannot be null and must encapsulate Base64
		/// data.
		/// </param>
		/// <returns>The range of decoded things.</returns>
		public static IEnumerable<T> FromBase64<T>(this IDecoder<T> decoder, string source)
		{
			RContract.RequiresNotNull(decoder, nameof(decoder));
			RContract.RequiresNotNull(source, nameof(source));

			using (MemoryStream stream = new MemoryStream())
			{
				// Invalid Base64 throws FormatException only when enumeration starts, because this
				// is an iterator.
				byte[] bytes = Convert.FromBase64String(source);
				stream.Write(bytes, 0, bytes.Length);
				stream.Position = 0;

				foreach (T thing in decoder.Take(stream))
				{
					yield return thing;
				}
			}
		}

		/// <summary>
		/// Encodes and then decodes the specified thing using the specified codec such that a
		/// clone of the thing is created and returned.
		/// </summary>
		/// <remarks>
		/// This method uses a <see cref="MemoryStream"/> to marshal the one thing into the other.
		/// Therefore, all the data must fit in memory simultaneously. This method should thus only
		/// be used when dealing with small ranges.
		/// </remarks>
		/// <typeparam name="T">The type of thing in the range.</typeparam>
		/// <param name="codec">The codec to use in cloning. Cannot be null.</param>
		/// <param name="thing">The thing to clone. Cannot be null.</param>
		/// <returns>The cloned thing, or null if no things could be decoded.</returns>
		public static T DeepClone<T>(this ICodec<T> codec, T thing)
		{
			RContract.RequiresNotNull(codec, nameof(codec));

			using (MemoryStream stream = new MemoryStream())
			{
				codec.Put(thing, stream);

				stream.Position = 0;
				// SingleOrDefault throws if the stream somehow decodes to more than one item. An
				// empty stream gives default.
				return codec.Take(stream).SingleOrDefault();
			}
		}
	}
}
