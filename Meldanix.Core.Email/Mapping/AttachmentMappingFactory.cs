/*
 * Resolves one attachment property, picked by an AttachmentMetadataType, from a single
 * IAttachmentMetadata and returns it as text. A static table, filled once in the static
 * constructor, maps each of six metadata types to a getter. ExecuteMapping and
 * ExecuteEnumerableMapping take a generic property mapping, cast it to AttachmentPropertyMapping
 * and use its MetadataType. Execute and ExecuteEnumerable take the metadata type directly. The
 * single-string entry points join the enumerable result with ";".
 */
using Meldanix.Common;
using Meldanix.Common.Core.Email.Mapping;
using Meldanix.Core.Email.Metadata;
using Meldanix.Logging;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Email.Mapping
{
    public sealed class AttachmentMappingFactory : MappingFactoryBase
    {
        /// <summary>
        /// Getter signature stored in the lookup table; each entry turns one attachment field into
        /// a string.
        /// </summary>
        private delegate string FactoryMapping(IAttachmentMetadata attachmentMetadata);

        private IAttachmentMetadata _attachmentMetadata;

        /// <summary>
        /// Static, so it is shared by every instance and filled once; instances only supply the
        /// attachment passed to each getter.
        /// </summary>
        private static Dictionary<AttachmentMetadataType, FactoryMapping> _attachmentMap;

        static AttachmentMappingFactory()
        {
            _attachmentMap = new Dictionary<AttachmentMetadataType, FactoryMapping>();
            // Registration goes through the dictionary indexer, so registering the same type twice
            // keeps the later getter rather than throwing.
            RegisterFactoryMapping(AttachmentMetadataType.DisplayName, GetDisplayName);
            RegisterFactoryMapping(AttachmentMetadataType.FileExtension, GetFileExtension);
            RegisterFactoryMapping(AttachmentMetadataType.FileName, GetFileName);
            RegisterFactoryMapping(AttachmentMetadataType.FileSize, GetFileSize);
            RegisterFactoryMapping(AttachmentMetadataType.IsEmbedded, GetIsEmbedded);
            RegisterFactoryMapping(AttachmentMetadataType.MimeType, GetMimeType);
        }

        public AttachmentMappingFactory(IAttachmentMetadata attachmentMetadata)
            : base(MappingType.AttachmentMapping)
        {
            Guard.VerifyArgumentNotNull(attachmentMetadata, "attachmentMetadata");
            // Every Execute call reads this attachment, so one factory instance serves exactly one
            // attachment.
            _attachmentMetadata = attachmentMetadata;
        }

        public override string ExecuteMapping(IPropertyMapping propertyMapping)
        {
            IEnumerable<string> propValues = ExecuteEnumerableMapping(propertyMapping);

            // Values are joined with ";", so a single value comes back unchanged and an empty
            // sequence gives an empty string.
            return string.Join(";", propValues);
        }

        public override IEnumerable<string> ExecuteEnumerableMapping(IPropertyMapping propertyMapping)
        {
            if (!ValidateMapping(propertyMapping))
            {
                throw new InvalidOperationException("Invalid property mapping detected for Attachment Mapping Factory.");
            }

            // The cast throws InvalidCastException if a mapping passes ValidateMapping but is not
            // an AttachmentPropertyMapping.
            var attachmentPropertyMapping = (AttachmentPropertyMapping)propertyMapping;
            DiagnosticsLogger.WriteTraceMessage("Attempting to execute attachment property mapping of metadata type {0} to instance property {1}.", attachmentPropertyMapping.MetadataType, attachmentPropertyMapping.PropertyName);

            return ExecuteEnumerable(attachmentPropertyMapping.MetadataType);
        }

        /// <summary>
        /// Executes the mapping behavior of the mapping factory, returning a string enumerable
        /// </summary>
        public IEnumerable<string> ExecuteEnumerable(AttachmentMetadataType metadataType)
        {
            // An unregistered type throws KeyNotFoundException here, before any getter runs.
            return Yield(FindAttachmentFactoryMapping(metadataType).Invoke(_attachmentMetadata));
        }

        /// <summary>
        /// Executes the mapping behavior of the mapping factory
        /// </summary>
        public string Execute(AttachmentMetadataType metadataType)
        {
            _ = FindAttachmentFactoryMapping(metadataType);
            IEnumerable<string> values = ExecuteEnumerable(metadataType);

            return string.Join(";", values);
        }

        private static FactoryMapping FindAttachmentFactoryMapping(AttachmentMetadataType metadataType)
        {
            // TryGetValue keeps the lookup from throwing on its own, so the error message can name
            // the missing metadata type.
            if (!_attachmentMap.TryGetValue(metadataType, out FactoryMapping factoryMapping))
            {
                throw new KeyNotFoundException(string.Format("Unregistered attachment factory mapping for metadata type {0}.", metadataType));
            }

            return factoryMapping;
        }

        private static void RegisterFactoryMapping(AttachmentMetadataType metadataType, FactoryMapping factoryMapping)
        {
            _attachmentMap[metadataType] = factoryMapping;
        }

        private static string GetDisplayName(IAttachmentMetadata attachmentMetadata)
        {
            return attachmentMetadata.DisplayName;
        }

        private static string GetFileExtension(IAttachmentMetadata attachmentMetadata)
        {
            return attachmentMetadata.FileExtension;
        }

        private static string GetFileName(IAttachmentMetadata attachmentMetadata)
        {
            return attachmentMetadata.FileName;
        }

        /// <summary>
        /// The size is converted with the default ToString of the FileSize value rather than with a
        /// fixed format.
        /// </summary>
        private static string GetFileSize(IAttachmentMetadata attachmentMetadata)
        {
            return attachmentMetadata.FileSize.ToString();
        }

        private static string GetIsEmbedded(IAttachmentMetadata attachmentMetadata)
        {
            return attachmentMetadata.IsEmbbeded.ToString();
        }

        private static string GetMimeType(IAttachmentMetadata attachmentMetadata)
        {
            return attachmentMetadata.MimeType;
        }
    }
}
