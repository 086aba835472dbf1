using Meldanix.ADCU.Common;
using Microsoft.Extensions.Configuration;
using System;

namespace Meldanix.ADCU.Comparison
{
	/// <summary>
	/// Comparison configuration class
	/// </summary>
	public class ComparisonConfiguration : DatabaseConfiguration
	{
		/// <summary>
		/// Configuration key string list
		/// </summary>
		public ComparisonConfigurationKeys Keys
		{
			get;
		} = new ComparisonConfigurationKeys();

		/// <summary>
		/// Factory method to create a comparison configuration instance
		/// </summary>
		/// <param name="comparableSchema">the schema</param>
		/// <param name="logger">the logging instance to output log messages</param>
		/// <returns>a new instance of the configuration</returns>
		public static ComparisonConfiguration Create(IComparableSchema comparableSchema, LoggingAdapter logger)
		{
			Guard.VerifyArgumentNotNull(comparableSchema, nameof(comparableSchema));
			Guard.VerifyArgumentNotNull(logger, nameof(logger));

			ConfigurationMapper configMapper = new ConfigurationMapper(logger);
			ComparisonConfiguration retVal = new ComparisonConfiguration(comparableSchema, configMapper);

			return retVal;
		}

		internal ComparisonConfiguration(IComparableSchema comparableSchema, ConfigurationMapper mapper)
		{
			Guard.VerifyArgumentNotNull(comparableSchema, nameof(comparableSchema));
			Guard.VerifyArgumentNotNull(mapper, nameof(mapper));

			ComparableSchema = comparableSchema;
			_mapper = mapper;
		}

		/// <summary>
		/// Map configuration key/values
		/// </summary>
		/// <param name="configuration">The configuration from the host application</param>
		public override void Map(IConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

			// Throws ArgumentException when the data source name, connection string or provider
			// name is missing.
			_mapper.Map(this, configuration);
		}

		// internal
		internal IComparableSchema ComparableSchema { get; }

		// private fields
		private ConfigurationMapper _mapper;
	}
}
