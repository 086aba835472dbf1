using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.Adapters
{
    public interface IKeysetValueAdapter
    {
        Keyword CreateKeyword();
        KeywordType KeywordType { get; }
        /// <summary>
        /// The object the adapter stands for, as the type the caller knows it to be.
        /// </summary>
        TData GetDataObject<TData>();
    }
}
