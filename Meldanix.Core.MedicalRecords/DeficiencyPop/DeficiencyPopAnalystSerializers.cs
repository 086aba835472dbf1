/*
 * Defines the element serializers that shape deficiency-pop data: documents, their deficiencies,
 * assigned physicians, chart physician IDs and specialties. Each serializer is built inside a Lazy
 * on the first read of its public property and reused afterwards, and Lazy's default mode builds
 * it only once even under concurrent first access. The builders nest: DocumentSerializer writes
 * its deficiencies with DeficiencySerializer, which in turn writes the assigned physician with
 * PhysicianSerializer.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Types.Serialization;
using System;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal static class DeficiencyPopAnalystSerializers
    {
        /// <summary>
        /// The builder calls PhysicianSerializer, whose backing field is declared further down.
        /// This works only because the lambda runs lazily, after all static fields are initialized;
        /// built eagerly, it would read that field while it was still null.
        /// </summary>
        private static readonly Lazy<ElementSerializer<DeficiencyPopAnalystDeficiency>> _deficiencyPopAnalystDeficiencySerializer = new Lazy<ElementSerializer<DeficiencyPopAnalystDeficiency>>(
            () =>
            ElementSerializerFactory
                .BuildSerializer<DeficiencyPopAnalystDeficiency>()
                .AddProperty(nameof(DeficiencyPopAnalystDeficiency.DeficiencyID)).RenameTo("id")
                .AddProperty(nameof(DeficiencyPopAnalystDeficiency.PhysicianAssigned)).RenameTo("physicianAssigned").WithCustomSerializer(PhysicianSerializer)
                .AddProperty(nameof(DeficiencyPopAnalystDeficiency.DeficiencyStatus)).RenameTo("deficiencyStatus")
                .AddProperty(nameof(DeficiencyPopAnalystDeficiency.DisplayStatus)).RenameTo("displayStatus")
                .AddProperty(nameof(DeficiencyPopAnalystDeficiency.DateAdded)).RenameTo("assignDate")
                .AddProperty(nameof(DeficiencyPopAnalystDeficiency.DeficiencyTypeID)).RenameTo("deficiencyTypeId")
                .AddProperty(nameof(DeficiencyPopAnalystDeficiency.DeficiencyMessage)).RenameTo("deficiencyMessage")
                .CreateSerializer()
        );
        public static ElementSerializer<DeficiencyPopAnalystDeficiency> DeficiencySerializer => _deficiencyPopAnalystDeficiencySerializer.Value;

        private static readonly Lazy<ElementSerializer<DeficiencyPopDocument>> _documentSerializer = new Lazy<ElementSerializer<DeficiencyPopDocument>>(
            () =>
            ElementSerializerFactory
                .BuildSerializer<DeficiencyPopDocument>()
                .AddProperty(nameof(DeficiencyPopDocument.DocumentID)).RenameTo("id")
                .AddProperty(nameof(DeficiencyPopDocument.DocumentTypeID)).RenameTo("documentTypeId")
                .AddProperty(nameof(DeficiencyPopDocument.DocumentTypeName)).RenameTo("documentTypeName")
                .AddProperty(nameof(DeficiencyPopDocument.CanCreateDeficiency)).RenameTo("CanCreateDeficiency")
                .AddProperty(nameof(DeficiencyPopDocument.ClinicallyRelevantDate)).RenameTo("clinicallyRelevantDate")
                .AddProperty(nameof(DeficiencyPopDocument.Deficiencies)).RenameTo("deficiencies").WithCustomSerializer(DeficiencySerializer)
                .CreateSerializer()
            );
        public static ElementSerializer<DeficiencyPopDocument> DocumentSerializer => _documentSerializer.Value;

        private static readonly Lazy<ElementSerializer<Physician>> _physicianSerializer = new Lazy<ElementSerializer<Physician>>(
            () =>
            Serializer.CreateIPostAddProperty<Physician>(nameof(Physician.ID), nameof(Physician.FullName), nameof(Physician.SignatureDeficiencyText))
                .AddProperty(nameof(Physician.PhysicianID))
                .AddValue<string>("SpecialtyName", p => p.Specialty == null ? string.Empty : p.Specialty.Name)
                .CreateSerializer()
            );
        public static ElementSerializer<Physician> PhysicianSerializer => _physicianSerializer.Value;

        private static readonly Lazy<ElementSerializer<IChartPhysicians>> _chartPhysiciansSerializer = new Lazy<ElementSerializer<IChartPhysicians>>(
            () =>
            Serializer.CreateIPostAddProperty<IChartPhysicians>(nameof(IChartPhysicians.AdmittingPhysicianID), nameof(IChartPhysicians.AttendingPhysicianID), nameof(IChartPhysicians.PrimaryCarePhysicianID), nameof(IChartPhysicians.ReferringPhysicianID))
                .AddValue<string>("ConsultingPhysicianIDs", c => string.Join(",", c.ConsultingPhysicianIDs))
                .CreateSerializer()
            );
        public static ElementSerializer<IChartPhysicians> ChartPhysiciansSerializer => _chartPhysiciansSerializer.Value;

        private static readonly Lazy<ElementSerializer<Specialty>> _specialtySerializer = new Lazy<ElementSerializer<Specialty>>(
            () => Serializer.CreateIPostAddProperty<Specialty>(nameof(Specialty.ID), nameof(Specialty.Name), nameof(Specialty.Description)).CreateSerializer());
        public static ElementSerializer<Specialty> SpecialtySerializer => _specialtySerializer.Value;
    }
}
