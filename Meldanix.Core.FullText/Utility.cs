/*
 * Shared helpers for full-text indexing and search. SetupEnginePath points the dtSearch engine at
 * the folder holding this assembly and caches that folder for the process. HighlightCurrentFields
 * rewrites the current search result's field values as HTML, bolding exact matches and optionally
 * underlining partial ones. StringBetween is the small parser used to pull attribute values out of
 * hit detail strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core.FullText;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Types;
using dtSearch.Engine;
using System.Reflection;
using System.Web;

namespace Meldanix.Core.FullText
{
	/// <summary>
	/// This utility class contains several utility methods used by the full text
	/// searching and indexing classes
	/// </summary>
	public class Utility
	{
        /// <summary>
        /// Lock and cached folder for SetupEnginePath; the folder is null until the first call
        /// computes it.
        /// </summary>
        private static Object _dtSearchSync = new Object();
        private static string _dtSearchPath = null;

        public static void SetupEnginePath()
        {
            // Double-checked lock so the folder is computed once, while the engine is still handed
            // the path on every call.
            if (_dtSearchPath == null)
            {
                lock (_dtSearchSync)
                {
                    if (_dtSearchPath == null)
                    {
						string currentPath = Assembly.GetExecutingAssembly().CodeBase.Substring(8); // remove leading "file:///"
						var lastSlash = currentPath.LastIndexOf("/"); // find last slash which would signify end of path - since the filename and everything at the end
						if ( lastSlash > 0 )
						{
							currentPath = currentPath.Substring(0, lastSlash);
						}
						currentPath = currentPath.Replace('/', '\\');

						ErrorViewerWriter.Write(0, "Setting dten600.dll path to: " + currentPath, Microsoft.Extensions.Logging.LogLevel.Error);										

						_dtSearchPath = currentPath;
					}

                }
            }
            dtSearch.Engine.Server.SetEnginePath(_dtSearchPath);
        }


		/// <summary>
		/// Returns the text after the first start up to the next end, or null if either is missing;
		/// with start field=" and end ", the text field="Body" hits="3" gives Body.
		/// </summary>
		public static String StringBetween(String source, String start, String end)
		{
			int intStart = source.IndexOf(start);
			if (intStart != -1)
			{
				intStart = intStart+start.Length;
				// The search for end begins after start, so a shared delimiter such as a quote
				// finds the closing one and not the opening one.
				int intEnd = source.IndexOf(end, intStart);
				if (intEnd != -1)
				{
					return source.Substring(intStart, intEnd - intStart);
				}
			}
			return null;
		}

		/// <summary>
		/// Overload that marks whole-word matches only.
		/// </summary>
		public static void HighlightCurrentFields(SearchResults results, int iItem)
		{
			HighlightCurrentFields(results, iItem, false);
		}

		public static void HighlightCurrentFields(SearchResults results, int iItem, bool markPartials)
		{
			// Works on results.CurrentItem, so the caller must first move the results to the
			// wanted document.
			var currentItem = results.CurrentItem;
			var allHitDetails = currentItem.HitDetails;

			if (allHitDetails == null)
				return;
	
			// Field names seen in hit details so far; only these fields are rebuilt.
			var hitsPerField = new Dictionary<string, List<int>>();

			var userFields = currentItem.UserFields;

			//store off the values so we can modify the userfields
			//and not through off the enumeration
			var keys = new List<string>();
			foreach ( string value in userFields.Keys)
			{
				keys.Add(value);
			}
			foreach ( var value in keys )
			{
				// Every field value is HTML-encoded up front, so markup added below is the only
				// raw '<' in the fields.
				userFields[value] = HttpUtility.HtmlEncode(userFields[value]);
			}

            if (allHitDetails != null)
            {
                foreach (string hitDetail in allHitDetails)
                {
                    // Each hit detail carries field, hits and word attributes; a detail with no
                    // field attribute is skipped.
                    var fieldName = StringBetween(hitDetail, "field=\"", "\"");
                    if (fieldName != null)
                    {
                        //change the fieldname to lower case because the userFields are all lowered
                        fieldName = fieldName.ToLower();

                        // Positions are separated by spaces; empty entries from doubled spaces are
                        // dropped below before conversion.
                        var hitArray = StringBetween(hitDetail, "hits=\"", "\"").Trim().Split(' ');
                        var wordToHighlight = StringBetween(hitDetail, "word=\"", "\"");

                        //change the word to highlight to lower case to insure we find it
                        wordToHighlight = wordToHighlight.ToLower();

                        List<Int32> hits = null;
                        if (!hitsPerField.TryGetValue(fieldName, out hits))
                        {
                            hits = new List<int>();
                            hitsPerField.Add(fieldName, hits);
                        }

                        foreach (string s in hitArray)
                        {
                            if (s.Length > 0)
                            {
                                hits.Add(Convert.ToInt32(s));
                            }
                        }

                        // Every field seen so far is rebuilt against the current word, not only
                        // the field named by this hit detail.
                        foreach (string field in hitsPerField.Keys)
                        {
                            // Tokens are rejoined with single spaces and a trailing one, so line
                            // breaks and tabs are not kept in a rewritten field.
                            var buffer = userFields[field].Split(new[] { ' ', '\r', '\n', '\t' });
                            var sb = new StringBuilder(buffer.Length * 8);
                            var highlightedWord = false;
                            foreach (string value in buffer)
                            {
                                string tempValue = value;
                                if (tempValue.Length > 0)
                                {
                                    // Strips leading and trailing punctuation before comparing,
                                    // keeping at least one leading character; "(Hello)," compares
                                    // as "hello", while "..." compares as an empty string.
                                    var endPos = tempValue.Length;
                                    while (endPos > 0 && Char.IsPunctuation(tempValue[endPos - 1]))
                                    {
                                        endPos--;
                                    }

                                    var startPos = 0;
                                    while (startPos < endPos - 1 && Char.IsPunctuation(tempValue[startPos]))
                                    {
                                        startPos++;
                                    }

                                    if (startPos != 0 || endPos != tempValue.Length)
                                    {
                                        if ((endPos - startPos) >= 0)
                                        {
                                            tempValue = tempValue.Substring(startPos, endPos - startPos);
                                        }
                                    }
                                }

                                tempValue = tempValue.ToLower();
                                if (wordToHighlight == tempValue)
                                {
                                    // An exact match is wrapped whole, punctuation included, in
                                    // bold.
                                    sb.AppendFormat("<b>{0}</b> ", value);
                                    highlightedWord = true;
                                }
                                else
                                {
                                    if (markPartials)
                                    {
                                        if (tempValue.Length > 0)
                                        {
                                            // Partial matches are underlined only when
                                            // markPartials is set; tokens starting with '<', such
                                            // as ones bolded by an earlier pass, are left as they
                                            // are.
                                            if (tempValue[0] != '<' && tempValue.Contains(wordToHighlight))
                                            {
                                                string wordToInsert = value;

                                                var pos = wordToInsert.ToLower().IndexOf(wordToHighlight);
                                                if (pos >= 0)
                                                {
                                                    // The closing tag goes in first so pos still points
                                                    // at the match when the opening tag is inserted;
                                                    // "Rebuild" with word build becomes
                                                    // "Re<u>build</u>".
                                                    wordToInsert = wordToInsert.Insert(pos + wordToHighlight.Length, "</u>");
                                                    wordToInsert = wordToInsert.Insert(pos, "<u>");
                                                }

                                                sb.AppendFormat("{0} ", wordToInsert);
                                            }
                                            else
                                            {
                                                sb.AppendFormat("{0} ", value);
                                            }
                                        }
                                        else
                                        {
                                            sb.AppendFormat("{0} ", value);
                                        }
                                    }
                                    else
                                    {
                                        sb.AppendFormat("{0} ", value);
                                    }
                                }
                            }

                            // The field is replaced only if this pass bolded an exact match;
                            // underlines alone leave it unchanged.
                            if (highlightedWord)
                            {
                                userFields[field] = sb.ToString();
                            }
                        }
                    }
                }
            }
        }
	}
}
