using System;
using Meldanix.Common.Core.Email;

namespace Meldanix.Core.XMLUserConfig.Data
{
    /// <summary>
    /// Manages the interfaces relevant to the data access for user settings files 
    /// </summary>
    public class XMLUserConfigDataAccessRegistry
    {
        /// <summary>
        /// The instance of <see cref="XMLUserConfigDataAccessRegistry"/> currently initialized.
        /// </summary>
        public static XMLUserConfigDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XMLUserConfigDataAccessRegistry"/> class.
        /// </summary>
        private XMLUserConfigDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initializes the IXMLUserConfigDataAccessFactory to be used with all future calls to the XMLUserConfig library.
        /// </summary>
        /// <param name="factory">a concrete IXMLUserConfigDataAccessFactory object to get IXMLUserConfigDataAccess objects from</param>
        public void InitializeFactory(IXMLUserConfigDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IXMLUserConfigDataAccessFactory GetService()
        {
            return _factory ?? new DataAccessFactory();
        }

        public static Lazy<XMLUserConfigDataAccessRegistry> _instance = new Lazy<XMLUserConfigDataAccessRegistry>(() => new XMLUserConfigDataAccessRegistry());

        private IXMLUserConfigDataAccessFactory _factory = null;
    }
}
