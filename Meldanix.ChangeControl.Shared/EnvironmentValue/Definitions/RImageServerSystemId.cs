/*
 * Binds a StaticGlobalValueDefinition to the rimagesystemid column of rimageserver. It restricts
 * the value to alphanumeric text no longer than that column allows.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class RImageServerSystemID : StaticGlobalValueDefinition
    {
        /// <summary>
        /// The column name is a string literal both here and in ValueRestrictions, so the two must
        /// change together. ValueRestrictions is expression-bodied and asks ValueLengthProvider for
        /// the length on every read.
        /// </summary>
        public RImageServerSystemID() : base(
            EnvironmentValueType.ImageServerSystemID, 
            rimageserver.TableName,
            "rimagesystemid")
        {
        }

        /// <inheritdoc />
        public override Restrictions ValueRestrictions => Restrictions.AlphanumericOnly.WithLength(
            ValueLengthProvider.GetMaximumColumnLength(
                rimageserver.TableName,
                "rimagesystemid"));
    }
}
