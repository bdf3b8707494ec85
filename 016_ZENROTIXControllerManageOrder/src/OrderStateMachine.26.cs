/*
 * Builds the CVP-related data of OrderStateMachine. It provides a fixed 51-entry table of print
 * capability flags keyed by a short SPName code, and a helper that joins magnetic data and payload
 * bytes into one array. Two checks test a Piece_Info for a film attribute and for a magnetic
 * information flag. A builder fills a T_IXCREATECVP_ARG from a piece, its print info, the print
 * channel settings and the configuration XML. The methods share only m_OrderLog; the catch blocks
 * log the exception and its stack trace and call FileOut, and failure is signalled by a null array
 * or by false with a freshly constructed argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Diagnostics;

using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.COMMON.LOG;
using ZENROTIX.Controller.ManageOrder;
using Npgsql;

namespace ZENROTIX.Controller.ManageOrder
{
    public partial class OrderStateMachine
    {

        // CVPステータス格納処理
        public void SetCVPTbl(out OrderStateMachine.CVPTbl[] strCVPTbl)
        {
            // The caller receives a new array on every call, and each of the 51 slots (indexes 0
            // to 50) is written field by field through the array index. That relies on CVPTbl
            // elements being values, because assigning a field of a null class element would
            // throw. A new entry needs the next free index and a larger size here, since the
            // indexes are literal; reusing one overwrites the earlier row. IndexPrint is false in
            // every entry.
            strCVPTbl = new OrderStateMachine.CVPTbl[51];

            #region "F"
            // "F" enables film and media for both normal and package output, plus EditPrint, with
            // AlbumPrint off; FL, YMCD, AC, ACS, ACH, AS, SA and DG repeat this exact set.
            strCVPTbl[0].SPName = "F";
            strCVPTbl[0].NormalFilm = true;
            strCVPTbl[0].NormalMedia = true;
            strCVPTbl[0].AlbumPrint = false;
            strCVPTbl[0].PackageFilm = true;
            strCVPTbl[0].PackageMedia = true;
            strCVPTbl[0].EditPrint = true;
            strCVPTbl[0].IndexPrint = false;

            #endregion

            #region "FL"
            // Identical flags to "F" directly above, so the two codes are indistinguishable in
            // this table apart from their name.
            strCVPTbl[1].SPName = "FL";
            strCVPTbl[1].NormalFilm = true;
            strCVPTbl[1].NormalMedia = true;
            strCVPTbl[1].AlbumPrint = false;
            strCVPTbl[1].PackageFilm = true;
            strCVPTbl[1].PackageMedia = true;
            strCVPTbl[1].EditPrint = true;
            strCVPTbl[1].IndexPrint = false;
            #endregion

            #region "C"
            // "C" is the broadest row: every flag except IndexPrint is true, a pattern repeated by
            // PC, O, R, PCH and the O5 row at index 50.
            strCVPTbl[2].SPName = "C";
            strCVPTbl[2].NormalFilm = true;
            strCVPTbl[2].NormalMedia = true;
            strCVPTbl[2].AlbumPrint = true;
            strCVPTbl[2].PackageFilm = true;
            strCVPTbl[2].PackageMedia = true;
            strCVPTbl[2].EditPrint = true;
            strCVPTbl[2].IndexPrint = false;
            #endregion

            #region "DPOF"
            // "DPOF" enables only the media side (NormalMedia and PackageMedia), while film, album
            // and edit output stay off; JN at index 32 uses the same combination.
            strCVPTbl[3].SPName = "DPOF";
            strCVPTbl[3].NormalFilm = false;
            strCVPTbl[3].NormalMedia = true;
            strCVPTbl[3].AlbumPrint = false;
            strCVPTbl[3].PackageFilm = false;
            strCVPTbl[3].PackageMedia = true;
            strCVPTbl[3].EditPrint = false;
            strCVPTbl[3].IndexPrint = false;
            #endregion

            #region "IM"
            // "IM" enables normal and package output for both film and media but neither
            // AlbumPrint nor EditPrint; T, SD, GR, LAC, ARE, TC, HiD and SN reuse this set.
            strCVPTbl[4].SPName = "IM";
            strCVPTbl[4].NormalFilm = true;
            strCVPTbl[4].NormalMedia = true;
            strCVPTbl[4].AlbumPrint = false;
            strCVPTbl[4].PackageFilm = true;
            strCVPTbl[4].PackageMedia = true;
            strCVPTbl[4].EditPrint = false;
            strCVPTbl[4].IndexPrint = false;
            #endregion

            #region "T"
            // Same set as "IM": the four film/media flags are on, and the album and edit flags are
            // off.
            strCVPTbl[5].SPName = "T";
            strCVPTbl[5].NormalFilm = true;
            strCVPTbl[5].NormalMedia = true;
            strCVPTbl[5].AlbumPrint = false;
            strCVPTbl[5].PackageFilm = true;
            strCVPTbl[5].PackageMedia = true;
            strCVPTbl[5].EditPrint = false;
            strCVPTbl[5].IndexPrint = false;
            #endregion

            #region "IS"
            // "IS" allows EditPrint alone, with all four normal and package flags false; TL, CIF
            // and CMN share this row.
            strCVPTbl[6].SPName = "IS";
            strCVPTbl[6].NormalFilm = false;
            strCVPTbl[6].NormalMedia = false;
            strCVPTbl[6].AlbumPrint = false;
            strCVPTbl[6].PackageFilm = false;
            strCVPTbl[6].PackageMedia = false;
            strCVPTbl[6].EditPrint = true;
            strCVPTbl[6].IndexPrint = false;
            #endregion

            #region "TL"
            // Another edit-only row, matching "IS" above.
            strCVPTbl[7].SPName = "TL";
            strCVPTbl[7].NormalFilm = false;
            strCVPTbl[7].NormalMedia = false;
            strCVPTbl[7].AlbumPrint = false;
            strCVPTbl[7].PackageFilm = false;
            strCVPTbl[7].PackageMedia = false;
            strCVPTbl[7].EditPrint = true;
            strCVPTbl[7].IndexPrint = false;
            #endregion

            #region "PC"
            // "PC" copies the full "C" set, including AlbumPrint.
            strCVPTbl[8].SPName = "PC";
            strCVPTbl[8].NormalFilm = true;
            strCVPTbl[8].NormalMedia = true;
            strCVPTbl[8].AlbumPrint = true;
            strCVPTbl[8].PackageFilm = true;
            strCVPTbl[8].PackageMedia = true;
            strCVPTbl[8].EditPrint = true;
            strCVPTbl[8].IndexPrint = false;
            #endregion

            #region "O"
            // "O" and "R" below both carry the full "C" set.
            strCVPTbl[9].SPName = "O";
            strCVPTbl[9].NormalFilm = true;
            strCVPTbl[9].NormalMedia = true;
            strCVPTbl[9].AlbumPrint = true;
            strCVPTbl[9].PackageFilm = true;
            strCVPTbl[9].PackageMedia = true;
            strCVPTbl[9].EditPrint = true;
            strCVPTbl[9].IndexPrint = false;
            #endregion

            #region "R"
            strCVPTbl[10].SPName = "R";
            strCVPTbl[10].NormalFilm = true;
            strCVPTbl[10].NormalMedia = true;
            strCVPTbl[10].AlbumPrint = true;
            strCVPTbl[10].PackageFilm = true;
            strCVPTbl[10].PackageMedia = true;
            strCVPTbl[10].EditPrint = true;
            strCVPTbl[10].IndexPrint = false;
            #endregion

            #region "PCH"
            // "PCH" is the last of the consecutive rows with AlbumPrint true; no row after it sets
            // AlbumPrint until O5 at index 50.
            strCVPTbl[11].SPName = "PCH";
            strCVPTbl[11].NormalFilm = true;
            strCVPTbl[11].NormalMedia = true;
            strCVPTbl[11].AlbumPrint = true;
            strCVPTbl[11].PackageFilm = true;
            strCVPTbl[11].PackageMedia = true;
            strCVPTbl[11].EditPrint = true;
            strCVPTbl[11].IndexPrint = false;
            #endregion

            #region "CIF"
            // "CIF" and "CMN" (indexes 12 and 13) are edit-only like "IS".
            strCVPTbl[12].SPName = "CIF";
            strCVPTbl[12].NormalFilm = false;
            strCVPTbl[12].NormalMedia = false;
            strCVPTbl[12].AlbumPrint = false;
            strCVPTbl[12].PackageFilm = false;
            strCVPTbl[12].PackageMedia = false;
            strCVPTbl[12].EditPrint = true;
            strCVPTbl[12].IndexPrint = false;
            #endregion

            #region "CMN"
            strCVPTbl[13].SPName = "CMN";
            strCVPTbl[13].NormalFilm = false;
            strCVPTbl[13].NormalMedia = false;
            strCVPTbl[13].AlbumPrint = false;
            strCVPTbl[13].PackageFilm = false;
            strCVPTbl[13].PackageMedia = false;
            strCVPTbl[13].EditPrint = true;
            strCVPTbl[13].IndexPrint = false;
            #endregion

            #region "SD"
            // "SD" uses the "IM" set, so it allows package output but not edit printing.
            strCVPTbl[14].SPName = "SD";
            strCVPTbl[14].NormalFilm = true;
            strCVPTbl[14].NormalMedia = true;
            strCVPTbl[14].AlbumPrint = false;
            strCVPTbl[14].PackageFilm = true;
            strCVPTbl[14].PackageMedia = true;
            strCVPTbl[14].EditPrint = false;
            strCVPTbl[14].IndexPrint = false;
            #endregion

            #region "YMCD"
            // "YMCD" follows the "F" set, adding EditPrint to the four film/media flags.
            strCVPTbl[15].SPName = "YMCD";
            strCVPTbl[15].NormalFilm = true;
            strCVPTbl[15].NormalMedia = true;
            strCVPTbl[15].AlbumPrint = false;
            strCVPTbl[15].PackageFilm = true;
            strCVPTbl[15].PackageMedia = true;
            strCVPTbl[15].EditPrint = true;
            strCVPTbl[15].IndexPrint = false;
            #endregion

            #region "IPIF"
            // "IPIF", "IPYMCD" and "IPSP" at indexes 16 to 18 set every flag to false, so none of
            // the output types is enabled for them.
            strCVPTbl[16].SPName = "IPIF";
            strCVPTbl[16].NormalFilm = false;
            strCVPTbl[16].NormalMedia = false;
            strCVPTbl[16].AlbumPrint = false;
            strCVPTbl[16].PackageFilm = false;
            strCVPTbl[16].PackageMedia = false;
            strCVPTbl[16].EditPrint = false;
            strCVPTbl[16].IndexPrint = false;
            #endregion

            #region "IPYMCD"
            strCVPTbl[17].SPName = "IPYMCD";
            strCVPTbl[17].NormalFilm = false;
            strCVPTbl[17].NormalMedia = false;
            strCVPTbl[17].AlbumPrint = false;
            strCVPTbl[17].PackageFilm = false;
            strCVPTbl[17].PackageMedia = false;
            strCVPTbl[17].EditPrint = false;
            strCVPTbl[17].IndexPrint = false;
            #endregion

            #region "IPSP"
            strCVPTbl[18].SPName = "IPSP";
            strCVPTbl[18].NormalFilm = false;
            strCVPTbl[18].NormalMedia = false;
            strCVPTbl[18].AlbumPrint = false;
            strCVPTbl[18].PackageFilm = false;
            strCVPTbl[18].PackageMedia = false;
            strCVPTbl[18].EditPrint = false;
            strCVPTbl[18].IndexPrint = false;
            #endregion

            #region "AC"
            // AC through SA (indexes 19 to 23) all copy the "F" set.
            strCVPTbl[19].SPName = "AC";
            strCVPTbl[19].NormalFilm = true;
            strCVPTbl[19].NormalMedia = true;
            strCVPTbl[19].AlbumPrint = false;
            strCVPTbl[19].PackageFilm = true;
            strCVPTbl[19].PackageMedia = true;
            strCVPTbl[19].EditPrint = true;
            strCVPTbl[19].IndexPrint = false;
            #endregion

            #region "ACS"
            strCVPTbl[20].SPName = "ACS";
            strCVPTbl[20].NormalFilm = true;
            strCVPTbl[20].NormalMedia = true;
            strCVPTbl[20].AlbumPrint = false;
            strCVPTbl[20].PackageFilm = true;
            strCVPTbl[20].PackageMedia = true;
            strCVPTbl[20].EditPrint = true;
            strCVPTbl[20].IndexPrint = false;
            #endregion

            #region "ACH"
            strCVPTbl[21].SPName = "ACH";
            strCVPTbl[21].NormalFilm = true;
            strCVPTbl[21].NormalMedia = true;
            strCVPTbl[21].AlbumPrint = false;
            strCVPTbl[21].PackageFilm = true;
            strCVPTbl[21].PackageMedia = true;
            strCVPTbl[21].EditPrint = true;
            strCVPTbl[21].IndexPrint = false;
            #endregion

            #region "AS"
            strCVPTbl[22].SPName = "AS";
            strCVPTbl[22].NormalFilm = true;
            strCVPTbl[22].NormalMedia = true;
            strCVPTbl[22].AlbumPrint = false;
            strCVPTbl[22].PackageFilm = true;
            strCVPTbl[22].PackageMedia = true;
            strCVPTbl[22].EditPrint = true;
            strCVPTbl[22].IndexPrint = false;
            #endregion

            #region "SA"
            strCVPTbl[23].SPName = "SA";
            strCVPTbl[23].NormalFilm = true;
            strCVPTbl[23].NormalMedia = true;
            strCVPTbl[23].AlbumPrint = false;
            strCVPTbl[23].PackageFilm = true;
            strCVPTbl[23].PackageMedia = true;
            strCVPTbl[23].EditPrint = true;
            strCVPTbl[23].IndexPrint = false;
            #endregion

            #region "GR"
            // "GR" returns to the "IM" set, with edit printing off.
            strCVPTbl[24].SPName = "GR";
            strCVPTbl[24].NormalFilm = true;
            strCVPTbl[24].NormalMedia = true;
            strCVPTbl[24].AlbumPrint = false;
            strCVPTbl[24].PackageFilm = true;
            strCVPTbl[24].PackageMedia = true;
            strCVPTbl[24].EditPrint = false;
            strCVPTbl[24].IndexPrint = false;
            #endregion

            //V30 Start
            #region "MSU"
            strCVPTbl[25].SPName = "MSU";
            // "MSU" at index 25 allows film only: NormalFilm and PackageFilm are true, while both
            // media flags, AlbumPrint and EditPrint are false; CT at index 33 matches it.
            strCVPTbl[25].NormalFilm = true;
            strCVPTbl[25].NormalMedia = false;
            strCVPTbl[25].AlbumPrint = false;
            strCVPTbl[25].PackageFilm = true;
            strCVPTbl[25].PackageMedia = false;
            strCVPTbl[25].EditPrint = false;
            strCVPTbl[25].IndexPrint = false;
            #endregion

            //V30 End

            //V40G Start
            #region "RE"
            strCVPTbl[26].SPName = "RE";
            // "RE" enables only the normal film and media flags and leaves every package, album
            // and edit flag false; CLR, XF, BE, CA, DF, TR, FF, DUF, SC, TCUS, ROT, Z and HiG
            // share this set.
            strCVPTbl[26].NormalFilm = true;
            strCVPTbl[26].NormalMedia = true;
            strCVPTbl[26].AlbumPrint = false;
            strCVPTbl[26].PackageFilm = false;
            strCVPTbl[26].PackageMedia = false;
            strCVPTbl[26].EditPrint = false;
            strCVPTbl[26].IndexPrint = false;
            #endregion

            #region "CLR"
            strCVPTbl[27].SPName = "CLR";
            strCVPTbl[27].NormalFilm = true;
            strCVPTbl[27].NormalMedia = true;
            strCVPTbl[27].AlbumPrint = false;
            strCVPTbl[27].PackageFilm = false;
            strCVPTbl[27].PackageMedia = false;
            strCVPTbl[27].EditPrint = false;
            strCVPTbl[27].IndexPrint = false;
            #endregion

            #region "XF"
            strCVPTbl[28].SPName = "XF";
            strCVPTbl[28].NormalFilm = true;
            strCVPTbl[28].NormalMedia = true;
            strCVPTbl[28].AlbumPrint = false;
            strCVPTbl[28].PackageFilm = false;
            strCVPTbl[28].PackageMedia = false;
            strCVPTbl[28].EditPrint = false;
            strCVPTbl[28].IndexPrint = false;
            #endregion
            #region "LAC"
            // LAC, ARE and TC (indexes 29 to 31) return to the "IM" set, keeping package output on
            // for film and media.
            strCVPTbl[29].SPName = "LAC";
            strCVPTbl[29].NormalFilm = true;
            strCVPTbl[29].NormalMedia = true;
            strCVPTbl[29].AlbumPrint = false;
            strCVPTbl[29].PackageFilm = true;
            strCVPTbl[29].PackageMedia = true;
            strCVPTbl[29].EditPrint = false;
            strCVPTbl[29].IndexPrint = false;
            #endregion
            #region "ARE"
            strCVPTbl[30].SPName = "ARE";
            strCVPTbl[30].NormalFilm = true;
            strCVPTbl[30].NormalMedia = true;
            strCVPTbl[30].AlbumPrint = false;
            strCVPTbl[30].PackageFilm = true;
            strCVPTbl[30].PackageMedia = true;
            strCVPTbl[30].EditPrint = false;
            strCVPTbl[30].IndexPrint = false;
            #endregion
            #region "TC"
            strCVPTbl[31].SPName = "TC";
            strCVPTbl[31].NormalFilm = true;
            strCVPTbl[31].NormalMedia = true;
            strCVPTbl[31].AlbumPrint = false;
            strCVPTbl[31].PackageFilm = true;
            strCVPTbl[31].PackageMedia = true;
            strCVPTbl[31].EditPrint = false;
            strCVPTbl[31].IndexPrint = false;
            #endregion
            #region "JN"
            // "JN" matches "DPOF": media output only.
            strCVPTbl[32].SPName = "JN";
            strCVPTbl[32].NormalFilm = false;
            strCVPTbl[32].NormalMedia = true;
            strCVPTbl[32].AlbumPrint = false;
            strCVPTbl[32].PackageFilm = false;
            strCVPTbl[32].PackageMedia = true;
            strCVPTbl[32].EditPrint = false;
            strCVPTbl[32].IndexPrint = false;
            #endregion
            #region "CT"
            // "CT" matches "MSU": film output only.
            strCVPTbl[33].SPName = "CT";
            strCVPTbl[33].NormalFilm = true;
            strCVPTbl[33].NormalMedia = false;
            strCVPTbl[33].AlbumPrint = false;
            strCVPTbl[33].PackageFilm = true;
            strCVPTbl[33].PackageMedia = false;
            strCVPTbl[33].EditPrint = false;
            strCVPTbl[33].IndexPrint = false;
            #endregion
            #region "HiD"
            // "HiD" uses the "IM" set.
            strCVPTbl[34].SPName = "HiD";
            strCVPTbl[34].NormalFilm = true;
            strCVPTbl[34].NormalMedia = true;
            strCVPTbl[34].AlbumPrint = false;
            strCVPTbl[34].PackageFilm = true;
            strCVPTbl[34].PackageMedia = true;
            strCVPTbl[34].EditPrint = false;
            strCVPTbl[34].IndexPrint = false;
            #endregion
            #region "BE"
            // BE through TCUS (indexes 35 to 42) are normal-only rows like "RE".
            strCVPTbl[35].SPName = "BE";
            strCVPTbl[35].NormalFilm = true;
            strCVPTbl[35].NormalMedia = true;
            strCVPTbl[35].AlbumPrint = false;
            strCVPTbl[35].PackageFilm = false;
            strCVPTbl[35].PackageMedia = false;
            strCVPTbl[35].EditPrint = false;
            strCVPTbl[35].IndexPrint = false;
            #endregion
            #region "CA"
            strCVPTbl[36].SPName = "CA";
            strCVPTbl[36].NormalFilm = true;
            strCVPTbl[36].NormalMedia = true;
            strCVPTbl[36].AlbumPrint = false;
            strCVPTbl[36].PackageFilm = false;
            strCVPTbl[36].PackageMedia = false;
            strCVPTbl[36].EditPrint = false;
            strCVPTbl[36].IndexPrint = false;
            #endregion
            #region "DF"
            strCVPTbl[37].SPName = "DF";
            strCVPTbl[37].NormalFilm = true;
            strCVPTbl[37].NormalMedia = true;
            strCVPTbl[37].AlbumPrint = false;
            strCVPTbl[37].PackageFilm = false;
            strCVPTbl[37].PackageMedia = false;
            strCVPTbl[37].EditPrint = false;
            strCVPTbl[37].IndexPrint = false;
            #endregion
            #region "TR"
            strCVPTbl[38].SPName = "TR";
            strCVPTbl[38].NormalFilm = true;
            strCVPTbl[38].NormalMedia = true;
            strCVPTbl[38].AlbumPrint = false;
            strCVPTbl[38].PackageFilm = false;
            strCVPTbl[38].PackageMedia = false;
            strCVPTbl[38].EditPrint = false;
            strCVPTbl[38].IndexPrint = false;
            #endregion
            #region "FF"
            strCVPTbl[39].SPName = "FF";
            strCVPTbl[39].NormalFilm = true;
            strCVPTbl[39].NormalMedia = true;
            strCVPTbl[39].AlbumPrint = false;
            strCVPTbl[39].PackageFilm = false;
            strCVPTbl[39].PackageMedia = false;
            strCVPTbl[39].EditPrint = false;
            strCVPTbl[39].IndexPrint = false;
            #endregion
            #region "DUF"
            strCVPTbl[40].SPName = "DUF";
            strCVPTbl[40].NormalFilm = true;
            strCVPTbl[40].NormalMedia = true;
            strCVPTbl[40].AlbumPrint = false;
            strCVPTbl[40].PackageFilm = false;
            strCVPTbl[40].PackageMedia = false;
            strCVPTbl[40].EditPrint = false;
            strCVPTbl[40].IndexPrint = false;
            #endregion
            #region "SC"
            strCVPTbl[41].SPName = "SC";
            strCVPTbl[41].NormalFilm = true;
            strCVPTbl[41].NormalMedia = true;
            strCVPTbl[41].AlbumPrint = false;
            strCVPTbl[41].PackageFilm = false;
            strCVPTbl[41].PackageMedia = false;
            strCVPTbl[41].EditPrint = false;
            strCVPTbl[41].IndexPrint = false;
            #endregion
            #region "TCUS"
            strCVPTbl[42].SPName = "TCUS";
            strCVPTbl[42].NormalFilm = true;
            strCVPTbl[42].NormalMedia = true;
            strCVPTbl[42].AlbumPrint = false;
            strCVPTbl[42].PackageFilm = false;
            strCVPTbl[42].PackageMedia = false;
            strCVPTbl[42].EditPrint = false;
            strCVPTbl[42].IndexPrint = false;
            #endregion
            #region "SN"
            // "SN" uses the "IM" set with package output on.
            strCVPTbl[43].SPName = "SN";
            strCVPTbl[43].NormalFilm = true;
            strCVPTbl[43].NormalMedia = true;
            strCVPTbl[43].AlbumPrint = false;
            strCVPTbl[43].PackageFilm = true;
            strCVPTbl[43].PackageMedia = true;
            strCVPTbl[43].EditPrint = false;
            strCVPTbl[43].IndexPrint = false;
            #endregion
            #region "DG"
            // "DG" uses the "F" set, the only row after index 23 to combine package output with
            // EditPrint for both film and media.
            strCVPTbl[44].SPName = "DG";
            strCVPTbl[44].NormalFilm = true;
            strCVPTbl[44].NormalMedia = true;
            strCVPTbl[44].AlbumPrint = false;
            strCVPTbl[44].PackageFilm = true;
            strCVPTbl[44].PackageMedia = true;
            strCVPTbl[44].EditPrint = true;
            strCVPTbl[44].IndexPrint = false;
            #endregion
            #region "ROT"
            // ROT, Z and HiG (indexes 45 to 47) are normal-only rows like "RE".
            strCVPTbl[45].SPName = "ROT";
            strCVPTbl[45].NormalFilm = true;
            strCVPTbl[45].NormalMedia = true;
            strCVPTbl[45].AlbumPrint = false;
            strCVPTbl[45].PackageFilm = false;
            strCVPTbl[45].PackageMedia = false;
            strCVPTbl[45].EditPrint = false;
            strCVPTbl[45].IndexPrint = false;
            #endregion
            #region "Z"
            strCVPTbl[46].SPName = "Z";
            strCVPTbl[46].NormalFilm = true;
            strCVPTbl[46].NormalMedia = true;
            strCVPTbl[46].AlbumPrint = false;
            strCVPTbl[46].PackageFilm = false;
            strCVPTbl[46].PackageMedia = false;
            strCVPTbl[46].EditPrint = false;
            strCVPTbl[46].IndexPrint = false;
            #endregion
            #region "HiG"
            strCVPTbl[47].SPName = "HiG";
            strCVPTbl[47].NormalFilm = true;
            strCVPTbl[47].NormalMedia = true;
            strCVPTbl[47].AlbumPrint = false;
            strCVPTbl[47].PackageFilm = false;
            strCVPTbl[47].PackageMedia = false;
            strCVPTbl[47].EditPrint = false;
            strCVPTbl[47].IndexPrint = false;
            #endregion
            //V40G End
            //V50 Start
            #region "CSR"
            strCVPTbl[48].SPName = "CSR";
            // "CSR" and "CSB" (indexes 48 and 49) are film-only like "MSU" but also set EditPrint.
            strCVPTbl[48].NormalFilm = true;
            strCVPTbl[48].NormalMedia = false;
            strCVPTbl[48].AlbumPrint = false;
            strCVPTbl[48].PackageFilm = true;
            strCVPTbl[48].PackageMedia = false;
            strCVPTbl[48].EditPrint = true;
            strCVPTbl[48].IndexPrint = false;
            #endregion
            #region "CSB"
            strCVPTbl[49].SPName = "CSB";
            strCVPTbl[49].NormalFilm = true;
            strCVPTbl[49].NormalMedia = false;
            strCVPTbl[49].AlbumPrint = false;
            strCVPTbl[49].PackageFilm = true;
            strCVPTbl[49].PackageMedia = false;
            strCVPTbl[49].EditPrint = true;
            strCVPTbl[49].IndexPrint = false;
            #endregion
            //V50 End

            //キャリブレーションモード
            #region "O5"
            strCVPTbl[50].SPName = "O5";
            // "O5" fills index 50, the highest index an array of 51 allows, and carries the full
            // "C" set.
            strCVPTbl[50].NormalFilm = true;
            strCVPTbl[50].NormalMedia = true;
            strCVPTbl[50].AlbumPrint = true;
            strCVPTbl[50].PackageFilm = true;
            strCVPTbl[50].PackageMedia = true;
            strCVPTbl[50].EditPrint = true;
            strCVPTbl[50].IndexPrint = false;
            #endregion
        }

        /// <summary>
        /// Returns a new array holding every byte of byMagData followed by every byte of byData, so
        /// its length is the sum of both. For example, {0x01,0x02,0x03} and {0x0A,0x0B} give
        /// {0x01,0x02,0x03,0x0A,0x0B}. On any exception, such as a null argument, the method logs
        /// it with its stack trace, calls FileOut and returns null, so callers must test the result
        /// for null.
        /// </summary>
        public byte[] Get240BinaryData(byte[] byMagData, byte[] byData)
        {
            List<byte> byList = new List<byte>();
            byte[] byLibData;

            try
            {
                // Magnetic bytes are appended first so they form the head of the result; swapping
                // the two loops would reverse the layout.
                for (int i = 0; i < byMagData.Length; i++)
                {
                    byList.Add(byMagData[i]);
                }

                for (int i = 0; i < byData.Length; i++)
                {
                    byList.Add(byData[i]);
                }

                // ToArray copies the accumulated list into a fresh array of exactly the combined
                // length.
                byLibData = byList.ToArray();
            }
            catch (Exception ex)
            {
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.ELogType.ERROR, ex.Message + " : " + ex.GetType());
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                m_OrderLog.FileOut();

                byLibData = null;
                return byLibData;
            }

            return byLibData;
        }


        //*********************************************************************
        // 機能：
        //	対象pieceがFILMか判断
        // 引数：
        //	pieceInfo
        // 備考：
        //	piece_info.m_VInput_Media_Type.FILMAttribute
        //*********************************************************************
        public bool IsFilm(Piece_Info pieceInfo)
        {
            // Returns true only when the piece has at least one input media type and the first one
            // carries at least one film attribute entry; later media types are never inspected. An
            // empty m_VInput_Media_Type short-circuits to false before the first element is read.
            if ((pieceInfo.m_VInput_Media_Type.Count != 0) && (pieceInfo.m_VInput_Media_Type[0].m_VInput_Media_FilmAttribute.Count != 0))
            {
                return true;
            }
            return false;
        }

        //*********************************************************************
        // 機能：
        //	対象pieceに磁気データがあるか判断
        // 引数：
        //	pieceInfo
        // 備考：
        //	piece_info.m_VAPSFilm_Mag_Info.APS_Mag_Information
        //*********************************************************************
        public bool IsMag(Piece_Info pieceInfo)
        {
            // True only when the magnetic info list exists, is non-empty and its first entry has
            // m_FAPS_Mag_Information equal to 1; any other value, such as 0 or 2, counts as
            // absent. The null check comes first so the Count and index reads never run on a null
            // list.
            if ((pieceInfo.m_VAPSFilm_Mag_Info != null) &&
                (pieceInfo.m_VAPSFilm_Mag_Info.Count != 0) &&
                (pieceInfo.m_VAPSFilm_Mag_Info[0].m_FAPS_Mag_Information == 1))
            {
                return true;
            }
            else
            {
                // The false case records a HARDWARE entry meaning no magnetic data, in memory
                // only; FileOut is not called here.
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.ELogType.HARDWARE, "CVP  磁気データなし");
            }
            return false;
        }

        /// <summary>
        /// Fills pArg from the piece's magnetic file path, the first created frame, the imprint
        /// settings in the configuration and the CVP lines chosen by the print channel, returning
        /// true when every step completes. A missing magnetic path is only logged and does not
        /// cause false. Any exception inside the block, including an out-of-range index on an empty
        /// list, is caught, logged with its stack trace and followed by FileOut; pArg is left as a
        /// new default instance and false is returned.
        /// </summary>
        public bool SetAPSStructData(out T_IXCREATECVP_ARG pArg, Print_Info printInfo,
                                     PrintCH_Settings printChSettings, CONFIGXML configXml, Piece_Info pieceXml)
        {

            try
            {
                // 構造体にADPS情報をセット
                pArg = new T_IXCREATECVP_ARG();

                // Each level of the magnetic info is checked before it is read; when the file path
                // is missing, the method logs which level was empty and carries on, leaving
                // szIxMagDatPath unset.
                if (pieceXml.m_VAPSFilm_Mag_Info != null)
                {
                    if (pieceXml.m_VAPSFilm_Mag_Info.Count != 0)
                    {
                        if (pieceXml.m_VAPSFilm_Mag_Info[0].m_VMag_File_Path.Count != 0)
                        {
                            // 磁気情報バイナリファイルパス
                            pArg.szIxMagDatPath = pieceXml.m_VAPSFilm_Mag_Info[0].m_VMag_File_Path[0];
                        }
                        else
                        {
                            m_OrderLog.LogToMemory(CTalmevexLogCommon2.ELogType.ERROR, "CVP  SetAPSStructData() Mag_File_Path.Count == 0");
                        }
                    }
                    else
                    {
                        m_OrderLog.LogToMemory(CTalmevexLogCommon2.ELogType.ERROR, "CVP  SetAPSStructData() APSFilm_Mag_Info.Count == 0");
                    }
                }

                Frame_Info outFrameInfo;

                // The frame comes from the first nested created image when the first created image
                // has any, otherwise from the first created image's own frame list. Both branches
                // read index 0 of m_VCreated_Image and of the frame list without a count check, so
                // an empty list throws and the method returns false.
                if (printInfo.m_VCreated_Image[0].m_VCreated_Image.Count != 0)
                {
                    outFrameInfo = printInfo.m_VCreated_Image[0].m_VCreated_Image[0].m_VFrame_Info[0];
                }
                else
                {
                    outFrameInfo = printInfo.m_VCreated_Image[0].m_VFrame_Info[0];
                }

                // The presence of a frame number string gates the assignment, yet the value stored
                // is the numeric m_FFrame_No cast to int.
                if (outFrameInfo.m_VFrame_No_Str.Count != 0)
                {
                    // コマ番号
                    pArg.nKomaNo = (int)outFrameInfo.m_FFrame_No;
                }
                // Only the first frame code is used; further codes in the list are ignored.
                if (outFrameInfo.m_FOriginal_Image_Source.m_VFrame_Code.Count != 0)
                {
                    // プリント情報コード
                    pArg.nKomaCode = (int)outFrameInfo.m_FOriginal_Image_Source.m_VFrame_Code[0];
                }
                // Each imprint option is a numeric setting where exactly 1 means on and any other
                // value, including 0, produces false. The four options map in turn to btyp2,
                // bIxGrp1, bIxGrp2 and bDate.
                if (configXml.m_FSystem_Data_Setting.m_FIX_Data_Settings.m_FImprint_Setting.m_FBp2Typ == 1)
                {
                    // IX ボディ印字タイプ
                    pArg.btyp2 = true;
                }
                else
                {
                    pArg.btyp2 = false;
                }
                if (configXml.m_FSystem_Data_Setting.m_FIX_Data_Settings.m_FImprint_Setting.m_FIxGrp1 == 1)
                {
                    // IX グループ名1
                    pArg.bIxGrp1 = true;
                }
                else
                {
                    pArg.bIxGrp1 = false;
                }
                if (configXml.m_FSystem_Data_Setting.m_FIX_Data_Settings.m_FImprint_Setting.m_FIxGrp2 == 1)
                {
                    // IX グループ名2
                    pArg.bIxGrp2 = true;
                }
                else
                {
                    pArg.bIxGrp2 = false;
                }
                if (configXml.m_FSystem_Data_Setting.m_FIX_Data_Settings.m_FImprint_Setting.m_FBp2Date == 1)
                {
                    // IX ボディ印字日付
                    pArg.bDate = true;
                }
                else
                {
                    pArg.bDate = false;
                }

                // When no Lab ID string is configured, usLabId is not assigned at all.
                if (configXml.m_FSystem_Data_Setting.m_FIX_Data_Settings.m_FImprint_Setting.m_VLabIdNo.Count != 0)
                {
                    // IX Lab.ID.No
                    int length = 6;
                    char[] src = new char[length];
                    string wkStr = configXml.m_FSystem_Data_Setting.m_FIX_Data_Settings.m_FImprint_Setting.m_VLabIdNo[0];
                    src = wkStr.ToCharArray();

                    // usLabId always has six slots: slots 0 to 4 take the UTF-16 code of the first
                    // five characters, and slot 5 is set to 0. For "AB123X" the result is {65, 66,
                    // 49, 50, 51, 0}, so any character beyond the fifth is dropped. A string of
                    // fewer than five characters throws IndexOutOfRangeException, which makes the
                    // method return false.
                    pArg.usLabId = new ushort[length];
                    for (int i = 0; i < length; i++)
                    {
                        // Index 5 is never copied from the source string, so the last slot holds 0
                        // whatever the configured value.
                        if (i != 5)
                        {
                            pArg.usLabId[i] = src[i];
                        }
                        else
                        {
                            pArg.usLabId[i] = 0;
                        }
                    }
                }

                // bCRFlag starts false and is OR-ed with each check's result, so bCR is true when
                // IsExistSpMark reports "[C]" in either the first or the second 240 line. It stays
                // false when both line lists are empty.
                bool bCRFlag = false;
                string cmpStr = string.Empty;

                // 240データに[C]が存在するか？
                string strSp = "[C]";
                // The CVP number in the print setting is one-based, so a value of 1 selects
                // m_VCVP_Setting[0]. A value of 0, or one larger than the number of CVP settings,
                // gives an invalid index and ends in the catch block with false.
                int cvpNo = (int)(printChSettings.m_FPrint_Setting.m_FCvpNo) - 1;

                if (configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_FirstLine_240.Count != 0)
                {
                    cmpStr = configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_FirstLine_240[0];
                    // Only the first string of each line list is passed to IsExistSpMark.
                    bCRFlag |= IsExistSpMark(cmpStr, strSp);
                }
                if (configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_SecondLine_240.Count != 0)
                {
                    cmpStr = configXml.m_FSystem_Data_Setting.m_FOperator_Selections.m_VCVP_Setting[cvpNo].m_VCVP_SecondLine_240[0];
                    bCRFlag |= IsExistSpMark(cmpStr, strSp);
                }
                pArg.bCR = bCRFlag;
            }
            catch (Exception ex)
            {
                // The exception's message and type go in as an ERROR entry, and a HARDWARE entry
                // reports an APS imprint-setting error, before the stack trace is logged and
                // FileOut is called.
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.ELogType.ERROR, ex.Message + " : " + ex.GetType());
                m_OrderLog.LogToMemory(CTalmevexLogCommon2.ELogType.HARDWARE, "CVP  APSの印字内容設定エラー");
                CCommonLog.putLogStackTrace(m_OrderLog, ex.StackTrace);
                m_OrderLog.FileOut();

                // pArg is an out parameter and must be assigned on every path; a fresh instance
                // discards anything partially set before the failure.
                pArg = new T_IXCREATECVP_ARG();
                return false;
            }

            return true;
        }

    }
}
