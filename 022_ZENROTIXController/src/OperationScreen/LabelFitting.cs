using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZENROTIX.Controller.OperationScreen
{
    /// <summary>
    /// ラベルコントロールの文字列長拡張を行います。
    /// </summary>
    /// 
    public class LabelFitting : Label
    {
        protected bool m_bPaint;
        /// <summary>
        /// The control that is actually shown. MyParentChanged gives it the label's parent, bounds
        /// and the parent's back colour.
        /// </summary>
        private Control control = new Control();

        #region // Public Method

        public LabelFitting()
        {
            // 親コントロールに乗せられたときにラベルを透明化するため小細工をする
            // ラベルを非表示にして描画を無効化する
            this.Visible = false;
            // 親コントロールに乗せられたら、Controlを追加してそこにラベルを描画するように
            // したのでラベルコントロールを非表示化しました
            this.ParentChanged += new EventHandler(MyParentChanged);
            // 移動時に追加したControlを移動させる
            this.Move += new EventHandler(MyMove);
            // Resize reuses MyMove, since both only copy the label's bounds onto the drawing
            // control.
            this.Resize += new EventHandler(MyMove);
            // テキストが変わったとき、サイズが変わったとき
            this.TextChanged += new EventHandler(MyEvent);
            this.Validated += new EventHandler(MyEvent);
            // フォントが変わったら
            this.FontChanged += new EventHandler(MyEvent);
            // 文字色
            this.ForeColorChanged += new EventHandler(MyEvent);
            // Enable属性
            this.EnabledChanged += new EventHandler(MyEvent);
            // 念の為初期化してやる
            control.Left = this.Left;
            // The bounds are copied at construction, before any parent or layout exists, and are
            // copied again on each parent change, move or resize.
            control.Top = this.Top;
            control.Width = this.Size.Width;
            control.Height = this.Size.Height;
        }

        // デストラクタ
        ~LabelFitting()
        {
            control.Dispose();
        }

        #endregion
        #region // Private Method

        // 親コントロールに乗せられたら描画するためのEventHandler
        private void MyPaint(object sender, PaintEventArgs e)
        {
            DrawStringFitting();
        }

        // 親コントロールに乗せられたら
        private void MyParentChanged(object sender, EventArgs e)
        {
            // A null parent, which means the label was removed, leaves the drawing control where
            // it was.
            if (this.Parent != null)
            {
                // Controlコントロールの親をラベルコントロールの親にする
                control.Parent = this.Parent;
                // Controlコントロールの座標をラベルコントロールの座標にする
                control.Left = this.Left;
                control.Top = this.Top;
                // Controlコントロールのサイズをラベルコントロールのサイズにする(余分な領域は表示しないことに決めた)
                control.Width = this.Size.Width;
                control.Height = this.Size.Height;
                // Controlコントロールの背景色を親コントロールに合わせることにした
                control.BackColor = this.Parent.BackColor;
                // Controlコントロールに描画イベントを追加
                control.Paint += new PaintEventHandler(MyPaint);
                // Controlコントロールを描画
                control.Show();
            }
        }

        // 移動イベント時に
        private void MyMove(object sender, EventArgs e)
        {
            // Controlコントロールの座標をラベルコントロールの座標にする
            control.Left = this.Left;
            control.Top = this.Top;
            // Controlコントロールのサイズをラベルコントロールのサイズにする(余分な領域は表示しないことに決めた)
            control.Width = this.Size.Width;
            control.Height = this.Size.Height;
            // Controlコントロールを描画
            control.Show();
        }

        // テキストのサイズやフォントが変わったとき 再描画
        // 同じEventHandlerを使いまわす
        private void MyEvent(object sender, EventArgs e)
        {
            DrawStringFitting();
        }

        // 枠より文字が長いようなときに文字を収めるように文字サイズを小さくして描画するメソッド
        protected void DrawStringFitting()
        {
            Graphics g = this.CreateGraphics();
            // Starts from the label's font size truncated to whole points; for example, 9.75 pt
            // becomes 9.
            int fontSize = (int)this.Font.SizeInPoints;
            Font measureFont;
            SizeF textSize;

            // 枠に収まるまでフォントサイズを小さくする(最小6pt)
            for (; fontSize > 6; fontSize--)
            {
                // Tries each size down to 7 and keeps the first one whose width is strictly less
                // than the label's. If 7 still does not fit, the loop ends at 6, which is used
                // unmeasured. A starting size of 6 or less is used as is.
                measureFont = new Font(this.Font.FontFamily, (float)fontSize);
                textSize = g.MeasureString(this.Text, measureFont);
                measureFont.Dispose();
                if (textSize.Width < this.Width)
                {
                    break;
                }
            }

            // 文字色
            Color s_ForeColor = this.ForeColor;
            // A disabled label draws in the system gray text colour instead of ForeColor.
            if (!this.Enabled)
            {
                // Enableでない時テキストを灰色にする
                s_ForeColor = SystemColors.GrayText;
            }

            // The background comes from the drawing control, which holds the parent's colour
            // captured when the parent was set, not the label's own BackColor.
            Color s_BackColor = control.BackColor;
            Font f = new Font(this.Font.FontFamily, (float)fontSize);
            // Bitmapを作成
            Bitmap drawImg = new Bitmap(this.Width, this.Height);
            // Bitmapを操作するためにBitmapからGraphicsオブジェクトを作成
            Graphics drawG = Graphics.FromImage(drawImg);
            StringFormat m_TextFont_F = new StringFormat();

            // Re-measured at the chosen size on the bitmap's graphics. If the text still does not
            // fit, alignment falls back to top-left.
            if (drawG.MeasureString(this.Text, f).Width < this.Width)
            {
                if (TextAlign == ContentAlignment.MiddleCenter)
                {
                    // 中央揃え
                    m_TextFont_F.Alignment = StringAlignment.Center;
                    m_TextFont_F.LineAlignment = StringAlignment.Center;
                }
                else if (TextAlign == ContentAlignment.TopCenter)
                {
                    m_TextFont_F.Alignment = StringAlignment.Center;
                    m_TextFont_F.LineAlignment = StringAlignment.Near;
                }
                else if (TextAlign == ContentAlignment.BottomCenter)
                {
                    m_TextFont_F.Alignment = StringAlignment.Center;
                    m_TextFont_F.LineAlignment = StringAlignment.Far;
                }
                else
                {
                    // Left and right alignments, such as MiddleLeft or TopRight, are drawn
                    // top-left.
                    m_TextFont_F.Alignment = StringAlignment.Near;
                    m_TextFont_F.LineAlignment = StringAlignment.Near;
                }
            }
            else
            {
                // 収まらない場合は左上から描画
                m_TextFont_F.Alignment = StringAlignment.Near;
                m_TextFont_F.LineAlignment = StringAlignment.Near;
            }

            // Fills the whole bitmap first, so the previous text is covered before the new text is
            // drawn.
            RectangleF control_Rec = new RectangleF(0, 0, this.Width, this.Height);
            drawG.FillRectangle(new SolidBrush(s_BackColor), control_Rec);
            drawG.DrawString(this.Text, f, new SolidBrush(s_ForeColor), control_Rec, m_TextFont_F);

            // Bitmapを描画
            Graphics controlG = control.CreateGraphics();
            // Drawn at the label's size; MyMove keeps the drawing control at that same size.
            controlG.DrawImageUnscaled(drawImg, 0, 0, this.Width, this.Height);
            // リソースを解放
            drawG.Dispose();
            drawImg.Dispose();
            f.Dispose();
            m_TextFont_F.Dispose();
        }

        #endregion
    }
}
