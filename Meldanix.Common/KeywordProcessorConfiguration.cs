using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Text;
using Meldanix.Common.Scanning;
using Meldanix.Localization;

namespace Meldanix.Common
{
    /// <summary>
    /// Describes a configuration that keeps track how keywords as imported and decides if an operation should be performed.
    /// </summary>
    [DataContract]
    public class KeywordProcessorConfiguration : ConfigurationBase
    {
        /// <summary>
        /// KeywordProcesses starts empty only when constructed in code. After deserialization
        /// without that member it is null, because initializers do not run.
        /// </summary>
        private string _processorName;
        /// <summary>
        /// This has no [DataMember]; it is always recomputed from localized strings.
        /// </summary>
        public string LocalizedProcessorTypeName
        {
            get { return Strings.GetString("STR_OS_KEYWORD_PROCESSING"); }
        }

        /// <summary>
        /// The name of the processor configuration.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string ProcessorName
        {
            // With no name set, the localized type name is returned, and serialization stores that
            // text.
            get { return _processorName ?? LocalizedProcessorTypeName; }
            set { SetProperty(ref _processorName, value, "ProcessorName"); }
        }

        /// <summary>
        /// The keyword processes from this configuration. Each one of these changes the import dialog for particular keywords and particular values.
        /// </summary>
        [DataMember]
        public ObservableCollection<KeywordProcess> KeywordProcesses { get; set; } =
            new ObservableCollection<KeywordProcess>();
    }

    /// <summary>
    /// Basic keyword processing data. This goes into a collection that when a keyword is imported, the collection is iterated through to determine which processes need to be run on the keyword.
    /// </summary>
    [DataContract]
    public class KeywordProcess : ICloneable
    {
        public KeywordProcess Clone()
        {
            // This is a shallow copy. Every member is a value type or string, so the copy is
            // independent, but it keeps the same ProcessID.
            return this.MemberwiseClone() as KeywordProcess;
        }

        /// <summary>
        /// Implementing ICloneable explicitly lets the public Clone return KeywordProcess without a
        /// cast.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// The process ID. The only time this matters is if the process is part of a side log, <see cref="Meldanix.Common.KeywordProcessorSideLog"/>
        /// </summary>
        [DataMember]
        public Guid ProcessID { get; set; }
        /// <summary>
        /// The value to be interpreted by the client.
        /// </summary>
        [DataMember]
        public Int64 KeywordOperation { get; set; }
        /// <summary>
        /// The document type that this process will affect. It will only do something if the document type matches.
        /// </summary>
        [DataMember]
        public Int64 DocumentTypeID { get; set; }
        /// <summary>
        /// The DTID will match this common value.
        /// There are some client-side actions that operate based on the DTID not on the keyword itself.
        /// </summary>
        [DataMember]
        public Int64 KeywordTypeID { get; set; }
        /// <summary>
        /// The keyword value that the process will look for.
        /// </summary>
        [DataMember]
        public string KeywordValue { get; set; }
        /// <summary>
        /// Some operations (namely the final one <see cref="KeywordOps.KeywordOperations.STR_OSK_REPLACE_KEYWORD_VALUE"/>) require an additional string to fill in requirements. This field will hold that new value.
        /// </summary>
        [DataMember]
        public string NewKeywordValue { get; set; }
        /// <summary>
        /// Whether or not to remove all values from the keyword value collection or only a specific one.
        /// If selecting this, the DTID must be set to the relevant DT as well.
        /// If this is set, the class of <see cref="Meldanix.Common.CustomOperations.Operations.KeywordOpRemoveValue"/> will be ignored in favor of <see cref="Meldanix.Common.CustomOperations.Operations.KeywordOpRemoveAllValues"/> which has very specific requirements.
        /// </summary>
        [DataMember]
        public bool RemoveAllValues { get; set; }
        /// <summary>
        /// Whether or not this is a process which will be applied onto all existing and future document types.
        /// </summary>
        [DataMember]
        public bool AllDocTypes { get; set; }
    }
}
