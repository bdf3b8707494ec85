/*
 * A NumericUpDown that moves Value back into the Minimum to Maximum range whenever its text
 * changes.
 */
using System;
using System.Windows.Forms;

namespace ZENROTIX.Controller.OperationScreen
{
    /// <summary>
    /// 数値入力コントロールの拡張を行います。<br/>
    /// 入力チェックが行われます。
    /// </summary>
    /// 
    public class NumericUpDownCustom : NumericUpDown
    {
        /// <summary>
        /// コンストラクタです。<br/>
        /// NumericUpDownCustom クラスの新しいインスタンスを初期化し、入力チェックのイベントを追加します。
        /// </summary>
        /// 
        public NumericUpDownCustom()
        {
            this.TextChanged += new EventHandler(MyTextChanged);
        }

        /// <summary>
        /// テキストボックスで入力値が確定されると発生します。<br/>
        /// 最小値以上となるよう自動補正します。<br/>
        /// 最大値以下となるよう自動補正します。
        /// </summary>
        /// <param name="sender">イベントを発生させたオブジェクトの参照</param>
        /// <param name="e">イベントに関連付けられたデータ</param>
        /// 
        private void MyTextChanged(object sender, EventArgs e)
        {
            // 最小値以上となるよう自動補正
            if (this.Minimum > this.Value)
            {
                this.Value = this.Minimum;
                // Returns after clamping up, so the maximum check is skipped for that change.
                return;
            }

            // 最大値以下となるよう自動補正
            if (this.Maximum < this.Value)
            {
                this.Value = this.Maximum;
            }
        }
    }
}
