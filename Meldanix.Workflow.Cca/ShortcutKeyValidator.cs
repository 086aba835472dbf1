using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca
{
    /// <summary>
    /// Checks a system task shortcut: modifiers (Ctrl, Alt, Shift), each at most once, then one
    /// key (a letter, a digit or F1 to F24), joined by '+', e.g. "Ctrl+Shift+R".
    /// </summary>
    internal static class ShortcutKeyValidator
    {
        private static readonly string[] Modifiers = { "Ctrl", "Alt", "Shift" };

        public static bool IsValid(string shortcut)
        {
            if (string.IsNullOrWhiteSpace(shortcut))
            {
                return false;
            }
            string[] parts = shortcut.Split('+');
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < parts.Length - 1; i++)
            {
                string modifier = parts[i].Trim();
                if (Array.FindIndex(Modifiers, m => string.Equals(m, modifier, StringComparison.OrdinalIgnoreCase)) < 0 || !seen.Add(modifier))
                {
                    return false;
                }
            }
            return IsValidKey(parts[parts.Length - 1].Trim());
        }

        private static bool IsValidKey(string key)
        {
            if (key.Length == 1)
            {
                return char.IsLetterOrDigit(key[0]);
            }
            int number;
            return key.Length <= 3 && (key[0] == 'F' || key[0] == 'f') && char.IsDigit(key[1]) && key[1] != '0'
                && int.TryParse(key.Substring(1), out number) && number <= 24;
        }
    }
}
