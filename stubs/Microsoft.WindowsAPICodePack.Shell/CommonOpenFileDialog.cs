// Stand-in for Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog (Microsoft.WindowsAPICodePack is not served).
// There is no Windows shell here to show a dialog, so ShowDialog reports Cancel and FileName stays empty.
using System;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public class CommonOpenFileDialog : IDisposable
    {
        public bool IsFolderPicker { get; set; }

        public bool Multiselect { get; set; }

        public bool AllowNonFileSystemItems { get; set; }

        public bool EnsureFileExists { get; set; }

        public bool EnsurePathExists { get; set; }

        public bool EnsureReadOnly { get; set; }

        public bool EnsureValidNames { get; set; }

        public string FileName { get; private set; } = string.Empty;

        public CommonFileDialogResult ShowDialog()
        {
            return CommonFileDialogResult.Cancel;
        }

        public void Dispose()
        {
        }
    }
}
