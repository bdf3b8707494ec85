/*
 * Stand-in for TALMEVEXProfileIF.dll, the system's colour-profile library that 016
 * CreateFullScanImage.SetCMS asks for the profile to attach to a full-scan image. The profile data
 * it serves belong to the system's colour engine, which is not here, so the library holds none:
 * TALMEVEXProfileInitialize gives a handle, DoesProfileExist answers FALSE for it (SetCMS then leaves
 * the frame's CMS settings as they are and never asks DoEmbedProfile, which is therefore left out)
 * and TALMEVEXProfileEnd frees the handle. Mapped from "TALMEVEXProfileIF.dll" by the exe's .config.
 */
#include <stdlib.h>

void *TALMEVEXProfileInitialize(void)
{
    return malloc(1);
}

int DoesProfileExist(void *handle)
{
    (void)handle;
    return 0;
}

void TALMEVEXProfileEnd(void *handle)
{
    free(handle);
}
