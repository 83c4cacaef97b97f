using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables
{
    //
    // This class will be used to communicate with win library.
    //
    //
    public class GenericManagement
    {
        //
        // Default constructor.
        //
        //
        public GenericManagement()
        {
        }

        //
        // BiosVariables class is a low-level interface that gets direct access to Bios Varibales.
        //
        //
        protected static class BiosVariables
        {
            //
            // Cache value of Library Name for repeated use.
            //
            //
            public const string ModuleName = "BiosFunc.dll";

            //
            // piGetBiosLanguageCodes gets the supported language codes defined in UEFI Bios.
            //
            //
            [DllImport(ModuleName, EntryPoint = "GetBiosLanguageCodes", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piGetBiosLanguageCodes(
                [MarshalAs(UnmanagedType.LPArray)] byte[] pbDataBuffer,
                ref uint dwDataSize);

            //
            // piGetBiosLanguage gets the currently chosen language code defined in UEFI Bios.
            //
            //
            [DllImport(ModuleName, EntryPoint = "GetBiosLanguage", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piGetBiosLanguage(
                [MarshalAs(UnmanagedType.LPArray)] byte[] pbDataBuffer,
                ref uint dwDataSize);

            //
            // piSetBiosLanguage sets a specific language variable defined in UEFI Bios.
            //
            //
            [DllImport(ModuleName, EntryPoint = "SetBiosLanguage", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piSetBiosLanguage(
                [MarshalAs(UnmanagedType.LPArray)] byte[] pbDataBuffer,
                uint dwDataSize);


            //
            // GetSetupVariable gets setup variables from hardware.
            //
            //
            [DllImport(ModuleName, EntryPoint = "GetSetupVariable", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piGetSetupVariable(
                [MarshalAs(UnmanagedType.LPArray)] byte[] pbDataBuffer,
                ref uint dwDataSize);

            //
            // piSetSetupVariable sets setup variables defined in UEFI Bios.
            //
            //
            [DllImport(ModuleName, EntryPoint = "SetSetupVariable", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piSetSetupVariable(
                [MarshalAs(UnmanagedType.LPArray)] byte[] pbDataBuffer,
                uint dwDataSize);

            //
            // piGetBiosModalName gets Bios Modal name that is currently running.
            //
            //
            [DllImport(ModuleName, EntryPoint = "GetBiosModalName", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piGetBiosModalName(
                [MarshalAs(UnmanagedType.LPArray)] byte[] pbBuf,
                uint dwBufSize);

            //
            // piGetBiosVersion gets the version info of Bios.
            //
            //
            [DllImport(ModuleName, EntryPoint = "GetBiosVersion", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piGetBiosVersion(
                [MarshalAs(UnmanagedType.LPArray)] byte[] pbBuf,
                uint dwBufSize);

            //
            // piGetBiosBuildDate gets the build date of Bios.
            //
            //
            [DllImport(ModuleName, EntryPoint = "GetBiosBuildDate", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern void piGetBiosBuildDate(
                out ushort wYear,
                out byte bMonth,
                out byte bDay);

            //
            // piSetSioPowerOnPassword sets SIO power-on password defined in Bios.
            //
            //
            [DllImport(ModuleName, EntryPoint = "SetSioPowerOnPassword", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piSetSioPowerOnPassword(
                [MarshalAs(UnmanagedType.LPArray)] byte[] pbDataBuffer,
                uint dwDataSize);

            //
            // piGetAmiTseSetupVariable gets AMITSE setup variables from hardware.
            //
            //
            [DllImport(ModuleName, EntryPoint = "GetAmiTseSetupVariable", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piGetAmiTseSetupVariable(
                [MarshalAs(UnmanagedType.LPArray)] byte[] pbDataBuffer,
                ref uint dwDataSize);

            //
            // piSetAmiTseSetupVariable sets AMITSE setup variables defined in UEFI Bios.
            //
            //
            [DllImport(ModuleName, EntryPoint = "SetAmiTseSetupVariable", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piSetAmiTseSetupVariable(
                [MarshalAs(UnmanagedType.LPArray)] byte[] pbDataBuffer,
                uint dwDataSize);

        }

        //
        // NativeMethods class is a low-level interface that gets direct access to Native Functions.
        //
        //
        protected static class NativeMethods
        {
            //
            // Cache value of Library Name for repeated use.
            //
            //
            public const string ModuleName = "btorder.dll";

            //
            // Check the Boot Mode immediately.
            //
            //
            [DllImport(ModuleName, EntryPoint = "CheckUefiMode", CallingConvention = CallingConvention.Cdecl)]
            public static extern bool piCheckUefiMode();

            //
            // Get the list of available boot option.
            //
            //
            [DllImport(ModuleName, EntryPoint = "GetAvailableBootOption", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piGetAvailableBootOption(StringBuilder lpReturnBuf, int bufLen);

            //
            // Set the boot device order.
            //
            //
            [DllImport(ModuleName, EntryPoint = "SetBootDevice", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piSetBootDevice([MarshalAs(UnmanagedType.LPWStr)] string DevName);

            //
            // Get the boot device detail order.
            //
            //
            [DllImport(ModuleName, EntryPoint = "GetBootDevice", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piGetBootDevice(StringBuilder lpReturnBuf, int bufLen);

            //
            // Obtain the priority of the existing boot device. 
            //
            //
            [DllImport(ModuleName, EntryPoint = "GetBootOrder", CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piGetBootOrder([MarshalAs(UnmanagedType.LPArray)] byte[] order, int bufLen);

            //
            // Obtain the priority of the existing boot device(same as GetBootOrder)
            //
            //
            [DllImport(ModuleName, EntryPoint = "RtnBootOrder", CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piRtnBootOrder([MarshalAs(UnmanagedType.LPArray)] byte[] order, int bufLen);

            //
            // Get device subtype boot order.
            //
            //
            [DllImport(ModuleName, EntryPoint = "GetBootGroupData", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piGetBootGroupData(int iGroup, StringBuilder lpReturnBuf, int bufLen);

            //
            // Obtain priority of existing BBS option. 
            //
            //
            [DllImport(ModuleName, EntryPoint = "GetBBSOptionOrder", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piGetBBSOptionOrder(int iGroup, StringBuilder lpReturnBuf, int bufLen);

            //
            // Change boot option priority. 
            //
            //
            [DllImport(ModuleName, EntryPoint = "ChangeBootOrder", CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piChangeBootOrder([MarshalAs(UnmanagedType.LPArray)] byte[] order, uint bufLen);

            //
            // Change BBS option priority by device subtype.
            //
            //
            [DllImport(ModuleName, EntryPoint = "ChangeBBSOptionOrder", CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piChangeBBSOptionOrder(int iGroup, [MarshalAs(UnmanagedType.LPArray)] byte[] order, int bufSize);

            //
            // Set Snm of BBS option.
            //
            //
            [DllImport(ModuleName, EntryPoint = "PassBbsAssocData", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern void piPassBbsAssocData(int numGuid,
                                                [MarshalAs(UnmanagedType.LPArray)] byte[] aryGuid,
                                                string sSnNumber);

            //
            // Get UEFI GlobalVariable
            //
            [DllImport(ModuleName, EntryPoint = "UefiGetVariable", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern uint piUefiGetVariable([MarshalAs(UnmanagedType.LPWStr)] string varName, [MarshalAs(UnmanagedType.LPArray)] byte[] buf, int len);

            //
            // Set UEFI GlobalVariable
            //
            [DllImport(ModuleName, EntryPoint = "UefiSetVariable", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern int piUefiSetVariable([MarshalAs(UnmanagedType.LPWStr)] string varName, [MarshalAs(UnmanagedType.LPArray)] byte[] buf, int len);
        }
    }
}
