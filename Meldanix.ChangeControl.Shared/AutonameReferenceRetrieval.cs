using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Meldanix.ChangeControl.Shared
{
	/// <summary>
	/// A class to encapsulate the logic used for retrieving and parsing the
	/// references that the Workflow Autoname auto generated document
	/// contains.
	/// </summary>
	public class AutonameReferenceRetrieval
	{
		/// <summary>
		/// Gets references from an auto generated document whose handle is stored
		/// in the specified column of the supplied row, reading it as UTF-8.
		/// </summary>
		/// <param name="obCore">The IOnBaseCoreWrapper instance from which to retrieve the document.</param>
		/// <param name="row">The row containing the document.</param>
		/// <param name="columnName">The column name referencing the document.</param>
		/// <returns>
		/// IEnumerable of references in the references document.
		/// </returns>
		public static IEnumerable<string> GetExternalReferences(IOnBaseCoreWrapper obCore,
			Meldanix.Common.Core.ChangeControl.IReadOnlyRow row, string columnName)
		{
			// The column must hold the document handle as a number; a handle that cannot be
			// retrieved fails loudly rather than yielding an empty reference list.
			if (!obCore.TryRetrieveDocument(row.GetColumnAsLong(columnName), out var doc))
			{
				throw new System.ArgumentException("Unable to retrieve external reference from " + row.TableName + "." + columnName);
			}
			// The metadata is disposed when this block ends, so ToList forces the lazy parse to
			// finish while the stream is still open.
			using (var pdata = obCore.RetrieveMetaData(doc))
			{
				return GetReferences(pdata.Stream, System.Text.Encoding.UTF8).ToList();
			}
		}

		/// <summary>
		/// Gets references from the supplied auto generated document stream,
		/// using the supplied encoding.
		/// </summary>
		/// <param name="document">The document stream to read.</param>
		/// <param name="encoding">The encoding in which the references are stored.</param>
		/// <returns>
		/// IEnumerable of references in the references document.
		/// </returns>
		public static IEnumerable<string> GetReferences(Stream document, Encoding encoding)
		{
			// Each line can yield zero or more ids; the flattening keeps only the ids and drops
			// their source lines.
			return ReadDocument(document, encoding).SelectMany(
				line => Common.Core.ChangeControl.ConditionalReference.ParseKeyTypeNums(line),
				(line, id) => id);
		}

		/// <summary>
		/// Returns the contents of the references document as a list of 
		/// strings, where each entry in the list is a line from the references 
		/// document.
		/// </summary>
		private static IEnumerable<string> ReadDocument(Stream document, Encoding encoding)
		{
			var references = new List<string>();
			// Rewinds first so a stream that was already read still yields every line; this
			// requires a seekable stream.
			document.Seek(0, SeekOrigin.Begin);

			// The final true leaves the caller's stream open, and detectEncodingFromByteOrderMarks
			// is false, so the given encoding is always used.
			using (var reader = new StreamReader(document, encoding, false, BufferSize, true))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					references.Add(line);
				}
			}

			return references;
		}

		private const int BufferSize = 4096;
	}
}
