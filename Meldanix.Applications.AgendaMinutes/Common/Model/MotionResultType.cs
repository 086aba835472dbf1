/*
 * The model of an ammotionrslttype row, which adds only its table name.
 */
namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MotionResultType : AmModelBase {
        public override string TableName {
            get { return "ammotionrslttype"; }
        }
    }
}
