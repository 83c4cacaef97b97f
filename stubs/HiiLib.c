/*
 * Stand-in for the firmware module HiiLib.dll, which these machines lack: only
 * GetSetupVariableOffset. 0xFD and 0xFE (open and release) answer 0; each known setup number
 * answers a one-byte (type 0x00) field at the offset of the library's fixed table; any other
 * number answers type 0x99, not configured.
 */
#include <stdint.h>

uint32_t GetSetupVariableOffset(uint8_t number, int32_t *type, int32_t *offset)
{
    *type = 0x00;
    switch (number)
    {
    case 0xFD:
    case 0xFE:
        return 0;
    case 0: /* Bootup NumLock State */
        *offset = 0x0000;
        return 0;
    case 1: /* Full Screen LOGO Show, in the AMITSE variable */
        *offset = 0x0050;
        return 0;
    case 2: /* AC BACK */
        *offset = 0x042B;
        return 0;
    case 3: /* Erp */
        *offset = 0x0431;
        return 0;
    case 4: /* Soft-Off By PWR-BTTN */
        *offset = 0x044F;
        return 0;
    default:
        *type = 0x99;
        return 0;
    }
}
