/*
 * Moves a frame's image files into order folders, writes piece and frame XML data into database
 * tables, and builds the ICCS correction command for a frame. It also files template and
 * special-adjustment files under the image folder, copies a piece's folder and its tbl_ics rows to
 * another order ID with embedded paths rewritten, and maps scanner film codes to film formats. SQL
 * is built as text and run through the shared m_DB, with getIpAddress supplying the client address
 * stored in each row. Folders are built under CCommonConfigXml.getImageFolderPath() as
 * <Order_ID>\<Piece_ID>. createICCS must obtain the media kind, type and print kind from
 * getMediaInf before SetCorInf and SetCorType fill the correction sections from them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.DB.manageOrder {
	/// <summary>
	/// やってる事：スキーマ「order」下のテーブルに対する以下３つのメソッドを持つクラス
	/// ①manageDataクラスの各メンバ値を、スキーマ「order」下の各テーブルに挿入するメソッド
  /// ―（１）Orderデータ（tbl_order_no）
	/// ―…（２）Pieceデータ（tbl_pieces）
	/// ―…（３）Frameデータ（tbl_frame_no、tbl_thumbnail_XX__デーブル）
  /// ―…（４）ICCSデータ（tbl_ics）
  /// 
	/// ②スキーマ「order」下の各テーブルを検索して、manageDataクラスの各メンバ値に、代入するメソッド
	/// ―（１）Orderデータを検索して、manageDataクラスのOrderデータを代入するメソッド（tbl_order_noテーブル）
	/// ―（２）Pieceデータを検索して、manageDataクラスのPieceデータを代入するメソッド（tbl_pieces）
	/// ―（３）Frameデータを検索して、manageDataクラスのPieceデータを代入するメソッド（tbl_frame_no、tbl_thumbnail_XX__デーブル）
  /// ―（４）ICCSデータを検索して、manageDataクラスのICCSデータを代入するメソッド（tbl_ics）
  /// 
	/// ③（１）～（３）それぞれのテーブルのレコード総数を数えるメソッド
	/// ―（１）tbl_order_noのレコード総数を返却する
	/// ―（２）tbl_piecesのレコード総数を返却する
	/// ―（３）tbl_frame_noのレコード総数を返却する
  /// ―（４）tbl_icsのレコード総数を返却する
  /// </summary>
  public partial class manageOrderData {
    #region privateメソッド

    #region ◆画像ファイル移動コピー
    /// <summary>
    /// 画像ファイル移動コピー
    /// </summary>
    static void commandFrameImageCopy(
            eAcquireItemMedia mediaType,
			      commandFrameXmlData frameXmlData,
			      string toOrgOrgFilePath,
			      string toOrgThmFilePath,
			      string toOrgFullFilePath,
                  string toOrgNonImgFilePath,
			      string sss1,
			      string sss2,
			      string sss3,
                  string sss4
            ){
      // Any I/O exception ends the remaining moves at that point and is only logged, so files
      // already moved stay at their destinations and the caller gets no sign of failure.
      try {
        // 編集画像の場合はとる必要なし!
        if( frameXmlData.IsEditImageLoad == 0 ){
          // For film, up to four sources are handled independently: sss1, sss2, sss3 and the
          // optional sss4 go to the original, thumbnail, full-size and non-image destinations. A
          // missing source is logged at debug level and skipped, and the later moves still run.
          if( mediaType == eAcquireItemMedia.Film ){
            // フィルム登録時


            if( File.Exists( sss1 ) ){
              // もしファイルが既に存在していたら消しておく


              if( File.Exists( toOrgOrgFilePath ) ){
                // File.Move throws when the destination already exists, so an old file is removed
                // first and the new image replaces it.
                File.Delete( toOrgOrgFilePath );
              }
              // ファイル移動
              File.Move( sss1, toOrgOrgFilePath );

              // Readonly属性だったら取っておく
              if( (File.GetAttributes( toOrgOrgFilePath ) & FileAttributes.ReadOnly ) ==
                        FileAttributes.ReadOnly )
              {
                // Clears only the ReadOnly bit and keeps every other attribute, so the moved file
                // can later be overwritten or deleted.
                File.SetAttributes( toOrgOrgFilePath, (File.GetAttributes( toOrgOrgFilePath ) & ~(FileAttributes.ReadOnly)) );
              }
            } else {
              CCommonLog.dbLog.LogToMemory( CCommonLog.eLOG_KIND.LOG_DEBUG, "saveCommandFrame() : File not Found(media) : " + sss1 );
            }


            if( File.Exists( sss2 ) ){
              // もしファイルが既に存在していたら消しておく


              if( File.Exists( toOrgThmFilePath ) ){
                File.Delete( toOrgThmFilePath );
              }
              // ファイル移動コピー
              File.Move( sss2, toOrgThmFilePath );

              // Readonly属性だったら取っておく
              if( ( File.GetAttributes( toOrgThmFilePath ) & FileAttributes.ReadOnly ) ==
                        FileAttributes.ReadOnly )
              {
                File.SetAttributes( toOrgThmFilePath, (File.GetAttributes( toOrgThmFilePath ) & ~( FileAttributes.ReadOnly ) ));
              }
            } else {
              CCommonLog.dbLog.LogToMemory( CCommonLog.eLOG_KIND.LOG_DEBUG, "saveCommandFrame() : File not Found(media) : " + sss2 );
            }


            if( File.Exists( sss3 ) ){
              // もしファイルが既に存在していたら消しておく


              if( File.Exists( toOrgFullFilePath ) ){
                File.Delete( toOrgFullFilePath );
              }

              // ファイル移動
              File.Move( sss3, toOrgFullFilePath );

              // Readonly属性だったら取っておく
              if( ( File.GetAttributes( toOrgFullFilePath ) & FileAttributes.ReadOnly ) ==
                        FileAttributes.ReadOnly )
              {
                File.SetAttributes( toOrgFullFilePath, (File.GetAttributes( toOrgFullFilePath ) & ~( FileAttributes.ReadOnly )) );
              }
            } else {
              CCommonLog.dbLog.LogToMemory( CCommonLog.eLOG_KIND.LOG_DEBUG, "saveCommandFrame() : File not Found(media) : " + sss3 );
            }


            // An empty sss4 means there is no non-image file for this frame, and nothing is logged
            // for it.
            if( sss4 != String.Empty ){
              if( File.Exists( sss4 ) ){
                // もしファイルが既に存在していたら消しておく


                if( File.Exists( toOrgNonImgFilePath ) ){
                  File.Delete( toOrgNonImgFilePath );
                }
                // ファイル移動
                File.Move( sss4, toOrgNonImgFilePath );

                // Readonly属性だったら取っておく
                if( ( File.GetAttributes( toOrgNonImgFilePath ) & FileAttributes.ReadOnly ) ==
                          FileAttributes.ReadOnly )
                {
                  File.SetAttributes( toOrgNonImgFilePath, ( File.GetAttributes( toOrgNonImgFilePath ) & ~( FileAttributes.ReadOnly ) ) );
                }
              } else {
                CCommonLog.dbLog.LogToMemory( CCommonLog.eLOG_KIND.LOG_DEBUG, "saveCommandFrame() : File not Found(media) : " + sss4 );
              }
            }


          } else if( frameXmlData.IsEZLabIn != 1 || mediaType != eAcquireItemMedia.EZ_LAB ){
            // EZLab取込以外の登録時

            if( File.Exists( sss2 ) ){
              // もしファイルが既に存在していたら消しておく


              if( File.Exists( toOrgThmFilePath ) ){
                File.Delete( toOrgThmFilePath );
              }
              // ファイル移動
              File.Move( sss2, toOrgThmFilePath );
            } else {
              CCommonLog.dbLog.LogToMemory( CCommonLog.eLOG_KIND.LOG_DEBUG, "saveCommandFrame() : File not Found(film) : " + sss2 );
            }
          }
        }
      } catch (System.Exception ex) {
        // The message and exception type go into one entry, and the stack trace is written as a
        // separate log call.
        CCommonLog.dbLog.LogToMemory( CCommonLog.eLOG_KIND.LOG_ERR, "画像ファイルをコピー 例外発生 : " + ex.Message + " : " + ex.GetType().ToString() );
        CCommonLog.putLogStackTrace( CCommonLog.dbLog, ex.StackTrace );
      }
    }
    #endregion

    #endregion

    #region publicメソッド

    #region ◆Pieceテーブルにデータ挿入
    /// <summary>
    /// Pieceテーブルにデータ挿入
    /// </summary>
    #region 注意
    /// <remarks>
    /// manageDataのpublicメンバ値を、DB(tbl_pieces)に挿入するメソッド<br></br>
    /// （格納テーブルはOrder_ID毎に動的に作成されません!!）<br></br>
    /// </remarks>
    #endregion
    /// <param name="tableName">manageDataのテーブル名</param>
    /// <param name="Order_ID">manageDataのOrder_ID</param>
    /// <param name="Order_No_Disp">manageDataのOrder_No_Disp</param>
    /// <param name="PieceID">manageDataのPieceID</param>
    /// <param name="itemData">格納するデータ</param>
    public manageDB.eTalmevexDbRes insertPieceTable( string tableName, string Order_ID, string Order_No_Disp, uint Piece_ID, byte[] itemData ){
      // An empty itemData returns TALMEVEX_DB_RES_ERR without touching the database. With no
      // column list, the target table must take seven values in this order: order ID, display
      // number, piece ID, client IP, item text, and two timestamps.
      if( itemData.Length > 0 ){
        StringBuilder sb = new StringBuilder();
        // The client address is fetched on every call and stored in the row as an inet literal.
        String strIpAddress = getIpAddress();

        // tableName is inserted as given, while each string value passes through m_DB.addYen
        // before it is placed in quotes.
        sb.Append( "insert into " + tableName + " values('" + m_DB.addYen( Order_ID ) + "'," );
        sb.Append( "'" + m_DB.addYen( Order_No_Disp ) + "'," );
        sb.Append( "'" + Piece_ID.ToString() + "'," );
        sb.Append( "inet'" + strIpAddress + "'," );
        // The stored bytes are decoded as UTF-8 text, so itemData is expected to be UTF-8 encoded,
        // such as serialized XML.
        sb.Append( "'" + m_DB.addYen( System.Text.Encoding.UTF8.GetString( itemData ) ) + "'," );
        // In PostgreSQL, 'now' is converted to the current transaction time, which fills both
        // timestamp columns.
        sb.Append( "'now','now')" );
        return m_DB.ExecuteNonQuery( sb.ToString() );
      } else {
        return manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_ERR;
      }
    }

    #endregion

    #region ◆Frameテーブルにデータ挿入
    /// <summary>
    /// Frameテーブルにデータ挿入
    /// </summary>
    /// <remarks>
    /// manageDataのpublicメンバ値を、DB(tbl_frame_no)に挿入するメソッド<br></br>
    /// （格納テーブルはOrder_ID毎に動的に作成されます!!）<br></br>
    /// </remarks>
    /// <param name="tableName">manageDataのテーブル名</param>
    /// <param name="Order_ID">manageDataのOrder_ID</param>
    /// <param name="Order_No_Disp">manageDataのOrder_No_Disp</param>
    /// <param name="PieceID">manageDataのPieceID</param>
    /// <param name="itemData">格納するデータ</param>
    private manageDB.eTalmevexDbRes insertFrameTable( string tableName, string Order_ID, string Order_No_Disp, uint Piece_ID, uint Frame_No, byte[] itemData) {
      // Same pattern as insertPieceTable, but Frame_No sits between the piece ID and the IP, so
      // the target table takes eight values in order. Empty itemData returns the error code
      // without running a query.
      if( itemData.Length > 0 ){
        String strIpAddress = getIpAddress();
        StringBuilder sb1 = new StringBuilder();

        sb1.Append( "insert into " + tableName + " values('" + m_DB.addYen( Order_ID ) + "'," );
        sb1.Append( "'" + m_DB.addYen( Order_No_Disp ) + "'," );
        sb1.Append( "'" + Piece_ID.ToString() + "'," );
        sb1.Append( "'" + Frame_No.ToString() + "'," );
        sb1.Append( "inet'" + strIpAddress + "'," );
        sb1.Append( "'" + m_DB.addYen( System.Text.Encoding.UTF8.GetString( itemData ) )+ "'," );
        sb1.Append( "'now','now')" );
        return m_DB.ExecuteNonQuery( sb1.ToString() );
      } else {
        return manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_ERR;
      }
    }
    #endregion

    #region ◆内部メソッド

    #region ◎frame35/135/240取得

    /// <summary>
    /// Groups m_FFilm_Code values into a film format. For example, 6 or 135 gives Film_Format_135,
    /// 110 gives Film_Format_Apsc, and 114 gives Film_Format_14. The 15-pictorial codes and any
    /// unlisted code keep Film_Format_Unknown.
    /// </summary>
    private eAcquireItemFilmKind getFilm135_240( Scanning_Info scanningStruct ) {
      eAcquireItemFilmKind filmLen = eAcquireItemFilmKind.Film_Format_Unknown;

      switch( scanningStruct.m_FFilm_Code ) {
        case 6: // 35mm(スライドフレーム)
        case 7: // 35mm(ワイドフレーム)
        case 8: // 35mm(エーパーフレーム)
        case 20: // 35mm(ダブルフレーム)
        case 21: // 35mm(ビスタフレーム)
        case 22: // 35mm(パノラマフレーム)
        case 35: // 35mm(スライドフレーム、内側ガイド線付き)
        case 36: // 35mm(ワイドフレーム、内側ガイド線付き)
        case 37: // 35mm(エーパーフレーム、内側ガイド線付き)
        case 106: // 35mm(ダブルフレーム、内側ガイド線付き)
        case 107: // 35mm(ビスタフレーム、内側ガイド線付き)
        case 108: // 35mm(パノラマフレーム、内側ガイド線付き)
        case 135: // 35mm(SmartFF(Coniflex))
        case 136: // 35mm(SmartFF(Coniflex))
        case 137: // 35mm(SmartFF(Coniflex))
          filmLen = eAcquireItemFilmKind.Film_Format_135;
          break;

        case 9: // APSC(25%Filmアドvs.アドコントロール調整連動オプション)
        case 10: // APSC(25%Filmアドあり、マージン部レッドマークなし)
        case 11: // APSC(25%Filmアドなし、マージン部レッドマークあり)
        case 12: // APSC(111,128Lフィルム対応をLABに対して確認する場合)
        case 13: // APSC(フィルムアドのない25%マージン111Lプリント)
        case 23: // APSC(25%Filmアドvs.アドコントロール調整連動オプション無し)
        case 24: // APSC(25%Filmアドあり)
        case 25: // APSC(25%Filmアドあり、マージン部レッドマークなし)
        case 26: // APSC(25%Filmアドなし、マージン部レッドマークあり)
        case 27: // APSC(25%Filmアドあり(HC型チャート専用))
        case 28: // APSC(25%Filmアドあり、マージン部レッドマークなし(HC型チャート専用))
        case 29: // APSC(25%Filmアドなし、マージン部レッドマークあり(HC型チャート専用))
        case 38: // APSC(JPEG印刷用マージン部設定15%)
        case 39: // APSC(14:9縮小印刷用マージン部設定15%)
        case 41: // APSC(14:9印刷用)
        case 42: // APSC(11:8.5印刷用)
        case 109: // APSC(25%Filmアドvs.アドコントロール調整連動オプション、内側ガイド線付き)
        case 110: // APSC(25%Filmアドあり、内側ガイド線付き)
        case 111: // APSC(25%Filmアドあり、マージン部レッドマークなし、内側ガイド線付き)
        case 112: // APSC(25%Filmアドなし、マージン部レッドマークあり、内側ガイド線付き)
        case 113: // APSC(フィルムアドのない25%マージン111Lプリント、内側ガイド線付き)
        case 123: // APSC(25%Filmアドvs.アドコントロール調整連動オプション無し、内側ガイド線付き)
        case 124: // APSC(25%Filmアドあり、内側ガイド線付き)
        case 125: // APSC(25%Filmアドあり、マージン部レッドマークなし、内側ガイド線付き)
        case 126: // APSC(25%Filmアドなし、マージン部レッドマークあり、内側ガイド線付き)
        case 127: // APSC(25%Filmアドあり(HC型チャート専用)、内側ガイド線付き)
        case 128: // APSC(25%Filmアドあり、マージン部レッドマークなし(HC型チャート専用)、内側ガイド線付き)
        case 129: // APSC(25%Filmアドなし、マージン部レッドマークあり(HC型チャート専用)、内側ガイド線付き)
        case 138: // APSC(JPEG印刷用マージン部設定15%、内側ガイド線付き)
        case 139: // APSC(14:9縮小印刷用マージン部設定15%、内側ガイド線付き)
        case 200: // APSC(Full Size HDTV(16:9), マージン部レッドマークあり)
        case 201: // APSC(Full Size HDTV(16:9), マージン部レッドマークなし)
        case 202: // APSC(HDTV2-Type-A, マージン部レッドマークあり)
        case 203: // APSC(HDTV2-Type-A, マージン部レッドマークなし)
        case 204: // APSC(HDTV1-Type-B, マージン部レッドマークあり)
        case 205: // APSC(HDTV1-Type-B, マージン部レッドマークなし)
        case 206: // APSC(HDTV2-Type-B, マージン部レッドマークあり)
        case 207: // APSC(HDTV2-Type-B, マージン部レッドマークなし)
        case 208: // APSC(HDTV1-Type-C, マージン部レッドマークあり)
        case 209: // APSC(HDTV1-Type-C, マージン部レッドマークなし)
        case 210: // APSC(HDTV2-Type-C, マージン部レッドマークあり)
        case 211: // APSC(HDTV2-Type-C, マージン部レッドマークなし)
          filmLen = eAcquireItemFilmKind.Film_Format_Apsc;
          break;

        case 14: //14-pictorial
        case 114: //14-pictorial inner guides
          filmLen = eAcquireItemFilmKind.Film_Format_14;
          break;

        // These codes reach break without an assignment, so they return Film_Format_Unknown, the
        // same as the default case.
        case 15: //15-pictorial
        case 16: //15-pictorial
        case 17: //15-pictorial
        case 18: //15-pictorial
        case 19: //15-pictorial
        case 30: //15-pictorial
        case 31: //15-pictorial
        case 32: //15-pictorial
        case 33: //15-pictorial
        case 34: //15-pictorial
        case 40: //15-pictorial
        case 115: //15-pictorial inner guides
        case 116: //15-pictorial inner guides
        case 117: //15-pictorial inner guides
        case 118: //15-pictorial inner guides
        case 119: //15-pictorial inner guides
        case 120: //15-pictorial inner guides
        case 121: //15-pictorial inner guides
        case 122: //15-pictorial inner guides
        case 130: //15-pictorial inner guides
        case 131: //15-pictorial inner guides
        case 132: //15-pictorial inner guides
        case 133: //15-pictorial inner guides
        case 134: //15-pictorial inner guides
          break;

        default:
          break;
      }

      return filmLen;
    }
    #endregion

    #region ◎CCJファイル名変更
    /// <summary>
    /// CCJファイル名変更
    /// </summary>
    /// <param name="framaData"></param>
    private void SwapSpecialAdjFileName( Frame_Info framaData, String Order_ID ) {
      // Copies the first special-adjustment file named in the frame's first GUI info into <image
      // folder>\<Order_ID>\SpecialAdjFile under a random name. It then rewrites that entry in
      // framaData in place, so later users of framaData see the copy. The source file is left
      // where it is.
      String CurrentFileName;
      // GetRandomFileName returns an eight-character name with a three-character random extension,
      // so the copy does not keep the source file's extension.
      String RandomFileName = Path.GetRandomFileName();

      String SaveFileDir = CCommonConfigXml.getImageFolderPath()
                            + Path.DirectorySeparatorChar + Order_ID + @"\SpecialAdjFile";
      try {
        if( framaData.m_VGui_Info[0].m_VSpecialAdjFileName.Count > 0 ) {
          CurrentFileName = framaData.m_VGui_Info[0].m_VSpecialAdjFileName[0];

          // CreateDirectory does nothing if the folder already exists, so repeated calls for the
          // same order share one folder.
          Directory.CreateDirectory( SaveFileDir );
          File.Copy( CurrentFileName, SaveFileDir + Path.DirectorySeparatorChar + RandomFileName, true );

          // The path is replaced only after the copy succeeds. If the copy throws, it is logged
          // and framaData keeps its old path.
          framaData.m_VGui_Info[0].m_VSpecialAdjFileName[0] = SaveFileDir + Path.DirectorySeparatorChar + RandomFileName;
        }
      } catch( Exception ex ) {
        CCommonLog.dbLog.LogToMemory( CCommonLog.eLOG_KIND.LOG_ERR, "SwapSpecialAdjFileName() " + ex.Message + " : " + ex.GetType().ToString() );
        CCommonLog.putLogStackTrace( CCommonLog.dbLog, ex.StackTrace );
      }
    }
    #endregion

    #region ◎TemplateDataデータを退避
    /// <summary>
    /// TemplateDataデータを退避
    /// </summary>
    private void saveUpdateTemplateData( NHF_Plus_Piece_Info nhfPieceInfo, Piece_Info PieceInfo ) {
      // Checkするフォーム設定データを全部退避
      if( nhfPieceInfo.m_VFrameSettingFilePath.Count <= 0 ) {
        // With no frame setting file there is nothing to relocate, so no Template folder is
        // created and PieceInfo gets no path.
        return;
      }
      String OrderId = nhfPieceInfo.m_FOrder_ID;
      String PieceId = nhfPieceInfo.m_FPiece_ID.ToString();
      // Template files for a piece go under <image folder>\<OrderId>\<PieceId>\Template.
      String SaveFileDir = CCommonConfigXml.getImageFolderPath()
                            + Path.DirectorySeparatorChar + OrderId
                            + Path.DirectorySeparatorChar + PieceId
                            + @"\Template";
      String DefSettingFile = nhfPieceInfo.m_VFrameSettingFilePath[0];
      // This call is outside both try blocks, so a failure to create the folder propagates to the
      // caller.
      Directory.CreateDirectory( SaveFileDir );
      String AppName = "";
      uint ChangeFile = 0;
      try {
        // Checks 3 media × 5 pages × 3 key prefixes, which is 45 lookups in the INI file. The
        // section name puts the page first and the media second, each as two digits; for example,
        // page 3 with media 2 gives FRAME_DATA_0302.
        for( int media = 0; media < 3; ++media ) {
          for( int page = 1;
                  page <= 5;
                  page++ ) {
            AppName = String.Format( "FRAME_DATA_{0:D2}{1:D2}", page, media );
            // 32bit icon
            // 8bit icon
            // str data
            ChangeFile |= UpdateTemplateSettingFile( AppName, "B32__", DefSettingFile,
                                                      SaveFileDir );
            ChangeFile |= UpdateTemplateSettingFile( AppName, "ICON_", DefSettingFile,
                                                      SaveFileDir );
            ChangeFile |= UpdateTemplateSettingFile( AppName, "STR__", DefSettingFile,
                                                      SaveFileDir );
          }
        }
      } catch( Exception ex ) {
        // An exception from any lookup stops the remaining sections. Files already relocated, and
        // their rewritten INI entries, stay as they are.
        CCommonLog.dbLog.LogToMemory( CCommonLog.eLOG_KIND.LOG_ERR, "saveUpdateTemplateData()_1 " + ex.Message + " : " + ex.GetType().ToString() );
        CCommonLog.putLogStackTrace( CCommonLog.dbLog, ex.StackTrace );
        ChangeFile = 0;
      }
      // Dtlで使用したファイルを移動する

      String SaveFileDst = SaveFileDir + @"\" + Path.GetFileName( DefSettingFile );

      // Moves the INI itself into the Template folder after its entries have been pointed there. A
      // failure is logged and rethrown, so PieceInfo is not given the new path.
      try {
        if( File.Exists( DefSettingFile ) ) {
          File.Move( DefSettingFile, SaveFileDst );
        }
      } catch( Exception ex ) {
        CCommonLog.dbLog.LogToMemory( CCommonLog.eLOG_KIND.LOG_ERR, "saveUpdateTemplateData()_2 " + ex.Message + " : " + ex.GetType().ToString() );
        CCommonLog.putLogStackTrace( CCommonLog.dbLog, ex.StackTrace );
        throw;
      }
      // Records the INI's new location for the piece. This also runs when DefSettingFile did not
      // exist and nothing was moved.
      PieceInfo.m_VFrameSettingFilePath.Add(SaveFileDst);
    }

    #endregion

    #region ●UpdateTemplateSettingFile
    /// <summary>
    /// 設定ファイルを読み込んで、更新対象だったら退避しておく。
    /// </summary>
    /// <param name="AppName"></param>
    /// <param name="PreFix"></param>
    private uint UpdateTemplateSettingFile( String AppName, String PreFix, String inipath, String Savedir ) {
      // Key names are built from the prefix; for example, "B32__" gives "B32__UPDATE" and
      // "B32__FILE_NAME".
      String keyUpdate = PreFix + "UPDATE";
      String keyFilename = PreFix + "FILE_NAME";

      // The default of 0 applies when the key is absent. The UPDATE value is returned whether or
      // not a file was actually handled.
      uint updateFile = iniFileHandler.GetPrivateProfileInt( AppName, keyUpdate, 0, inipath );
      if( updateFile > 0 ) {
        // The buffer holds 1024 characters, and a longer file name is cut off by the profile API.
        StringBuilder sbTemp = new StringBuilder( 1024 );
        iniFileHandler.GetPrivateProfileString( AppName, keyFilename, "", sbTemp, (uint) sbTemp.Capacity, inipath );
        // An empty FILE_NAME means nothing is relocated, but the UPDATE value is still returned to
        // the caller.
        if( sbTemp.Length > 0 ) {
          String backupFile = sbTemp.ToString();
          // Only the folder changes; the file keeps its name inside Savedir.
          String dstFile = Savedir + Path.DirectorySeparatorChar + Path.GetFileName( backupFile );
          switch( updateFile ) {
            // Mode 2 copies with overwrite and leaves the source file. The INI then points at the
            // copy. For 32-bit icons, the matching .info file is also copied, and File.Copy throws
            // if that file is absent.
            case 2: // Copyで退避
              // ファイルコピー

              File.Copy( backupFile, dstFile, true );
              // INIを更新
              iniFileHandler.WritePrivateProfileString( AppName, keyFilename, dstFile, inipath );
              if( PreFix == "B32__" ) {
                String booN = Path.ChangeExtension( backupFile, ".info" );
                String dstN = Path.ChangeExtension( dstFile, ".info" );
                File.Copy( booN, dstN, true );
              }
              break;
            // Mode 1 moves the file, which throws if dstFile already exists. For 32-bit icons, the
            // .info file is moved only when it exists.
            case 1: // Moveで退避
              // ファイル移動
              File.Move( backupFile, dstFile );
              // INIを更新
              iniFileHandler.WritePrivateProfileString( AppName, keyFilename, dstFile, inipath );
              // 32mode Icon info file
              if( PreFix == "B32__" ) {
                String booN = Path.ChangeExtension( backupFile, ".info" );
                String dstN = Path.ChangeExtension( dstFile, ".info" );
                if( File.Exists( booN ) ) File.Move( booN, dstN );

              }
              break;
            // default shares case 0, so any value other than 1 or 2 relocates nothing but is still
            // returned.
            default:
            case 0: // 退避対象外
              break;
          }
        }
      }
      return updateFile;
    }
    #endregion

    #region ●Order+IDの違うDB内で再度取得可能に。
    /// <summary>
    /// Duplicates a piece under a new order and piece ID. The folder tree is copied, then paths are
    /// rewritten in TrzCorFile.txt, in each Thumbnail\*.trz, and in every ICCS row, and those rows
    /// are inserted into tbl_ics under the new IDs. There is no exception handling here, so a
    /// failure propagates and leaves whatever was already copied or inserted.
    /// </summary>
    private void CopyEZController_OrdersData( String fromOrder_ID, String Order_No_Disp, uint fromPieceID,
                                                String toOrder_ID, uint toPieceID ) {
      // UTF-16 little-endian with no byte order mark and no exception on invalid bytes; used for
      // rewriting TrzCorFile.txt below.
      UnicodeEncoding utf16nobom = new UnicodeEncoding( false, false );

      string FromDirPathName = CCommonConfigXml.getImageFolderPath()
                                  + Path.DirectorySeparatorChar + fromOrder_ID
                                  + Path.DirectorySeparatorChar + fromPieceID.ToString();

      string ToDirPathName = CCommonConfigXml.getImageFolderPath()
                              + Path.DirectorySeparatorChar + toOrder_ID
                              + Path.DirectorySeparatorChar + toPieceID.ToString();
      // 先にDirを作る
      System.IO.Directory.CreateDirectory( ToDirPathName );
      // フォルダ＋サブフォルダと、ファイルを
      Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory( FromDirPathName, ToDirPathName, true );

      // TrzCorFileの中のファイルパスを変更
      string[] lines = System.IO.File.ReadAllLines( ToDirPathName + "\\TrzCorFile.txt", System.Text.Encoding.Unicode );
      string[] rewriteLine = new string[lines.Length];
      for( int i = 0; i < lines.Length; i++ ) {
        // Every line goes through ChangePathName, so each line must have at least four
        // backslash-separated parts.
        rewriteLine[i] = ChangePathName( lines[i], toOrder_ID, toPieceID );
      }
      System.IO.File.WriteAllLines( ToDirPathName + "\\TrzCorFile.txt", rewriteLine, utf16nobom );

      // TrzCorFileの中のファイルパスを変更
      DirectoryInfo di = new DirectoryInfo( ToDirPathName + @"\Thumbnail" );
      FileInfo[] trzFile = di.GetFiles( "*.trz" );
      if( trzFile.Length > 0 ) {
        for( int i = 0; i < trzFile.Length; i++ ) {
          TrzCorFile trzCor;
          XmlAccess.XMLFile2Struct( trzFile[i].FullName, out trzCor );
          // Only the first correction-file name and the first thumbnail name of the first entry
          // are rewritten. Each .trz is then saved back over itself.
          trzCor.m_VScnCorInf[0].m_VCFName[0] = ChangePathName( trzCor.m_VScnCorInf[0].m_VCFName[0], toOrder_ID, toPieceID );
          trzCor.m_VScnCorInf[0].m_VThmImg[0] = ChangePathName( trzCor.m_VScnCorInf[0].m_VThmImg[0], toOrder_ID, toPieceID );
          XmlAccess.XMLStruct2File( trzCor, trzFile[i].FullName );
        }
      }

      List<ICCS> ICCS_Structs = new List<ICCS>();
      List<uint> frameNos = new List<uint>();
      // Iccsテーブルから、structにシリアライズして返すが、
      // ICCS内で、Path名を変更する必要がある。
      selectIccsToStructs( fromOrder_ID, fromPieceID, ref ICCS_Structs,ref frameNos );

      // 一旦逆シリアライズ
      // ~\Thumbnail\0~14.trz                      という文字列を
      // ~\ORDERS\<toOrder_ID>\<toPieceID>\0~14.trz という文字列に変化させて、

      for( int i = 0; i < ICCS_Structs.Count; i++ ) {
        String trzFilePath = ICCS_Structs[i].m_VTrzParam[0].m_VTrzCorInf[0];
        String framePrm = ICCS_Structs[i].m_VFramPara[0].m_VCFName[0];
        ICCS_Structs[i].m_VTrzParam[0].m_VTrzCorInf[0] = ChangePathName( trzFilePath, toOrder_ID, toPieceID );
        ICCS_Structs[i].m_VFramPara[0].m_VCFName[0] = ChangePathName( framePrm, toOrder_ID, toPieceID );

        // Write Order_No_Disp, m_Order_ID, m_PieceID, m_FrameNo, date, icsStruct to Order DB.
        StringBuilder sb = new StringBuilder();
        byte[] icsByteData;
        // 作り直したDBに書き込む
        XmlAccess.XMLStruct2Mem( ICCS_Structs[i], out icsByteData );
        String IpAddress = getIpAddress();
        sb.Append( "insert into tbl_ics values('" + m_DB.addYen( toOrder_ID ) + "'," );
        sb.Append( "'" + m_DB.addYen( Order_No_Disp ) + "'," );
        sb.Append( "'" + toPieceID.ToString() + "'," );
        sb.Append( "'" + frameNos[i].ToString() + "'," );
        sb.Append( "inet'" + IpAddress + "'," );
        sb.Append( "'" + m_DB.addYen( System.Text.Encoding.UTF8.GetString( icsByteData ) ) + "'," );
        sb.Append( "'now','now')" );

        // The loop moves on to the next ICCS whatever this insert returns.
        m_DB.ExecuteNonQuery( sb.ToString() );
      }
    }
    #endregion

    #region ●Path名を変更
    /// <summary>
    /// Replaces the third and fourth backslash-separated parts of a path and rejoins the rest
    /// unchanged. For example, D:\ORDERS\A1\3\Thumbnail\0.trz with B2 and 5 becomes
    /// D:\ORDERS\B2\5\Thumbnail\0.trz. A path with fewer than four parts throws
    /// IndexOutOfRangeException.
    /// </summary>
    private string ChangePathName( string pathName, String Order_ID, uint PieceID ) {
      string currentPath = pathName;
      String[] eachPathName = currentPath.Split( '\\' );
      String newPathName = String.Empty;

      eachPathName[2] = Order_ID;
      eachPathName[3] = PieceID.ToString();

      for( int i = 0; i < eachPathName.Length; i++ ) {
        newPathName += eachPathName[i];
        if( i < ( eachPathName.Length - 1 ) ) {
          newPathName += "\\";
        }
      }
      return newPathName;
    }
    #endregion

    #region ●CreateICCS
    /// <summary>
    /// Builds one ICCS for a frame: a command header, the trz parameters, and frame parameters with
    /// media and optional color-space info. It then writes the correction file and adds the
    /// correction info and type. getMediaInf must run first because its three outputs feed
    /// MakeTrzCorrFile, SetCorInf and SetCorType. Those later calls index m_VFramPara[0], so
    /// FramPara must already be added.
    /// </summary>
    private void createICCS( out ICCS icsStruct,
                              string trzFilePath,
                              string trzCorrInfoFilePath,
                              uint Frame_Amount,
                              NHF_Plus_Piece_Info nhfPieceInfo,
                              commandFrameXmlData frameXmlData,
                              string toOrgImgFilePath,
                              string toOrgThmFilePath,
                              string toOrgFullFilePath,
                              PrintCH_Settings pchData,
                              CONFIGXML configXml ){
      icsStruct = new ICCS();

      int MedKind;
      int MedType;
      int PriKind;

      getMediaInf( frameXmlData, nhfPieceInfo, out MedKind, out MedType, out PriKind );

      icsStruct.m_VCmdHD.Add( new CmdHD() );
      icsStruct.m_VCmdHD[0].m_FCmdID = 2;
      // Clearing before Add leaves exactly one value in each list, even if the constructor
      // pre-filled it.
      icsStruct.m_VCmdHD[0].m_VDstCacheEnable2.Clear();
      icsStruct.m_VCmdHD[0].m_VDstCacheEnable2.Add( 0 );
      icsStruct.m_VCmdHD[0].m_VNumCpuParallel.Clear();
      icsStruct.m_VCmdHD[0].m_VNumCpuParallel.Add( CCommonCtrlConfig.contConfig.Debug.Cmd2_NumCpuParallel );



      icsStruct.m_VTrzParam.Add( new TrzParam() );
      icsStruct.m_VTrzParam[0].m_VTrzCorInf.Add( trzFilePath );
      icsStruct.m_VTrzParam[0].m_VPieceNum.Add( (int) Frame_Amount );


      icsStruct.m_VFramPara.Add( new FramPara() );
      icsStruct.m_VFramPara[0].m_VMediaInf.Add( new MediaInf() );
      icsStruct.m_VFramPara[0].m_VSysCom.Add( new SysCom() );
      // The .prm file sits next to the original image and is named after the frame; for example,
      // Frame_No 12 gives <image folder>\12.prm.
      icsStruct.m_VFramPara[0].m_VCFName.Add( Path.GetDirectoryName( toOrgImgFilePath ) +
                                               "\\" + frameXmlData.Frame_No.ToString() + ".prm" );
      icsStruct.m_VFramPara[0].m_VSysCom[0].m_VPasLevel.Add( CCommonCtrlConfig.contConfig.Debug.PasswordLevel );

      icsStruct.m_VFramPara[0].m_VMediaInf[0].m_VMedKind.Add( MedKind );
      icsStruct.m_VFramPara[0].m_VMediaInf[0].m_VMedType.Add( MedType );
      icsStruct.m_VFramPara[0].m_VMediaInf[0].m_VPriKind.Add( PriKind );
      //-------------------------------------------------
      if( nhfPieceInfo.m_VFrame_Info[0].m_VWorkColorSpac.Count > 0 ){
        icsStruct.m_VFramPara[0].m_VImgInf.Add( new ImgInf() );

        switch( nhfPieceInfo.m_VFrame_Info[0].m_VWorkColorSpac[0] ){
          case 0:// RGB
            icsStruct.m_VFramPara[0].m_VImgInf[0].m_VSrcColSp.Add( 0 );
            break;
          case 1:// LAB
            icsStruct.m_VFramPara[0].m_VImgInf[0].m_VSrcColSp.Add( 1 );
            break;
          default:
            icsStruct.m_VFramPara[0].m_VImgInf[0].m_VSrcColSp.Add( 0 );
            break;
        }
      }

      // Correction情報を作り直す。
      // param_%d.binはCommandFrameXmlData.Frame_Noに対しての　PARAM_%d.BINとなり、
      // 文字列としては、返さないといけない。

      MakeTrzCorrFile( toOrgImgFilePath, frameXmlData.Frame_No.ToString(), nhfPieceInfo, trzCorrInfoFilePath, toOrgThmFilePath, MedKind, toOrgFullFilePath );

      SetCorInf( icsStruct, configXml, pchData, MedKind, MedType );
      SetCorType( icsStruct, nhfPieceInfo.m_VFrame_Info[0], configXml, MedKind, MedType );
    }
    #endregion

    /// <summary>
    /// Adds one CorType section to the first FramPara and fills its correction type and its content
    /// and color intensities according to MedKind. A MedKind matching none of the cases leaves the
    /// section with empty lists.
    /// </summary>
    static void SetCorType( ICCS icsStruct, Frame_Info frameData, CONFIGXML configXml, int MedKind, int MedType ) {
      icsStruct.m_VFramPara[0].m_VCorType.Add( new CorType() );

      switch( MedKind ) {
        //Limited color space

        case (int) eCoreMedKind.Digi_4x6:
        case (int) eCoreMedKind.Digi_Film:
          // Maps the scan mode to the triple (type, content, color): 0 gives (1,1,1), 1 gives
          // (1,0,1), 2 gives (1,1,0), 3 gives (0,0,0), and 4 gives (0,1,1). Any other value adds
          // nothing.
          switch( configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FNegaParam.m_FScn ) {
            case 0:    // Auto
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VCorType.Add( 1 );
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VConCorInt.Add( 1 );
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VColCorInt.Add( 1 );
              break;
            case 1:    // Content
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VCorType.Add( 1 );
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VConCorInt.Add( 0 );
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VColCorInt.Add( 1 );
              break;
            case 2:    // Color
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VCorType.Add( 1 );
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VConCorInt.Add( 1 );
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VColCorInt.Add( 0 );
              break;
            case 3:   //Manual
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VCorType.Add( 0 );
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VConCorInt.Add( 0 );
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VColCorInt.Add( 0 );
              break;
            case 4:   //Real Time
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VCorType.Add( 0 );
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VConCorInt.Add( 1 );
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VColCorInt.Add( 1 );
              break;
          }
          break;
        case (int) eCoreMedKind.Print: //Lab color space
          if( MedType == (int) eCoreMedType.K120 ){//セットしてもらった情報を参照　2008-01-12Added
            // Every setting whose first film size is "120" adds its intensity, so several matches
            // add several values; only the first is checked below. The else branch takes the
            // entries that are not "120" instead.
            for( int i = 0; i < configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FPosiParam.m_VConCor.Count; i++ ) {
              if( configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FPosiParam.m_VConCor[i].m_VFilmSize[0] == "120" ) {
                icsStruct.m_VFramPara[0].m_VCorType[0].m_VConCorInt.Add( configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FPosiParam.m_VConCor[i].m_FConCorInt );
              }
            }
            for( int i = 0; i < configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FPosiParam.m_VColCor.Count; i++ ) {
              if( configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FPosiParam.m_VColCor[i].m_VFilmSize[0] == "120" ) {
                icsStruct.m_VFramPara[0].m_VCorType[0].m_VColCorInt.Add( configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FPosiParam.m_VColCor[i].m_FColCorInt );
              }
            }
          } else {
            for( int i = 0; i < configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FPosiParam.m_VConCor.Count; i++ ) {
              if( configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FPosiParam.m_VConCor[i].m_VFilmSize[0] != "120" ) {
                icsStruct.m_VFramPara[0].m_VCorType[0].m_VConCorInt.Add( configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FPosiParam.m_VConCor[i].m_FConCorInt );
              }
            }
            for( int i = 0; i < configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FPosiParam.m_VColCor.Count; i++ ) {
              if( configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FPosiParam.m_VColCor[i].m_VFilmSize[0] != "120" ) {
                icsStruct.m_VFramPara[0].m_VCorType[0].m_VColCorInt.Add( configXml.m_FImgProcParam_Settings.m_FImgProcParamConfig.m_FFunctionParam.m_FPosiParam.m_VColCor[i].m_FColCorInt );
              }
            }
          }

          // If no setting matched, the intensity lists are empty and indexing throws; the handler
          // logs this and sets the correction type to 0. The type is 0 only when both first
          // intensities are 0; for example, 0 and 1 gives 1.
          try {
            if( ( icsStruct.m_VFramPara[0].m_VCorType[0].m_VConCorInt[0] == 0 ) && ( icsStruct.m_VFramPara[0].m_VCorType[0].m_VColCorInt[0] == 0 ) ) {
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VCorType.Add( 0 );
            } else {
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VCorType.Add( 1 );
            }
          } catch( Exception ex ) {
            CCommonLog.dbLog.LogToMemory( CCommonLog.eLOG_KIND.LOG_ERR, String.Format("Exception : {0} : {1}",ex.Message, ex.GetType().ToString() ) );
            CCommonLog.putLogStackTrace( CCommonLog.dbLog, ex.StackTrace );
            icsStruct.m_VFramPara[0].m_VCorType[0].m_VCorType.Add( 0 );
          }
          break;
        //full color space
        case (int) eCoreMedKind.Scan: // Ctrl.4.1.3.10 Update in Information area  [EazyAccess]
        case (int) eCoreMedKind.Chart: // Ctrl.4.1.3.10 Update in Information area  [EazyAccess]
          // The correction type comes from the frame's digital auto-correction value. It is forced
          // to 0 on the NHF_Lite system and defaults to 0 when no value is present.
          if( frameData.m_VDigitalAutoCorrection.Count > 0 ) {
            if( CRegAcc.System == SYSTEM_MODE.eNHF_Lite ) {
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VCorType.Add( 0 );
            } else {
              icsStruct.m_VFramPara[0].m_VCorType[0].m_VCorType.Add( (int) frameData.m_VDigitalAutoCorrection[0] );
            }
          } else {
            icsStruct.m_VFramPara[0].m_VCorType[0].m_VCorType.Add( 0 );
          }
          // The intensities follow from the type: 0 gives content 0 and color 0, and any other
          // type gives content 1 and color 0. For example, an auto-correction of 1 gives (1,1,0).
          if( icsStruct.m_VFramPara[0].m_VCorType[0].m_VCorType[0] == 0 ) {
            icsStruct.m_VFramPara[0].m_VCorType[0].m_VConCorInt.Add( 0 );
            icsStruct.m_VFramPara[0].m_VCorType[0].m_VColCorInt.Add( 0 );
          } else {
            icsStruct.m_VFramPara[0].m_VCorType[0].m_VConCorInt.Add( 1 );
            icsStruct.m_VFramPara[0].m_VCorType[0].m_VColCorInt.Add( 0 );
          }
          break;
      }
    }
    #endregion

    #endregion
  }
}
