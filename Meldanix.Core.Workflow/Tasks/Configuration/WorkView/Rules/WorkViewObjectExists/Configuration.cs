/*
 * Holds the document-type associations of the WorkView-object-exists rule as two parallel lists,
 * document types and their association filters, plus an optional property name for saving the
 * found object ID. ReadOverride and WriteOverride use the flat form, where the pair at position i
 * is stored under numbered keys and a count key says how many pairs exist. The two Convert methods
 * use the Studio form, where each list is one array of item IDs. Both forms pair the lists by
 * position, so the i-th filter belongs to the i-th document type.
 */
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.WorkViewObjectExists
{
	public class Configuration
		: TaskConfigurationBase
	{
		#region Fields

		/// <summary>
		/// Set only from the Studio form. ReadOverride does not assign it, and WriteOverride stores
		/// the document type count under this key instead of this value.
		/// </summary>
		private long _wvDTACount = default;

		private bool _saveObjectIDToProperty = default(bool);

		private string _objectIDPropertyName = default(string);

		/// <summary>
		/// Both lists start as empty arrays, so they are non-null until a caller assigns null.
		/// </summary>
		private IEnumerable<long> _filters = Enumerable.Empty<long>().ToArray();

		private IEnumerable<long> _documentTypes = Enumerable.Empty<long>().ToArray();

		#endregion Fields

		#region Constructors

		public Configuration()
		{
		}

		#endregion Constructors

		#region Properties

		public long WVDTACount
		{
			get { return _wvDTACount; }
			set { SetField(ref _wvDTACount, value); }
		}

		public bool SaveObjectIDToProperty
		{
			get { return _saveObjectIDToProperty; }
			set { SetField(ref _saveObjectIDToProperty, value); }
		}

		public string ObjectIDPropertyName
		{
			get { return _objectIDPropertyName; }
			set { SetField(ref _objectIDPropertyName, value); }
		}

		public IEnumerable<long> Filters
		{
			get { return _filters; }
			set { SetField(ref _filters, value); }
		}

		public IEnumerable<long> DocumentTypes
		{
			get { return _documentTypes; }
			set { SetField(ref _documentTypes, value); }
		}

		#endregion Properties

		#region Overridden Methods

		protected override void ReadOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader, nameof(reader));

			var wvDTACount = reader.Get(nameof(WVDTACount), 0L);

			var documentTypes = new List<long>();
			var filters = new List<long>();

			// Keys are one-based: with a count of 2 this reads DocTypeID1, WVFilterDTAID1,
			// DocTypeID2 and WVFilterDTAID2. A missing key yields 0, so each list gets exactly one
			// entry per counted pair, and none when the count is 0 or less.
			for (var i = 1; i <= wvDTACount; i++)
			{
				var key = string.Format("DocTypeID{0}", i);
				documentTypes.Add(reader.Get(key, 0L));
				key = string.Format("WVFilterDTAID{0}", i);
				filters.Add(reader.Get(key, 0L));
			}
			DocumentTypes = documentTypes;
			Filters = filters;
			SaveObjectIDToProperty = reader.Get(nameof(SaveObjectIDToProperty), false);

			// The property name is read only when saving is on; otherwise ObjectIDPropertyName
			// keeps whatever value it had.
			if (SaveObjectIDToProperty)
			{
				ObjectIDPropertyName = reader.Get(nameof(ObjectIDPropertyName), string.Empty);
			}
		}

		protected override void WriteOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, nameof(writer));

			var documentTypes = DocumentTypes ?? Enumerable.Empty<long>();
			var filters = Filters ?? Enumerable.Empty<long>();

			// A length mismatch throws ArgumentException before anything is written, because the
			// pairs are stored by shared index.
			if (documentTypes.Count() != filters.Count())
			{
				throw new ArgumentException("List of document types, workview document type association filter must be the same length");
			}

			for (var i = 1; i <= documentTypes.Count(); i++)
			{
				var value = documentTypes.ElementAt(i - 1);
				var key = string.Format("DocTypeID{0}", i);
				writer.Set(key, value);
				value = filters.ElementAt(i - 1);
				key = string.Format("WVFilterDTAID{0}", i);
				writer.Set(key, value);
			}
			// The count is taken from the list length, so ReadOverride reads back exactly the
			// pairs written above.
			writer.Set(nameof(WVDTACount), (long)documentTypes.Count());
			writer.Set(nameof(SaveObjectIDToProperty), SaveObjectIDToProperty);

			if (SaveObjectIDToProperty)
			{
				writer.Set(nameof(ObjectIDPropertyName), ObjectIDPropertyName ?? string.Empty);
			}
		}

		protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

			long wvDTACount;
			if (configuration.TryGetValue(nameof(WVDTACount), out wvDTACount))
			{
				WVDTACount = wvDTACount;
			}

			bool saveObjectIDToProperty;
			if (configuration.TryGetValue(nameof(SaveObjectIDToProperty), out saveObjectIDToProperty))
			{
				SaveObjectIDToProperty = saveObjectIDToProperty;
			}

			string objectIDPropertyName;
			if (configuration.TryGetValue(nameof(ObjectIDPropertyName), out objectIDPropertyName))
			{
				ObjectIDPropertyName = objectIDPropertyName;
			}

			IItemID[] filters;
			// Filters come from the Studio key RMFilters, and only the numeric ID of each item ID
			// is kept.
			if (configuration.TryGetValue("RMFilters", out filters))
			{
				Filters = filters.Select(o => o.ID).ToArray();
			}

			IItemID[] documentTypes;
			if (configuration.TryGetValue("DocumentTypes", out documentTypes))
			{
				DocumentTypes = documentTypes.Select(o => o.ID).ToArray();
			}

		}

		protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

			// WVDTACount is copied as stored, not recomputed from the list lengths.
			configuration.Set(nameof(WVDTACount), WVDTACount);
			configuration.Set(nameof(SaveObjectIDToProperty), SaveObjectIDToProperty);
			WVUtility.SetIfNotNullOrWhiteSpace(configuration, nameof(ObjectIDPropertyName), ObjectIDPropertyName);

			// When rebuilt as item IDs, filters are typed as IDType.WorkViewApplicationSecondary
			// and document types as IDType.Document.
			configuration.Set("RMFilters", ctx.ItemID.Create(IDType.WorkViewApplicationSecondary, Filters));
			configuration.Set("DocumentTypes", ctx.ItemID.Create(IDType.Document, DocumentTypes));
		}
		#endregion // Overridden Methods
	}
}
