using ZENROTIX.Controller.Common.XMLACC;
using ZENROTIX.Controller.ManageQueue;
using System.Collections.Generic;

namespace ZENROTIX.OutImageCreate
{
    /// <summary>
    /// Output-image creator for the LormeRia model; it differs from the base only in which
    /// compositor it builds.
    /// </summary>
    public class OutImageCreate_LormeRia : OutImageCreate
    {
        public OutImageCreate_LormeRia(ManageQueueBuffer QueueBuffer)
            : base(QueueBuffer)
        {
        }


        /// <summary>
        /// Factory hook called by the base creator: every index composite for this model goes
        /// through CompositeImage_LormeRiaIndex, with all arguments passed unchanged.
        /// </summary>
        protected override CompositeImage IntialCompositeClass(Print_Info prnInf, Paper_Info paperInf,
          CONFIGXML strConfig, Piece_Info pcInf, CompositeImage.PrintNum prntNum, CompositeImage.TitleStr str, CompositeImage.IndexDate date,
          CompositeImage.LabelIndexFileInfo lblFileInfo, Printers_Info printerInf, PRINTERPROFILEINFOXML PProfile, PrintCH_Settings printCHxml,
          string stLogoFilePath, APSFilm_Mag_Info apsInfo, int totalPrnNum, int printNum, List<Created_Image> totalCreateImage,
          T_CPIndexPieceInfo CPIndexPieceInfo, string OrderID)
        {
            return (new CompositeImage_LormeRiaIndex(
                prnInf, paperInf, strConfig, pcInf, prntNum, str, date, lblFileInfo, printerInf, PProfile, printCHxml,
                stLogoFilePath, apsInfo, totalPrnNum, printNum, totalCreateImage, CPIndexPieceInfo, OrderID));
        }

    }
}
