using System.Collections.Generic;
using System.IO;
using Meldanix.Core.Unity;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    /// <summary>
    /// Reads an assembly's stored dll and pdb fragments from the data source and joins them into
    /// one stream each. A record with no stored pdb gives a null symbol stream.
    /// </summary>
    internal class CoreAssemblyDataService : AssemblyDataService
    {
        private readonly string _dataSourceName;

        public CoreAssemblyDataService( string dataSourceName )
        {
            _dataSourceName = dataSourceName;
        }

        public override Stream GetAssemblyStream( AssemblyRecord record )
        {
            List<byte[]> dllFragments, pdbFragments, xmlDocFragments;
            new AssemblyDataDataAccess( _dataSourceName ).GetAssemblyData( record.ID, out dllFragments, out pdbFragments, out xmlDocFragments );
            return JoinFragments( dllFragments );
        }

        public override Stream GetSymbolStoreStream( AssemblyRecord record )
        {
            List<byte[]> dllFragments, pdbFragments, xmlDocFragments;
            new AssemblyDataDataAccess( _dataSourceName ).GetAssemblyData( record.ID, out dllFragments, out pdbFragments, out xmlDocFragments );
            return JoinFragments( pdbFragments );
        }

        private static Stream JoinFragments( List<byte[]> fragments )
        {
            if( fragments == null || fragments.Count == 0 ) { return null; }

            MemoryStream stream = new MemoryStream();
            foreach( byte[] fragment in fragments )
            {
                stream.Write( fragment, 0, fragment.Length );
            }
            stream.Position = 0;
            return stream;
        }
    }
}
