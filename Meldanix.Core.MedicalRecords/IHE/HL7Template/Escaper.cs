/*
 * Converts text between plain form and HL7 escape sequences. SourceEscapeValue replaces each of
 * the five delimiter characters with its three-character token, and RepositoryEscapeValue turns
 * those tokens back into characters. Both use static read-only maps, one the inverse of the other,
 * and write a debug line only when the output differs from the input.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords.IHE;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template
{
	internal static class Escaper
	{
		/// <summary>
		/// Every token is exactly three characters long and starts and ends with a backslash;
		/// RepositoryEscapeValue relies on that fixed length when it looks ahead.
		/// </summary>
		private static readonly IDictionary<char, string> _sourceEscapeMap = new ReadOnlyDictionary<char, string>(
			new Dictionary<char, string>()
			{
				{ '|', "\\F\\" },
				{ '^', "\\S\\" },
				{ '&', "\\T\\" },
				{ '~', "\\R\\" },
				{ '\\', "\\E\\" }
			});
		private static readonly IDictionary<string, string> _repositoryEscapeMap;

		static Escaper()
		{
			// Ordinal comparison keeps token matching exact. Add throws if two characters share a
			// token, so every value in the source map must stay unique.
			IDictionary<string, string> unEscapeDictionary = new Dictionary<string, string>(StringComparer.Ordinal);
			foreach(KeyValuePair<char, string> pair in _sourceEscapeMap)
			{
				unEscapeDictionary.Add(pair.Value, pair.Key.ToString());
			}
			_repositoryEscapeMap = new ReadOnlyDictionary<string, string>(unEscapeDictionary);
		}

		public static string SourceEscapeValue(string value)
		{
			Guard.VerifyArgumentNotNull(value, nameof(value));
			StringBuilder builder = new StringBuilder();

			foreach(char currChar in value)
			{
				// Each character is looked up on its own, so "a|b" becomes "a\F\b", and a
				// backslash already in the text is itself turned into a token.
				if(_sourceEscapeMap.TryGetValue(currChar, out string token))
				{
					builder.Append(token);
				}
				else
				{
					builder.Append(currChar);
				}
			}

			string retVal = builder.ToString();
			if(!string.Equals(retVal, value, System.StringComparison.Ordinal))
			{
				IHEWriter.WriteDebug($"'{value}' has been escaped into '{retVal}' ");
			}
			return retVal;
		}

		/// <summary>
		/// Reads the string once from left to right and replaces each whole token where it starts.
		/// A literal backslash arrives as "\E\".
		/// </summary>
		public static string RepositoryEscapeValue(string value)
		{
			Guard.VerifyArgumentNotNull(value, nameof(value));
			var builder = new StringBuilder();

			int index = 0;
			while(index < value.Length)
			{
				// The length check keeps Substring in range near the end of the string. A
				// backslash that does not start a known token, as in "\X\", is copied unchanged,
				// and reading resumes at the next character.
				if(value[index] == '\\' && index + 3 <= value.Length
					&& _repositoryEscapeMap.TryGetValue(value.Substring(index, 3), out string original))
				{
					builder.Append(original);
					index += 3;
				}
				else
				{
					builder.Append(value[index]);
					index++;
				}
			}

			string retVal = builder.ToString();
			if(!retVal.Equals(value, System.StringComparison.Ordinal))
			{
				IHEWriter.WriteDebug($"'{value}' has been escaped into '{retVal}' ");
			}
			return retVal;
		}
	}
}
