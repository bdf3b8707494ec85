/*
 * Writes a color-management file reference into the first frame's CMS settings of the ICCS object,
 * using the native profile library. SetCMS opens a profile handle and goes on only if a profile
 * exists and the embedded-profile setting is nonzero. It then takes the CMS file either from the
 * configuration (setting 2 or more) or from the native DoEmbedProfile call (setting 1). When a
 * file name results, it makes sure the nested lists hold a first element and writes the file into
 * them. The handle is ended on both paths.
 */
using ZENROTIX.Controller.ManageOrder;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using ZENROTIX.Controller.Common;


namespace manageOrder.ManageOrderProc
{
    public static class CreateFullScanImage

    {

        [DllImport("TALMEVEXProfileIF.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr TALMEVEXProfileInitialize();

        [DllImport("TALMEVEXProfileIF.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool DoesProfileExist(IntPtr TALMEVEXProfile);

        [DllImport("TALMEVEXProfileIF.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void TALMEVEXProfileEnd(IntPtr TALMEVEXProfile);

        /// <summary>
        /// szCmsFile is marshaled as an ANSI string buffer in both directions, and the caller gives
        /// it 256 characters of capacity for the native side to fill.
        /// </summary>
        [DllImport("TALMEVEXProfileIF.dll", EntryPoint = "DoEmbedProfile", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Int32 DoEmbedProfile(IntPtr hProfile, String szImgPath, UInt32 Frame_No_InOrder,
            UInt32 WorkColorSpace, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr, SizeConst = 256)] StringBuilder szCmsFile);

        public static void SetCMS(ref ZENROTIX.Controller.Common.XMLACC.ICCS iccs, string Order_ID, UInt32 Frame_No_InOrder, ZENROTIX.Controller.Common.XMLACC.CONFIGXML configXml)
        {
            UInt32 EmbbededProfileSetting = configXml.m_FImgProcParam_Settings.m_FColor_Management.m_FEmbbededProfileSetting;

            // This handle is passed to TALMEVEXProfileEnd at the end whether or not the embedding
            // branch runs.
            IntPtr hProfile = TALMEVEXProfileInitialize();
            if (DoesProfileExist(hProfile) && (EmbbededProfileSetting != 0))
            {
                string CmsFile = string.Empty;
                uint WorkColorSpace = configXml.m_FImgProcParam_Settings.m_FColor_Management.m_FWorkColorSpaceSetting;

                if (EmbbededProfileSetting >= 2)
                {
                    if (configXml.m_FImgProcParam_Settings.m_FColor_Management.m_VEPCustomData_Info != null)
                    {
                        // Uses the color space of the first custom entry whose nonzero number
                        // equals the configured table number; with no match, the work color space
                        // setting from the configuration stays.
                        for (int i = 0; i < configXml.m_FImgProcParam_Settings.m_FColor_Management.m_VEPCustomData_Info.Count; i++)
                        {
                            uint CustomColor_num = configXml.m_FImgProcParam_Settings.m_FColor_Management.m_FCustom2WkColor_CMSTble_Num;
                            if ((configXml.m_FImgProcParam_Settings.m_FColor_Management.m_VEPCustomData_Info[i].m_FEPC_Num != 0) && (CustomColor_num == configXml.m_FImgProcParam_Settings.m_FColor_Management.m_VEPCustomData_Info[i].m_FEPC_Num))
                            {
                                WorkColorSpace = configXml.m_FImgProcParam_Settings.m_FColor_Management.m_VEPCustomData_Info[i].m_FEPC_ColorSpaceSetting;
                                break;
                            }
                        }
                    }
                    if (configXml.m_FImgProcParam_Settings.m_FColor_Management.m_VEPC_FileNamePath != null)
                    {
                       // The path joins the first configured file name to the directory three
                       // levels above the process's current working directory, not the location of
                       // the executable.
                       CmsFile  =System.IO.Path.GetFullPath("..\\..\\..")+System.IO.Path.DirectorySeparatorChar+ configXml.m_FImgProcParam_Settings.m_FColor_Management.m_VEPC_FileNamePath[0];
                    }
                }
                else
                {
                    StringBuilder szCmsFile = new StringBuilder(256);

                    // Reads the first source image of the first frame's first image info, so those
                    // lists must already hold elements when this branch runs.
                    DoEmbedProfile(hProfile, iccs.m_VFramPara[0].m_VImgInf[0].m_VSrcImg[0], Frame_No_InOrder, WorkColorSpace, szCmsFile);
                    CmsFile = szCmsFile.ToString();
                }
                // An empty result, whether from the configuration or from the native call, leaves
                // iccs unchanged.
                if (!string.IsNullOrEmpty(CmsFile))
                {
                    // Each list gets one default element if it is empty, so the index-0 writes
                    // below cannot go out of range.
                    if (iccs.m_VFramPara.Count == 0)
                    {
                        iccs.m_VFramPara.Add(new ZENROTIX.Controller.Common.XMLACC.FramPara());
                    }
                    if (iccs.m_VFramPara[0].m_VCmsInf.Count == 0)
                    {
                        iccs.m_VFramPara[0].m_VCmsInf.Add(new ZENROTIX.Controller.Common.XMLACC.CmsInf());
                    }
                    if (iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsSW.Count == 0)
                    {
                        iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsSW.Add(0);
                    }
                    if (iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsDatFlg.Count == 0)
                    {
                        iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsDatFlg.Add(0);
                    }
                    if (iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsDat.Count == 0)
                    {
                        iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsDat.Add(string.Empty);
                    }

                    iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsSW[0] = 1;
                    iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsDatFlg[0] = 0;
                    // The data list is cleared before the add, so it ends with exactly one entry:
                    // the chosen file.
                    iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsDat.Clear();
                    iccs.m_VFramPara[0].m_VCmsInf[0].m_VCmsDat.Add(CmsFile);
                }
            }
            TALMEVEXProfileEnd(hProfile);
        }
    }
}
