/*
 * Word-wraps transcription text to a fixed width. Format splits the text at '\n', trims trailing
 * whitespace from each line, and breaks any over-long line after the last space or hyphen that
 * fits, or cuts it hard when none does. FormatTranscriptionTextWithLineWraps joins those pieces
 * back together with the platform newline.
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
using System.Text;

namespace Meldanix.Core.MedicalRecords
{
    internal class TranscriptionFormatter
    {
        /// <summary>
        /// Format always returns at least one line, because splitting even an empty string yields
        /// one element, so the last-line access is valid. An empty text returns an empty string.
        /// </summary>
        internal static String FormatTranscriptionTextWithLineWraps(String text, Int32 charactersPerLine)
        {
            StringBuilder formattedTextBuilder = new StringBuilder(text.Length + 100);
            
            List<String> formattedTextLines = Format(text, charactersPerLine);
            for (int index = 0; index < formattedTextLines.Count - 1; index++)
            {
                formattedTextBuilder.AppendFormat("{0}{1}", formattedTextLines[index], Environment.NewLine);
            }
            
            // Don't add a trailing line return for the last line.
            formattedTextBuilder.AppendFormat("{0}", formattedTextLines[formattedTextLines.Count - 1]);

            return formattedTextBuilder.ToString();
        }

        internal static List<String> Format(String unformattedText, Int32 charactersPerLine)
        {
            List<String> formattedTextLines = new List<String>();

            // Only '\n' splits lines; a trailing '\r' from Windows line endings is removed by the
            // TrimEnd below.
            String[] unformattedTextLines = unformattedText.Split('\n');

            foreach (String unformattedTextLine in unformattedTextLines)
            {
                String unformattedTextLineTrimmed = unformattedTextLine.TrimEnd(null);

                // At width 10, "alpha beta gamma" breaks after the space at index 5, giving "alpha
                // " and then "beta gamma", which fits. With no break character, "abcdefghijkl" at
                // width 5 becomes "abcde", "fghij" and "kl". A piece keeps its break character and
                // never exceeds the width.
                while (unformattedTextLineTrimmed.Length > charactersPerLine)
                {
                    char[] wordBreakCharacters = new char[] {' ', '-'};

                    // Searches backward from index charactersPerLine - 1, so the break character
                    // itself still fits on the line.
                    int index = unformattedTextLineTrimmed.LastIndexOfAny(wordBreakCharacters, charactersPerLine - 1);
                    
                    if (index > -1)
                    {
                        String formattedTextLine = unformattedTextLineTrimmed.Substring(0, index + 1);
                        formattedTextLines.Add(formattedTextLine);

                        unformattedTextLineTrimmed = unformattedTextLineTrimmed.Substring(index + 1);
                    }
                    else
                    {
                        String formattedTextLine = unformattedTextLineTrimmed.Substring(0, charactersPerLine);
                        formattedTextLines.Add(formattedTextLine);

                        unformattedTextLineTrimmed = unformattedTextLineTrimmed.Substring(charactersPerLine);
                    }
                }

                // The remainder is always added, so a blank input line still produces an empty
                // output line.
                formattedTextLines.Add(unformattedTextLineTrimmed);
            }

            return formattedTextLines;
        }
    }
}
