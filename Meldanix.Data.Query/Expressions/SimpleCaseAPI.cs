/*
 * Drives a fluent CASE-expression builder as a state machine. One instance implements every step
 * interface, and each call records one piece and returns the same object typed as the interface of
 * the next allowed step, so callers can only chain WHEN, then THEN, then another WHEN, ELSE or
 * END. A WHEN value waits in a per-branch builder until a THEN value completes the branch. The
 * finished branch is then built, appended to a SimpleCaseBuilder, and the per-branch builder is
 * replaced with a fresh one. ELSE goes straight to the SimpleCaseBuilder, and CaseStatement asks
 * it for the finished statement.
 */
using System;
using Meldanix.Core;

namespace Meldanix.Data.Query.Expressions
{
    /// <summary>
    /// Every interface member is implemented explicitly, so a caller holding one step's interface
    /// sees only that step's members, even though all steps share this object and its two builders.
    /// </summary>
    internal sealed class SimpleCaseAPI :
        ISimpleCaseAPI,
        ICaseDrivingColumn,
        IDrivingColumnWhen,
        IWhenValue,
        IThenValue,
        IElseState,
        IEndCase,
        ISimpleCase,
        ICaseStatement,
        IThenStart,
        IPostElse
    {
        /// <summary>
        /// Collects the driving column, the completed branches in call order and the ELSE column
        /// for the whole statement.
        /// </summary>
        private SimpleCaseBuilder _simpleCaseBuilder;
        /// <summary>
        /// Holds only the branch in progress; it is replaced with a new builder each time a THEN
        /// completes a branch.
        /// </summary>
        private FluentSimpleCaseExpressionBuilder _fluentCaseExpressionBuilder;

        internal SimpleCaseAPI(DatabaseColumn drivingColumn)
        {
            // The driving column is what every WHEN is compared with, and SimpleCaseBuilder.Build
            // reads its DataType when checking WHEN types.
            Guard.VerifyArgumentNotNull(drivingColumn);
            _simpleCaseBuilder = new SimpleCaseBuilder();
            _simpleCaseBuilder.SetDrivingColumn(drivingColumn);
            _fluentCaseExpressionBuilder = new FluentSimpleCaseExpressionBuilder();
        }

        /// <summary>
        /// Builds on every read, so the type checks run here and may throw ArgumentException; read
        /// before any branch is added, it yields a statement with no case expressions.
        /// </summary>
        internal SimpleCaseStatement CaseStatement => _simpleCaseBuilder.Build();

        /// <summary>
        /// Entry step from the driving column: opens the first WHEN branch.
        /// </summary>
        IDrivingColumnWhen ICaseDrivingColumn.When => this;

        /// <summary>
        /// These navigation steps record nothing and only re-type this object: after a THEN, When
        /// opens another branch, Else moves to the default and End closes the statement without
        /// one.
        /// </summary>
        IDrivingColumnWhen IThenValue.When => this;

        IThenStart IWhenValue.Then => this;

        IElseState IThenValue.Else => this;

        IEndCase IThenValue.End => this;

        /// <summary>
        /// The WHEN column is only staged; nothing reaches the statement until a THEN completes the
        /// branch.
        /// </summary>
        IWhenValue IDrivingColumnWhen.Column(DatabaseColumn column)
        {
            Guard.VerifyArgumentNotNull(column);
            _fluentCaseExpressionBuilder.SetWhen(column);
            return this;
        }

        /// <summary>
        /// Completes the branch: the staged WHEN and this THEN column are built into one
        /// SimpleCaseExpression and appended, then the per-branch builder is replaced so the next
        /// When starts empty.
        /// </summary>
        IThenValue IThenStart.Column(DatabaseColumn thenColumn)
        {
            Guard.VerifyArgumentNotNull(thenColumn);
            _fluentCaseExpressionBuilder.SetThen(thenColumn);
            _simpleCaseBuilder.AddCaseExpression(_fluentCaseExpressionBuilder.Build());
            _fluentCaseExpressionBuilder = new FluentSimpleCaseExpressionBuilder();
            return this;
        }

        /// <summary>
        /// Reading this property is the action: the getter stages a NULL literal, a LiteralColumn
        /// of object created from null, as the WHEN value.
        /// </summary>
        IWhenValue IDrivingColumnWhen.Value
        {
            get
            {
                setWhen<object>(null);
                return this;
            }
        }

        /// <summary>
        /// As with the WHEN form, the getter itself stores a NULL literal as the ELSE column.
        /// </summary>
        IPostElse IElseState.Value
        {
            get
            {
                setElse<object>(null);
                return this;
            }
        }

        /// <summary>
        /// The getter stores a NULL literal as THEN, so merely reading it also completes and
        /// appends the branch.
        /// </summary>
        IThenValue IThenStart.Value
        {
            get
            {
                setThen<object>(null);
                return this;
            }
        }

        IEndCase IPostElse.End => this;

        IPostElse IElseState.Column(DatabaseColumn column)
        {
            Guard.VerifyArgumentNotNull(column);
            _simpleCaseBuilder.SetElse(column);
            return this;
        }

        /// <summary>
        /// Each overload wraps the constant in a LiteralColumn typed by the overload's parameter,
        /// e.g. ConstantValue(5) gives LiteralColumn&lt;int&gt; and ConstantValue(5L) gives
        /// LiteralColumn&lt;long&gt;; Build later compares that literal's DataType with the driving
        /// column's.
        /// </summary>
        IWhenValue IDrivingColumnWhen.ConstantValue(int value)
        {
            setWhen(value);
            return this;
        }

        IWhenValue IDrivingColumnWhen.ConstantValue(long value)
        {
            setWhen(value);
            return this;
        }

        IWhenValue IDrivingColumnWhen.ConstantValue(short value)
        {
            setWhen(value);
            return this;
        }

        IWhenValue IDrivingColumnWhen.ConstantValue(ushort value)
        {
            setWhen(value);
            return this;
        }

        IWhenValue IDrivingColumnWhen.ConstantValue(uint value)
        {
            setWhen(value);
            return this;
        }

        IWhenValue IDrivingColumnWhen.ConstantValue(ulong value)
        {
            setWhen(value);
            return this;
        }

        IWhenValue IDrivingColumnWhen.ConstantValue(decimal value)
        {
            setWhen(value);
            return this;
        }

        IWhenValue IDrivingColumnWhen.ConstantValue(double value)
        {
            setWhen(value);
            return this;
        }

        IWhenValue IDrivingColumnWhen.ConstantValue(DateTime value)
        {
            setWhen(value);
            return this;
        }

        IWhenValue IDrivingColumnWhen.ConstantValue(DateTimeOffset value)
        {
            setWhen(value);
            return this;
        }

        /// <summary>
        /// A null string is rejected here; a NULL WHEN goes through the Value property instead.
        /// </summary>
        IWhenValue IDrivingColumnWhen.ConstantValue(string value)
        {
            Guard.VerifyArgumentNotNull(value);
            setWhen(value);
            return this;
        }

        IWhenValue IDrivingColumnWhen.ConstantValue(char value)
        {
            setWhen(value);
            return this;
        }

        IWhenValue IDrivingColumnWhen.ConstantValue(bool value)
        {
            setWhen(value);
            return this;
        }

        /// <summary>
        /// T is inferred as Enum, so any enum constant becomes a LiteralColumn&lt;Enum&gt; rather
        /// than one typed by its own enum.
        /// </summary>
        IWhenValue IDrivingColumnWhen.ConstantValue(Enum value)
        {
            Guard.VerifyArgumentNotNull(value);
            setWhen(value);
            return this;
        }

        IWhenValue IDrivingColumnWhen.ConstantValue(float value)
        {
            setWhen(value);
            return this;
        }

        /// <summary>
        /// THEN overloads mirror the WHEN ones, but each call also finishes and appends the current
        /// branch through setThen.
        /// </summary>
        IThenValue IThenStart.ConstantValue(int thenValue)
        {
            setThen(thenValue);
            return this;
        }

        IThenValue IThenStart.ConstantValue(long thenValue)
        {
            setThen(thenValue);
            return this;
        }

        IThenValue IThenStart.ConstantValue(short thenValue)
        {
            setThen(thenValue);
            return this;
        }

        IThenValue IThenStart.ConstantValue(ushort thenValue)
        {
            setThen(thenValue);
            return this;
        }

        IThenValue IThenStart.ConstantValue(uint thenValue)
        {
            setThen(thenValue);
            return this;
        }

        IThenValue IThenStart.ConstantValue(ulong thenValue)
        {
            setThen(thenValue);
            return this;
        }

        IThenValue IThenStart.ConstantValue(decimal thenValue)
        {
            setThen(thenValue);
            return this;
        }

        IThenValue IThenStart.ConstantValue(double thenValue)
        {
            setThen(thenValue);
            return this;
        }

        IThenValue IThenStart.ConstantValue(DateTime thenValue)
        {
            setThen(thenValue);
            return this;
        }

        IThenValue IThenStart.ConstantValue(DateTimeOffset thenValue)
        {
            setThen(thenValue);
            return this;
        }

        IThenValue IThenStart.ConstantValue(string thenValue)
        {
            // A null string is rejected; a NULL result goes through the Value property.
            Guard.VerifyArgumentNotNull(thenValue);
            setThen(thenValue);
            return this;
        }

        IThenValue IThenStart.ConstantValue(char thenValue)
        {
            setThen(thenValue);
            return this;
        }

        IThenValue IThenStart.ConstantValue(bool thenValue)
        {
            setThen(thenValue);
            return this;
        }

        IThenValue IThenStart.ConstantValue(float thenValue)
        {
            setThen(thenValue);
            return this;
        }

        IThenValue IThenStart.ConstantValue(Enum thenValue)
        {
            setThen(thenValue);
            return this;
        }

        /// <summary>
        /// ELSE overloads store the literal directly on the statement builder, overwriting any ELSE
        /// stored earlier.
        /// </summary>
        IPostElse IElseState.ConstantValue(int elseValue)
        {
            setElse(elseValue);
            return this;
        }

        IPostElse IElseState.ConstantValue(long elseValue)
        {
            setElse(elseValue);
            return this;
        }

        IPostElse IElseState.ConstantValue(short elseValue)
        {
            setElse(elseValue);
            return this;
        }

        IPostElse IElseState.ConstantValue(ushort elseValue)
        {
            setElse(elseValue);
            return this;
        }

        IPostElse IElseState.ConstantValue(ulong elseValue)
        {
            setElse(elseValue);
            return this;
        }

        IPostElse IElseState.ConstantValue(uint elseValue)
        {
            setElse(elseValue);
            return this;
        }

        IPostElse IElseState.ConstantValue(double elseValue)
        {
            setElse(elseValue);
            return this;
        }

        IPostElse IElseState.ConstantValue(decimal elseValue)
        {
            setElse(elseValue);
            return this;
        }

        IPostElse IElseState.ConstantValue(DateTime elseValue)
        {
            setElse(elseValue);
            return this;
        }

        IPostElse IElseState.ConstantValue(DateTimeOffset elseValue)
        {
            setElse(elseValue);
            return this;
        }

        IPostElse IElseState.ConstantValue(string elseValue)
        {
            // A null string is rejected here; a NULL default goes through the Value property.
            Guard.VerifyArgumentNotNull(elseValue);
            setElse(elseValue);
            return this;
        }

        IPostElse IElseState.ConstantValue(char elseValue)
        {
            setElse(elseValue);
            return this;
        }

        IPostElse IElseState.ConstantValue(bool elseValue)
        {
            setElse(elseValue);
            return this;
        }

        IPostElse IElseState.ConstantValue(Enum elseValue)
        {
            Guard.VerifyArgumentNotNull(elseValue);
            setElse(elseValue);
            return this;
        }

        IPostElse IElseState.ConstantValue(float elseValue)
        {
            setElse(elseValue);
            return this;
        }

        /// <summary>
        /// ELSE has no per-branch staging, so the literal goes straight to the statement builder.
        /// </summary>
        private void setElse<T>(T elseValue) => _simpleCaseBuilder.SetElse(LiteralColumn<T>.Create(elseValue));

        /// <summary>
        /// Order matters: THEN is set before Build so the branch carries both halves, and the
        /// replacement comes only after the built expression is appended, so the next branch starts
        /// from an empty builder.
        /// </summary>
        private void setThen<T>(T thenValue)
        {
            _fluentCaseExpressionBuilder.SetThen(LiteralColumn<T>.Create(thenValue));
            _simpleCaseBuilder.AddCaseExpression(_fluentCaseExpressionBuilder.Build());
            _fluentCaseExpressionBuilder = new FluentSimpleCaseExpressionBuilder();
        }

        /// <summary>
        /// Stages the WHEN literal until setThen or IThenStart.Column completes the branch.
        /// </summary>
        private void setWhen<T>(T whenValue) => _fluentCaseExpressionBuilder.SetWhen(LiteralColumn<T>.Create(whenValue));
    }
}
