/*
 * A list of KeywordRecordInfo from the Keywords namespace, adding no members.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common.Core.Keywords;

namespace Meldanix.Common.Core.DocumentComposition {
    public class KeywordRecordInfoList : List<KeywordRecordInfo> {
    }
}
