/*
 * Holds the settings of a WorkView task: three index-matched lists of document type, filter and
 * document type association IDs, their row count, and a flag with an optional property name for an
 * object ID. ReadOverride and WriteOverride store the lists as flat numbered keys, one triple per
 * row starting at 1. The two studio conversion methods exchange them as ItemID arrays under other
 * key names. Entry n of each list describes the same row, so the three must be changed together.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.UpdateWorkViewObjectFromDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Meldanix.Common;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.Tasks;

    public class Configuration : TaskConfigurationBase
    {
        /// <summary>
        /// Row count as last read or converted; WriteOverride ignores it and writes the actual list
        /// length, so setting it alone changes nothing in the written keys.
        /// </summary>
        private long _wvDTACount;
        private bool _saveObjectIDToProperty;
        private string _objectIDPropertyName;

        /// <summary>
        /// The three lists start empty rather than null, so a new instance has three aligned lists
        /// of length zero.
        /// </summary>
        private IEnumerable<long> _documentTypes = Enumerable.Empty<long>();
        private IEnumerable<long> _filters = Enumerable.Empty<long>();
        private IEnumerable<long> _docTypeAssocs = Enumerable.Empty<long>();

        #region Accessors

        public long WVDTACount
        {
            get
            {
                return this._wvDTACount;
            }

            set
            {
                this.SetField(ref _wvDTACount, value);
            }
        }

        public bool SaveObjectIDToProperty
        {
            get
            {
                return this._saveObjectIDToProperty;
            }

            set
            {
                this.SetField(ref _saveObjectIDToProperty, value);
            }
        }

        public string ObjectIDPropertyName
        {
            get
            {
                return this._objectIDPropertyName;
            }

            set
            {
                this.SetField(ref _objectIDPropertyName, value);
            }
        }

        public IEnumerable<long> DocumentTypes
        {
            get
            {
                return this._documentTypes;
            }

            set
            {
                this.SetField(ref _documentTypes, value);
            }
        }

        public IEnumerable<long> Filters
        {
            get
            {
                return this._filters;
            }

            set
            {
                this.SetField(ref _filters, value);
            }
        }

        public IEnumerable<long> DocTypeAssocs
        {
            get
            {
                return this._docTypeAssocs;
            }

            set
            {
                this.SetField(ref _docTypeAssocs, value);
            }
        }
        #endregion

        /// <inheritdoc />
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            // A missing WVDTACount reads as 0, which skips the loop and leaves all three lists
            // empty.
            var count = reader.Get ("WVDTACount", 0L);

            var newDocTypes = new List<long> ();
            var newFilters = new List<long> ();
            var newDocTypeAssocs = new List<long> ();

            // Keys are numbered from 1: with count 2 the keys read are DocTypeID1, WVFilterDTAID1
            // and WVDTAID1, then DocTypeID2, WVFilterDTAID2 and WVDTAID2. Each missing key reads
            // as 0, so all three lists get exactly count entries and stay aligned by index.
            for (int i = 1; i <= count; i++)
            {
                string key;

                key = string.Format ("DocTypeID{0}", i);
                newDocTypes.Add (reader.Get (key, 0L));

                key = string.Format ("WVFilterDTAID{0}", i);
                newFilters.Add (reader.Get (key, 0L));

                key = string.Format("WVDTAID{0}", i);
                newDocTypeAssocs.Add (reader.Get (key, 0L));
            }

            this.DocumentTypes = newDocTypes.ToArray ();
            this.Filters = newFilters.ToArray ();
            this.DocTypeAssocs = newDocTypeAssocs.ToArray ();
            // The stored value is kept as read, even when it is zero or negative and the lists are
            // therefore empty.
            this.WVDTACount = count;

            // Optional object ID property
            this.SaveObjectIDToProperty = reader.Get("SaveObjectIDToProperty", false);
            // ObjectIDPropertyName is read only when the flag is on; otherwise it keeps whatever
            // value it held before this read.
            if (this.SaveObjectIDToProperty)
            {
                this.ObjectIDPropertyName = reader.Get("ObjectIDPropertyName", string.Empty);
            }
        }

        /// <inheritdoc />
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull (writer, "writer");

            var types = this.DocumentTypes.ToArrayEx ();
            var filters = this.Filters.ToArrayEx ();
            var assocs = this.DocTypeAssocs.ToArrayEx ();

            // The check runs before any key is written, so mismatched lists throw without this
            // method writing a partial set of rows.
            if (types.Count != filters.Count || filters.Count != assocs.Count)
            {
                throw new Exception ("List of document types, workview filter and document type associations must all be the same length");
            }

            // The count written is the real list length, not the WVDTACount property, which keeps
            // the stored count in line with the numbered keys.
            long count = types.Count;
            for (int i = 1; i <= count; i++)
            {
                // Keys are 1-based while the arrays are 0-based, so row i = 1 uses index 0.
                var current = i - 1;
                string key;

                key = string.Format ("DocTypeID{0}", i);
                writer.Set (key, types [current]);

                key = string.Format ("WVFilterDTAID{0}", i);
                writer.Set (key, filters [current]);

                key = string.Format("WVDTAID{0}", i);
                writer.Set (key, assocs [current]);
            }

            writer.Set ("WVDTACount", count);

            // Optional object ID property
            writer.Set("SaveObjectIDToProperty", this.SaveObjectIDToProperty);
            if (this.SaveObjectIDToProperty)
            {
                // A null name is written as an empty string; with the flag off, no name key is
                // written at all.
                writer.Set("ObjectIDPropertyName", this.ObjectIDPropertyName ?? string.Empty);
            }
        }

        /// <inheritdoc />
        /// <remarks>
        ///   This method converts a classic/studio configuration to the format expected by this task type.
        /// </remarks>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Each studio key is applied only if present, so absent keys leave the current values.
            // WVDTACount is copied as is and is not checked against the lengths of the three
            // arrays below.
            if (configuration.TryGetValue("WVDTACount", out long count))
            {
                this.WVDTACount = count;
            }

            // Optional object ID property
            if (configuration.TryGetValue("SaveObjectIDToProperty", out bool saveObjectIDToProperty))
            {
                this.SaveObjectIDToProperty = saveObjectIDToProperty;
            }

            if (configuration.TryGetValue("ObjectIDPropertyName", out string objectIDPropertyName))
            {
                this.ObjectIDPropertyName = objectIDPropertyName;
            }

            // Studio configurations hold ItemID arrays under DocumentTypes, RMFilters and
            // RMDocTypeAssocs; only the ID of each item is kept.
            if (configuration.TryGetValue("DocumentTypes", out IItemID[] docTypes))
            {
                this.DocumentTypes = docTypes.Select(o => o.ID).ToArray();
            }

            if (configuration.TryGetValue("RMFilters", out IItemID[] filters))
            {
                this.Filters = filters.Select(o => o.ID).ToArray();
            }

            if (configuration.TryGetValue("RMDocTypeAssocs", out IItemID[] docTypeAssocs))
            {
                this.DocTypeAssocs = docTypeAssocs.Select(o => o.ID).ToArray();
            }
        }

        /// <inheritdoc />
        /// <remarks>
        ///   This method converts this task type's configuration to the classic/studio configuration format.
        /// </remarks>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            // ctx is required in this direction, unlike the reverse conversion, because its ItemID
            // factory builds the arrays below.
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            configuration.Set("WVDTACount", this.WVDTACount);
            configuration.Set("SaveObjectIDToProperty", this.SaveObjectIDToProperty);
            WVUtility.SetIfNotNullOrWhiteSpace(configuration, "ObjectIDPropertyName", this.ObjectIDPropertyName);
            // Document types are wrapped as ApplicationComponent IDs, while both filters and
            // document type associations are wrapped as FilterDefinition IDs.
            configuration.Set("DocumentTypes", ctx.ItemID.Create(Meldanix.Workflow.IDType.ApplicationComponent, this.DocumentTypes));
            configuration.Set("RMFilters", ctx.ItemID.Create(Meldanix.Workflow.IDType.FilterDefinition, this.Filters));
            configuration.Set("RMDocTypeAssocs", ctx.ItemID.Create(Meldanix.Workflow.IDType.FilterDefinition, this.DocTypeAssocs));
        }
    }
}
