/*
 * Reads and writes the firmware language settings through BiosVariables calls and turns the raw
 * ASCII bytes into .NET strings. GetAvailable reads the supported-code list into a 4096-byte
 * buffer, trims it to the size the call reports, decodes it and hands the text to
 * RetrieveCultureNames, which splits it into single codes. GetCurrent reads the active code and
 * drops a trailing NUL. SetCurrent sends a code back as plain ASCII bytes. The methods keep no
 * state between calls, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables
{
    public class LanguageManagement : GenericManagement
    {
        const string STR_PLATFORM_LANGUAGE_CODES = "PlatformLangCodes";
        const string STR_PLATFORM_LANGUAGE = "PlatformLang";

        const string STR_CULTURE_NAME_EN = "en-US";

        const string STR_CULTURE_NAME_ZH = "zh-cht";
        const string STR_CULTURE_NAME_ZH_CHS = "zh-chs";
        const string STR_CULTURE_NAME_RU = "ru-RU";

        const string STR_CULTURE_NAME_DE = "de-DE";
        const string STR_CULTURE_NAME_JA = "ja-JP";
        const string STR_CULTURE_NAME_KO = "ko-KR";
        const string STR_CULTURE_NAME_ES = "es-ES";
        const string STR_CULTURE_NAME_FR = "fr-FR";

        const string STR_CULTURE_NAME_SV = "sv-SE";
        const string STR_CULTURE_NAME_IT = "it-IT";
        const string STR_CULTURE_NAME_PT = "pt-PT";
        const string STR_CULTURE_NAME_VI = "vi-VN";
        const string STR_CULTURE_NAME_ID = "id-ID";

        const string STR_CULTURE_NAME_AR = "ar-AE";
        const string STR_CULTURE_NAME_TH = "th-TH";
        const string STR_CULTURE_NAME_TR = "tr-TR";
        const string STR_CULTURE_NAME_PL = "pl-PL";
        const string STR_CULTURE_NAME_FA = "fa-IR";

        #region Private Member Functions

        /// <summary>
        /// Get Culture Names.
        /// </summary>
        /// <param name="string4LanguageCodes">String to represent Language Codes.</param>
        /// <param name="pSupportLanguageCodes">Support Language Codes.</param>
        private void RetrieveCultureNames(
            string string4LanguageCodes,
            ref List<string> pSupportLanguageCodes)
        {
            string[] allLanguageCodes;

            //
            // Separator character.
            //
            char[] splitter = { ';', '\0' };

            // The caller's list is emptied first, so it holds only this call's result, and it
            // stays empty when the input text is blank.
            if (pSupportLanguageCodes.Count > 0)
            {
                pSupportLanguageCodes.Clear();
            }

            if (string.IsNullOrEmpty(string4LanguageCodes) ||
                string.IsNullOrWhiteSpace(string4LanguageCodes))
            {
                return;
            }

            try
            {
                // Splitting on both ';' and NUL means a terminator or zero padding only adds empty
                // pieces, which the check below drops. For example, "en-US;fr-FR\0" splits into
                // "en-US", "fr-FR" and "", which gives two codes.
                allLanguageCodes = string4LanguageCodes.Split(splitter);

                if (allLanguageCodes.Count() == 0)
                {
                    return;
                }

                foreach (string languageCode in allLanguageCodes)
                {
                    if (!string.IsNullOrEmpty(languageCode) &&
                        !string.IsNullOrWhiteSpace(languageCode))
                    {
                        pSupportLanguageCodes.Add(languageCode.Trim());
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        #endregion 

        /// <summary>
        /// Get Available Language Codes.
        /// </summary>
        /// <param name="pLanguageCodes">Language Codes.</param>
        public void GetAvailable(ref List<string> pLanguageCodes)
        {
            byte[] allLanguageCodes;
            byte[] realLanguageCodes;
            string string4LanguageCodes;
            uint piReturn = 0;
            uint variableSize = 0;

            // A null list is left as it is and nothing is read.
            if (pLanguageCodes == null)
            {
                return;
            }

            if (pLanguageCodes.Count > 0)
            {
                pLanguageCodes.Clear();
            }

            try
            {
                // variableSize goes in as the buffer's capacity and, through ref, comes back as
                // the number of bytes the call filled.
                allLanguageCodes = new byte[4096];
                variableSize = 4096;

                piReturn = BiosVariables.piGetBiosLanguageCodes(
                    allLanguageCodes,
                    ref variableSize);

                // A nonzero return counts as failure, and the list stays empty.
                if (piReturn != 0)
                {
                    return;
                }

                if (variableSize == 0)
                {
                    return;
                }

                // Only the reported bytes are copied, so the unused zero bytes in the rest of the
                // 4096-byte buffer are not decoded. For example, a reported size of 12 copies
                // bytes 0 to 11.
                realLanguageCodes = new byte[variableSize];

                for (uint index = 0; index < variableSize; index++)
                {
                    realLanguageCodes[index] = allLanguageCodes[index];
                }

                // ASCII decoding turns any byte above 127 into '?'.
                string4LanguageCodes = Encoding.ASCII.GetString(realLanguageCodes);

                RetrieveCultureNames(
                    string4LanguageCodes,
                    ref pLanguageCodes);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Get Current Language Code.
        /// </summary>
        /// <param name="pCurrentLanguageCode">Current Language Code.</param>
        public void GetCurrent(out string pCurrentLanguageCode)
        {
            byte[] language;
            byte[] realLanguageCode;
            uint variableSize = 0;
            uint updateVariableSize = 0;

            // The 80-byte buffer and variableSize work the same in/out way as in GetAvailable.
            language = new byte[80];
            variableSize = 80;

            // Null is the result whenever the native call returns nonzero or throws.
            pCurrentLanguageCode = null;

            try
            {
                if (BiosVariables.piGetBiosLanguage(
                    language,
                    ref variableSize) == 0)
                {
                    // A trailing NUL is left out of the string. For example, "en-US\0" with size 6
                    // becomes 5 bytes, which decode to "en-US"; without the NUL all 6 bytes are
                    // kept.
                    if (language[variableSize - 1] == 0)
                    {
                        updateVariableSize = variableSize - 1;
                    }
                    else
                    {
                        updateVariableSize = variableSize;
                    }

                    realLanguageCode = new byte[updateVariableSize];

                    for (uint index = 0; index < updateVariableSize; index++)
                    {
                        realLanguageCode[index] = language[index];
                    }

                    pCurrentLanguageCode = Encoding.ASCII.GetString(realLanguageCode);
                }
            }
            catch
            {
                pCurrentLanguageCode = null;
            }
        }

        /// <summary>
        /// Set Current Language Code.
        /// </summary>
        /// <param name="newLanguageCode">New Language Code.</param>
        /// <returns>Return TRUE or FALSE.</returns>
        public bool SetCurrent(string newLanguageCode)
        {
            bool result = false;

            uint dataSize = 0;

            // A blank code is rejected before any native call is made.
            if (string.IsNullOrEmpty(newLanguageCode) ||
                string.IsNullOrWhiteSpace(newLanguageCode))
            {
                return result;
            }

            try
            {
                //UTF16 (Language Code => like 'en-US') -> ASCII ([101 110 45 85 83]).
                Byte[] Utf16Byte = Encoding.Unicode.GetBytes(newLanguageCode);
                // Characters outside ASCII become '?', and no NUL terminator is added, so dataSize
                // equals the character count: "en-US" gives 5.
                Byte[] AsciiByte = Encoding.Convert(Encoding.Unicode, Encoding.ASCII, Utf16Byte);

                dataSize = (uint)AsciiByte.Length;

                // Success is a zero return, the same convention as the read calls.
                if (BiosVariables.piSetBiosLanguage(AsciiByte, dataSize) == 0)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}
