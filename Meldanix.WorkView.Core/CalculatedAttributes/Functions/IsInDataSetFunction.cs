/*
 * Tests whether a value appears in a named data set of the session's data source. The set is found
 * by name, its values are scanned for an exact string match, and the result is returned as a
 * boolean. A null value gives false, and a set name that is not found throws.
 */
using Meldanix.Common.Core;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using System;
using System.Linq;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class IsInDataSetFunction : Function, ISessionFunction
    {
        public IsInDataSetFunction(bool forValidation = false) : base(FunctionType.IsInDataSet, forValidation) { }
        public override long RequiredParameterCount => 2;
        public override object DefaultValue => false;

        public object Execute(ISession session, params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            string setName = functionParams[0].ToString();
            // The null-conditional keeps a null second parameter from throwing, so the method
            // returns false before any data set is fetched.
            string value = functionParams[1]?.ToString();

            if (value == null)
            {
                return false;
            }

            IDataSet dataSet = ServiceProvider.GetRequiredService<IDataSetProvider>().GetDataSets(session.DataSourceName).Find(setName);
            if (dataSet == null)
            {
                throw new Exception("Data set not found: " + setName);
            }

            // Matching uses string equality on DataValue, so it is case-sensitive and "5" does not
            // match "5.0".
            bool flag = dataSet.GetDataSetValues().FirstOrDefault((Func<IDataSetValue, bool>)(x => x.DataValue == value)) != null;
            return (flag ? 1 : 0) != 0;
        }
    }
}
