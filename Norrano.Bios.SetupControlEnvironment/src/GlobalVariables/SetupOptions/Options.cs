namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions
{
    /// <summary>
    /// Item Types for setup option enum
    /// </summary>
    public enum SetupOptionItemTypes
    {
        /// <summary>
        /// None is zero, the default.
        /// </summary>
        None,
        BootupNumLockState,
        ACBack,
        PowerOnByKeyboard,
        PowerOnByMouse,
        Erp,
        SoftOffByPWRBTTN
    }

    /// <summary>
    /// AMITSE Item Types for setup option enum
    /// </summary>
    public enum AMITSESetupOptionItemTypes
    {
        /// <summary>
        /// None is zero, the default.
        /// </summary>
        None,
        FullScreenLOGOShow,
    }
}
