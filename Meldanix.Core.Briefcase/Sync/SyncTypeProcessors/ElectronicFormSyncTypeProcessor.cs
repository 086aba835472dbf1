/*
 * Converts an electronic form with its own ToDisconnected. As configuration it supplies the form's
 * cached document, wrapped for both roles with its remote type overridden to ElectronicForm, plus
 * the form's document type when the factory lacks it and it can be loaded. Queries resolve to one
 * form by ID.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Disconnected.Core;
using Meldanix.Logging;
using ElectronicFormDB = Meldanix.Core.ElectronicForm;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
	internal sealed class ElectronicFormSyncTypeProcessor : AbstractSyncTypeProcessor<ElectronicFormDB, EForm>
	{
		public ElectronicFormSyncTypeProcessor() : base(Meldanix.Disconnected.Core.Sync.WrappedObjectType.ElectronicForm)
		{
		}

		public override bool ShouldBeCached
		{
			get { return true; }
		}

		protected override EForm InnerBuildDisconnectedObject(Meldanix.Disconnected.Core.Sync.SyncQuery query, ElectronicFormDB eForm)
		{
			return eForm.ToDisconnected();
		}

		protected override IEnumerable<object> GetImmediateConfigurationDependencies(Meldanix.Disconnected.Core.Sync.SyncQuery query, ElectronicFormDB eForm)
		{
			var doc = Factory.GetCachedDocument(eForm.DocumentID);
			if (doc != null)
			{
				// When the cached document lookup returns null, the wrapper is left out.
				yield return new Wrapper.ObjectWrapper(doc, Wrapper.ObjectWrapper.WrapperOptions.AsBoth) { RemoteTypeOverride = RemoteType.ElectronicForm };
			}

			if (! Factory.ExistingDocumentTypeExists(eForm.DocumentTypeID))
			{
				// A null result from FromID yields no document type wrapper.
				DocumentType docType = DocumentType.FromID(this.Session, eForm.DocumentTypeID);
				if (docType != null)
				{
					yield return new Wrapper.ObjectWrapper(docType, Wrapper.ObjectWrapper.WrapperOptions.AsConfig);
				}
			}
		}

		protected override IEnumerable<ElectronicFormDB> InnerExecuteQuery(Meldanix.Disconnected.Core.Sync.SyncQuery query)
		{
			yield return this.Factory.GetObjectFromQueryUsingParameter(
				this.Session,
				query,
				(s, id) => ElectronicFormDB.GetElectronicForms(s).Find(id));
		}
	}
}
