/*
 * Stand-in for the device's activation library (GoWireless\GWControl.dll), which can't be had
 * here. Built by ValreRex/ValreRex.csproj into libGWControl.so; ValreRex.exe.config maps the
 * library name to it. It acts as a device: calls fail until GWControlInit, a started activation,
 * selfcare or network trigger reports done on the third poll, after which the device is active.
 * Tests only: GWCONTROL_FAIL set to an entry point's name makes that call fail.
 */
#include <stdlib.h>
#include <string.h>

#define SUCCESS 0
#define FAILURE 1
#define POLLS_UNTIL_DONE 3

static int initialised, running, polls, active;

static int failing(const char *entryPoint)
{
    const char *name = getenv("GWCONTROL_FAIL");
    return name != NULL && strcmp(name, entryPoint) == 0;
}

int GWControlInit(const char *deviceName, const char *branding)
{
    if (failing("GWControlInit"))
        return FAILURE;
    initialised = 1;
    running = 0;
    return SUCCESS;
}

static int start(const char *entryPoint)
{
    if (!initialised || failing(entryPoint))
        return FAILURE;
    running = 1;
    polls = 0;
    return SUCCESS;
}

int GWControlStartActivation(void) { return start("GWControlStartActivation"); }

int GWControlStartSelfcare(const char *reason) { return start("GWControlStartSelfcare"); }

int GWControlStartNetworkTrigger(void) { return start("GWControlStartNetworkTrigger"); }

int GWControlStop(void)
{
    if (!initialised || failing("GWControlStop"))
        return FAILURE;
    running = 0;
    return SUCCESS;
}

/* done and active are Win32 BOOLs: 4 bytes. */
int GWControlIsDone(int *done)
{
    if (!initialised || failing("GWControlIsDone"))
        return FAILURE;
    if (running && ++polls >= POLLS_UNTIL_DONE)
    {
        running = 0;
        active = 1;
    }
    *done = !running;
    return SUCCESS;
}

int GWControlIsDeviceActive(int *isActive)
{
    if (!initialised || failing("GWControlIsDeviceActive"))
        return FAILURE;
    *isActive = active;
    return SUCCESS;
}
