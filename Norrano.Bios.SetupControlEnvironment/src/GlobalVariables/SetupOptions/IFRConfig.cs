/*
 * Holds a setting's byte offset and length in the setup buffer.
 */
namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions
{
    public class IFRConfig
    {
        public uint VariableOffset { get; set; }
        public uint VariableLength { get; set; }
    }
}
