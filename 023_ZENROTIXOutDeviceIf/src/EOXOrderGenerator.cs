/*
 * Rewrites an EOX order XML in place from the current order. The existing file is read back as an
 * ExternalEdit object, its per-image entries are updated from tEdgOrderHeader, and it is
 * serialized over the same path. ReadOrgEOXData works on temporary copies and cuts the CVP1/CVP2
 * elements out as raw text before deserializing. DeleteCVPLine does that cutting, scanning tags
 * with StringAnalyzeCVP. CreateImageData zeroes the quantities of entries not to be exported,
 * fills the entry indexed by each order image's frame number, and moves that image's file to the
 * entry's name. ExportXml drives these steps, renames the result to .done when
 * OutDevice4EZLab.CreateXMLFile returns true, and maps failures to the controller's own exception
 * types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using ZENROTIX.Controller.Common;
using TalmevexException = ZENROTIX.Controller.Common.TalmevexException;

namespace ZENROTIX.OutDeviceIf
{
	class EOXOrderGenerator : OrderGeneratorBase
	{
		/// <summary>Log levels of this generator (0 FATAL ... 3 DEBUG).</summary>
		private static class LogLevel
		{
			/// <summary>
			/// Error messages are written at FATAL, the most severe of the four levels, and trace
			/// messages at DEBUG, the least severe.
			/// </summary>
			public const int Error = ZENROTIX.COMMON.LOG.CTalmevexLogCommonBase.LOG_FATAL;
			public const int Trace = ZENROTIX.COMMON.LOG.CTalmevexLogCommonBase.LOG_DEBUG;
		}

		/// <summary>
		/// Backprint texts from the property list; Init turns a missing entry into an empty string,
		/// so after Init they are not null.
		/// </summary>
		private string mCVPText1;
		private string mCVPText2;

		public EOXOrderGenerator(int iItemCnt)
		{
			this.Initialize( iItemCnt );
		}

		/// <summary>
		/// 各種初期化
		/// </summary>
		protected override void Init()
		{
			base.Init();

			mXmlType = "EOX";

			// The cast passes a null entry through to the empty-string fallback, but a non-string
			// value would throw InvalidCastException.
			mCVPText1 = (string)mPropertyList[kBackprint1];
			if( mCVPText1 == null )
			{
				mCVPText1 = string.Empty;
			}

			mCVPText2 = (string)mPropertyList[kBackprint2];
			if( mCVPText2 == null )
			{
				mCVPText2 = string.Empty;
			}
		}


		/// <summary>
		/// xml形式の元データを読み込む
		/// </summary>
		/// <returns>エクスポートする元データ配列</returns>
		private ExternalEdit ReadOrgEOXData()
		{
			CCommonLog.outimagelog.LogToMemory((int)LogLevel.Trace, "[OD4EZLab    ]ReadOrgEOXData()" );

			XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer( typeof( ExternalEdit ) );
			ExternalEdit xml = null;

			try
			{
				// エクスポートする元データを取得
				string stFilePath = tEdgOrderHeader.Header[kOutputXmlFilename].ToString();

				// The source is copied to a randomly named file under the configured temp folder
				// and all reading is done from the copy; the random name's own extension is
				// dropped and .xml added.
				string backupFilePath = ZENROTIX.Controller.Common.CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar +
					Path.GetFileNameWithoutExtension( Path.GetRandomFileName() ) + ".xml";
				File.Copy( stFilePath, backupFilePath );

				TextReader textReader = new StreamReader(backupFilePath);
				string stReadData;	//xmlファイル内のCVP要素以外の部分を格納する
				stReadData = textReader.ReadToEnd();
				// After this call stReadData no longer holds complete <CVP1>…</CVP1> or
				// <CVP2>…</CVP2> elements, so backprint text in the file is not read back;
				// CreateImageData supplies it from the order data instead.
				DeleteCVPLine(ref stReadData);

				//削除したxmlファイルをテキストファイルとして一旦書きだす
				string stCVPnotFilePath = ZENROTIX.Controller.Common.CCommonCtrlConfig.contConfig.PathReference.TempPath + Path.DirectorySeparatorChar +
					Path.GetFileNameWithoutExtension( Path.GetRandomFileName() ) + ".txt";
				// The stripped text goes to a second temp file, and the writer is closed before
				// that file is opened for deserializing.
				StreamWriter Writer = new StreamWriter( stCVPnotFilePath, false );	//true：追加書き込み，false：上書き
				Writer.Write(stReadData);
				Writer.Close();

				//書きだしたファイルを読み込み
				FileStream fileStream = new System.IO.FileStream(stCVPnotFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				xml = (ExternalEdit)serializer.Deserialize( fileStream );

				textReader.Close();
				fileStream.Close();

				//File操作をしているので、消しておく
				File.Delete(backupFilePath);
				File.Delete(stCVPnotFilePath);
			}
			catch( IOException ex )
			{
				// A missing source file is reported as FileNotFoundException, which ExportXml
				// turns into talmevexDirectoryNotFoundException; any other I/O failure becomes a
				// bare IOException. Exceptions thrown here are not caught by the catch(Exception)
				// below.
				if( !File.Exists( tEdgOrderHeader.Header[kOutputXmlFilename].ToString() ) )
				{
					CCommonLog.outimagelog.LogToMemory((int)LogLevel.Trace, "[OD4EZLab    ]ReadOrgEOXData()  File Not Exists  FilePath : " + tEdgOrderHeader.Header[kOutputXmlFilename].ToString());
					CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
					CCommonLog.outimagelog.LogToMemory((int)LogLevel.Trace, "[OD4EZLab    ]ReadOrgEOXData()  throw FileNotFoundException" );
					throw( new FileNotFoundException() );
				}
				else
				{
					CCommonLog.outimagelog.LogToMemory((int)LogLevel.Error, "[OD4EZLab    ]ReadOrgEOXData()" + ex.Message);
					CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
					throw( new IOException() );
				}
			}
			catch( Exception ex )
			{
				// Anything else, such as the InvalidOperationException that Deserialize throws on
				// malformed XML, is logged with its type and rethrown as
				// talmevexOutImage4EZLabException.
				CCommonLog.outimagelog.LogToMemory((int)LogLevel.Error, "[OD4EZLab    ]ReadOrgEOXData()" + ex.Message + " : " + ex.GetType().ToString());
				CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
				throw( new TalmevexException.talmevexOutImage4EZLabException() );
			}


			return xml;
		}


		/// <summary>
		/// XMLファイルのCVP要素の部分を削除する
		/// </summary>
		/// <param name="stReadData">編集元文字列</param>
		/// <returns></returns>
		private bool DeleteCVPLine(ref string stReadData)
		{
			// Start and end offsets of each element; 0 means not yet found.
			int iCVP1firstPos = 0;		//条件でなどで使う
			int iCVP1lastPos = 0;
			int iCVP2firstPos = 0;
			int iCVP2lastPos = 0;
			int iNext;
			int iPos = 0;
			// Once a CVP1 element has been removed, i is no longer advanced past tags, so the rest
			// of the text is walked one character at a time.
			bool bRestart = false;

			for(int i = 0; i < stReadData.Length; i++)
			{
				iNext = iPos;
				String sSpclChara;

				// True only when the character at i is '<' and a '>' follows; iPos then holds the
				// offset of that '>' and sSpclChara the text between them.
				if(StringAnalyzeCVP( stReadData , i , out sSpclChara , out iNext , out iPos ))
				{
					//sSpclCharaの結果によって処理を分ける
					if(sSpclChara == "CVP1")
					{
						// '<CVP1' is five characters before its '>', so this points at the '<'.
						// Example: in "<a><CVP1>x</CVP1></a>" the '>' is at 8 and the start is 3;
						// the closing '>' is at 16, the end becomes 17, and removing 14 characters
						// leaves "<a></a>".
						iCVP1firstPos = iPos - 5;
					}
					else if(sSpclChara == "/CVP1")
					{
						// One past the closing tag's '>', so the Remove length covers the whole
						// element, both tags included.
						iCVP1lastPos = iPos + 1;
					}

					if(sSpclChara == "CVP2")
					{
						iCVP2firstPos = iPos - 5;
					}
					else if(sSpclChara == "/CVP2")
					{
						iCVP2lastPos = iPos + 1;
					}

					//CVP要素の消去
					if((iCVP1firstPos != 0) && (iCVP1lastPos != 0))
					{
						Int32 cvp1Length = iCVP1lastPos - iCVP1firstPos;
						stReadData = stReadData.Remove( iCVP1firstPos , cvp1Length);

						iCVP1firstPos = 0;
						iCVP1lastPos = 0;
						i = 0;
						bRestart = true;
					}
					// CVP2 removal does not reset i, so scanning goes on from the current index
					// over the shortened text.
					if((iCVP2firstPos != 0) && (iCVP2lastPos != 0))
					{
						Int32 cvp2Length = iCVP2lastPos - iCVP2firstPos;
						stReadData = stReadData.Remove( iCVP2firstPos , cvp2Length);

						iCVP2firstPos = 0;
						iCVP2lastPos = 0;
					}
					// Without a restart, jump to the tag's '>' so the loop's i++ resumes right
					// after the tag.
					if(!bRestart)
					{
						i = iPos;
					}
				}
			}
			return true;
		}


		/// <summary>
		/// XML要素の取得
		/// </summary>
		/// <param name="xmlWord">編集元文字列</param>
		/// <param name="startPos">解析開始位置</param>
		/// <param name="spclCharacter">XML要素名</param>
		/// <param name="first">XML要素初め位置</param>
		/// <param name="last">XML要素終わり位置</param>
		/// <returns></returns>
		private bool StringAnalyzeCVP(string xmlWord, int startPos, out string spclCharacter, out int first, out int last)
		{
			// A count of 1 means only the character at startPos is checked; a '<' further on is
			// not searched for.
			first = xmlWord.IndexOf( '<' , startPos , 1 );

			if(first == -1)
			{
				spclCharacter = null;
				last = -1;
				return false;
			}
			else
			{
				last = xmlWord.IndexOf( '>' , first + 1 );

				if(last == -1)
				{
					spclCharacter = null;
					return false;
				}
				else
				{
					// Everything between the brackets, attributes included, so '<CVP1 x="1">' does
					// not match "CVP1" in the caller.
					spclCharacter = xmlWord.Substring( first + 1 , last - (first + 1) );

					return true;
				}
			}
		}


		/// <summary>
		/// 画像処理指定情報（画像ファイルコピー、編集指示元データ作成）
		/// </summary>
		/// <param name="aItemList">エクスポートする画像の画像処理の詳細情報</param>
		private void CreateImageData(ExternalEditImage[] aItemList)
		{

			CCommonLog.outimagelog.LogToMemory((int)LogLevel.Trace, "[OD4EZLab    ]CreateImageData()" );
			// エクスポートの対象外の画像は、枚数情報(Copies)を0にセットする。

			for (int m=0; m<aItemList.Length; m++)
			{
				string stImageData = aItemList[m].CustomImageData.ToString();
				// First pass: each entry whose CustomImageData does not start with INDEX gets
				// quantity "0", except LABELINDEX entries in controller media mode. Entries named
				// in the order get their real quantity in the next loop.
				if (!stImageData.StartsWith("INDEX"))
				{
					if(!CCommonConfigXml.IsControllerMediaMode() || !(stImageData.StartsWith("LABELINDEX")))
					{
						aItemList[m].Quantity = 0.ToString();
					}
				}
			}

			for (int i=0; i<mTotalImage; i++)
			{
				string stKomaNum = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kKomaNum].ToString();
				// The frame number indexes aItemList; non-numeric text (FormatException) or an
				// out-of-range value (IndexOutOfRangeException) ends as
				// talmevexOutImage4EZLabException in ExportXml.
				int iKomaNum = int.Parse( stKomaNum );

				// 回転を追加
				aItemList[iKomaNum].Rotation = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kRotate].ToString();

				// 傾き調整をクリアすることも考えられるため、経路４のとき以外はこの値を更新しない。
				if( aItemList[iKomaNum].Tilt != null )
				{
					aItemList[iKomaNum].Tilt = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kTilt].ToString();
				}

				// 枚数情報
				aItemList[iKomaNum].Quantity = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kCopies].ToString();

				// エクスポート領域
				aItemList[iKomaNum].UpperLeftX = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kCroppingULX].ToString();
				aItemList[iKomaNum].UpperLeftY = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kCroppingULY].ToString();
				aItemList[iKomaNum].LowerRightX = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kCroppingLRX].ToString();
				aItemList[iKomaNum].LowerRightY = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kCroppingLRY].ToString();

				// 裏文字印字文字列
				if (tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kBackprint1]!= null &&
					tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kBackprint1].ToString().Length>0)
				{
					// Backprint text is assigned only when the order value is non-empty.
					aItemList[iKomaNum].CVP1 = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kBackprint1].ToString();
				}

				if (tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kBackprint2]!= null &&
					tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kBackprint2].ToString().Length>0)
				{
					aItemList[iKomaNum].CVP2 = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kBackprint2].ToString();
				}

				// カスタム画像処理データ
				aItemList[iKomaNum].CustomImageData = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kCustomImageData].ToString();
				aItemList[iKomaNum].CustomEditData = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kCustomEditData].ToString();

				// 出力カラースペース情報
				aItemList[iKomaNum].ColorSpace = tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kColorSpace].ToString();


				// 画像ファイルコピー
				string stImagefilename = mOutputFolder + Path.DirectorySeparatorChar +
					Path.GetFileName( tEdgOrderHeader.tEdgOrderData[i].OrderImageData[kImageFileCopy].ToString() );


				// The image is found in the output folder by the file name of the kImageFileCopy
				// path and renamed there to the entry's Name.
				string stWriteImagePath = mOutputFolder + Path.DirectorySeparatorChar +
					aItemList[iKomaNum].Name;

				// File.Delete fails on a read-only file and File.Move fails when the target
				// exists, so the attribute is cleared and any existing target removed first.
				if(File.Exists( stWriteImagePath ) &&
					(( File.GetAttributes( stWriteImagePath ) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
				{
					File.SetAttributes( stWriteImagePath , File.GetAttributes( stWriteImagePath ) & ~FileAttributes.ReadOnly);
				}

				if(File.Exists( stWriteImagePath ))
				{
					File.Delete( stWriteImagePath );
				}
				File.Move( stImagefilename , stWriteImagePath );
			}
		}


		/// <summary>
		/// EOX形式出力
		/// </summary>
		protected override void ExportXml()
		{
			string stFilePath = string.Empty;

			try
			{
				CCommonLog.outimagelog.LogToMemory((int)LogLevel.Trace, "[OD4EZLab    ]CALL ExportXml() for EOX" );

				// 元データの読み込み
				ExternalEdit olderdata =  ReadOrgEOXData();

				if (olderdata == null)
				{
					throw ( new TalmevexException.talmevexOutImage4EZLabException() );
				}

				// 画像処理指定情報（画像ファイルコピー、編集指示元データ作成）
				CreateImageData(olderdata.Image);

				// ネームスペース設定
				XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
				// Mapping an empty prefix to an empty namespace stops XmlSerializer from adding
				// its default xsi and xsd declarations to the root element.
				ns.Add( string.Empty , string.Empty );

				// XML生成
				XmlSerializer serializer = new XmlSerializer( typeof( ExternalEdit ) );
				stFilePath = tEdgOrderHeader.Header[kOutputXmlFilename].ToString();
				// Overwrites the same file ReadOrgEOXData read.
				TextWriter writer = new StreamWriter( stFilePath , false );	//true：追加書き込み，false：上書き

				serializer.Serialize( writer , olderdata , ns );

				writer.Close();

				// Only when CreateXMLFile returns true is the file renamed, e.g. order.xml to
				// order.done in the same directory; if the file is already gone, only a missing
				// directory counts as an error.
				if(OutDevice4EZLab.CreateXMLFile(stFilePath))
				{
					if(File.Exists(stFilePath))
					{
						string stRenameData = 
							Path.ChangeExtension(
							Path.GetFullPath(stFilePath), ".done" );

						File.Move( stFilePath , stRenameData );
					}
					else
					{
						string dirPath = Path.GetDirectoryName( stFilePath );

						if(!Directory.Exists( dirPath ))
						{
							throw (new DirectoryNotFoundException()) ;
						}
					}
				}
			}
			catch( FileNotFoundException )
			{
				// FileNotFoundException and DirectoryNotFoundException derive from IOException, so
				// these catches must come before it; a missing source file and a missing directory
				// both become talmevexDirectoryNotFoundException.
				CCommonLog.outimagelog.LogToMemory((int)LogLevel.Trace, "[OD4EZLab    ]ExportXml()  File Not Exists  FilePath : " + tEdgOrderHeader.Header[kOutputXmlFilename].ToString());
				throw( new TalmevexException.talmevexDirectoryNotFoundException() );
			}
			catch( DirectoryNotFoundException )
			{
				CCommonLog.outimagelog.LogToMemory((int)LogLevel.Error, "[OD4EZLab    ]DirectoryNotFoundException : ExportXml() for EOX  " );
				throw( new TalmevexException.talmevexDirectoryNotFoundException() );
			}
			catch( IOException ex )
			{
				// Other I/O failures, including the bare IOException from ReadOrgEOXData, become
				// talmevexDirectoryAccessException.
				CCommonLog.outimagelog.LogToMemory((int)LogLevel.Error, "[OD4EZLab    ]IOException : ExportXml() for EOX  ");
				CCommonLog.outimagelog.LogToMemory((int)LogLevel.Error, "[OD4EZLab    ]" + ex.Message + " : " + ex.GetType().ToString() );
				CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
				throw( new TalmevexException.talmevexDirectoryAccessException() );
			}
			catch( Exception ex )
			{
				// Remaining exceptions, including a talmevexOutImage4EZLabException already thrown
				// by ReadOrgEOXData, are logged again and replaced by a new instance of that type.
				CCommonLog.outimagelog.LogToMemory((int)LogLevel.Error, "[OD4EZLab    ]" + ex.Message + " : " + ex.GetType().ToString() );
				CCommonLog.putLogStackTrace(CCommonLog.outimagelog, ex.StackTrace);
				throw( new TalmevexException.talmevexOutImage4EZLabException() );
			}
		}
	}
}
