namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// An optional ID that counts as absent when it is null or zero.
    /// </summary>
    public static class NullableExtensions
    {
        public static bool IsNullOrZero(this long? value)
        {
            return value.GetValueOrDefault() == 0;
        }

        public static bool IsNotNullOrZero(this long? value)
        {
            return !value.IsNullOrZero();
        }
    }
}
