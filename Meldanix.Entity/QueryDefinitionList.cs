using System;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Data;

namespace Meldanix.Entity
{
	/// <remarks/>
	[SerializableAttribute()]
	public class QueryDefinitionList : List<QueryDefinition>
	{
	}
}
