/* Stand-in for the Windows API GetShortPathName of kernel32.dll, which Mono lacks. Linux paths
 * have no short form, so it copies the path. Built into libkernel32.so beside iBrainer.exe, which
 * App.config's dllmap names. */
#include <string.h>

unsigned int GetShortPathName(const char *longPath, char *shortPath, unsigned int size)
{
    unsigned int length = strlen(longPath);
    if (length >= size)
        return length + 1;
    memcpy(shortPath, longPath, length + 1);
    return length;
}
