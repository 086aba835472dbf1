/*
 * Reports a folder's records-retention disposition status to a Canvas client. GetDispositionStatus
 * loads the folder named by the FolderID request parameter, asks the records Module for its
 * retention status, and fills a "Disp" element with localized status strings and the instruction
 * list. The static serializer turns each instruction into a child element with short property
 * names.
 */
using Meldanix.Core;
using Meldanix.Core.Records;
using Meldanix.Localization;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Module = Meldanix.Core.Records.Module;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// For reporting the disposition status of folders
    /// </summary>
    public partial class RecordsManagement : ServiceClassBase
    {
        /// <summary>
        /// Writes IsCurrent plus the instruction name, text and calculated date under the shorter
        /// names IName, IText and IDate; the attribute ties it to the Instructions parameter of
        /// GetDispositionStatus.
        /// </summary>
        [ServiceParameterSerializer("GetDispositionStatus", "Instructions")]
        static private ElementSerializer<Module.Instruction> _instructionSerializer = ElementSerializerFactory.BuildSerializer<Module.Instruction>()
            .AddProperty("IsCurrent")
            .AddProperty("InstructionName").RenameTo("IName")
            .AddProperty("InstructionText").RenameTo("IText")
            .AddProperty("CalcDate").RenameTo("IDate")
            .CreateSerializer();

        /// <summary>
        /// Gets information on the disposition status of a folder
        /// </summary>
        [ServiceMethod("GetDispositionStatus")]
        [ServiceParameter("FolderID", true)]
        [ServiceParameter("Disp", true, ServiceParameterDirection.Output)]
        private void GetDispositionStatus()
        {
            // A missing FolderID falls back to 0; the security override argument is whatever
            // OverrideSecurityForRMAdmin returns for this session.
            Folder fld = Common.FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), false, Common.FolderingHelper.OverrideSecurityForRMAdmin(Session));
            var module = new Core.Records.Module(Session);
            Module.DispositionStatus dispStatus = module.GetRetentionStatus(fld);

            Element dispElement = new Element("Disp");
            // If the status is not valid, an empty Disp element is still returned.
            if (dispStatus.IsStatusValid)
            {
                dispElement.SetProperty("Name", fld.NameLocalized);

                if (dispStatus.IsDeleted)
                {
                    dispElement.SetProperty("SpecialStat", Strings.GetString("STR_RC_RIM_FOLDERDELETED"));
                }

                // HoldStat is set on every valid status, to either the on-hold or the not-on-hold
                // string, while SpecialStat, OvrideStat and OvrideDisp appear only when their flag
                // is true.
                if (dispStatus.IsOnHold)
                {
                    dispElement.SetProperty("HoldStat", Strings.GetString("STR_RC_RIM_ONHOLD"));
                }
                else
                {
                    dispElement.SetProperty("HoldStat", Strings.GetString("STR_RC_RIM_NOTONHOLD"));
                }

                if (dispStatus.EventOverrideStatus)
                {
                    dispElement.SetProperty("OvrideStat", Strings.GetString("STR_RC_RIM_EVENTOVERRIDESSTATUS"));
                }

                if (dispStatus.EventOverrideDisposition)
                {
                    dispElement.SetProperty("OvrideDisp", Strings.GetString("STR_RC_RIM_EVENTOVERRIDESDISPOSITION"));
                }

                // The order is open, close, cut-off, then final, so the list holds three entries,
                // or four when a final instruction is present.
                ElementList instList = new ElementList("Instructions");
                instList.Add(_instructionSerializer.CreateElement(dispStatus.OpenInstruction));
                instList.Add(_instructionSerializer.CreateElement(dispStatus.CloseInstruction));
                instList.Add(_instructionSerializer.CreateElement(dispStatus.CutOffInstruction));
                if (dispStatus.IsFinalPresent)
                {
                    instList.Add(_instructionSerializer.CreateElement(dispStatus.FinalInstruction));
                }
                dispElement.SetProperty("Instructions", instList);
            }
            SoaResponse.AddParameter("Disp", dispElement);
        }

    }
}
