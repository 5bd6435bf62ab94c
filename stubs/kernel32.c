/* Stand-in for Windows' kernel32.dll: the two functions the project calls, on this machine's file system. */
#include <string.h>
#include <unistd.h>

/* a Windows path lands here with each backslash turned into '/' */
static void toLocal(char *localPath, const char *path)
{
    size_t i;
    for (i = 0; path[i] && i < 4095; i++)
    {
        localPath[i] = path[i] == '\\' ? '/' : path[i];
    }
    localPath[i] = 0;
}

/* no short names are kept here: an existing path comes back as it was given */
unsigned int GetShortPathNameA(const char *longPath, char *buffer, unsigned int size)
{
    char localPath[4096];
    size_t length = strlen(longPath);
    toLocal(localPath, longPath);
    if (access(localPath, F_OK) != 0)
    {
        return 0;
    }
    if (size <= length)
    {
        return length + 1;
    }
    memcpy(buffer, longPath, length + 1);
    return length;
}

int CreateHardLinkA(const char *newLink, const char *existing, void *securityAttributes)
{
    char localLink[4096], localExisting[4096];
    toLocal(localLink, newLink);
    toLocal(localExisting, existing);
    return link(localExisting, localLink) == 0;
}
