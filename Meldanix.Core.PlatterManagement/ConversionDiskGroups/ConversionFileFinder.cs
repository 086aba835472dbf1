/*
 * Builds the list of source files for a conversion. Documents that only need files get one entry
 * per stored file identifier record from the data access. Other documents get their placeholder
 * pages from the adapter. Either way, an empty list raises a FrameworkException naming the
 * document, so a returned list always holds at least one file.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl;
using Meldanix.ThirdPartyConversionFramework.Common;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class ConversionFileFinder : IConversionFileFinder
    {
        IConversionFileFinderDataAccess _dataAccess;

        internal ConversionFileFinder(IConversionFileFinderDataAccess dataAccess) {
            _dataAccess = dataAccess;
        }

        public virtual List<ISourceFileInfo> FindFilesToConvert(IConversionFileFinderConversionDocumentAdapter adapter)
        {
            var filesToConvert = new List<ISourceFileInfo>();
            if( adapter.OnlyNeedsFiles ) {
                var fileRecords = _dataAccess.GetFileIdentifiersForDocument( adapter.DocumentId );
                foreach( var fileRecord in fileRecords ) {
                    filesToConvert.Add( new SourceFileInfo( fileRecord ) );
                }           
            }
            else {
                filesToConvert.AddRange( adapter.GetPlaceholderSourceFileInfos().ToList() );
            }
            if( filesToConvert.Count == 0 ) {
                throw new FrameworkException( $"Document {adapter.DocumentId} has no files to convert." );
            }
            return filesToConvert;
        }
    }
}
