/*
 * Wraps one stored source text fragment, identified by source number, source version and sequence.
 * Reads and writes go directly to the data object passed to the constructor, which must not be
 * null.
 */
using System;
using FenteLor;

namespace Meldanix.Core.Unity
{
    internal class SourceData
    {
        private unitysourcedata DataObject;

        /// <summary>
        /// Uses the same source number and version columns that SourceInfo exposes as ID and
        /// Version.
        /// </summary>
        public long SourceInfoID
        {
            get { return DataObject.unitysourcenum; }
            set { DataObject.unitysourcenum = value; }
        }

        public long SourceInfoVersion
        {
            get { return DataObject.sourceversionnum; }
            set { DataObject.sourceversionnum = value; }
        }

        public long Sequence
        {
            get { return DataObject.seqnum; }
            set { DataObject.seqnum = value; }
        }

        public string SourceFragment
        {
            get { return DataObject.unitysourcetext; }
            set { DataObject.unitysourcetext = value; }
        }

        public SourceData(unitysourcedata sourceData)
        {
            DataObject = sourceData ?? throw new ArgumentNullException("sourceData");
        }
    }
}
