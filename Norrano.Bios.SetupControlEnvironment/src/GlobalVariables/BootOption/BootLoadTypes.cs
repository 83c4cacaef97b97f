using System;

namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables.BootOption
{
    /// <summary>
    /// Boot Load Types Enum (HardDrive; CD/DVD Drive; Other).
    /// </summary>
    public enum BootLoadTypes
    {
        /// <summary>
        /// Unknown is the default value, zero.
        /// </summary>
        Unknown,
        CdDvdDrive,
        HardDrive
    }
}
