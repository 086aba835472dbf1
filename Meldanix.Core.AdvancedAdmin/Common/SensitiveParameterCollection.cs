/*
 * Loads named secrets from a text file of name, value lines and looks them up by name. Each load
 * first scrubs and drops the previous entries. A value that already decrypts as a protected
 * SensitiveParameter is used as it is. Any other value is treated as plain text, protected, and
 * written back to the file as name, base64, unless the file is read-only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.Common;
using Meldanix.Localization;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.AdvancedAdmin.Common
{
    public class SensitiveParameterCollection
    {
        private const string comment = "//";
        private const string separator = @",";
        private const string singleQuote = @"'";
        private const string doubleQuote = @"""";
        /// <summary>
        /// Keys use the default comparer, so names are case-sensitive.
        /// </summary>
        private Dictionary<string, SensitiveParameter> _sensitiveData = new Dictionary<string, SensitiveParameter>();

        private static readonly char[] singleQuoteCharacter = new[] { '\'' };
        private static readonly char[] doubleQuoteCharacter = new[] { '"' };

        private static readonly char[] delimiterStart = new[] { '<' };
        private static readonly char[] delimiterEnd = new[] { '>' };

        public SensitiveParameterCollection()
        {
        }

        /// <summary>
        /// Surrounding whitespace and any leading '&lt;' or trailing '&gt;' characters are removed
        /// first, so " &lt;dbpass&gt; " and "dbpass" find the same entry.
        /// </summary>
        public bool TryGetValue(string name, out SensitiveParameter sensitiveparam)
        {
            Guard.StringIsNotNullOrWhitespace(name, nameof(name));

            sensitiveparam = null;
            name = name.Trim();
            name = name.TrimStart(delimiterStart);
            name = name.TrimEnd(delimiterEnd);
            name = name.Trim();
            return _sensitiveData.TryGetValue(name, out sensitiveparam);
        }

        public bool ProcessSensitiveParameterFile(string filepath)
        {
            Guard.StringIsNotNullOrWhitespace(filepath, nameof(filepath));

            bool rv = false;

            // Runs before the file checks, so a missing file still leaves the collection empty.
            cleanup();

            var info = new FileInfo(filepath);
            if (!info.Exists)
            {
                Console.WriteLine(Strings.GetString("STR_USS_ERR_SPF_NOT_FOUND"), filepath);

                return rv;
            }

            if (info.Attributes == FileAttributes.Directory)
            {
                Console.WriteLine(Strings.GetString("STR_USS_ERR_SPF_IS_DIRECTORY"), filepath);

                return rv;
            }

            var lines = System.IO.File.ReadAllLines(filepath);
            // From here the result is true even when lines are skipped or duplicated; only the
            // early checks give false.
            rv = true;

            var fileNeedsUpdate = false;

            for (var i = 0; i < lines.Length; i++)
            {
                var line = lines[i];

                // Blank lines and lines beginning with "//" are skipped and written back
                // unchanged; an indented "//" line is not a comment.
                if (string.IsNullOrWhiteSpace(line))
                {
                }
                else if (line.StartsWith(comment))
                {
                }
                else
                {
                    // Only the first comma separates, so a value may contain commas; a line with
                    // no comma, or starting with one, is ignored.
                    int index = line.IndexOf(separator, StringComparison.Ordinal);
                    if (index > 0)
                    {
                        string name = line.Substring(0, index);
                        name = name.Trim();
                        var value = line.Substring(index + 1);
                        value = value.Trim();
                        // Quotes are removed only when both ends have the same kind, and Trim
                        // removes every repeated one: 'secret' becomes secret.
                        if (value.StartsWith(doubleQuote) && value.EndsWith(doubleQuote))
                        {
                            value = value.Trim(doubleQuoteCharacter);
                        }
                        else if (value.StartsWith(singleQuote) && value.EndsWith(singleQuote))
                        {
                            value = value.Trim(singleQuoteCharacter);
                        }
                        Utilities.Log(LogLevel.Trace, $"Sensitive Parameter Reference is [{name}] - got Value");

                        SensitiveParameter sp;
                        // A repeated name keeps the first entry, prints a message and leaves its
                        // line as it is.
                        if (_sensitiveData.TryGetValue(name, out sp))
                        {
                            Console.WriteLine(Strings.GetString("STR_USS_ERR_SPF_DUPLICATE_ENTRY"), name, filepath);
                        }
                        else if (SensitiveParameter.TryCreateFromProtectedValue(value, out sp))
                        {
                            _sensitiveData.Add(name, sp);
                        }
                        else
                        {
                            sp = new SensitiveParameter(value);
                            _sensitiveData.Add(name, sp);
                            // The rewritten line drops the original quotes and spacing.
                            lines[i] = name + @", " + sp.Base64EncodedEncryptedValue;
                            fileNeedsUpdate = true;
                        }
                    }
                }
            }

            if (fileNeedsUpdate)
            {
                // A read-only file keeps its plain values, but they are still loaded and the
                // result stays true.
                if (info.IsReadOnly)
                {
                    Console.WriteLine(Strings.GetString("STR_USS_ERR_SPF_READ_ONLY"), filepath);
                }
                else
                {
                    System.IO.File.WriteAllLines(filepath, lines);
                }
            }

            return rv;
        }

        private void cleanup()
        {
            // Scrub only wipes the cached plain bytes of each entry before the dictionary is
            // emptied.
            foreach(var sp in _sensitiveData.Values)
            {
                (sp as SensitiveParameter).Scrub();
            }
            _sensitiveData.Clear();
        }
    }
}
