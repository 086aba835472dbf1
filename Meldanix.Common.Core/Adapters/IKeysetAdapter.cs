/*
 * Declares a keyset: its primary keyword type and three lookups of keyset data by normalized
 * value, one narrowed by keyset data instance ID and one by institution.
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
    public interface IKeysetAdapter
    {
        Meldanix.Common.Core.Keywords.KeywordType PrimaryKeywordType { get; }
        IKeysetDataResultsAdapter FindData(string normalizedValue);
        IKeysetDataResultsAdapter FindDataForKeysetDataInstanceID(string normalizedValue, long keysetDataInstanceID);
        IKeysetDataResultsAdapter FindDataForInstitution(string normalizedValue, long institutionId);
    }
}
