/*
 * Wraps an amwstyle record as one named style setting for public-access pages, with Content
 * holding its value as text. GetStyleConfigurations returns the stored settings when any exist.
 * When none exist, it builds a default list: one colour entry for each
 * ColorThemePartDefinition.ColorDefinitions entry, followed by a font-family entry and a font-size
 * entry for each FontThemePartDefinition.FontThemeParts entry. The defaults use the Type values
 * StylePartType.Color, Font and FontSize. Default entries are returned, not saved, and their ID
 * keeps the new record's starting value.
 */
using System;
using System.Drawing;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaPublicAccessStyleConfiguration : DataObjectContainer<amwstyle>
    {
        public AgendaPublicAccessStyleConfiguration()
        {
        }

        public AgendaPublicAccessStyleConfiguration(amwstyle amwstyle)
        {
            dataObject = amwstyle;
        }

        #region Public Properties

        public long ID
        {
            get { return dataObject.amstylenum; }

            set { dataObject.amstylenum = value; }
        }

        public string Name
        {
            get { return dataObject.amstylename; }

            set { dataObject.amstylename = value; }
        }

        public long Type
        {
            get { return dataObject.amstyletype; }

            set { dataObject.amstyletype = value; }
        }

        public string Content
        {
            get { return dataObject.amstylecontent; }

            set { dataObject.amstylecontent = value; }
        }

        #endregion Public Properties

        #region Public Static Methods

        public static AgendaPublicAccessStyleConfigurationList GetStyleConfigurations(Session session)
        {
            var dal = new PublicDataAccess(session);
            var configurations = dal.GetStyleConfigurations();

            // Only an empty list triggers the defaults, so even one stored entry suppresses all of
            // them. A null list would throw here.
            if (configurations.Count == 0)
            {
                configurations = GetDefaultStyleElements();
            }

            return configurations;
        }

        private static AgendaPublicAccessStyleConfigurationList GetDefaultStyleElements()
        {
            // Colours come first and font pairs are appended after, which fixes the order of the
            // default list.
            var elements = GetDefaultColorStyleElements();
            elements.AddRange(GetDefaultFontStyleElements());
            return elements;
        }

        private static AgendaPublicAccessStyleConfigurationList GetDefaultColorStyleElements()
        {
            var colors = new AgendaPublicAccessStyleConfigurationList();
            foreach (var kvp in ColorThemePartDefinition.ColorDefinitions)
            {
                var color = new AgendaPublicAccessStyleConfiguration();
                color.Name = kvp.Value.Name;
                // The enum is cast to int, which then widens to the long Type property.
                color.Type = (int) StylePartType.Color;
                var colorValue = kvp.Value.DefaultColor;
                // Content holds the default colour as the HTML hex code text produced by
                // ThemeUtility.ColorToHtmlHexCode.
                color.Content = ThemeUtility.ColorToHtmlHexCode(colorValue);
                colors.Add(color);
            }
            return colors;
        }

        private static AgendaPublicAccessStyleConfigurationList GetDefaultFontStyleElements()
        {
            var fonts = new AgendaPublicAccessStyleConfigurationList();
            foreach (var kvp in FontThemePartDefinition.FontThemeParts)
            {
                var font = new AgendaPublicAccessStyleConfiguration();
                font.Name = kvp.Value.Name;
                font.Type = (int) StylePartType.Font;
                font.Content = kvp.Value.DefaultFontDefinition.FontFamilyDefinition.DisplayName;
                fonts.Add(font);
                // Each font part yields two entries, a family entry and a size entry named by
                // FontSizePartName. For example, three font parts give six entries.
                var size = new AgendaPublicAccessStyleConfiguration();
                size.Name = kvp.Value.FontSizePartName;
                size.Type = (int) StylePartType.FontSize;
                size.Content = kvp.Value.DefaultFontDefinition.FontSizeDefinition.FontSize;
                fonts.Add(size);
            }
            return fonts;
        }

        #endregion
    }
}
