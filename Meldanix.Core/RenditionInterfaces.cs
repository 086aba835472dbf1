/*
 * Contracts for rendering a document rendition and searching its text. A rendition context exposes
 * the document, its type, overlay, notes, print settings and per-page contexts. Rotatable values
 * are refitted inside a rectangle. Text search results enumerate hits and step forward or back
 * between them.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Core
{
    public interface IRenditionContext
    {
        Rendition Rendition { get; }
        bool AutoDisplayOverlayOnFirstPageOnly { get; }
        bool IsDestroyedByRecordsManagement { get; }
        bool IsDestroyedByDocumentRetention { get; }
        bool CanConvertToImage { get; }
        long DocumentTypeID { get; }
        long DocumentTypeRevisionID { get; }
        long Institution { get; }
        long RevisionID { get; }
        string NameLocalized { get; }
        Document Document { get; }
        OverlayItem GetOverlayItem();
        IDocumentPageContext GetDocumentPageContext(int pageIndex);
        Meldanix.DisplayType DisplayType { get; }
        Meldanix.FileTypes FileTypeID { get; }
        /// <summary>
        /// Returns an IDisposable, so the encoding override can be scoped with a using block.
        /// </summary>
        IDisposable OverrideTextEncoding(Encoding textEncodingOverride);
        /// <summary>
        /// Resolves a page from the requested page properties and session context, returning a
        /// number and handing back the matching page context through the out parameter.
        /// </summary>
        long DetermineDocumentPageAndPhysicalPageNumber(IGetPageProperties getPageProperties, ISessionContext sessionContext, out IDocumentPageContext documentPageContext);
        bool IsRenditionAnImage();
        INoteList Notes { get; }
        Meldanix.Rendering.Convertors.PrintSettings GetPrintSettings();
        IDocumentTypeProperties GetDocumentTypeProperties();
    }

    public interface IRotatable<T>
    {
        /// <summary>
        /// One overload rotates by a single amount, the other from one orientation to another, both
        /// within the given size.
        /// </summary>
        T rotateInRectangle(size within, Meldanix.Rotated by);
        T rotateInRectangle(size within, Meldanix.Rotated from, Meldanix.Rotated to);
    }

    public interface ITextSearchItem
    {
        /// <summary>
        /// Every position and size is nullable, so a hit may lack some of them.
        /// </summary>
        long? Page { get; }
        long? Line { get; }
        long? LineIndex { get; }
        long? Length { get; }
        string LineText { get; }
        long? XPos { get; }
        long? YPos { get; }
        long? SizeX { get; }
        long? SizeY { get; }
    }

    public interface ITextSearchResults : IEnumerable<ITextSearchItem>
    {
        ITextSearchItem GetNextHit();
        ITextSearchItem GetPreviousHit();
        long? ReportDocumentID { get; }
    }
}
