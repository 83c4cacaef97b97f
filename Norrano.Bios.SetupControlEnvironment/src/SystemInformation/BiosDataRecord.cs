/*
 * Fills a summary of the firmware from calls into BiosVariables: model text, then version text,
 * then build date, then a port value. All steps share one try block whose catch swallows every
 * exception. A failure part way therefore leaves the out parameter holding only the fields set
 * before it. It stays null only if creating the summary itself fails.
 */
using System;
using System.Text;
using Norrano.Bios.SetupControlEnvironment.GlobalVariables;

namespace Norrano.Bios.SetupControlEnvironment.SystemInformation
{
	public class BiosDataRecord : GenericManagement
	{
		public BiosDataRecord() 
		{ }

		/// <summary>
		/// 取得 BIOS ASCII 摘要資訊
		/// </summary>
		/// <param name="pCurrentBiosSummary">BIOS ASCII 摘要資訊</param>
		public void GetSummary(out BiosSummary pCurrentBiosSummary)
		{
			#region Local Variable
				byte[] byModelName;
				byte[] byVerStr;
				uint uiCount = 0;
				uint uiBufferSize = 0;
				ushort usYear = 0;
				byte byMonth = 0;
				byte byDate = 0;
			#endregion
			
			pCurrentBiosSummary = null;

			try
			{
				pCurrentBiosSummary = new BiosSummary();

				#region Get model name string
					byModelName = new byte[33];
					uiBufferSize = sizeof(byte) * ((uint)byModelName.Length);
					// The call fills the 33-byte buffer and returns how many bytes it wrote, and
					// only that many are turned into ASCII text. A count of 0 leaves ModelName
					// unset here. A count above 33 throws in the copy loop and ends the whole
					// method through the catch.
					uiCount = BiosVariables.piGetBiosModalName(byModelName, uiBufferSize);
					
					if (0 < uiCount)
					{ 
						byte[] bytesModelname = new byte[uiCount];
						
						for (uint index = 0; index < uiCount; index++)
							bytesModelname[index] = byModelName[index];

						pCurrentBiosSummary.ModelName = Encoding.ASCII.GetString(bytesModelname);
					}//if (0 < uiCount)
				#endregion

				#region Get BIOS version string
					uiCount = 0;
					byVerStr = new byte[5];
					uiBufferSize = sizeof(byte) * ((uint)byVerStr.Length);
					// Same pattern with a 5-byte buffer: only the returned count of bytes becomes
					// the Version text.
					uiCount = BiosVariables.piGetBiosVersion(byVerStr, uiBufferSize);

					if (0 < uiCount)
					{
						byte[] bytesVer = new byte[uiCount];

						for (uint index = 0; index < uiCount; index++)
							bytesVer[index] = byVerStr[index];

						pCurrentBiosSummary.Version = Encoding.ASCII.GetString(bytesVer);
					}//if (0 < uiCount)					
				#endregion

				#region Get Bios build date
					BiosVariables.piGetBiosBuildDate(out usYear, out byMonth, out byDate); 
					// DateTime throws for a year, month or day of 0 or out of range. That skips
					// the port step below and leaves CreateTime and SmiPort unset.
					pCurrentBiosSummary.CreateTime = new DateTime(usYear, byMonth, byDate);
				#endregion

				#region Get SMI port
					// The port is a fixed number, not read from the firmware.
					pCurrentBiosSummary.SmiPort = 178;
				#endregion	
			}
			catch
			{ }
		}//public void GetSummary(out BiosSummary pCurrentBiosSummary)
	}//public class BiosDataRecord : GenericManagement
}//namespace Norrano.Bios.SetupControlEnvironment.SystemInformation
