using System;
using System.Drawing;

namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// EditWebTemplate[_&lt;customer id&gt;].ini の1セクション分(QRコード付きアップロード結果シート)
    ///   template_size=幅,高さ / template_image=テンプレート画像のパス
    ///   drawimg=x,y,w,h / fillrect=x,y,w,h / drawqr=x,y,w,h            (位置はdpi比を掛けて使う)
    ///   drawdata=x,y,w,h,フォント名,サイズ,色,0,項目文字列(%sに値),項目名
    ///   drawvalue=x,y,w,h,フォント名,サイズ,色,0,項目名
    /// 色は #RRGGBB または色名。
    /// </summary>
    public class EditWebTemplateIniData
    {
        public Size template_size;
        public string template_image = string.Empty;
        public string template_image_Fill = string.Empty;
        public Rectangle drawimg;
        public Rectangle fillrect;
        public Rectangle drawqr;

        public EditWebTemplateDrawData eoid = new EditWebTemplateDrawData();
        public EditWebTemplateDrawData eoid2 = new EditWebTemplateDrawData();
        public EditWebTemplateDrawData uptime = new EditWebTemplateDrawData();
        public EditWebTemplateDrawData loaddate = new EditWebTemplateDrawData();
        public EditWebTemplateDrawData downlimit = new EditWebTemplateDrawData();
        public EditWebTemplateDrawData imagenum = new EditWebTemplateDrawData();
        public EditWebTemplateDrawData imagepixel = new EditWebTemplateDrawData();
        public EditWebTemplateDrawData passwordT = new EditWebTemplateDrawData();
        public EditWebTemplateDrawData accesskey = new EditWebTemplateDrawData();
        public EditWebTemplateDrawData firstimagefilename = new EditWebTemplateDrawData();

        public EditWebTemplateDrawValue password = new EditWebTemplateDrawValue();
        public EditWebTemplateDrawValue accessurl = new EditWebTemplateDrawValue();
        public EditWebTemplateDrawValue groupIdName = new EditWebTemplateDrawValue();
        public EditWebTemplateDrawValue uploadName = new EditWebTemplateDrawValue();
        public EditWebTemplateDrawValue orderName = new EditWebTemplateDrawValue();
    }

    /// <summary>
    /// 値だけを描く文字列(drawvalue)
    /// </summary>
    public class EditWebTemplateDrawValue
    {
        public float left;
        public float top;
        public string fontType = "Arial";
        public float fontSize = 10f;
        public Color fontBrush = Color.Black;

        /// <summary>
        /// iniの1行を分けた値を設定する。位置は ratio 倍する。
        /// </summary>
        public virtual void setDrawData(string[] sa, double ratio)
        {
            left = (float)(Double.Parse(sa[0]) * ratio);
            top = (float)(Double.Parse(sa[1]) * ratio);
            fontType = sa[4].Trim();
            fontSize = float.Parse(sa[5]);
            fontBrush = ColorTranslator.FromHtml(sa[6].Trim());
        }
    }

    /// <summary>
    /// 項目文字列に値を入れて描く文字列(drawdata)
    /// </summary>
    public class EditWebTemplateDrawData : EditWebTemplateDrawValue
    {
        public string itemString = "%s";

        public override void setDrawData(string[] sa, double ratio)
        {
            base.setDrawData(sa, ratio);
            itemString = sa[8];
        }
    }
}
