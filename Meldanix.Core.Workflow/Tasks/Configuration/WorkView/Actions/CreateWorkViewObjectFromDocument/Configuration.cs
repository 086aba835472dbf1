/*
 * Holds the settings of the action that creates a WorkView object from a document: the target
 * document type association IDs, whether the object is displayed, and whether its object ID is
 * saved to a named property. ReadOverride and WriteOverride move these through a flat keyed store,
 * where the associations become a count plus numbered keys. The two Convert overrides use the
 * studio task configuration instead, where the associations travel as one item ID array. Every
 * property setter goes through SetField.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateWorkViewObjectFromDocument
{
    /// <inheritdoc />
    public class Configuration : TaskConfigurationBase
    {
        private bool _isWViewObjectDisplayed;
        /// <summary>
        /// Starts empty rather than null, so a fresh instance writes a count of 0; a caller can
        /// still assign null, which WriteOverride handles.
        /// </summary>
        private IEnumerable<long> _docTypeAssociations = Enumerable.Empty<long>();
        private bool _saveObjectIDToProperty;
        private string _objectIDPropertyName;

        /// <summary>
        /// Gets or sets the Document Type Association IDs this action will target.
        /// </summary>
        public IEnumerable<long> DocTypeAssociations
        {
            get => _docTypeAssociations;
            set => SetField(ref _docTypeAssociations, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the WorkView object will be displayed.
        /// </summary>
        public bool IsWViewObjectDisplayed
        {
            get => _isWViewObjectDisplayed;
            set => SetField(ref _isWViewObjectDisplayed, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the WorkView object ID will be saved to a property.
        /// </summary>
        public bool SaveObjectIDToProperty
        {
            get => _saveObjectIDToProperty;
            set => SetField(ref _saveObjectIDToProperty, value);
        }

        /// <summary>
        /// Gets or sets the WorkView object ID property name.
        /// </summary>
        public string ObjectIDPropertyName
        {
            get => _objectIDPropertyName;
            set => SetField(ref _objectIDPropertyName, value);
        }

        /// <inheritdoc />
        protected override void ReadOverride(
            Meldanix.Workflow.Configuration.ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // Default to unchecked.
            if (!reader.TryGetValue("Display", out long isWViewObjectDisplayedNum))
                isWViewObjectDisplayedNum = 0;
            // Any nonzero stored value, not only 1, reads as displayed.
            IsWViewObjectDisplayed = isWViewObjectDisplayedNum != 0;

            if (!reader.TryGetValue("WVDTACount", out long wvDTACount))
                wvDTACount = 0;

            var docTypeAssocations = new List<long>();
            // Keys are 1-based, so a count of 3 reads WVDTAID1 to WVDTAID3. A missing numbered key
            // is kept as 0 rather than skipped, so the list length always equals the stored count;
            // count 2 with only WVDTAID1 = 7 present gives [7, 0].
            for (var i = 1; i <= wvDTACount; i++)
            {
                var dtaIDKey = $"WVDTAID{i}";

                if (!reader.TryGetValue(dtaIDKey, out long dtaID))
                    dtaID = 0;

                docTypeAssocations.Add(dtaID);
            }
            DocTypeAssociations = docTypeAssocations;

            // The property is assigned only when the key exists; otherwise it keeps its current
            // value, while the local out variable falls back to false.
            if (reader.TryGetValue(nameof(SaveObjectIDToProperty), out bool saveObjectIDToProperty))
                SaveObjectIDToProperty = saveObjectIDToProperty;

            // The branch tests the value just read, not the property, so when the key is missing
            // or false the name is not read and ObjectIDPropertyName keeps whatever it held.
            if (saveObjectIDToProperty)
            {
                if (!reader.TryGetValue(nameof(ObjectIDPropertyName), out string objectIDPropertyName))
                    objectIDPropertyName = string.Empty;
                ObjectIDPropertyName = objectIDPropertyName;
            }
        }

        /// <inheritdoc />
        protected override void WriteOverride(
            Meldanix.Workflow.Configuration.ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            writer.Set("Display", IsWViewObjectDisplayed ? 1L : 0L);

            if (DocTypeAssociations != null)
            {
                // Writes WVDTAID1 to WVDTAIDn in sequence order to match ReadOverride's 1-based
                // loop; Count and ElementAt walk the sequence again on each pass.
                for (var i = 1; i <= DocTypeAssociations.Count(); i++)
                {
                    var wvDTAID = DocTypeAssociations.ElementAt(i - 1);

                    var dtaIDKey = $"WVDTAID{i}";
                    writer.Set(dtaIDKey, wvDTAID);
                }
            }

            // A null collection writes a count of 0 and no numbered keys, which ReadOverride reads
            // back as an empty list.
            writer.Set("WVDTACount", DocTypeAssociations?.Count() ?? 0);
            writer.Set(nameof(SaveObjectIDToProperty), SaveObjectIDToProperty);
            // The name is written only when the option is on, mirroring ReadOverride, which reads
            // it only in that case; null is stored as an empty string.
            if (SaveObjectIDToProperty)
                writer.Set(nameof(ObjectIDPropertyName), ObjectIDPropertyName ?? string.Empty);
        }

        /// <inheritdoc />
        protected override void ConvertFromStudioTaskConfigurationOverride(
            Meldanix.Workflow.Configuration.ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Only the numeric ID of each item is kept. Each setting below is assigned only when
            // its key is present, so absent keys leave current values untouched.
            if (configuration.TryGetValue("RMDocTypeAssocs", out IItemID[] docTypeAssocs))
                DocTypeAssociations = docTypeAssocs.Select(o => o.ID).ToArray();

            if (configuration.TryGetValue("IsWVObjectDisplayed", out long isWViewObjectDisplayedNum))
                IsWViewObjectDisplayed = Convert.ToBoolean(isWViewObjectDisplayedNum);

            if (configuration.TryGetValue(nameof(SaveObjectIDToProperty), out bool saveObjectIDToProperty))
                SaveObjectIDToProperty = saveObjectIDToProperty;

            if (configuration.TryGetValue(nameof(ObjectIDPropertyName), out string objectIDPropertyName))
                ObjectIDPropertyName = objectIDPropertyName;
        }

        /// <inheritdoc />
        protected override void ConvertToStudioTaskConfigurationOverride(
            Meldanix.Workflow.Configuration.ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Wraps the plain IDs back into item IDs typed as WorkView document type associations,
            // the form the reverse conversion unpacks.
            configuration.Set("RMDocTypeAssocs", ctx.ItemID.Create(Meldanix.Workflow.IDType.WVDocTypeAssociation, DocTypeAssociations));
            configuration.Set("IsWVObjectDisplayed", IsWViewObjectDisplayed);
            configuration.Set(nameof(SaveObjectIDToProperty), SaveObjectIDToProperty);
            configuration.SetIfNotNullOrWhiteSpace(nameof(ObjectIDPropertyName), ObjectIDPropertyName);
        }
    }
}
