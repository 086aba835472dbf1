/*
 * Wraps a keyset object; subclasses supply the primary keyword type and the lookups of keyset data
 * by normalized value.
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
    public abstract class KeysetAdapterBase<T> : IKeysetAdapter
    {
        protected KeysetAdapterBase(T dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// The object this adapter stands for.
        /// </summary>
        protected T DataObject { get; }

        public abstract Meldanix.Common.Core.Keywords.KeywordType PrimaryKeywordType { get; }
        public abstract IKeysetDataResultsAdapter FindData(string normalizedValue);
        public abstract IKeysetDataResultsAdapter FindDataForKeysetDataInstanceID(string normalizedValue, long keysetDataInstanceID);
        /// <summary>
        /// Institution lookups are optional: without an override every call throws
        /// NotSupportedException, so only subclasses that override this support lookups by
        /// institution.
        /// </summary>
        public virtual IKeysetDataResultsAdapter FindDataForInstitution(string normalizedValue, long institutionId)
        {
            throw new NotSupportedException();
        }
    }
}
