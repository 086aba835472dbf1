/*
 * Offers WorkView helpers: equality and operator comparisons passed to WorkViewUtility, and an
 * evaluator for arithmetic, comparison and logical expressions over an object's attributes.
 * PerformCalculation first converts the infix text to a postfix token list with ToPostfix.
 * ToPostfix uses opPrecendence to order operators and checkForOperandClose to turn collected
 * characters into long, double or string tokens. PerformCalculation then walks that list with a
 * stack: operator characters pop their operands, numbers are pushed as doubles, and names are
 * resolved to attribute values or, with a leading '~', through IWorkViewUtility. Dates take part
 * in addition, subtraction and comparisons, and a single numeric value must remain at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.WorkView;

namespace Meldanix.Core.Workflow.Tasks.WorkView
{
    /// <summary>
    /// WorkView utilities
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// Compares 2 values based upon their AttributeType and the desired comparison operator
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="attrValue"></param>
        /// <param name="testValue"></param>
        /// <param name="op"></param>
        /// <returns></returns>
        internal static bool CompareValues(AttributeType dataType, object attrValue, string testValue, wvOperator op)
        {
            return Meldanix.WorkView.Core.WorkViewUtility.CompareValues(dataType, attrValue, testValue, op);
        }

        /// <summary>
        /// Compares 2 values for equality based upon their AttributeType.
        /// </summary>
        internal static bool CompareValues(AttributeType dataType, object attrValue, string testValue)
        {
            return CompareValues(dataType, attrValue, testValue, wvOperator.Equal);
        }


        /// <summary>
        /// For "Amount * 2" the postfix list is Amount, 2, '*'. The attribute Amount is read and
        /// converted to double, 2 becomes 2.0, and the product is returned. The final item must be
        /// a boxed double, so an expression whose last operator is a comparison leaves a bool, and
        /// the closing unboxing cast fails.
        /// </summary>
        internal static double PerformCalculation(Session session, IObject item, string rawEquation)
        {
            List<object> workspace = ToPostfix(rawEquation);
            if (workspace == null)
            {
                return 0;
            }

            Stack<object> execStack = new Stack<object>();
            // Tokens are told apart by type: char is an operator, string is a name to resolve, and
            // long or double is a literal.
            foreach (object curItem in workspace)
            {
                if (curItem is char)
                {
                    char currentOperator = (char)curItem;

                    //!
                    if (currentOperator == '!')
                    {
                        // '!' is the only unary operator; Convert.ToBoolean turns a nonzero number
                        // into true, and a bool is pushed back.
                        bool value1 = Convert.ToBoolean(execStack.Pop());
                        execStack.Push(!value1);
                    }
                    else
                    {
                        // Pop the arguments
                        object value1 = execStack.Pop();
                        // The right operand is popped first, so value1 is right and value2 is
                        // left: "8 - 3" gives value1 3 and value2 8, which yields 5.
                        object value2 = execStack.Pop();

                        // Stays 0.0 when the operator character has no case below.
                        object result = 0.0;
                        switch (currentOperator)
                        {
                            case '+':
                                if (value2 is DateTime)
                                {
                                    if (value1 is DateTime)
                                    {
                                        throw new Exception("Can't add 2 dates while calculating value from workitem; results are undefined");
                                    }

                                    // A number added to a date counts days; Convert.ToInt64 rounds
                                    // it to the nearest whole number, with halves going to the
                                    // even one, so 2.5 adds 2 days.
                                    result = ((DateTime)value2).AddDays(Convert.ToInt64(value1));
                                }
                                else
                                {
                                    result = (double)value2 + (double)value1;
                                }
                                break;

                            case '-':
                                if (value2 is DateTime)
                                {
                                    // Date minus date gives whole days from TimeSpan.Days, with
                                    // partial days dropped; date minus a number moves the date
                                    // back that many days.
                                    if (value1 is DateTime)
                                        result = Convert.ToDouble(((DateTime)value2 - (DateTime)value1).Days);
                                    else
                                        result = ((DateTime)value2).AddDays(0 - Convert.ToInt64(value1));
                                }
                                else
                                {
                                    result = (double)value2 - (double)value1;
                                }
                                break;

                            case '/':
                                // The check is needed because double division by zero would give
                                // infinity or NaN instead of failing.
                                if ((double)value1 == 0)
                                    throw new Exception("Divide by zero detected while calculating property value from workitem");

                                result = (double)value2 / (double)value1;
                                break;

                            case '*':
                                result = (double)value2 * (double)value1;
                                break;

                            // The comparisons push a bool; a date can only be compared with
                            // another date, and non-dates are unboxed as double.
                            case '=':
                                if (value2 is DateTime)
                                {
                                    if (value1 is DateTime)
                                        result = ((DateTime)value2 == (DateTime)value1);
                                    else
                                        throw new Exception("Can't compare a date to a non-date while calculating value from WorkItem");
                                }
                                else
                                    result = ((double)value2 == (double)value1);
                                break;

                            case '>':
                                if (value2 is DateTime)
                                {
                                    if (value1 is DateTime)
                                        result = ((DateTime)value2 > (DateTime)value1);
                                    else
                                        throw new Exception("Can't compare a date to a non-date while calculating value from WorkItem");
                                }
                                else
                                    result = ((double)value2 > (double)value1);
                                break;

                            case '<':
                                if (value2 is DateTime)
                                {
                                    if (value1 is DateTime)
                                        result = ((DateTime)value2 < (DateTime)value1);
                                    else
                                        throw new Exception("Can't compare a date to a non-date while calculating value from WorkItem.");
                                }
                                else
                                    result = ((double)value2 < (double)value1);
                                break;

                            case '|':
                                // Booleans combine logically; other values become Int64 and
                                // combine bitwise, so 6 | 3 gives 7.0.
                                if (value2 is Boolean)
                                    result = ((Boolean)value2 || (Boolean)value1);
                                else
                                    result = Convert.ToDouble(Convert.ToInt64(value2) | Convert.ToInt64(value1));
                                break;

                            case '&':
                                // The bitwise path gives 6 & 3 as 2.0.
                                if (value2 is Boolean)
                                    result = ((Boolean)value2 && (Boolean)value1);
                                else
                                    result = Convert.ToDouble(Convert.ToInt64(value2) & Convert.ToInt64(value1));
                                break;

                            default:
                                // Not supported (technically could still appear, but really shouldn't)
                                break;
                        }
                        execStack.Push(result);
                    }
                }
                else
                {
                    if (curItem is string)
                    {
                        object ovalue = null;

                        string value = (string)curItem;

                        // Detect if it's a custom property otherwise compare it against the propery name/value pairs
                        if (value[0] == '~')
                        {
                            // Tokens never reach here empty because checkForOperandClose only
                            // emits non-empty operands, so value[0] is always present. A leading
                            // '~' is resolved through the service provider's IWorkViewUtility; any
                            // other token is an attribute name on item.
                            var service = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IWorkViewUtility>();
                            ovalue = service.ResolveStringValue(session, value, false);
                        }
                        else
                        {
                            ovalue = item.GetAttributeValue(value).Value;
                        }

                        if (!(ovalue is DateTime))
                            ovalue = Convert.ToDouble(ovalue);

                        execStack.Push(ovalue);
                    }
                    else
                    {
                        // Both literal kinds are pushed as double so the (double) unboxing casts
                        // in the operators succeed.
                        if (curItem is long)
                            execStack.Push(Convert.ToDouble(curItem));
                        else if (curItem is Double)
                            execStack.Push(Convert.ToDouble(curItem));
                    }
                }
            }

            // We'd expect to have only the solution in the stack now
            if (execStack.Count != 1)
                throw new Exception(String.Format("Calculation stack invalid - {0} items left in stack", execStack.Count));

            // Exactly one value must remain; "1 2" has no operator to combine its two literals, so
            // the count check above throws.
            return (double)execStack.Pop();
        }

        /// <summary>
        /// Converts infix text to postfix order with an operator stack: "(A + 2) * 3" becomes A, 2,
        /// '+', 3, '*'. Parentheses must balance, because a ')' with no open '(' calls Peek on an
        /// empty stack, which throws.
        /// </summary>
        private static List<object> ToPostfix(string calculationString)
        {
            Stack<char> operators = new Stack<char>();
            StringBuilder operand = new StringBuilder();
            List<object> postfix = new List<object>();
            // Tracks whether a '-' would be a sign: true at the start, after '(' and after an
            // operator, and false once an operand or ')' has been read.
            bool expectingOperand = true;

            foreach (char curChar in calculationString)
            {
                switch (curChar)
                {
                    case '(':
                        operators.Push(curChar);
                        expectingOperand = true;
                        break;

                    case ')':
                        // Any pending operand is emitted first, so it precedes the operators
                        // popped for this group.
                        checkForOperandClose(postfix, operand);

                        // Pop operators until we get to the starting '('
                        while (operators.Peek() != '(')
                        {
                            postfix.Add(operators.Pop());
                        }

                        // Pop the initial '('
                        operators.Pop();

                        // Remaining stack items are operands so we're not expecting an operand after an operator since there's nothing left to be chewed up
                        expectingOperand = false;
                        break;

                    // Eat space
                    case ' ':
                        // A space only ends an operand; spaces between operators leave the
                        // expectation unchanged.
                        if (checkForOperandClose(postfix, operand))
                        {
                            expectingOperand = false;
                        }

                        break;

                    case '+':
                    case '-':
                    case '/':
                    case '*':
                    case '<':
                    case '>':
                    case '=':
                    case '|':
                    case '&':
                    case '^':
                    case '!':
                    {
                        // Special handling for negative numbers - a negative sign is considered an operator and we are expecting an operator or is the first item to be scanned in
                        if (curChar == '-' && expectingOperand)
                        {
                            // Setup expectations for the next token
                            expectingOperand = false;
                            // A sign starts a negative literal, so in "5 * -2" the operand "-2" is
                            // collected and later parsed as the long -2.
                            operand.Append(curChar);
                        }
                        else
                        {
                            checkForOperandClose(postfix, operand);

                            char curOperator = ' ';

                            // Pops operators with higher or equal precedence, so equal-precedence
                            // operators group left to right; "8 - 3 - 2" becomes 8 3 - 2 - and
                            // evaluates to 3.
                            while ((operators.Count > 0) && ((curOperator = operators.Peek()) != '('))
                            {
                                // There are 2 expectations here:
                                // - They have the same precedence, the operator already there is applied first (left to right); the prefix '!' pops nothing
                                // - The new one has less precedence than what is already there
                                if (curChar != '!' && opPrecendence(curOperator) >= opPrecendence(curChar))
                                {
                                    postfix.Add(operators.Pop());
                                }
                                else
                                {
                                    break;
                                }
                            }
                            // Each operator is pushed after higher or equal precedence operators
                            // have been popped. A new '!' pops nothing, but '!' has the top
                            // precedence, so any later binary operator pops it first: "!A & B"
                            // becomes A, '!', B, '&'.
                            operators.Push(curChar);

                            // Setup expectations for the next token
                            expectingOperand = true;
                        }

                        break;
                    }

                    default:
                    {
                        // Letters, digits, '.', '~' and every other character not handled above
                        // join the current operand, so "A1" stays one token.
                        expectingOperand = false;
                        operand.Append(curChar);
                        break;
                    }
                }
            }

            // Close out any remaining operand
            checkForOperandClose(postfix, operand);

            // Pop remaining operators and add them to the postfix list
            while (operators.Count > 0)
            {
                // Leftover operators are emitted from the top of the stack down, so the most
                // recently pushed one is applied first.
                postfix.Add(operators.Pop());
            }

            return postfix;
        }

        /// <summary>
        /// A higher number binds tighter; '(' and unknown characters get 0, and the popping loop
        /// stops at '(' anyway.
        /// </summary>
        private static long opPrecendence(char op)
        {
            switch (op)
            {
                case '|':
                case '^':
                case '&':
                    return 1;
                case '=':
                    return 2;
                case '>':
                case '<':
                    return 3;
                case '-':
                case '+':
                    return 4;
                case '*':
                case '/':
                    return 5;
                case '!':
                    return 6;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns true only when an operand was emitted, which the space case uses to clear
        /// expectingOperand.
        /// </summary>
        private static bool checkForOperandClose(List<object> postfix, StringBuilder operand)
        {
            // Push the operand if it exists and clear the operand
            if (operand.Length > 0)
            {
                string op = operand.ToString();
                
                char c = op[0];

                // A leading digit or '-' triggers numeric parsing: "42" becomes a long, "4.5" a
                // double, and text that fits neither, such as "3abc", stays a string;
                // double.TryParse uses the current culture.
                if (Char.IsDigit(c) || c == '-')
                {
                    double doubleVal = 0;
                    long longVal = 0;

                    // Is it an integer?
                    if (Int64.TryParse(op, out longVal))
                    {
                        postfix.Add(longVal);
                    }
                    else
                    {
                        // Fall back to trying double
                        if (double.TryParse(op, out doubleVal))
                        {
                            postfix.Add(doubleVal);
                        }
                        else
                        {
                            // Last chance: if it doesn't fit either then push as a string since numeric conversions are expected at processing
                            postfix.Add(op);
                        }
                    }
                }
                else
                {
                    // Gets parsed in the calculation
                    postfix.Add(op);
                }
                // Clearing lets the same builder collect the next operand.
                operand.Clear();
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
