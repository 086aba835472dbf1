/*
 * GetRecord checks the base cache first, and on a miss builds a record from the data source and
 * offers it to the cache; if the data source has no such assembly, null is returned and nothing is
 * cached.
 */
using System.Linq;
using System.Reflection;
using Meldanix.Core.Unity;
using Meldanix.Unity.Common;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    /// <summary>
    /// Reads an assembly's record (ID, GAC flag and referenced assemblies) from the data source by
    /// its full name, and caches it until ClearCache.
    /// </summary>
    internal class CoreAssemblyRecordService : CachingAssemblyRecordService
    {
        private readonly string _dataSourceName;

        public CoreAssemblyRecordService( string dataSourceName )
        {
            _dataSourceName = dataSourceName;
        }

        public override AssemblyRecord GetRecord( AssemblyName name )
        {
            AssemblyRecord record = base.GetRecord( name );
            if( record != null ) { return record; }

            record = LoadRecord( name );
            if( record == null ) { return null; }

            AssemblyRecord existingRecord;
            // When TryCacheRecord returns false, the record already cached for this name is
            // returned instead, so racing loads settle on the one cached instance.
            return TryCacheRecord( record, out existingRecord ) ? record : existingRecord;
        }

        private AssemblyRecord LoadRecord( AssemblyName name )
        {
            AssemblyInfoDataAccess dataAccess = new AssemblyInfoDataAccess( _dataSourceName );
            // The lookup key is the full display name, which includes version, culture and public
            // key token.
            AssemblyInfo assembly = dataAccess.GetAssemblyInfo( name.FullName );
            if( assembly == null ) { return null; }

            // IsGacAssembly is true only for AppServerGacOrBin; every stored reference becomes one
            // dependency name.
            return new AssemblyRecord.Builder()
            {
                ID = new LongID( assembly.ID ),
                AssemblyName = new AssemblyName( assembly.AssemblyName ),
                IsGacAssembly = assembly.AssemblyType == AssemblyType.AppServerGacOrBin,
                Dependencies = dataAccess.GetAssemblyReferences( assembly )
                    .Select( reference => new AssemblyName( reference.AssemblyName ) )
                    .ToList()
            }.Build();
        }
    }
}
