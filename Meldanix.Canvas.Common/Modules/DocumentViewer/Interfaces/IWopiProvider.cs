/*
 * Provides Wopi support: enablement and initialization flags, an InitializeWopiObjects setup call,
 * file type checks by extension, a rendition URI built from actions and URL type, and read-only
 * checks.
 */
using System;

using Meldanix.Core;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IWopiProvider
    {
        bool Initialized { get; }
        bool WopiEnabled { get; }
        bool IsFileTypeSupported(string extension);
        void InitializeWopiObjects();
        Uri GetURI(IRendition rendition, string wopiActions, string urlType);
        bool IsReadOnly(IRendition rendition);
    }
}
