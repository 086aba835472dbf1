/*
 * Wraps a note type object; subclasses answer its auto-name string, ID and name from it.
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
    public abstract class NoteTypeAdapterBase<T> : INoteTypeAdapter
    {
        protected NoteTypeAdapterBase(T dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// The object this adapter stands for.
        /// </summary>
        protected T DataObject { get; }

        public abstract string AutoNameString { get; }
        public abstract long ID { get; }
        public abstract string Name { get; }
    }
}
