using System;
using System.Collections.Generic;
using System.Linq;
namespace Meldanix.WorkView.Core.Doctor;

/// <summary>
/// Builds the maintenance tests that the runner executes.
/// </summary>
internal interface IDoctorTestFactory
{
    /// <summary>
    /// Gets the tests that are supported by DataObjectUpdaters.
    /// </summary>
    /// <param name="dataSourceName">Data source name.</param>
    /// <param name="dataObjectType2UpdateTypes">Mapping between the sub-entity types and each test.</param>
    /// <returns></returns>
    IWorkViewDoctorTest GetTableUpdateTests(string dataSourceName, IReadOnlyDictionary<Type, List<WorkViewDoctorTests>> dataObjectType2UpdateTypes);

    /// <summary>
    /// Gets the standard tests with a constructor signature with just a session.
    /// 
    /// </summary>
    /// <param name="session"></param>
    /// <param name="test"></param>
    /// <returns></returns>
    IWorkViewDoctorTest GetStandardTestForType(ISession session, WorkViewDoctorTests test);

    /// <summary>
    /// Gets the view updater doctor test.
    /// </summary>
    /// <param name="session"></param>
    IWorkViewDoctorTest GetViewUpdaterTest(ISession session);
}
