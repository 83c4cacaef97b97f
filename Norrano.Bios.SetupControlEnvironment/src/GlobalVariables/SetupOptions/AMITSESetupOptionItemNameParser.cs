/*
 * Translates between setup option item types and their display names and setup numbers. GetText
 * and GetSetupNumber are fixed switch tables; GetType scans every enum value, asks GetText for its
 * name and compares it with the input. Only FullScreenLOGOShow currently has an entry, named "Full
 * Screen LOGO Show" with number 1.
 */
using System;

namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions
{
    public class AMITSESetupOptionItemNameParser
    {
        /// <summary>
        /// Matches the name exactly and case-sensitively against each type's display text. Types
        /// with no text are skipped, so an unknown name gives None.
        /// </summary>
        public static AMITSESetupOptionItemTypes GetType(string settingName)
        {
            AMITSESetupOptionItemTypes pReturn = AMITSESetupOptionItemTypes.None;
            string tempSettingName = String.Empty;

            // Null, empty or whitespace-only input returns None without scanning.
            if (String.IsNullOrEmpty(settingName) || String.IsNullOrWhiteSpace(settingName))
            {
                return pReturn;
            }
            // The loop stops at the first match in enum value order, so if two types shared a
            // text, the earlier one would win.
            foreach (AMITSESetupOptionItemTypes type in Enum.GetValues(typeof(AMITSESetupOptionItemTypes)))
            {
                tempSettingName = GetText(type);
                if ((!String.IsNullOrEmpty(tempSettingName))
                && (!String.IsNullOrWhiteSpace(tempSettingName)))
                {
                    if (String.Compare(settingName, tempSettingName) == 0)
                    {
                        pReturn = type;
                        break;
                    }
                }
            }
            return pReturn;
        }

        /// <summary>
        /// Every type without a case returns an empty string, which GetType treats as having no
        /// name; adding a case here also makes GetType recognise that name.
        /// </summary>
        public static string GetText(AMITSESetupOptionItemTypes settingType)
        {
            string pReturn = String.Empty;

            switch (settingType)
            {
                case AMITSESetupOptionItemTypes.FullScreenLOGOShow:
                    pReturn = "Full Screen LOGO Show";
                    break;
                default:
                    break;
            }
            return pReturn;
        }

        /// <summary>
        /// 255 is returned for any type without a setup number.
        /// </summary>
        public static byte GetSetupNumber(AMITSESetupOptionItemTypes settingType)
        {
            byte pReturn = 255;

            switch (settingType)
            {
                // For example, FullScreenLOGOShow yields 1, while None reaches the default branch
                // and keeps 255.
                case AMITSESetupOptionItemTypes.FullScreenLOGOShow:
                    pReturn = 1;
                    break;
                default:
                    break;
            }
            return pReturn;
        }
    }
}
