/*
 * Seeds default rows for the fhirresourcetype table. It builds two fixed rows, with Binary marked
 * server-only and DocumentReference marked client and server. It then passes client-only rows,
 * taken from two migration helpers, to a second chained SetDefaultData call.
 */
using System;
using System.Linq;

namespace FenteLor
{
    internal sealed class FHIRData
    {
        internal enum ResourceType : long
        {
            /// <summary>
            /// Numbering starts at 1, so Binary is 2 and ServiceRequest is 9. These are the values
            /// written to fhirrestypenum.
            /// </summary>
            DocumentReference = 1,
            Binary,
            Patient,
            Account,
            Encounter,
            Procedure,
            ValueSet,
            Location,
            ServiceRequest
        }

        /// <summary>
        /// The values combine bitwise, so Client with Server gives 3, the value of ClientAndServer.
        /// </summary>
        [Flags]
        internal enum ResourceTypeFlags : long
        {
            None = 0,
            Client = 1,
            Server = 2,
        }

        internal static readonly ResourceTypeFlags ClientAndServer = ResourceTypeFlags.Client | ResourceTypeFlags.Server;

        internal void GetTableData(OnBaseDataBuilder dataBuilder)
        {
            var fhirRestTypeNum2020_06_4461clientOnly = Migrations.migrateto2020064461.CreateClientOnlyResourceTypes();
            var fhirRestTypeNum2020_10_4491clientOnly = Migrations.migrateto2020104491.CreateClientOnlyResourceTypes();
            // Rows from the first migration come before rows from the second.
            var fhirRestTypeNumClientOnly = fhirRestTypeNum2020_06_4461clientOnly.Concat(fhirRestTypeNum2020_10_4491clientOnly);
            dataBuilder.SetDefaultData(new[]
            {
                new fhirresourcetype
                {
                    fhirrestypenum = (long) ResourceType.Binary,
                    flags = (long) ResourceTypeFlags.Server
                },
                new fhirresourcetype
                {
                    fhirrestypenum = (long) ResourceType.DocumentReference,
                    flags = (long) ClientAndServer
                }
            }).SetDefaultData(fhirRestTypeNumClientOnly);
        }
    }
}
