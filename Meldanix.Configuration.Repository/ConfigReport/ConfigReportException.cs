/*
 * Exception for a failure while processing one report item. It keeps the repository path and item
 * alongside the inner exception, and its message embeds the item's string form.
 */
using System;

using Meldanix.Configuration.Repository.Interfaces;

namespace Meldanix.Configuration.Repository.ConfigReport {
    public class ConfigReportException : Exception {

        public ConfigReportException(RepositoryPath path, IConfigReportItem item, Exception innerException)
            : base("Failed to process item: " + item, innerException) {
            Path = path;
            Item = item;
        }

        public RepositoryPath Path { get; private set; }
        public IConfigReportItem Item { get; private set; }
    }
}
