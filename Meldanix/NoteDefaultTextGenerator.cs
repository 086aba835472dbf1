using System;
using System.Text.RegularExpressions;
using Meldanix.Common;

namespace Meldanix
{
    /// <summary>
    /// Expands the symbols of a note type's default text, as a note's auto-name expands them:
    /// %U the user name, %R the real name (the user name when it has none), %D2 the creation date,
    /// %I2 the creation date and time, %% a percent sign. Other text stays as written.
    /// </summary>
    public static class NoteDefaultTextGenerator
    {
        private static readonly Regex _symbols = new Regex(@"%(?<token>D2|I2|R|U|%)", RegexOptions.Compiled);

        public static string Execute(NoteDefaultTextContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            if (string.IsNullOrEmpty(context.InitialDefaultText))
            {
                return string.Empty;
            }

            return _symbols.Replace(context.InitialDefaultText, match =>
            {
                switch (match.Groups["token"].Value)
                {
                    case "D2":
                        return context.NoteCreationDateTime.ToStringAsDateTimeFormat(context.CultureInfo, DateTimeFormat.YYYYhMMhDD);
                    case "I2":
                        return context.NoteCreationDateTime.ToStringAsDateTimeFormat(context.CultureInfo, DateTimeFormat.YYYYhMMhDDhhhmmhss);
                    case "R":
                        return string.IsNullOrEmpty(context.UserRealName) ? (context.UserName ?? string.Empty) : context.UserRealName;
                    case "U":
                        return context.UserName ?? string.Empty;
                    default:
                        return "%";
                }
            });
        }
    }
}
