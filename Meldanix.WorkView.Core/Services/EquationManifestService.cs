using System;
using Meldanix.Common;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Services
{
	internal class EquationManifestService : IEquationManifestService
	{
		#region Dependencies

		private IEquationProcessorFactory _equationProcessorFactory;
		private IProviderAccess _providerAccess;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="EquationManifestService" /> class.
		/// </summary>
		/// <param name="equationProcessorFactory">Factory to create equation processors.</param>
		/// <param name="providerAccess">Provider access.</param>
		public EquationManifestService( IEquationProcessorFactory equationProcessorFactory, IProviderAccess providerAccess )
		{
			Guard.VerifyArgumentNotNull( equationProcessorFactory, nameof( equationProcessorFactory ) );
			Guard.VerifyArgumentNotNull( providerAccess, nameof( providerAccess ) );
			_equationProcessorFactory = equationProcessorFactory;
			_providerAccess = providerAccess;
		}

		/// <summary>
		/// Validate an equation syntax and accuracy.
		/// </summary>
		/// <param name="equation">Equation text.</param>
		/// <returns>Error message or null.</returns>
		public string ValidateEquation( string equation )
		{
			// status never becomes false, so the fallback message below is never used; a failure
			// shows up only as a non-empty exception message.
			bool status = true;
			string error = string.Empty;

			// A null or empty equation is not checked, and an empty string is returned.
			if ( !string.IsNullOrEmpty( equation ) )
			{
				try
				{
					EquationManifest em = EquationManifest.ToPostfix( equation, true );
					bool inPageList = false;

					INameValueMap map = new NameValueMap( _providerAccess );

					// The formula is checked by actually running it against a fresh name map; any
					// exception becomes the returned message.
					_equationProcessorFactory.CreateEquationProcessor().PerformCalculation( map, em, ref inPageList, true, true );

					status = true;
				}
				catch ( Exception ex )
				{
					error = ex.Message;
				}
			}

			if ( !status && string.IsNullOrEmpty( error ) )
			{
				error = "Unknown issue with calculation '" + equation + "'";
			}

			// An empty string, not null, means the equation is valid.
			return error;
		}
	}
}
