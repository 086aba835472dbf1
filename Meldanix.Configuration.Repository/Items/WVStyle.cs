namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// A WorkView style entry of a component: a CSS property and its value.
    /// </summary>
    public static class WVStyle
    {
        /// <summary>
        /// The CSS property names the components store their styles under, as other components
        /// spell them ("width", "background-color", ...).
        /// </summary>
        public static class PropertyNames
        {
            public const string Width = "width";
            public const string Height = "height";
            public const string BackgroundColor = "background-color";
            public const string TextAlign = "text-align";
            public const string VerticalAlign = "vertical-align";
            public const string BorderColor = "border-color";
            public const string BorderWidth = "border-width";
            public const string BorderStyle = "border-style";
        }
    }
}
