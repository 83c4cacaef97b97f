/*
 * Stand-in for the firmware module BiosFunc.dll, which these machines lack: only the entry
 * points the library calls. The menu language, the two setup variables and the power-on
 * password are kept in the state folder (state.h); the board's name, version and build date
 * are fixed.
 */
#include <stdint.h>
#include "state.h"

#define SETUP_VARIABLE_SIZE 0x500   /* holds every offset HiiLib gives, the highest being 0x44F */
#define AMITSE_VARIABLE_SIZE 0x60   /* holds the AMITSE offset 0x50 */
#define VARIABLE_MAX_SIZE 8192

static const char LANGUAGE_CODES[] = "en-US;zh-cht;ja-JP;de-DE;fr-FR";
static const char DEFAULT_LANGUAGE[] = "en-US";

/* Copies the whole variable (zeros by default) out; a buffer too small gets the size and 1. */
static uint32_t variable_get(const char *name, uint32_t defaultSize, uint8_t *buf, uint32_t *size)
{
    uint8_t data[VARIABLE_MAX_SIZE] = { 0 };
    long count = state_read(name, data, sizeof(data));
    uint32_t length = (count < 0) ? defaultSize : (uint32_t)count;

    if (*size < length)
    {
        *size = length;
        return 1;
    }
    memcpy(buf, data, length);
    *size = length;
    return 0;
}

static uint32_t variable_set(const char *name, const uint8_t *buf, uint32_t size)
{
    if (size == 0 || size > VARIABLE_MAX_SIZE)
        return 1;
    return (uint32_t)state_write(name, buf, size);
}

/* Copies at most bufSize characters of text; returns the count written. */
static uint32_t copy_text(const char *text, uint8_t *buf, uint32_t bufSize)
{
    uint32_t length = (uint32_t)strlen(text);

    if (length > bufSize)
        length = bufSize;
    memcpy(buf, text, length);
    return length;
}

uint32_t GetBiosLanguageCodes(uint8_t *buf, uint32_t *size)
{
    uint32_t length = (uint32_t)strlen(LANGUAGE_CODES);

    if (*size < length)
    {
        *size = length;
        return 1;
    }
    memcpy(buf, LANGUAGE_CODES, length);
    *size = length;
    return 0;
}

uint32_t GetBiosLanguage(uint8_t *buf, uint32_t *size)
{
    char code[64] = { 0 };
    uint32_t length;

    if (state_read("language", code, sizeof(code) - 1) <= 0)
        strcpy(code, DEFAULT_LANGUAGE);
    length = (uint32_t)strlen(code) + 1;
    if (*size < length)
    {
        *size = length;
        return 1;
    }
    memcpy(buf, code, length);
    *size = length;
    return 0;
}

/* Takes the code without a NUL; a code that is not among LANGUAGE_CODES is refused. */
uint32_t SetBiosLanguage(const uint8_t *buf, uint32_t size)
{
    const char *code = LANGUAGE_CODES;
    size_t length;

    while (*code != '\0')
    {
        length = strcspn(code, ";");
        if (length == size && memcmp(code, buf, size) == 0)
            return (uint32_t)state_write("language", buf, size);
        code += length;
        if (*code == ';')
            code++;
    }
    return 1;
}

uint32_t GetSetupVariable(uint8_t *buf, uint32_t *size)
{
    return variable_get("setup.bin", SETUP_VARIABLE_SIZE, buf, size);
}

uint32_t SetSetupVariable(const uint8_t *buf, uint32_t size)
{
    return variable_set("setup.bin", buf, size);
}

uint32_t GetAmiTseSetupVariable(uint8_t *buf, uint32_t *size)
{
    return variable_get("amitse.bin", AMITSE_VARIABLE_SIZE, buf, size);
}

uint32_t SetAmiTseSetupVariable(const uint8_t *buf, uint32_t size)
{
    return variable_set("amitse.bin", buf, size);
}

uint32_t GetBiosModalName(uint8_t *buf, uint32_t bufSize)
{
    return copy_text("Stand-in Board", buf, bufSize);
}

uint32_t GetBiosVersion(uint8_t *buf, uint32_t bufSize)
{
    return copy_text("F10", buf, bufSize);
}

void GetBiosBuildDate(uint16_t *year, uint8_t *month, uint8_t *day)
{
    *year = 2026;
    *month = 8;
    *day = 1;
}

uint32_t SetSioPowerOnPassword(const uint8_t *buf, uint32_t size)
{
    return (uint32_t)state_write("password.bin", buf, size);
}
