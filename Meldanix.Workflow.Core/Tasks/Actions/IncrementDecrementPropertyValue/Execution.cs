/*
 * Adds a configured whole-number amount to a named property in the property bag the configuration
 * selects. It then writes the result back in the same shape it was read, either an array or a
 * single value. Execute checks the property name and amount, negates the amount for a decrement,
 * and reads the property as an array. Increment picks a helper from the element type code. Each
 * helper builds a new array with a widened element type and leaves the source unchanged. Status
 * becomes Success whenever the property is found, including element types that Increment leaves as
 * they are.
 */
namespace Meldanix.Workflow.Core.Tasks.Actions.IncrementDecrementPropertyValue
{
    using System;
    using Meldanix.Types;
    using Meldanix.Unity.Workflow;
    using Meldanix.Workflow.PropertyBags;
    using Meldanix.Workflow.Services;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.Actions.IncrementDecrementPropertyValue;

    /// <summary>Task execution for increment/decrement property value (PropertyBag) task.</summary>
    /// <seealso cref="Meldanix.Workflow.Core.Tasks.ExecutionBase"/>
    /// <seealso cref="Meldanix.Workflow.Tasks.Actions.IncrementDecrementPropertyValue"/>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        /// <summary>
        /// Supplies the property bag that matches the configured bag type for the work item.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Reads the property as an array and writes the new value back, writing to the workflow
        /// trace as it does.
        /// </summary>
        private readonly IPropertyBagService _propertyBagService;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        /// <summary>
        /// Executes the task using the property value to be incremeneted
        /// </summary>
        public override ExecutionResult Execute(
            Meldanix.ISession session,
            IWorkItem workItem,
            IQueue queue,
            TaskConfiguration configuration,
            ITaskExecutionArgs args)
        {
            // Validate
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var returnResult = ExecutionResult.None;
            // Status stays Failed unless the property is found and written back.
            args.LastExecutionStatus = LastExecutionStatus.Failed;

            var propertyName = configuration.PropertyName;

            if (string.IsNullOrWhiteSpace(configuration.PropertyName))
                throw new TaskTypeConfigurationException("Source property was not configured");

            var incrementAmount = configuration.Amount;
            // A zero amount counts as not configured and throws before any property bag is read.
            if (incrementAmount == 0)
                throw new TaskTypeConfigurationException("Amount was not configured");

            // Example: Amount 3 with DecrementValue set gives -3. The helpers always add, so the
            // sign carries the direction.
            if (configuration.DecrementValue)
                incrementAmount = -incrementAmount;

            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, workItem, args);

            // When the property is absent, the bag is not changed and the task reports Failed
            // without throwing.
            if (_propertyBagService.TryGetPropertyArray(propertyBag, propertyName, out Array propertyArray))
            {
                // The type code comes from the array's runtime element type, e.g. Int32 for an
                // int[]. An object[] gives Object and falls to the default branch.
                var propTypeCode = Type.GetTypeCode(propertyArray.GetType().GetElementType());
                var modifiedProperty = Increment(session, incrementAmount, propertyArray, propTypeCode);
                propertyBag.TryGetValue(propertyName, out object newValue);
                // The stored value decides the shape that is written. An array is replaced by the
                // whole result array, and anything else by the result's first element, so a single
                // value stays single.
                if (newValue.GetType().IsArray)
                {
                    _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, propertyName, modifiedProperty);
                }
                else
                {
                    _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, propertyName, modifiedProperty.GetValue(0));
                }
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }

            return returnResult;
        }

        /// <summary>
        /// Dispatches on the element type code to one helper per family of types. The returned
        /// array may have a different element type from source, such as long[] for an Int16 array.
        /// Types not listed return the same source array unchanged.
        /// </summary>
        private Array Increment(Meldanix.ISession session, long incrementAmount, Array source, TypeCode sourceTypeCode)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(incrementAmount);
            Guard.DoNotVerify(source);

            Array resultArray;

            switch (sourceTypeCode)
            {
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    resultArray = Increment_SignedInt(source, incrementAmount);
                    break;
                case TypeCode.Byte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    resultArray = Increment_UnsignedInt(source, incrementAmount);
                    break;
                case TypeCode.Single:
                case TypeCode.Double:
                    resultArray = Increment_Double(source, incrementAmount);
                    break;
                case TypeCode.Decimal:
                    resultArray = Increment_Decimal(source, incrementAmount);
                    break;
                case TypeCode.String:
                    resultArray = Increment_String(session, source, incrementAmount);
                    break;
                case TypeCode.DateTime:
                    resultArray = Increment_DateTime(source, incrementAmount);
                    break;
                default:
                    resultArray = source;
                    break;
            }

            return resultArray;
        }

        /// <summary>
        /// Increments a signed integer (SByte, Int16, Int32, Int64)
        /// </summary>
        /// <param name="srcArray">The source array.</param>
        /// <param name="incrementAmount">The increment amount.</param>
        /// <returns>Array of incremented value.</returns>
        private Array Increment_SignedInt(Array srcArray, long incrementAmount)
        {
            Guard.VerifyArgumentNotNull(srcArray, nameof(srcArray));
            Guard.DoNotVerify(incrementAmount);

            var outArray = Array.CreateInstance(typeof(long), srcArray.Length);

            for (int arrayPosition = 0; arrayPosition < srcArray.Length; arrayPosition++)
            {
                // Every signed element is widened to long before adding. Example: an Int16 of
                // 32767 plus 1 becomes the long 32768 instead of overflowing Int16.
                var value = Convert.ToInt64(srcArray.GetValue(arrayPosition)) + incrementAmount;
                outArray.SetValue(value, arrayPosition);
            }

            return outArray;
        }

        /// <summary>
        /// Increments an unsigned integer (Byte, UInt16, UInt32, UInt64)
        /// </summary>
        /// <param name="srcArray">The source array.</param>
        /// <param name="incrementAmount">The increment amount.</param>
        /// <returns>Array of incremented value.</returns>
        private Array Increment_UnsignedInt(Array srcArray, long incrementAmount)
        {
            Guard.VerifyArgumentNotNull(srcArray, nameof(srcArray));
            Guard.DoNotVerify(incrementAmount);

            var outArray = Array.CreateInstance(typeof(ulong), srcArray.Length);

            for (int arrayPosition = 0; arrayPosition < srcArray.Length; arrayPosition++)
            {
                var value = Convert.ToUInt64(srcArray.GetValue(arrayPosition));

                ulong incremental;
                // A negative amount is turned into its magnitude because ulong cannot hold
                // negative values. A positive amount is added directly, e.g. 10 plus 3 gives 13.
                if (incrementAmount < 0)
                {
                    // Unsigned subtraction cannot go below zero, so the result is clamped at zero;
                    // for example 3 - 5 gives 0.
                    var decrement = Convert.ToUInt64(Math.Abs(incrementAmount));
                    incremental = value > decrement ? value - decrement : 0UL;
                }
                else
                {
                    incremental = value + Convert.ToUInt64(incrementAmount);
                }
                outArray.SetValue(incremental, arrayPosition);
            }

            return outArray;
        }

        /// <summary>
        /// Increments a floating point number (Single, Double)
        /// </summary>
        /// <param name="srcArray">The source array.</param>
        /// <param name="incrementAmount">The increment amount.</param>
        /// <returns>Array of incremented value.</returns>
        private Array Increment_Double(Array srcArray, long incrementAmount)
        {
            Guard.VerifyArgumentNotNull(srcArray, nameof(srcArray));
            Guard.DoNotVerify(incrementAmount);

            var outArray = Array.CreateInstance(typeof(double), srcArray.Length);

            for (int arrayPosition = 0; arrayPosition < srcArray.Length; arrayPosition++)
            {
                // Single elements are widened to double, so the value written back is a double.
                // Example: 1.5 plus 2 gives 3.5.
                var value = Convert.ToDouble(srcArray.GetValue(arrayPosition)) + incrementAmount;
                outArray.SetValue(value, arrayPosition);
            }

            return outArray;
        }

        /// <summary>
        /// Increments a fixed point number (Decimal)
        /// </summary>
        /// <param name="srcArray">The source array.</param>
        /// <param name="incrementAmount">The increment amount.</param>
        /// <returns>Array of incremented value.</returns>
        private Array Increment_Decimal(Array srcArray, long incrementAmount)
        {
            Guard.VerifyArgumentNotNull(srcArray, nameof(srcArray));
            Guard.DoNotVerify(incrementAmount);

            var outArray = Array.CreateInstance(typeof(decimal), srcArray.Length);

            for (int arrayPosition = 0; arrayPosition < srcArray.Length; arrayPosition++)
            {
                // Decimal addition is exact. A result beyond decimal's range throws
                // OverflowException, which this class does not catch.
                var value = Convert.ToDecimal(srcArray.GetValue(arrayPosition)) + incrementAmount;
                outArray.SetValue(value, arrayPosition);
            }

            return outArray;
        }

        /// <summary>
        /// Increments a dateTime (DateTime, Time)
        /// </summary>
        /// <param name="srcArray">The source array.</param>
        /// <param name="incrementAmount">The increment amount.</param>
        /// <returns>Array of incremented value.</returns>
        private Array Increment_DateTime(Array srcArray, long incrementAmount)
        {
            Guard.VerifyArgumentNotNull(srcArray, nameof(srcArray));
            Guard.DoNotVerify(incrementAmount);

            var outArray = Array.CreateInstance(typeof(DateTime), srcArray.Length);

            for (int arrayPosition = 0; arrayPosition < srcArray.Length; arrayPosition++)
            {
                // The cast requires every element to be a DateTime. AddDays throws
                // ArgumentOutOfRangeException for a result outside DateTime's range, and that is
                // not caught here.
                var dateTimeValue = (DateTime)srcArray.GetValue(arrayPosition);
                var value = dateTimeValue.AddDays(incrementAmount);
                outArray.SetValue(value, arrayPosition);
            }

            return outArray;
        }

        /// <summary>
        /// Increments a string holding a number or a date/time
        /// </summary>
        /// <param name="session">The ServerSession.</param>
        /// <param name="srcArray">The source array.</param>
        /// <param name="incrementAmount">The increment amount.</param>
        /// <returns>Array of incremented value.</returns>
        private Array Increment_String(Meldanix.ISession session, Array srcArray, long incrementAmount)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(srcArray, nameof(srcArray));
            Guard.DoNotVerify(incrementAmount);

            var outArray = Array.CreateInstance(typeof(string), srcArray.Length);

            for (int arrayPosition = 0; arrayPosition < srcArray.Length; arrayPosition++)
            {
                // Each string is tried as long, then decimal, then double, then date/time. The
                // first parse that succeeds decides how the value is changed and formatted. Text
                // that matches none of them is copied unchanged.
                var stringValue = Convert.ToString(srcArray.GetValue(arrayPosition));
                object value = stringValue;

                // Whole numbers
                if (long.TryParse(stringValue, out long longNumber))
                {
                    longNumber += incrementAmount;
                    // Example: "42" with amount -2 becomes "40".
                    value = longNumber.ToString();
                }
                // Decimal numbers
                else if (decimal.TryParse(stringValue, out decimal decimalNumber))
                {
                    // Reached for text the long parse rejects. Example: "1.25" with amount 2
                    // becomes "3.25" where the current culture uses a period as the decimal
                    // separator.
                    decimalNumber += incrementAmount;
                    value = decimalNumber.ToString();
                }
                // Floats
                else if (double.TryParse(stringValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out double doubleNumber))
                {
                    // The Float style also accepts exponents, which the earlier decimal parse
                    // rejects. Example: "1e3" with amount 2 gives 1002, written with six decimals
                    // as "1002.000000".
                    doubleNumber += incrementAmount;
                    value = doubleNumber.ToString("F6");
                }
                // Date/Time (Date, Time)
                else if (DateTime.TryParse(stringValue, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out DateTime dateTimeValue))
                {
                    // Date text moves by whole days and is reformatted with
                    // DateTimeFormatUtility's DotNetHumanReadable format, so the written text need
                    // not match the layout it was read in.
                    dateTimeValue = dateTimeValue.AddDays(incrementAmount);
                    value = Meldanix.Common.DateTimeFormatUtility.ToString(dateTimeValue, Meldanix.Common.DateTimeFormat.DotNetHumanReadable);
                }
                outArray.SetValue(value, arrayPosition);
            }

            return outArray;
        }
    }
}
