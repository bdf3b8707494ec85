using System;
using System.Collections.Generic;
using System.IO;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;

namespace ZENROTIX.Controller.ManageOrder
{
    /// <summary>
    /// プリント出力画像（PRINT_OUTIMAGE）の登録・完了判定、パッケージ印画、インデックスのコマ順
    /// </summary>
    public partial class OrderStateMachine
    {
        /// <summary>PRM への中断（ヘッダは manageOrderData.Make3402Data が書く）</summary>
        private const uint IPC_ID_3402 = 0x3402;

        #region プリント出力画像

        /// <summary>
        /// 出力画像の作成をやり直す：プリント出力画像の要求表を空にし、作成要求前へ戻す
        /// </summary>
        private void PrintOutImageInitialize(ref tOrderData orderData)
        {
            for (int i = 0; i < orderData.judgeTbl.Count; i++)
            {
                for (int j = 0; j < orderData.judgeTbl[i].item.Count; j++)
                {
                    if (orderData.judgeTbl[i].item[j].statePrint == eJudgeItemState.OUTIMAGE_DEMAND)
                    {
                        tOrderDataJudge_Item judgeItem = orderData.judgeTbl[i].item[j];
                        judgeItem.statePrint = eJudgeItemState.JUDGE_COMPLETION;
                        orderData.judgeTbl[i].item[j] = judgeItem;
                    }
                }
            }
            orderData.printOutImageTbl.Clear();
            orderData.printOutImageTblEndMark = eEndMark.PROCESSING;
            orderData.indexState.Clear();

            m_OrderLog.LogToMemory(3, string.Format("[{0}]PrintOutImageInitialize() : 出力画像の要求を初期化した", orderData.orderData.Order_No_Disp));
            changeState(2, 4, eOrderState.PRINT_OUTIMAGE_UNMAKE, ref orderData);
        }

        /// <summary>
        /// プリント出力画像がすべて作成された：出力画像の作成を完了し、全体データの出力画像リストにも知らせる
        /// （作成中 PRINT_OUTIMAGE_INSIDE のままでは、同時作成数 MaxPrintImage を占め続ける）
        /// </summary>
        private void ProcPrintCompletion(ref tOrderData orderData)
        {
            orderData.printOutImageTblEndMark = eEndMark.COMPLETION;
            m_OrderLog.LogToMemory(3, string.Format("[{0}]ProcPrintCompletion() : プリント出力画像の作成完了", orderData.orderData.Order_No_Disp));
            changeState(2, 4, eOrderState.PRINT_OUTIMAGE_COMPLETION, ref orderData);
            changeWholeState(EvtMsg.EVENT_CHANGE_ORDER_WHOLE, orderData.evtData.Order_ID, orderData.orderData.Order_No_Disp, eWholeDataState.PRINT_OUTIMAGE_COMPLETION);
        }

        /// <summary>
        /// 通しオーダーの最終確認：予約分を含め、判定済みの画像がすべて要求され、作成中のものがない
        /// </summary>
        /// <returns>true:要求済みの画像がすべて作成された</returns>
        private bool checkPrintOutImageReqEnd(tOrderData orderData)
        {
            if (orderData.judgeTblEndMark != eEndMark.COMPLETION)
            {
                return false;
            }
            for (int i = 0; i < orderData.judgeTbl.Count; i++)
            {
                for (int j = 0; j < orderData.judgeTbl[i].item.Count; j++)
                {
                    eJudgeItemState state = orderData.judgeTbl[i].item[j].statePrint;
                    if (state == eJudgeItemState.OUTIMAGE_NOT_YET || state == eJudgeItemState.OUTIMAGE_RESERVED)
                    {
                        return false;
                    }
                }
            }
            for (int i = 0; i < orderData.printOutImageTbl.Count; i++)
            {
                for (int j = 0; j < orderData.printOutImageTbl[i].item.Count; j++)
                {
                    if (orderData.printOutImageTbl[i].item[j].state == ePrintOutImageItemState.OUTPUT_IMAGE_IN_PROCESS)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// インデックスプリント画像の作成完了を記録する
        /// </summary>
        /// <returns>true:インデックスプリント画像がすべて作成された</returns>
        private bool changeIndexOutImageItemState(ref tOrderData orderData, TEvent305A event305A)
        {
            foreach (uint printNo in event305A.Print_No)
            {
                for (int i = 0; i < orderData.indexState.Count; i++)
                {
                    if (orderData.indexState[i].Index_ID == printNo)
                    {
                        orderData.indexState[i].state = eIndexState.INDEX_IMAGE_IS_COMPLETION;
                        orderData.indexState[i].OutputPtintImageComplete = true;
                        break;
                    }
                }
            }
            for (int i = 0; i < orderData.indexState.Count; i++)
            {
                if (!orderData.indexState[i].OutputPtintImageComplete)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 印画リストに 1 コマ登録し、プリント番号を返す（通常プリントは 1 から、ジョブをまたいで通し番号）
        /// </summary>
        private int RegistrationPrintOutImageListItem(ref tOrderData orderData, uint Job_ID, uint Piece_ID, int Judge_No,
                                                      int printInfoNo, int paperInfoNo, bool isMicroRotate,
                                                      ZENROTIX.OutDeviceIf.OutDeviceIf.ePrintSizeSetting printSize,
                                                      int piecePos, int JudgePos)
        {
            tOrderDataPrintOutImage job = null;
            uint printNo = 1;
            foreach (tOrderDataPrintOutImage tbl in orderData.printOutImageTbl)
            {
                if (tbl.Job_ID == Job_ID)
                {
                    job = tbl;
                }
                foreach (tOrderDataPrintOutImage_Item item in tbl.item)
                {
                    if (item.Print_No < INDEX_PRINT_NO && item.Print_No >= printNo)
                    {
                        printNo = item.Print_No + 1;
                    }
                }
            }
            if (job == null)
            {
                job = new tOrderDataPrintOutImage(Job_ID);
                orderData.printOutImageTbl.Add(job);
                m_OrderLog.LogToMemory(3, "[" + orderData.orderData.Order_No_Disp + "]orderData.printOutImageTbl.Add Count = "
                                          + orderData.printOutImageTbl.Count.ToString() + " : JobID = " + Job_ID.ToString());
            }

            tOrderDataJudge_Item judgeItem = orderData.judgeTbl[piecePos].item[JudgePos];
            tOrderDataPrintOutImage_Item newItem = new tOrderDataPrintOutImage_Item(printNo, Piece_ID, Judge_No, printInfoNo, paperInfoNo,
                isMicroRotate, printSize, judgeItem.IsBlankImage, judgeItem.Duplex_Printing_Side, judgeItem.IsSort, judgeItem.Frame_No);
            newItem.state = ePrintOutImageItemState.OUTPUT_IMAGE_IN_PROCESS;
            job.item.Add(newItem);
            return (int)printNo;
        }

        /// <summary>
        /// パッケージプリントの画像情報：1 コマの画像をパッケージの枠数だけはめ込む
        /// </summary>
        private void makePackagePrintInfo(Print_Info printInfo, out Print_Info outPrintInfo, string Order_ID, UInt32 JobID, Int32 Print_No,
                                          int pkgInfoNo, int package)
        {
            byte[] mtmp;
            XmlAccess.XMLStruct2Mem(printInfo, out mtmp);
            XmlAccess.XMLMem2Struct(mtmp, out outPrintInfo);

            Created_Image created = outPrintInfo.m_VCreated_Image[0];
            if (created.m_VCreated_Image == null)
            {
                created.m_VCreated_Image = new List<Created_Image>();
            }
            created.m_VCreated_Image.Clear();
            for (int i = 0; i < pkgInfoNo; i++)
            {
                created.m_VCreated_Image.Add(printInfo.m_VCreated_Image[0]);
            }

            if (created.m_VTemplete_Info == null)
            {
                created.m_VTemplete_Info = new List<Templete_Info>();
            }
            if (created.m_VTemplete_Info.Count == 0)
            {
                created.m_VTemplete_Info.Add(new Templete_Info());
            }
            Templete_Info templete = created.m_VTemplete_Info[0];
            string infoFile = (package > 100) ? "../../../common/data/package/PackExData.ini" : "../../../common/data/package/packdata.ini";
            string createImagePath = CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar
                                     + Order_ID + "_" + JobID.ToString() + "_" + Print_No.ToString() + ".bmp";
            templete.m_VTempleteID = new List<int> { package };
            templete.m_VTemplete_Info_File = new List<string> { Path.GetFullPath(infoFile) };
            templete.m_VTemplete_IsCreated = new List<int> { 0 };
            templete.m_VTemplete_Created_Path = new List<string> { Path.GetFullPath(createImagePath) };

            if (created.m_VFrame_Info != null)
            {
                created.m_VFrame_Info.Clear();
            }
        }

        #endregion

        #region インデックスのコマ順

        /// <summary>
        /// インデックス画像のコマ番号がコマ順に並んでいるか調べる
        /// </summary>
        /// <param name="sortKind">各画像がコマ番号を持つか（並べ替えの対象か）</param>
        /// <returns>true:コマ順に並べ替える</returns>
        private bool IsKomaSort(List<Print_Info> indexPrintInfo, Input_Media_Type mediaType, ref List<bool> sortKind)
        {
            sortKind.Clear();
            bool sorted = true;
            uint before = 0;
            foreach (Print_Info printInfo in indexPrintInfo)
            {
                uint frameNo;
                bool hasNo = TryGetKomaNo(printInfo, out frameNo);
                sortKind.Add(hasNo);
                if (hasNo)
                {
                    if (frameNo < before)
                    {
                        sorted = false;
                    }
                    before = frameNo;
                }
            }
            return !sorted;
        }

        /// <summary>
        /// インデックス画像をコマ番号順に並べ替える（番号のない画像は元の順で後ろへ）
        /// </summary>
        private void KomaSort(List<bool> sortKind, ref List<Print_Info> indexPrintInfo)
        {
            List<KeyValuePair<ulong, Print_Info>> keyed = new List<KeyValuePair<ulong, Print_Info>>();
            for (int i = 0; i < indexPrintInfo.Count; i++)
            {
                uint frameNo = 0;
                bool hasNo = i < sortKind.Count && sortKind[i] && TryGetKomaNo(indexPrintInfo[i], out frameNo);
                ulong key = hasNo ? ((ulong)frameNo << 32) | (uint)i : (0xFFFFFFFFUL << 32) | (uint)i;
                keyed.Add(new KeyValuePair<ulong, Print_Info>(key, indexPrintInfo[i]));
            }
            keyed.Sort((a, b) => a.Key.CompareTo(b.Key));
            indexPrintInfo = new List<Print_Info>();
            foreach (KeyValuePair<ulong, Print_Info> pair in keyed)
            {
                indexPrintInfo.Add(pair.Value);
            }
        }

        private static bool TryGetKomaNo(Print_Info printInfo, out uint frameNo)
        {
            frameNo = 0;
            try
            {
                Frame_Info frame = ZENROTIX.OutImageCreate.Collect.GetFrameInfo(printInfo);
                if (frame == null)
                {
                    return false;
                }
                frameNo = frame.m_FFrame_No;
                return true;
            }
            catch (ArgumentOutOfRangeException)
            {
                return false;
            }
            catch (NullReferenceException)
            {
                return false;
            }
        }

        #endregion
    }
}
