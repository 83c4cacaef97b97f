using System;

namespace Norrano.Bios.SetupControlEnvironment.SystemInformation
{
    /// <summary>
    /// BIOS Summary.
    /// </summary>
    public class BiosSummary
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BiosSummary()
        {
            // "N/A" and zero stand in until the real values are read.
            this.ModelName = "N/A";
            this.Version = "N/A";
            this.SmiPort = 0;
            // DateTime.Today gives midnight of the local date.
            this.CreateTime = DateTime.Today;
        }

        /// <summary>
        /// Motherboard Model Name.
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// BIOS Version.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// SMI Port.
        /// </summary>
        public int SmiPort { get; set; }

        /// <summary>
        /// BIOS Create Time.
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
