using Meldanix.Workflow.Core.Providers;
using Meldanix.Workflow.Shared;
using System;

namespace Meldanix.Workflow.Core
{
	/// <summary>
	/// Class holding context used to perform an operation in a workflow.
	/// </summary>
	/// <remarks>
	/// This is NOT THREADSAFE!
	/// </remarks>
	public class WorkflowContext
	{
		#region constructors
		/// <summary>
		/// Internal constructor of Context.
		/// </summary>
		internal WorkflowContext()
		{
			this.IsBulkOperationFromStudio = false;
		}
		#endregion constructors

		/// <summary>
		/// Specifies whether or not the operation being performed is a bulk operation performed from Studio.
		/// </summary>
		public Boolean IsBulkOperationFromStudio { get; set; }

		/// <summary>
		/// Used to specify that bulk operations are being performed from workflow studio.
		/// Returns an <see cref="IDisposable"/> that should be disposed of after the bulk operation is complete.
		/// </summary>
		/// <remarks>
		/// Example:
		/// <code>
		///    using( context.BulkOperationFromStudio() ) { /* bulk operation */ }
		/// </code>
		/// </remarks>
		public IDisposable BulkOperationFromStudio()
		{
			// Sets the flag as soon as it is created, and the returned object clears it on
			// dispose. Nesting is not counted, so disposing an inner scope clears the flag while
			// an outer scope is still open.
			return new BulkOperationFromStudioClass( this );
		}

		/// <summary>
		/// Private class that is used by the BulkOperationFromStudio method.
		/// </summary>
		private class BulkOperationFromStudioClass : IDisposable
		{
			#region member variables
			private WorkflowContext _context = null;
			private Boolean _isDisposed = false;
			#endregion //member variables

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="context"></param>
			internal BulkOperationFromStudioClass( WorkflowContext context )
			{
				Guard.DoNotVerify( context );

				this._context = context;
				// A null context throws NullReferenceException here, because it is not checked
				// first.
				this._context.IsBulkOperationFromStudio = true;
			}

			/// <summary>
			/// Resets the IsBulkOperationFromStudio flag on the context when disposed.
			/// </summary>
			public void Dispose()
			{
				this.Dispose( true );
				GC.SuppressFinalize( this );
			}

			protected virtual void Dispose( Boolean disposing )
			{
				// Only the first explicit Dispose resets the flag. Later calls change nothing.
				if( !this._isDisposed && disposing ) { this._context.IsBulkOperationFromStudio = false; }
				this._isDisposed = true;
			}
		}//end class BulkOperationFromStudioClass
	}//end class WorkflowContext
}
