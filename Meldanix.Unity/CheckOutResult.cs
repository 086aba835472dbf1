namespace Meldanix.Unity
{
	/// <summary>
    /// Represents the result of calling <see cref="EDMManagement.CheckOut"/>.
	/// </summary>
    public sealed class CheckOutResult
    {
        /// <summary>
        /// The user with the document checked out, provided only if <see cref="CheckOutStatus"/>
        /// is <see cref="CheckOutStatus.AlreadyCheckedOut"/>, otherwise, null.
        /// </summary>
        public User CheckedOutUser { get; }

        /// <summary>
        /// The data describing the check out, provided only if <see cref="CheckOutStatus"/> is
        /// <see cref="CheckOutStatus.Success"/>, otherwise, null.
        /// </summary>
        public CheckOutData CheckOutData { get; }

        /// <summary>
        /// The status of <see cref="EDMManagement.CheckOut"/>.
        /// </summary>
        public CheckOutStatus Status { get; }

        /// <summary>
        /// Which fields are populated depends on the status. The caller must inspect Status before
        /// using CheckOutData or CheckedOutUser.
        /// </summary>
        internal CheckOutResult(CheckOutStatus status, CheckOutData checkoutdata, User checkedOutUser)
        {
            Status = status;
            CheckOutData = checkoutdata;
            CheckedOutUser = checkedOutUser;
        }
    }
}
