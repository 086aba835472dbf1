using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.Core.FullText.Utilities {
    /// <summary>
    /// The file types that full-text indexing does not take. Callers ask whether a type is blocked
    /// and list the blocked types.
    /// </summary>
    public static class FullTextBlockedTypes {
        private static readonly HashSet<FileTypes> Blocked = new HashSet<FileTypes>();

        public static bool Contains(FileTypes fileType) {
            return Blocked.Contains(fileType);
        }

        public static IEnumerable<TResult> Select<TResult>(Func<FileTypes, TResult> selector) {
            return Blocked.Select(selector);
        }
    }
}
