/*
 * Holds the selected language code and the list of available codes. The constructor sets the code
 * to an empty string and the list to an empty list, so callers can add codes without a null check.
 */
using System;
using System.Collections.Generic;

namespace BiosSetupCmd.DataStructure
{
    public class LanguageConfiguration
    {
        public LanguageConfiguration()
        {
            this.CodeSelected = String.Empty;
            this.AvalibleCodes = new List<String>();
        }
        
        public String CodeSelected { get; set; }

        public List<String> AvalibleCodes { get; set; }
    }
}
