/*
 * Translates between setting types and the exact setting names they are known by, and gives each
 * type a one-byte setting number. GetType has no table of its own: it runs every enum value
 * through GetText and returns the first whose text equals the input. Adding a name in GetText is
 * therefore enough for GetType to recognise it.
 */
using System;

namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions
{
	/// <summary>
	/// 實際擷取設定項目文字與設定項目類型的相關處理類別
	/// </summary>
	public static class SetupOptionItemNameParser
	{
		/// <summary>
		/// 從設定項目名稱文字轉換得到設定項目類型
		/// </summary>
		/// <param name="settingName">設定項目名稱文字</param>
		/// <returns>傳回設定項目類型（假如文字不知道，則傳回結果是 SetupOptionItemTypes.None）</returns>
		public static SetupOptionItemTypes GetType(string settingName)
		{
			SetupOptionItemTypes returnValue = SetupOptionItemTypes.None; 
			string compareSettingName = string.Empty;

			if (string.IsNullOrEmpty(settingName) || string.IsNullOrWhiteSpace(settingName))
				return returnValue;

			// Types that GetText does not know, such as None, yield an empty string and are
			// skipped by the check below, so they can never match.
			foreach (SetupOptionItemTypes type in Enum.GetValues(typeof(SetupOptionItemTypes)))
			{
				compareSettingName = GetText(type);

				// The comparison is case-sensitive, so AC Back does not match AC BACK and the
				// result stays None.
				if (!string.IsNullOrEmpty(compareSettingName) &&
					!string.IsNullOrWhiteSpace(compareSettingName) &&
					string.Compare(settingName, compareSettingName) == 0)
				{ 
					returnValue = type; 
					break; 
				}//if (!string.IsNullOrEmpty(compareSettingName) ...
			}//foreach (SetupOptionItemTypes type in Enum.GetValues(typeof(SetupOptionItemTypes)))

			return returnValue;
		}//public static SetupOptionItemTypes GetType(string settingName)

		/// <summary>
		/// 轉換設定項目類型成為設定項目文字
		/// </summary>
		/// <param name="settingType">設定項目類型</param>
		/// <returns>傳回設定項目文字（假如類型不知道，則傳回結果是空字串）</returns>
		public static string GetText(SetupOptionItemTypes settingType)
		{
			string returnValue = string.Empty;

			switch (settingType)
			{ 
				case SetupOptionItemTypes.BootupNumLockState:
					returnValue = "Bootup NumLock State";
					break;
				case SetupOptionItemTypes.ACBack:
					returnValue = "AC BACK";
					break;
				case SetupOptionItemTypes.PowerOnByKeyboard:
					returnValue = "Power On By Keyboard";
					break;
				case SetupOptionItemTypes.PowerOnByMouse:
					returnValue = "Power On By Mouse";
					break;
				case SetupOptionItemTypes.Erp:
					returnValue = "Erp";
					break;
				case SetupOptionItemTypes.SoftOffByPWRBTTN:
					returnValue = "Soft-Off By PWR-BTTN";
					break;
				default:
					break;
			}//switch (settingType)

			return returnValue;
		}//public static string GetText(SetupOptionItemTypes settingType)

		/// <summary>
		/// 取得設定項目所對應的號碼
		/// </summary>
		/// <param name="settingType">設定項目類型</param>
		/// <returns>傳回設定項目號碼（假如類型不知道，則傳回結果是 255）</returns>
		public static byte GetSetupNumber(SetupOptionItemTypes settingType)
		{
			// Every type without a case below gets 255, including PowerOnByKeyboard,
			// PowerOnByMouse and None.
			byte returnValue = 255;

			switch (settingType)
			{ 
				case SetupOptionItemTypes.BootupNumLockState:
					returnValue = 0;
					break;
				case SetupOptionItemTypes.ACBack:
					returnValue = 2;
					break;
				case SetupOptionItemTypes.Erp:
					returnValue = 3;
					break;
				case SetupOptionItemTypes.SoftOffByPWRBTTN:
					returnValue = 4;
					break;
				default:
					break;
			}//switch (settingType)

			return returnValue;
		}//public static byte GetSetupNumber(SetupOptionItemTypes settingType)
	}//public static class SetupOptionItemNameParser
}//namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions
