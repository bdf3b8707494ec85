/* Stand-in for TalmevexIpcSharedMemory.DLL, the native helper through which the 014 loggers copy bytes
   into and out of a mapped shared-memory view (CTalmevexLogCommonBase.cs). Each call is a plain byte copy
   at the given address and offset; the caller owns the view and its size. BOOL results are int.
   The folder's name makes build.sh write libTalmevexIpcSharedMemory.DLL.so, the name Mono looks for. */
#include <string.h>

/* Copies dataLen bytes of pData to the view address. */
int TalmevexIpcSharedMemoryAllCopy(unsigned char *pSmAdr, const unsigned char *pData, unsigned int dataLen)
{
    if (pSmAdr == NULL || (pData == NULL && dataLen > 0))
        return 0;
    memcpy(pSmAdr, pData, dataLen);
    return 1;
}

/* Copies dataLen bytes of pData to the view at offsetAdr. */
int TalmevexIpcSharedMemoryWrite(unsigned char *pSmAdr, unsigned int offsetAdr, const unsigned char *pData, unsigned int dataLen)
{
    if (pSmAdr == NULL || (pData == NULL && dataLen > 0))
        return 0;
    memcpy(pSmAdr + offsetAdr, pData, dataLen);
    return 1;
}

/* Writes one byte at offsetAdr. */
int TalmevexIpcSharedMemoryOneCopy(unsigned char *pSmAdr, unsigned int offsetAdr, unsigned char data)
{
    if (pSmAdr == NULL)
        return 0;
    pSmAdr[offsetAdr] = data;
    return 1;
}

/* Reads one byte at offsetAdr. */
unsigned char TalmevexIpcSharedMemoryOneRead(const unsigned char *pSmAdr, unsigned int offsetAdr)
{
    return pSmAdr == NULL ? 0 : pSmAdr[offsetAdr];
}

/* Copies len bytes from the view at offsetAdr into resultData. */
void TalmevexIpcSharedMemoryAllRead(const unsigned char *pSmAdr, unsigned int offsetAdr, unsigned int len, unsigned char *resultData)
{
    if (pSmAdr != NULL && resultData != NULL)
        memcpy(resultData, pSmAdr + offsetAdr, len);
}
