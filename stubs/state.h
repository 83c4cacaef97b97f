/*
 * Stand-in helper, not firmware code: the stand-ins in this folder keep the firmware's state in
 * small files in the folder named by BIOS_STUB_STATE (the current folder when it is unset), so
 * that what one run applies is what the next run reads. A missing file means the default.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

static void state_path(const char *name, char *path, size_t size)
{
    const char *dir = getenv("BIOS_STUB_STATE");

    snprintf(path, size, "%s/%s", (dir != NULL && *dir != '\0') ? dir : ".", name);
}

/* Reads at most size bytes of the named state file; returns the count read, or -1 if missing. */
static long state_read(const char *name, void *buf, size_t size)
{
    char path[4096];
    FILE *file;
    long count;

    state_path(name, path, sizeof(path));
    file = fopen(path, "rb");
    if (file == NULL)
        return -1;
    count = (long)fread(buf, 1, size, file);
    fclose(file);
    return count;
}

/* Replaces the named state file with size bytes; returns 0 on success. */
static int state_write(const char *name, const void *buf, size_t size)
{
    char path[4096];
    FILE *file;
    size_t count;

    state_path("", path, sizeof(path));
    mkdir(path, 0755);
    state_path(name, path, sizeof(path));
    file = fopen(path, "wb");
    if (file == NULL)
        return 1;
    count = fwrite(buf, 1, size, file);
    return (fclose(file) == 0 && count == size) ? 0 : 1;
}
