/*
 * Answers queries over the doc type associations of a data source, where each association has a
 * Type and a KeyID whose meaning depends on that type. Plain queries scan the cached association
 * list and return a fresh list. Two queries are memoized in association maps named
 * "ClassID2DocTypeAssociations" and "ClassID2InheritedFormDocTypeAssociations", and both names are
 * yielded for clearing along with the collection key. The inherited-forms builder calls the
 * memoized per-type query, so filling one map also fills the other. The class provider is used to
 * find an extended class and the classes of an application.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.WorkView.Core.Providers
{
	internal class DocTypeAssociationProvider : ProviderBase, IDocTypeAssociationProvider
	{
		private readonly IClassProvider _classProvider;

		public DocTypeAssociationProvider(
			IDataSourceCacheProvider dataSourceCacheProvider, IClassProvider classProvider, IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService)
		{
			Guard.VerifyArgumentNotNull(classProvider, "classProvider");

			_classProvider = classProvider;
		}

		private IClassProvider ClassProvider
		{
			get { return _classProvider; }
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IDocTypeAssociation>();
			yield return "ClassID2DocTypeAssociations";
			yield return "ClassID2InheritedFormDocTypeAssociations";
		}

		#region IDocTypeAssociationProvider Members

		public IDocTypeAssociation FromID(string dataSourceName, long docTypeAssociationID)
		{
			// The data source name guard runs inside GetDocTypeAssociations before Find is
			// reached.
			return GetDocTypeAssociations(dataSourceName).Find(docTypeAssociationID);
		}

		public ICoreObjectList<IDocTypeAssociation> GetDocTypeAssociations(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return GetDataSourceCache(dataSourceName).GetDocTypeAssociations();
		}

		public ICoreObjectList<IDocTypeAssociation> GetDocTypeAssociationsForClassAndType(
			string dataSourceName, long classID, AssociationType associationType)
		{
			// The map key is the (classID, associationType) tuple, so the SecondaryForm and
			// SecondaryLongForm lists of one class are stored separately.
			return GetPrivateDataSourceCacheInterface(dataSourceName)
				.GetOrAddAssociationMap("ClassID2DocTypeAssociations", (classID, associationType),
				                        () => GetDocTypeAssociationsForClassAndType_NotCached(dataSourceName, classID,
				                                                                              associationType));
		}

		private ICoreObjectList<IDocTypeAssociation> GetDocTypeAssociationsForClassAndType_NotCached(
			string dataSourceName, long classID, AssociationType associationType)
		{
			return new CoreObjectList<IDocTypeAssociation>(
				from da in GetDocTypeAssociations(dataSourceName)
				where da.Type == associationType && da.KeyID == classID
				select da);
		}

		public ICoreObjectList<IDocTypeAssociation> GetInheritedFormDocTypeAssociationsForClass(
			string dataSourceName, long classID, long extendsClassID, ClassFlags flags)
		{
			// The map is keyed by classID alone; extendsClassID and flags take effect only when
			// the factory runs.
			return GetPrivateDataSourceCacheInterface(dataSourceName)
				.GetOrAddAssociationMap("ClassID2InheritedFormDocTypeAssociations", classID,
				                        () => GetInheritedFormDocTypeAssociationsForClass_NotCached(
				                        	dataSourceName, classID, extendsClassID, flags));
		}

		private ICoreObjectList<IDocTypeAssociation> GetInheritedFormDocTypeAssociationsForClass_NotCached(
			string dataSourceName, long classID, long extendsClassID, ClassFlags flags)
		{
			// Order matters: extended class forms come first, then this class's SecondaryForm
			// entries, then its SecondaryLongForm entries; with ExtendsForms unset or an
			// extendsClassID of 0, only the last two groups appear.
			var forms = new CoreObjectList<IDocTypeAssociation>();
			if (FlagUtility.IsFlagSet(flags, ClassFlags.ExtendsForms) && extendsClassID > 0)
			{
				IClass extendsClass = ClassProvider.GetClasses(dataSourceName).Find(extendsClassID);
				forms.AddRange(extendsClass.Forms);
			}
			// Each of these calls goes through the tuple-keyed map, so building inherited forms
			// also fills that cache.
			forms.AddRange(
				GetDocTypeAssociationsForClassAndType(dataSourceName, classID, AssociationType.SecondaryForm));

			forms.AddRange(
				GetDocTypeAssociationsForClassAndType(dataSourceName, classID, AssociationType.SecondaryLongForm));
			return forms;
		}

		public ICoreObjectList<IDocTypeAssociation> GetDocTypeAssociationsForFilter(string dataSourceName, long filterID)
		{
			ICoreObjectList<IDocTypeAssociation> associations = GetDocTypeAssociations(dataSourceName);

			var filterAssociations = new CoreObjectList<IDocTypeAssociation>();
			foreach (IDocTypeAssociation assoc in associations)
			{
				// For Filter associations, KeyID holds the filter ID.
				if (assoc.Type == AssociationType.Filter && assoc.KeyID == filterID)
				{
					filterAssociations.Add(assoc);
				}
			}

			return filterAssociations;
		}

		public ICoreObjectList<IDocTypeAssociation> GetDocTypeAssociationsForClass(string dataSourceName, long classID)
		{
			ICoreObjectList<IDocTypeAssociation> associations = GetDocTypeAssociations(dataSourceName);

			var filterAssociations = new CoreObjectList<IDocTypeAssociation>();
			foreach (IDocTypeAssociation assoc in associations)
			{
				// Only DocumentClassType associations count here, with KeyID holding the class ID.
				if (assoc.Type == AssociationType.DocumentClassType && assoc.KeyID == classID)
				{
					filterAssociations.Add(assoc);
				}
			}

			return filterAssociations;
		}

		public ICoreObjectList<IDocTypeAssociation> GetDocTypeAssociationsForApplication(
			string dataSourceName, long applicationID)
		{
			// The application's classes are fetched once and then probed with Find for each
			// association's KeyID, keeping DocumentClassType associations whose class belongs to
			// the application.
			ICoreObjectList<IClass> applicationClasses =
				ClassProvider.GetClassesForApplication(dataSourceName, applicationID);


			ICoreObjectList<IDocTypeAssociation> associations = GetDocTypeAssociations(dataSourceName);

			var filterAssociations = new CoreObjectList<IDocTypeAssociation>();
			foreach (IDocTypeAssociation assoc in associations)
			{
				if (assoc.Type == AssociationType.DocumentClassType && applicationClasses.Find(assoc.KeyID) != null)
				{
					filterAssociations.Add(assoc);
				}
			}

			return filterAssociations;
		}

		public ICoreObjectList<IDocTypeAssociation> GetDocTypeAssociationsByAssociationType(
			string dataSourceName, AssociationType assocType, long docTypeID = 0)
		{
			ICoreObjectList<IDocTypeAssociation> associations = GetDocTypeAssociations(dataSourceName);

			var filterAssociations = new CoreObjectList<IDocTypeAssociation>();
			foreach (IDocTypeAssociation assoc in associations)
			{
				if (assoc.Type == assocType)
				{
					// A docTypeID of 0, the default, turns off the doc type filter: with Filter
					// and 0 every Filter association is returned, while with Filter and 7 only
					// those whose DocTypeID is 7 are returned.
					if (docTypeID == 0 || assoc.DocTypeID == docTypeID)
					{
						filterAssociations.Add(assoc);
					}
				}
			}

			return filterAssociations;
		}

		#endregion
	}
}
