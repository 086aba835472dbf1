namespace Meldanix.SMS.SDK
{
    /// <summary>The provider type of an account; its name is the provider's path segment.</summary>
    public enum AccountType
    {
        Default
    }
}
