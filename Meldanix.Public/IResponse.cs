/*
 * A service response with a Guid, parameters, an error and a Validate step.
 */
using System;

namespace Meldanix.Public
{
	public interface IResponse : ISupportCustomXmlFormat, IParameterized
	{
        Guid Guid { get; }

		IServiceError Error { get; }

		void Validate();
	}
}
