/*
 * Read-only holder for an image file's name, width and height, set once through the constructor
 * and exposed through getter-only properties.
 */
using ZENROTIX.Controller.Common;

namespace ZENROTIX.OutDeviceIf
{
	/// <summary>
	/// 画像ファイルの個々の情報を格納するクラス
	/// </summary>
	public class ImageInfoType
	{
		private string mFilename = string.Empty;
		public string Filename
		{
			get{return mFilename;}
		}


		private int	mWidth;
		public int Width
		{
			get{return mWidth;}
		}


		private int	mHeight;
		public int Height
		{
			get{return mHeight;}
		}


		// コンストラクタ
		public ImageInfoType(string s, int w, int h)
		{
			mFilename = s;
			mWidth = w;
			mHeight = h;
		}
	}
}
