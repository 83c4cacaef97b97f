namespace BiosSetupCmd.DataStructure
{
    /// <summary>
    /// Outcome of one run of the program; Program.Main prints one message for each.
    /// </summary>
    enum EnumCommandResult
    {
        Success,
        Error
    }
}
