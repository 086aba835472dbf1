#region Using Directives

using System.Collections.Generic;
using Meldanix.Core.Healthcare.Data;
using FenteLor;

#endregion Using Directives

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// A procedure code applied to a chart.
    /// </summary>
    public class Procedure
    {
        #region Fields (2) 

        /// <summary>
        /// The description of the procedure code.
        /// </summary>
        private medprocedure _medprocedure = new medprocedure();

        /// <summary>
        /// Associates a chart with a procedure performed by a physician.
        /// </summary>
        private chtxprocedure _chtxprocedure = new chtxprocedure();

        #endregion Fields 

        #region Constructors and Destructors (1) 

        /// <summary>
        /// Constructor for the Procedure class.
        /// </summary>
        /// <param name="medprocedure">The object that contains information about the procedure code.</param>
        /// <param name="chtxprocedure">The object that contains the association between the chart and the procedure.</param>
        public Procedure(medprocedure medprocedure, chtxprocedure chtxprocedure)
        {
            // Neither argument is checked for null. Passing null replaces the empty default
            // objects, so the properties would throw when read.
            _medprocedure = medprocedure;
            _chtxprocedure = chtxprocedure;
        }

        #endregion Constructors and Destructors 

        #region Properties (4) 

        /// <summary>
        /// The ID of the chart.
        /// </summary>
        public long ChartID
        {
            get
            {
                // The chart number comes from the chart link row, not from the procedure code row.
                return _chtxprocedure.chtnum;
            }
        }

        /// <summary>
        /// Returns a string description of the procedure code.
        /// </summary>
        public string Description
        {
            get
            {
                return _medprocedure.medprocdesc;
            }
        }

        /// <summary>
        /// Returns a string value of a procedure code.
        /// </summary>
        public string ProcedureCode
        {
            get
            {
                return _medprocedure.medproccode;
            }
        }

        /// <summary>
        /// Returns a string value of the procedure code appended to the procedure code description.
        /// </summary>
        public string ProcedureCodeWithDescription
        {
            get
            {
                // Gives code and description joined by " - ", for example "99213 - Office visit".
                // A null description leaves the text ending in " - ".
                return this.ProcedureCode + " - " + this.Description;
            }
        }

        #endregion Properties 

        #region Methods (2) 

        /// <summary>
        /// Returns a collection of Procedure objects based on the chart ID.
        /// </summary>
        /// <param name="dataSourceName">The name of data source.</param>
        /// <param name="chartID">The ID of the chart to fetch procedures for.</param>
        /// <returns>The collection of Procedure objects.</returns>
        public static IEnumerable<Procedure> GetProcedures(string dataSourceName, long chartID)
        {
            // Each call makes a new data access object for the named data source; nothing is
            // cached here.
            return new ProcedureDataAccess(dataSourceName).GetProcedures(chartID);
        }

        /// <summary>
        /// Returns a collection of Procedure objects based on the chart IDs.
        /// </summary>
        /// <param name="dataSourceName">The name of data source.</param>
        /// <param name="chartIDs">A collection of Chart IDs to fetch procedures for.</param>
        /// <returns>The collection of Procedure objects.</returns>
        public static IEnumerable<Procedure> GetProcedures(string dataSourceName, IEnumerable<long> chartIDs)
        {
            // Loads the procedures for several charts in one call instead of one call per chart.
            return new ProcedureDataAccess(dataSourceName).GetProcedures(chartIDs);
        }

        #endregion Methods 
    } // END CLASS DEFINITION Procedure
}
