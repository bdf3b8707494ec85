/*
 * Part of MainControl holding shared static state, several enums, a native share-information
 * layout and the routine that maps a received queue event to its message ID. getMessageID compares
 * the event's exact runtime type against a fixed series of event classes and reads the ID field
 * from the match. Any other EventMessage-derived object falls back to a general branch, and
 * anything else raises a message box. Through its ref flag it also reports whether the ID is
 * numerically at or above 14336.
 */
using System;
using System.Collections.Generic;

using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.OperationScreen;
using static ZENROTIX.OutDeviceIf.OutDeviceRenveRex;

using ZENROTIX.COMMON.LOG;
using System.Diagnostics;
using System.IO;
using ZENROTIX.Controller.ManageOrder;

using System.Runtime.InteropServices;

using System.Windows.Forms;
using ZENROTIX.Controller.Common.XMLACC;



namespace ZENROTIX.Controller.ManageOrder
{
    public partial class MainControl
    {
        /// <summary>
        /// Static, so one flag is shared by all MainControl instances; it starts as false.
        /// </summary>
        private static bool m_manageOrderEndFlg = false;
        /// <summary>
        /// One static list shared by all instances, created empty when the type is initialized.
        /// </summary>
        public static List<tOrderData> m_orderDatas = new List<tOrderData>();


        /// <summary>
        /// These Process objects are only constructed; no program is set or started by these
        /// initializers.
        /// </summary>
        public static Process m_FPixologyModuleProcess = new Process();
        public static Process m_SPCOrderConverterSoftwareProcess = new Process();


        /// <summary>
        /// Static flag shared by all instances, starting as false.
        /// </summary>
        private static bool m_IsJudgeOrder = false;

        #region 自身の構造体宣言



        public enum TreatmentTable
        {
            /// <summary>
            /// INPUT_CTRL is 0 and each later member is one higher in declaration order, so
            /// inserting a member renumbers every member after it.
            /// </summary>
            INPUT_CTRL,
            PRM,
            PRINT,
            PRINT_OUTIMAGE,
            MEDIA,
            MEDIA_OUTIMAGE,
            POS_CONNECTOR,
            SETTING_MODULE,
            /// <summary>
            /// COUNT equals 8, the number of members declared before it, and keeps matching that
            /// number only while it stays last.
            /// </summary>
            COUNT
        }

        #endregion

        #region 構造体宣言


        /// <summary>オーダーの印画種別（Printtype）：読取のみ（プリントなし）は 0</summary>
        public enum PriType : uint
        {
            PRI_TYPE_READ = 0,
        }

        /// <summary>
        /// Values match the Windows network-management return codes of the same names, such as 5
        /// for access denied and 2118 for a share name already in use.
        /// </summary>
        public enum NET_SHARE_ERROR
        {
            NERR_SUCCESS = 0,
            ERROR_ACCESS_DENIED = 5,
            ERROR_INVALID_PARAMETER = 87,
            ERROR_INVALID_NAME = 123,
            ERROR_INVALID_LEVEL = 124,
            NERR_UNKNOWNDEVDIR = 2116,
            NERR_REDIRECTEDPATH = 2117,
            NERR_DUPLICATESHARE = 2118,
            NERR_BUFTOOSAMALL = 2123,
        }
        /// <summary>
        /// Sub-numbers 1 to 6 name six of the NET_SHARE_ERROR failures, and OTHER is 10. There is
        /// no member for success, invalid parameter or invalid level.
        /// </summary>
        public enum SHARE_ERROR_SUB_NO
        {
            ACCESS_DENIED = 1,
            INVALID_NAME = 2,
            UNKNOWNDEVDIR = 3,
            REDIRECTEDPATH = 4,
            DUPLICATESHARE = 5,
            BUFTOOSAMALL = 6,
            OTHER = 10
        }
        /// <summary>
        /// Numbered 0 to 3 to match the Windows share-type values for disk, print queue, device and
        /// IPC shares.
        /// </summary>
        public enum SHARE_TYPE
        {
            DISK = 0,
            PRINTER,
            DEVICE,
            IPC
        }
        /// <summary>
        /// Managed mirror of the Windows SHARE_INFO_502 record. Struct fields are laid out
        /// sequentially in declaration order, so their order and types must match the native
        /// layout.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedinternalClasses")]
        private struct SHARE_INFO_502
        {
            /// <summary>
            /// Strings marshal as pointers to UTF-16 text, as the native record holds
            /// wide-character string pointers.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            public string NetName;
            /// <summary>
            /// An enum field marshals as its underlying 4-byte int, matching the native 32-bit type
            /// field.
            /// </summary>
            public SHARE_TYPE ShareType;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Remark;
            public Int32 Parmissions;
            public Int32 MaxUsers;
            public Int32 CurrentUsers;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Path;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Password;
            public Int32 Reserved;
            /// <summary>
            /// Pointer-sized, so the struct's total size differs between 32-bit and 64-bit
            /// processes.
            /// </summary>
            public IntPtr SecurityDescriptor;
        }
        #endregion

        /// <summary>
        /// Delegate type for any method taking one object argument and returning nothing.
        /// </summary>
        public delegate void DelegateAsync(Object param1);

        // 取得したメッセージのIDから、関数として扱うかどうかの判定を立てて、返す
        private EvtMsg getMessageID(Object inEvent, ref Boolean eventType)
        {
            EvtMsg messageID;
            // Types are compared exactly with GetType(), so a subclass of a listed type does not
            // enter its parent's branch. inEvent must not be null, since GetType() on null throws.
            if (inEvent.GetType() == typeof(TEventIPC))
            {
                // TEventIPC exposes its ID through a lower-case messageID field, unlike the other
                // types.
                messageID = ((TEventIPC)inEvent).messageID;
            }
            else if (inEvent.GetType() == typeof(EventMessage))
            {
                messageID = ((EventMessage)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageChangeOrder))
            {
                messageID = ((EventMessageChangeOrder)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessagePathReason))
            {
                messageID = ((EventMessagePathReason)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessagePathOrderID))
            {
                messageID = ((EventMessagePathOrderID)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageNhfPlusFrameInfo))
            {
                messageID = ((EventMessageNhfPlusFrameInfo)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageNhfPlusPieceInfo))
            {
                messageID = ((EventMessageNhfPlusPieceInfo)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageReorder))
            {
                messageID = ((EventMessageReorder)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageResult))
            {
                messageID = ((EventMessageResult)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageStartPrint))
            {
                messageID = ((EventMessageStartPrint)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageOrderID))
            {
                messageID = ((EventMessageOrderID)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageJudge))
            {
                messageID = ((EventMessageJudge)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageCompletePrint))
            {
                messageID = ((EventMessageCompletePrint)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageCompleteJob))
            {
                messageID = ((EventMessageCompleteJob)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageErrorAttention))
            {
                messageID = ((EventMessageErrorAttention)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageOutputImage))
            {
                messageID = ((EventMessageOutputImage)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(TEvent305A))
            {
                messageID = ((TEvent305A)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageCopyInfo))
            {
                messageID = ((EventMessageCopyInfo)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageCopyResult))
            {
                messageID = ((EventMessageCopyResult)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageEndOutDevice))
            {
                messageID = ((EventMessageEndOutDevice)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageErrorInfo))
            {
                messageID = ((EventMessageErrorInfo)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageMediaOutInfo))
            {
                messageID = ((EventMessageMediaOutInfo)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageOrderList))
            {
                messageID = ((EventMessageOrderList)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageVerInfo))
            {
                messageID = ((EventMessageVerInfo)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(TEvent30A8))
            {
                messageID = ((TEvent30A8)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageAPCM))
            {
                messageID = ((EventMessageAPCM)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageEndOutJob))
            {
                messageID = ((EventMessageEndOutJob)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageChangePrinterStatus))
            {
                messageID = ((EventMessageChangePrinterStatus)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageChangeMagazine))
            {
                messageID = ((EventMessageChangeMagazine)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageOrderIDs))
            {
                messageID = ((EventMessageOrderIDs)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessagePassword))
            {
                messageID = ((EventMessagePassword)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageOrderResult))
            {
                messageID = ((EventMessageOrderResult)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessagePrintLabelindexByOrder))
            {
                messageID = ((EventMessagePrintLabelindexByOrder)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageOrderPath))
            {
                messageID = ((EventMessageOrderPath)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageTestPrint))
            {
                messageID = ((EventMessageTestPrint)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessagePriceSheet))
            {
                messageID = ((EventMessagePriceSheet)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageCloseDisp))
            {
                messageID = ((EventMessageCloseDisp)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageCloseDispMCopy))
            {
                messageID = ((EventMessageCloseDispMCopy)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageGetSortXML))
            {
                messageID = ((EventMessageGetSortXML)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageConfirmationDisp))
            {
                messageID = ((EventMessageConfirmationDisp)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessagePriceCancel))
            {
                messageID = ((EventMessagePriceCancel)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessagePluralPrint))
            {
                messageID = ((EventMessagePluralPrint)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageAutoOrManual))
            {
                messageID = ((EventMessageAutoOrManual)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventReaserveOrderUpdateScreen))
            {
                messageID = ((EventReaserveOrderUpdateScreen)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventReaserveOrder))
            {
                messageID = ((EventReaserveOrder)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(Event_PRINT_NO_UPDATE))
            {
                messageID = ((Event_PRINT_NO_UPDATE)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageOrderNumber))
            {
                messageID = ((EventMessageOrderNumber)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(EventMessageReorderRegist))
            {
                messageID = ((EventMessageReorderRegist)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(ZENROTIX.Controller.ManageQueue.EventMessageDispenser))
            {
                messageID = ((EventMessageDispenser)inEvent).MessageID;
            }
            else if (inEvent.GetType() == typeof(ZENROTIX.Controller.ManageQueue.EventMessageStopAll))
            {
                messageID = ((EventMessageStopAll)inEvent).MessageID;
            }
            else if (inEvent is EventMessage)
            {
                messageID = ((EventMessage)inEvent).MessageID;
            }
            else
            {
                // An unknown type yields the enum's zero value and shows a modal message box,
                // which blocks this thread until dismissed; the zero ID is then returned and
                // eventType set to false.
                messageID = default(EvtMsg);
                MessageBox.Show("メッセージが定義されていません");
            } 




            // Compares the numeric enum value: an ID of 14336 or more sets eventType to true, and
            // 14335 or less sets false. Either way the caller's incoming value is overwritten.
            if ((int)messageID >= 14336)
            {
                eventType = true;
            }
            else
            {
                eventType = false;
            };
            return messageID;
        }


    }
   
}
