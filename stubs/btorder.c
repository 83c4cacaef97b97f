/*
 * Stand-in for the firmware module btorder.dll, which these machines lack: only the entry points
 * the library calls. The boot groups are fixed; their order is kept in the state folder
 * (state.h) as two bytes a group, low byte first.
 */
#include <stdint.h>
#include "state.h"

#define GROUP_COUNT 5

static const struct
{
    uint16_t number;
    const char *text;
} GROUPS[GROUP_COUNT] = {
    { 1, "Windows Boot Manager" },
    { 2, "Hard Drive,SATA SSD 256GB" },
    { 3, "CD/DVD Drive,SATA DVD-RW" },
    { 4, "Network,UEFI PXE IPv4" },
    { 5, "USB Key" },
};

static int find_group(uint16_t number)
{
    for (int index = 0; index < GROUP_COUNT; index++)
        if (GROUPS[index].number == number)
            return index;
    return -1;
}

/* Loads the stored order into order[]; returns its group count. */
static int load_order(uint16_t order[GROUP_COUNT])
{
    uint8_t bytes[GROUP_COUNT * 2];
    long count = state_read("bootorder.bin", bytes, sizeof(bytes));

    if (count < 2)
    {
        for (int index = 0; index < GROUP_COUNT; index++)
            order[index] = GROUPS[index].number;
        return GROUP_COUNT;
    }
    for (int index = 0; index < count / 2; index++)
        order[index] = (uint16_t)(bytes[index * 2] | (bytes[index * 2 + 1] << 8));
    return (int)(count / 2);
}

/* Writes as many group numbers as fit in bufLen bytes; returns the count written. */
uint32_t GetBootOrder(uint8_t *order, int bufLen)
{
    uint16_t current[GROUP_COUNT];
    int count = load_order(current);

    if (count > bufLen / 2)
        count = bufLen / 2;
    for (int index = 0; index < count; index++)
    {
        order[index * 2] = (uint8_t)(current[index] & 0xFF);
        order[index * 2 + 1] = (uint8_t)(current[index] >> 8);
    }
    return (uint32_t)count;
}

uint32_t RtnBootOrder(uint8_t *order, int bufLen)
{
    return GetBootOrder(order, bufLen);
}

/* Gives the group's text as UTF-16, NUL-terminated, in at most bufLen characters. */
uint32_t GetBootGroupData(int group, uint16_t *buf, int bufLen)
{
    int index = find_group((uint16_t)group);
    int length = 0;

    if (bufLen <= 0)
        return 1;
    if (index >= 0)
    {
        for (const char *text = GROUPS[index].text; *text != '\0' && length < bufLen - 1; text++)
            buf[length++] = (uint16_t)(unsigned char)*text;
    }
    buf[length] = 0;
    return (index >= 0) ? 0 : 1;
}

/*
 * Stores the new order. A group number it does not have is refused; a repeated group is kept
 * once, and groups the order leaves out go to its end in their current order.
 */
uint32_t ChangeBootOrder(const uint8_t *order, uint32_t bufLen)
{
    uint16_t current[GROUP_COUNT];
    int currentCount = load_order(current);
    int listed[GROUP_COUNT] = { 0 };
    uint8_t bytes[GROUP_COUNT * 2];
    int count = 0;
    uint16_t number;
    int index;

    for (uint32_t offset = 0; offset + 1 < bufLen; offset += 2)
    {
        number = (uint16_t)(order[offset] | (order[offset + 1] << 8));
        index = find_group(number);
        if (index < 0)
            return 1;
        if (listed[index])
            continue;
        listed[index] = 1;
        bytes[count * 2] = order[offset];
        bytes[count * 2 + 1] = order[offset + 1];
        count++;
    }
    for (int position = 0; position < currentCount; position++)
    {
        index = find_group(current[position]);
        if (index < 0 || listed[index])
            continue;
        listed[index] = 1;
        bytes[count * 2] = (uint8_t)(current[position] & 0xFF);
        bytes[count * 2 + 1] = (uint8_t)(current[position] >> 8);
        count++;
    }
    return (uint32_t)state_write("bootorder.bin", bytes, (size_t)count * 2);
}
