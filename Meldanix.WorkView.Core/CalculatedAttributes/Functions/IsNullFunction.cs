using Meldanix.Common.Core;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Returns true when the value reached through the given data address is null for this object
    /// or class.
    /// </summary>
    internal class IsNullFunction : Function, IObjectAndClassFunction
    {
        public IsNullFunction(bool forValidation = false) : base(FunctionType.IsNull, forValidation) { }
        public override long RequiredParameterCount => 1;
        public override object DefaultValue => false;

        /// <summary>
        /// Use the GetValueFromMap function, and if it returns null, return true, else return false.
        /// </summary>
        public object Execute(ISession session, IObject wvObject, IClass wvClass, params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            IProviderAccess providerAccess = ServiceProvider.GetRequiredService<IProviderAccess>();
            IWorkViewUtility wvUtility = ServiceProvider.GetRequiredService<IWorkViewUtility>();

            string attributeMap = functionParams[0].ToString(); // The string that may contain a Data Address for an attribute
            // Missing attributes and attributes without a value both give null here and so both
            // count as null.
            object isNull = EquationProcessor.GetValueFromMap(null, attributeMap, session, providerAccess, wvUtility, wvObject, wvClass, false);
            return isNull == null;
        }
    }
}
