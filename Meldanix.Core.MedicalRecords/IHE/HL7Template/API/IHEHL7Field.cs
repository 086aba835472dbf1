/*
 * Wraps one ihehl7field row as a template field, exposing its configuration columns and decoding
 * its flags bitmask into the switches used for source messaging and repository matching. The
 * static methods turn a template ID into HL7 message text. The field groups come from a provider
 * that loads every field row in one query and pre-groups the rows by template and by group. Each
 * source group is then passed to HL7MessageBuilder to make one segment. The provider is obtained
 * per data source name through CoreUtility.GetDatasourceCollection, and every template lookup
 * below goes through it.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Base;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Message;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.API
{
    /// <summary>
    /// Represents a field located within the masterfield, ihestaticvalue, or ihehl7field tables
    /// </summary>
    public class IHEHL7Field : CardinalityDataObjectContainerBase<ihehl7field>, ISourceField, IRepositoryField
    {
        /// <summary/>
        public IHEHL7Field(ihehl7field field)
            : base(field)
        {
        }

        /// <inheritdoc/>
        public override CardinalityType Cardinality
        {
            get { return (CardinalityType)DataObject.ihecardinality; }
        }

        /// <inheritdoc/>
        public bool RepositoryFieldDisabled
        {
            // Each boolean property tests one IHEHL7Flag bit in the same flags column, so several
            // switches can be on at once for a single field.
            get { return Flags.IsFlagSet(IHEHL7Flag.RepositoryFieldDisabled); }
        }

        /// <inheritdoc/>
        public bool RepositoryUseKeyword
        {
            get { return Flags.IsFlagSet(IHEHL7Flag.RepositoryUseKeyword); }
        }

        /// <inheritdoc/>
        public bool SearchUsingStaticValue
        {
            get { return Flags.IsFlagSet(IHEHL7Flag.SearchUsingStaticValue); }
        }

        /// <inheritdoc/>
        public bool SourceFieldDisabled
        {
            get { return Flags.IsFlagSet(IHEHL7Flag.SourceFielDisabled); }
        }

        /// <inheritdoc/>
        public bool SourceUseKeyword
        {
            get { return Flags.IsFlagSet(IHEHL7Flag.SourceUseKeyword); }
        }

        /// <inheritdoc/>
        public bool SourceUseStaticValue
        {
            get { return Flags.IsFlagSet(IHEHL7Flag.SourceUseStaticValue); }
        }

        /// <inheritdoc/>
        public bool ValueRequiredToBuild
        {
            get { return Flags.IsFlagSet(IHEHL7Flag.IheHL7FieldValueRequiredToBuild); }
        }

        /// <inheritdoc/>
        public long ID
        {
            get { return DataObject.ihehl7fieldnum; }
        }

        /// <inheritdoc/>
        public long TemplateID
        {
            get { return DataObject.hl7fldtemplatenum; }
        }

        /// <inheritdoc/>
        public long GroupId
        {
            get { return DataObject.hl7fieldgroupid; }
        }

        /// <inheritdoc/>
        public string FullFieldIdentifier
        {
            get { return DataObject.hl7fieldid; }
        }
        
        /// <inheritdoc/>
        public long TableID
        {
            get { return DataObject.hl7tablenum; }
        }

        /// <inheritdoc/>
        public string StaticValue
        {
            get { return DataObject.ihestaticvalue; }
        }

        /// <inheritdoc/>
        public long KeywordTypeID
        {
            get { return DataObject.keytypenum; }
        }

        /// <inheritdoc/>
        public bool HasTranslationTable
        {
            // A table number of zero means there is no translation table; any other value, for
            // example 12, counts as a link to a table.
            get { return TableID != 0; }
        }

        /// <inheritdoc/>
        public bool ContainsPatientIdValue
        {
            get { return Flags.IsFlagSet(IHEHL7Flag.ContainsPatientId); }
        }

        /// <summary>
        /// Private view of the flags bitmask, shared by every IsFlagSet check in this class.
        /// </summary>
        private long Flags
        {
            get { return DataObject.flags; }
        }

        /// <summary/>
        public static IEnumerable<string> BuildMessageFromSegmentsUsingGroups(TransactionRoot transRoot, IEnumerable<ISourceFieldGroup> groups, ICoreDocumentWrapper document, FieldValueValidation fieldValidation)
        {
            //Setup all objects needed to build hl7 messages.
            var valueTranslationProvider = new ValueTranslationProvider(transRoot.DataAccessRoot, HL7TableMapValue.BuildSourceValueTranslation);
            // One escaper and one translation provider serve every group, so all segments of the
            // message are escaped and translated the same way.
            IEscaper escaper = new SourceEscaper();
            var hl7MsgBuilder = new HL7MessageBuilder(valueTranslationProvider, escaper);

            ICollection<string> generatedSegments = new List<string>();
            foreach (ISourceFieldGroup fieldGroup in groups)
            {
                Segment seg = hl7MsgBuilder.BuildSegmentForGroup(transRoot, fieldGroup, document, fieldValidation);
                // A group can yield no segment, and such groups are skipped. The returned list
                // keeps the order of the groups, can be shorter than the group count, and is empty
                // if no group builds.
                if (seg != null)
                {
                    string builtSegment = seg.Build();
                    generatedSegments.Add(builtSegment);
                    IHEWriter.WriteDebug($"Segment '{builtSegment}' built");
                }
            }

            IHEWriter.WriteDebug($"Message values processed and built from the template.");
            return generatedSegments;
        }

        /// <summary/>
        public static IEnumerable<ISourceField> GetSourceTemplateByID(IDataAccessRoot root, long templateID)
        {
            //Runs a query which returns all templates, then filters out only the ihehl7fields for the given template.
            //ie run one query to return data for all templates.
            return getProvider(root).AllFieldTemplatesByID[templateID];
        }

        /// <summary/>
        public static IEnumerable<string> BuildMessageFromTemplateID(TransactionRoot transRoot, ICoreDocumentWrapper document, long templateID, FieldValueValidation fieldValidation)
        {
            // An unknown template ID gives an empty sequence from the lookup rather than an error.
            // That emptiness is the only sign of a missing template, so it is turned into a
            // configuration error here before any building starts.
            if (!GetSourceTemplateByID(transRoot.DataAccessRoot, templateID).Any())
            {
                throw new InvalidConfigurationException($"Template with ID [{templateID}] could not be found.");
            }
            IHEWriter.WriteDebug($"Template with ID [{templateID}] sucessfully retrieved.");
            // The existence check counts all fields, but source groups leave out source-disabled
            // fields. A template whose every field is source-disabled therefore passes the check
            // yet yields no groups and an empty message.
            IEnumerable<ISourceFieldGroup> groups = GetSourceFieldGroups(transRoot.DataAccessRoot, templateID);
            return BuildMessageFromSegmentsUsingGroups(transRoot, groups, document, fieldValidation);
        }

        /// <summary/>
        public static IEnumerable<IRepositoryFieldGroup> GetRepositoryFieldGroups(IDataAccessRoot root, long templateID)
        {
            // Indexing the lookup with a template that has no repository groups returns an empty
            // sequence.
            return getProvider(root).RepositoryTemplateGroups[templateID];
        }

        /// <summary/>
        public static IEnumerable<ISourceFieldGroup> GetSourceFieldGroups(IDataAccessRoot root, long templateID)
        {
            return getProvider(root).SourceTemplateGroups[templateID];
        }

        private static IHEHL7FieldProvider getProvider(IDataAccessRoot root)
        {
            // The factory lambda ignores its dsn argument and builds the provider from root; the
            // call is keyed by the session's data source name and CacheKey.HL7Fields.
            return CoreUtility.GetDatasourceCollection(root.Session.DataSourceName, (string dsn) => new IHEHL7FieldProvider(root), CacheKey.HL7Fields);
        }

        /// <summary>
        /// Loads all field rows once and precomputes three views of them: fields by template,
        /// repository groups by template and source groups by template.
        /// </summary>
        private class IHEHL7FieldProvider
        {
            public IEnumerable<IHEHL7Field> AllFieldTemplates { get; }

            public ILookup<long, IHEHL7Field> AllFieldTemplatesByID { get; private set; }

            public ILookup<long, IRepositoryFieldGroup> RepositoryTemplateGroups { get; }

            public ILookup<long, ISourceFieldGroup> SourceTemplateGroups { get; }

            public IHEHL7FieldProvider(IDataAccessRoot root)
            {
                AllFieldTemplates = root.IHEHL7FieldDataAcccess.GetAllFields();
                // Keys the fields by TemplateID, so the fields of one template gather under one
                // key; within each key the order from GetAllFields is kept.
                AllFieldTemplatesByID = AllFieldTemplates.ToLookup(f => f.TemplateID);
                ICollection<IRepositoryFieldGroup> repositoryGroups = new Collection<IRepositoryFieldGroup>();
                ICollection<ISourceFieldGroup> sourceGroups = new Collection<ISourceFieldGroup>();

                //Group the fields by their group IDs for source and repository field collections, sorted by template.
                foreach (IGrouping<long, IHEHL7Field> templates in AllFieldTemplatesByID)
                {
                    // Within a template, fields are grouped by GroupId, and each such group
                    // becomes at most one repository group and at most one source group.
                    foreach (IGrouping<long, IHEHL7Field> templateGroup in templates.GroupBy(f => f.GroupId))
                    {
                        //Filter out fields that should not be used in repository group matching or enrichment.
                        IEnumerable<IRepositoryField> repositoryFields = templateGroup.Where(f => !f.RepositoryFieldDisabled).ToList();
                        // A group is added only if it is non-empty after filtering. For a group of
                        // three fields where one is repository-disabled, the repository group gets
                        // two fields; if all three are disabled, no repository group is made.
                        if(repositoryFields.Any())
                        {
                            repositoryGroups.Add(new RepositoryFieldGroup(repositoryFields, templateGroup.Key, templates.Key));
                        }

                        //Filter out fields that should not be sources for messaging.
                        IEnumerable<ISourceField> sourceFields = templateGroup.Where(f => !f.SourceFieldDisabled).ToList();
                        if(sourceFields.Any())
                        {
                            // The source group's constructor splits these fields further into
                            // required items and the other items.
                            sourceGroups.Add(new SourceFieldGroup(sourceFields, templateGroup.Key, templates.Key));
                        }
                    }
                }
                // Each group carries its template's key, so rebuilding the lookups by TemplateID
                // lets callers fetch all groups of one template with a single index.
                RepositoryTemplateGroups = repositoryGroups.ToLookup(g => g.TemplateID, g => g);
                SourceTemplateGroups = sourceGroups.ToLookup(g => g.TemplateID, g => g);
            }
        }
    }
}
