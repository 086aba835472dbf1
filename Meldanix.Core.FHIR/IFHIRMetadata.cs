/*
 * A unique identifier, plus the set of all identifiers.
 */
using System.Collections.Generic;
using Meldanix.Core.FHIR.DocumentReference;

namespace Meldanix.Core.FHIR
{
	public interface IFHIRMetadata
	{
		IIdentifier UniqueIdentifier { get; }
		ISet<IIdentifier> Identifiers { get; }
	}

}
