/*
 * Takes flip and rotation settings per page ID, returns a rendition from Execute, and is
 * IDisposable, so its holder must dispose it.
 */
using Meldanix.Types;
using System;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IDocumentPageEditor : IDisposable
    {
        void SetPageFlip(long pageID, PageFlip flip);

        void SetPageRotation(long pageID, PageRotation rotation);

        IRendition Execute();
    }
}
