/*
 * Builds the fixed option lists that a firmware setting can take, and maps between an option's
 * stored value, its position in the list and an on/off reading. Create picks one builder per
 * setting type. Each builder clears the caller's collection and refills it with items whose Value
 * counts up from 0 in list order. GetSelectedIndex goes from a stored value to a position,
 * IsValueEnable goes from a position to a boolean, and GetSelectedIndex4EnableValue goes from a
 * boolean back to a position. The last two choose between Enabled/Disabled and On/Off wording by
 * looking at the first item's Name.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions
{
	/// <summary>
	/// Observable list of option items, so a bound selector sees each Clear and Add that the
	/// builders make.
	/// </summary>
	public class SetupOptionItemCollection : ObservableCollection<SetupOptionItem>
	{
		public SetupOptionItemCollection() :
			// 我們沒有自訂比較邏輯，和基礎介面的這部分處理是一樣的
			base()
		{ }
	}

	/// <summary>
	/// 用來產生與不同設定項目類型相對應的選項列表繫結資料集合
	/// </summary>
	public static class SetupOptionItemGenerator
	{
		/// <summary>
		/// 根據不同的設定項目類型，產生相對應的選項列表繫結資料集合
		/// </summary>
		/// <param name="optionType">儲存要產生選項列表繫結資料集合的設定項目類型</param>
		/// <param name="pNewSetupOptionItems">儲存有被建立選項列表繫結資料集合內容的輸入/輸出定址</param>
		public static void Create(SetupOptionItemTypes optionType, ref SetupOptionItemCollection pNewSetupOptionItems)
		{
			// Types without a builder, such as None, fall to default and leave the collection
			// exactly as passed in, not cleared. The builders only change the collection's
			// contents and never assign the ref parameter, so the caller must pass an existing
			// collection; a null one stays null.
			switch (optionType)
			{ 
				case SetupOptionItemTypes.BootupNumLockState:
					CreateOnOff(ref pNewSetupOptionItems); 
					break;
				case SetupOptionItemTypes.Erp:
					CreateEnabledDisabled(ref pNewSetupOptionItems);
					break;
				case SetupOptionItemTypes.ACBack:
					CreateAcBack(ref pNewSetupOptionItems);
					break;
				case SetupOptionItemTypes.PowerOnByKeyboard:
					CreatePowerOnByKeyboard(ref pNewSetupOptionItems);
					break;
				case SetupOptionItemTypes.PowerOnByMouse:
					CreatePowerOnByMouse(ref pNewSetupOptionItems);
					break;
				case SetupOptionItemTypes.SoftOffByPWRBTTN:
					CreateSoftOffByPWRBTTN(ref pNewSetupOptionItems);
					break;
				default:
					break;
			}//switch
		}//public static void Create(SetupOptionItemTypes optionType, ref SetupOptionItemCollection pNewSetupOptionItems)

		/// <summary>
		/// 建立 On/Off 選項列表
		/// </summary>
		public static void CreateOnOff(ref SetupOptionItemCollection pNewSetupOptionItems)
		{
			// A null collection is left alone rather than created here, so Create with a null
			// argument does nothing.
			if (pNewSetupOptionItems == null) return;//ref 物件為 null，無法處理
			
			// Clearing first keeps repeated calls from piling up duplicates; without it a second
			// Create would give Off, On, Off, On.
			if (pNewSetupOptionItems.Count > 0)
				pNewSetupOptionItems.Clear();
			
			//實值選項列表
			pNewSetupOptionItems.Add(new SetupOptionItem() { Name = "Off", DisplayName = "Off", Value = 0 });
			// Value equals list position, so a stored 1 maps to index 1 in GetSelectedIndex. On is
			// the Name that IsOn and GetSelectedIndex4OnText look for.
			pNewSetupOptionItems.Add(new SetupOptionItem() { Name = "On", DisplayName = "On", Value = 1 });
		}//public static void CreateOnOff(ref SetupOptionItemCollection pNewSetupOptionItems)

		/// <summary>
		/// 建立 Enabled/Disabled 選項列表
		/// </summary>
		public static void CreateEnabledDisabled(ref SetupOptionItemCollection pNewSetupOptionItems)
		{
			if (pNewSetupOptionItems == null) return;//ref 物件為 null，無法處理

			if (pNewSetupOptionItems.Count > 0)
				pNewSetupOptionItems.Clear();

			//實值選項列表
			pNewSetupOptionItems.Add(new SetupOptionItem() { Name = "Disabled", DisplayName = "Disabled", Value = 0 });
			// The first Name in this list is Disabled, which routes it to the Enabled/Disabled
			// branch of IsValueEnable and GetSelectedIndex4EnableValue.
			pNewSetupOptionItems.Add(new SetupOptionItem() { Name = "Enabled", DisplayName = "Enabled", Value = 1 });
		}//public static void CreateEnabledDisabled(ref SetupOptionItemCollection pNewSetupOptionItems)

		/// <summary>
		/// 建立 AC BACK 选项列表
		/// </summary>
		public static void CreateAcBack(ref SetupOptionItemCollection pNewSetupOptionItems)
		{
			if (pNewSetupOptionItems == null) return;//ref 物件為 null，無法處理

			if (pNewSetupOptionItems.Count > 0)
				pNewSetupOptionItems.Clear();

			//實值選項列表
			pNewSetupOptionItems.Add(new SetupOptionItem() { Name = "Memory", DisplayName = "Memory", Value = 0 });
			// This list has neither On nor Enabled as a Name, so IsValueEnable reads false for
			// every position and GetSelectedIndex4EnableValue returns -1.
			pNewSetupOptionItems.Add(new SetupOptionItem() { Name = "Always On", DisplayName = "Always On", Value = 1 });
			pNewSetupOptionItems.Add(new SetupOptionItem() { Name = "Always Off", DisplayName = "Always Off", Value = 2 });
		}//public static void CreateAcBack(ref SetupOptionItemCollection pNewSetupOptionItems)

		/// <summary>
		/// 建立 Power On BY Keyboard 選項列表
		/// </summary>
		public static void CreatePowerOnByKeyboard(ref SetupOptionItemCollection pNewSetupOptionItems)
		{
			if (pNewSetupOptionItems == null) return;//ref 物件為 null，無法處理

			if (pNewSetupOptionItems.Count > 0)
				pNewSetupOptionItems.Clear();

			//實值選項列表
			pNewSetupOptionItems.Add(new SetupOptionItem() { Name = "Disabled", DisplayName = "Disabled", Value = 0 });
			pNewSetupOptionItems.Add(new SetupOptionItem() { Name = "Password", DisplayName = "Password", Value = 1 });
			pNewSetupOptionItems.Add(new SetupOptionItem() { Name = "Keyboard 98", DisplayName = "Keyboard 98", Value = 2 });
			// Values run 0 to 3 in list order, so a stored value of 3 selects Any Key at index 3.
			pNewSetupOptionItems.Add(new SetupOptionItem() { Name = "Any Key", DisplayName = "Any Key", Value = 3 });
		}//public static void CreatePowerOnByKeyboard(ref SetupOptionItemCollection pNewSetupOptionItems)

		/// <summary>
		/// 建立 Power On BY Mouse 選項列表
		/// </summary>
		public static void CreatePowerOnByMouse(ref SetupOptionItemCollection pNewSetupOptionItems)
		{
			if (pNewSetupOptionItems == null) return;//ref 物件為 null，無法處理

			if (pNewSetupOptionItems.Count > 0)
				pNewSetupOptionItems.Clear();

			//實值選項列表
			pNewSetupOptionItems.Add(new SetupOptionItem() { Name = "Disabled", DisplayName = "Disabled", Value = 0 });
			pNewSetupOptionItems.Add(new SetupOptionItem() { Name = "Move", DisplayName = "Move", Value = 1 });
			// Same 0-based numbering: a stored 2 selects Double Click at index 2.
			pNewSetupOptionItems.Add(new SetupOptionItem() { Name = "Double Click", DisplayName = "Double Click", Value = 2 });
		}//public static void CreatePowerOnByMouse(ref SetupOptionItemCollection pNewSetupOptionItems)

		/// <summary>
		/// 建立 Soft-Off BY PWR-BTTN 选项列表
		/// </summary>
		public static void CreateSoftOffByPWRBTTN(ref SetupOptionItemCollection pNewSetupOptionItems)
		{
			if (pNewSetupOptionItems == null) return;//ref 物件為 null，無法處理

			if (pNewSetupOptionItems.Count > 0)
				pNewSetupOptionItems.Clear();

			//實值選項列表
			pNewSetupOptionItems.Add(new SetupOptionItem() { Name = "Instant-Off", DisplayName = "Instant-Off", Value = 0 });
			// Name and DisplayName differ here. Text lookups compare Name, so searching for the
			// displayed Delay 4 Sec. with its period finds nothing and returns -1.
			pNewSetupOptionItems.Add(new SetupOptionItem() { Name = "Delay 4 Sec", DisplayName = "Delay 4 Sec.", Value = 1 });
		}//public static void CreateSoftOffByPWRBTTN(ref SetupOptionItemCollection pNewSetupOptionItems)

		/// <summary>
		/// 取得設定值對應的選項位置
		/// </summary>
		/// <param name="sourceItems">來源設定項目清單</param>
		/// <param name="targetValue">目標實際值</param>
		/// <returns>傳回選項位置</returns>
		public static int GetSelectedIndex(SetupOptionItemCollection sourceItems, int targetValue)
		{
			// -1 is the not-found result for a null or empty list, for a value that is absent, and
			// for any failure inside the loop.
			int returnIndex = -1;
			if (sourceItems == null) return returnIndex;
			if (sourceItems.Count == 0) return returnIndex;
			
			try
			{
				for (int i = 0; i < sourceItems.Count; i++)
				{
					// First match wins: if two items share a Value, the lower index is returned.
					if (sourceItems[i].Value == targetValue)
					{
						returnIndex = i;
						break;
					}//if (sourceItems[i].Value == targetValue)
				}//for (int i = 0; i < sourceItems.Count; i++)
			}
			catch
			{
				// A null item in the list throws on .Value and lands here, so the caller gets -1
				// rather than an exception.
				returnIndex = -1;
			}

			return returnIndex; 
		}//public static int GetSelectedIndex(SetupOptionItemCollection sourceItems, int targetValue)

		/// <summary>
		/// 取得設定值對應的控制欄是否啟用
		/// </summary>
		/// <param name="sourceItems">來源設定項目清單</param>
		/// <param name="targetSelectedIndex">選項位置</param>
		/// <returns>傳回 true 表示可編輯，否則不可編輯</returns>
		public static bool IsValueEnable(SetupOptionItemCollection sourceItems, int targetSelectedIndex)
		{
			bool returnValue = false;
			string firstOptionText = string.Empty;
			
			if (sourceItems == null) return returnValue;
			if (sourceItems.Count == 0) return returnValue;
			// Out-of-range positions, such as -1 from a failed lookup, read as false before any
			// item is touched.
			if (targetSelectedIndex < 0) return returnValue;
			if (targetSelectedIndex >= sourceItems.Count) return returnValue;

			// The wording is decided by the first item only, ignoring case. For the
			// CreateEnabledDisabled list the first Name is Disabled, so index 1 goes to IsEnable,
			// reads Enabled and gives true. For the CreateOnOff list the first Name is Off, so
			// IsOn is used and index 1 gives true. Any other first Name, such as Memory, also
			// takes the IsOn path.
			firstOptionText = sourceItems[0].Name;//以第一筆選項文字作為判斷依據

			if (string.IsNullOrEmpty(firstOptionText) || string.IsNullOrWhiteSpace(firstOptionText))
				return returnValue;

			if (string.Compare(firstOptionText, "Enabled", true) == 0 ||
				string.Compare(firstOptionText, "Disabled", true) == 0)
				returnValue = IsEnable(sourceItems, targetSelectedIndex);
			else
				returnValue = IsOn(sourceItems, targetSelectedIndex);			
			
			return returnValue;
		}//public static bool IsValueEnable(SetupOptionItemCollection sourceItems, int targetSelectedIndex)

		/// <summary>
		/// 取得啟用狀態對應的控制欄是否啟用
		/// </summary>
		/// <param name="sourceItems">來源設定項目清單</param>
		/// <param name="targetSelectedIndex">選項位置</param>
		/// <returns>傳回 true 表示可編輯，否則不可編輯</returns>
		public static bool IsEnable(SetupOptionItemCollection sourceItems, int targetSelectedIndex)
		{
			// True only when the item at that position is named Enabled, ignoring case.
			return IsSameText(sourceItems, targetSelectedIndex, "Enabled");
		}//public static bool IsEnable(SetupOptionItemCollection sourceItems, int targetSelectedIndex)

		/// <summary>
		/// 取得啟動狀態對應的控制欄是否啟用
		/// </summary>
		/// <param name="sourceItems">來源設定項目清單</param>
		/// <param name="targetSelectedIndex">選項位置</param>
		/// <returns>傳回 true 表示可編輯，否則不可編輯</returns>
		public static bool IsOn(SetupOptionItemCollection sourceItems, int targetSelectedIndex)
		{
			return IsSameText(sourceItems, targetSelectedIndex, "On");
		}//public static bool IsOn(SetupOptionItemCollection sourceItems, int targetSelectedIndex)

		/// <summary>
		/// 取得選項文字是否可編輯欄位
		/// </summary>
		/// <param name="sourceItems">來源設定項目清單</param>
		/// <param name="targetSelectedIndex">選項位置</param>
		/// <param name="targetText">比對的選項文字</param>
		/// <returns>傳回 true 表示可編輯，否則不可編輯</returns>
		public static bool IsSameText(SetupOptionItemCollection sourceItems, int targetSelectedIndex, string targetText)
		{
			bool returnValue = false;

			// A blank target text is refused before the list is examined, so it never matches an
			// item.
			if (string.IsNullOrEmpty(targetText) || string.IsNullOrWhiteSpace(targetText)) 
				return returnValue;

			if (sourceItems == null) return returnValue;
			if (sourceItems.Count == 0) return returnValue;
			if (targetSelectedIndex < 0) return returnValue;
			// These range checks keep the indexer below from throwing. The comparison then uses
			// Name, not DisplayName, and a null Name simply compares unequal and gives false.
			if (targetSelectedIndex >= sourceItems.Count) return returnValue;

			//在忽略大小寫的考量下，選項文字完全吻合
			returnValue = string.Compare(sourceItems[targetSelectedIndex].Name, targetText, true) == 0;
				
			return returnValue;
		}//public static bool IsSameText(SetupOptionItemCollection sourceItems, int targetSelectedIndex, string targetText)

		/// <summary>
		/// 由啟用狀態取得要對應的游標位置
		/// </summary>
		/// <param name="sourceItems">來源設定項目清單</param>
		/// <param name="targetEnable">啟用狀態</param>
		/// <returns>傳回跟啟用狀態對應的游標位置</returns>
		public static int GetSelectedIndex4EnableValue(SetupOptionItemCollection sourceItems, bool targetEnable)
		{ 
			int returnValue = -1;
			string firstItemName = string.Empty;

			if (sourceItems == null) return returnValue;
			if (sourceItems.Count == 0) return returnValue;
			
			// Mirror of IsValueEnable: the first item's Name picks the wording, then the boolean
			// becomes a text to find. For the On/Off list, true becomes On and gives index 1, and
			// false becomes Off and gives index 0. For the AC BACK list neither text exists, so
			// the result is -1.
			firstItemName = sourceItems[0].Name;
			if (string.IsNullOrEmpty(firstItemName) || string.IsNullOrWhiteSpace(firstItemName))
				return returnValue;
			
			//用文字比對來判斷是 Enable/Disable 設定集合
			if (string.Compare(firstItemName, "Enabled", true) == 0 ||
				string.Compare(firstItemName, "Disabled", true) == 0)
				returnValue = GetSelectedIndex4EnableText(sourceItems, targetEnable);
			else//否則當作 OnOff 設定集合
				returnValue = GetSelectedIndex4OnText(sourceItems, targetEnable);

			return returnValue;
		}//public static int GetSelectedIndex4EnableValue(SetupOptionItemCollection sourceItems, bool targetEnable)

		/// <summary>
		/// 由啟用狀態取得要對應的游標位置
		/// </summary>
		/// <param name="sourceItems">來源設定項目清單</param>
		/// <param name="targetEnable">啟用狀態</param>
		/// <returns>傳回跟啟用狀態對應的游標位置</returns>
		public static int GetSelectedIndex4EnableText(SetupOptionItemCollection sourceItems, bool targetEnable)
		{
			int returnValue = -1;
			string targetText = string.Empty;
						
			if (sourceItems == null) return returnValue;
			if (sourceItems.Count == 0) return returnValue;
			
			// true maps to Enabled and false to Disabled. The search in GetSelectedIndex4Text runs
			// by Name, so list order does not matter.
			targetText = targetEnable ? "Enabled" : "Disabled";

			returnValue = GetSelectedIndex4Text(sourceItems, targetText);

			return returnValue;
		}//public static int GetSelectedIndex4EnableText(SetupOptionItemCollection sourceItems, bool targetEnable)

		/// <summary>
		/// 由啟動狀態取得要對應的游標位置
		/// </summary>
		/// <param name="sourceItems">來源設定項目清單</param>
		/// <param name="targetEnable">啟用狀態</param>
		/// <returns>傳回跟啟用狀態對應的游標位置</returns>
		public static int GetSelectedIndex4OnText(SetupOptionItemCollection sourceItems, bool targetEnable)
		{
			int returnValue = -1;
			string targetText = string.Empty;

			if (sourceItems == null) return returnValue;
			if (sourceItems.Count == 0) return returnValue;
			
			// Same mapping for On/Off lists: true looks for On, false looks for Off.
			targetText = targetEnable ? "On" : "Off";

			returnValue = GetSelectedIndex4Text(sourceItems, targetText);

			return returnValue;
		}//public static int GetSelectedIndex4OnText(SetupOptionItemCollection sourceItems, bool targetEnable)

		/// <summary>
		/// 由選項文字取得要對應的游標位置
		/// </summary>
		/// <param name="sourceItems">來源設定項目清單</param>
		/// <param name="targetText">目標選項文字</param>
		/// <returns>傳回跟選項文字對應的游標位置</returns>
		public static int GetSelectedIndex4Text(SetupOptionItemCollection sourceItems, string targetText)
		{
			int returnValue = -1;

			if (sourceItems == null) return returnValue;
			if (sourceItems.Count == 0) return returnValue;

			if (string.IsNullOrEmpty(targetText) || string.IsNullOrWhiteSpace(targetText)) return returnValue;
			
			// Linear scan that returns the first case-insensitive Name match, so Enabled and
			// ENABLED count as the same; -1 if nothing matches.
			for (int index = 0; index < sourceItems.Count; index++)
			{
				//在忽略大小寫的考量下，選項文字完全吻合，指出選項文字對應的游標位置
				if (string.Compare(sourceItems[index].Name, targetText, true) == 0)
				{
					returnValue = index;
					break;
				}//if (string.Compare(sourceItems[index].Name, targetText, true) == 0)
			}//for (int index = 0; index < sourceItems.Count; index++)

			return returnValue;
		}//public static int GetSelectedIndex4Text(SetupOptionItemCollection sourceItems, string targetText)
	}//public static class SetupOptionItemGenerator
}//namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions
