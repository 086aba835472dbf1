using System;

namespace Meldanix.Types.Lzf
{
	/// <summary>
	/// LZF compression of service messages. The compressed form is a series of runs: a control
	/// byte below 32 is followed by that many plus one literal bytes; any other control byte is a
	/// back-reference whose top three bits give the length less two (7 means a further length byte
	/// follows) and whose low five bits, with the next byte, give the distance back less one.
	/// </summary>
	public sealed class LZF
	{
		private const int HashBits = 14;
		private const int MaxLiteral = 32;
		private const int MaxOffset = 1 << 13;
		private const int MaxReference = (1 << 8) + (1 << 3);

		/// <summary>
		/// Compresses input into output and returns the compressed length, or 0 when output is too
		/// small to hold it.
		/// </summary>
		public int Compress(byte[] input, int inputLength, byte[] output, int outputLength)
		{
			int[] table = new int[1 << HashBits];
			for (int i = 0; i < table.Length; i++)
			{
				table[i] = -1;
			}

			int ip = 0;
			int op = 0;
			int literalStart = 0;
			while (ip < inputLength)
			{
				int matchLength = 0;
				int offset = 0;
				if (ip + 2 < inputLength)
				{
					int hash = (int)((uint)(input[ip] << 16 | input[ip + 1] << 8 | input[ip + 2]) * 2654435761u >> (32 - HashBits));
					int reference = table[hash];
					table[hash] = ip;
					offset = ip - reference - 1;
					if (reference >= 0 && offset < MaxOffset
						&& input[reference] == input[ip] && input[reference + 1] == input[ip + 1] && input[reference + 2] == input[ip + 2])
					{
						matchLength = 3;
						int maxLength = Math.Min(MaxReference, inputLength - ip);
						while (matchLength < maxLength && input[reference + matchLength] == input[ip + matchLength])
						{
							matchLength++;
						}
					}
				}

				if (matchLength == 0)
				{
					ip++;
					if (ip - literalStart == MaxLiteral)
					{
						if (!writeLiterals(input, literalStart, ip, output, outputLength, ref op))
						{
							return 0;
						}
						literalStart = ip;
					}
					continue;
				}

				if (!writeLiterals(input, literalStart, ip, output, outputLength, ref op))
				{
					return 0;
				}
				int length = matchLength - 2;
				if (op + (length < 7 ? 2 : 3) > outputLength)
				{
					return 0;
				}
				if (length < 7)
				{
					output[op++] = (byte)((length << 5) | (offset >> 8));
				}
				else
				{
					output[op++] = (byte)((7 << 5) | (offset >> 8));
					output[op++] = (byte)(length - 7);
				}
				output[op++] = (byte)offset;
				ip += matchLength;
				literalStart = ip;
			}

			return writeLiterals(input, literalStart, ip, output, outputLength, ref op) ? op : 0;
		}

		/// <summary>
		/// Decompresses input into output and returns the decompressed length, or 0 when output is
		/// too small to hold it.
		/// </summary>
		public int Decompress(byte[] input, int inputLength, byte[] output, int outputLength)
		{
			int ip = 0;
			int op = 0;
			while (ip < inputLength)
			{
				int control = input[ip++];
				if (control < MaxLiteral)
				{
					int count = control + 1;
					if (op + count > outputLength)
					{
						return 0;
					}
					if (ip + count > inputLength)
					{
						throw new InvalidOperationException("The compressed data ends inside a literal run.");
					}
					Buffer.BlockCopy(input, ip, output, op, count);
					ip += count;
					op += count;
				}
				else
				{
					int length = control >> 5;
					if (length == 7)
					{
						length += input[ip++];
					}
					int reference = op - (((control & 0x1f) << 8) | input[ip++]) - 1;
					length += 2;
					if (op + length > outputLength)
					{
						return 0;
					}
					if (reference < 0)
					{
						throw new InvalidOperationException("The compressed data refers back before its start.");
					}
					while (length-- > 0)
					{
						output[op++] = output[reference++];
					}
				}
			}
			return op;
		}

		private static bool writeLiterals(byte[] input, int start, int end, byte[] output, int outputLength, ref int op)
		{
			int count = end - start;
			if (count == 0)
			{
				return true;
			}
			if (op + count + 1 > outputLength)
			{
				return false;
			}
			output[op++] = (byte)(count - 1);
			Buffer.BlockCopy(input, start, output, op, count);
			op += count;
			return true;
		}
	}
}
