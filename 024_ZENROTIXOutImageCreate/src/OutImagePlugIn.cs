/*
 * Builds an output image through the native GFunction.dll plug-in and fills the Exif structure
 * that the plug-in writes into that image. A caller gets a handle from StartPlugInIf and places it
 * in a T_PLUGIN_WRITE_ARG along with paths, quality and Exif source data, then calls WriteImage;
 * EndPlugInIf takes the same handle afterwards. WriteImage first resets a new TExifTag22 to fixed
 * defaults and zeroed optional tags. It then branches on whether a thumbnail is being written:
 * thumbnails get only sRGB and the "THM" index, while other images get a colour space, PictureCD
 * tags copied from the source Exif lists and focal-plane resolution values. The only instance
 * state is a 19-space string field, which is only read.
 */
using System;
using ZENROTIX.Controller.Common;
using ZENROTIX.Controller.Common.XMLACC;

namespace ZENROTIX.OutImageCreate
{
    public class OutImagePlugIn
    {
        /// <summary>
        /// These values are written into ColorSpace.TagInfo. In the Exif ColorSpace tag, 1 is sRGB
        /// and 0xffff means uncalibrated, which is how AdobeRGB output is recorded here.
        /// </summary>
        public enum COLOR_SPACE
        {
            sRGB = 1,
            AdobeRGB = 0xffff
        }

        /// <summary>
        /// None of these imports sets CharSet, so their string arguments marshal as ANSI.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("GFunction.dll")]
        static extern IntPtr StartPlugIn();
        /// <summary>
        /// The bool parameter marshals as a four-byte Win32 BOOL by default. The Exif structure is
        /// passed by ref, so it must be fully built before the call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("GFunction.dll")]
        static extern int OutImagebyPlugIn(IntPtr hdl,
            string pszInFilePath, string pszOutFilePath, int ImgWidth, int ImgHeight,
            uint dwBitCnt, bool bExifThumbnail, uint nQuality, uint nWriteMode,
            ref TExifTag22 ExifTag, uint dwDesBitCnt);
        [System.Runtime.InteropServices.DllImport("GFunction.dll")]
        static extern void EndPlugIn(IntPtr hdl);
        /// <summary>
        /// System.Drawing.Size is two ints, so the native function returns a width and height pair
        /// of ints by value.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("GFunction.dll")]
        static extern System.Drawing.Size GetImageSizebyPlugIn(
            IntPtr hdl, string pszImagePath);

        /// <summary>
        /// Nineteen spaces, the width of an Exif date-time string such as the one
        /// SetPictureCDExifTag builds. It is the blank default for DateTimeOriginal and
        /// DateTimeDigitized when the source has no dates.
        /// </summary>
        private string m_space19 = "                   ";

        /// <summary>
        /// This is a static pass-through. The IntPtr it returns is the handle that WriteImage later
        /// reads from Arg.Hdl and that EndPlugInIf receives.
        /// </summary>
        public static IntPtr StartPlugInIf()
        {
            return StartPlugIn();
        }
        public static void EndPlugInIf(IntPtr hdl)
        {
            EndPlugIn(hdl);
        }
        /// <summary>
        /// Queries the size of an image through an open handle, independently of the Exif path
        /// below.
        /// </summary>
        public static System.Drawing.Size GetImageSizebyPlugInIf(IntPtr hdl, string pszImagePath)
        {
            return GetImageSizebyPlugIn(hdl, pszImagePath);
        }

        /// <summary>
        /// Returns the native plug-in's result unchanged; no status code is interpreted here.
        /// </summary>
        public int WriteImage(ref T_PLUGIN_WRITE_ARG Arg)
        {
            TExifTag22 ExifTag = new TExifTag22();
            // Reads Arg.ExifInf, including IsThumb, which also selects the write mode below.
            WriteExifTag(ref ExifTag, Arg.ExifInf);

            uint writemode;
            // IsThumb selects write mode 0x02, and anything else gives 0x00. The same flag decides
            // which branch WriteExifTag took, so mode and tags always agree.
            if (true == Arg.ExifInf.IsThumb)
            {
                writemode = 0x02;
            }
            else
            {
                writemode = 0x00;
            }

            // Input and destination bit counts are both fixed at 24, and the Exif-thumbnail flag
            // is always true. Width and height come from ExifInf.OutSize, not from the source
            // image.
            int ret = OutImagebyPlugIn(Arg.Hdl, Arg.InImgPath, Arg.OutImgPath, Arg.ExifInf.OutSize.Width,
                Arg.ExifInf.OutSize.Height, 24, true, Arg.Quality, writemode, ref ExifTag, 24);

            return ret;
        }

        /// <summary>
        /// Write Exif information
        /// </summary>
        /// <param name="dstExifTag">Exif structure for writing</param>
        /// <param name="srcExifInf">Exif information(source)</param>
        private void WriteExifTag(ref TExifTag22 dstExifTag, T_EXIF_INFO srcExifInf)
        {
            // Set fixed value
            InitExifTags(ref dstExifTag);

            // Setting both flags before the branch makes the PictureCD test below succeed.
            // SetPictureCDExifTag then copies true into PictureCD6.
            srcExifInf.IsPictureCD = true;
            srcExifInf.IsPictureCDAfter6 = true;

            // Is it a THUMBNAIL or a SCREEN NAIL ?
            if (false == srcExifInf.IsThumb)
            {
                // ColorSpace and Interoperability Index
                //   Interoperability index = R98 or R03
                //   Color Space            = sRGB or AdobeRGB
                dstExifTag.ColorSpace.YesNo = 0x01;
                // Any non-zero source value selects AdobeRGB with index R03, and zero gives sRGB
                // with R98. ColorSpace is set only after InitExifTags because InitExifTags_zero
                // clears both its YesNo and its TagInfo.
                if (0 != srcExifInf.ColorSpace)
                {
                    // AdobeRGB
                    dstExifTag.ColorSpace.TagInfo = (int)COLOR_SPACE.AdobeRGB;
                    // R03
                    dstExifTag.InteroperabilityIndex = "R03";
                }
                else
                {
                    // sRGB
                    dstExifTag.ColorSpace.TagInfo = (int)COLOR_SPACE.sRGB;
                    // R98
                    dstExifTag.InteroperabilityIndex = "R98";
                }

                // If PictureCD FileFormat
                if (true == srcExifInf.IsPictureCD)
                {
                    // Set PictureCD Tag(XMLACC)
                    SetPictureCDExifTag(ref dstExifTag, srcExifInf);
                }
                else
                {
                    // DateTimeOriginal
                    if (srcExifInf.ExifInfo.m_VDateTimeOriginal.Count > 0)
                        dstExifTag.DateTimeOriginal = srcExifInf.ExifInfo.m_VDateTimeOriginal[0];

                    // DateTimeDigitization
                    if (srcExifInf.ExifInfo.m_VDateTimeDigitized.Count > 0)
                        dstExifTag.DateTimeDigitized = srcExifInf.ExifInfo.m_VDateTimeDigitized[0];
                }

                // External tag

                // ScanFramSeqNum
                EXIF_Info ExifInfo = srcExifInf.ExifInfo;
                // srcExifInf.ExifInfo is dereferenced here without a null check, so it must be set
                // for non-thumbnail writes. These copies run after the PictureCD block, so a
                // non-empty list overwrites values SetPictureCDExifTag set: ScanFramSeqNum from
                // KomaNo, and the resolution pair computed and swapped by CorrectFPXYResol.
                if (ExifInfo.m_VScanFramSeqNum.Count > 0)
                    dstExifTag.ScanFramSeqNum = (ushort)ExifInfo.m_VScanFramSeqNum[0];

                // FocalPlaneXResolution
                if (ExifInfo.m_VFocalPlaneXResolution_n.Count > 0)
                    dstExifTag.FPXResol_bunsi = (uint)ExifInfo.m_VFocalPlaneXResolution_n[0];
                // The _n and _d lists are checked separately. One value of a pair can be replaced
                // while the other keeps its earlier value, and CorrectFPXYResol is not applied
                // again.
                if (ExifInfo.m_VFocalPlaneXResolution_d.Count > 0)
                    dstExifTag.FPXResol_bunbo = (uint)ExifInfo.m_VFocalPlaneXResolution_d[0];

                // FocalPlaneYResolution
                if (ExifInfo.m_VFocalPlaneYResolution_n.Count > 0)
                    dstExifTag.FPYResol_bunsi = (uint)ExifInfo.m_VFocalPlaneYResolution_n[0];
                if (ExifInfo.m_VFocalPlaneYResolution_d.Count > 0)
                    dstExifTag.FPYResol_bunbo = (uint)ExifInfo.m_VFocalPlaneYResolution_d[0];

                // FocalPlaneResolutionUnit
                if (ExifInfo.m_VFocalPlaneResolutionUnit.Count > 0)
                    dstExifTag.ResolutionUnit = (ushort)ExifInfo.m_VFocalPlaneResolutionUnit[0];

            }
            else
            {
                // ColorSpace and Interoperability Index
                //   Interoperability index = THM
                //   Color Space            = sRGB
                dstExifTag.ColorSpace.TagInfo = (int)COLOR_SPACE.sRGB;
                // The thumbnail path sets only TagInfo, so ColorSpace.YesNo stays 0 from
                // InitExifTags_zero. No PictureCD or source-list tags are copied, so those fields
                // keep their defaults.
                dstExifTag.InteroperabilityIndex = "THM";
            }

        }

        /// <summary>
        /// Set the common and fixed value to Exif Tag
        /// </summary>
        /// <param name="dstExifTag">Exif structure</param>
        private void InitExifTags(ref TExifTag22 dstExifTag)
        {
            // Every fixed field is assigned on each call, so the result does not depend on how the
            // caller built the structure.
            dstExifTag.PictureCD6 = false;
            dstExifTag.MetadataVersionNum = "0110";
            dstExifTag.EditTagArray = 1;
            dstExifTag.Make = "ZENROTIX KOKI";
            dstExifTag.ExifVersion = "0220";
            dstExifTag.ResolutionUnit = 0x3;	// cm
            dstExifTag.FPXResol_bunsi = 0x00000000;	// Dummy
            dstExifTag.FPYResol_bunsi = 0x00000000;	// Dummy
            dstExifTag.ImageSource = 0;		// other
            dstExifTag.FilmSize = 0xff;		// other
            dstExifTag.Orientation = 1;		// normal
            // Model must be set before Software and ScannerSoftware, which are built from it
            // below.
            dstExifTag.Model = "EZ Controller";
            dstExifTag.DateTime = " ";
            dstExifTag.IntenedPrintArea = 0;
            dstExifTag.ScanFramSeqNum = 0;
            // Both focal-plane resolution pairs start at 0. They stay 0 only if neither
            // SetPictureCDExifTag nor the source lists replace them.
            dstExifTag.FPXResol_bunbo = 0x00000000;
            dstExifTag.FPXResol_bunsi = 0x00000000;
            dstExifTag.FPYResol_bunbo = 0x00000000;
            dstExifTag.FPYResol_bunsi = 0x00000000;

            dstExifTag.DateTimeOriginal = m_space19;
            dstExifTag.DateTimeDigitized = m_space19;

            string strVersion = CRegAcc.getSystemVer();
            // Software becomes the model name, a space, and the string from
            // CRegAcc.getSystemVer(): "EZ Controller " followed by that version.
            dstExifTag.Software = dstExifTag.Model + " " + strVersion;
            dstExifTag.ScannerSoftware = dstExifTag.Model + " " + strVersion;

            // This is called last, so the optional tags are zeroed after the fixed ones. It also
            // allocates the SubjectArea array that SetPictureCDExifTag fills by index.
            InitExifTags_zero(ref dstExifTag);
        }

        /// <summary>
        /// Zero initialize
        /// </summary>
        /// <param name="dstExifTag">Exif structure</param>
        private void InitExifTags_zero(ref TExifTag22 dstExifTag)
        {
            // Each optional tag pairs a YesNo flag with TagInfo. YesNo 0 marks the tag as absent,
            // and SetPictureCDExifTag sets it to 1 only when a source value exists.
            dstExifTag.BrightnessValue_bunsi.YesNo = 0x00;
            dstExifTag.BrightnessValue_bunsi.TagInfo = 0;
            dstExifTag.BrightnessValue_bunbo.YesNo = 0x00;
            dstExifTag.BrightnessValue_bunbo.TagInfo = 0;
            dstExifTag.SubjectDistance_bunsi.YesNo = 0x00;
            dstExifTag.SubjectDistance_bunsi.TagInfo = 0x00000000;
            dstExifTag.SubjectDistance_bunbo.YesNo = 0x00;
            dstExifTag.SubjectDistance_bunbo.TagInfo = 0x00000000;
            dstExifTag.LightSource.YesNo = 0x00;
            dstExifTag.LightSource.TagInfo = 0;
            dstExifTag.Flash.YesNo = 0x00;
            dstExifTag.Flash.TagInfo = 0;
            dstExifTag.FocalLength_bunsi.YesNo = 0x00;
            dstExifTag.FocalLength_bunsi.TagInfo = 0x00000000;
            dstExifTag.FocalLength_bunbo.YesNo = 0x00;
            dstExifTag.FocalLength_bunbo.TagInfo = 0x00000000;
            dstExifTag.UserComment.YesNo = 0x00;
            dstExifTag.UserComment.TagInfo = "";
            dstExifTag.SubjectLocation_x.YesNo = 0x00;
            dstExifTag.SubjectLocation_x.TagInfo = 0;
            dstExifTag.SubjectLocation_y.YesNo = 0x00;
            dstExifTag.SubjectLocation_y.TagInfo = 0;
            dstExifTag.CustomRendered.YesNo = 0x00;
            dstExifTag.CustomRendered.TagInfo = 0;
            dstExifTag.WhiteBalance.YesNo = 0x00;
            dstExifTag.WhiteBalance.TagInfo = 0;
            dstExifTag.DigitalZoomRatio_bunsi.YesNo = 0x00;
            dstExifTag.DigitalZoomRatio_bunsi.TagInfo = 0x00000000;
            dstExifTag.DigitalZoomRatio_bunbo.YesNo = 0x00;
            dstExifTag.DigitalZoomRatio_bunbo.TagInfo = 0x00000000;
            dstExifTag.FocalLengthIn35mmFilm.YesNo = 0x00;
            dstExifTag.FocalLengthIn35mmFilm.TagInfo = 0;
            dstExifTag.SceneCaptureType.YesNo = 0x00;
            dstExifTag.SceneCaptureType.TagInfo = 0;
            dstExifTag.GainControl.YesNo = 0x00;
            dstExifTag.GainControl.TagInfo = 0;
            dstExifTag.Contrast.YesNo = 0x00;
            dstExifTag.Contrast.TagInfo = 0;
            dstExifTag.Saturation.YesNo = 0x00;
            dstExifTag.Sharpness.TagInfo = 0;
            dstExifTag.SubjectDistanceRange.YesNo = 0x00;
            dstExifTag.SubjectDistanceRange.TagInfo = 0;
            dstExifTag.ImageUniqueID.YesNo = 0x00;
            dstExifTag.ImageUniqueID.TagInfo = "";
            dstExifTag.FilmProductCode.YesNo = 0x00;
            dstExifTag.FilmProductCode.TagInfo = "";
            dstExifTag.CameraOwnerID.YesNo = 0x00;
            dstExifTag.CameraOwnerID.TagInfo = "";
            dstExifTag.GroupCaption.YesNo = 0x00;
            dstExifTag.GroupCaption.TagInfo = "";
            dstExifTag.OrderID.YesNo = 0x00;
            dstExifTag.OrderID.TagInfo = "";
            dstExifTag.FilmCategory.YesNo = 0x00;
            dstExifTag.FilmCategory.TagInfo = 0;
            dstExifTag.FilmgenCode.YesNo = 0x00;
            dstExifTag.FilmgenCode.TagInfo = "";
            dstExifTag.Magnification_bunsi.YesNo = 0x00;
            dstExifTag.Magnification_bunsi.TagInfo = 0;
            dstExifTag.Magnification_bunbo.YesNo = 0x00;
            dstExifTag.Magnification_bunbo.TagInfo = 0;
            dstExifTag.SubjectArea.YesNo = 0x00;
            dstExifTag.SubjectArea.Cnt = 0;
            // A new four-element array is allocated on every call. At most four SubjectArea values
            // fit into it.
            dstExifTag.SubjectArea.TagInfo = new ushort[4];
            dstExifTag.SubjectArea.TagInfo[0] = 0;
            dstExifTag.SubjectArea.TagInfo[1] = 0;
            dstExifTag.SubjectArea.TagInfo[2] = 0;
            dstExifTag.SubjectArea.TagInfo[3] = 0;
            // ColorSpace is cleared here as well. This is why WriteExifTag assigns it only after
            // InitExifTags returns.
            dstExifTag.ColorSpace.YesNo = 0x00;
            dstExifTag.ColorSpace.TagInfo = 0;
        }

        /// <summary>
        /// Set Exif tags for PictureCD format
        /// </summary>
        /// <param name="dstExifTag">Exif structure</param>
        /// <param name="srcExifInf">Exif information(source)</param>
        private void SetPictureCDExifTag(ref TExifTag22 dstExifTag, T_EXIF_INFO srcExifInf)
        {
            // PictureCD6 replaces the false set by InitExifTags. ScanFramSeqNum taken from KomaNo
            // may still be overwritten in WriteExifTag from the source list.
            dstExifTag.PictureCD6 = srcExifInf.IsPictureCDAfter6;
            dstExifTag.FilmSize = srcExifInf.FilmSize;
            dstExifTag.ScanFramSeqNum = srcExifInf.KomaNo;

            // Maps source codes to Exif orientation values: 1 gives 8, 3 gives 6, 2 gives 3. 0 and
            // any other value give 1, the same default InitExifTags set.
            switch (srcExifInf.Orientation)
            {
                case 1: dstExifTag.Orientation = 8; break;
                case 3: dstExifTag.Orientation = 6; break;
                case 2: dstExifTag.Orientation = 3; break;
                case 0:
                default: dstExifTag.Orientation = 1; break;
            }

            // The local time at the moment of writing, in 19 characters as year:month:day
            // hour:minute:second. Each field is zero-padded, so month 3 becomes "03" and the year
            // always has four digits.
            DateTime oDateTime = DateTime.Now;
            string str = oDateTime.Year.ToString("d4") + ":" +
                oDateTime.Month.ToString("d2") + ":" +
                oDateTime.Day.ToString("d2") + " " +
                oDateTime.Hour.ToString("d2") + ":" +
                oDateTime.Minute.ToString("d2") + ":" +
                oDateTime.Second.ToString("d2");

            dstExifTag.DateTime = str;

            EXIF_Info exifInfo = (EXIF_Info)srcExifInf.ExifInfo;

            // Conv to UINT
            dstExifTag.FPXResol_bunsi = (uint)(srcExifInf.OutSize.Width * (1000) * (10));	// * 1000 * 10 (10cm)
            // With OutSize.Width 3000 the value above is 30,000,000 over FilmCM.Width. The product
            // is computed in int before the cast to uint, so it stays exact only for widths up to
            // 214748.
            dstExifTag.FPXResol_bunbo = (uint)srcExifInf.FilmCM.Width;

            dstExifTag.FPYResol_bunsi = (uint)(srcExifInf.OutSize.Height * (1000) * (10));	// * 1000 * 10 (10cm)
            dstExifTag.FPYResol_bunbo = (uint)srcExifInf.FilmCM.Height;

            // The swap applies only to the values just computed. Values later copied from the
            // FocalPlane lists in WriteExifTag are not passed through it.
            CorrectFPXYResol(
                ref dstExifTag.FPXResol_bunsi, ref dstExifTag.FPYResol_bunsi,
                ref dstExifTag.FPXResol_bunbo, ref dstExifTag.FPYResol_bunbo);

            // When ExifInfo is null, every source-list tag is skipped. Those tags keep the
            // defaults from InitExifTags and InitExifTags_zero.
            if (null != exifInfo)
            {
                // Each tag from here on copies only element 0 of its list. An empty list leaves
                // the earlier value in place, and for flagged tags it leaves YesNo at 0.
                if (exifInfo.m_VImageSource.Count > 0)
                    dstExifTag.ImageSource = (ushort)exifInfo.m_VImageSource[0];

                // The date strings replace the 19-space defaults only when the source lists are
                // non-empty.
                if (exifInfo.m_VDateTimeOriginal.Count > 0)
                    dstExifTag.DateTimeOriginal = exifInfo.m_VDateTimeOriginal[0];

                if (exifInfo.m_VDateTimeDigitized.Count > 0)
                    dstExifTag.DateTimeDigitized = exifInfo.m_VDateTimeDigitized[0];

                if (exifInfo.m_VBrightnessValue_n.Count > 0)
                {
                    // YesNo is set to 1 only when the list has a value, so the plug-in receives a
                    // flagged tag only for data that actually came from the source.
                    dstExifTag.BrightnessValue_bunsi.YesNo = 0x01;
                    dstExifTag.BrightnessValue_bunsi.TagInfo = (int)exifInfo.m_VBrightnessValue_n[0];
                }

                if (exifInfo.m_VBrightnessValue_d.Count > 0)
                {
                    dstExifTag.BrightnessValue_bunbo.YesNo = 0x01;
                    dstExifTag.BrightnessValue_bunbo.TagInfo = (int)exifInfo.m_VBrightnessValue_d[0];
                }

                if (exifInfo.m_VSubjectDistance_n.Count > 0)
                {
                    dstExifTag.SubjectDistance_bunsi.YesNo = 0x01;
                    dstExifTag.SubjectDistance_bunsi.TagInfo = exifInfo.m_VSubjectDistance_n[0];
                }

                if (exifInfo.m_VSubjectDistance_d.Count > 0)
                {
                    dstExifTag.SubjectDistance_bunbo.YesNo = 0x01;
                    dstExifTag.SubjectDistance_bunbo.TagInfo = exifInfo.m_VSubjectDistance_d[0];
                }

                if (exifInfo.m_VLightSource.Count > 0)
                {
                    dstExifTag.LightSource.YesNo = 0x01;
                    dstExifTag.LightSource.TagInfo = (ushort)exifInfo.m_VLightSource[0];
                }

                if (exifInfo.m_VFlash.Count > 0)
                {
                    dstExifTag.Flash.YesNo = 0x01;
                    dstExifTag.Flash.TagInfo = (ushort)exifInfo.m_VFlash[0];
                }

                if (exifInfo.m_VFocalLength_n.Count > 0)
                {
                    dstExifTag.FocalLength_bunsi.YesNo = 0x01;
                    dstExifTag.FocalLength_bunsi.TagInfo = exifInfo.m_VFocalLength_n[0];
                }

                if (exifInfo.m_VFocalLength_d.Count > 0)
                {
                    dstExifTag.FocalLength_bunbo.YesNo = 0x01;
                    dstExifTag.FocalLength_bunbo.TagInfo = exifInfo.m_VFocalLength_d[0];
                }

                if (exifInfo.m_VUserComment.Count > 0)
                {
                    dstExifTag.UserComment.YesNo = 0x01;
                    dstExifTag.UserComment.TagInfo = exifInfo.m_VUserComment[0];
                }

                if (exifInfo.m_VSubjectLocation_x.Count > 0)
                {
                    dstExifTag.SubjectLocation_x.YesNo = 0x01;
                    dstExifTag.SubjectLocation_x.TagInfo = (ushort)exifInfo.m_VSubjectLocation_x[0];
                }

                if (exifInfo.m_VSubjectLocation_y.Count > 0)
                {
                    dstExifTag.SubjectLocation_y.YesNo = 0x01;
                    dstExifTag.SubjectLocation_y.TagInfo = (ushort)exifInfo.m_VSubjectLocation_y[0];
                }

                if (exifInfo.m_VCustomRedered.Count > 0)
                {
                    dstExifTag.CustomRendered.YesNo = 0x01;
                    dstExifTag.CustomRendered.TagInfo = (ushort)exifInfo.m_VCustomRedered[0];
                }

                if (exifInfo.m_VWhiteBalance.Count > 0)
                {
                    dstExifTag.WhiteBalance.YesNo = 0x01;
                    dstExifTag.WhiteBalance.TagInfo = (ushort)exifInfo.m_VWhiteBalance[0];
                }

                if (exifInfo.m_VDigitalZoomRatio_n.Count > 0)
                {
                    dstExifTag.DigitalZoomRatio_bunsi.YesNo = 0x01;
                    dstExifTag.DigitalZoomRatio_bunsi.TagInfo = exifInfo.m_VDigitalZoomRatio_n[0];
                }

                if (exifInfo.m_VDigitalZoomRatio_d.Count > 0)
                {
                    dstExifTag.DigitalZoomRatio_bunbo.YesNo = 0x01;
                    dstExifTag.DigitalZoomRatio_bunbo.TagInfo = exifInfo.m_VDigitalZoomRatio_d[0];
                }

                if (exifInfo.m_VFocalLengthIn35mmFilm.Count > 0)
                {
                    dstExifTag.FocalLengthIn35mmFilm.YesNo = 0x01;
                    dstExifTag.FocalLengthIn35mmFilm.TagInfo = (ushort)exifInfo.m_VFocalLengthIn35mmFilm[0];
                }

                if (exifInfo.m_VSceneCaptureType.Count > 0)
                {
                    dstExifTag.SceneCaptureType.YesNo = 0x01;
                    dstExifTag.SceneCaptureType.TagInfo = (ushort)exifInfo.m_VSceneCaptureType[0];
                }

                if (exifInfo.m_VGainControl.Count > 0)
                {
                    dstExifTag.GainControl.YesNo = 0x01;
                    dstExifTag.GainControl.TagInfo = (ushort)exifInfo.m_VGainControl[0];
                }

                if (exifInfo.m_VContrast.Count > 0)
                {
                    dstExifTag.Contrast.YesNo = 0x01;
                    dstExifTag.Contrast.TagInfo = (ushort)exifInfo.m_VContrast[0];
                }

                if (exifInfo.m_VSaturation.Count > 0)
                {
                    dstExifTag.Saturation.YesNo = 0x01;
                    dstExifTag.Saturation.TagInfo = (ushort)exifInfo.m_VSaturation[0];
                }

                if (exifInfo.m_VSharpness.Count > 0)
                {
                    dstExifTag.Sharpness.YesNo = 0x01;
                    dstExifTag.Sharpness.TagInfo = (ushort)exifInfo.m_VSharpness[0];
                }

                if (exifInfo.m_VSubjectDistanceRange.Count > 0)
                {
                    dstExifTag.SubjectDistanceRange.YesNo = 0x01;
                    dstExifTag.SubjectDistanceRange.TagInfo = (ushort)exifInfo.m_VSubjectDistanceRange[0];
                }

                if (exifInfo.m_VImageUniqueID.Count > 0)
                {
                    dstExifTag.ImageUniqueID.YesNo = 0x01;
                    dstExifTag.ImageUniqueID.TagInfo = exifInfo.m_VImageUniqueID[0];
                }

                if (exifInfo.m_VFilmProductCode.Count > 0)
                {
                    dstExifTag.FilmProductCode.YesNo = 0x01;
                    dstExifTag.FilmProductCode.TagInfo = exifInfo.m_VFilmProductCode[0];
                }

                if (exifInfo.m_VCameraOwnerID.Count > 0)
                {
                    dstExifTag.CameraOwnerID.YesNo = 0x01;
                    dstExifTag.CameraOwnerID.TagInfo = exifInfo.m_VCameraOwnerID[0];
                }

                if (exifInfo.m_VGroupCaption.Count > 0)
                {
                    dstExifTag.GroupCaption.YesNo = 0x01;
                    dstExifTag.GroupCaption.TagInfo = exifInfo.m_VGroupCaption[0];
                }

                if (exifInfo.m_VOrderID.Count > 0)
                {
                    dstExifTag.OrderID.YesNo = 0x01;
                    dstExifTag.OrderID.TagInfo = exifInfo.m_VOrderID[0];
                }

                if (exifInfo.m_VFilmCategory.Count > 0)
                {
                    dstExifTag.FilmCategory.YesNo = 0x01;
                    dstExifTag.FilmCategory.TagInfo = (ushort)exifInfo.m_VFilmCategory[0];
                }

                if (exifInfo.m_VFilmgencode.Count > 0)
                {
                    dstExifTag.FilmgenCode.YesNo = 0x01;
                    dstExifTag.FilmgenCode.TagInfo = exifInfo.m_VFilmgencode[0];
                }

                if (exifInfo.m_VMagnigication_n.Count > 0)
                {
                    dstExifTag.Magnification_bunsi.YesNo = 0x1;
                    dstExifTag.Magnification_bunsi.TagInfo = exifInfo.m_VMagnigication_n[0];
                }

                if (exifInfo.m_VMagnigication_d.Count > 0)
                {
                    dstExifTag.Magnification_bunbo.YesNo = 0x1;
                    dstExifTag.Magnification_bunbo.TagInfo = exifInfo.m_VMagnigication_d[0];
                }

                // More than four SubjectArea entries overrun the four-slot array and throw, as
                // does a failing cast. The catch logs the message, exception type and stack trace
                // and writes the log out. The write then continues with YesNo and Cnt still 0,
                // even though some slots were already filled.
                try
                {
                    if (exifInfo.m_VSubjectArea.Count > 0)
                    {
                        for (int i = 0; i < exifInfo.m_VSubjectArea.Count; i++)
                        {
                            dstExifTag.SubjectArea.TagInfo[i] = (ushort)exifInfo.m_VSubjectArea[i];
                        }
                        dstExifTag.SubjectArea.YesNo = 0x01;
                        // Cnt records how many values were copied, from 1 to 4 when no exception
                        // occurs.
                        dstExifTag.SubjectArea.Cnt = exifInfo.m_VSubjectArea.Count;
                    }
                }
                catch (Exception e)
                {
                    CCommonLog.outimageCreateLog.LogToMemory(0, "SetPictureCDExifTag() Parameter Error" + e.Message + " : " + e.GetType().ToString());
                    CCommonLog.putLogStackTrace(CCommonLog.outimageCreateLog, e.StackTrace);
                    CCommonLog.outimageCreateLog.FileOut();
                }
            }
        }

        /// <summary>
        /// Swaps the two _bunbo values when needed, so the axis with the larger _bunsi also has the
        /// larger or equal _bunbo. Example: OutSize 3000x2000 gives BunsiX 30,000,000 and BunsiY
        /// 20,000,000, and FilmCM 24x36 gives BunboX 24 and BunboY 36. XmaxSel is then set, and the
        /// _bunbo values become 36 and 24.
        /// </summary>
        private void CorrectFPXYResol(ref UInt32 BunsiX, ref UInt32 BunsiY, ref UInt32 BunboX, ref UInt32 BunboY)
        {
            bool XmaxSel = false;
            if (BunsiX > BunsiY)
            {
                if (BunboX < BunboY)
                {
                    XmaxSel = true;
                }

            }
            else	// (BunsiX <= BunsiY)
            {
                // Equal _bunsi values reach this branch, so a tie puts the larger _bunbo on Y.
                if (BunboX > BunboY)
                {
                    XmaxSel = true;
                }
            }
            // Only the _bunbo pair is exchanged. The _bunsi values are never changed even though
            // they are passed by ref.
            if (XmaxSel)
            {
                UInt32 tmp;
                tmp = BunboX;
                BunboX = BunboY;
                BunboY = tmp;
            }
        }
    }
}
