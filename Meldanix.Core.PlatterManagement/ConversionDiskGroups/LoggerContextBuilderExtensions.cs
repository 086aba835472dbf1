/*
 * Chainable helpers that add groups of fields to a LoggerContextBuilder for the data source and
 * host, the conversion context, the document and the plugin; each returns the same builder.
 */
using System;
using System.IO;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.F3;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal static class LoggerContextBuilderExtensions
    {
        /// <summary>
        /// Calling two helpers that add the same field name, or calling one helper twice, throws
        /// because the builder rejects duplicate names.
        /// </summary>
        internal static LoggerContextBuilder WithDefaultContext(this LoggerContextBuilder @this, F3LoggerBaseContext loggerContext)
        {
            @this.AddField("Datasource", loggerContext.DataSourceName);
            @this.AddField("Hostname", loggerContext.Hostname);
            @this.AddField("ProgramVersion", loggerContext.ProgramVersion);

            return @this;
        }

        internal static LoggerContextBuilder WithConversionContext(this LoggerContextBuilder @this, IF3Context conversionContext)
        {
            // Contexts without a task id log no TaskId field.
            if (conversionContext.TaskId != null)
            {
                @this.AddField("TaskId", conversionContext.TaskId.Value);
            }
            @this.AddField("CorrelationId", conversionContext.OptionalInfo.LoggingInfo.CorrelationId);

            return @this;
        }

        internal static LoggerContextBuilder WithDocumentContext(this LoggerContextBuilder @this, DocumentTrackingInfo documentInfo)
        {
            // The document number is logged under the name ItemNum.
            @this.AddField("ItemNum", documentInfo.DocumentNum);
            @this.AddField("ConversionDiskGroupNum", documentInfo.DiskGroupNum);
            return @this;
        }

        internal static LoggerContextBuilder WithPluginContext(
            this LoggerContextBuilder @this,
            IConversionPluginRecord pluginRecord)
        {
            // Only the file name of the plugin path is logged, not its directory.
            @this.AddField("PluginName", Path.GetFileName(pluginRecord.PluginFilePath));
            @this.AddField("PluginType", pluginRecord.Type);
            @this.AddField("PluginVersion", pluginRecord.Version);
            @this.AddField("PluginNum", pluginRecord.PluginNum);

            return @this;
        }
    }
}
