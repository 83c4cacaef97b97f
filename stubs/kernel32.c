/*
 * Stand-in for kernel32.dll's GetSystemTime and SetSystemTime, which these machines lack. Its
 * clock is the machine's UTC time plus an offset in milliseconds that SetSystemTime keeps in the
 * state folder (state.h); the machine's own clock is never changed.
 */
#include <stdint.h>
#include <time.h>
#include "state.h"

typedef struct
{
    uint16_t wYear;
    uint16_t wMonth;
    uint16_t wDayOfWeek;
    uint16_t wDay;
    uint16_t wHour;
    uint16_t wMinute;
    uint16_t wSecond;
    uint16_t wMilliseconds;
} SYSTEMTIME;

static int64_t machine_milliseconds(void)
{
    struct timespec now;

    clock_gettime(CLOCK_REALTIME, &now);
    return (int64_t)now.tv_sec * 1000 + now.tv_nsec / 1000000;
}

void GetSystemTime(SYSTEMTIME *systemTime)
{
    int64_t offset = 0;
    int64_t milliseconds;
    time_t seconds;
    struct tm fields;

    if (state_read("clock_offset", &offset, sizeof(offset)) != (long)sizeof(offset))
        offset = 0;
    milliseconds = machine_milliseconds() + offset;
    seconds = (time_t)(milliseconds / 1000);
    gmtime_r(&seconds, &fields);
    systemTime->wYear = (uint16_t)(fields.tm_year + 1900);
    systemTime->wMonth = (uint16_t)(fields.tm_mon + 1);
    systemTime->wDayOfWeek = (uint16_t)fields.tm_wday;
    systemTime->wDay = (uint16_t)fields.tm_mday;
    systemTime->wHour = (uint16_t)fields.tm_hour;
    systemTime->wMinute = (uint16_t)fields.tm_min;
    systemTime->wSecond = (uint16_t)fields.tm_sec;
    systemTime->wMilliseconds = (uint16_t)(milliseconds % 1000);
}

/* Answers non-zero on success, 0 for a time outside its fields' ranges. */
uint32_t SetSystemTime(const SYSTEMTIME *systemTime)
{
    struct tm fields = { 0 };
    int64_t offset;

    if (systemTime->wMonth < 1 || systemTime->wMonth > 12 || systemTime->wDay < 1
        || systemTime->wDay > 31 || systemTime->wHour > 23 || systemTime->wMinute > 59
        || systemTime->wSecond > 59 || systemTime->wMilliseconds > 999)
        return 0;
    fields.tm_year = systemTime->wYear - 1900;
    fields.tm_mon = systemTime->wMonth - 1;
    fields.tm_mday = systemTime->wDay;
    fields.tm_hour = systemTime->wHour;
    fields.tm_min = systemTime->wMinute;
    fields.tm_sec = systemTime->wSecond;
    offset = (int64_t)timegm(&fields) * 1000 + systemTime->wMilliseconds - machine_milliseconds();
    return state_write("clock_offset", &offset, sizeof(offset)) == 0 ? 1 : 0;
}
