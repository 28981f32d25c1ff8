/*
 * Plain stand-in, for Linux under Mono, for the Windows session calls that
 * MelvaVio's IrSystemFunction makes: kernel32.dll GetCurrentProcess and
 * CloseHandle, advapi32.dll OpenProcessToken, LookupPrivilegeValue and
 * AdjustTokenPrivileges, and user32.dll ExitWindowsEx and SendMessage. Built as
 * libsession.so; stubs/MelvaVio.dll.config maps those libraries to it. The
 * token and handle calls succeed; ExitWindowsEx and SendMessage report what they
 * were given on standard error and end, reboot or switch off nothing.
 */
#include <stdio.h>
#include <stdint.h>

void *GetCurrentProcess(void)
{
    return (void *)(intptr_t)-1;
}

int CloseHandle(void *handle)
{
    (void)handle;
    return 1;
}

int OpenProcessToken(void *process, int access, void **token)
{
    (void)access;
    *token = process;
    return 1;
}

int LookupPrivilegeValue(const char *host, const char *name, int64_t *luid)
{
    (void)host;
    (void)name;
    *luid = 1;
    return 1;
}

int AdjustTokenPrivileges(void *token, int disable_all, void *new_state, int length, void *previous, void *return_length)
{
    (void)token;
    (void)disable_all;
    (void)new_state;
    (void)length;
    (void)previous;
    (void)return_length;
    return 1;
}

int ExitWindowsEx(int flags, int reason)
{
    fprintf(stderr, "ExitWindowsEx(flags=%d, reason=%d): stand-in, nothing ended\n", flags, reason);
    fflush(stderr);
    return 1;
}

int SendMessage(int window, int message, int wparam, int lparam)
{
    fprintf(stderr, "SendMessage(window=%d, message=0x%X, wParam=0x%X, lParam=%d): stand-in, nothing sent\n",
            window, message, wparam, lparam);
    fflush(stderr);
    return 0;
}
