/*
 * Stand-in for Windows' dbghelp.dll, which Mono on Linux does not have. Its MiniDumpWriteDump
 * writes a plain dump of the process to the file: a header with the process id and dump type,
 * then the process's status and memory map as Linux reports them under /proc. Mono hands a
 * FileStream's handle over as the file descriptor.
 */
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <unistd.h>

static int copy_file(const char *path, int fd)
{
    char buffer[4096];
    ssize_t n;
    int in = open(path, O_RDONLY);
    if (in < 0)
        return 0;
    while ((n = read(in, buffer, sizeof buffer)) > 0)
    {
        if (write(fd, buffer, (size_t)n) != n)
        {
            close(in);
            return 0;
        }
    }
    close(in);
    return n == 0;
}

int MiniDumpWriteDump(void *process, uint32_t process_id, intptr_t file, uint32_t dump_type,
                      void *exception_param, void *user_stream_param, void *callback_param)
{
    char text[256];
    int fd = (int)file;
    int n = snprintf(text, sizeof text, "MDMP (stand-in)\nprocess %u\ntype 0x%x\n\n", process_id, dump_type);
    if (write(fd, text, (size_t)n) != n)
        return 0;
    snprintf(text, sizeof text, "/proc/%u/status", process_id);
    if (!copy_file(text, fd))
        return 0;
    snprintf(text, sizeof text, "/proc/%u/maps", process_id);
    return copy_file(text, fd);
}
