using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Meldanix.Common.ImageProcessing
{
    /// <summary>
    /// The base of every image processor's configuration: the processor's name, the file type it
    /// produces and whether it creates a new revision.
    /// </summary>
    [DataContract]
    public abstract class ImageProcessorConfiguration : ConfigurationBase, IImageProcessorConfiguration
    {
        private string _processorName;
        private long _fileTypeID;
        private bool _createRevision;

        /// <summary>
        /// One new configuration of every kind of image processor, for a user to choose from.
        /// </summary>
        public static IEnumerable<ImageProcessorConfiguration> AvailableConfigurations
        {
            get
            {
                return typeof(ImageProcessorConfiguration).Assembly.GetTypes()
                    .Where(t => t.IsSubclassOf(typeof(ImageProcessorConfiguration)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                    .Select(t => (ImageProcessorConfiguration)Activator.CreateInstance(t))
                    .ToList();
            }
        }

        /// <summary>
        /// The name of the kind of processor, in the user's language.
        /// </summary>
        public abstract string LocalizedProcessorTypeName { get; }

        /// <summary>
        /// True for processors that work on a whole document rather than on each page.
        /// </summary>
        public virtual bool IsDocumentLevelProcessor => false;

        [DataMember]
        public string ProcessorName
        {
            get => _processorName;
            set => SetProperty(ref _processorName, value, nameof(ProcessorName));
        }

        [DataMember]
        public long FileTypeID
        {
            get => _fileTypeID;
            set => SetProperty(ref _fileTypeID, value, nameof(FileTypeID));
        }

        [DataMember]
        public bool CreateRevision
        {
            get => _createRevision;
            set => SetProperty(ref _createRevision, value, nameof(CreateRevision));
        }
    }
}
