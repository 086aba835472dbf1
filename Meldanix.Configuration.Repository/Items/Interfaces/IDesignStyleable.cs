/*
 * Named-style store for designable components. Styles can be listed, read by name, added or
 * updated, and removed. Events report single additions and removals as well as a full refresh, and
 * a read-only map relates lowercase style names to their displayers.
 */
using System;
using System.Collections.Generic;
using Meldanix.Configuration.Repository.Events.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using static Meldanix.Configuration.Repository.Items.Helpers.WVStyleDisplayer;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IDesignStyleable
    {
        event EventHandler<WVStyleEventArgs> StyleAdded;
        event EventHandler<WVStyleEventArgs> StyleRemoved;
        event EventHandler StyleCollectionRefreshed;

        IReadOnlyDictionary<string, WVStyleDisplayer> ValidLowercaseStyleName2StyleDisplayer { get; }

        IEnumerable<WVStyleBase> GetStyles();
        string GetStyleValue(string styleName, bool returnEmptyIfNull = true);
        WVStyleBase AddOrUpdateStyle(string styleName, string styleValue);
        bool RemoveStyle(string styleName);
    }
}
