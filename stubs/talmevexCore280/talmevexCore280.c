/*
 * Stand-in for talmevexCore280.dll, the system's USB hardware key and operator password library,
 * for the calls the controller makes. The licence and password checks stay in force:
 *   talmevexCore2_CheckHeadKey  reports the key absent (non-zero), always;
 *   talmevexCore2_CheckPass     refuses every password: it answers "cancelled" (3) and leaves the
 *                               service level unchanged, so no caller accepts it (they take 0, 2);
 *   talmevexCore2_DeletePass    refuses to reset a password (1, NG).
 * There is no key and no password store behind it.
 */

/* 0 = key present; anything else = key absent. */
int talmevexCore2_CheckHeadKey(int num, int tim, int type)
{
    (void)num; (void)tim; (void)type;
    return 1;
}

/* 0 OK, 1 NG, 2 authentication failed, 3 cancelled, 4 time-out, 5 file error. */
int talmevexCore2_CheckPass(const char *passName, const char *folderName, int *serviceLevel, const char *localName)
{
    (void)passName; (void)folderName; (void)serviceLevel; (void)localName;
    return 3;
}

int talmevexCore2_DeletePass(const char *passName, const char *folderName, const char *localName)
{
    (void)passName; (void)folderName; (void)localName;
    return 1;
}
