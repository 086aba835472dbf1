/*
 * Declares storage of property bag values in database rows identified by an
 * IPropertyBagDatabaseStorageRowIdentifier. Reads take an IPropertyBagValueProvider alongside the
 * identifier and either load the whole bag as a dictionary from name to value or fetch one named
 * property. Writes set one property or delete a batch of names, with a bool result for the delete.
 * DeletePropertyBagContentsForSession clears contents by session ID alone, without a row
 * identifier.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Scheduler;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.WFLogs;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Canvas;
using Meldanix.Workflow.Internal;

#nullable enable

namespace Meldanix.Workflow.Data
{
	public interface IPropertyBagDataAccess
	{
		Dictionary<string,IPropertyBagValue> LoadPropertyBagContents(IPropertyBagDatabaseStorageRowIdentifier ident, IPropertyBagValueProvider valueProvider);

		bool TryGetProperty(IPropertyBagDatabaseStorageRowIdentifier ident, IPropertyBagValueProvider valueProvider, string propertyName, out IPropertyBagValue propertyValue);

		void SetProperty(IPropertyBagDatabaseStorageRowIdentifier ident, string propertyName, IPropertyBagValue propertyValue);

		void DeletePropertyBagContentsForSession(long sessionID);

		bool DeleteProperties(IPropertyBagDatabaseStorageRowIdentifier ident, string[] propertyNames);
	}
}
