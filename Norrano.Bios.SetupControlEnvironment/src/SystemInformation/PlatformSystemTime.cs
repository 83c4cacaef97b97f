/*
 * Reads and sets the Windows system clock through the kernel32 GetSystemTime and SetSystemTime
 * calls, which work in UTC. It converts between the native SYSTEMTIME struct and DateTime. Both
 * methods catch every exception: GetTime then falls back to the local DateTime.Now, and SetTime
 * returns false.
 */
using System;
using System.Runtime.InteropServices;

namespace Norrano.Bios.SetupControlEnvironment.SystemInformation
{
    public class PlatformSystemTime
    {
        protected static class NativeMethods
        {
            public const string ModuleName = "kernel32.dll";

            [DllImport(ModuleName, EntryPoint = "GetSystemTime")]
            public static extern void GetSystemTime(ref SYSTEMTIME lpSystemTime);

            [DllImport(ModuleName, EntryPoint = "SetSystemTime")]
            public static extern UInt32 SetSystemTime(ref SYSTEMTIME lpSystemTime);
        }

        /// <summary>
        /// The field order matches the Win32 SYSTEMTIME layout of eight consecutive 16-bit values,
        /// which the native calls fill or read by position. Reordering the fields would swap
        /// values.
        /// </summary>
        protected struct SYSTEMTIME
        {
            public UInt16 wYear;
            public UInt16 wMonth;
            public UInt16 wDayOfWeek;
            public UInt16 wDay;
            public UInt16 wHour;
            public UInt16 wMinute;
            public UInt16 wSecond;
            public UInt16 wMilliseconds;
        }

        public DateTime GetTime()
        {
            DateTime result;
            
            try
            {
                SYSTEMTIME systemTime = new SYSTEMTIME();
                NativeMethods.GetSystemTime(ref systemTime);

                // The fields are UTC, but the DateTime built here has Kind Unspecified.
                // Out-of-range values throw here, which sends control to the fallback below.
                result = new DateTime(
                    systemTime.wYear, 
                    systemTime.wMonth, 
                    systemTime.wDay,
                    systemTime.wHour, 
                    systemTime.wMinute, 
                    systemTime.wSecond,
                    systemTime.wMilliseconds);
            }
            catch
            {
                result = DateTime.Now;
            }

            return result;
        }

        public bool SetTime(DateTime newDateTime)
        {
            bool result;

            try
            {
                SYSTEMTIME systemTime = new SYSTEMTIME();
                NativeMethods.GetSystemTime(ref systemTime);

                // The components are used as they stand, with no conversion to UTC, so a
                // local-time DateTime is set as if it were UTC.
                systemTime.wYear = Convert.ToUInt16(newDateTime.Year);
                systemTime.wMonth = Convert.ToUInt16(newDateTime.Month);
                // DayOfWeek counts from Sunday as 0, the same numbering SYSTEMTIME uses, so the
                // direct cast keeps the day.
                systemTime.wDayOfWeek = Convert.ToUInt16(newDateTime.DayOfWeek);
                systemTime.wDay = Convert.ToUInt16(newDateTime.Day);
                systemTime.wHour = Convert.ToUInt16(newDateTime.Hour);
                systemTime.wMinute = Convert.ToUInt16(newDateTime.Minute); 
                systemTime.wSecond = Convert.ToUInt16(newDateTime.Second);
                systemTime.wMilliseconds = Convert.ToUInt16(newDateTime.Millisecond);

                // The native call returns zero on failure, for example without the system-time
                // privilege.
                result = (NativeMethods.SetSystemTime(ref systemTime) != 0);
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}
