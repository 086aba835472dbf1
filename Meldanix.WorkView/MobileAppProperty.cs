namespace Meldanix.WorkView
{
    /// <summary>
    /// App Property.
    /// </summary>
    /// <remarks>
    /// <para>Corresponds to wvmobileappproperty.</para>
    /// </remarks>
    public enum MobileAppProperty
    {
        /// <summary>
        /// <para>Associated image.</para>
        /// </summary>
        Image = 1,

        /// <summary>
        /// <para>Title of the app.</para>
        /// </summary>
        AppTitle = 2,

        /// <summary>
        /// <para>The name the app is shown under: its title.</para>
        /// </summary>
        DisplayName = AppTitle,

        /// <summary>
        /// <para>Theme to use.</para>
        /// </summary>
        Theme = 4,

        /// <summary>
        /// <para>Primary color for custom themes.</para>
        /// </summary>
        ThemePrimaryColor = 5,

        /// <summary>
        /// <para>Secondary color for custom themes.</para>
        /// </summary>
        ThemeSecondaryColor = 6,

        /// <summary>
        /// <para>Accent color for custom themes.</para>
        /// </summary>
        ThemeAccentColor = 7,

        /// <summary>
        /// <para>Font color for custom themes.</para>
        /// </summary>
        ThemeFontColor = 8,

        /// <summary>
        /// <para>Base URL for an IDP for this WorkView system (full url with guest path if applicable).</para>
        /// </summary>
        IdpUrl = 9,

        /// <summary>
        /// <para>Base URL for a WebAccess API for this WorkView system (full url with guest path if applicable).</para>
        /// </summary>
        WebApiUrl = 10,

        /// <summary>
        /// <para>Base URL for a published app (full url with guest path if applicable).</para>
        /// </summary>
        PublishedAppBaseUrl = 11,

        /// <summary>
        /// <para>GUID for the mobile app.</para>
        /// </summary>
        AppGuid = 12,

        /// <summary>
        /// <para>Version number of the mobile app.</para>
        /// </summary>
        AppVersion = 13,

        /// <summary>
        /// <para>Base URL for the mobile app.</para>
        /// </summary>
        /// <remarks>
        /// Larger than can fit in 255 chars, so should use a blob for storage.
        /// </remarks>
        AppUrl = 14,

        /// <summary>
        /// <para>API needed to load this mobile app.</para>
        /// </summary>
        ResponsiveAppsApi = 15,

        // The name the configuration repository's data access reads the app's GUID under.
        Guid = AppGuid,

        // The names 120's WVMobileApp reads the properties above under (Type is the theme); the
        // description has none above, so it takes an unused number.
        Id = AppGuid,
        Version = AppVersion,
        Type = Theme,
        Title = AppTitle,
        PrimaryColor = ThemePrimaryColor,
        SecondaryColor = ThemeSecondaryColor,
        AccentColor = ThemeAccentColor,
        FontColor = ThemeFontColor,
        Description = 16,
    }
}
