/*
 * Rule that compares one field of the routed entity against a configured value and returns True or
 * False. Execute reads the field path from "FieldToCheck" and the operator from "Operator". The
 * NullValue and NotNull operators only test whether the field is empty. For any other operator, an
 * empty field gives False straight away; otherwise the comparison value comes from the base
 * GetSourceValue. Both values are then compared as strings, under a data type taken from
 * "FieldDataType" or from the entity itself.
 */
using Meldanix.Common;
using Meldanix.Entity;
using Meldanix.Entity.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Entity.Rules.CheckValue
{
    internal abstract class Execution<Tconfig> : EntityExecutionBase<Tconfig, IWorkItem>
       where Tconfig : Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.CheckValue.Configuration
    {
        public Execution(ITaskExecutionUtils taskExecutionUtils)
           : base(taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
        }

        public override ExecutionResult Execute(
           ISession sessionIn, IWorkItem itemIn, IQueue queue, Tconfig configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(itemIn, "itemIn");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            Session session = (Session)sessionIn;
            RoutableEntityItem entity = GetEntityItem(itemIn);
            // A missing key and an empty string are both rejected.
            if (!configuration.TaskConfiguration.TryGetValue("FieldToCheck", out string field) ||
               string.IsNullOrEmpty(field))
            {
                throw new TaskTypeConfigurationException("Check Value rule not correctly configured:  no field to check");
            }

            // The entity is indexed by the configured path string, and getFieldType uses the same
            // path.
            object entityValue = entity[field];
            // Null and DBNull both count as empty.
            bool fieldIsEmpty = entityValue == null || entityValue == DBNull.Value;

            // Convert.ToInt64 accepts the operator whether it is stored as any integral type or as
            // a numeric string.
            QueryOperator op = (QueryOperator)Convert.ToInt64(configuration.TaskConfiguration["Operator"]);
            switch (op)
            {
                case QueryOperator.NullValue:
                    return fieldIsEmpty ? ExecutionResult.True : ExecutionResult.False;
                case QueryOperator.NotNull:
                    return fieldIsEmpty ? ExecutionResult.False : ExecutionResult.True;
            }

            // Any other operator is false for an empty field, so the source value is not resolved
            // at all in that case.
            if (fieldIsEmpty)
            {
                return ExecutionResult.False;
            }

            object compareValue = GetSourceValue(
               session, args, configuration.TaskConfiguration, configuration.PropertyBagType, itemIn);

            // A source that yields null is rejected here, for example a user with no groups or a
            // property bag entry holding null.
            if (compareValue == null)
            {
                throw new TaskTypeConfigurationException("Check Value rule not correctly configured:  no value to check");
            }

            return evaluate(getFieldType(configuration, entity, field), entityValue, compareValue, op)
               ? ExecutionResult.True
               : ExecutionResult.False;
        }

        private static EntityFieldType getFieldType(
           Tconfig configuration, RoutableEntityItem entity, string fieldPath)
        {
            // An explicit FieldDataType in the configuration overrides the type reported by the
            // entity.
            if (configuration.TaskConfiguration.TryGetValue("FieldDataType", out long type))
            {
                return (EntityFieldType)(int)type;
            }

            EntityFieldType fieldType = entity.GetFieldDataType(fieldPath);
            // A data type lookup that returns -1 makes the comparison run as Text.
            return fieldType == (EntityFieldType)(-1)
               ? EntityFieldType.Text
               : fieldType;
        }

        private static bool evaluate(
           EntityFieldType dataType, object entityValue, object comparisonValue, QueryOperator op)
        {
            // Execute never passes null for either value, so these fallbacks only matter for other
            // callers. Both values are compared through ToString, so a DateTime, for instance, is
            // compared in its default string format.
            entityValue = entityValue ?? "";
            comparisonValue = comparisonValue ?? "";

            return Utility.CompareValues(dataType, entityValue.ToString(), comparisonValue.ToString(), op);
        }
    }
}
