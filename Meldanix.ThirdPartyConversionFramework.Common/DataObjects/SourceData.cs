/*
 * Pairs a file identifier with its content, plus an initially empty metadata dictionary and a list
 * of further source data. Reading is delegated to the content object, so each call returns
 * whatever stream that content produces.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.ThirdPartyConversionFramework.Common.DataObjects
{
    [Serializable]
    public class SourceData : ISourceData
    {
        public SourceData(
            string fileIdentifier,
            IContent content
        )
        {
            FileIdentifier = fileIdentifier;
            Content = content;
        }

        public Dictionary<string, string> Metadata { get; } = new Dictionary<string, string>();

        public List<ISourceData> AdditionalData { get; } = new List<ISourceData>();

        public string FileIdentifier { get; }

        public IContent Content { get; }

        public Stream OpenForReading()
        {
            return Content.OpenForReading();
        }
    }
}
