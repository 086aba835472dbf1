/*
 * Declares a note as adapters present it: ID, note type, text, the user ID and creation date and
 * time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.Adapters
{
    public interface INoteAdapter
    {
        DateTime CreationDateTime { get; }
        long ID { get; }
        INoteTypeAdapter NoteType { get; }
        string Text { get; }
        long UserId { get; }
    }
}
