/*
 * Reports whether Google support is enabled. For a given document, it also returns checkout
 * information as two strings and whether the current user has it checked out.
 */
using System;

using Meldanix.Core;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IGoogleProvider
    {
        Tuple<string, string> GetCheckoutInformation(IDocument document);
        bool IsCheckedOutByCurrentUser(IDocument document);
        bool GoogleEnabled { get; }
    }
}
