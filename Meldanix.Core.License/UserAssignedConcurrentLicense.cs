using Meldanix.Core.Data;

namespace Meldanix.Core.License
{
    public class UserAssignedConcurrentLicense : ClientLicenseBase
    {

        public UserAssignedConcurrentLicense() : base() { }

        #region Properties

        /// <summary>
        /// Product-wide cap on logged-in entries, set in Init from the normalized count times the
        /// block size.
        /// </summary>
        private long MaximumConnections { get; set; }

        #endregion Properties

        #region Init
        ///<summary>
        /// This method is called to initialize the license and assign the session and product objects.
        ///</summary>
        ///<param name="session">The session that is calling this license wants to use.</param>
        ///<param name="product">The primary (non-implicit) license that caused this license to be created.</param>
        internal override void Init(Session session, Product product)
        {
            base.Init(session, product);

            var productInfo = ProductInformationMap.GetProductInformation(session.DataSourceName, product.ProductType);
            // For example, a normalized count of 4 with a block size of 5 allows 20 connections.
            MaximumConnections = product.NormalizedLicenseCount * productInfo.BlockSize;
        }
        #endregion Init


        /// <summary>
        ///		The method acts as a helper function to avoid code duplication
        /// </summary>
        /// <param name="options"></param>
        protected override bool TryAcquireClientLicense(FailureOptions options)
        {
            bool success = false;

            long currTick = getRelativeTime();
            ILicenseDataAccess availDnx = LicenseDataAccessRegistry.Instance.GetService().Create(this.Session);

            // Stale entries past the 15 window are cleared before counting so that abandoned
            // sessions do not fill the cap.
            availDnx.CleanOutZombies( this.Product, currTick, 15 );

            long logins = 0;
            if( UnlimitedUse )
            {
                success= true;
            }
            else if( ( logins = availDnx.GetLoggedUsersForProduct( this.Product.ProductType ) ) < MaximumConnections )
            {
                success = true;
            }

            else if( OveragesAllowed == true )
            {
                Audit.LogSecurityItem.LoginLicenseOverageNamedUser item = Audit.AuditEntry.NewEntry<Audit.LogSecurityItem.LoginLicenseOverageNamedUser>(this.Session);
                // The audit reports effective copies as the maximum, not MaximumConnections, so
                // the two can differ when the block size or normalization is not 1.
                item.MaxLicenses = this.Product.EffectiveCopiesLicensed;
                item.NumberLicenses = logins + 1;
                item.ProductID = this.Product.ID;
                item.ClientName = this.Product.Name;
                item.Save();

                this.Session.User.EmergencyOverride = true;

                success = true;
            }

            if( success )
            {
                // Every successful acquire inserts a new entry; there is no update path here.
                newLoggedUserEntry( currTick, currTick );
                availDnx.UpdateNamedAndWorkstationLastUsedTimes( this.Session, this.LoggedUser );
            }

            return success;
        }
    }
}
