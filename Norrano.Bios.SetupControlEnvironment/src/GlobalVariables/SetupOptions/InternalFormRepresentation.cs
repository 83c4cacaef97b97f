/*
 * Builds SetupOption objects from setting names: a name is parsed into one of two item-type
 * enumerations, a generator fills the option's selectable values, and a native query supplies the
 * offset and byte length of the option's field in the stored setup data. The standard parser is
 * tried first, and the second parser only when the first returns None, both when building the
 * option and when looking up its position. Each native lookup first initializes the native module
 * lazily. The InitialLibraryStatus flag is the shared state that lets FreeLibrary or Dispose
 * release the module later. Failures never reach callers as exceptions; they end as a null result,
 * a zero length, or a read-only option with default offset 0 and length 1. The fixed-offset lookup
 * methods return hard-coded positions without touching the native module.
 */
using System;
using System.Runtime.InteropServices;

namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions
{
    /// <summary>
    /// the class is a kind of ini file class which retrieve the information which is the internal representation of setup options and their relation with EFI Variable values from Form Representation of BIOS.
    /// have simply disposable pattern.
    /// </summary>
    public class InternalFormRepresentation : IDisposable
    {
        /// <summary>
        /// Does no work; the native module is initialized lazily by the first lookup that reaches
        /// InitHiiLibrary, not here.
        /// </summary>
        public InternalFormRepresentation()
        {
        }

        /// <summary>
        /// True after the native call with 0xFD returned status 0. Cleared by a successful release
        /// or by any exception during init or release. It makes repeated initialization a no-op and
        /// lets release skip when nothing was initialized.
        /// </summary>
        public Boolean InitialLibraryStatus { get; protected set; }

        /// <summary>
        /// Set once by Dispose(bool), even when the native release failed, so later Dispose calls
        /// return at once; FreeLibrary never touches it.
        /// </summary>
        public Boolean IsDisposed { get; protected set; }

        /// <summary>
        /// Resolves the name with the standard parser first and falls back to the second parser
        /// only on None. A name that neither parser knows reaches the second overload as None and
        /// leaves pNewSetupOption null.
        /// </summary>
        public void GetVariableConfig(String settingName, out SetupOption pNewSetupOption)
        {
            SetupOptionItemTypes itemType = SetupOptionItemTypes.None;
            AMITSESetupOptionItemTypes itemType4AMITSE = AMITSESetupOptionItemTypes.None;
            pNewSetupOption = null;

            itemType = SetupOptionItemNameParser.GetType(settingName);
            if (itemType != SetupOptionItemTypes.None)
            {
                GetVariableConfig(itemType, out pNewSetupOption);
                return;
            }

            itemType4AMITSE = AMITSESetupOptionItemNameParser.GetType(settingName);
            GetVariableConfig(itemType4AMITSE, out pNewSetupOption);
        }

        /// <summary>
        /// Returns null only for None. For any other type a SetupOption is created first, so a
        /// later exception still leaves the caller a non-null option holding whatever defaults were
        /// set before it.
        /// </summary>
        public void GetVariableConfig(SetupOptionItemTypes itemType, out SetupOption pNewSetupOption)
        {
            SetupOptionItemCollection targetItems = null;
            String configName = String.Empty;
            IFRConfig ifrConfig = null;
            pNewSetupOption = null;

            if (itemType == SetupOptionItemTypes.None)
            {
                return;
            }

            try
            {
                pNewSetupOption = new SetupOption();

                //
                // default setting
                //
                configName = SetupOptionItemNameParser.GetText(itemType);
                pNewSetupOption.Name = configName;
                // These defaults survive every read-only outcome, so a caller sees offset 0,
                // length 1 and index 0 when the generator yields no choices or the lookup fails.
                pNewSetupOption.VariableOffset = 0;
                pNewSetupOption.VariableLength = 1;
                pNewSetupOption.SelectedIdex4Option = 0;
                // The option's own collection is handed to the generator by ref. The check below
                // reads Options, so a generator that adds nothing makes the option read-only
                // without any native query.
                targetItems = pNewSetupOption.Options;
                SetupOptionItemGenerator.Create(itemType, ref targetItems);
                if ((pNewSetupOption.Options == null)
                    || (pNewSetupOption.Options.Count == 0))
                {
                    pNewSetupOption.IsReadOnly = true;
                    return;
                }

                // Looks up by the text from GetText, which RetrieveIfrConfig parses back into a
                // type; there too the standard parser is tried first.
                RetrieveIfrConfig(configName, out ifrConfig);
                // A null config comes from an unparsable name. A zero length comes from a 0xFF
                // setup number, a nonzero native status, type 0x99, an unknown type or an
                // exception. Every one of these makes the option read-only.
                if ((ifrConfig == null)
                    || (ifrConfig.VariableLength == 0))
                {
                    pNewSetupOption.IsReadOnly = true;
                    return;
                }

                // Reached only with a usable lookup. For example, native type 0x02 at offset 0x120
                // gives offset 0x120 and length 4 here, and IsReadOnly stays false.
                pNewSetupOption.VariableOffset = ifrConfig.VariableOffset;
                pNewSetupOption.VariableLength = ifrConfig.VariableLength;
            }
            catch
            {
                // nop, add dummey data
            }
        }

        /// <summary>
        /// Same steps as the standard-type overload, using the second parser's text and generator.
        /// Its lookup still goes through RetrieveIfrConfig(String), which tries the standard parser
        /// first on that text.
        /// </summary>
        public void GetVariableConfig(AMITSESetupOptionItemTypes itemType, out SetupOption pNewSetupOption)
        {
            SetupOptionItemCollection targetItems = null;
            String configName = String.Empty;
            IFRConfig ifrConfig = null;
            pNewSetupOption = null;

            if (itemType == AMITSESetupOptionItemTypes.None)
            {
                return;
            }

            try
            {
                pNewSetupOption = new SetupOption();

                //
                // default setting
                //
                configName = AMITSESetupOptionItemNameParser.GetText(itemType);
                pNewSetupOption.Name = configName;
                pNewSetupOption.VariableOffset = 0;
                pNewSetupOption.VariableLength = 1;
                pNewSetupOption.SelectedIdex4Option = 0;
                targetItems = pNewSetupOption.Options;
                AMITSESetupOptionItemGenerator.Create(itemType, ref targetItems);
                if ((pNewSetupOption.Options == null)
                    || (pNewSetupOption.Options.Count == 0))
                {
                    pNewSetupOption.IsReadOnly = true;
                    return;
                }

                RetrieveIfrConfig(configName, out ifrConfig);
                if ((ifrConfig == null)
                    || (ifrConfig.VariableLength == 0))
                {
                    pNewSetupOption.IsReadOnly = true;
                    return;
                }

                pNewSetupOption.VariableOffset = ifrConfig.VariableOffset;
                pNewSetupOption.VariableLength = ifrConfig.VariableLength;
            }
            catch
            {
                // nop, add dummey data
            }
        }

        /// <summary>
        /// you aren't allowed to call this API directory.
        /// that can generate crash in MMC at once!
        /// </summary>
        public void FreeLibrary()
        {
            // Goes straight to FreeHiiLibrary, which does nothing when the module was never
            // initialized. Unlike Dispose it leaves IsDisposed false, so a later lookup
            // initializes the module again.
            FreeHiiLibrary();
        }

        /// <summary>
        /// you aren't allowed to call this API directory.
        /// that can generate crash in MMC at once!
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            // Runs the release path with disposing true, then tells the garbage collector not to
            // finalize this instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern. 
        /// you aren't allowed to call this API directory.
        /// that can generate crash in MMC at once!
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(Boolean disposing)
        {
            // Prevents the native module from being released twice when Dispose is called again.
            if (IsDisposed)
            {
                return;
            }

            // The native module is released only on this path; a call with false just marks the
            // instance disposed.
            if (disposing)
            {
                FreeHiiLibrary();
            }

            IsDisposed = true;
        }

        /// <summary>
        /// Maps a name back to an item type with the same parser order as GetVariableConfig. An
        /// exception in parsing or in the lookup becomes a null config rather than a throw.
        /// </summary>
        protected void RetrieveIfrConfig(String settingName, out IFRConfig pTtargetConfig)
        {
            SetupOptionItemTypes itemType = SetupOptionItemTypes.None;
            AMITSESetupOptionItemTypes itemType4AMITSE = AMITSESetupOptionItemTypes.None;
            pTtargetConfig = null;

            try
            {
                itemType = SetupOptionItemNameParser.GetType(settingName);
                if (itemType != SetupOptionItemTypes.None)
                {
                    RetrieveIfrConfig(itemType, out pTtargetConfig);
                    return;
                }

                itemType4AMITSE = AMITSESetupOptionItemNameParser.GetType(settingName);
                RetrieveIfrConfig(itemType4AMITSE, out pTtargetConfig);
            }
            catch
            {
                pTtargetConfig = null;
            }
        }

        /// <summary>
        /// Queries the native module for one standard item. The config is created before the try
        /// block with length 0, so every early return hands back a non-null config that callers
        /// treat as unusable.
        /// </summary>
        protected void RetrieveIfrConfig(SetupOptionItemTypes itemType, out IFRConfig pTtargetConfig)
        {
            Byte parameter = 0x00;
            UInt32 status = 0x00;
            Int32 variableType = 0;
            Int32 variableOffset = 0;
            pTtargetConfig = null;


            if (itemType == SetupOptionItemTypes.None)
            {
                return;
            }

            pTtargetConfig = new IFRConfig();
            try
            {
                //
                // zero bytes length is invalie
                //
                pTtargetConfig.VariableOffset = 0;
                pTtargetConfig.VariableLength = 0;

                //
                // Convert EFI setup to PI setup
                //
                parameter = SetupOptionItemNameParser.GetSetupNumber(itemType);
                // A value of 0xFF from GetSetupNumber stops the lookup before any native call is
                // made.
                if (parameter == 0xFF)
                {
                    return;
                }

                //
                // Query indicated Setup variable offset, type and size.
                //
                InitHiiLibrary();
                // The result of InitHiiLibrary just above is not checked; if initialization
                // failed, this query still runs and its own status or exception decides the
                // result.
                status = NativeMethods.piGetSetupVariableOffset(parameter, ref variableType, ref variableOffset);
                // Any nonzero status leaves offset 0 and length 0.
                if (status != 0)
                {
                    return;
                }

                //
                // not configure
                //
                if (variableType == 0x99)
                {
                    return;
                }

                // Reached only with status 0 and a type other than 0x99. Convert.ToUInt32 throws
                // OverflowException for a negative offset, and the catch below turns that into
                // offset 0 and length 0.
                pTtargetConfig.VariableOffset              = Convert.ToUInt32(variableOffset);
                // A type that ToVariableLength does not know gives length 0, which
                // GetVariableConfig treats as read-only.
                pTtargetConfig.VariableLength              = ToVariableLength(variableType);
            }
            catch
            {
                // Resets both fields, so a half-filled config with an offset but no length never
                // leaves this method.
                pTtargetConfig.VariableOffset = 0;
                pTtargetConfig.VariableLength = 0;
            }
        }

        /// <summary>
        /// Same native query as the standard-type overload, with the setup number taken from the
        /// second parser.
        /// </summary>
        protected void RetrieveIfrConfig(AMITSESetupOptionItemTypes itemType, out IFRConfig pTtargetConfig)
        {
            Byte parameter = 0x00;
            UInt32 status = 0x00;
            Int32 variableType = 0;
            Int32 variableOffset = 0;
            pTtargetConfig = null;


            if (itemType == AMITSESetupOptionItemTypes.None)
            {
                return;
            }

            pTtargetConfig = new IFRConfig();
            try
            {
                //
                // zero bytes length is invalie
                //
                pTtargetConfig.VariableOffset = 0;
                pTtargetConfig.VariableLength = 0;

                //
                // Convert EFI setup to PI setup
                //
                parameter = AMITSESetupOptionItemNameParser.GetSetupNumber(itemType);
                if (parameter == 0xFF)
                {
                    return;
                }

                //
                // Query indicated Setup variable offset, type and size.
                //
                InitHiiLibrary();
                status = NativeMethods.piGetSetupVariableOffset(parameter, ref variableType, ref variableOffset);
                if (status != 0)
                {
                    return;
                }

                //
                // not configure
                //
                if (variableType == 0x99)
                {
                    return;
                }

                pTtargetConfig.VariableOffset              = Convert.ToUInt32(variableOffset);
                pTtargetConfig.VariableLength              = ToVariableLength(variableType);
            }
            catch
            {
                pTtargetConfig.VariableOffset = 0;
                pTtargetConfig.VariableLength = 0;
            }
        }

        /// <summary>
        /// Name-based entry to the fixed-offset lookup, using the same parser order. It never calls
        /// the native module and turns exceptions into a null config.
        /// </summary>
        protected void RetrieveIfrConfig4Z170XGaming5(String settingName, out IFRConfig pTtargetConfig)
        {
            SetupOptionItemTypes itemType = SetupOptionItemTypes.None;
            AMITSESetupOptionItemTypes itemType4AMITSE = AMITSESetupOptionItemTypes.None;
            pTtargetConfig = null;

            try
            {
                itemType = SetupOptionItemNameParser.GetType(settingName);
                if (itemType != SetupOptionItemTypes.None)
                {
                    RetrieveIfrConfig4Z170XGaming5(itemType, out pTtargetConfig);
                    return;
                }

                itemType4AMITSE = AMITSESetupOptionItemNameParser.GetType(settingName);
                RetrieveIfrConfig4Z170XGaming5(itemType4AMITSE, out pTtargetConfig);
            }
            catch
            {
                pTtargetConfig = null;
            }
        }

        /// <summary>
        /// Returns hard-coded positions instead of querying the native module. Each listed item is
        /// one byte; for example, ACBack gives offset 0x42B and length 1. Any other type gives
        /// offset 0 and length 0.
        /// </summary>
        protected void RetrieveIfrConfig4Z170XGaming5(SetupOptionItemTypes itemType, out IFRConfig pTtargetConfig)
        {
            pTtargetConfig = null;


            if (itemType == SetupOptionItemTypes.None)
            {
                return;
            }

            try
            {
                pTtargetConfig = new IFRConfig();

                //
                // Convert EFI setup to PI setup
                //
                switch (itemType)
                {
                    //// 0xD7 power on g             enabled
                    case SetupOptionItemTypes.BootupNumLockState:
                        pTtargetConfig.VariableOffset = 0x0000;
                        pTtargetConfig.VariableLength = 1;
                        break;
                    //// 0xE7 power on d 1067 0       g enabled
                    case SetupOptionItemTypes.ACBack:
                        pTtargetConfig.VariableOffset = 0x42B;
                        pTtargetConfig.VariableLength = 1;
                        break;
                    //// 0xE7 power on d 1068 0       g enabled
                    case SetupOptionItemTypes.PowerOnByKeyboard:
                        pTtargetConfig.VariableOffset = 0x42C;
                        pTtargetConfig.VariableLength = 1;
                        break;
                    //// 0xE7 power on d 1102 0       g enabled
                    case SetupOptionItemTypes.PowerOnByMouse:
                        pTtargetConfig.VariableOffset = 0x44E;
                        pTtargetConfig.VariableLength = 1;
                        break;
                    //// 0xE7 power on d 1073 0       g enabled
                    case SetupOptionItemTypes.Erp:
                        pTtargetConfig.VariableOffset = 0x431;
                        pTtargetConfig.VariableLength = 1;
                        break;
                    //// 0xE7 power on d 1103 0       g enabled
                    case SetupOptionItemTypes.SoftOffByPWRBTTN:
                        pTtargetConfig.VariableOffset = 0x44F;
                        pTtargetConfig.VariableLength = 1;
                        break;
                    //// others
                    default:
                        pTtargetConfig.VariableOffset = 0;
                        pTtargetConfig.VariableLength = 0;
                        break;
                }
            }
            catch
            {
                pTtargetConfig = null;
            }
        }

        /// <summary>
        /// Fixed-offset lookup for the second enumeration. Only FullScreenLOGOShow is known, at
        /// offset 0x50 with length 1; every other value gets offset 0 and length 0.
        /// </summary>
        protected void RetrieveIfrConfig4Z170XGaming5(AMITSESetupOptionItemTypes itemType, out IFRConfig pTtargetConfig)
        {
            pTtargetConfig = null;


            if (itemType == AMITSESetupOptionItemTypes.None)
            {
                return;
            }

            try
            {
                pTtargetConfig = new IFRConfig();

                //
                // Convert EFI setup to PI setup
                //
                switch (itemType)
                {
                    case AMITSESetupOptionItemTypes.FullScreenLOGOShow:
                        pTtargetConfig.VariableOffset = 0x0050;
                        pTtargetConfig.VariableLength = 1;
                        break;
                    //// others
                    default:
                        pTtargetConfig.VariableOffset = 0;
                        pTtargetConfig.VariableLength = 0;
                        break;
                }
            }
            catch
            {
                pTtargetConfig = null;
            }
        }

        /// <summary>
        /// Initializes the native module unless an earlier call already succeeded. It issues the
        /// native query with 0xFD, discards the returned type and offset, and treats only status 0
        /// as success. A missing module or entry point surfaces as an exception from the interop
        /// layer and leaves the flag false, so the next lookup tries again.
        /// </summary>
        private Boolean InitHiiLibrary()
        {
            Boolean result = false;
            UInt32 status = 0x00;
            Int32 variableType = 0;
            Int32 variableOffset = 0;


            // Already initialized, so no native call is made.
            if (InitialLibraryStatus)
            {
                result = true;
                return result;
            }
            try
            {
                status = NativeMethods.piGetSetupVariableOffset(0xFD, ref variableType, ref variableOffset);
                if (status != 0)
                {
                    return result;
                }

                result = true;
                InitialLibraryStatus = true;
            }
            catch
            {
                result = false;
                InitialLibraryStatus = false;
            }

            return result;
        }

        /// <summary>
        /// Mirror of InitHiiLibrary using 0xFE. Returns true without a call when nothing was
        /// initialized. A nonzero status keeps InitialLibraryStatus true, so a later FreeLibrary or
        /// Dispose can retry, while an exception clears the flag anyway.
        /// </summary>
        private Boolean FreeHiiLibrary()
        {
            Boolean result = false;
            UInt32 status = 0x00;
            Int32 variableType = 0;
            Int32 variableOffset = 0;

            if (InitialLibraryStatus == false)
            {
                result = true;
                return result;
            }
            try
            {
                //
                // Query indicated Setup variable offset, type and size.
                //
                status = NativeMethods.piGetSetupVariableOffset(0xFE, ref variableType, ref variableOffset);
                if (status != 0)
                {
                    return result;
                }

                result = true;
                InitialLibraryStatus = false;
            }
            catch
            {
                result = false;
                InitialLibraryStatus = false;
            }

            return result;
        }

        /// <summary>
        /// Turns the native type code into the byte length stored in the config; for example, 0x02
        /// gives 4 and 0x03 gives 8. Any code outside 0x00 to 0x03 gives 0, which marks the lookup
        /// unusable.
        /// </summary>
        private UInt32 ToVariableLength(Int32 variableType)
        {
            UInt32 variableLength = 0;

            switch (variableType)
            {
                //// Boolean
                case 0x00 /* Boolean */:
                    variableLength = 1;
                    break;
                //// Byte
                case 0x01 /* Byte    */:
                    variableLength = 2;
                    break;
                //// DWord
                case 0x02 /* Dword   */:
                    variableLength = 4;
                    break;
                //// QWord
                case 0x03 /* Qword   */:
                    variableLength = 8;
                    break;
                //// Others
                default:
                    variableLength = 0;
                    break;
            }

            return variableLength;
        }

        /// <summary>
        /// Single entry point into the native module; each call returns a UInt32 status, and
        /// callers accept only 0. The byte argument is either an item's setup number or one of the
        /// values InitHiiLibrary and FreeHiiLibrary pass.
        /// </summary>
        protected static class NativeMethods
        {
            /// <summary>
            /// The module is loaded on the first call rather than when the class loads, so a
            /// missing module only shows up inside the lookup methods' catch blocks.
            /// </summary>
            public const String ModuleName = "HiiLib.dll";

            /// <summary>
            /// Cdecl has to match the native export. The byte is passed as one unsigned byte, and
            /// both ref integers are passed as 4-byte values that the native side writes back.
            /// </summary>
            [DllImport(ModuleName, EntryPoint = "GetSetupVariableOffset", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern UInt32 piGetSetupVariableOffset(
                [MarshalAs(UnmanagedType.U1)] Byte pbNumber
                , [MarshalAs(UnmanagedType.I4)] ref Int32 piType
                , [MarshalAs(UnmanagedType.I4)] ref Int32 piOffset
                );
        }
    }
}
