namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// The messages GetCheckoutPermissions gives when a document cannot be checked out.
    /// </summary>
    public static class EDMCheckoutDetails
    {
        public const string CHECKOUT_PERM_FILETYPE_NOT_ALLOWED = "Documents of this file type cannot be checked out.";
        public const string CHECKOUT_PERM_NO_PERMISSIONS = "You do not have permission to check out this document.";
        public const string CHECKOUT_PERM_ALREADY_LOCKED = "This document is locked or checked out by another user.";
    }
}
