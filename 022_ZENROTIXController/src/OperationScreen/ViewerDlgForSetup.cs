/*
 * A single-instance test panel that pushes simulated device status into the owning check screen,
 * which is a frmStartingCheck, frmDailySetup or frmEndingCheck. GetInstance creates the form and
 * records the screen type, and OnClosing clears the instance so the next call starts fresh. On
 * load, the screen type decides which radio buttons and combo boxes show. ProcessType_Load then
 * fills the combo boxes from enum names for the checked device type, and it runs again on every
 * radio change. The OCCUR button parses those selections and calls a write method on Owner, which
 * must be a form of the type matching the screen type.
 */
namespace ZENROTIX.Controller.OperationScreen
{
    using ZENROTIX.Controller.Common;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ViewerDlgForSetup : Form
    {
        /// <summary>
        /// Static so the form outlives each call; it is null until GetInstance runs and again after
        /// closing.
        /// </summary>
        private static ViewerDlgForSetup instance;
        /// <summary>
        /// Set only when a new instance is created, so a second GetInstance with another type gets
        /// the open form with its first type.
        /// </summary>
        private static eSteupScreenType m_ScreenType;
        private IContainer components;
        private Label lbl_DeviceName;
        private Label lbl_State;
        private Label lbl_AutoSetup;
        private TextBox Txt_DeviceName;
        private ComboBox Cmb_DeviceState;
        private ComboBox Cmb_StartState;
        private ComboBox Cmb_AutoState;
        private Button Btn_Occur;
        private RadioButton Radio_Output;
        private RadioButton Radio_Input;
        private RadioButton Radio_Message;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label label1;

        /// <summary>
        /// Combo items are these names in declaration order, and the selected index goes to the
        /// owner as a number: 0 Impossibility, 1 Incomplete, 2 complete.
        /// </summary>
        private enum eAutoSetupStatusStr
        {
            Impossibility,
            Incomplete,
            complete
        }

        private enum eSetupStatusStr
        {
            Incomplete,
            complete
        }

        /// <summary>
        /// Adds Unnecessary at index 2 for the input-device status list.
        /// </summary>
        private enum eSetupStatusStrScanner
        {
            Incomplete,
            complete,
            Unnecessary
        }

        private ViewerDlgForSetup()
        {
            this.InitializeComponent();
        }

        private void ViewerDlgForSetup_Load(object sender, EventArgs e)
        {
            // Appends the screen type name to the caption, for example "@VeiwerFor" plus
            // "ENDINGCHECK".
            this.Text = this.Text + Enum.GetName(typeof(eSteupScreenType), m_ScreenType);
            this.Txt_DeviceName.Text = ViewerCommon.TestDeviceStr;
            switch (m_ScreenType)
            {
                case eSteupScreenType.STARTINGCHECK:
                    this.StartingCheck_LoadSet();
                    break;

                case eSteupScreenType.DAILYSETUP:
                    this.DailySetup_LoadSet();
                    break;

                case eSteupScreenType.ENDINGCHECK:
                    this.EndingCheck_LoadSet();
                    break;
            }
            // Runs after the visibility set-up so the combo boxes get items for the checked radio,
            // which each of the three set-ups makes Radio_Output.
            this.ProcessType_Load(sender, e);
        }

        private void StartingCheck_LoadSet()
        {
            this.lbl_AutoSetup.Visible = true;
            this.Radio_Output.Visible = true;
            this.Radio_Input.Visible = false;
            this.Radio_Message.Visible = false;
            this.Radio_Output.Checked = true;
            this.Radio_Input.Checked = false;
            this.Radio_Message.Checked = false;
            this.Cmb_DeviceState.Visible = true;
            this.Cmb_StartState.Visible = true;
            this.Cmb_AutoState.Visible = true;
        }

        private void DailySetup_LoadSet()
        {
            this.lbl_AutoSetup.Visible = false;
            this.Radio_Output.Visible = true;
            this.Radio_Input.Visible = false;
            this.Radio_Message.Visible = false;
            this.Radio_Output.Checked = true;
            this.Radio_Input.Checked = false;
            this.Radio_Message.Checked = false;
            this.Cmb_DeviceState.Visible = true;
            // Cmb_StartState is hidden on this screen, so Cmb_AutoState moves into its place.
            this.Cmb_AutoState.Left = this.Cmb_StartState.Left;
            this.Cmb_StartState.Visible = false;
            this.Cmb_AutoState.Visible = true;
        }

        private void EndingCheck_LoadSet()
        {
            this.lbl_AutoSetup.Visible = false;
            this.Radio_Output.Visible = true;
            this.Radio_Input.Visible = true;
            this.Radio_Message.Visible = true;
            this.Radio_Output.Checked = true;
            this.Radio_Input.Checked = false;
            this.Radio_Message.Checked = false;
            this.Cmb_DeviceState.Visible = true;
            this.Cmb_AutoState.Left = this.Cmb_StartState.Left;
            this.Cmb_StartState.Visible = false;
            this.Cmb_AutoState.Visible = true;
        }

        /// <summary>
        /// Returns the existing form when one is open, and the screen type argument is then
        /// ignored.
        /// </summary>
        public static ViewerDlgForSetup GetInstance(eSteupScreenType ScreenType)
        {
            if (instance == null)
            {
                instance = new ViewerDlgForSetup();
                m_ScreenType = ScreenType;
            }
            return instance;
        }

        /// <summary>
        /// Called from Load and from each radio's CheckedChanged. Switching radios raises it for
        /// both the button losing the check and the one gaining it, and each call rebuilds from
        /// whichever button is checked now.
        /// </summary>
        private void ProcessType_Load(object sender, EventArgs e)
        {
            if (this.Radio_Output.Checked)
            {
                this.Txt_DeviceName.Enabled = true;
                // Items are enum names so Enum.Parse can turn the selected text back into a value
                // when OCCUR is pressed.
                string[] items = Enum.GetNames(typeof(eOpeScreenPrinterStatus));
                ViewerCommon.CmbBox_Load(this.Cmb_DeviceState, items);
                this.Cmb_DeviceState.Enabled = true;
                items = Enum.GetNames(typeof(eSetupStatusStr));
                ViewerCommon.CmbBox_Load(this.Cmb_StartState, items);
                this.Cmb_StartState.Enabled = true;
                items = Enum.GetNames(typeof(eAutoSetupStatusStr));
                ViewerCommon.CmbBox_Load(this.Cmb_AutoState, items);
                if (m_ScreenType == eSteupScreenType.STARTINGCHECK)
                {
                    this.Cmb_AutoState.Enabled = true;
                    return;
                }
                if (m_ScreenType == eSteupScreenType.ENDINGCHECK)
                {
                    this.Cmb_AutoState.Enabled = true;
                    // Undoes the swap made for input devices on the ending check, bringing
                    // Cmb_AutoState back over Cmb_StartState.
                    this.Cmb_StartState.Visible = false;
                    this.Cmb_AutoState.Visible = true;
                    return;
                }

                if (m_ScreenType == eSteupScreenType.DAILYSETUP)
                {
                    this.Cmb_AutoState.Enabled = true;
                    return;
                }

                // Reached only for a screen type other than the three above.
                this.Cmb_AutoState.Enabled = false;
                return;
            }

            if(this.Radio_Input.Checked)
            {
                this.Txt_DeviceName.Enabled = true;
                string[] scannerItems = Enum.GetNames(typeof(eOpeScreenScannerStatus));
                ViewerCommon.CmbBox_Load(this.Cmb_DeviceState, scannerItems);
                this.Cmb_DeviceState.Enabled = true;
                string[] statusItems = Enum.GetNames(typeof(eSetupStatusStrScanner));
                if (m_ScreenType == eSteupScreenType.ENDINGCHECK)
                {
                    // On the ending check both status combo boxes sit at the same spot, so the
                    // scanner status list takes the visible slot.
                    this.Cmb_StartState.Visible = true;
                    this.Cmb_AutoState.Visible = false;
                }
                ViewerCommon.CmbBox_Load(this.Cmb_StartState, statusItems);
                this.Cmb_StartState.Enabled = true;
                this.Cmb_AutoState.Enabled = false;
                return;
            }

            if (this.Radio_Message.Checked)
            {
                this.Txt_DeviceName.Enabled = false;
                this.Cmb_DeviceState.Enabled = false;
                this.Cmb_StartState.Enabled = false;
                this.Cmb_AutoState.Enabled = false;
                if (m_ScreenType == eSteupScreenType.ENDINGCHECK)
                {
                    // Message mode needs no status, so both status combo boxes are hidden on the
                    // ending check.
                    this.Cmb_StartState.Visible = false;
                    this.Cmb_AutoState.Visible = false;
                }
            }
        }

        private void Btn_Occur_Click(object sender, EventArgs e)
        {
            // Screen types other than these three cases do nothing.
            switch (m_ScreenType)
            {
                case eSteupScreenType.STARTINGCHECK:
                    this.StartingCheck_Occer();
                    return;

                case eSteupScreenType.DAILYSETUP:
                    this.DailySetup_Occer();
                    return;

                case eSteupScreenType.ENDINGCHECK:
                    this.EndingCheck_Occer();
                    return;
            }
        }

        private void StartingCheck_Occer()
        {
            string name = ViewerCommon.AddAt(this.Txt_DeviceName.Text);
            // Needs an item selected in Cmb_DeviceState, since a null SelectedItem would throw
            // here.
            eOpeScreenPrinterStatus st = (eOpeScreenPrinterStatus) Enum.Parse(typeof(eOpeScreenPrinterStatus), this.Cmb_DeviceState.SelectedItem.ToString());
            uint stPrt2ndStat = 0;
            // Maps the setup index to a status: index 0 (Incomplete) sends 0, and any other index
            // sends 2.
            if (this.Cmb_StartState.SelectedIndex != 0)
            {
                stPrt2ndStat = 2;
            }
            ((frmStartingCheck) base.Owner).WriteOutputDeviceInfoText(7, name, st, stPrt2ndStat, this.Cmb_AutoState.SelectedIndex);
        }

        private void DailySetup_Occer()
        {
            string name = ViewerCommon.AddAt(this.Txt_DeviceName.Text);
            eOpeScreenPrinterStatus st = (eOpeScreenPrinterStatus) Enum.Parse(typeof(eOpeScreenPrinterStatus), this.Cmb_DeviceState.SelectedItem.ToString());
            ((frmDailySetup) base.Owner).WriteOutputDeviceInfoText(7, name, st, this.Cmb_AutoState.SelectedIndex);
        }

        private void EndingCheck_Occer()
        {
            string name = ViewerCommon.AddAt(this.Txt_DeviceName.Text);
            // Branches follow the checked radio, and each branch casts Owner to frmEndingCheck.
            if (this.Radio_Output.Checked)
            {
                eOpeScreenPrinterStatus st = (eOpeScreenPrinterStatus) Enum.Parse(typeof(eOpeScreenPrinterStatus), this.Cmb_DeviceState.SelectedItem.ToString());
                ((frmEndingCheck) base.Owner).WriteOutputDeviceInfoText(7, name, st, this.Cmb_AutoState.SelectedIndex);
            }
            else if(this.Radio_Input.Checked)
            {
                // Parsed as a scanner status because the input branch loaded scanner names into
                // Cmb_DeviceState.
                eOpeScreenScannerStatus stScanner = (eOpeScreenScannerStatus) Enum.Parse(typeof(eOpeScreenScannerStatus), this.Cmb_DeviceState.SelectedItem.ToString());
                ((frmEndingCheck) base.Owner).WriteInputDeviceInfoText(0, name, stScanner, this.Cmb_StartState.SelectedIndex);
            }
            else if (this.Radio_Message.Checked)
            {
                ((frmEndingCheck) base.Owner).LoadMesageBox();
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cleared so the next GetInstance builds a new form and records a new screen type.
            instance = null;
            base.OnClosing(e);
        }

        private void Cmb_AutoState_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Radio_Output starts checked and Cmb_AutoState starts disabled, and with StartPosition
        /// set to Manual the caller places the window.
        /// </summary>
        private void InitializeComponent()
        {
            Txt_DeviceName = new TextBox();
            lbl_DeviceName = new Label();
            lbl_State = new Label();
            Cmb_DeviceState = new ComboBox();
            Cmb_StartState = new ComboBox();
            lbl_AutoSetup = new Label();
            Cmb_AutoState = new ComboBox();
            Btn_Occur = new Button();
            Radio_Output = new RadioButton();
            Radio_Input = new RadioButton();
            Radio_Message = new RadioButton();
            groupBox1 = new GroupBox();
            label1 = new Label();
            groupBox2 = new GroupBox();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            Txt_DeviceName.Font = new Font("MS UI Gothic", 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
            Txt_DeviceName.Location = new Point(0x10, 0x1b);
            Txt_DeviceName.MaxLength = 20;
            Txt_DeviceName.Name = "Txt_DeviceName";
            Txt_DeviceName.Size = new Size(90, 0x13);
            Txt_DeviceName.TabIndex = 3;
            Txt_DeviceName.Text = "TestView";
            lbl_DeviceName.AutoSize = true;
            lbl_DeviceName.Font = new Font("MS UI Gothic", 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
            lbl_DeviceName.Location = new Point(14, 0);
            lbl_DeviceName.Name = "lbl_DeviceName";
            lbl_DeviceName.Size = new Size(0x45, 12);
            lbl_DeviceName.TabIndex = 0;
            lbl_DeviceName.Text = "DeviceName";
            lbl_State.AutoSize = true;
            lbl_State.Font = new Font("MS UI Gothic", 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
            lbl_State.Location = new Point(0xde, 0);
            lbl_State.Name = "lbl_State";
            lbl_State.Size = new Size(0x26, 12);
            lbl_State.TabIndex = 1;
            lbl_State.Text = "Status";
            Cmb_DeviceState.DropDownStyle = ComboBoxStyle.DropDownList;
            Cmb_DeviceState.Font = new Font("MS UI Gothic", 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
            Cmb_DeviceState.FormattingEnabled = true;
            Cmb_DeviceState.Location = new Point(0x74, 0x1b);
            Cmb_DeviceState.Name = "Cmb_DeviceState";
            Cmb_DeviceState.Size = new Size(0x62, 20);
            Cmb_DeviceState.TabIndex = 4;
            Cmb_StartState.DropDownStyle = ComboBoxStyle.DropDownList;
            Cmb_StartState.Font = new Font("MS UI Gothic", 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
            Cmb_StartState.FormattingEnabled = true;
            Cmb_StartState.ImeMode = ImeMode.NoControl;
            Cmb_StartState.Location = new Point(0xe0, 0x1b);
            Cmb_StartState.Name = "Cmb_StartState";
            Cmb_StartState.Size = new Size(0x60, 20);
            Cmb_StartState.TabIndex = 5;
            lbl_AutoSetup.AutoSize = true;
            lbl_AutoSetup.Font = new Font("MS UI Gothic", 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
            lbl_AutoSetup.Location = new Point(0x148, 0);
            lbl_AutoSetup.Name = "lbl_AutoSetup";
            lbl_AutoSetup.Size = new Size(0x3a, 12);
            lbl_AutoSetup.TabIndex = 2;
            lbl_AutoSetup.Text = "AutoSetup";
            Cmb_AutoState.DropDownStyle = ComboBoxStyle.DropDownList;
            Cmb_AutoState.Enabled = false;
            Cmb_AutoState.Font = new Font("MS UI Gothic", 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
            Cmb_AutoState.FormattingEnabled = true;
            Cmb_AutoState.Location = new Point(330, 0x1b);
            Cmb_AutoState.Name = "Cmb_AutoState";
            Cmb_AutoState.Size = new Size(0x62, 20);
            Cmb_AutoState.TabIndex = 6;
            Cmb_AutoState.SelectedIndexChanged += new EventHandler(Cmb_AutoState_SelectedIndexChanged);
            Btn_Occur.Font = new Font("MS UI Gothic", 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
            Btn_Occur.Location = new Point(0x160, 0x53);
            Btn_Occur.Name = "Btn_Occur";
            Btn_Occur.Size = new Size(0x6f, 0x2d);
            Btn_Occur.TabIndex = 2;
            Btn_Occur.Text = "OCCUR";
            Btn_Occur.UseVisualStyleBackColor = true;
            Btn_Occur.Click += new EventHandler(Btn_Occur_Click);
            Radio_Output.AutoSize = true;
            Radio_Output.Checked = true;
            Radio_Output.Location = new Point(0x10, 0x16);
            Radio_Output.Name = "Radio_Output";
            Radio_Output.Size = new Size(0x5c, 0x10);
            Radio_Output.TabIndex = 1;
            Radio_Output.TabStop = true;
            Radio_Output.Text = "OutputDevice";
            Radio_Output.UseVisualStyleBackColor = true;
            Radio_Output.CheckedChanged += new EventHandler(ProcessType_Load);
            Radio_Input.AutoSize = true;
            Radio_Input.Location = new Point(0x7c, 0x16);
            Radio_Input.Name = "Radio_Input";
            Radio_Input.Size = new Size(0x53, 0x10);
            Radio_Input.TabIndex = 2;
            Radio_Input.TabStop = true;
            Radio_Input.Text = "InputDevice";
            Radio_Input.UseVisualStyleBackColor = true;
            Radio_Input.CheckedChanged += new EventHandler(ProcessType_Load);
            Radio_Message.AutoSize = true;
            Radio_Message.Location = new Point(0xdf, 0x16);
            Radio_Message.Name = "Radio_Message";
            Radio_Message.Size = new Size(0x44, 0x10);
            Radio_Message.TabIndex = 3;
            Radio_Message.TabStop = true;
            Radio_Message.Text = "Message";
            Radio_Message.UseVisualStyleBackColor = true;
            Radio_Message.CheckedChanged += new EventHandler(ProcessType_Load);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(Radio_Message);
            groupBox1.Controls.Add(Radio_Output);
            groupBox1.Controls.Add(Radio_Input);
            groupBox1.Location = new Point(0x16, 0x4f);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(0x137, 0x31);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            label1.AutoSize = true;
            label1.Location = new Point(14, 0);
            label1.Name = "label1";
            label1.Size = new Size(0x1e, 12);
            label1.TabIndex = 0;
            label1.Text = "Type";
            groupBox2.Controls.Add(Cmb_AutoState);
            groupBox2.Controls.Add(lbl_AutoSetup);
            groupBox2.Controls.Add(Cmb_StartState);
            groupBox2.Controls.Add(Cmb_DeviceState);
            groupBox2.Controls.Add(lbl_State);
            groupBox2.Controls.Add(lbl_DeviceName);
            groupBox2.Controls.Add(Txt_DeviceName);
            groupBox2.Location = new Point(0x16, 12);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(0x1b9, 0x3d);
            groupBox2.TabIndex = 0;
            groupBox2.TabStop = false;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = SystemColors.ControlLight;
            ClientSize = new Size(0x1e5, 0x91);
            ControlBox = false;
            base.Controls.Add(groupBox2);
            base.Controls.Add(groupBox1);
            base.Controls.Add(Btn_Occur);
            Font = new Font("MS UI Gothic", 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ViewerDlgForSetup";
            Opacity = 0.9;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "@VeiwerFor";
            Load += new EventHandler(ViewerDlgForSetup_Load);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }
    }
}
