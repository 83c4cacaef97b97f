/*
 * Describes one boot entry; sorting a list of these orders it by SequenceNumber alone, and a null
 * entry compares as smaller than any instance.
 */
using System;

namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables.BootOption
{
    public class BootLoadOption : IComparable<BootLoadOption>
    {
        public BootLoadTypes Type { get; set; }
        public int SequenceNumber { get; set; }
        public int GroupNumber { get; set; }
        public string Description { get; set; }

        public int CompareTo(BootLoadOption newBootLoadOption)
        {
            if(newBootLoadOption == null)
            {
                return 1;
            }
            return this.SequenceNumber.CompareTo(newBootLoadOption.SequenceNumber);
        }
    }
}
