/*
 * Dictionary keyed by item type and a long, holding repitemtimestamp values.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common.Core.Repository;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository;

public class RepositoryItemTimestampMap
    : Dictionary<Tuple<RepositoryItemType, long>, repitemtimestamp>
{
}
