using System.Collections.Generic;

namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Represents an equation processor.
  /// </summary>
  public interface IEquationProcessor
  {
    /// <summary>
    /// Units used for date arithmetic in equations.
    /// </summary>
    DateMathUnits DateMathUnits { get; set; }
    /// <summary>
    /// Set when the equation is evaluated for a live update.
    /// </summary>
    bool ForLiveUpdate { get; set; }

    /// <summary>ObjectID - Function - Value Dictionary of DB Aggregate Function results</summary>
    Dictionary<long, Dictionary<IFunction, object>> MapObjectIDToFunctionValues { get; }

    /// <summary>
    /// When manifest is left null, the processor's own manifest is used.
    /// </summary>
    object ResolveEquation(IObject wvObject, string equation, IEquationManifest manifest = null);

    /// <summary>
    /// <para>Builds a dictionary of all db aggregate function data for the subordinates found in the
    /// nvMap, which are obtained by evaluating each item in the manifest overrides, or the one within
    /// this EquationProcessor, using the provided context, which may be an ISession object or an
    /// ObjectID integer.  The CALLER is responsible for releasing the context with Session.Delete.</para>
    /// 
    /// <para>PERFORMANCE CONCERNS: Subordinates do not include simple attribute data and should not be changed
    /// by calculations. Therefore, populating the other attribute data will have little if any positive performance effect
    /// and can be shortcut. Additionally, in the event that a Filter has Product Type\Sum\file size, all object instances
    /// will be included but not all attributes from the instance will be present.  file size, on sunordinates only,
    /// is what we expect, though the caller may override this behavior and compute all manifest items including references
    /// to the object instance's attribute data. The mapping is used to display results in Admin client's type preview.</para>
    /// <para>This function will not attempt to overwrite attribute data with aggregate return values unless
    /// the context is an ISession object, in which case it will set the aggregateExecution property on the
    /// session so that SetValue will perform the save during execution.  THIS FUNCTION SHOULD NEVER BE USED
    /// FOR DATA REMEDIATION as it is not a generic execution engine and can lead to results that are difficult
    /// to recover from because old values were replaced. Instead, this function should be purely utilitarian
    /// for executing equations against the database backed objects.</para>
    /// </summary>
    /// <param name="nvMap">Maps subordinates context's data source name to unique object instances to load.</param>
    /// <param name="sourceContext">Session or ObjectID integer. Null will not work.</param>
    /// <param name="manifestOverride">Suppresses default behaior for this EquationProcessor's Manifest while maintain a convenient constructor. May be null.</param>
    Dictionary<long, Dictionary<IFunction, object>> BuildDBAggregateDataMap(INameValueMap nvMap, object sourceContext,
        IEquationManifest manifestOverride = null);

    /// <summary>
    /// resolved is passed by ref so the caller learns whether the calculation resolved. By default,
    /// functions do not throw.
    /// </summary>
    object PerformCalculation(INameValueMap nvMap, IEquationManifest manifest, ref bool resolved,
      bool functionsThrowExceptions = false, bool attributeValuesShouldReturnEmptyString = false);
    /// <summary>
    /// Calculates the value of a transient attribute from its transient info.
    /// </summary>
    object PerformCalculation(INameValueMap nvMap, ITransientInfo info, ref bool resolved);
  }
}
