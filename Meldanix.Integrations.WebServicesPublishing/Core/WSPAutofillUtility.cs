using System;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Integrations.Server;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
	/// <summary>
	/// Provides AutoFill keyset related methods.
	/// </summary>
	public static class WSPAutofillUtility
	{
		/// <summary>
		/// Create a keyset row on the server, or write the keyset values to file when a row already exists
		/// for the primary keyword value.
		/// </summary>
		public static void CreateKeysetOrWriteToFile(Session session, Keyset keyset, string primaryKeywordValue, KeywordList keywordList)
		{
			// Set inside the lock from the lookup result, so the choice between creating a row and
			// writing to file rests on one check made while no other caller in this process can
			// add a row for the same value.
			bool dataExists = false;

			// One static lock for every keyset and session, so the find-then-create pair is atomic
			// only across threads of this process, not across servers sharing the data source.
			lock (_keysetrowObject)
			{
				// The results are disposed before either branch runs; only whether any row matched
				// is kept.
				using (KeysetDataResults keysetDataResult = keyset.FindData(session, primaryKeywordValue))
				{
					if (keysetDataResult.Any())
					{
						dataExists = true;
					}
				}

				if (dataExists)
				{
					WriteKeysetValues(session, keyset, keywordList, keyset.KeywordTypes);
				}
				else
				{
					CreateKeysetRow(session, keyset, keywordList);
				}

			}
		}

		/// <summary>
		/// Create new row for keyset
		/// </summary>
		/// <param name="session"></param>
		/// <param name="keyset"></param>
		/// <param name="keywordList"></param>
		private static void CreateKeysetRow(Session session, Keyset keyset, KeywordList keywordList)
		{
			var row = keyset.CreateKeysetData(session);
			// Validation runs before any value is copied into the new row, so a bad keyword list
			// throws before StoreData is reached.
			checkKeywordList(keyset, keywordList);
			row.SetKeysetValuesFromKeywords(keywordList);
			// A false result is read as the keyset being external; any other cause of a false
			// return gets the same message.
			var result = keyset.StoreData(session, row, Keyset.StoreDataType.None);

			if (result == false)
			{
				throw new System.Exception("AutoFill Update operation does not support External Keysets");
			}
		}

		/// <summary>
		/// Verifies that a Keyword collection contains the necessary Keywords for a Keyset row 
		/// (e.g. every Keyword Type used by the Keyset is present in the collection and the primary keyword has a value)
		/// </summary>
		/// <param name="keyset">The Keyset that contains the set of required Keyword Types</param>
		/// <param name="keywordList">The Keywords to be added to a new Keyset row</param>
		private static void checkKeywordList(Keyset keyset, KeywordList keywordList)
		{
			// Capacity is sized to the keyset's keyword types; every type starts as null so that
			// "no value seen yet" can be told apart from a value.
			var requiredKwdTypeVals = new System.Collections.Generic.Dictionary<long, string>(keyset.KeywordTypes.Count);

			// Populate a collection with Keyword Type IDs that are required for a Keyset row and values (initialize with null as placeholder)
			foreach (KeywordType kwdType in keyset.KeywordTypes)
			{
				requiredKwdTypeVals.Add(kwdType.ID, null);
			}

			// Set the values in the "required" collection from the passed Keyword collection
			foreach (Keyword keyword in keywordList)
			{
				string curKwdVal = null;
				// Values are compared in normalized form, so two keywords whose normalized strings
				// match count as one value, not as a conflict.
				string newKwdVal = keyword.GetNormalizedString();

				if (requiredKwdTypeVals.ContainsKey(keyword.KeywordType.ID))
				{
					requiredKwdTypeVals.TryGetValue(keyword.KeywordType.ID, out curKwdVal);

					// If the Required Keyword value currently has a null value or the new value is the same as the cur value set the new value
					if ((curKwdVal == null) || curKwdVal.Equals(newKwdVal))
					{
						// A repeated keyword with the same normalized value is accepted; only a
						// differing second value for the same type throws.
						requiredKwdTypeVals[keyword.KeywordType.ID] = newKwdVal;
					}
					else // Otherwise fail because the Keyword Type cannot have different Keyword values for a Keyset row
					{
						throw new System.InvalidOperationException(string.Format("Failed to create KeysetData row for Keyset '{0}' ({1}).\nMultiple values exist in Keyword collection for Keyword Type '{2}' ({3})",
																																 keyset.NameLocalized,
																																 keyset.ID.ToString(),
																																 keyword.KeywordType.NameLocalized,
																																 keyword.KeywordType.ID.ToString()));
					}
				}
				else
				{
					// Any keyword whose type is outside the keyset fails the whole row rather than
					// being ignored.
					throw new System.InvalidOperationException(string.Format("Keyword Type '{0}' ({1}) is not part of Keyset '{2}' ({3})",
																															keyword.KeywordType.NameLocalized,
																															keyword.KeywordType.ID.ToString(),
																															keyset.NameLocalized,
																															keyset.ID.ToString()));
				}
			}

			// If there is no value for the primary Keyword don't allow the row to be created
			if ((requiredKwdTypeVals[keyset.PrimaryKeywordTypeID] == null) || (requiredKwdTypeVals[keyset.PrimaryKeywordTypeID] == string.Empty))
			{
				// Checked after the loop, so a primary value that is missing, null or empty all
				// give this error; the indexer assumes the primary type is one of the keyset's
				// types, or it throws KeyNotFoundException.
				throw new System.InvalidOperationException(string.Format("Failed to create KeysetData row for Keyset '{0}' ({1}).\nA primary value must exist in the Keyword collection for Keyword Type #{2}",
																																keyset.NameLocalized,
																																keyset.ID.ToString(),
																																keyset.PrimaryKeywordTypeID.ToString()));
			}
		}

		/// <summary>
		/// True when at least one import processor file is registered for the keyset.
		/// </summary>
		public static bool ImportProcessorExists(long keysetId, Session session)
		{
			return (new DataAccess(session.DataSourceName).GetParseFileList(keysetId).Count > 0);
		}

		/// <summary>
		/// Writes keyset value to file
		/// </summary>
		/// <param name="session"></param>
		/// <param name="keyset"></param>
		/// <param name="keywords"></param>
		/// <param name="keysetKwdTypes"></param>
		private static void WriteKeysetValues(Session session, Keyset keyset, KeywordList keywords, KeywordTypeList keysetKwdTypes)
		{
			DataAccess da = new DataAccess(session.DataSourceName);
			// Every import processor of the keyset receives the same line; with no processors
			// nothing is written and no error is raised.
			ParseFileList parseFiles = da.GetParseFileList(keyset.ID);
			foreach (ParseFile parseFile in parseFiles)
			{
				KeysetProcess keysetProc = da.GetKeysetProcess(parseFile.ParseFileNum); // KeysetProcess is required to check KeyDelimiter and KeySeparator
				string filepath = parseFile.FilePath;
				if (string.IsNullOrEmpty(filepath))
				{
					// A processor with an empty path stops the loop, so processors after it are
					// not written even if earlier ones already were.
					throw new Exception(string.Format("File path for the Import processor of AutoFill {0} is empty or invalid", keyset.ID));
				}
				else
				{
					WriteKSToFile(filepath, keysetProc.KeyDelimiter, keysetProc.KeySeparator, keywords, keysetKwdTypes);
				}
			}
		}
		
		/// <summary>
		/// Writes keyset to file
		/// </summary>
		/// <param name="filepath"></param>
		/// <param name="KeyDelimiter"></param>
		/// <param name="KeySeparator"></param>
		/// <param name="keywords"></param>
		/// <param name="keysetKwdTypes"></param>
		private static void WriteKSToFile(string filepath, string KeyDelimiter, string KeySeparator, KeywordList keywords, KeywordTypeList keysetKwdTypes)
		{
			// The capacity is only a starting size; longer values make the builder grow.
			System.Text.StringBuilder sbTarget = new System.Text.StringBuilder(keysetKwdTypes.Count * 16); // 16 covers all the whitespace and characters added within the following 'for' loop
			foreach (KeywordType kwdType in keysetKwdTypes)
			{
				// Fields follow the keyset's keyword type order, not the order of the passed list;
				// the first keyword of each type is used.
				Keyword keywordFound = keywords.Find(match => match.KeywordType.ID == kwdType.ID);
				if (keywordFound != null && !keywordFound.IsBlank)
				{
					// Raw value rather than normalized; it is written as is, so a value holding
					// the delimiter or separator is not escaped.
					sbTarget.Append(KeyDelimiter + keywordFound.RawValue + KeyDelimiter + KeySeparator);
				}
				else
				{
					// Missing or blank keywords still take a delimited empty field so later
					// columns stay in position, e.g. delimiter " and separator , give "A","","C".
					sbTarget.Append(KeyDelimiter + string.Empty + KeyDelimiter + KeySeparator);
				}
			}

			// We need to remove the trailing KeySeparator (e.g. whitespace, etc.) from the end of the string
			sbTarget.Length -= KeySeparator.Length;

			// Serializes appends from all threads in this process so two lines cannot interleave;
			// it is separate from the keyset row lock.
			lock (_lockObject)
			{
				if (System.IO.File.Exists(filepath))
				{
					// A newline goes before the record only when the file already has content, so
					// an empty or new file never starts with a blank line and the file never ends
					// with one.
					if (new System.IO.FileInfo(filepath).Length != 0)
					{
						System.IO.File.AppendAllText(filepath, System.Environment.NewLine);
					}
				}

				System.IO.File.AppendAllText(filepath, sbTarget.ToString());
			}
		}

		private static object _lockObject = new object();
		private static object _keysetrowObject = new object();
	}
}
