/*
 * Splits one resource line into string fields and reads them back by position as strings, longs or
 * booleans, and escapes text so it can sit inside such a line. Positions past the end fall back to
 * a default, and the Optional readers also treat an empty field as missing.
 */
using System;
namespace Meldanix.Entity
{
    class ResourceEntry
    {
        internal ResourceEntry(string source)
        {
            Data = ParseResourceString(source);
        }

        internal string[] Data
        {
            get;
            set;
        }

        internal bool ValueIsNullOrEmpty(int pos)
        {
            if (pos >= Data.Length)
            {
                return true;
            }

            if (Data[pos].Length == 0)
            {
                return true;
            }

            return false;
        }

        internal string GetOptionalString(int pos, string valueIfDefaulting)
        {
            if (ValueIsNullOrEmpty(pos))
            {
                return valueIfDefaulting;
            }

            return Data[pos];
        }

        /// <summary>
        /// The default is formatted as text and parsed along with the field, so a missing, empty or
        /// non-numeric field all give valueIfDefaulting; for example, default 5 with field abc
        /// returns 5.
        /// </summary>
        internal long GetOptionalLong(int pos, long valueIfDefaulting)
        {
            long optionalLong = 0;
            if (Int64.TryParse(GetOptionalString(pos, valueIfDefaulting.ToString()), out optionalLong))
            {
                return optionalLong;
            }

            return valueIfDefaulting;
        }

        internal string GetStringAt(int pos, string defaultValue)
        {
            if (pos >= Data.Length)
            {
                return defaultValue;
            }
            return Data[pos];
        }

        internal string GetStringAt(int pos)
        {
            return GetStringAt(pos, "");
        }

        /// <summary>
        /// Unlike GetOptionalLong, an empty or non-numeric field that is present in Data makes
        /// Convert.ToInt64 throw.
        /// </summary>
        internal long GetLongAt(int pos, long defaultValue)
        {
            if (pos >= Data.Length)
            {
                return defaultValue;
            }

            return Convert.ToInt64(Data[pos]);
        }

        internal long GetLongAt(int pos)
        {
            return GetLongAt(pos, 0);
        }

        internal bool GetBoolAt(int pos, bool defaultValue)
        {
            if (pos >= Data.Length)
            {
                return defaultValue;
            }
            // Any nonzero number is true, so 1 and -1 both read as true.
            if (Convert.ToInt64(Data[pos]) != 0)
            {
                return true;
            }
            return false;
        }

        internal bool GetBoolAt(int pos)
        {
            return GetBoolAt(pos, false);
        }

        /// <summary>
        /// The first character is the record tag and is dropped. When the text holds an escape
        /// marker, the escaped CR is restored before splitting, while escaped pipes are restored
        /// per field after splitting so they never act as separators; for example, =0|a``pipe``b|c
        /// yields 0, a|b and c.
        /// </summary>
        internal static string[] ParseResourceString(string source)
        {
			// strip off the first character passed in.
			string entityData = source.Substring(1);
			
			bool hasEscapedCrLf = entityData.IndexOf("``") != -1;
            string[] entries = null;
            
            if (hasEscapedCrLf) // find the escaped version's first
            {
                // replace the escaped CrLf first.
                entityData = entityData.Replace("``\\r``", "\r");

                // will beneficially ignore data that is within escaped \r.
                entries = entityData.Split('|');
                for (int x = 0; x < entries.Length; x++)
                {
                    if (entries[x].IndexOf("``") != -1)
                    {
						// this should be the only place that  needs to search whether it is escaped.
						entries[x] = entries[x].Replace("``pipe``", "|");
                    }
                }
            }
            else // simplest implementation
            {
				entries = entityData.Split('|');
            }
            return entries;
        }

        /// <summary>
        /// Produces the markers ParseResourceString restores: CR becomes ``\r`` and a pipe becomes
        /// ``pipe``; null is returned unchanged.
        /// </summary>
        internal static string EscapeResourceData(string source)
        {
            if (source != null)
            {
                if (source.IndexOf('\r') != -1)
                {
                    source = source.Replace("\r", "``\\r``");
                }

                if (source.IndexOf('|') != -1)
                {
                    source = source.Replace("|", "``pipe``");
                }
            }
            return source;
        }
    }
}
