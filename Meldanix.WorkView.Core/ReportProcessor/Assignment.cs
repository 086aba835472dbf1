/*
 * Implements the report assignment macro, which stores a computed value in a report variable. The
 * constructor parses the macro text once. It finds the target name, an optional compound operator
 * just before the equal sign, and either a single operand or a left operand, operator and right
 * operand. On execution against a WorkView object with UseEquationProcessor set, the right side
 * goes through PerformEquation using a cached postfix manifest. Otherwise the parsed operands are
 * resolved through metadata and combined by calculate. In both paths, a compound operator combines
 * the variable's current value with the result before it is stored.
 */
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Services;
namespace Meldanix.WorkView.Core.ReportProcessor
{
  using System;
  using Meldanix.Core;
  using Meldanix.Common.Core;
  using Meldanix.WorkView.Shared;
  
  /// <summary>
  /// Provides methods for invoking our EquationProcessor when we use the Assignment tag. This enables policy level calcs for Reporting (for us
  /// lucky users of Expanded Meta)
  /// </summary>
  internal class Assignment : TemplateBlock
  {
    /// <summary>
    /// Backs UseEquationProcessor; being static, one setting applies to every Assignment block.
    /// </summary>
    private static bool _useEquationProcessor = true;
    /// <summary>
    /// Trimmed, lower-cased name left of the equal sign with any compound operator removed;
    /// getParts parses only while this is still null.
    /// </summary>
    private string _targetVarName;
    private string _leftOperand;
    private string _rightOperand;
    /// <summary>
    /// Character just before the equal sign when it is not a space; the initial single space means
    /// no compound operator, and characters outside _preOpCommands are kept here but ignored by
    /// Execute.
    /// </summary>
    private string _preOp = " ";
    /// <summary>
    /// Binary operator of the right side, one or two characters; null when the right side is a
    /// single operand.
    /// </summary>
    private string _op;
    /// <summary>
    /// Characters recognised both as compound-assignment prefixes and as binary operators.
    /// </summary>
    private const string _preOpCommands = "+-*/%";

    internal Assignment(TemplateBlock parent, string blockParameters)
      :
        base(parent, MacroType.Assignment, blockParameters)
    {
      // Parsing happens here, once, so Execute relies on the fields it sets.
      getParts(blockParameters);
    }

    protected internal override void Execute(object sourceObject)
    {
      // The target must already resolve; a missing one stops the report with an exception naming
      // the block text and target.
      Variable destVar = this.GetVariable(sourceObject, _targetVarName, true);
      if (destVar == null)
      {
        throw new Exception("Unknown target variable: " + _blockDetail + " (" + _targetVarName + ")");
      }

      string equation;
      int equalSignIndex;

      //-- Processing is done 2 ways. If we have a WorkView object then we use the WorkView EquationProcessor.
      //-- Otherwise we parse the equation with our own built-in parser (in the else block below).
      IObject wvObject = sourceObject as IObject;
      if (UseEquationProcessor && wvObject != null)
      {
        // Everything after the first equal sign is the equation, so for "total += a * b" the
        // processor gets " a * b" and the "+" is applied afterwards.
        equalSignIndex = this.BlockDetail.IndexOf('=');
        if (equalSignIndex == -1)
        {
          throw new Exception("Assignment tag requires an embedded equal sign: " + this.BlockDetail);
        }
        equation = this.BlockDetail.Substring(equalSignIndex + 1);

        // The postfix manifest is built on first execution and reused by later executions of this
        // block.
        if (this.Manifest == null)
        {
          this.Manifest = EquationManifest.ToPostfix(equation, false);
        }

        object eqResult = PerformEquation(
          equation,
          sourceObject,
          this,
          this.Manifest);
        // Compound assignment: with the variable holding the integer 3 and the equation yielding
        // 4, "x *= ..." stores calculate(3, "*", 4), which is 12.
        if (_preOp.Length == 1 && _preOpCommands.IndexOf(_preOp) != -1)
        {
          eqResult = calculate(destVar.Value, _preOp, eqResult);
        }
        destVar.Value = eqResult;
      }
      else
      {
        object resultValue;
        // Without the equation processor only one operator is supported; with no operator the
        // single resolved operand is stored as is.
        if (_op == null)
        {
          resultValue = getValue(sourceObject, this._leftOperand);
        }
        else
        {
          object operand1 = getValue(sourceObject, this._leftOperand);
          object operand2 = getValue(sourceObject, this._rightOperand);
          resultValue = calculate(operand1, this._op, operand2);
        }
        if (_preOp.Length == 1 && _preOpCommands.IndexOf(_preOp) != -1)
        {
          resultValue = calculate(destVar.Value, _preOp, resultValue);
          destVar.Value = resultValue;
        }
        else
        {
          destVar.Value = resultValue;
        }
      }
    }

    /// <summary>
    /// Copies the manifest, replacing variable tokens with their current values, then runs the copy
    /// through an equation processor created for the source object's session and class. The source
    /// object must be an IObject, which Execute checks before calling.
    /// </summary>
    internal static object PerformEquation(string equation, object sourceObject, TemplateBlock currentBlock, IEquationManifest manifest = null)
    {
      // A manifest built here is not cached; only Execute keeps one in Manifest.
      if (manifest == null)
      {
        manifest = EquationManifest.ToPostfix(equation, false);
      }

      IObject wvObject = sourceObject as IObject;
      EquationManifest customManifest = new EquationManifest();

      foreach (object token in (EquationManifest)manifest)
      {
        if (token is string)
        {
          //-- This big block of code is primarily for dealing with user-defined variables if they occur
          //-- in an equation.
          string formatSpec = null;
          string varName = token.ToString();
          if (varName[0] == '@')
          {
            // An '@' token is passed on with the prefix removed.
            customManifest.Add(varName.Substring(1));
          }
          else if (varName[0] == '#')
          {
            // A '#' token names a report variable; it is first looked up by everything after the
            // '#'.
            Variable v = currentBlock.GetVariable(sourceObject, varName.Substring(1), true);
            if (v == null)
            {
              // On a miss the token may carry a format spec after a comma: "#amt,spec" is retried
              // as "amt", and the variable's own Value is overwritten with its formatted string.
              int commaIndex;
              if ((commaIndex = varName.IndexOf(',')) != -1)
              {
                formatSpec = varName.Substring(commaIndex + 1);
                varName = varName.Substring(0, commaIndex);
              }

              v = currentBlock.GetVariable(sourceObject, varName.Substring(1), true);
              if (v == null)
              {
                throw new Exception("Assignment references unknown variable: " + varName);
              }
              else if (StringUtils.IsNotNullOrEmpty(formatSpec))
              {
                v.Value = currentBlock.FormatToSpecification(v.Value.ToString(), formatSpec, true).ToString();
              }
            }

            object vValue = v.Value;
            // Null, DateTime, decimal and long values go in as values; anything else, including
            // int and double, becomes a double-quoted string literal.
            if (vValue == null || vValue is DateTime || vValue is Decimal || vValue is long || vValue is Int64)
            {
              customManifest.Add(vValue);
            }
            else
            {
              customManifest.Add("\"" + vValue.ToString() + "\"");
            }
          }
          else
          {
            customManifest.Add(token);
          }
        }
        else
        {
          customManifest.Add(token);
        }
      }

      IEquationProcessor proc = ServiceProvider.GetRequiredService<IEquationProcessorFactory>()
                                               .CreateEquationProcessor(wvObject.Session, wvObject.Class,
                                                  wvObject);
      // Date arithmetic in the processor uses the same DateMathUnits as calculate.
      proc.DateMathUnits = currentBlock.ReportProcessor.DateMathUnits;
      INameValueMap nvm = ServiceProvider.GetRequiredService<IHelperObjectFactory>()
                                         .CreateNameValueMap(wvObject, false);
      // The rewritten manifest, not the original, is used both here and for the calculation, so
      // both see the substituted values.
      proc.BuildDBAggregateDataMap(nvm, wvObject, customManifest);

      customManifest.DisplayID = "Report calculation: " + equation;

      // The ignoreValue flag set by the processor is not examined; the result is returned as is.
      bool ignoreValue = false;
      object result = proc.PerformCalculation(nvm, customManifest, ref ignoreValue, false, false);
      return result;
    }

    /// <summary>
    /// Allow users to set whether to use or not use the equation processor when invoking the "[Assignment]" tag. True (default) means it will
    /// be used. There are some differences in the equation processor's treatment of equation arguments and results, including the treatment
    /// of DATE values. See Also: the "UseEquationProcessor" setting.
    /// </summary>
    public static bool UseEquationProcessor
    {
      get { return _useEquationProcessor; }
      internal set { _useEquationProcessor = value; }
    }

    /// <summary>
    /// Cached postfix form of this block's equation, set on the first equation-processor execution.
    /// </summary>
    protected IEquationManifest Manifest { get; set; }

    private object getValue(object sourceObject, string source)
    {
      // Operand text from getParts is turned into a value through the block's metadata resolution.
      return this.ResolveMetadataValue(sourceObject, source, false, true);
    }

    /// <summary>
    /// Combines two values with one of + - * / %, choosing date, decimal or long arithmetic from
    /// the operand types.
    /// </summary>
    private object calculate(object op1, string op, object op2)
    {
      // Null or empty operands count as zero, so "x += 2.5" on a blank x takes the decimal path
      // and stores 2.5.
      if (op1 == null || op1.ToString() == "")
      {
        op1 = "0";
      }
      if (op2 == null || op2.ToString() == "")
      {
        op2 = "0";
      }

      bool isFloat = false;
      // At first, only two DateTime operands count as a date operation.
      bool isDate = ((op1 is DateTime) && (op2 is DateTime));

      if (!isDate)
      {
        // Decimal arithmetic is used when either operand is a decimal or a string containing a
        // '.'.
        isFloat = (op1 is Decimal || op2 is Decimal);
        if (!isFloat)
        {
          isFloat = (op1 is string && op1.ToString().IndexOf('.') != -1) ? true : false;
        }
        if (!isFloat)
        {
          isFloat = (op2 is string && op2.ToString().IndexOf('.') != -1) ? true : false;
        }
      }

      //-- Case 1: input operands can be DateTimes or strings that parse to DateTimes
      if (!isDate && !isFloat)
      {
        DateTime value;

        if (op1 is string)
        {
          if (DateTime.TryParse(op1.ToString(), out value))
          {
            op1 = value;
            isDate = true;
          }
        }
        if (op2 is string)
        {
          if (DateTime.TryParse(op2.ToString(), out value))
          {
            op2 = value;
            isDate = true;
          }
        }
      }

      // A single DateTime operand is enough to take the date path.
      isDate = isDate || op1 is DateTime || op2 is DateTime;
      if (isDate)
      {
        if (op1 is DateTime)
        {
          if (op2 is DateTime)
          {
            // Two dates allow only subtraction, and the difference is returned as a decimal in the
            // report's DateMathUnits.
            if (op == '-'.ToString())
            {
              TimeSpan dif = (DateTime) op1 - (DateTime) op2;
              return this.convertTimeSpanPerDateMathUnit(dif);
            }
            else
            {
              throw new Exception("Only the MINUS operator can be used with 2 dates");
            }
          }
          else
          {
            DateTime opValue = Convert.ToDateTime(op1);
            switch (op)
            {
              case "+":
              case "-":
                // A date and a number: the number is added to or subtracted from the date.
                return this.adjustDatePerDateMathUnits(opValue, op2, op);
              case "*":
              case "/":
              case "%":
                throw new Exception("Only the PLUS and MINUS operator can be used with a date and a number");
            }
          }
        }
        else if (op2 is DateTime)
        {
          DateTime opValue = Convert.ToDateTime(op2);
          switch (op)
          {
            case "+":
            case "-":
              // With the date on the right, the number still shifts the date, so "5 - date"
              // subtracts 5 from the date.
              return this.adjustDatePerDateMathUnits(opValue, op1, op);
            case "*":
            case "/":
            case "%":
              throw new Exception("Only the PLUS and MINUS operator can be used with a date and a number");
          }
        }
      }
      else if (isFloat)
      {
        switch (op)
        {
          case "+":
            return Convert.ToDecimal(op1) + Convert.ToDecimal(op2);
          case "-":
            return Convert.ToDecimal(op1) - Convert.ToDecimal(op2);
          case "*":
            return Convert.ToDecimal(op1) * Convert.ToDecimal(op2);
          case "/":
            // Decimal division or remainder by zero throws DivideByZeroException.
            return Convert.ToDecimal(op1) / Convert.ToDecimal(op2);
          case "%":
            return Convert.ToDecimal(op1) % Convert.ToDecimal(op2);
        }
      }
      else
      {
        switch (op)
        {
          case "+":
            //-- Special case: two strings can be concatenated
            if (op1 is string && op2 is string)
            {
              long dummy = 0;
              // Two strings are concatenated unless both parse as Int64, so "ab" + "cd" gives
              // "abcd".
              if (!Int64.TryParse(op1.ToString(), out dummy) || !Int64.TryParse(op2.ToString(), out dummy))
              {
                return op1.ToString() + op2.ToString();
              }
            }

            // Long arithmetic, so division truncates: 7 / 2 gives 3.
            return Convert.ToInt64(op1) + Convert.ToInt64(op2);
          case "-":
            return Convert.ToInt64(op1) - Convert.ToInt64(op2);
          case "*":
            return Convert.ToInt64(op1) * Convert.ToInt64(op2);
          case "/":
            return Convert.ToInt64(op1) / Convert.ToInt64(op2);
          case "%":
            return Convert.ToInt64(op1) % Convert.ToInt64(op2);
        }
      }
      // Reached for any operator not matched above; the result is 0.
      return 0;
    }

    /// <summary>
    /// Months and Years are not converted and, like NotSpecified, yield days; a 36-hour difference
    /// gives 1.5, or 36 with Hours.
    /// </summary>
    private decimal convertTimeSpanPerDateMathUnit(TimeSpan ts)
    {
      double result = 0.0;
      switch (this._rptProcessor.DateMathUnits)
      {
        case DateMathUnits.Months:
        case DateMathUnits.Years:
          result = ts.TotalDays;
          break;
        case DateMathUnits.Hours:
          result = ts.TotalHours;
          break;
        case DateMathUnits.Minutes:
          result = ts.TotalMinutes;
          break;
        case DateMathUnits.Seconds:
          result = ts.TotalSeconds;
          break;
        case DateMathUnits.Milliseconds:
          result = ts.TotalMilliseconds;
          break;
        case DateMathUnits.Ticks:
          result = ts.Ticks;
          break;
        case DateMathUnits.NotSpecified:
        default:
          result = ts.TotalDays;
          break;
      }
      return Convert.ToDecimal(result);
    }

    private DateTime adjustDatePerDateMathUnits(DateTime workingDate, object operand, string op)
    {
      double intervalDouble = 0.0;
      int interval = 0;
      // Only NotSpecified keeps a fractional operand, as days, so 1.5 adds 36 hours; other units
      // go through Convert.ToInt64 into a whole number.
      if (this._rptProcessor.DateMathUnits == DateMathUnits.NotSpecified)
      {
        intervalDouble = Convert.ToDouble(operand);
        if (op == "-")
        {
          intervalDouble = -intervalDouble;
        }
      }
      else
      {
        interval = (int) Convert.ToInt64(operand);
        // For "-" the interval is negated, so every unit is applied through a single Add call.
        if (op == "-")
        {
          interval = -interval;
        }
      }
      switch (this._rptProcessor.DateMathUnits)
      {
        case DateMathUnits.Months:
          workingDate = workingDate.AddMonths(interval);
          break;
        case DateMathUnits.Years:
          workingDate = workingDate.AddYears(interval);
          break;
        case DateMathUnits.Hours:
          workingDate = workingDate.AddHours(interval);
          break;
        case DateMathUnits.Minutes:
          workingDate = workingDate.AddMinutes(interval);
          break;
        case DateMathUnits.Seconds:
          workingDate = workingDate.AddSeconds(interval);
          break;
        case DateMathUnits.Milliseconds:
          workingDate = workingDate.AddMilliseconds(interval);
          break;
        case DateMathUnits.Ticks:
          workingDate = workingDate.AddTicks(interval);
          break;
        case DateMathUnits.NotSpecified:
        default:
          workingDate = workingDate.AddDays(intervalDouble);
          break;
      }
      return workingDate;
    }

    /// <summary>
    /// Example: "Total += Amount * 2" gives target "total", compound "+", left "amount", operator
    /// "*" and right "2".
    /// </summary>
    private void getParts(string macro)
    {
      if (this._targetVarName == null)
      {
        int equalSignIndex = macro.IndexOf('=');
        if (equalSignIndex == -1)
        {
          throw new Exception("Invalid assignment command: " + macro);
        }
        this._targetVarName = macro.Substring(0, equalSignIndex).Trim().ToLower();
        // With "x =5" the space means no compound operator; with "x=5" the 'x' is stored in _preOp
        // but does not shorten the target.
        char c = (equalSignIndex > 0) ? macro[equalSignIndex - 1] : ' ';
        if (c != ' ')
        {
          this._preOp = c.ToString();
          if (_preOpCommands.IndexOf(c) != -1)
          {
            this._targetVarName = macro.Substring(0, equalSignIndex - 1).Trim().ToLower();
          }
        }
        macro = macro.Substring(equalSignIndex + 1).Trim();
        string preOpCommands = _preOpCommands;
        bool inQuote = false;
        int opStart = -1;
        // Operator characters inside double quotes are skipped, so a quoted "a-b" stays one
        // operand.
        for (equalSignIndex = 0; equalSignIndex < macro.Length; ++equalSignIndex)
        {
          char c2 = macro[equalSignIndex];
          if (c2 == '"')
          {
            inQuote = !inQuote;
          }
          else if (!inQuote && preOpCommands.IndexOf(c2) != -1)
          {
            opStart = equalSignIndex;
            break;
          }
        }
        // An operator at index 0 is a leading sign, so "-5" is a single operand.
        if (opStart <= 0)
        {
          this._leftOperand = macro;
          this._rightOperand = null;
          this._op = null;
        }
        else
        {
          int len = 1;
          // A second operator character right after the first is taken as part of a two-character
          // operator, unless it is a sign starting the right operand. An operator in the last
          // position is rejected.
          if (opStart + 1 >= macro.Length)
          {
            throw new Exception("Invalid assignment command: " + macro);
          }
          // "a*-5" keeps "*" as the operator and "-5" as the right operand, while another operator
          // character right after the first is joined to it.
          if (preOpCommands.IndexOf(macro[opStart + 1]) != -1 && macro[opStart + 1] != '-' && macro[opStart + 1] != '+')
          {
            ++len;
          }
          this._op = macro.Substring(opStart, len);
          this._leftOperand = macro.Substring(0, opStart).Trim();
          this._rightOperand = macro.Substring(opStart + len).Trim();
          // Only operands starting with a letter are lower-cased; quoted text and numbers keep
          // their case.
          if (char.IsLetter(this._rightOperand[0]))
          {
            this._rightOperand = this._rightOperand.ToLower();
          }
        }
        if (char.IsLetter(this._leftOperand[0]))
        {
          this._leftOperand = this._leftOperand.ToLower();
        }
      }
    }
  }
}
