using System.Collections.Generic;
using Meldanix.Keywords;

namespace Meldanix.Expressions.Extensions.Core
{
    public partial class KeywordExtension
    {
        private partial class ContextImpl
        {
            /// <summary>
            /// The values of the document's keywords of the given keyword type, blank ones left
            /// out: null when there is none, the value itself when there is one, else an array of
            /// them in record order.
            /// </summary>
            public object GetKeywordValue(long keywordTypeID)
            {
                if (_document == null)
                    return null;

                List<object> values = new List<object>();
                foreach (IKeywordRecord record in _document.KeywordRecords)
                {
                    foreach (IKeyword keyword in record.Keywords)
                    {
                        if (keyword.KeywordType != null && keyword.KeywordType.ID == keywordTypeID && !keyword.IsBlank)
                            values.Add(keyword.RawValue);
                    }
                }

                if (values.Count == 0)
                    return null;
                if (values.Count == 1)
                    return values[0];
                return values.ToArray();
            }
        }
    }
}
