/*
 * Stand-in for TalmevexReserve.dll, the system's film-reservation library through which 016
 * OnePassProc reserves film orders on the film processor ("T15") and hears back, by the callback
 * given to talmevexReserve_Initial, how each reserved film gets on. No film processor is connected
 * here, so no film can be reserved and the callback is never called:
 * - commands for the processor (OrderEntry, SendMessageData, ManualScan, ScanStatus, Abort) answer
 *   NKRSV_Result_NotConnectedT15 (3); OnePassProc logs them, and a failed Abort takes the order
 *   off the screen;
 * - GetOrderList answers NKRSV_Result_Ok with no reserved orders (the list is left as given);
 * - SetOrderStatus has no order to set;
 * - between talmevexReserve_Exit and the next talmevexReserve_Initial every call answers
 *   NKRSV_Result_NotInitialized (1).
 * Strings arrive as UTF-8 (CharSet.Ansi, the default). Mapped from "TalmevexReserve.dll" by the exe's
 * .config.
 */
#define NKRSV_Result_Ok 0
#define NKRSV_Result_NotInitialized 1
#define NKRSV_Result_NotConnectedT15 3

typedef void (*CALLBACKRESERVEINFO)(void *object, void *orderInfo);

static volatile int initialized;

static int processor_result(void)
{
    return initialized ? NKRSV_Result_NotConnectedT15 : NKRSV_Result_NotInitialized;
}

void talmevexReserve_Initial(void *object, CALLBACKRESERVEINFO callback)
{
    (void)object;
    (void)callback;
    initialized = 1;
}

void talmevexReserve_Exit(void)
{
    initialized = 0;
}

int talmevexReserve_OrderEntry(const char *orderXmlPath, const char *pieceXmlPath)
{
    (void)orderXmlPath;
    (void)pieceXmlPath;
    return processor_result();
}

int talmevexReserve_SendMessageData(unsigned int messageId, unsigned char **data, unsigned int size)
{
    (void)messageId;
    (void)data;
    (void)size;
    return processor_result();
}

int talmevexReserve_ManualScan(const char *orderId)
{
    (void)orderId;
    return processor_result();
}

int talmevexReserve_ScanStatus(const char *orderId, int status)
{
    (void)orderId;
    (void)status;
    return processor_result();
}

int talmevexReserve_Abort(const char *orderId, int status)
{
    (void)orderId;
    (void)status;
    return processor_result();
}

int talmevexReserve_GetOrderList(unsigned int *orderNum, void **orderList)
{
    (void)orderList;
    if (!initialized)
        return NKRSV_Result_NotInitialized;
    *orderNum = 0;
    return NKRSV_Result_Ok;
}

void talmevexReserve_SetOrderStatus(const char *orderId, int status)
{
    (void)orderId;
    (void)status;
}
