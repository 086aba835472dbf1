/*
 * Row type for the internal keyword dataset query. Each loaded row keeps the trimmed value text,
 * plus a keyword number and locale id when the result columns carry them.
 */
using System;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    internal class KeywordDataSetValueResults :
        DataObjectResults<KeywordDataSetValue>
    {
    }

    internal class KeywordDataSetValue : IDataLoadable
    {
        string _value;
        long _keywordnum;
        long _lcid;
        KeywordType _keywordType;

        public void Load(IDataObjectLoader loader)
        {
            // The loader's tag is expected to be the keyword type; any other tag leaves this field
            // null.
            _keywordType = loader.Tag as KeywordType;
            _value = Convert.ToString(loader.GetValue(0)).TrimEnd();
            // Column 0 is always the value, and the column-name checks pick the layout. Value,
            // keywordnum and lcid fills both numbers, and a two-column layout fills whichever one
            // is named. Any other layout leaves both at zero. The query built in KeywordDataSet
            // selects the value and keywordnum, which matches the two-column keywordnum layout.
            if (loader.FieldCount == 3 &&
                loader.GetName( 1 ).Equals("keywordnum", StringComparison.OrdinalIgnoreCase) &&
                loader.GetName( 2 ).Equals("lcid", StringComparison.OrdinalIgnoreCase))
            {
                _keywordnum = Convert.ToInt64(loader.GetValue(1));
                _lcid = Convert.ToInt64(loader.GetValue(2));
            }
            else if (loader.FieldCount == 2 &&
                loader.GetName( 1 ).Equals("keywordnum", StringComparison.OrdinalIgnoreCase))
            {
                _keywordnum = Convert.ToInt64(loader.GetValue(1));
            }
            else if (loader.FieldCount == 2 &&
                loader.GetName( 1 ).Equals("lcid", StringComparison.OrdinalIgnoreCase))
            {
                _lcid = Convert.ToInt64(loader.GetValue(1));
            }
        }

        public string Value
        {
            get { return _value; }
        }

        public long LocaleID
        {
            get { return _lcid; }
        }

        public long KeywordNum
        {
            get { return _keywordnum; }
        }
    }
}
