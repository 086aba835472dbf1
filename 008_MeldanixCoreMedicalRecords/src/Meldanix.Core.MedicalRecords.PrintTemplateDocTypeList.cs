namespace Meldanix.Core.MedicalRecords
{
    using Meldanix.Data.Legacy;
    using Schema;

    public class PrintTemplateDocTypeList : DataObjectList<PrintTemplateDocType>
    {
        public PrintTemplateDocTypeList GetSubsetForTemplate(long printTemplateID)
        {
            PrintTemplateDocTypeList retList = new PrintTemplateDocTypeList();
            for (int i = 0; i < this.Count; i++)
            {
                PrintTemplateDocType item = this[i];
                if (item.PrintTemplateID == printTemplateID)
                {
                    retList.Add(item);
                }
            }

            return retList;
        }
    }
}
