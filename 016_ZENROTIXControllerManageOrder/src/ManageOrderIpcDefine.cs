namespace ZENROTIX.Controller.Common
{
    // 管理オーダーが送る IPC メッセージ ID、エラー番号、メッセージ番号

    /// <summary>IPC メッセージ ID・エラー番号</summary>
    public static class COMMON_DEF
    {
        public const uint IPCMESSAGEID_3002 = 0x3002;
        public const uint IPCMESSAGEID_3C03 = 0x3C03;
        public const uint IPCMESSAGEID_3C51 = 0x3C51;
        public const uint ERRORATTENTION_ID_10037 = 10037;
    }

    /// <summary>前処理（FEP）への IPC</summary>
    public enum eIpc_MesID : uint
    {
        Ipc_Mes_PrinterControlOff_3255 = 0x3255,
    }

    /// <summary>PRM への判定要求（ヘッダは manageOrderData.Make3400/3401/3403Data が書く）</summary>
    public enum eSendMessageID : uint
    {
        AcquireItemReq = 0x3400,
        AcquireItemFixReq = 0x3401,
        ExtraInterruptTrigger = 0x3403,
    }

    /// <summary>PRM への判定確定（ヘッダは manageOrderData.Make3406Data が書く）</summary>
    public static class XMLEventList_Base
    {
        public enum XMLEvent : uint
        {
            JudgeOrderFixCompletion = 0x3406,
        }
    }

    /// <summary>PRM への中断（ヘッダは manageOrderData.Make3402Data が書く）</summary>
    public enum CtfExeKind : uint
    {
        CTF_KIND_IF_PMC_DATA_CHECK_END = 0x3402,
    }

    /// <summary>価格シート・媒体コピーの確認通知</summary>
    public enum IpcNoPrintCs : uint
    {
        EV_PRINT_WR_PRICESHEET_CONFIRM = 0x3C60,
        EV_PRINT_MEDIA_COPY_CONFIRM = 0x3C61,
    }

    /// <summary>プリンタ情報更新（B30F を転送）</summary>
    public static class eBC_PC_MsgType
    {
        public const uint EBCOM_PcUpdPrinterInfoReqIPC = 0xB30F;
    }

    /// <summary>状態問い合わせ（0x1200）の応答</summary>
    public static class eEvent
    {
        public const uint EVENT_STATUS_RSP = 0x1200;
    }

    /// <summary>ヘルパー・周辺サーバへの IPC</summary>
    public enum eIpcCmdMsgName : uint
    {
        SERVER_EVENT_CONTROLLER_START_NOTICE = 0x3200,
        IPC_SYSTEM_QUIT = 0x3003,
        MANAGE_MODULE_STATUS = 0x3052,
        SERVER_CHANGESP_STATUS = 0x3C00,
        EVENT_END_OPEFLAG = 0x3C02,
        SERVER_STATUS_NKCPARAMETER = 0x3C57,
    }

    /// <summary>PCP の面積（Surface_Correspondent_Table の Mensitu）</summary>
    public static class CCarePlus
    {
        public enum eMensitu : uint
        {
            Surface01 = 1,
            Surface02 = 2,
            Surface03 = 3,
            Surface04 = 4,
        }
    }

    /// <summary>起動時のメッセージ番号（CMessageMan.getMessage）</summary>
    public enum eFSM_MSG
    {
        eMSG_ERROR_ATTATION_RESTART = 2657,
    }

    /// <summary>起動時のタイトル番号（CMessageMan.getMessage）</summary>
    public enum eFSM_Mess
    {
        eMess_Operation_Title = 2656,
    }

    /// <summary>予約オーダーの受付操作（Order_Operation）</summary>
    public enum eReserveInfoOrderOperation : uint
    {
        MANUAL = 0,
        SEMI_AUTOMATIC = 1,
        AUTO = 2,
        UNDEFINED = 0xFF,
    }

    /// <summary>エラー表示の番号</summary>
    public enum EventMessageErrorAttentionType : uint
    {
        CODE_10020 = 10020,
    }
}
