using System;

namespace Meldanix.Integrations.LOBBroker
{
	/// <summary>
	/// General LOBBroker Exception Class
	/// </summary>
	public class LOBBrokerGeneralException : Exception
	{
		/// <summary>
		/// Base class for all broker exceptions. It carries the ErrorCode, so callers can branch on
		/// the code instead of the message text.
		/// </summary>
		public LOBBrokerGeneralException(string msg, ErrorCode errCode)
			: base(msg)
		{
			this.ErrorCode = errCode;
		}

		/// <summary>
		/// The error code passed to the constructor
		/// </summary>
		public ErrorCode ErrorCode { get; private set; }
	}

	/// <summary>
	/// Exception for an LOB Broker exception
	/// </summary>
	public class LOBBrokerException : LOBBrokerGeneralException
	{
		public LOBBrokerException(string msg, ErrorCode errCode)
			: base(msg, errCode)
		{
		}
	}

	/// <summary>
	/// An exeption that indicates multiple results were found (i.e., for a lookup)
	/// </summary>
	public class LOBBrokerMultipleResultsException : LOBBrokerGeneralException
	{
		public LOBBrokerMultipleResultsException(string msg, ErrorCode errCode)
			: base(msg, errCode)
		{
		}
	}

	/// <summary>
	/// An exeption that indicates no results were found (i.e., for a lookup)
	/// </summary>
	public class LOBBrokerNoResultsException : LOBBrokerGeneralException
	{
		public LOBBrokerNoResultsException(string msg, ErrorCode errCode) 
			: base(msg, errCode)
		{
		}
	}

	/// <summary>
	/// An exeption that indicates the cache has not been initialized
	/// </summary>
	public class LOBBrokerCacheNotInitializedException : LOBBrokerGeneralException
	{
		public LOBBrokerCacheNotInitializedException(string msg, ErrorCode errCode)
			: base(msg, errCode)
		{
		}
	}
}
