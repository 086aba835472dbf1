/*
 * Named list of ServiceWorkviewObject; Contains and IndexOf match entries by Id and ClassId.
 */
using System.Collections.Generic;

namespace Meldanix.GIS.Common.Models
{
    public class ServiceWorkviewObjectList : List<ServiceWorkviewObject>
    {
    }
}
