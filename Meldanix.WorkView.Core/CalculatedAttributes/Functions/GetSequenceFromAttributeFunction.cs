/*
 * Returns the current value of a sequence attribute that is reached through a data address from
 * the calculated object. The address is parsed against the object's class, and its last attribute
 * names the sequence attribute. The address without that attribute leads to a value that is read
 * as the ID of the sequence row. The sequence service then supplies the value, with forLiveUpdate
 * passed through. Validation mode returns 1L without any lookup.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Types;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class GetSequenceFromAttributeFunction : Function, IObjectFunction
    {
        public GetSequenceFromAttributeFunction(bool forValidation = false) : base(FunctionType.GetSequenceFromAttribute, forValidation) { }
        public override long RequiredParameterCount => 1;
        public override object DefaultValue => 1L;

        public object Execute(ISession session, IObject wvObject, bool forLiveUpdate = false, params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            var dataHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
            dataHelper.LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.All);

            string dottedAddress = functionParams[0].ToString();

            IDottedAddress dottedAddressObject = dataHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(session, wvObject.Class, dottedAddress);
            IAttribute sequenceAttribute = null;
            if (dottedAddressObject.IsValid)
            {
                sequenceAttribute = dottedAddressObject.GetLastAttribute();
            }

            // Throws both when the address cannot be parsed and when it parses but has no last
            // attribute; the message repeats the address as it was given.
            if (!dottedAddressObject.IsValid || sequenceAttribute == null)
            {
                throw new AttributeCalculationException("Bad data address parameter passed for GetSequenceFromAttribute function: " + dottedAddress + " (remember to wrap data addresses in quotes)");
            }

            // The sequence service is queried with the class that owns the sequence attribute, not
            // with the calculated object's class.
            IClass sequenceAttributeClass = dataHelper.ProviderAccess.ClassProvider.FromID(session, sequenceAttribute.ClassID);

            // Dropping the last attribute leaves the named address of the value that identifies
            // the sequence row.
            string namedDottedAddress = dottedAddressObject.TrimEnd(TrimEndProps.LastAttribute).NamedDottedAddress;

            object value = wvObject.GetAttributeValueBy(namedDottedAddress);

            if (value != null)
            {
                // The value found at the trimmed address is taken as the sequence ID and converted
                // to long.
                long sequenceId = System.Convert.ToInt64(value);
                // The sequence value is incremented after each object is created and no rollbacks ever occur, so we want to reduce the sequence value by 1 so the "GetSequenceFromAttribute" function returns the expected value and increments by one starting with 0.
                return (dataHelper.ServiceAccess.SequenceService.GetSequenceValueFromObject(session.DataSourceName, sequenceAttributeClass, sequenceAttribute.Name, sequenceId, forLiveUpdate)) - 1;
            }
            else
            {
                // When nothing is found at the trimmed address, the result is a boxed int 0 rather
                // than a long.
                return new int();
            }
        }
    }
}
