/*
 * Declares data access for check21indforward rows: lookup by item number, update and insert.
 */
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public interface ICheck21IndForwardContext
    {
        check21indforward SelectCheck21IndForward(long itemNum);

        /// <summary>
        /// The update returns nothing, unlike the insert's bool.
        /// </summary>
        void UpdateCheck21IndForward(check21indforward data);

        /// <summary>
        /// Saves a check21indforward.
        /// </summary>
        /// <param name="c21if"></param>
        /// <returns></returns>
        bool InsertCheck21IndForward(check21indforward c21if);
    }
}
