namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Represents a function provided by the <see cref="EquationProcessor"/>.
  /// </summary>
  public interface IFunction
  {
    /// <summary>
    /// Gets the type of function.
    /// </summary>
    FunctionType FunctionType { get; }

    /// <summary>
    /// Gets the name of the function.
    /// </summary>
    string FunctionName { get; }

    /// <summary>
    /// Gets whether the function is a ProductType dependant aggregate function.
    /// Designed to support AggregateType aggregates.
    /// </summary>
    bool IsDBAggregate { get; }

    /// <summary>
    /// Specifies the required number of function parameters.
    /// </summary>
    long RequiredParameterCount { get; }
    /// <summary>
    /// Specifies the maximum number of function parameters.
    /// </summary>
    long MaxParameterCount { get; }

    /// <summary>
    /// Gets a bool indicating if the function has optional parameters.
    /// 
    /// When this flag is set to true, the remaining parameters are positional and either an expression that describes
    /// data to be returned should be passed in or, optionally, the keyword MATCH followed by one or more expressions.
    /// </summary>
    bool HasOptionalParameters { get; }

    /// <summary>
    /// Indicates the function should throw and exception if it can't
    /// be evaluated.
    /// Required by the IsEmpty function which allows the TRUE return
    /// to bubble up.
    /// </summary>
    bool ShouldThrowContainedException { get; }
  }
}
