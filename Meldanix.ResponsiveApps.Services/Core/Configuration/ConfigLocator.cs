/*
 * Returns the Meldanix.ResponsiveApps configuration section and never null: a load error or a
 * missing section yields a new default section instead.
 */
using Meldanix.Core;
using Meldanix.Logging;
using System;
using System.Configuration;
using System.Diagnostics;

namespace Meldanix.ResponsiveApps.Services.Core.Configuration
{
    public static class ConfigLocator
    {
        public static ResponsiveAppsConfigurationSection GetResponsiveAppsConfigurationSection()
        {
            ResponsiveAppsConfigurationSection section;

            try
            {
                // If the section fails to parse, GetSection throws and the error is logged below;
                // an absent section, or one of another type, becomes null through the as cast.
                section = ConfigurationManager.GetSection("Meldanix.ResponsiveApps") as ResponsiveAppsConfigurationSection;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.WriteMessage($"Error loading Meldanix.ResponsiveApps from configuration file: {ex.Message}");
                return new ResponsiveAppsConfigurationSection();
            }

            if (section == null)
            {
                Trace.Write("Meldanix.ResponsiveApps not present in configuration file.");
                return new ResponsiveAppsConfigurationSection();
            }

            return section;
        }
    }
}
