using System;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// How <see cref="FormInstance.CreateInstance(UnityForm, UnityFormDataAdapter, CreateInstanceFlags)"/>
    /// starts a new instance.
    /// </summary>
    [Flags]
    public enum CreateInstanceFlags
    {
        None = 0,

        /// <summary>
        /// The template's default values are set on the instance for every field that the data
        /// adapter holds no value for, so that a save stores them.
        /// </summary>
        UpdateSchemaValues = 1
    }
}
