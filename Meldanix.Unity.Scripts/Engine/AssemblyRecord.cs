/*
 * Immutable description of a script assembly: an ID, its AssemblyName, a GAC flag and the names of
 * the assemblies it depends on, built through the nested Builder.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine
{
    internal class AssemblyRecord
    {
        private readonly LongID _id;
        private readonly AssemblyName _assemblyName;
        private readonly Boolean _isGacAssembly;
        private readonly IReadOnlyCollection<AssemblyName> _dependencies;

        public LongID ID
        {
            get { return _id; }
        }

        public AssemblyName AssemblyName
        {
            get { return _assemblyName; }
        }

        public Boolean IsGacAssembly
        {
            get { return _isGacAssembly; }
        }

        public IReadOnlyCollection<AssemblyName> Dependencies
        {
            get { return _dependencies; }
        }

        /// <summary>
        /// Empty record: default ID, a blank AssemblyName and no dependencies.
        /// </summary>
        public AssemblyRecord()
        {
            _id = default(LongID);
            _assemblyName = new AssemblyName();
            _isGacAssembly = false;
            _dependencies = CreateDependencies(null);
        }

        private AssemblyRecord(Builder builder)
        {
            _id = builder.ID;
            // A null builder name becomes a blank AssemblyName, so AssemblyName is never null.
            _assemblyName = builder.AssemblyName ?? new AssemblyName();
            _isGacAssembly = builder.IsGacAssembly;
            _dependencies = CreateDependencies(builder.Dependencies);
        }

        /// <summary>
        /// Copies the given names into a new list, so later changes to the builder's collection do
        /// not reach the record. Null gives an empty list.
        /// </summary>
        private static IReadOnlyCollection<AssemblyName> CreateDependencies(ICollection<AssemblyName> dependencies)
        {
            if (dependencies == null)
            {
                return new List<AssemblyName>();
            }
            return new List<AssemblyName>(dependencies);
        }

        public class Builder : Utilities.Builder<AssemblyRecord>
        {
            public LongID ID { get; set; }

            public AssemblyName AssemblyName { get; set; }

            public Boolean IsGacAssembly { get; set; }

            public ICollection<AssemblyName> Dependencies { get; set; }

            public override AssemblyRecord Build()
            {
                AssemblyRecord record = new AssemblyRecord(this);
                PostBuildConfiguration(record);
                return record;
            }
        }
    }
}
