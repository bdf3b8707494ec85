/*
 * Stand-in part of talmevexCore280.dll: talmevexCore2_PasswordRestore, which 023 calls to turn the
 * stored share user name and password (Config.xml EZLab/EZSM settings) into plain text. No
 * encryption exists here: the stored text is handed back as it is, into the caller's buffer of
 * 1025 bytes. This call guards nothing; the licence key check of this library stays in force.
 */
#include <string.h>

void talmevexCore2_PasswordRestore(const char *stored, char *plain)
{
    size_t n = stored ? strlen(stored) : 0;
    if (n > 1024) n = 1024;
    if (n) memcpy(plain, stored, n);
    plain[n] = '\0';
}
