/*
 * Fixed numeric view IDs starting at 700001, with UseThisIDNext at 700600, above every ID listed
 * here.
 */
namespace Meldanix.Entity
{
    /// <summary>
    /// Enumerates views, assures uniqueness of ID
    /// </summary>
    public enum EntityViews
    {
        StartingStaticID = 700001,
        /// <summary>
        /// Same value as StartingStaticID, so both names equal 700001.
        /// </summary>
        fcmuseraccount = 700001,
        rmobject = 700002,
        rmclass = 700003,

        wv_workitemlc = 700004,

        gifindingtype_Polyp = 700200,
        gifindingtype_Diverticulosis = 700201,
        gifindingtype_Hemorrhoids = 700202,
        gifindingtype_Colitis = 700203,

        UseThisIDNext = 700600,
    }

}
