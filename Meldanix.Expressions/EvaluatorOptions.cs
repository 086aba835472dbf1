using System;

namespace Meldanix.Expressions
{
	/// <summary>
	/// Represents configuration for an <see cref="Evaluator"/>.
	/// </summary>
	/// <remarks>
	/// Read-write properties on a constructed instance of this class can be changed before an <see cref="Evaluator"/>
	/// is constructed. This class enforces that the <see cref="Evaluator"/> always has a set of frozen parameters.
	/// </remarks>
	public class EvaluatorOptions
	{
		private readonly IVariantAPIProvider _variantAPIProvider;
		/// <summary>
		/// Once true, the VariantAPI and Trace setters throw InvalidOperationException.
		/// </summary>
		private bool _isReadOnly;
		private IVariantAPI _variantAPI;
		private TraceDelegate _traceDelegate;

		internal EvaluatorOptions(IVariantAPIProvider variantAPIProvider)
		{
			// Rejects null before the provider is kept and asked for its API.
			Guard.VerifyArgumentNotNull(variantAPIProvider, nameof(variantAPIProvider));

			_variantAPIProvider = variantAPIProvider;
			// The default API comes from the provider at construction.
			_variantAPI         = _variantAPIProvider.GetVariantAPI();
		}

		/// <summary>
		/// Specifies an object that supplies means of mapping expression variables to run-time values.
		/// </summary>
		public IVariantAPI VariantAPI
		{
			get => _variantAPI;
			set
			{
				Guard_IsNotReadOnly();
				_variantAPI = value;
			}
		}

		/// <summary>
		/// Specifies the delegate that is called on <see cref="Trace"/> events.
		/// </summary>
		public TraceDelegate Trace
		{
			get => _traceDelegate;
			set
			{
				Guard_IsNotReadOnly();
				_traceDelegate = value;
			}
		}

		internal bool IsReadOnly
		{
			get => _isReadOnly;
			set => _isReadOnly = value;
		}

		/// <summary>
		/// Creates a copy of this object in read-only mode.
		/// </summary>
		public EvaluatorOptions AsReadOnly()
		{
			// The copy takes this VariantAPI and this Trace. Both are set before _isReadOnly because
			// their setters throw once the flag is true.
			var readOnlyOptions = new EvaluatorOptions(_variantAPIProvider)
								  {
									  VariantAPI = _variantAPI,
									  Trace = _traceDelegate,

									  // Because this line is at the end, it must be the last assigned property.
									  _isReadOnly = true
								  };

			return readOnlyOptions;
		}

		private void Guard_IsNotReadOnly()
		{
			if (_isReadOnly)
				throw new InvalidOperationException("Evaluator options are read-only");
		}
	}
}
