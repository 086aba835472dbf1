namespace Meldanix.Common.Core.Model
{
    public class UserOptionModel
    {
        public object Properties { get; set; }
    }
}
