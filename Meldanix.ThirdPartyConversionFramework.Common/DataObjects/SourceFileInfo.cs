/*
 * Serializable record locating one source file by item number, document revision, page number and
 * file identifier. The copy constructor takes all four from any ISourceFileInfo, and the
 * parameterless constructor leaves the numbers at zero.
 */
using System;
using Meldanix.ConversionFrameworkPluginInterface;

namespace Meldanix.ThirdPartyConversionFramework.Common.DataObjects
{
    [Serializable]
    public class SourceFileInfo : ISourceFileInfo
    {
        public SourceFileInfo() { }
        public SourceFileInfo(ISourceFileInfo sourceFileInfo)
        {
            this.ItemNum = sourceFileInfo.ItemNum;
            this.DocRevNum = sourceFileInfo.DocRevNum;
            this.ItemPageNum = sourceFileInfo.ItemPageNum;
            this.FileIdentifier = sourceFileInfo.FileIdentifier;
        }

        public Int64 ItemNum { get; set; }
        public Int64 DocRevNum { get; set; }
        public Int64 ItemPageNum { get; set; }
        public string FileIdentifier { get; set; }
    }
}
