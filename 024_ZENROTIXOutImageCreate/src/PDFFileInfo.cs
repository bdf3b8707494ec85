/*
 * Holds one PDF conversion's page count, page list, source path, output directory, resulting file
 * path and resolution as public fields, with no behaviour of its own.
 */
using System;

namespace ZENROTIX.OutImageCreate
{
    public class PDFFileInfo
    {
        //［PDFファイルのページ数］
        public int m_iPFIPageLen;

        //［PDFファイルのPage一覧］
        public string m_sPFIPageList;

        //［PDFファイルのパス］
        public string m_sPFIPdfFilePath;

        //［PDFファイルの変換後出力先ディレクトリパス］
        public string m_sPFIConvOutDirPath;

        //［PDFファイルの変換後に生成されるpngファイルへのパス］
        public string m_sPFIParamFilePath;

        //［PDFファイルの変換後のPDF解像度］
        public UInt32 m_uiPFIResolution;


    }
}
