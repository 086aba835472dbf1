/*
 * Gives a document adapter its wrapped object, stored once by the constructor and readable only by
 * subclasses, and leaves every document member (page, keywords, keyword records, ID and document
 * type) abstract for the subclass to answer.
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
    public abstract class DocumentAdapterBase<T> : IDocumentAdapter
    {
        protected DocumentAdapterBase(T dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// The object this adapter stands for.
        /// </summary>
        protected T DataObject { get; }

        public abstract IDocumentPageAdapter GetPage();
        public abstract KeywordList Keywords { get; }
        public abstract KeywordRecordList KeywordRecords { get; }
        public abstract Int64 ID { get; }
        public abstract IDocumentType DocumentType { get; }
    }
}
