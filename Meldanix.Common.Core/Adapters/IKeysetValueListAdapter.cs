/*
 * Declares a list of keyset value adapters that can be added to, cleared, counted, enumerated and
 * stripped of duplicates.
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
    public interface IKeysetValueListAdapter : IEnumerable<IKeysetValueAdapter>
    {
        void Add(IKeysetValueAdapter keysetvalue);
        void Clear();
        long Count { get; }
        void RemoveDuplicates();
    }
}
