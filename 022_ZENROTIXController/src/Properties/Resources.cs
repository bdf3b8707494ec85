using System.Drawing;
using System.Globalization;
using System.Resources;

namespace OperationScreen.Properties
{
    /// <summary>
    /// The operation screen's images (Properties/Resources.resx, embedded as
    /// OperationScreen.Properties.Resources.resources). The files under Resources/ are blank
    /// placeholders: an icon, a button face and a background tile.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("OperationScreen.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap BK_OrderCtrl_InProcess { get { return (Bitmap)ResourceManager.GetObject("BK_OrderCtrl_InProcess", resourceCulture); } }
        internal static Bitmap BK_OrderCtrl_InProcess5 { get { return (Bitmap)ResourceManager.GetObject("BK_OrderCtrl_InProcess5", resourceCulture); } }
        internal static Bitmap BK_OrderCtrl_Result2 { get { return (Bitmap)ResourceManager.GetObject("BK_OrderCtrl_Result2", resourceCulture); } }
        internal static Bitmap BK_OrderCtrl_Result5 { get { return (Bitmap)ResourceManager.GetObject("BK_OrderCtrl_Result5", resourceCulture); } }
        internal static Bitmap BTN_20061129_down { get { return (Bitmap)ResourceManager.GetObject("BTN_20061129_down", resourceCulture); } }
        internal static Bitmap BTN_20061129_up { get { return (Bitmap)ResourceManager.GetObject("BTN_20061129_up", resourceCulture); } }
        internal static Bitmap BTN_Change_N { get { return (Bitmap)ResourceManager.GetObject("BTN_Change_N", resourceCulture); } }
        internal static Bitmap BTN_Change_P { get { return (Bitmap)ResourceManager.GetObject("BTN_Change_P", resourceCulture); } }
        internal static Bitmap BTN_Change_S { get { return (Bitmap)ResourceManager.GetObject("BTN_Change_S", resourceCulture); } }
        internal static Bitmap BTN_Clear_N { get { return (Bitmap)ResourceManager.GetObject("BTN_Clear_N", resourceCulture); } }
        internal static Bitmap BTN_Clear_RED_N { get { return (Bitmap)ResourceManager.GetObject("BTN_Clear_RED_N", resourceCulture); } }
        internal static Bitmap BTN_Clear_RED_P { get { return (Bitmap)ResourceManager.GetObject("BTN_Clear_RED_P", resourceCulture); } }
        internal static Bitmap BTN_DELETE_Gray { get { return (Bitmap)ResourceManager.GetObject("BTN_DELETE_Gray", resourceCulture); } }
        internal static Bitmap BTN_DELETE_N { get { return (Bitmap)ResourceManager.GetObject("BTN_DELETE_N", resourceCulture); } }
        internal static Bitmap BTN_DELETE_P { get { return (Bitmap)ResourceManager.GetObject("BTN_DELETE_P", resourceCulture); } }
        internal static Bitmap BTN_F_N { get { return (Bitmap)ResourceManager.GetObject("BTN_F_N", resourceCulture); } }
        internal static Bitmap BTN_F_P { get { return (Bitmap)ResourceManager.GetObject("BTN_F_P", resourceCulture); } }
        internal static Bitmap BTN_Interrrupt { get { return (Bitmap)ResourceManager.GetObject("BTN_Interrrupt", resourceCulture); } }
        internal static Bitmap BTN_Interrrupt_Gray { get { return (Bitmap)ResourceManager.GetObject("BTN_Interrrupt_Gray", resourceCulture); } }
        internal static Bitmap BTN_LOCK_N { get { return (Bitmap)ResourceManager.GetObject("BTN_LOCK_N", resourceCulture); } }
        internal static Bitmap BTN_LOCK_P { get { return (Bitmap)ResourceManager.GetObject("BTN_LOCK_P", resourceCulture); } }
        internal static Bitmap BTN_Pause_N { get { return (Bitmap)ResourceManager.GetObject("BTN_Pause_N", resourceCulture); } }
        internal static Bitmap BTN_Play_N { get { return (Bitmap)ResourceManager.GetObject("BTN_Play_N", resourceCulture); } }
        internal static Bitmap BTN_Play_Pause_Gray { get { return (Bitmap)ResourceManager.GetObject("BTN_Play_Pause_Gray", resourceCulture); } }
        internal static Bitmap BTN_Play_Pause_N { get { return (Bitmap)ResourceManager.GetObject("BTN_Play_Pause_N", resourceCulture); } }
        internal static Bitmap BTN_Play_Pause_P { get { return (Bitmap)ResourceManager.GetObject("BTN_Play_Pause_P", resourceCulture); } }
        internal static Bitmap BTN_Reorder_Gray { get { return (Bitmap)ResourceManager.GetObject("BTN_Reorder_Gray", resourceCulture); } }
        internal static Bitmap BTN_Reorder_N { get { return (Bitmap)ResourceManager.GetObject("BTN_Reorder_N", resourceCulture); } }
        internal static Bitmap BTN_Reorder_P { get { return (Bitmap)ResourceManager.GetObject("BTN_Reorder_P", resourceCulture); } }
        internal static Bitmap BTN_Search_N { get { return (Bitmap)ResourceManager.GetObject("BTN_Search_N", resourceCulture); } }
        internal static Bitmap BTN_Search_P { get { return (Bitmap)ResourceManager.GetObject("BTN_Search_P", resourceCulture); } }
        internal static Bitmap BTN_Select_All_Minus { get { return (Bitmap)ResourceManager.GetObject("BTN_Select_All_Minus", resourceCulture); } }
        internal static Bitmap BTN_Select_All_Plus { get { return (Bitmap)ResourceManager.GetObject("BTN_Select_All_Plus", resourceCulture); } }
        internal static Bitmap BTN_mediaout_down { get { return (Bitmap)ResourceManager.GetObject("BTN_mediaout_down", resourceCulture); } }
        internal static Bitmap BTN_mediaout_up { get { return (Bitmap)ResourceManager.GetObject("BTN_mediaout_up", resourceCulture); } }
        internal static Bitmap ICON_LIST_Alarm { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Alarm", resourceCulture); } }
        internal static Bitmap ICON_LIST_AlarmR { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_AlarmR", resourceCulture); } }
        internal static Bitmap ICON_LIST_AlarmR_att { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_AlarmR_att", resourceCulture); } }
        internal static Bitmap ICON_LIST_AlarmR_err { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_AlarmR_err", resourceCulture); } }
        internal static Bitmap ICON_LIST_AlarmR_sel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_AlarmR_sel", resourceCulture); } }
        internal static Bitmap ICON_LIST_Alarm_att { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Alarm_att", resourceCulture); } }
        internal static Bitmap ICON_LIST_Alarm_err { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Alarm_err", resourceCulture); } }
        internal static Bitmap ICON_LIST_Alarm_sel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Alarm_sel", resourceCulture); } }
        internal static Bitmap ICON_LIST_Group { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Group", resourceCulture); } }
        internal static Bitmap ICON_LIST_Group_att { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Group_att", resourceCulture); } }
        internal static Bitmap ICON_LIST_Group_err { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Group_err", resourceCulture); } }
        internal static Bitmap ICON_LIST_Group_sel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Group_sel", resourceCulture); } }
        internal static Bitmap ICON_LIST_LOCK { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_LOCK", resourceCulture); } }
        internal static Bitmap ICON_LIST_NoPriority { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_NoPriority", resourceCulture); } }
        internal static Bitmap ICON_LIST_NoPriority_att { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_NoPriority_att", resourceCulture); } }
        internal static Bitmap ICON_LIST_NoPriority_err { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_NoPriority_err", resourceCulture); } }
        internal static Bitmap ICON_LIST_NoPriority_sel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_NoPriority_sel", resourceCulture); } }
        internal static Bitmap ICON_LIST_PI_Index_Att { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PI_Index_Att", resourceCulture); } }
        internal static Bitmap ICON_LIST_PI_Index_Err { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PI_Index_Err", resourceCulture); } }
        internal static Bitmap ICON_LIST_PI_Index_N { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PI_Index_N", resourceCulture); } }
        internal static Bitmap ICON_LIST_PI_Index_Sel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PI_Index_Sel", resourceCulture); } }
        internal static Bitmap ICON_LIST_PI_Price_Att { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PI_Price_Att", resourceCulture); } }
        internal static Bitmap ICON_LIST_PI_Price_Err { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PI_Price_Err", resourceCulture); } }
        internal static Bitmap ICON_LIST_PI_Price_N { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PI_Price_N", resourceCulture); } }
        internal static Bitmap ICON_LIST_PI_Price_Sel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PI_Price_Sel", resourceCulture); } }
        internal static Bitmap ICON_LIST_PriorityG_exp { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PriorityG_exp", resourceCulture); } }
        internal static Bitmap ICON_LIST_PriorityG_exp_att { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PriorityG_exp_att", resourceCulture); } }
        internal static Bitmap ICON_LIST_PriorityG_exp_err { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PriorityG_exp_err", resourceCulture); } }
        internal static Bitmap ICON_LIST_PriorityG_exp_sel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PriorityG_exp_sel", resourceCulture); } }
        internal static Bitmap ICON_LIST_PriorityG_fast { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PriorityG_fast", resourceCulture); } }
        internal static Bitmap ICON_LIST_PriorityG_fast_att { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PriorityG_fast_att", resourceCulture); } }
        internal static Bitmap ICON_LIST_PriorityG_fast_err { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PriorityG_fast_err", resourceCulture); } }
        internal static Bitmap ICON_LIST_PriorityG_fast_sel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PriorityG_fast_sel", resourceCulture); } }
        internal static Bitmap ICON_LIST_PriorityG_slow { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PriorityG_slow", resourceCulture); } }
        internal static Bitmap ICON_LIST_PriorityG_slow_att { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PriorityG_slow_att", resourceCulture); } }
        internal static Bitmap ICON_LIST_PriorityG_slow_err { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PriorityG_slow_err", resourceCulture); } }
        internal static Bitmap ICON_LIST_PriorityG_slow_sel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_PriorityG_slow_sel", resourceCulture); } }
        internal static Bitmap ICON_LIST_ReservePriority { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_ReservePriority", resourceCulture); } }
        internal static Bitmap ICON_LIST_ReservePriority_att { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_ReservePriority_att", resourceCulture); } }
        internal static Bitmap ICON_LIST_ReservePriority_err { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_ReservePriority_err", resourceCulture); } }
        internal static Bitmap ICON_LIST_ReservePriority_sel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_ReservePriority_sel", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_Reserve { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_Reserve", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_Reserve_att { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_Reserve_att", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_Reserve_err { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_Reserve_err", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_Reserve_sel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_Reserve_sel", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_Trash_Att { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_Trash_Att", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_Trash_Err { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_Trash_Err", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_Trash_N { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_Trash_N", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_Trash_Result { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_Trash_Result", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_Trash_Sel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_Trash_Sel", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_Trash_Unsel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_Trash_Unsel", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_error { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_error", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_error_att { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_error_att", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_error_err { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_error_err", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_error_result { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_error_result", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_error_sel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_error_sel", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_error_unsel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_error_unsel", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_proc { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_proc", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_proc_att { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_proc_att", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_proc_err { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_proc_err", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_proc_sel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_proc_sel", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_read { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_read", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_read_att { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_read_att", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_read_err { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_read_err", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_read_sel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_read_sel", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_stop { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_stop", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_stop_att { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_stop_att", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_stop_err { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_stop_err", resourceCulture); } }
        internal static Bitmap ICON_LIST_Status_stop_sel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Status_stop_sel", resourceCulture); } }
        internal static Bitmap ICON_LIST_Time_result { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Time_result", resourceCulture); } }
        internal static Bitmap ICON_LIST_Time_unsel { get { return (Bitmap)ResourceManager.GetObject("ICON_LIST_Time_unsel", resourceCulture); } }
        internal static Bitmap ICON_PICKOUT { get { return (Bitmap)ResourceManager.GetObject("ICON_PICKOUT", resourceCulture); } }
        internal static Bitmap ILST_Counter_OFF { get { return (Bitmap)ResourceManager.GetObject("ILST_Counter_OFF", resourceCulture); } }
        internal static Bitmap ILST_Counter_ON { get { return (Bitmap)ResourceManager.GetObject("ILST_Counter_ON", resourceCulture); } }
        internal static Bitmap ILST_MachineName_Bk_N { get { return (Bitmap)ResourceManager.GetObject("ILST_MachineName_Bk_N", resourceCulture); } }
        internal static Bitmap ILST_MachineStatus_Indicator_N { get { return (Bitmap)ResourceManager.GetObject("ILST_MachineStatus_Indicator_N", resourceCulture); } }
        internal static Bitmap ILST_PaperName_Item { get { return (Bitmap)ResourceManager.GetObject("ILST_PaperName_Item", resourceCulture); } }
    }
}
