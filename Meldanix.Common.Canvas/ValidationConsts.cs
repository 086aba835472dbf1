namespace Meldanix.Common.Canvas
{
    /// <summary>
    /// Patterns and input masks that <see cref="DataValidator"/>s hand to the client. Each pattern
    /// also lets an empty value through; whether a value is required is checked on its own.
    /// </summary>
    public static class ValidationConsts
    {
        public static class Regex
        {
            /// <summary>
            /// A social security number: nine digits, with or without the dashes.
            /// </summary>
            public const string SSN = @"^$|^\d{3}-?\d{2}-?\d{4}$";

            /// <summary>
            /// A whole number greater than zero.
            /// </summary>
            public const string PositiveInteger = @"^$|^0*[1-9]\d*$";
        }

        public static class Mask
        {
            public const string SSN = "999-99-9999";
        }
    }
}
