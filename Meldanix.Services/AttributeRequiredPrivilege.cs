using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Services
{
	/// <summary>
	/// Can be applied several times. Each instance carries its own list of client privileges.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
	public class RequiredClientPrivilegeAttribute:RequiredPrivilegeAttributeBase
	{
		/// <summary>
		/// With no arguments, Privilege becomes an empty list.
		/// </summary>
		public RequiredClientPrivilegeAttribute(params ClientPrivilege[] Privilege)
		{
			this.Privilege = Privilege.ToList();
		}

		public List<ClientPrivilege> Privilege { get; set; }
	}

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class RequiredConfigurationRightAttribute : RequiredPrivilegeAttributeBase
    {
        /// <summary>
        /// With no arguments, Privilege becomes an empty list.
        /// </summary>
        public RequiredConfigurationRightAttribute(params ConfigurationRight[] Privilege)
        {
            this.Privilege = Privilege.ToList();
        }

        public List<ConfigurationRight> Privilege { get; set; }
    }

    /// <summary>
    /// Specifies the required product code(s) needed for this class and/or method to execute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class RequiredLicenseAttribute : RequiredPrivilegeAttributeBase
    {
        /// <summary>
        /// With no arguments, License becomes an empty list.
        /// </summary>
        public RequiredLicenseAttribute(params ServerProductCode[] License)
        {
            this.License = License.ToList();
        }
        /// <summary>
        /// Gets or sets the list of <see cref="ServerProductCode"/>s required for the class or method.
        /// </summary>
        public List<ServerProductCode> License { get; set; }
    }

	/// <summary>
	///  Base class
	/// </summary>
	public class RequiredPrivilegeAttributeBase : Attribute
	{
		/// <summary>
		/// The constructor is protected, so only the derived privilege and license attributes can
		/// be instantiated.
		/// </summary>
		protected RequiredPrivilegeAttributeBase()
		{
		}
	}
}
