using System;
using System.Collections.Generic;
using ZENROTIX.COMMON;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.IPC;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using ZENROTIX.Controller.TALMEVEXImgIFCs;
using ZENROTIX.OutImageCreate;
using ZENROTIX.OutDeviceIf;
using ZENROTIX.Controller.OperationScreen;
using ZENROTIX.DB.manageEZiSClickData;
using ZENROTIX.DB.manageOrder;
using ZENROTIX.DB.manageTotalData;
using ZENROTIX.DB.OperationScreenData;
using ZENROTIX.Controller.Common;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Npgsql;


namespace ZENROTIX.Controller.ManageOrder
{
    [Serializable]
    public partial class OrderStateMachine
    {
        public const int STATE_COUNT2 = 7;
        private const int LABEL_INDEX_PRINT_NO = 30000;
        private const int PRICE_PRINT_NO = 35000;
        private const int NETORDER = 150;
        private const string m_FACTORYCVP_STR = "*** ";
        private const int INDEX_PRINT_NO = 20000;
        private const int BETA_INDEX_PRINT_NO = 25000;

        private ManageQueueBuffer m_Queue;
        private manageEZiSClickData m_manageEZiSClickData;
        private CTalmevexLogCommon2 m_OrderLog;
        private ZENROTIX.Controller.TALMEVEXImgIFCs.TALMEVEXImgIFCs m_TalmevexImgIfCs;
        private ZENROTIX.OutImageCreate.OutImageCreate m_outImageCreate;
        private OutDevice4TalmevexPrinter m_OD4P;
        private OutDeviceRenveRex m_OD4Pub;
        private OutDevice4EZLab m_OD4EZLab;
        private proOperationFrm m_proOpeFrm;
        private OutDevice4EZSM m_OD4EZSM;
        public IPC_4300 m_data4300;
        public IPC_4305 m_data4305;
        private CTalmevexIpcClient m_sendClientPRM;
        private manageOrderData m_ManageOrderData;
        private manageTotalData m_manageTotalData;
        private OnePassProc m_OnePassProc;
        private Process m_InpcProcess;
        private OperationScreenData m_dbFunc;
        private ManageOrderProc m_orderSubThread;

        public CVPTbl[]     strCVPTbl;
        private bool        m_isFactoryCVPWrite;
        private bool        m_isImettoPrinter;
        
        [DllImport("GFunction.dll", EntryPoint = "IxCreateCvp")]
        extern static CharCount IxCreateCvp(ref T_IXCREATECVP_ARG pArg);
        [DllImport("GFunction.dll", EntryPoint = "ConvertCvpString")]
        extern static CharCount ConvertCvpString(ref T_IXCREATECVP_ARG pArg, CharCount strCharCount);

        [DllImport("kernel32.dll")]
        extern static uint GetPrivateProfileSectionNames(IntPtr lpszReturnBuffer, uint nSize, string lpFileName);

        [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
        static extern int SetProcessWorkingSetSize(IntPtr process, int minimumWorkingSetSize, int maximumWorkingSetSize); 
        
        [DllImport(@"talmevexCore280.dll")]
        extern static int talmevexCore2_CheckHeadKey(int num, int tim, int ADType);

        #region Print output

        private void DeleteInpTmp_Print(tOrderData orderData, TEvent305A event305A)
        {
            try
            {
                if (DeleteInpTmp_Print_Sub00(orderData, event305A) == eAcquireItemMedia.eInp)
                {
                    //Distribution_Unit
                    if (orderData.orderData.Distribution_Unit != 2)
                    {
                        if (event305A.Print_No[0] < INDEX_PRINT_NO)
                        {
                            switch (orderData.orderData.Printtype)
                            {
                                case 1:
                                case 6:
                                    DeleteInpTmp_Print_NormalFrame(orderData, event305A);
                                    break;
                                case 3:
                                    DeleteInpTmp_Print_Package(orderData, event305A);
                                    break;
                                case 4:
                                    DeleteInpTmp_Print_Album(orderData, event305A);
                                    break;

                            }

                            DeleteInpTmp_Delete(orderData);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(LOG_LEVEL.ERROR, String.Format("DeleteInpTmp_Print() Exception : {0} : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }

        
        private void DeleteInpTmp_Print_Edit(tOrderData orderData, uint Piece_ID)
        {
            try
            {
                if (DeleteInpTmp_Print_Sub00(orderData, Piece_ID) == eAcquireItemMedia.eInp)
                {
                    if (orderData.orderData.Distribution_Unit != 2)                                     //Distribution_Unit
                    {
                        switch (orderData.orderData.Printtype)
                        {
                            case 2:
                                DeleteInpTmp_Print_Sub03(orderData, Piece_ID);
                                break;
                            default:
                                break;
                        }

                        DeleteInpTmp_Delete(orderData);
                    }
                }
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(LOG_LEVEL.ERROR, String.Format("DeleteInpTmp_Print_Edit() Exception : {0} : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }

        private void DeleteInpTmp_Print_Complete(tOrderData orderData)
        {
            try
            {
                switch (orderData.orderData.Printtype)
                {
                    case 1:
                    case 6:
                          for (int ii = 0; ii < orderData.acquireTbl.Count; ii++)
                          {
                              if (orderData.acquireTbl[ii].media == eAcquireItemMedia.eInp)
                                {
                                    DeleteInpTmp_Print_Sub03(orderData, orderData.acquireTbl[ii].Piece_ID);
                                }
                          }
                          break;
                    default:
                        break;
                 }

                 DeleteInpTmp_Delete(orderData);
              }
            catch(Exception e)
            {
                m_OrderLog.LogToMemory( LOG_LEVEL.ERROR, String.Format( "DeleteInpTmp_Print() Exception : {0} : {1}", e.Message, e.GetType() ) );
                CCommonLog.putLogStackTrace( m_OrderLog, e.StackTrace );
            }
        }

        private void DeleteInpTmp_Print_NormalFrame( tOrderData orderData, TEvent305A event305A )
        {
            for ( int i = 0; i < orderData.printOutImageTbl.Count; i++ )
            {
                if ( orderData.printOutImageTbl[i].Job_ID == event305A.Job_ID )
                {
                    uint i_Piece_ID;
                    uint i_Frame_No;

                    DeleteInpTmp_Print_Sub01( orderData, event305A.Job_ID, event305A.Print_No[0], out i_Piece_ID, out i_Frame_No );

                    for ( int j = 0; j < orderData.printOutImageTbl[i].item.Count; j++ )
                    {
                        if ( orderData.printOutImageTbl[i].item[j].Print_No == event305A.Print_No[0] )
                        {
                            break;
                        }

                        if ( orderData.printOutImageTbl[i].item[j].state != ePrintOutImageItemState.OUTPUT_IMAGE_IS_BEING_MADE
                            && !orderData.printOutImageTbl[i].item[j].PrintImageDeletePossibleFlg )
                        {
                            uint j_Piece_ID;
                            uint j_Frame_No;

                            DeleteInpTmp_Print_Sub01( orderData, orderData.printOutImageTbl[i].Job_ID, orderData.printOutImageTbl[i].item[j].Print_No, out j_Piece_ID, out j_Frame_No );

                            if ( j_Piece_ID < i_Piece_ID )
                            {
                                DeleteInpTmp_Print_Sub02( orderData, j_Piece_ID, j_Frame_No );
                                orderData.printOutImageTbl[i].item[j].PrintImageDeletePossibleFlg = true;
                            }
                            else if ( j_Piece_ID == i_Piece_ID && j_Frame_No < i_Frame_No )
                            {
                                if (DeleteInpTmp_Print_Sub02(orderData, j_Piece_ID, j_Frame_No))
                                {
                                    orderData.printOutImageTbl[i].item[j].PrintImageDeletePossibleFlg = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void DeleteInpTmp_Print_Package(tOrderData orderData, TEvent305A event305A)
        {
            UInt32 Piece_ID, Frame_No;
            if (DeleteInpTmp_Print_Sub01(orderData, event305A, out Piece_ID, out Frame_No))
            {
                DeleteInpTmp_Print_Sub02(orderData, Piece_ID, Frame_No);
            }
        }

        private void DeleteInpTmp_Print_Album(tOrderData orderData, TEvent305A event305A)
        {
            Print_Info info = new Print_Info();
            if (m_ManageOrderData.selectPrintInfoOutImage(orderData.orderData.Order_ID, event305A.Job_ID, event305A.Print_No[0], ref info))
            {
                for (int ii = 0; ii < info.m_VCreated_Image[0].m_VCreated_Image.Count; ii++)
                {
                    if (info.m_VCreated_Image[0].m_VCreated_Image[ii].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path.Count > 0)
                    {
                        string filePath = info.m_VCreated_Image[0].m_VCreated_Image[ii].m_VFrame_Info[0].m_FOriginal_Image_Source.m_VFullScan_Image_Path[0];
                        string[] filePathArray = filePath.Split(System.IO.Path.DirectorySeparatorChar);
                        uint Piece_ID = UInt32.Parse(filePathArray[4]);
                        uint Frame_No = info.m_VCreated_Image[0].m_VCreated_Image[ii].m_VFrame_Info[0].m_FFrame_No;
                        DeleteInpTmp_Print_Sub02(orderData, Piece_ID, Frame_No);
                    }
                }
            }
        }

        private eAcquireItemMedia DeleteInpTmp_Print_Sub00(tOrderData orderData, TEvent305A event305A)
        {
            uint ii_Piece_ID = 0;
            eAcquireItemMedia ii_eAcquireItemMedia = eAcquireItemMedia.eDpe;

            for (int i = 0; i < orderData.printOutImageTbl.Count; i++)
            {
                for (int j = 0; j < orderData.printOutImageTbl[i].item.Count; j++)
                {
                    if (orderData.printOutImageTbl[i].item[j].Print_No == event305A.Print_No[0])
                    {
                        ii_Piece_ID = orderData.printOutImageTbl[i].item[j].Piece_ID;
                    }
                }
            }

            for (int i = 0; i < orderData.acquireTbl.Count; i++)
            {
                if (orderData.acquireTbl[i].Piece_ID == ii_Piece_ID)
                {
                    ii_eAcquireItemMedia = orderData.acquireTbl[i].media;
                }
            }

            return ii_eAcquireItemMedia;
        }
        private eAcquireItemMedia DeleteInpTmp_Print_Sub00(tOrderData orderData, uint Piece_ID)
        {
            eAcquireItemMedia ii_eAcquireItemMedia = eAcquireItemMedia.eDpe;

            for (int i = 0; i < orderData.acquireTbl.Count; i++)
            {
                if (orderData.acquireTbl[i].Piece_ID == Piece_ID)
                {
                    ii_eAcquireItemMedia = orderData.acquireTbl[i].media;
                }
            }

            return ii_eAcquireItemMedia;
        }

        private bool DeleteInpTmp_Print_Sub01(tOrderData orderData, TEvent305A event305A, out uint Piece_ID, out uint Frame_No)
        {
            return DeleteInpTmp_Print_Sub01(orderData, event305A.Job_ID, event305A.Print_No[0], out Piece_ID, out Frame_No);
        }
        private bool DeleteInpTmp_Print_Sub01(tOrderData orderData, uint Job_ID, uint Print_No, out uint Piece_ID, out uint Frame_No)
        {
            int Judge_No = 0;
            bool ii_exist_judge = false;
            Piece_ID = 0;
            Frame_No = 0;

            for (int i = 0; i < orderData.printOutImageTbl.Count; i++)
            {
                if (orderData.printOutImageTbl[i].Job_ID == Job_ID)
                {
                    for (int j = orderData.printOutImageTbl[i].item.Count - 1; j >= 0; j--)
                    {
                        if (orderData.printOutImageTbl[i].item[j].Print_No == Print_No)
                        {
                            Piece_ID = orderData.printOutImageTbl[i].item[j].Piece_ID;
                            Judge_No = orderData.printOutImageTbl[i].item[j].Judge_No;
                            break;
                        }
                    }
                }
            }
            for (int i = 0; i < orderData.judgeTbl.Count; i++)
            {
                if (orderData.judgeTbl[i].Piece_ID == Piece_ID)
                {
                    for (int j = orderData.judgeTbl[i].item.Count - 1; j >= 0; j--)
                    {
                        if (orderData.judgeTbl[i].item[j].Judge_No == Judge_No)
                        {
                            Frame_No = orderData.judgeTbl[i].item[j].Frame_No;
                            ii_exist_judge = true;
                            break;
                        }
                    }
                }
            }

            return ii_exist_judge;
        }

        private bool DeleteInpTmp_Print_Sub02(tOrderData orderData, uint Piece_ID, uint Frame_No)
        {
            bool ii_exist_image = false;

            for (int i = 0; i < orderData.acquireTbl.Count; i++)
            {
                if (orderData.acquireTbl[i].Piece_ID == Piece_ID)
                {
                    for (int j = orderData.acquireTbl[i].item.Count - 1; j >= 0; j--)
                    {
                        if (orderData.acquireTbl[i].item[j].Frame_No == Frame_No)
                        {
                            bool deleteFlag = true;
                            
                            for (int i3 = 0; i3 < orderData.printOutImageTbl.Count; i3++)
                            {
                                foreach (tOrderDataPrintOutImage_Item ii_item in orderData.printOutImageTbl[i3].item)
                                {
                                    if (ii_item.FrameNo == Frame_No && ii_item.state == ePrintOutImageItemState.OUTPUT_IMAGE_IS_BEING_MADE)
                                    {
                                        deleteFlag = false;
                                    }
                                }
                            }
                            
                            if (!deleteFlag)
                            {
                                break;
                            }

                            orderData.acquireTbl[i].item[j].PrintImageDeletePossibleFlg = true;
                            ii_exist_image = true;
                            break;
                        }
                    }
                }
            }

            return ii_exist_image;
        }

        private void DeleteInpTmp_Print_Sub03(tOrderData orderData, uint Piece_ID)
        {
            for (int i = 0; i < orderData.acquireTbl.Count; i++)
            {
                if (orderData.acquireTbl[i].Piece_ID == Piece_ID)
                {
                    for (int j = 0; j < orderData.acquireTbl[i].item.Count; j++)
                    {
                        orderData.acquireTbl[i].item[j].PrintImageDeletePossibleFlg = true;
                    }
                }
            }
        }
        #endregion

        #region Media output

        private void DeleteInpTmp_Media(tOrderData orderData, TEvent30A8 event30A8)
        {
            try
            {
                if (DeleteInpTmp_Media_Sub00(orderData, event30A8) == eAcquireItemMedia.eInp)
                {
                    //Distribution_Unit
                    if (orderData.orderData.Distribution_Unit != 2)
                    {
                        switch (orderData.orderData.Printtype)
                        {
                            case 1:
                            case 6:
                                DeleteInpTmp_Media_NormalFrame(orderData, event30A8);
                                break;
                            case 3:
                                DeleteInpTmp_Media_Package(orderData, event30A8);
                                break;
                            default:
                                break;
                        }

                        DeleteInpTmp_Delete(orderData);
                    }
                }
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(LOG_LEVEL.ERROR, String.Format("DeleteInpTmp_Media() Exception : {0} : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }
        
        private void DeleteInpTmp_Media_Edit(tOrderData orderData, uint Piece_ID)
        {
            try
            {
                if (DeleteInpTmp_Media_Sub00(orderData, Piece_ID) == eAcquireItemMedia.eInp)
                {
                    if (orderData.orderData.Distribution_Unit != 2)                                     //Distribution_Unit
                    {
                        switch (orderData.orderData.Printtype)
                        {
                            case 2:
                                DeleteInpTmp_Media_Sub03(orderData, Piece_ID);
                                break;
                            default:
                                break;
                        }

                        DeleteInpTmp_Delete(orderData);
                    }
                }
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(LOG_LEVEL.ERROR, String.Format("DeleteInpTmp_Print_Edit() Exception : {0} : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }

        private void DeleteInpTmp_Media_Complete(tOrderData orderData)
        {
            try
            {
                switch (orderData.orderData.Printtype)
                {
                    case 1:
                    case 6:
                        for (int ii = 0; ii < orderData.acquireTbl.Count; ii++)
                        {
                            if (orderData.acquireTbl[ii].media == eAcquireItemMedia.eInp)
                            {
                                DeleteInpTmp_Media_Sub03(orderData, orderData.acquireTbl[ii].Piece_ID);
                            }
                        }
                        break;
                    default:
                        break;
                }

                DeleteInpTmp_Delete(orderData);
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(LOG_LEVEL.ERROR, String.Format("DeleteInpTmp_Print() Exception : {0} : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }

        private void DeleteInpTmp_Media_NormalFrame(tOrderData orderData, TEvent30A8 event30A8)
        {
            uint ii_Piece_ID;
            uint ii_Frame_No;
            uint ii_Piece_ID_ex;
            uint ii_Frame_No_ex;

            DeleteInpTmp_Media_Sub01(orderData, orderData.mediaOutImageTbl[0].Job_ID, orderData.mediaOutImageTbl[0].item[0].Media_No, out ii_Piece_ID_ex, out ii_Frame_No_ex);

            if (DeleteInpTmp_Media_Sub01(orderData, event30A8, out ii_Piece_ID, out ii_Frame_No))
            {
                while (true)
                {
                    List<eMediaOutImageItemState> items = new List<eMediaOutImageItemState>();
                    for (int i = 0; i < orderData.mediaOutImageTbl.Count; i++)
                    {
                        for (int j = 0; j < orderData.mediaOutImageTbl[i].item.Count; j++)
                        {
                            uint ii_Piece_ID_Local;
                            uint ii_Frame_No_Local;

                            if (DeleteInpTmp_Media_Sub01(orderData, orderData.mediaOutImageTbl[i].Job_ID, orderData.mediaOutImageTbl[i].item[j].Media_No, out ii_Piece_ID_Local, out ii_Frame_No_Local))
                            {
                                if ((ii_Piece_ID_Local == ii_Piece_ID && ii_Frame_No_Local < ii_Frame_No) || ii_Piece_ID_Local < ii_Piece_ID)
                                {
                                    uint ii_index_ex = ii_Piece_ID_ex * 100000 + ii_Frame_No_ex;
                                    uint ii_index_local = ii_Piece_ID_Local * 100000 + ii_Frame_No_Local;

                                    if (ii_index_ex != ii_index_local)
                                    {
                                        bool flg = true;
                                        for (int k = 0; k < items.Count; k++)
                                        {
                                            if (items[k] == eMediaOutImageItemState.ePROCESSING)
                                            {
                                                flg = false;
                                                break;
                                            }
                                        }
                                        items.Clear();
                                        if (flg)
                                        {
                                            DeleteInpTmp_Media_Sub02(orderData, ii_Piece_ID_ex, ii_Frame_No_ex);
                                        }

                                        items.Add(orderData.mediaOutImageTbl[i].item[j].state);
                                        ii_Piece_ID_ex = ii_Piece_ID_Local;
                                        ii_Frame_No_ex = ii_Frame_No_Local;
                                    }
                                    else
                                    {
                                    	items.Add(orderData.mediaOutImageTbl[i].item[j].state);
                                    }
                                }
                                else
                                {
                                    bool flg = true;
                                    for (int k = 0; k < items.Count; k++)
                                    {
                                        if (items[k] == eMediaOutImageItemState.ePROCESSING)
                                        {
                                            flg = false;
                                            break;
                                        }
                                    }
                                    if ( flg && 0 < items.Count )
                                    {
                                        DeleteInpTmp_Media_Sub02( orderData, ii_Piece_ID_ex, ii_Frame_No_ex );
                                    }
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void DeleteInpTmp_Media_Package(tOrderData orderData, TEvent30A8 event30A8)
        {
            UInt32 Piece_ID, Frame_No;
            if (DeleteInpTmp_Media_Sub01(orderData, event30A8, out Piece_ID, out Frame_No))
            {
                DeleteInpTmp_Media_Sub02(orderData, Piece_ID, Frame_No);
            }
        }

        private eAcquireItemMedia DeleteInpTmp_Media_Sub00(tOrderData orderData, TEvent30A8 event308A)
        {
            uint ii_Piece_ID = 0;
            eAcquireItemMedia ii_eAcquireItemMedia = eAcquireItemMedia.eDpe;

            for (int i = 0; i < orderData.mediaOutImageTbl.Count; i++)
            {
                for (int j = 0; j < orderData.mediaOutImageTbl[i].item.Count; j++)
                {
                    if (orderData.mediaOutImageTbl[i].item[j].Media_No == event308A.Media_No[0])
                    {
                        ii_Piece_ID = orderData.mediaOutImageTbl[i].item[j].Piece_ID;
                    }
                }
            }

            for (int i = 0; i < orderData.acquireTbl.Count; i++)
            {
                if (orderData.acquireTbl[i].Piece_ID == ii_Piece_ID)
                {
                    ii_eAcquireItemMedia = orderData.acquireTbl[i].media;
                }
            }

            return ii_eAcquireItemMedia;
        }
        private eAcquireItemMedia DeleteInpTmp_Media_Sub00(tOrderData orderData, uint Piece_ID)
        {
            eAcquireItemMedia ii_eAcquireItemMedia = eAcquireItemMedia.eDpe;

            for (int i = 0; i < orderData.acquireTbl.Count; i++)
            {
                if (orderData.acquireTbl[i].Piece_ID == Piece_ID)
                {
                    ii_eAcquireItemMedia = orderData.acquireTbl[i].media;
                }
            }

            return ii_eAcquireItemMedia;
        }

        private bool DeleteInpTmp_Media_Sub01(tOrderData orderData, TEvent30A8 event308A, out uint Piece_ID, out uint Frame_No)
        {
            int Judge_No = 0;
            bool ii_exist_judge = false;
            Piece_ID = 0;
            Frame_No = 0;

            for (int i = 0; i < orderData.mediaOutImageTbl.Count; i++)
            {
                if (orderData.mediaOutImageTbl[i].Job_ID == event308A.Job_ID)
                {
                    for (int j = 0; j < orderData.mediaOutImageTbl[i].item.Count; j++)
                    {
                        if (orderData.mediaOutImageTbl[i].item[j].Media_No == event308A.Media_No[0])
                        {
                            Piece_ID = orderData.mediaOutImageTbl[i].item[j].Piece_ID;
                            Judge_No = orderData.mediaOutImageTbl[i].item[j].Judge_No;
                        }
                    }
                }
            }
            for (int i = 0; i < orderData.judgeTbl.Count; i++)
            {
                if (orderData.judgeTbl[i].Piece_ID == Piece_ID)
                {
                    for (int j = 0; j < orderData.judgeTbl[i].item.Count; j++)
                    {
                        if (orderData.judgeTbl[i].item[j].Judge_No == Judge_No)
                        {
                            Frame_No = orderData.judgeTbl[i].item[j].Frame_No;
                            ii_exist_judge = true;
                        }
                    }
                }
            }

            return ii_exist_judge;
        }
        private bool DeleteInpTmp_Media_Sub01(tOrderData orderData, uint Job_ID, uint Media_No, out uint Piece_ID, out uint Frame_No)
        {
            int Judge_No = 0;
            bool ii_exist_judge = false;
            Piece_ID = 0;
            Frame_No = 0;

            for (int i = 0; i < orderData.mediaOutImageTbl.Count; i++)
            {
                if (orderData.mediaOutImageTbl[i].Job_ID == Job_ID)
                {
                    for (int j = 0; j < orderData.mediaOutImageTbl[i].item.Count; j++)
                    {
                        if (orderData.mediaOutImageTbl[i].item[j].Media_No == Media_No)
                        {
                            Piece_ID = orderData.mediaOutImageTbl[i].item[j].Piece_ID;
                            Judge_No = orderData.mediaOutImageTbl[i].item[j].Judge_No;
                        }
                    }
                }
            }
            for (int i = 0; i < orderData.judgeTbl.Count; i++)
            {
                if (orderData.judgeTbl[i].Piece_ID == Piece_ID)
                {
                    for (int j = 0; j < orderData.judgeTbl[i].item.Count; j++)
                    {
                        if (orderData.judgeTbl[i].item[j].Judge_No == Judge_No)
                        {
                            Frame_No = orderData.judgeTbl[i].item[j].Frame_No;
                            ii_exist_judge = true;
                        }
                    }
                }
            }

            return ii_exist_judge;
        }

        private void DeleteInpTmp_Media_Sub02(tOrderData orderData, uint Piece_ID, uint Frame_No)
        {
            for (int i = 0; i < orderData.acquireTbl.Count; i++)
            {
                if (orderData.acquireTbl[i].Piece_ID == Piece_ID)
                {
                    for (int j = 0; j < orderData.acquireTbl[i].item.Count; j++)
                    {
                        if (orderData.acquireTbl[i].item[j].Frame_No == Frame_No)
                        {
                            orderData.acquireTbl[i].item[j].MediaImageDeletePossibleFlg = true;
                        }
                    }
                }
            }
        }

        private void DeleteInpTmp_Media_Sub03(tOrderData orderData, uint Piece_ID)
        {
            for (int i = 0; i < orderData.acquireTbl.Count; i++)
            {
                if (orderData.acquireTbl[i].Piece_ID == Piece_ID)
                {
                    for (int j = 0; j < orderData.acquireTbl[i].item.Count; j++)
                    {
                        orderData.acquireTbl[i].item[j].MediaImageDeletePossibleFlg = true;
                    }
                }
            }
        }
        #endregion

        public void DeleteInpTmp_Index(tOrderData orderData)
        {
            try
            {
                CONFIGXML configXml = new CONFIGXML();
                m_ManageOrderData.selectConfigXmlToStruct(orderData.orderData.Order_ID, out configXml);

                if( ConfigSettings.IsHighQuality(configXml) )
                {
                    bool IndexOutCompFlg = true;
                    if (orderData.orderData.OutIndexSw == eOnOff.eOFF)
                    {
                        IndexOutCompFlg = false;
                    }
                    else if (0 == orderData.indexState.Count)
                    {
                        IndexOutCompFlg = false;
                    }
                    else
                    {
                        for (int i = 0; i < orderData.indexState.Count; i++)
                        {
                            if (!orderData.indexState[i].OutputPtintImageComplete)   
                            {
                                IndexOutCompFlg = false;
                                break;
                            }
                        }
                    }

                    if (IndexOutCompFlg)
                    {
                        PointIndexDeletePossibleFlag(ref orderData);
                    }

                    DeleteInpTmp_Delete(orderData);
                }
            }
            catch (Exception e)
            {
                m_OrderLog.LogToMemory(LOG_LEVEL.ERROR, String.Format("DeleteInpTmp_Index() Exception : {0} : {1}", e.Message, e.GetType()));
                CCommonLog.putLogStackTrace(m_OrderLog, e.StackTrace);
            }
        }

        public void PointIndexDeletePossibleFlag(ref tOrderData orderData)
        {
            for (int ii = 0; ii < orderData.acquireTbl.Count; ii++)
            {
                for (int ij = 0; ij < orderData.acquireTbl[ii].item.Count; ij++)
                {
                    orderData.acquireTbl[ii].item[ij].IndexImageDeletePossibleFlg = true;
                }
            }
        }

        private bool IsDeletePossibleImage(tOrderData orderData)
        {
            bool retValue = true;

            if (eOnOff.eON == orderData.orderData.OutMediaSw && eEndMark.COMPLETION != orderData.mediaOutImageTblEndMark)
            {
                retValue = false;
            }
            //PRINT
            if (eOnOff.eON == orderData.orderData.OutPrintSw && eEndMark.COMPLETION != orderData.printOutImageTblEndMark)
            {
                retValue = false;
            }

            bool HighQualitySW = false;
            if (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VHighQualitySW.Count != 0)
            {
                HighQualitySW = (CCommonConfigXml.configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_FIndex_Print.m_VHighQualitySW[0] == 1) ? true : false;
            }

            if (HighQualitySW && eOnOff.eON == orderData.orderData.OutIndexSw)
            {
                if (0 == orderData.indexState.Count)
                {
                    retValue = false;
                }
                else
                {
                    for (int i = 0; i < orderData.indexState.Count; i++)
                    {
                        if ( ! orderData.indexState[i].OutputPtintImageComplete )                    
                        {
                            retValue = false;
                            break;
                        }
                    }
                }
            }

            return retValue;

        }

        private void DeletePossibleImage(ref tOrderData orderData)
        {
            for (int i = 0; i < orderData.acquireTbl.Count; i++)
            {
                for (int j = 0; j < orderData.acquireTbl[i].item.Count; j++)
                {
                    if (orderData.acquireTbl[i].item[j].PrintImageDeletePossibleFlg &&
                        orderData.acquireTbl[i].item[j].MediaImageDeletePossibleFlg &&
                        orderData.acquireTbl[i].item[j].IndexImageDeletePossibleFlg &&
                        !orderData.acquireTbl[i].item[j].AlredyImageDeleteFlg)
                    { 
                        DeleteInpTmp_Delete_Sub1(orderData.orderData.Order_ID, orderData.acquireTbl[i].Piece_ID, orderData.acquireTbl[i].item[j].Frame_No);
                        orderData.acquireTbl[i].item[j].AlredyImageDeleteFlg = true;
                    }
                }
            }
        }


        private void DeleteInpTmp_Delete(tOrderData orderData)
        {
            CONFIGXML configXml = new CONFIGXML();
            m_ManageOrderData.selectConfigXmlToStruct(orderData.orderData.Order_ID, out configXml);
           
            if (ConfigSettings.IsHighQuality(configXml))
            {
                if (IsDeletePossibleImage(orderData))
                        {
                            DeletePossibleImage(ref orderData);
                }
            }
            else
            {
                if (orderData.orderData.OutMediaSw == eOnOff.eOFF) 
                { 
                    for (int i = 0; i < orderData.acquireTbl.Count; i++)
                    {
                        for (int j = 0; j < orderData.acquireTbl[i].item.Count; j++)
                            {
                            if (orderData.acquireTbl[i].item[j].PrintImageDeletePossibleFlg &&
                                !orderData.acquireTbl[i].item[j].AlredyImageDeleteFlg)
                                    {
                                        DeleteInpTmp_Delete_Sub1(orderData.orderData.Order_ID, orderData.acquireTbl[i].Piece_ID, orderData.acquireTbl[i].item[j].Frame_No);
                                        orderData.acquireTbl[i].item[j].AlredyImageDeleteFlg = true;
                                    }
                            }
                         }
                }
                else if( orderData.orderData.OutPrintSw == eOnOff.eOFF &&
                         orderData.orderData.OutIndexSw == eOnOff.eOFF )
                {
                    for (int i = 0; i < orderData.acquireTbl.Count; i++)
                    {
                        
                         for (int j = 0; j < orderData.acquireTbl[i].item.Count; j++)
                         {
                                if(orderData.acquireTbl[i].item[j].MediaImageDeletePossibleFlg &&
                                !orderData.acquireTbl[i].item[j].AlredyImageDeleteFlg)
                                {
                                        DeleteInpTmp_Delete_Sub1(orderData.orderData.Order_ID, orderData.acquireTbl[i].Piece_ID, orderData.acquireTbl[i].item[j].Frame_No);
                                        orderData.acquireTbl[i].item[j].AlredyImageDeleteFlg = true;
                                }
                        }
                    }

                }
                else
                {
                    for (int i = 0; i < orderData.acquireTbl.Count; i++)
                    {
                       
                         for (int j = 0; j < orderData.acquireTbl[i].item.Count; j++)
                         {
                             if(orderData.acquireTbl[i].item[j].PrintImageDeletePossibleFlg &&
                               orderData.acquireTbl[i].item[j].MediaImageDeletePossibleFlg &&
                              !orderData.acquireTbl[i].item[j].AlredyImageDeleteFlg)
                            {
                                DeleteInpTmp_Delete_Sub1(orderData.orderData.Order_ID, orderData.acquireTbl[i].Piece_ID, orderData.acquireTbl[i].item[j].Frame_No);
                                orderData.acquireTbl[i].item[j].AlredyImageDeleteFlg = true;
                            }
                        }
                    }
                }
            }
        }     
    }
}
