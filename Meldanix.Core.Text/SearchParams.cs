/*
 * Holds one parsed search term: start and end strings, their operators and the connector. It also
 * builds compressed forms of the trimmed start and end strings on first request. To compress, it
 * encodes the string with the parser's current encoding, runs the bytes through the parser's
 * compression agent, and decodes the output with the same encoding.
 */
using System;
using System.Text;
using Meldanix.Core;
using Meldanix.Core.Compression;

namespace Meldanix.Core.Text
{
	internal class SearchParams
	{
		internal SearchParams (ITextDocumentParser parser)
		{
			_parser = parser;
		}
		
		public string StartString_Compressed
		{
			get 
			{
				// Computed once and cached, so later changes to StartString are not reflected
				// here; StartString must be non-null before the first read because Trim is called
				// on it.
				if (_startString_Compressed == null)
				{
					_startString_Compressed = compressString (StartString.Trim());
				}
				return _startString_Compressed;
			}
		}
		
		public string EndString_Compressed
		{
			get 
			{ 
				if (_endString_Compressed == null)
				{
					_endString_Compressed = compressString (EndString.Trim());
				}
				return _endString_Compressed;
			}
		}		
		
		/// <summary>
		/// Both buffers are reused across calls and only grow, never shrink. The byte buffer is
		/// enlarged to the uncompressed length before compressing and is passed by ref, so Compress
		/// may replace it. For example, a 200-byte encoded input swaps the 128-byte buffer for a
		/// 200-byte one.
		/// </summary>
		private string compressString (string stringToCompress)
		{
			int unprocessedBytes = 0;
			byte[] uncompressedBytes = _parser.CurrentEncoding.GetBytes (stringToCompress);
			if (uncompressedBytes.Length > _compressionByteBuffer.Length)
				_compressionByteBuffer = new byte[uncompressedBytes.Length];
			int count = CompressionAgentUtility.Compress (_parser.CompressionAgentType,
				uncompressedBytes, uncompressedBytes.Length, ref unprocessedBytes, ref _compressionByteBuffer);
			if (count > _compressionCharBuffer.Length)
				_compressionCharBuffer = new char[count];
			int charsCopied = _parser.CurrentEncoding.GetChars (_compressionByteBuffer, 0, count, _compressionCharBuffer, 0);
			return new string (_compressionCharBuffer, 0, charsCopied);
		}
		internal SearchConnector SearchConnector;
		internal SearchOperator StartSearchOperator;
		internal SearchOperator EndSearchOperator;
		internal string OriginalString;
		internal string StartString;
		internal string RawStartString;
		internal string EndString;
		internal string RawEndString;
		private string _startString_Compressed;
		private string _endString_Compressed;
		private byte[] _compressionByteBuffer = new byte[128];
		private char[] _compressionCharBuffer = new char[128];
		ITextDocumentParser _parser;
	}
}
