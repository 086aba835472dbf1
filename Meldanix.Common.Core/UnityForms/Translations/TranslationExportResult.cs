using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Common.Core.UnityForms.Translations
{
    /// <summary>
    /// The outcome of exporting a language: the translation file's stream and the strings that
    /// could not be exported.
    /// </summary>
    public sealed class TranslationExportResult : IDisposable
    {
        public TranslationExportReturnCode Result { get; set; }

        /// <summary>The translation file; null once the result is disposed.</summary>
        public Stream stream { get; set; }

        public List<UntranslatableItem> UntranslatableItems { get; } = new List<UntranslatableItem>();

        public void Dispose()
        {
            stream?.Dispose();
            stream = null;
        }
    }
}
