/*
 * Builds the right-click menu for an in-process order row, with one item for changing the output
 * device and one for changing the judge mode, and wires each item's Click to its handler in the
 * partial class. Each time the menu opens, the overridden Opening handler does three things. It
 * sets both item texts from the message table and records the order ID the panel is showing. It
 * enables the output-device item only if no change-printer send happened within the configured
 * interval and the main form's change-printer controller accepts the order. It leaves the
 * judge-mode decision to the panel's IsEnableChangeJudgeMode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;

namespace ZENROTIX.Controller.OperationScreen
{
    public partial class proOperationFrm : Form
    {
        protected partial class CInProcessOrderElementPanel
        {
            /// <summary>
            /// 処理中オーダーの専用コンテキストクラス
            /// </summary>
            protected partial class CInProcessContextMenuStrip : CContextMenuStrip
            {
                /// <summary>
                /// 出力機器切り替えメニュー項目に対する参照プロパティ
                /// </summary>
                public ToolStripMenuItem ChangePrinterToolStripMenuItem
                {
                    get
                    {
                        return m_changePrinterToolStripMenuItem;
                    }
                    set
                    {
                        m_changePrinterToolStripMenuItem = value;
                    }
                }

                /// <summary>
                /// ジャッジ方法変更メニュー項目に対する参照プロパティ
                /// </summary>
                public ToolStripMenuItem ChangeJudgeModeToolStripMenuItem
                {
                    get
                    {
                        return m_changeJudgeModeToolStripMenuItem;
                    }
                    set
                    {
                        m_changeJudgeModeToolStripMenuItem = value;
                    }
                }

                /// <summary> 出力機器切り替えメニュー項目に対する値プロパティ</summary>
                private ToolStripMenuItem m_changePrinterToolStripMenuItem = new ToolStripMenuItem();
                
                /// <summary> ジャッジ方法変更メニュー項目に対する値プロパティ</summary>
                private ToolStripMenuItem m_changeJudgeModeToolStripMenuItem = new ToolStripMenuItem();
                
                /// <summary> オーダーID </summary>
                private string m_strOrderID;

                /// <summary>
                /// 処理中オーダー専用コンテキストメニューコンストラクタ
                /// </summary>
                public CInProcessContextMenuStrip() : base()
                {
                    // The two items come from the field initializers, so they already exist when
                    // added here. Their Text stays empty until the first Opening sets it.
                    Items.AddRange(new ToolStripItem[] { m_changePrinterToolStripMenuItem,
                                                        m_changeJudgeModeToolStripMenuItem
                                                      });
                    // それぞれのメニューが押された時の処理を追加
                    m_changePrinterToolStripMenuItem.Click += new EventHandler(ChangePrinterToolStripMenuItem_Click);
                    m_changeJudgeModeToolStripMenuItem.Click += new EventHandler(ChangeJudgeModeToolStripMenuItem_Click);
                }

                /// <summary>
                /// コンテキストメニューの展開時に動作する。
                /// 各メニューの表示または有効/無効を操作する。
                /// </summary>
                /// <param name="sender">イベント発生元</param>
                /// <param name="e">キャンセルイベント引数</param>
                protected override void CContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
                {
                    m_changePrinterToolStripMenuItem.Text = CMessageMan.getMessage(42337);
                    
                    //表示されるオーダIDを保持
                    m_strOrderID = m_panel.GetOrderID();
                    
                    DateTime tNow = System.DateTime.Now;
                    // Greys the item while fewer than ChangePrinterInterval seconds have passed
                    // since the last change-printer send. For example, with an interval of 5 and a
                    // send at 10:00:00, opening at 10:00:03 gives 09:59:58 < 10:00:00, so the item
                    // is disabled. At 10:00:06 the comparison is false and the controller decides
                    // instead.
                    if (tNow.AddSeconds(-(CCommonCtrlConfig.contConfig.Debug.ChangePrinterInterval)) < commonGlobal.sendEVENT_CHANGE_PRINTER_Time)
                    {
                        //タイムアウトしない場合はグレーアウト
                        CCommonLog.opeLog.LogToMemory(2, string.Format("[{0}]タイムアウトしないため出力機器変更メニューをグレー表示", m_strOrderID));
                        m_changePrinterToolStripMenuItem.Enabled = false;
                    }
                    else
                    {
                        // Outside that window, the item is enabled only if the main form's
                        // change-printer controller reports the panel's current order as
                        // changeable.
                        m_changePrinterToolStripMenuItem.Enabled = m_mainForm.ChangePrinterCtrl.IsChangeableOrder(m_panel.GetOrderID());
                    }
                    
                    // ジャッジ方法変更
                    m_changeJudgeModeToolStripMenuItem.Text = CMessageMan.getMessage(42794);
                    // When Panel is not an in-process order panel, the as-cast yields null and the
                    // judge-mode item is disabled.
                    CInProcessOrderElementPanel cInProcessOrderElementPanel = this.Panel as CInProcessOrderElementPanel;
                    if (null != cInProcessOrderElementPanel)
                    {
                        // Passes the order ID captured at the start of this handler. The item is
                        // enabled only when that order is the single selected order and allows a
                        // judge-mode change.
                        m_changeJudgeModeToolStripMenuItem.Enabled = cInProcessOrderElementPanel.IsEnableChangeJudgeMode(m_strOrderID);
                    }
                    else
                    {
                        m_changeJudgeModeToolStripMenuItem.Enabled = false;
                    }
                }
            }
        }
    }
}
