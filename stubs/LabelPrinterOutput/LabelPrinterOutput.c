/*
 * Stand-in for LabelPrinterOutput.dll, the system's label-printer output library that 016
 * CLabelPrinterOutput drives: an order is registered when it is judged (AddLabelPrintInfo), its
 * label is printed once later (ExecuteLabelPrint), and a cancelled order's registration is dropped
 * (DeleteLabelPrintInfo). The registrations are kept here for real (this process, order IDs compared
 * exactly); the label printer is a device that is not here, so a label sent to it is accepted and
 * only written to stderr (order, printer, paper and the products with their counts).
 * Answers (016 eLPOMErrorCode): Add 0 (again for an order already registered); Delete 0, or 3 (order
 * none) for an order not registered; Execute 0 and the registration is used up, so a second call
 * prints nothing, or 3 for an order not registered; IsExist TRUE/FALSE.
 * Strings arrive as UTF-8: the controller declares CharSet.Auto, which Mono marshals as ANSI on
 * Linux; for the same reason the label struct's texts are one byte per character (3236 bytes,
 * Pack 2). Mapped from "LabelPrinterOutput.dll" by the exe's .config.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define LPOM_ERROR_CODE_SUCCESS 0
#define LPOM_ERROR_CODE_ORDER_NONE 3

#pragma pack(push, 2)
typedef struct {
    uint32_t BarcodePrint;
    char BarcodeFormat[260];
    char BarcodeSettingFile[260];
} T_BARCODE_INFO;

typedef struct {
    uint32_t ProductType;
    char ProductName[260];
    uint32_t ProductNum;
    uint32_t PaperWidth;
    uint32_t PaperLength;
} T_PRODUCT_INFO;

typedef struct {
    char FontName[32];
    char CustomerNameLarge[260];
    char CustomerNameSmall[260];
    char PhoneNo[260];
    char OrderNo[260];
    char ReceiptDate[260];
    T_PRODUCT_INFO ProductInfo[5];
    T_BARCODE_INFO BarcodeInfo;
} T_LABEL_PRINT_INFO;
#pragma pack(pop)

struct order {
    char *id;
    struct order *next;
};

static struct order *orders;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static struct order **find(const char *id)
{
    struct order **o = &orders;
    while (*o && strcmp((*o)->id, id) != 0)
        o = &(*o)->next;
    return o;
}

/* Removes the order's registration; 0 when it had none. */
static int take(const char *id)
{
    pthread_mutex_lock(&lock);
    struct order **o = find(id), *found = *o;
    if (found)
        *o = found->next;
    pthread_mutex_unlock(&lock);
    if (!found)
        return 0;
    free(found->id);
    free(found);
    return 1;
}

int AddLabelPrintInfo(const char *orderId)
{
    pthread_mutex_lock(&lock);
    if (!*find(orderId)) {
        struct order *o = malloc(sizeof *o);
        o->id = strdup(orderId);
        o->next = orders;
        orders = o;
    }
    pthread_mutex_unlock(&lock);
    return LPOM_ERROR_CODE_SUCCESS;
}

int DeleteLabelPrintInfo(const char *orderId)
{
    return take(orderId) ? LPOM_ERROR_CODE_SUCCESS : LPOM_ERROR_CODE_ORDER_NONE;
}

int ExecuteLabelPrint(const char *orderId, const char *printerName, const char *paperName, T_LABEL_PRINT_INFO info)
{
    if (!take(orderId))
        return LPOM_ERROR_CODE_ORDER_NONE;
    fprintf(stderr, "LabelPrinterOutput: label of order %s (%s) on %s, paper %s:", orderId, info.OrderNo, printerName, paperName);
    for (int i = 0; i < 5; i++)
        if (info.ProductInfo[i].ProductNum)
            fprintf(stderr, " %s x%u", info.ProductInfo[i].ProductName, info.ProductInfo[i].ProductNum);
    fprintf(stderr, "\n");
    return LPOM_ERROR_CODE_SUCCESS;
}

int IsExistLabelPrintInfo(const char *orderId)
{
    pthread_mutex_lock(&lock);
    int found = *find(orderId) != NULL;
    pthread_mutex_unlock(&lock);
    return found;
}
