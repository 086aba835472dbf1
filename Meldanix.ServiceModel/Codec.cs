/*
 * Explicit interface implementations that do no work: Put writes nothing, and Take returns null
 * rather than a sequence.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace Meldanix.ServiceModel
{
	internal abstract class EncoderContract<T> : IEncoder<T>
	{
		void IEncoder<T>.Put(IEnumerable<T> source, Stream target)
		{
		}
	}

	internal abstract class DecoderContract<T> : IDecoder<T>
	{
		IEnumerable<T> IDecoder<T>.Take(Stream source) => null;
	}
}
