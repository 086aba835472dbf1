using Meldanix.Core.UnityForms.Data;
namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Creates instances of the FormFieldLogDataAccessAdapter class.
    /// This class is not normally constructed by client code. It is
    /// constructed by some static method.
    /// 
    /// Note- this file is generated. Changes will be lost.
    /// </summary>
    public class FormFieldLogDataAccessAdapterFactory : IFormFieldLogDataAccessFactory
    {
        /// <summary>
        /// Creates default IFormFieldLogDataAccess
        /// </summary>
        public IFormFieldLogDataAccess Create(string dataSource)
        {
            // The context is created for the same data source the adapter holds.
            return Create(dataSource,
                Core.Infrastructure.FormFieldLogContext.Create(dataSource));
        }

        /// <summary>
        /// Creates IFormFieldLogDataAccess with context
        /// </summary>
        public IFormFieldLogDataAccess Create(string dataSource, Core.Infrastructure.IFormFieldLogContext context)
        {
            // Overload that takes a prepared context.
            return new FormFieldLogDataAccessAdapter(dataSource, context);
        }
    }
}
