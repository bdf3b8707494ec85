using OperationScreen.Properties;

namespace ZENROTIX.Controller.OperationScreen
{
    public partial class proOperationFrm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(proOperationFrm));
            this.barStatus = new System.Windows.Forms.StatusStrip();
            this.barStatusStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.barStatusTime = new System.Windows.Forms.ToolStripStatusLabel();
            this.timTime = new System.Windows.Forms.Timer(this.components);
            this.timFreeSpace = new System.Windows.Forms.Timer(this.components);
            this.timUpDown = new System.Windows.Forms.Timer(this.components);
            this.timGC = new System.Windows.Forms.Timer(this.components);
            this.pnlInProcess = new proOperationFrm.TalmevexPanel();
            this.picOrderStartStop = new System.Windows.Forms.PictureBox();
            this.lblSystemCheck = new System.Windows.Forms.Label();
            this.Btn_ViewerDlg = new System.Windows.Forms.Button();
            this.btnOnePassTest = new System.Windows.Forms.Button();
            this.picSetting = new System.Windows.Forms.PictureBox();
            this.button1 = new System.Windows.Forms.Button();
            this.picHighPriority = new System.Windows.Forms.PictureBox();
            this.picMediaOut = new System.Windows.Forms.PictureBox();
            this.pnlPrinterInfo = new System.Windows.Forms.Panel();
            this.lblPrinterPaper04 = new System.Windows.Forms.Label();
            this.picPrinterPaper04 = new System.Windows.Forms.PictureBox();
            this.lblMachineName = new System.Windows.Forms.Label();
            this.lblPrinterState = new LabelFitting();
            this.lblCustomMachineName = new System.Windows.Forms.Label();
            this.lblPrinterPaper01 = new System.Windows.Forms.Label();
            this.picPrinterPaper01 = new System.Windows.Forms.PictureBox();
            this.picPrinterPaper02 = new System.Windows.Forms.PictureBox();
            this.picPrinterPaper03 = new System.Windows.Forms.PictureBox();
            this.picPrinterPaper00 = new System.Windows.Forms.PictureBox();
            this.lblPrinterPaper00 = new System.Windows.Forms.Label();
            this.lblPrinterPaper03 = new System.Windows.Forms.Label();
            this.lblPrinterPaper02 = new System.Windows.Forms.Label();
            this.lblResult = new System.Windows.Forms.Label();
            this.lblInProcess = new System.Windows.Forms.Label();
            this.lblDailyCounter00 = new System.Windows.Forms.Label();
            this.lblDailyCounter01 = new System.Windows.Forms.Label();
            this.lblDailyCounter02 = new System.Windows.Forms.Label();
            this.lblDailyCounter03 = new System.Windows.Forms.Label();
            this.lblDailyCounter04 = new System.Windows.Forms.Label();
            this.lblDailyCounter05 = new System.Windows.Forms.Label();
            this.lblDailyCounter06 = new System.Windows.Forms.Label();
            this.lblDailyCounter07 = new System.Windows.Forms.Label();
            this.picResult = new System.Windows.Forms.PictureBox();
            this.picFunction = new System.Windows.Forms.PictureBox();
            this.picInProcess = new System.Windows.Forms.PictureBox();
            this.lblNumberOfOrders = new System.Windows.Forms.Label();
            this.lblFreeSpace = new System.Windows.Forms.Label();
            this.pnlInProcessOrderBase = new proOperationFrm.CInProcessOrderBasePanel();
            this.barOrderCount = new System.Windows.Forms.VScrollBar();
            this.picStartStop = new System.Windows.Forms.PictureBox();
            this.picStartPause = new System.Windows.Forms.PictureBox();
            this.picOrderInformation = new System.Windows.Forms.PictureBox();
            this.picPrinterInformation = new System.Windows.Forms.PictureBox();
            this.picPrinterIndicator = new System.Windows.Forms.PictureBox();
            this.picDailyCounter = new System.Windows.Forms.PictureBox();
            this.picUp = new System.Windows.Forms.PictureBox();
            this.picDown = new System.Windows.Forms.PictureBox();
            this.picDelete = new System.Windows.Forms.PictureBox();
            this.pnlPrinter = new System.Windows.Forms.Panel();
            this.btnPrinter07 = new System.Windows.Forms.Label();
            this.btnPrinter06 = new System.Windows.Forms.Label();
            this.btnPrinter05 = new System.Windows.Forms.Label();
            this.btnPrinter04 = new System.Windows.Forms.Label();
            this.btnPrinter03 = new System.Windows.Forms.Label();
            this.btnPrinter02 = new System.Windows.Forms.Label();
            this.btnPrinter01 = new System.Windows.Forms.Label();
            this.btnPrinter00 = new System.Windows.Forms.Label();
            this.pnlResult = new proOperationFrm.TalmevexPanel();
            this.lblSystemCheckR = new System.Windows.Forms.Label();
            this.picFixedOrderR = new System.Windows.Forms.PictureBox();
            this.pnlPrinterInfoR = new System.Windows.Forms.Panel();
            this.lblPrinterPaperR04 = new System.Windows.Forms.Label();
            this.picPrinterPaperR04 = new System.Windows.Forms.PictureBox();
            this.lblMachineNameR = new System.Windows.Forms.Label();
            this.lblPrinterStateR = new LabelFitting();
            this.lblCustomMachineNameR = new System.Windows.Forms.Label();
            this.lblPrinterPaperR03 = new System.Windows.Forms.Label();
            this.picPrinterPaperR01 = new System.Windows.Forms.PictureBox();
            this.picPrinterPaperR02 = new System.Windows.Forms.PictureBox();
            this.picPrinterPaperR03 = new System.Windows.Forms.PictureBox();
            this.picPrinterPaperR00 = new System.Windows.Forms.PictureBox();
            this.lblPrinterPaperR02 = new System.Windows.Forms.Label();
            this.lblPrinterPaperR01 = new System.Windows.Forms.Label();
            this.lblPrinterPaperR00 = new System.Windows.Forms.Label();
            this.lblResultR = new System.Windows.Forms.Label();
            this.lblInProcessR = new System.Windows.Forms.Label();
            this.lblDailyCounterR06 = new System.Windows.Forms.Label();
            this.lblDailyCounterR05 = new System.Windows.Forms.Label();
            this.lblDailyCounterR04 = new System.Windows.Forms.Label();
            this.lblDailyCounterR03 = new System.Windows.Forms.Label();
            this.lblDailyCounterR02 = new System.Windows.Forms.Label();
            this.lblDailyCounterR01 = new System.Windows.Forms.Label();
            this.lblDailyCounterR00 = new System.Windows.Forms.Label();
            this.lblDailyCounterR07 = new System.Windows.Forms.Label();
            this.lblFreeSpaceR = new System.Windows.Forms.Label();
            this.lblNumberOfOrdersR = new System.Windows.Forms.Label();
            this.txtSearchR = new System.Windows.Forms.TextBox();
            this.picFunctionR = new System.Windows.Forms.PictureBox();
            this.picInProcessR = new System.Windows.Forms.PictureBox();
            this.picResultR = new System.Windows.Forms.PictureBox();
            this.picSelectAllR = new System.Windows.Forms.PictureBox();
            this.pnlResultOrderBase = new proOperationFrm.CResultOrderBasePanel();
            this.barOrderCountR = new System.Windows.Forms.VScrollBar();
            this.picStartStopR = new System.Windows.Forms.PictureBox();
            this.picReorderR = new System.Windows.Forms.PictureBox();
            this.picOrderInformationR = new System.Windows.Forms.PictureBox();
            this.picPrinterInformationR = new System.Windows.Forms.PictureBox();
            this.picPrinterIndicatorR = new System.Windows.Forms.PictureBox();
            this.picDailyCounterR = new System.Windows.Forms.PictureBox();
            this.picSearchR = new System.Windows.Forms.PictureBox();
            this.picClearR = new System.Windows.Forms.PictureBox();
            this.picDeleteR = new System.Windows.Forms.PictureBox();
            this.pnlPrinterR = new System.Windows.Forms.Panel();
            this.btnPrinterR07 = new System.Windows.Forms.Label();
            this.btnPrinterR06 = new System.Windows.Forms.Label();
            this.btnPrinterR05 = new System.Windows.Forms.Label();
            this.btnPrinterR04 = new System.Windows.Forms.Label();
            this.btnPrinterR03 = new System.Windows.Forms.Label();
            this.btnPrinterR02 = new System.Windows.Forms.Label();
            this.btnPrinterR01 = new System.Windows.Forms.Label();
            this.btnPrinterR00 = new System.Windows.Forms.Label();
            this.barStatus.SuspendLayout();
            this.pnlInProcess.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picOrderStartStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHighPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMediaOut)).BeginInit();
            this.pnlPrinterInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaper04)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaper01)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaper02)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaper03)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaper00)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picResult)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFunction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInProcess)).BeginInit();
            this.pnlInProcessOrderBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStartStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStartPause)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOrderInformation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterInformation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterIndicator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDailyCounter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picUp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDelete)).BeginInit();
            this.pnlPrinter.SuspendLayout();
            this.pnlResult.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFixedOrderR)).BeginInit();
            this.pnlPrinterInfoR.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaperR04)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaperR01)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaperR02)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaperR03)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaperR00)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFunctionR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInProcessR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picResultR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSelectAllR)).BeginInit();
            this.pnlResultOrderBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStartStopR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picReorderR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOrderInformationR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterInformationR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterIndicatorR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDailyCounterR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSearchR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClearR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDeleteR)).BeginInit();
            this.pnlPrinterR.SuspendLayout();
            this.SuspendLayout();
            // 
            // barStatus
            // 
            resources.ApplyResources(this.barStatus, "barStatus");
            this.barStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.barStatusStatus,
            this.barStatusTime});
            this.barStatus.MaximumSize = new System.Drawing.Size(2032, 44);
            this.barStatus.MinimumSize = new System.Drawing.Size(1016, 22);
            this.barStatus.Name = "barStatus";
            this.barStatus.SizingGrip = false;
            this.barStatus.Stretch = false;
            // 
            // barStatusStatus
            // 
            resources.ApplyResources(this.barStatusStatus, "barStatusStatus");
            this.barStatusStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.barStatusStatus.BorderStyle = System.Windows.Forms.Border3DStyle.Adjust;
            this.barStatusStatus.Name = "barStatusStatus";
            // 
            // barStatusTime
            // 
            resources.ApplyResources(this.barStatusTime, "barStatusTime");
            this.barStatusTime.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.barStatusTime.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.barStatusTime.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.barStatusTime.Name = "barStatusTime";
            this.barStatusTime.Spring = true;
            // 
            // timTime
            // 
            this.timTime.Interval = 2000;
            this.timTime.Tick += new System.EventHandler(this.timTime_Tick);
            // 
            // timFreeSpace
            // 
            this.timFreeSpace.Enabled = true;
            this.timFreeSpace.Interval = 1000;
            this.timFreeSpace.Tick += new System.EventHandler(this.timFreeSpace_Tick);
            // 
            // timUpDown
            // 
            this.timUpDown.Tick += new System.EventHandler(this.timUpDown_Tick);
            // 
            // timGC
            // 
            this.timGC.Enabled = true;
            this.timGC.Interval = 600000;
            this.timGC.Tick += new System.EventHandler(this.timGC_Tick);
            // 
            // pnlInProcess
            // 
            this.pnlInProcess.BackgroundImage = global::OperationScreen.Properties.Resources.BK_OrderCtrl_InProcess;
            resources.ApplyResources(this.pnlInProcess, "pnlInProcess");
            this.pnlInProcess.Controls.Add(this.picOrderStartStop);
            this.pnlInProcess.Controls.Add(this.lblSystemCheck);
            this.pnlInProcess.Controls.Add(this.Btn_ViewerDlg);
            this.pnlInProcess.Controls.Add(this.btnOnePassTest);
            this.pnlInProcess.Controls.Add(this.picSetting);
            this.pnlInProcess.Controls.Add(this.button1);
            this.pnlInProcess.Controls.Add(this.picHighPriority);
            this.pnlInProcess.Controls.Add(this.picMediaOut);
            this.pnlInProcess.Controls.Add(this.pnlPrinterInfo);
            this.pnlInProcess.Controls.Add(this.lblResult);
            this.pnlInProcess.Controls.Add(this.lblInProcess);
            this.pnlInProcess.Controls.Add(this.lblDailyCounter00);
            this.pnlInProcess.Controls.Add(this.lblDailyCounter01);
            this.pnlInProcess.Controls.Add(this.lblDailyCounter02);
            this.pnlInProcess.Controls.Add(this.lblDailyCounter03);
            this.pnlInProcess.Controls.Add(this.lblDailyCounter04);
            this.pnlInProcess.Controls.Add(this.lblDailyCounter05);
            this.pnlInProcess.Controls.Add(this.lblDailyCounter06);
            this.pnlInProcess.Controls.Add(this.lblDailyCounter07);
            this.pnlInProcess.Controls.Add(this.picResult);
            this.pnlInProcess.Controls.Add(this.picFunction);
            this.pnlInProcess.Controls.Add(this.picInProcess);
            this.pnlInProcess.Controls.Add(this.lblNumberOfOrders);
            this.pnlInProcess.Controls.Add(this.lblFreeSpace);
            this.pnlInProcess.Controls.Add(this.pnlInProcessOrderBase);
            this.pnlInProcess.Controls.Add(this.picStartStop);
            this.pnlInProcess.Controls.Add(this.picStartPause);
            this.pnlInProcess.Controls.Add(this.picOrderInformation);
            this.pnlInProcess.Controls.Add(this.picPrinterInformation);
            this.pnlInProcess.Controls.Add(this.picPrinterIndicator);
            this.pnlInProcess.Controls.Add(this.picDailyCounter);
            this.pnlInProcess.Controls.Add(this.picUp);
            this.pnlInProcess.Controls.Add(this.picDown);
            this.pnlInProcess.Controls.Add(this.picDelete);
            this.pnlInProcess.Controls.Add(this.pnlPrinter);
            this.pnlInProcess.ForeColor = System.Drawing.Color.Black;
            this.pnlInProcess.Name = "pnlInProcess";
            this.pnlInProcess.VisibleChanged += new System.EventHandler(this.pnlInProcess_VisibleChanged);
            this.pnlInProcess.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlInProcess_Paint);
            this.pnlInProcess.MouseClick += new System.Windows.Forms.MouseEventHandler(this.proOperationFrm_MouseClick);
            // 
            // picOrderStartStop
            // 
            this.picOrderStartStop.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picOrderStartStop, "picOrderStartStop");
            this.picOrderStartStop.Name = "picOrderStartStop";
            this.picOrderStartStop.TabStop = false;
            this.picOrderStartStop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picOrderStartStop_MouseDown);
            this.picOrderStartStop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picOrderStartStop_MouseUp);
            // 
            // lblSystemCheck
            // 
            resources.ApplyResources(this.lblSystemCheck, "lblSystemCheck");
            this.lblSystemCheck.BackColor = System.Drawing.Color.Khaki;
            this.lblSystemCheck.ForeColor = System.Drawing.Color.OrangeRed;
            this.lblSystemCheck.Name = "lblSystemCheck";
            // 
            // Btn_ViewerDlg
            // 
            resources.ApplyResources(this.Btn_ViewerDlg, "Btn_ViewerDlg");
            this.Btn_ViewerDlg.Name = "Btn_ViewerDlg";
            this.Btn_ViewerDlg.UseVisualStyleBackColor = true;
            this.Btn_ViewerDlg.Click += new System.EventHandler(this.Btn_ViewerDlg_Click);
            // 
            // btnOnePassTest
            // 
            resources.ApplyResources(this.btnOnePassTest, "btnOnePassTest");
            this.btnOnePassTest.Name = "btnOnePassTest";
            this.btnOnePassTest.UseVisualStyleBackColor = true;
            this.btnOnePassTest.Click += new System.EventHandler(this.btnOnePassTest_Click);
            // 
            // picSetting
            // 
            resources.ApplyResources(this.picSetting, "picSetting");
            this.picSetting.Name = "picSetting";
            this.picSetting.TabStop = false;
            this.picSetting.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picSetting_MouseDown);
            this.picSetting.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picSetting_MouseUp);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // picHighPriority
            // 
            this.picHighPriority.Image = global::OperationScreen.Properties.Resources.BTN_20061129_up;
            resources.ApplyResources(this.picHighPriority, "picHighPriority");
            this.picHighPriority.Name = "picHighPriority";
            this.picHighPriority.TabStop = false;
            this.picHighPriority.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picHighPriority_MouseDown);
            this.picHighPriority.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picHighPriority_MouseUp);
            // 
            // picMediaOut
            // 
            this.picMediaOut.Image = global::OperationScreen.Properties.Resources.BTN_mediaout_up;
            resources.ApplyResources(this.picMediaOut, "picMediaOut");
            this.picMediaOut.Name = "picMediaOut";
            this.picMediaOut.TabStop = false;
            this.picMediaOut.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picMediaOut_MouseDown);
            this.picMediaOut.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picMediaOut_MouseUp);
            // 
            // pnlPrinterInfo
            // 
            this.pnlPrinterInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(173)))), ((int)(((byte)(174)))));
            this.pnlPrinterInfo.Controls.Add(this.lblPrinterPaper04);
            this.pnlPrinterInfo.Controls.Add(this.picPrinterPaper04);
            this.pnlPrinterInfo.Controls.Add(this.lblMachineName);
            this.pnlPrinterInfo.Controls.Add(this.lblPrinterState);
            this.pnlPrinterInfo.Controls.Add(this.lblCustomMachineName);
            this.pnlPrinterInfo.Controls.Add(this.lblPrinterPaper01);
            this.pnlPrinterInfo.Controls.Add(this.picPrinterPaper01);
            this.pnlPrinterInfo.Controls.Add(this.picPrinterPaper02);
            this.pnlPrinterInfo.Controls.Add(this.picPrinterPaper03);
            this.pnlPrinterInfo.Controls.Add(this.picPrinterPaper00);
            this.pnlPrinterInfo.Controls.Add(this.lblPrinterPaper00);
            this.pnlPrinterInfo.Controls.Add(this.lblPrinterPaper03);
            this.pnlPrinterInfo.Controls.Add(this.lblPrinterPaper02);
            resources.ApplyResources(this.pnlPrinterInfo, "pnlPrinterInfo");
            this.pnlPrinterInfo.Name = "pnlPrinterInfo";
            this.pnlPrinterInfo.MouseClick += new System.Windows.Forms.MouseEventHandler(this.proOperationFrm_MouseClick);
            // 
            // lblPrinterPaper04
            // 
            this.lblPrinterPaper04.AutoEllipsis = true;
            this.lblPrinterPaper04.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPrinterPaper04, "lblPrinterPaper04");
            this.lblPrinterPaper04.Name = "lblPrinterPaper04";
            this.lblPrinterPaper04.UseMnemonic = false;
            // 
            // picPrinterPaper04
            // 
            this.picPrinterPaper04.Image = global::OperationScreen.Properties.Resources.ILST_PaperName_Item;
            resources.ApplyResources(this.picPrinterPaper04, "picPrinterPaper04");
            this.picPrinterPaper04.Name = "picPrinterPaper04";
            this.picPrinterPaper04.TabStop = false;
            // 
            // lblMachineName
            // 
            resources.ApplyResources(this.lblMachineName, "lblMachineName");
            this.lblMachineName.BackColor = System.Drawing.Color.Transparent;
            this.lblMachineName.Name = "lblMachineName";
            // 
            // lblPrinterState
            // 
            this.lblPrinterState.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPrinterState, "lblPrinterState");
            this.lblPrinterState.Name = "lblPrinterState";
            // 
            // lblCustomMachineName
            // 
            this.lblCustomMachineName.AutoEllipsis = true;
            this.lblCustomMachineName.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblCustomMachineName, "lblCustomMachineName");
            this.lblCustomMachineName.Name = "lblCustomMachineName";
            this.lblCustomMachineName.UseMnemonic = false;
            // 
            // lblPrinterPaper01
            // 
            this.lblPrinterPaper01.AutoEllipsis = true;
            this.lblPrinterPaper01.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPrinterPaper01, "lblPrinterPaper01");
            this.lblPrinterPaper01.Name = "lblPrinterPaper01";
            this.lblPrinterPaper01.UseMnemonic = false;
            // 
            // picPrinterPaper01
            // 
            this.picPrinterPaper01.Image = global::OperationScreen.Properties.Resources.ILST_PaperName_Item;
            resources.ApplyResources(this.picPrinterPaper01, "picPrinterPaper01");
            this.picPrinterPaper01.Name = "picPrinterPaper01";
            this.picPrinterPaper01.TabStop = false;
            // 
            // picPrinterPaper02
            // 
            this.picPrinterPaper02.Image = global::OperationScreen.Properties.Resources.ILST_PaperName_Item;
            resources.ApplyResources(this.picPrinterPaper02, "picPrinterPaper02");
            this.picPrinterPaper02.Name = "picPrinterPaper02";
            this.picPrinterPaper02.TabStop = false;
            // 
            // picPrinterPaper03
            // 
            this.picPrinterPaper03.Image = global::OperationScreen.Properties.Resources.ILST_PaperName_Item;
            resources.ApplyResources(this.picPrinterPaper03, "picPrinterPaper03");
            this.picPrinterPaper03.Name = "picPrinterPaper03";
            this.picPrinterPaper03.TabStop = false;
            // 
            // picPrinterPaper00
            // 
            this.picPrinterPaper00.Image = global::OperationScreen.Properties.Resources.ILST_PaperName_Item;
            resources.ApplyResources(this.picPrinterPaper00, "picPrinterPaper00");
            this.picPrinterPaper00.Name = "picPrinterPaper00";
            this.picPrinterPaper00.TabStop = false;
            // 
            // lblPrinterPaper00
            // 
            this.lblPrinterPaper00.AutoEllipsis = true;
            this.lblPrinterPaper00.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPrinterPaper00, "lblPrinterPaper00");
            this.lblPrinterPaper00.Name = "lblPrinterPaper00";
            this.lblPrinterPaper00.UseMnemonic = false;
            // 
            // lblPrinterPaper03
            // 
            this.lblPrinterPaper03.AutoEllipsis = true;
            this.lblPrinterPaper03.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPrinterPaper03, "lblPrinterPaper03");
            this.lblPrinterPaper03.Name = "lblPrinterPaper03";
            this.lblPrinterPaper03.UseMnemonic = false;
            // 
            // lblPrinterPaper02
            // 
            this.lblPrinterPaper02.AutoEllipsis = true;
            this.lblPrinterPaper02.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPrinterPaper02, "lblPrinterPaper02");
            this.lblPrinterPaper02.Name = "lblPrinterPaper02";
            this.lblPrinterPaper02.UseMnemonic = false;
            // 
            // lblResult
            // 
            resources.ApplyResources(this.lblResult, "lblResult");
            this.lblResult.BackColor = System.Drawing.Color.Transparent;
            this.lblResult.Name = "lblResult";
            this.lblResult.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picResult_MouseDown);
            this.lblResult.Resize += new System.EventHandler(this.lblResult_Resize);
            this.lblResult.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picResult_MouseUp);
            // 
            // lblInProcess
            // 
            resources.ApplyResources(this.lblInProcess, "lblInProcess");
            this.lblInProcess.BackColor = System.Drawing.Color.Transparent;
            this.lblInProcess.Name = "lblInProcess";
            this.lblInProcess.Resize += new System.EventHandler(this.lblInProcess_Resize);
            // 
            // lblDailyCounter00
            // 
            resources.ApplyResources(this.lblDailyCounter00, "lblDailyCounter00");
            this.lblDailyCounter00.BackColor = System.Drawing.Color.Transparent;
            this.lblDailyCounter00.Name = "lblDailyCounter00";
            // 
            // lblDailyCounter01
            // 
            resources.ApplyResources(this.lblDailyCounter01, "lblDailyCounter01");
            this.lblDailyCounter01.BackColor = System.Drawing.Color.Transparent;
            this.lblDailyCounter01.Name = "lblDailyCounter01";
            // 
            // lblDailyCounter02
            // 
            resources.ApplyResources(this.lblDailyCounter02, "lblDailyCounter02");
            this.lblDailyCounter02.BackColor = System.Drawing.Color.Transparent;
            this.lblDailyCounter02.Name = "lblDailyCounter02";
            // 
            // lblDailyCounter03
            // 
            resources.ApplyResources(this.lblDailyCounter03, "lblDailyCounter03");
            this.lblDailyCounter03.BackColor = System.Drawing.Color.Transparent;
            this.lblDailyCounter03.Name = "lblDailyCounter03";
            // 
            // lblDailyCounter04
            // 
            resources.ApplyResources(this.lblDailyCounter04, "lblDailyCounter04");
            this.lblDailyCounter04.BackColor = System.Drawing.Color.Transparent;
            this.lblDailyCounter04.Name = "lblDailyCounter04";
            // 
            // lblDailyCounter05
            // 
            resources.ApplyResources(this.lblDailyCounter05, "lblDailyCounter05");
            this.lblDailyCounter05.BackColor = System.Drawing.Color.Transparent;
            this.lblDailyCounter05.Name = "lblDailyCounter05";
            // 
            // lblDailyCounter06
            // 
            resources.ApplyResources(this.lblDailyCounter06, "lblDailyCounter06");
            this.lblDailyCounter06.BackColor = System.Drawing.Color.Transparent;
            this.lblDailyCounter06.Name = "lblDailyCounter06";
            // 
            // lblDailyCounter07
            // 
            resources.ApplyResources(this.lblDailyCounter07, "lblDailyCounter07");
            this.lblDailyCounter07.BackColor = System.Drawing.Color.Transparent;
            this.lblDailyCounter07.Name = "lblDailyCounter07";
            // 
            // picResult
            // 
            this.picResult.Image = global::OperationScreen.Properties.Resources.BTN_Change_N;
            resources.ApplyResources(this.picResult, "picResult");
            this.picResult.Name = "picResult";
            this.picResult.TabStop = false;
            this.picResult.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picResult_MouseDown);
            this.picResult.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picResult_MouseUp);
            // 
            // picFunction
            // 
            this.picFunction.Image = global::OperationScreen.Properties.Resources.BTN_F_N;
            resources.ApplyResources(this.picFunction, "picFunction");
            this.picFunction.Name = "picFunction";
            this.picFunction.TabStop = false;
            this.picFunction.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picFunction_MouseDown);
            this.picFunction.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picFunction_MouseUp);
            // 
            // picInProcess
            // 
            this.picInProcess.Image = global::OperationScreen.Properties.Resources.BTN_Change_S;
            resources.ApplyResources(this.picInProcess, "picInProcess");
            this.picInProcess.Name = "picInProcess";
            this.picInProcess.TabStop = false;
            // 
            // lblNumberOfOrders
            // 
            this.lblNumberOfOrders.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(61)))), ((int)(((byte)(61)))));
            resources.ApplyResources(this.lblNumberOfOrders, "lblNumberOfOrders");
            this.lblNumberOfOrders.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(149)))), ((int)(((byte)(190)))), ((int)(((byte)(36)))));
            this.lblNumberOfOrders.Name = "lblNumberOfOrders";
            // 
            // lblFreeSpace
            // 
            this.lblFreeSpace.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(59)))), ((int)(((byte)(59)))));
            this.lblFreeSpace.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(149)))), ((int)(((byte)(190)))), ((int)(((byte)(36)))));
            resources.ApplyResources(this.lblFreeSpace, "lblFreeSpace");
            this.lblFreeSpace.Name = "lblFreeSpace";
            // 
            // pnlInProcessOrderBase
            // 
            this.pnlInProcessOrderBase.BackColor = System.Drawing.Color.Black;
            this.pnlInProcessOrderBase.Controls.Add(this.barOrderCount);
            resources.ApplyResources(this.pnlInProcessOrderBase, "pnlInProcessOrderBase");
            this.pnlInProcessOrderBase.MaximumSize = new System.Drawing.Size(774, 400);
            this.pnlInProcessOrderBase.MinimumSize = new System.Drawing.Size(774, 400);
            this.pnlInProcessOrderBase.Name = "pnlInProcessOrderBase";
            // 
            // barOrderCount
            // 
            resources.ApplyResources(this.barOrderCount, "barOrderCount");
            this.barOrderCount.LargeChange = 1;
            this.barOrderCount.Maximum = 0;
            this.barOrderCount.Name = "barOrderCount";
            this.barOrderCount.ValueChanged += new System.EventHandler(this.barOrderCount_ValueChanged);
            // 
            // picStartStop
            // 
            this.picStartStop.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picStartStop, "picStartStop");
            this.picStartStop.Name = "picStartStop";
            this.picStartStop.TabStop = false;
            this.picStartStop.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picStartStop_MouseClick);
            this.picStartStop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picStartStop_MouseDown);
            this.picStartStop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picStartStop_MouseUp);
            // 
            // picStartPause
            // 
            this.picStartPause.Image = global::OperationScreen.Properties.Resources.BTN_Play_Pause_N;
            resources.ApplyResources(this.picStartPause, "picStartPause");
            this.picStartPause.Name = "picStartPause";
            this.picStartPause.TabStop = false;
            this.picStartPause.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picStartPause_MouseDown);
            this.picStartPause.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picStartPause_MouseUp);
            // 
            // picOrderInformation
            // 
            this.picOrderInformation.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picOrderInformation, "picOrderInformation");
            this.picOrderInformation.Name = "picOrderInformation";
            this.picOrderInformation.TabStop = false;
            this.picOrderInformation.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picOrderInformation_MouseDown);
            this.picOrderInformation.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picOrderInformation_MouseUp);
            // 
            // picPrinterInformation
            // 
            this.picPrinterInformation.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picPrinterInformation, "picPrinterInformation");
            this.picPrinterInformation.Name = "picPrinterInformation";
            this.picPrinterInformation.TabStop = false;
            this.picPrinterInformation.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picPrinterInformation_MouseDown);
            this.picPrinterInformation.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picPrinterInformation_MouseUp);
            // 
            // picPrinterIndicator
            // 
            resources.ApplyResources(this.picPrinterIndicator, "picPrinterIndicator");
            this.picPrinterIndicator.Name = "picPrinterIndicator";
            this.picPrinterIndicator.TabStop = false;
            // 
            // picDailyCounter
            // 
            this.picDailyCounter.BackColor = System.Drawing.Color.White;
            this.picDailyCounter.Image = global::OperationScreen.Properties.Resources.ILST_Counter_ON;
            resources.ApplyResources(this.picDailyCounter, "picDailyCounter");
            this.picDailyCounter.Name = "picDailyCounter";
            this.picDailyCounter.TabStop = false;
            // 
            // picUp
            // 
            this.picUp.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picUp, "picUp");
            this.picUp.Name = "picUp";
            this.picUp.TabStop = false;
            this.picUp.Tag = "0";
            this.picUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picUp_MouseDown);
            this.picUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picUp_MouseUp);
            // 
            // picDown
            // 
            this.picDown.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picDown, "picDown");
            this.picDown.Name = "picDown";
            this.picDown.TabStop = false;
            this.picDown.Tag = "1";
            this.picDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picUp_MouseDown);
            this.picDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picUp_MouseUp);
            // 
            // picDelete
            // 
            this.picDelete.Image = global::OperationScreen.Properties.Resources.BTN_DELETE_N;
            resources.ApplyResources(this.picDelete, "picDelete");
            this.picDelete.Name = "picDelete";
            this.picDelete.TabStop = false;
            this.picDelete.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picDelete_MouseDown);
            this.picDelete.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picDelete_MouseUp);
            this.picDelete.EnabledChanged += new System.EventHandler(this.picDelete_EnabledChanged);
            // 
            // pnlPrinter
            // 
            this.pnlPrinter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(79)))), ((int)(((byte)(82)))));
            this.pnlPrinter.Controls.Add(this.btnPrinter07);
            this.pnlPrinter.Controls.Add(this.btnPrinter06);
            this.pnlPrinter.Controls.Add(this.btnPrinter05);
            this.pnlPrinter.Controls.Add(this.btnPrinter04);
            this.pnlPrinter.Controls.Add(this.btnPrinter03);
            this.pnlPrinter.Controls.Add(this.btnPrinter02);
            this.pnlPrinter.Controls.Add(this.btnPrinter01);
            this.pnlPrinter.Controls.Add(this.btnPrinter00);
            resources.ApplyResources(this.pnlPrinter, "pnlPrinter");
            this.pnlPrinter.Name = "pnlPrinter";
            // 
            // btnPrinter07
            // 
            this.btnPrinter07.Image = global::OperationScreen.Properties.Resources.ILST_MachineName_Bk_N;
            resources.ApplyResources(this.btnPrinter07, "btnPrinter07");
            this.btnPrinter07.Name = "btnPrinter07";
            this.btnPrinter07.Tag = "7";
            this.btnPrinter07.UseMnemonic = false;
            this.btnPrinter07.Click += new System.EventHandler(this.btnPrinter04_Enter);
            // 
            // btnPrinter06
            // 
            this.btnPrinter06.Image = global::OperationScreen.Properties.Resources.ILST_MachineName_Bk_N;
            resources.ApplyResources(this.btnPrinter06, "btnPrinter06");
            this.btnPrinter06.Name = "btnPrinter06";
            this.btnPrinter06.Tag = "6";
            this.btnPrinter06.UseMnemonic = false;
            this.btnPrinter06.Click += new System.EventHandler(this.btnPrinter04_Enter);
            // 
            // btnPrinter05
            // 
            this.btnPrinter05.Image = global::OperationScreen.Properties.Resources.ILST_MachineName_Bk_N;
            resources.ApplyResources(this.btnPrinter05, "btnPrinter05");
            this.btnPrinter05.Name = "btnPrinter05";
            this.btnPrinter05.Tag = "5";
            this.btnPrinter05.UseMnemonic = false;
            this.btnPrinter05.Click += new System.EventHandler(this.btnPrinter04_Enter);
            // 
            // btnPrinter04
            // 
            this.btnPrinter04.Image = global::OperationScreen.Properties.Resources.ILST_MachineName_Bk_N;
            resources.ApplyResources(this.btnPrinter04, "btnPrinter04");
            this.btnPrinter04.Name = "btnPrinter04";
            this.btnPrinter04.Tag = "4";
            this.btnPrinter04.UseMnemonic = false;
            this.btnPrinter04.Click += new System.EventHandler(this.btnPrinter04_Enter);
            // 
            // btnPrinter03
            // 
            this.btnPrinter03.Image = global::OperationScreen.Properties.Resources.ILST_MachineName_Bk_N;
            resources.ApplyResources(this.btnPrinter03, "btnPrinter03");
            this.btnPrinter03.Name = "btnPrinter03";
            this.btnPrinter03.Tag = "3";
            this.btnPrinter03.UseMnemonic = false;
            this.btnPrinter03.Click += new System.EventHandler(this.btnPrinter04_Enter);
            // 
            // btnPrinter02
            // 
            this.btnPrinter02.Image = global::OperationScreen.Properties.Resources.ILST_MachineName_Bk_N;
            resources.ApplyResources(this.btnPrinter02, "btnPrinter02");
            this.btnPrinter02.Name = "btnPrinter02";
            this.btnPrinter02.Tag = "2";
            this.btnPrinter02.UseMnemonic = false;
            this.btnPrinter02.Click += new System.EventHandler(this.btnPrinter04_Enter);
            // 
            // btnPrinter01
            // 
            resources.ApplyResources(this.btnPrinter01, "btnPrinter01");
            this.btnPrinter01.Image = global::OperationScreen.Properties.Resources.ILST_MachineName_Bk_N;
            this.btnPrinter01.Name = "btnPrinter01";
            this.btnPrinter01.Tag = "1";
            this.btnPrinter01.UseMnemonic = false;
            this.btnPrinter01.Click += new System.EventHandler(this.btnPrinter04_Enter);
            // 
            // btnPrinter00
            // 
            this.btnPrinter00.Image = global::OperationScreen.Properties.Resources.ILST_MachineName_Bk_N;
            resources.ApplyResources(this.btnPrinter00, "btnPrinter00");
            this.btnPrinter00.MaximumSize = new System.Drawing.Size(228, 42);
            this.btnPrinter00.Name = "btnPrinter00";
            this.btnPrinter00.Tag = "0";
            this.btnPrinter00.UseMnemonic = false;
            this.btnPrinter00.Click += new System.EventHandler(this.btnPrinter04_Enter);
            // 
            // pnlResult
            // 
            this.pnlResult.BackgroundImage = global::OperationScreen.Properties.Resources.BK_OrderCtrl_Result2;
            resources.ApplyResources(this.pnlResult, "pnlResult");
            this.pnlResult.Controls.Add(this.lblSystemCheckR);
            this.pnlResult.Controls.Add(this.picFixedOrderR);
            this.pnlResult.Controls.Add(this.pnlPrinterInfoR);
            this.pnlResult.Controls.Add(this.lblResultR);
            this.pnlResult.Controls.Add(this.lblInProcessR);
            this.pnlResult.Controls.Add(this.lblDailyCounterR06);
            this.pnlResult.Controls.Add(this.lblDailyCounterR05);
            this.pnlResult.Controls.Add(this.lblDailyCounterR04);
            this.pnlResult.Controls.Add(this.lblDailyCounterR03);
            this.pnlResult.Controls.Add(this.lblDailyCounterR02);
            this.pnlResult.Controls.Add(this.lblDailyCounterR01);
            this.pnlResult.Controls.Add(this.lblDailyCounterR00);
            this.pnlResult.Controls.Add(this.lblDailyCounterR07);
            this.pnlResult.Controls.Add(this.lblFreeSpaceR);
            this.pnlResult.Controls.Add(this.lblNumberOfOrdersR);
            this.pnlResult.Controls.Add(this.txtSearchR);
            this.pnlResult.Controls.Add(this.picFunctionR);
            this.pnlResult.Controls.Add(this.picInProcessR);
            this.pnlResult.Controls.Add(this.picResultR);
            this.pnlResult.Controls.Add(this.picSelectAllR);
            this.pnlResult.Controls.Add(this.pnlResultOrderBase);
            this.pnlResult.Controls.Add(this.picStartStopR);
            this.pnlResult.Controls.Add(this.picReorderR);
            this.pnlResult.Controls.Add(this.picOrderInformationR);
            this.pnlResult.Controls.Add(this.picPrinterInformationR);
            this.pnlResult.Controls.Add(this.picPrinterIndicatorR);
            this.pnlResult.Controls.Add(this.picDailyCounterR);
            this.pnlResult.Controls.Add(this.picSearchR);
            this.pnlResult.Controls.Add(this.picClearR);
            this.pnlResult.Controls.Add(this.picDeleteR);
            this.pnlResult.Controls.Add(this.pnlPrinterR);
            this.pnlResult.Name = "pnlResult";
            this.pnlResult.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlResult_Paint);
            this.pnlResult.MouseClick += new System.Windows.Forms.MouseEventHandler(this.proOperationFrm_MouseClick);
            // 
            // lblSystemCheckR
            // 
            resources.ApplyResources(this.lblSystemCheckR, "lblSystemCheckR");
            this.lblSystemCheckR.BackColor = System.Drawing.Color.Khaki;
            this.lblSystemCheckR.ForeColor = System.Drawing.Color.OrangeRed;
            this.lblSystemCheckR.Name = "lblSystemCheckR";
            // 
            // picFixedOrderR
            // 
            this.picFixedOrderR.Image = global::OperationScreen.Properties.Resources.BTN_LOCK_N;
            resources.ApplyResources(this.picFixedOrderR, "picFixedOrderR");
            this.picFixedOrderR.Name = "picFixedOrderR";
            this.picFixedOrderR.TabStop = false;
            this.picFixedOrderR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picFixedOrderR_MouseDown);
            this.picFixedOrderR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picFixedOrderR_MouseUp);
            // 
            // pnlPrinterInfoR
            // 
            this.pnlPrinterInfoR.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(173)))), ((int)(((byte)(174)))));
            this.pnlPrinterInfoR.Controls.Add(this.lblPrinterPaperR04);
            this.pnlPrinterInfoR.Controls.Add(this.picPrinterPaperR04);
            this.pnlPrinterInfoR.Controls.Add(this.lblMachineNameR);
            this.pnlPrinterInfoR.Controls.Add(this.lblPrinterStateR);
            this.pnlPrinterInfoR.Controls.Add(this.lblCustomMachineNameR);
            this.pnlPrinterInfoR.Controls.Add(this.lblPrinterPaperR03);
            this.pnlPrinterInfoR.Controls.Add(this.picPrinterPaperR01);
            this.pnlPrinterInfoR.Controls.Add(this.picPrinterPaperR02);
            this.pnlPrinterInfoR.Controls.Add(this.picPrinterPaperR03);
            this.pnlPrinterInfoR.Controls.Add(this.picPrinterPaperR00);
            this.pnlPrinterInfoR.Controls.Add(this.lblPrinterPaperR02);
            this.pnlPrinterInfoR.Controls.Add(this.lblPrinterPaperR01);
            this.pnlPrinterInfoR.Controls.Add(this.lblPrinterPaperR00);
            resources.ApplyResources(this.pnlPrinterInfoR, "pnlPrinterInfoR");
            this.pnlPrinterInfoR.Name = "pnlPrinterInfoR";
            this.pnlPrinterInfoR.MouseClick += new System.Windows.Forms.MouseEventHandler(this.proOperationFrm_MouseClick);
            // 
            // lblPrinterPaperR04
            // 
            this.lblPrinterPaperR04.AutoEllipsis = true;
            this.lblPrinterPaperR04.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPrinterPaperR04, "lblPrinterPaperR04");
            this.lblPrinterPaperR04.Name = "lblPrinterPaperR04";
            this.lblPrinterPaperR04.UseMnemonic = false;
            // 
            // picPrinterPaperR04
            // 
            this.picPrinterPaperR04.Image = global::OperationScreen.Properties.Resources.ILST_PaperName_Item;
            resources.ApplyResources(this.picPrinterPaperR04, "picPrinterPaperR04");
            this.picPrinterPaperR04.Name = "picPrinterPaperR04";
            this.picPrinterPaperR04.TabStop = false;
            // 
            // lblMachineNameR
            // 
            resources.ApplyResources(this.lblMachineNameR, "lblMachineNameR");
            this.lblMachineNameR.BackColor = System.Drawing.Color.Transparent;
            this.lblMachineNameR.Name = "lblMachineNameR";
            // 
            // lblPrinterStateR
            // 
            this.lblPrinterStateR.AutoEllipsis = true;
            this.lblPrinterStateR.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPrinterStateR, "lblPrinterStateR");
            this.lblPrinterStateR.Name = "lblPrinterStateR";
            // 
            // lblCustomMachineNameR
            // 
            this.lblCustomMachineNameR.AutoEllipsis = true;
            this.lblCustomMachineNameR.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblCustomMachineNameR, "lblCustomMachineNameR");
            this.lblCustomMachineNameR.Name = "lblCustomMachineNameR";
            this.lblCustomMachineNameR.UseMnemonic = false;
            // 
            // lblPrinterPaperR03
            // 
            this.lblPrinterPaperR03.AutoEllipsis = true;
            this.lblPrinterPaperR03.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPrinterPaperR03, "lblPrinterPaperR03");
            this.lblPrinterPaperR03.Name = "lblPrinterPaperR03";
            this.lblPrinterPaperR03.UseMnemonic = false;
            // 
            // picPrinterPaperR01
            // 
            this.picPrinterPaperR01.Image = global::OperationScreen.Properties.Resources.ILST_PaperName_Item;
            resources.ApplyResources(this.picPrinterPaperR01, "picPrinterPaperR01");
            this.picPrinterPaperR01.Name = "picPrinterPaperR01";
            this.picPrinterPaperR01.TabStop = false;
            // 
            // picPrinterPaperR02
            // 
            this.picPrinterPaperR02.Image = global::OperationScreen.Properties.Resources.ILST_PaperName_Item;
            resources.ApplyResources(this.picPrinterPaperR02, "picPrinterPaperR02");
            this.picPrinterPaperR02.Name = "picPrinterPaperR02";
            this.picPrinterPaperR02.TabStop = false;
            // 
            // picPrinterPaperR03
            // 
            this.picPrinterPaperR03.Image = global::OperationScreen.Properties.Resources.ILST_PaperName_Item;
            resources.ApplyResources(this.picPrinterPaperR03, "picPrinterPaperR03");
            this.picPrinterPaperR03.Name = "picPrinterPaperR03";
            this.picPrinterPaperR03.TabStop = false;
            // 
            // picPrinterPaperR00
            // 
            this.picPrinterPaperR00.Image = global::OperationScreen.Properties.Resources.ILST_PaperName_Item;
            resources.ApplyResources(this.picPrinterPaperR00, "picPrinterPaperR00");
            this.picPrinterPaperR00.Name = "picPrinterPaperR00";
            this.picPrinterPaperR00.TabStop = false;
            // 
            // lblPrinterPaperR02
            // 
            this.lblPrinterPaperR02.AutoEllipsis = true;
            this.lblPrinterPaperR02.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPrinterPaperR02, "lblPrinterPaperR02");
            this.lblPrinterPaperR02.Name = "lblPrinterPaperR02";
            this.lblPrinterPaperR02.UseMnemonic = false;
            // 
            // lblPrinterPaperR01
            // 
            this.lblPrinterPaperR01.AutoEllipsis = true;
            this.lblPrinterPaperR01.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPrinterPaperR01, "lblPrinterPaperR01");
            this.lblPrinterPaperR01.Name = "lblPrinterPaperR01";
            this.lblPrinterPaperR01.UseMnemonic = false;
            // 
            // lblPrinterPaperR00
            // 
            this.lblPrinterPaperR00.AutoEllipsis = true;
            this.lblPrinterPaperR00.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPrinterPaperR00, "lblPrinterPaperR00");
            this.lblPrinterPaperR00.Name = "lblPrinterPaperR00";
            this.lblPrinterPaperR00.UseMnemonic = false;
            // 
            // lblResultR
            // 
            resources.ApplyResources(this.lblResultR, "lblResultR");
            this.lblResultR.BackColor = System.Drawing.Color.Transparent;
            this.lblResultR.Name = "lblResultR";
            this.lblResultR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picResultR_MouseDown);
            this.lblResultR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picResultR_MouseUp);
            this.lblResultR.SizeChanged += new System.EventHandler(this.lblResult_Resize);
            // 
            // lblInProcessR
            // 
            resources.ApplyResources(this.lblInProcessR, "lblInProcessR");
            this.lblInProcessR.BackColor = System.Drawing.Color.Transparent;
            this.lblInProcessR.Name = "lblInProcessR";
            this.lblInProcessR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picInProcessR_MouseDown);
            this.lblInProcessR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picInProcessR_MouseUp);
            this.lblInProcessR.SizeChanged += new System.EventHandler(this.lblInProcess_Resize);
            // 
            // lblDailyCounterR06
            // 
            resources.ApplyResources(this.lblDailyCounterR06, "lblDailyCounterR06");
            this.lblDailyCounterR06.BackColor = System.Drawing.Color.Transparent;
            this.lblDailyCounterR06.Name = "lblDailyCounterR06";
            // 
            // lblDailyCounterR05
            // 
            resources.ApplyResources(this.lblDailyCounterR05, "lblDailyCounterR05");
            this.lblDailyCounterR05.BackColor = System.Drawing.Color.Transparent;
            this.lblDailyCounterR05.Name = "lblDailyCounterR05";
            // 
            // lblDailyCounterR04
            // 
            resources.ApplyResources(this.lblDailyCounterR04, "lblDailyCounterR04");
            this.lblDailyCounterR04.BackColor = System.Drawing.Color.Transparent;
            this.lblDailyCounterR04.Name = "lblDailyCounterR04";
            // 
            // lblDailyCounterR03
            // 
            resources.ApplyResources(this.lblDailyCounterR03, "lblDailyCounterR03");
            this.lblDailyCounterR03.BackColor = System.Drawing.Color.Transparent;
            this.lblDailyCounterR03.Name = "lblDailyCounterR03";
            // 
            // lblDailyCounterR02
            // 
            resources.ApplyResources(this.lblDailyCounterR02, "lblDailyCounterR02");
            this.lblDailyCounterR02.BackColor = System.Drawing.Color.Transparent;
            this.lblDailyCounterR02.Name = "lblDailyCounterR02";
            // 
            // lblDailyCounterR01
            // 
            resources.ApplyResources(this.lblDailyCounterR01, "lblDailyCounterR01");
            this.lblDailyCounterR01.BackColor = System.Drawing.Color.Transparent;
            this.lblDailyCounterR01.Name = "lblDailyCounterR01";
            // 
            // lblDailyCounterR00
            // 
            resources.ApplyResources(this.lblDailyCounterR00, "lblDailyCounterR00");
            this.lblDailyCounterR00.BackColor = System.Drawing.Color.Transparent;
            this.lblDailyCounterR00.Name = "lblDailyCounterR00";
            // 
            // lblDailyCounterR07
            // 
            resources.ApplyResources(this.lblDailyCounterR07, "lblDailyCounterR07");
            this.lblDailyCounterR07.BackColor = System.Drawing.Color.Transparent;
            this.lblDailyCounterR07.Name = "lblDailyCounterR07";
            // 
            // lblFreeSpaceR
            // 
            this.lblFreeSpaceR.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(59)))), ((int)(((byte)(59)))));
            this.lblFreeSpaceR.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(149)))), ((int)(((byte)(190)))), ((int)(((byte)(36)))));
            resources.ApplyResources(this.lblFreeSpaceR, "lblFreeSpaceR");
            this.lblFreeSpaceR.Name = "lblFreeSpaceR";
            // 
            // lblNumberOfOrdersR
            // 
            this.lblNumberOfOrdersR.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(61)))), ((int)(((byte)(61)))));
            resources.ApplyResources(this.lblNumberOfOrdersR, "lblNumberOfOrdersR");
            this.lblNumberOfOrdersR.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(101)))), ((int)(((byte)(31)))));
            this.lblNumberOfOrdersR.Name = "lblNumberOfOrdersR";
            // 
            // txtSearchR
            // 
            resources.ApplyResources(this.txtSearchR, "txtSearchR");
            this.txtSearchR.Name = "txtSearchR";
            // 
            // picFunctionR
            // 
            this.picFunctionR.Image = global::OperationScreen.Properties.Resources.BTN_F_N;
            resources.ApplyResources(this.picFunctionR, "picFunctionR");
            this.picFunctionR.Name = "picFunctionR";
            this.picFunctionR.TabStop = false;
            this.picFunctionR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picFunction_MouseDown);
            this.picFunctionR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picFunction_MouseUp);
            // 
            // picInProcessR
            // 
            this.picInProcessR.Image = global::OperationScreen.Properties.Resources.BTN_Change_N;
            resources.ApplyResources(this.picInProcessR, "picInProcessR");
            this.picInProcessR.Name = "picInProcessR";
            this.picInProcessR.TabStop = false;
            this.picInProcessR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picInProcessR_MouseDown);
            this.picInProcessR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picInProcessR_MouseUp);
            // 
            // picResultR
            // 
            this.picResultR.Image = global::OperationScreen.Properties.Resources.BTN_Change_S;
            resources.ApplyResources(this.picResultR, "picResultR");
            this.picResultR.Name = "picResultR";
            this.picResultR.TabStop = false;
            this.picResultR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picResultR_MouseDown);
            this.picResultR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picResultR_MouseUp);
            // 
            // picSelectAllR
            // 
            this.picSelectAllR.Image = global::OperationScreen.Properties.Resources.BTN_Select_All_Plus;
            resources.ApplyResources(this.picSelectAllR, "picSelectAllR");
            this.picSelectAllR.Name = "picSelectAllR";
            this.picSelectAllR.TabStop = false;
            this.picSelectAllR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picSelectAllR_MouseDown);
            this.picSelectAllR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picSelectAllR_MouseUp);
            // 
            // pnlResultOrderBase
            // 
            this.pnlResultOrderBase.BackColor = System.Drawing.Color.Black;
            this.pnlResultOrderBase.Controls.Add(this.barOrderCountR);
            resources.ApplyResources(this.pnlResultOrderBase, "pnlResultOrderBase");
            this.pnlResultOrderBase.MaximumSize = new System.Drawing.Size(774, 400);
            this.pnlResultOrderBase.MinimumSize = new System.Drawing.Size(774, 400);
            this.pnlResultOrderBase.Name = "pnlResultOrderBase";
            // 
            // barOrderCountR
            // 
            resources.ApplyResources(this.barOrderCountR, "barOrderCountR");
            this.barOrderCountR.LargeChange = 1;
            this.barOrderCountR.Maximum = 0;
            this.barOrderCountR.Name = "barOrderCountR";
            this.barOrderCountR.Scroll += new System.Windows.Forms.ScrollEventHandler(this.barOrderCountR_Scroll);
            // 
            // picStartStopR
            // 
            this.picStartStopR.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picStartStopR, "picStartStopR");
            this.picStartStopR.Name = "picStartStopR";
            this.picStartStopR.TabStop = false;
            this.picStartStopR.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picStartStop_MouseClick);
            this.picStartStopR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picStartStop_MouseDown);
            this.picStartStopR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picStartStop_MouseUp);
            // 
            // picReorderR
            // 
            this.picReorderR.Image = global::OperationScreen.Properties.Resources.BTN_Reorder_N;
            resources.ApplyResources(this.picReorderR, "picReorderR");
            this.picReorderR.Name = "picReorderR";
            this.picReorderR.TabStop = false;
            this.picReorderR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picReorderR_MouseDown);
            this.picReorderR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picReorderR_MouseUp);
            // 
            // picOrderInformationR
            // 
            this.picOrderInformationR.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picOrderInformationR, "picOrderInformationR");
            this.picOrderInformationR.Name = "picOrderInformationR";
            this.picOrderInformationR.TabStop = false;
            this.picOrderInformationR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picOrderInformationR_MouseDown);
            this.picOrderInformationR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picOrderInformationR_MouseUp);
            // 
            // picPrinterInformationR
            // 
            this.picPrinterInformationR.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picPrinterInformationR, "picPrinterInformationR");
            this.picPrinterInformationR.Name = "picPrinterInformationR";
            this.picPrinterInformationR.TabStop = false;
            this.picPrinterInformationR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picPrinterInformation_MouseDown);
            this.picPrinterInformationR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picPrinterInformation_MouseUp);
            // 
            // picPrinterIndicatorR
            // 
            this.picPrinterIndicatorR.Image = global::OperationScreen.Properties.Resources.ILST_MachineStatus_Indicator_N;
            resources.ApplyResources(this.picPrinterIndicatorR, "picPrinterIndicatorR");
            this.picPrinterIndicatorR.Name = "picPrinterIndicatorR";
            this.picPrinterIndicatorR.TabStop = false;
            // 
            // picDailyCounterR
            // 
            this.picDailyCounterR.Image = global::OperationScreen.Properties.Resources.ILST_Counter_ON;
            resources.ApplyResources(this.picDailyCounterR, "picDailyCounterR");
            this.picDailyCounterR.Name = "picDailyCounterR";
            this.picDailyCounterR.TabStop = false;
            // 
            // picSearchR
            // 
            this.picSearchR.BackColor = System.Drawing.SystemColors.Control;
            this.picSearchR.Image = global::OperationScreen.Properties.Resources.BTN_Search_N;
            resources.ApplyResources(this.picSearchR, "picSearchR");
            this.picSearchR.Name = "picSearchR";
            this.picSearchR.TabStop = false;
            this.picSearchR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picSearchR_MouseDown);
            this.picSearchR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picSearchR_MouseUp);
            // 
            // picClearR
            // 
            this.picClearR.BackColor = System.Drawing.SystemColors.Control;
            this.picClearR.Image = global::OperationScreen.Properties.Resources.BTN_Clear_N;
            resources.ApplyResources(this.picClearR, "picClearR");
            this.picClearR.Name = "picClearR";
            this.picClearR.TabStop = false;
            this.picClearR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picClearR_MouseDown);
            this.picClearR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picClearR_MouseUp);
            // 
            // picDeleteR
            // 
            this.picDeleteR.Image = global::OperationScreen.Properties.Resources.BTN_DELETE_N;
            resources.ApplyResources(this.picDeleteR, "picDeleteR");
            this.picDeleteR.Name = "picDeleteR";
            this.picDeleteR.TabStop = false;
            this.picDeleteR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picDeleteR_MouseDown);
            this.picDeleteR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picDeleteR_MouseUp);
            // 
            // pnlPrinterR
            // 
            this.pnlPrinterR.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(79)))), ((int)(((byte)(82)))));
            this.pnlPrinterR.Controls.Add(this.btnPrinterR07);
            this.pnlPrinterR.Controls.Add(this.btnPrinterR06);
            this.pnlPrinterR.Controls.Add(this.btnPrinterR05);
            this.pnlPrinterR.Controls.Add(this.btnPrinterR04);
            this.pnlPrinterR.Controls.Add(this.btnPrinterR03);
            this.pnlPrinterR.Controls.Add(this.btnPrinterR02);
            this.pnlPrinterR.Controls.Add(this.btnPrinterR01);
            this.pnlPrinterR.Controls.Add(this.btnPrinterR00);
            resources.ApplyResources(this.pnlPrinterR, "pnlPrinterR");
            this.pnlPrinterR.Name = "pnlPrinterR";
            // 
            // btnPrinterR07
            // 
            this.btnPrinterR07.Image = global::OperationScreen.Properties.Resources.ILST_MachineName_Bk_N;
            resources.ApplyResources(this.btnPrinterR07, "btnPrinterR07");
            this.btnPrinterR07.Name = "btnPrinterR07";
            this.btnPrinterR07.Tag = "7";
            this.btnPrinterR07.UseMnemonic = false;
            this.btnPrinterR07.Click += new System.EventHandler(this.btnPrinter04_Enter);
            // 
            // btnPrinterR06
            // 
            this.btnPrinterR06.Image = global::OperationScreen.Properties.Resources.ILST_MachineName_Bk_N;
            resources.ApplyResources(this.btnPrinterR06, "btnPrinterR06");
            this.btnPrinterR06.Name = "btnPrinterR06";
            this.btnPrinterR06.Tag = "6";
            this.btnPrinterR06.UseMnemonic = false;
            this.btnPrinterR06.Click += new System.EventHandler(this.btnPrinter04_Enter);
            // 
            // btnPrinterR05
            // 
            this.btnPrinterR05.Image = global::OperationScreen.Properties.Resources.ILST_MachineName_Bk_N;
            resources.ApplyResources(this.btnPrinterR05, "btnPrinterR05");
            this.btnPrinterR05.Name = "btnPrinterR05";
            this.btnPrinterR05.Tag = "5";
            this.btnPrinterR05.UseMnemonic = false;
            this.btnPrinterR05.Click += new System.EventHandler(this.btnPrinter04_Enter);
            // 
            // btnPrinterR04
            // 
            this.btnPrinterR04.Image = global::OperationScreen.Properties.Resources.ILST_MachineName_Bk_N;
            resources.ApplyResources(this.btnPrinterR04, "btnPrinterR04");
            this.btnPrinterR04.Name = "btnPrinterR04";
            this.btnPrinterR04.Tag = "4";
            this.btnPrinterR04.UseMnemonic = false;
            this.btnPrinterR04.Click += new System.EventHandler(this.btnPrinter04_Enter);
            // 
            // btnPrinterR03
            // 
            this.btnPrinterR03.Image = global::OperationScreen.Properties.Resources.ILST_MachineName_Bk_N;
            resources.ApplyResources(this.btnPrinterR03, "btnPrinterR03");
            this.btnPrinterR03.Name = "btnPrinterR03";
            this.btnPrinterR03.Tag = "3";
            this.btnPrinterR03.UseMnemonic = false;
            this.btnPrinterR03.Click += new System.EventHandler(this.btnPrinter04_Enter);
            // 
            // btnPrinterR02
            // 
            this.btnPrinterR02.Image = global::OperationScreen.Properties.Resources.ILST_MachineName_Bk_N;
            resources.ApplyResources(this.btnPrinterR02, "btnPrinterR02");
            this.btnPrinterR02.Name = "btnPrinterR02";
            this.btnPrinterR02.Tag = "2";
            this.btnPrinterR02.UseMnemonic = false;
            this.btnPrinterR02.Click += new System.EventHandler(this.btnPrinter04_Enter);
            // 
            // btnPrinterR01
            // 
            this.btnPrinterR01.Image = global::OperationScreen.Properties.Resources.ILST_MachineName_Bk_N;
            resources.ApplyResources(this.btnPrinterR01, "btnPrinterR01");
            this.btnPrinterR01.Name = "btnPrinterR01";
            this.btnPrinterR01.Tag = "1";
            this.btnPrinterR01.UseMnemonic = false;
            this.btnPrinterR01.Click += new System.EventHandler(this.btnPrinter04_Enter);
            // 
            // btnPrinterR00
            // 
            this.btnPrinterR00.Image = global::OperationScreen.Properties.Resources.ILST_MachineName_Bk_N;
            resources.ApplyResources(this.btnPrinterR00, "btnPrinterR00");
            this.btnPrinterR00.Name = "btnPrinterR00";
            this.btnPrinterR00.Tag = "0";
            this.btnPrinterR00.UseMnemonic = false;
            this.btnPrinterR00.Click += new System.EventHandler(this.btnPrinter04_Enter);
            // 
            // proOperationFrm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.barStatus);
            this.Controls.Add(this.pnlInProcess);
            this.Controls.Add(this.pnlResult);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "proOperationFrm";
            this.ShowInTaskbar = false;
            this.TransparencyKey = System.Drawing.Color.Red;
            this.Deactivate += new System.EventHandler(this.proOperationFrm_Deactivate);
            this.Load += new System.EventHandler(this.proOperationFrm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.proOperationFrm_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.proOperationFrm_MouseClick);
            this.Activated += new System.EventHandler(this.proOperationFrm_Activated);
            this.Enter += new System.EventHandler(this.proOperationFrm_Enter);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.proOperationFrm_FormClosed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.proOperationFrm_KeyPress);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.proOperationFrm_FormClosing);
            this.Invalidated += new System.Windows.Forms.InvalidateEventHandler(this.proOperationFrm_Invalidated);
            this.barStatus.ResumeLayout(false);
            this.barStatus.PerformLayout();
            this.pnlInProcess.ResumeLayout(false);
            this.pnlInProcess.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picOrderStartStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHighPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMediaOut)).EndInit();
            this.pnlPrinterInfo.ResumeLayout(false);
            this.pnlPrinterInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaper04)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaper01)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaper02)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaper03)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaper00)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picResult)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFunction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInProcess)).EndInit();
            this.pnlInProcessOrderBase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picStartStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStartPause)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOrderInformation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterInformation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterIndicator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDailyCounter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picUp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDelete)).EndInit();
            this.pnlPrinter.ResumeLayout(false);
            this.pnlResult.ResumeLayout(false);
            this.pnlResult.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFixedOrderR)).EndInit();
            this.pnlPrinterInfoR.ResumeLayout(false);
            this.pnlPrinterInfoR.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaperR04)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaperR01)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaperR02)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaperR03)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterPaperR00)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFunctionR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInProcessR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picResultR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSelectAllR)).EndInit();
            this.pnlResultOrderBase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picStartStopR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picReorderR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOrderInformationR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterInformationR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPrinterIndicatorR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDailyCounterR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSearchR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClearR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDeleteR)).EndInit();
            this.pnlPrinterR.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
