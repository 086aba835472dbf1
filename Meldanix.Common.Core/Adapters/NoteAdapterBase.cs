/*
 * Wraps a note object and leaves its creation time, ID, note type, text and user ID for subclasses
 * to read from it.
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
    public abstract class NoteAdapterBase<T> : INoteAdapter
    {
        protected NoteAdapterBase(T dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// The object this adapter stands for.
        /// </summary>
        protected T DataObject { get; }

        public abstract DateTime CreationDateTime { get; }
        public abstract long ID { get; }
        public abstract INoteTypeAdapter NoteType { get; }
        public abstract string Text { get; }
        public abstract long UserId { get; }
    }
}
