/*
 * Stand-in for mpr.dll, the Windows network-drive calls that 023 (EZLab share, EZSM share) makes
 * before it writes to a shared folder. Here the shares are local folders (Config.xml
 * EZLabFolderPath, PJPFolderPath, EZSM_FolderPath point at them), so there is nothing to connect:
 * both calls succeed (NO_ERROR).
 */
unsigned int WNetAddConnection2(const void *netResource, const char *password, const char *userName, unsigned int flags)
{
    (void)netResource; (void)password; (void)userName; (void)flags;
    return 0;
}

unsigned int WNetCancelConnection2(const char *name, int flags, int force)
{
    (void)name; (void)flags; (void)force;
    return 0;
}
