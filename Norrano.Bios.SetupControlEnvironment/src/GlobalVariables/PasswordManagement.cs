/*
 * Sets the SIO power-on password through the native library, always as a 5-byte block. A null or
 * empty password sends five zero bytes. Longer strings are rejected, and shorter ones are
 * zero-padded, so "ab" becomes 0x61, 0x62, 0, 0, 0. Each character must fit in a byte; otherwise
 * Convert.ToByte throws, which is turned into false. Get never reads the firmware and always
 * returns an empty string.
 */
using System;
using System.Linq;

using Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions;

namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables
{
    public class PasswordManagement : GenericManagement
    {
        public PasswordManagement()
        {
        }

        public bool Set(string newPassword)
        {
            bool pReturn = false;
            uint dwReturn = 0;
            char[] newPasswordArray;
            byte[] byPassword = new byte[5];

            try
            {
                if (String.IsNullOrEmpty(newPassword)
                && String.IsNullOrWhiteSpace(newPassword))
                {
                    dwReturn = BiosVariables.piSetSioPowerOnPassword(byPassword, 5);
                }
                else
                {
                    if (newPassword.Length > 5)
                    {
                        return pReturn;
                    }
                    newPasswordArray = newPassword.ToCharArray();
                    for (int i = 0; i < newPasswordArray.Count(); i++)
                    {
                        byPassword[i] = System.Convert.ToByte(newPasswordArray[i]);
                    }

                    dwReturn = BiosVariables.piSetSioPowerOnPassword(byPassword, 5);
                }

                pReturn = (dwReturn == 0);
            }
            catch
            {
                pReturn = false;
            }

            return pReturn;            
        }

        public void Get(out string currentPassword)
        {
            currentPassword = String.Empty;
        }
    }
}
