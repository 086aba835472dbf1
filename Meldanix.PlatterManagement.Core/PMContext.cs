/*
 * Supplies a session's context by forwarding user, workstation, session, data-source name and
 * data-source time to the dependency factory, while keeping its own logger and factory. Both
 * public constructors get a logger from the dependency factory, with or without a prefix, and then
 * chain to the private constructor. Clone returns a new context over the same dependency factory,
 * with a newly fetched logger and a new PMFactory.
 */
using System.Diagnostics.CodeAnalysis;
using Meldanix.PlatterManagement.Dependencies;
using System;

namespace Meldanix.PlatterManagement.Core
{
    [ExcludeFromCodeCoverage]
    internal class PMContext : IPMSessionContext
    {
		IDependencyFactory _dependencyFactory;
		IPMFactory _factory;
		IPMLogger _logger;

		private PMContext(IDependencyFactory dependencyFactory, IPMLogger logger)
		{
			_dependencyFactory = dependencyFactory;
			_logger = logger;
			// The PMFactory is given this context, so it is created last, once the dependency
			// factory and logger fields are set.
			_factory = new PMFactory(this, dependencyFactory);
		}

		internal PMContext(IDependencyFactory dependencyFactory) : this(dependencyFactory, dependencyFactory.GetLogger())
		{
		}

		internal PMContext(IDependencyFactory dependencyFactory, string loggingPrefix) : this(dependencyFactory, dependencyFactory.GetLogger(loggingPrefix))
		{
		}

		public IUserPM User
		{
			get
			{
				return _dependencyFactory.User;
			}
		}

		public long WorkstationID
		{
			get
			{
				return _dependencyFactory.WorkstationID;
			}
		}

		public long SessionID
		{
			get
			{
				return _dependencyFactory.SessionID;
			}
		}

		public string DataSourceName
		{
			get
			{
				return _dependencyFactory.DataSourceName;
			}
		}

		public DateTime Now
		{
			get
			{
				// This is the local machine clock, whereas GetDataSourceTime asks the dependency
				// factory.
				return DateTime.Now;
			}
		}

		public DateTime GetDataSourceTime()
		{
			return _dependencyFactory.GetDataSourceTime();
		}

		public DateTime GetUTCDataSourceTime()
		{
			return _dependencyFactory.GetUTCDataSourceTime();
		}

		public IPMLogger Logger
		{
			get
			{
				return _logger;
			}
		}

		public IPMFactory Factory
		{
			get
			{
				return _factory;
			}
		}

		public IPMSessionContext Clone()
		{
			return new PMContext(_dependencyFactory);
		}

		public IPMSessionContext Clone(string loggingPrefix)
		{
			return new PMContext(_dependencyFactory, loggingPrefix);
		}
	}
}
