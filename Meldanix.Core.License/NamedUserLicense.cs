using System;
using Meldanix.Common.Core;
using Meldanix.Core.Data;

namespace Meldanix.Core.License
{
    /// <summary>
    ///     This represents the standard USER NAMED license.  Assume named for all implementations
    ///     Extend this to support other forms of named user licenses.
    /// </summary>
    public class NamedUserLicense : ClientLicenseBase
    {
        #region Variables
        /// <summary>
        /// Product type whose licensed copy count, when non-zero, replaces
        /// MaximumSimultaneousInstances for this user in Init.
        /// </summary>
        private const long ColorProcessingProductType = 217;
        #endregion Variables

        #region Properties

        /// <summary>
        /// Cap on entries one user may hold for this product at once; subclasses raise it in their
        /// constructors and Init can replace it afterwards.
        /// </summary>
        protected Int64 MaximumSimultaneousInstances {get;set;}
        #endregion Properties

        /// <summary>
        ///     Creates a new instance of a the NamedUserLicense class.
        /// </summary>
        public NamedUserLicense() : base()
        {
            // Set default to 2 (this client, and possibly a license usage client)
            MaximumSimultaneousInstances = 2;
        }

        #region Init
        ///<summary>
        /// This method is called to initialize the license and assign the session and product objects.
        ///</summary>
        ///<param name="session">The session that is calling this license wants to use.</param>
        ///<param name="product">The primary (non-implicit) license that caused this license to be created.</param>
        internal override void Init(Session session, Meldanix.Core.License.Product product)
        {
            base.Init( session, product );

            //The copies licensed for product type 217, if any, become the cap on simultaneous instances.
            Meldanix.Core.License.Product TMP = Product.GetProducts(this.DataSourceName).FindByProductType( (Meldanix.ProductType)ColorProcessingProductType );
            if( TMP != null )
            {
                long colorProcessingLicenseCopiesMax = TMP.CopiesLicensed;
                if( colorProcessingLicenseCopiesMax != 0 )
                {
                    // A licensed cap at or below the current default turns off unlimited use so
                    // the cap is enforced; for example 2 copies against the default of 2 sets
                    // UnlimitedUse false, while 5 copies leaves it as it was.
                    if( colorProcessingLicenseCopiesMax <= MaximumSimultaneousInstances )
                        this.UnlimitedUse = false;

                    MaximumSimultaneousInstances = colorProcessingLicenseCopiesMax;
                }
            }
        }
        #endregion Init

        /// <summary>
        ///	The method acts as a helper function to avoid code duplication
        /// </summary>
        /// <param name="options"></param>
        protected override bool TryAcquireClientLicense(FailureOptions options)
        {
            bool success = false;

            // The same tick is stamped on check-in and heartbeat, and it sets the cutoff for stale
            // entries, so every step below works from one instant.
            long currTick = getRelativeTime();
            this.LoggedUser.CheckIn = currTick;
            this.LoggedUser.HeartBeat = currTick;

            ILicenseDataAccess availDnx = LicenseDataAccessRegistry.Instance.GetService().Create(this.Session);

            // Stale entries are removed before counting so they do not use up the cap; the cutoff
            // is ten units before the current tick.
            availDnx.CleanOutZombiesAndTombstones( this.Product, currTick - 10, 0 );

            // A sharing client that already holds a matching entry reuses it and skips every count
            // check.
            if( this.Session.Authentication.ShareLicenses && SharingAllowed
                && doesMatchingEntryExist()
              )//Used by OnBase classic and other old clients that do not support heartbeats
            {
                success = true;
            }

            if( !success && UnlimitedUse )
            {
                success = true;
            }
            else if( !success )
            {
                // Only counts this user's own entries for the product type, which are compared
                // against the per-user cap.
                Int64 licenseCount = availDnx.GetLoggedUserCount( this.Product.ProductType, this.Session.User.ID );

                // first, try it without overages
                if( licenseCount < MaximumSimultaneousInstances && OveragesAllowed )
                {
                    success = true;
                }
                else if( licenseCount < MaximumSimultaneousInstances
                            && OveragesAllowed==false
                            && availDnx.GetInUseLicenseCountForOtherUsers( this.Product.ProductType, this.Session.User.ID ) < this.Product.CopiesLicensed )
                {
                    success = true;
                }
                // next, see if overages will work
                else if( OveragesAllowed )
                {
                    Audit.LogSecurityItem.LoginLicenseOverageNamedUser item = Audit.AuditEntry.NewEntry<Audit.LogSecurityItem.LoginLicenseOverageNamedUser>( this.Session );
                    item.MaxLicenses = MaximumSimultaneousInstances;
                    // Records the count this login would create, which is one more than the
                    // entries already held.
                    item.NumberLicenses = licenseCount + 1;
                    item.ProductID = this.Product.ID;
                    item.ClientName = this.Product.Name;
                    item.Save();

                    // Marks the session user as running on an overage.
                    this.Session.User.EmergencyOverride = true;

                    success = true;
                }
            }

            if( success )
            {
                // NEW or UPDATE?
                if( LoggedUser.IsNew==true )
                {
                    newLoggedUserEntry( currTick, currTick );
                }
                else
                {
                    availDnx.UpdateLoggedUser( this.Session, this, ref this._loggedUser );
                }
            }
            else // now deal with the error
            {
                // Whether this throws or just lets false be returned depends on the options passed
                // in.
                CommonCoreGuard.ThrowOptional( new MaxLicensesException( "Failed to acquire license type #"
                                                                       + this.Product.ProductType.ToString() ), options );
            }
            return success;
        }
    }
}
