/*
 * Builds a launcher form with one button per configured plugin that is allowed for the current
 * pass level. The constructor reads the /L language and /P pass-level arguments, moves the working
 * directory to the program folder, starts the log, loads messages and configuration, then drops
 * disallowed plugin entries. Next it creates the plugin instances and builds the buttons. Each
 * button's Tag is an index into both the configuration plugin list and m_plugins. A click runs
 * that plugin and may record a reboot flag, which btnClose_Click hands to Program.m_ExitCode when
 * the form closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using ZENROTIX.TOOL.ezcDBM.Common;
using ZENROTIX.TOOL.ezcDBM.Plugin;
using ZENROTIX.TOOL.ezcDBM.Plugin.DBAccess;
using System.Diagnostics;

namespace ZENROTIX.TOOL.ezcDBM
{
    public partial class frmMain : Form
    {
        CCommonLog m_log;
        /// <summary>
        /// The plugin buttons in configuration order, then btnClose (added last in initDisplay);
        /// used to disable, re-enable and highlight every button together.
        /// </summary>
        List<Button> m_btn = new List<Button>();

        private IPlugin[] m_plugins;
        // 機能ボタンからプラグインを特定するためのインデックス

        String m_lang = "ENGLISH";
        /// <summary>
        /// Pass level used when no /P argument is given; plugins are shown only if their PassLevel
        /// list is empty or contains this value.
        /// </summary>
        int m_Passlavel = 127;
        /// <summary>
        /// Stays 0 unless a plugin that needs a reboot returns 0 or 1; the last such run wins, and
        /// the value becomes the process exit code on close.
        /// </summary>
        int m_RebootFlg;

        public frmMain()
        {
            InitializeComponent();

            // Every argument is upper-cased and tested, including the executable path at index 0.
            // An argument containing "/L" is never checked for "/P".
            foreach (string arg in Environment.GetCommandLineArgs())
            {
                string args = arg.ToUpper();
                if (args.Contains("/L"))
                {
                    string[] s = args.Split('=');
                    if (s.Length > 1)
                    {
                        // Only the part before any double quote is kept, e.g. /l=japanese gives
                        // "JAPANESE". A non-numeric /P value makes int.Parse throw in the
                        // constructor.
                        string[] s1 = s[1].Split('"');
                        m_lang = s1[0];
                    }
                }
                else if (args.Contains("/P"))
                {
                    string[] s = args.Split('=');
                    if (s.Length > 1)
                    {
                        m_Passlavel = int.Parse(s[1]);
                    }
                }
            }
            // 起動時処理
            {
                Process currentprocess = Process.GetCurrentProcess();
                // The program's own file: under Mono MainModule is the runtime, not the program.
                String path = Path.GetDirectoryName(Application.ExecutablePath);
                String currentPath = Directory.GetCurrentDirectory();
                if (path != currentPath)
                {
                    Directory.SetCurrentDirectory(path);
                }

                m_log = new CCommonLog();
                m_log.LOG_FATAL("---- log start ----");
                m_log.LOG_INFO(String.Format("lang={0} : PassLevel={1}", m_lang, m_Passlavel));
                CMessageMan.InitializeMessage(m_lang);

                // 設定ファイル読み込み
                CommonVar.loadConfig(m_log);

                // PassLevelで表示する機能を制限する
                {
                    // Runs backwards so RemoveAt(i) does not shift entries not yet visited. For
                    // example, with PassLevel [132, 136] and level 127, that entry is removed.
                    for (int i = CommonVar.appConf.ezcDBM.Plugin.Count - 1; i >= 0; i--)
                    {
                        if (CommonVar.appConf.ezcDBM.Plugin[i].PassLevel.Count > 0)
                        {
                            bool enableFlg = false;
                            for (int j = 0; j < CommonVar.appConf.ezcDBM.Plugin[i].PassLevel.Count; j++)
                            {
                                if (CommonVar.appConf.ezcDBM.Plugin[i].PassLevel[j] == m_Passlavel)
                                {
                                    enableFlg = true;
                                    break;
                                }
                            }
                            if (!enableFlg)
                            {
                                CommonVar.appConf.ezcDBM.Plugin.RemoveAt(i);
                            }
                        }
                    }
                }

                // プラグインの動的読み込み
                PluginInfo[] plugins_info = PluginInfo.FindPlugins(CommonVar.appConf.ezcDBM);
                m_plugins = new IPlugin[plugins_info.Length];

                // The click handler uses one index into both this array and the configuration
                // Plugin list, so both must keep the same order and length.
                for (int i = 0; i < plugins_info.Length; i++)
                {
                    m_plugins[i] = plugins_info[i].CreateInstance();
                }

                // 初期表示設定
                // ※ 表示名を決定する

                initDisplay();

                // Set again after plugin loading and display setup, so later relative paths still
                // resolve from the program folder whatever those steps changed.
                Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
                
            }
        }

        /// <summary>
        /// Writes the closing entry, then calls FileOut, as the error path in button1_Click also
        /// does.
        /// </summary>
        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_log.LOG_INFO("---- log end ----");
            m_log.FileOut();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;

            try
            {
                // Run executes on the UI thread, so Refresh repaints the disabled buttons before
                // it starts; btnClose is disabled too, which blocks closing mid-run.
                for (int i = 0; i < m_btn.Count; i++)
                {
                    m_btn[i].Enabled = false;
                    m_btn[i].Refresh();
                }

                // Tag holds the loop index set in initDisplay, boxed as an int; ToString and
                // int.Parse turn it back into a number.
                int index = int.Parse(btn.Tag.ToString());
                m_log.LOG_INFO(String.Format("{0} Start",
                    CommonVar.appConf.ezcDBM.Plugin[index].Title));

                int res = m_plugins[index].Run(CommonVar.appConf.ezcDBM.Tables.Table,
                                            CommonVar.appConf.ezcDBM.Indexs.Index,
                                            null);

                m_log.LOG_INFO(String.Format("{0} End : Res={1}",
                    CommonVar.appConf.ezcDBM.Plugin[index].Title, res));

                // Only results 0 and 1 count toward a reboot; the entry whose Title is 43201 sets
                // flag 2, and every other one sets 1.
                if (CommonVar.appConf.ezcDBM.Plugin[index].NeedReboot == "Yes" &&
                    res < 2)
                {
                    if (CommonVar.appConf.ezcDBM.Plugin[index].Title == 43201)
                    {
                        m_RebootFlg = 2;
                    }
                    else
                    {
                        m_RebootFlg = 1;
                    }
                }

                // Results 1, 2 and any other value not listed here show no message.
                switch (res)
                {
                    case 0:
                        MessageBox.Show(CMessageMan.getMessage(42041), string.Empty, MessageBoxButtons.OK);
                        break;
                    case 3:
                        MessageBox.Show(CMessageMan.getMessage(4724), string.Empty, MessageBoxButtons.OK);
                        break;
                    case 4:
                        // Integer division truncates. For example, a source of 3,221,225,472 bytes
                        // and a destination of 1,073,741,824 bytes give 2,147,483,648 / 1024 /
                        // 1024 = 2048.
                        long file_size = (dumpVar.backupSrcSize - dumpVar.backupDestSize) / 1024 / 1024;
                        string str1 = string.Format("{0}", CMessageMan.getMessage(1613));
                        string str2 = string.Format("{0} {1}", CMessageMan.getMessage(7029), dumpVar.backupDestDrive);
                        string str3 = string.Format("{0} {1}kbyte", CMessageMan.getMessage(3872), file_size);
                        MessageBox.Show(str1 + Environment.NewLine + str2 + Environment.NewLine + str3, string.Empty, MessageBoxButtons.OK);
                        break;
                }
            }
            catch (Exception ex)
            {
                // ※ エラー表示
                m_log.LOG_FATAL(ex.Message);
                m_log.putLogStackTrace(ex.StackTrace);
                m_log.FileOut();
                // A thrown exception shows the same message as result 3, after the log is written
                // out.
                MessageBox.Show(CMessageMan.getMessage(4724), string.Empty, MessageBoxButtons.OK);
            }
            finally
            {
                // Runs after success or failure, so the buttons never stay disabled.
                for (int i = 0; i < m_btn.Count; i++)
                {
                    m_btn[i].Enabled = true;
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Program.m_ExitCode = m_RebootFlg;

            this.Close();
        }

        private void initDisplay()
        {
            // フォント名を決定する
            this.Font = new System.Drawing.Font(CMessageMan.getMessage(3000), this.Font.Size);

            this.Text = CMessageMan.getMessage(CommonVar.appConf.ezcDBM.Title);
            btnClose.Text = CMessageMan.getMessage(3943);

            // Passlevelも表示する
            switch (m_Passlavel)
            {
                
                // Only these pass levels add a tag to the title; the default 127 adds none.
                case 132:
                case 134:
                    this.Text += "[SP]";
                    break;
                case 136:
                    this.Text += "[PP]";
                    break;
            }

            for (int i = 0; i < CommonVar.appConf.ezcDBM.Plugin.Count; i++)
            {
                Button btn = new Button();
                btn.Text = CMessageMan.getMessage(CommonVar.appConf.ezcDBM.Plugin[i].Title);
                btn.Visible = true;
                btn.Width = 400;
                btn.Height = 37;
                btn.Click += new EventHandler(button1_Click);
                btn.Enter += new EventHandler(btnClose_Enter);

                // 背景色を初期化(デフォルトの灰色に戻す)
                btn.BackColor = SystemColors.Control;

                btn.Tag = i;
                // With the fixed form width of 1024 and a button width of 400, x = (1024 - 400) /
                // 2 = 312. Rows go down 50 pixels each (i = 2 gives y = 130), leaving a 13-pixel
                // gap between 37-pixel buttons.
                int x = (this.Width - btn.Width) / 2;           // 中央合わせ
                btn.Location = new System.Drawing.Point(x, 30 + i * 50);
                m_btn.Add(btn);
                this.Controls.Add(btn);
            }
            // Added after the plugin buttons, so its list position never matches a plugin index;
            // it has no Tag and is wired only to its own click handler.
            m_btn.Add(btnClose);

            manageDB b = new manageDB();
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();

            b.Connect("localhost", "5432", "db_talmevexCtrl", "UNICODE", "postgres", "0");
            b.Open();
            // If the query does not return OK, the version label keeps its empty text.
            if (b.Select("select version();", ref dt) == manageDB.eTalmevexDbRes.TALMEVEX_DB_RES_OK)
            {
                // 表示はバージョンのみのため１行しかない想定
                if (dt.Rows.Count > 0)
                {
                    // Only the first column of the first row is shown; the break stops after one
                    // row.
                    foreach (DataRow row in dt.Rows)
                    {
                        sb.Append(row[0].ToString());

                        break;
                    }
                    lblDbVersion.Text = sb.ToString();
                }
            }
            b.Close();
        }

        /// <summary>
        /// Shared Enter handler for every button: it clears any Aqua highlight, then highlights the
        /// button that received focus, so only one button is Aqua at a time.
        /// </summary>
        private void btnClose_Enter(object sender, EventArgs e)
        {
            for(int i=0; i< m_btn.Count; i++)
            {
                if (m_btn[i].BackColor == Color.Aqua)
                {
                    m_btn[i].BackColor = SystemColors.Control;
                }
            }

            Button btn = (Button)sender;
            btn.BackColor = Color.Aqua;
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
        }
    }
}
