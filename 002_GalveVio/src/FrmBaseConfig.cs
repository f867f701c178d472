/*
 * Fills the two tabs of this settings dialog from BaseProcess: one tab holds the SMTP notice
 * settings, the other the trader server settings. Each tab offers a save button and a test button.
 * Both buttons read the controls back into a config object and run the same ordered checks. Save
 * hands the object to BaseProcess and reports the result. Test starts a background thread, either
 * sending a test mail or posting a signed test request to the trader server. A per-tab flag blocks
 * a second test until the thread clears it. Each thread reports progress through an Invoke-based
 * method that updates a label on the UI thread.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using FuncUtility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalveVio
{
    public partial class FrmBaseConfig : ControlLibs.BaseForm
    {
        public FrmBaseConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the form loads, so the stored settings overwrite the designer's default texts
        /// such as 0.7 and 1000. Numeric settings are written as their ToString form, and the
        /// number boxes show exactly that.
        /// </summary>
        private void FrmBaseConfig_Load(object sender, EventArgs e)
        {
            // The two config objects come from BaseProcess on every load. Nothing read here is
            // kept on the form, and each button rebuilds its object from the controls.
            SMTPConfigInfo smtpinfo = BaseProcess.GetSMTPConfig();
            this.txtSmtpServer.Text = smtpinfo.SmtpServer;
            this.txtSmtpPort.Text = smtpinfo.SmtpPort.ToString();
            this.chkSmtpSSL.Checked = smtpinfo.SmtpSSL;
            this.txtSmtpAccount.Text = smtpinfo.SmtpAccount;
            this.txtSmtpPassword.Text = smtpinfo.SmtpPassword;
            this.txtPriceDiffNotice.Text = smtpinfo.PriceDiffNotice.ToString();
            this.txtNoticeCacheTime.Text = smtpinfo.NoticeCacheTime.ToString();
            this.chkEnableNotice.Checked = smtpinfo.EnableNotice;
            this.txtEmailReciveAddr.Text = smtpinfo.EmailReciveAddr;
            this.txtEmailTimeLen.Text = smtpinfo.DiffTimeLen.ToString();

            AutoOrderConfigInfo orderinfo = BaseProcess.GetAutoOrderConfig();
            this.txtTraderServerIP.Text = orderinfo.TraderServerIP;
            this.txtTraderServerPort.Text = orderinfo.TraderServerPort.ToString();
            this.txtTraderServerPassword.Text = orderinfo.TraderServerPassword;
            this.txtPriceDiffWork.Text = orderinfo.PriceDiffWork.ToString();
            this.chkPreStartMarket.Checked = orderinfo.PreStartMarket;
            this.chkAutoStartRule.Checked = orderinfo.AutoStartRule;
            this.chkAutoStopRule.Checked = orderinfo.AutoStopRule;
            this.txtOrderTimeLen.Text = orderinfo.DiffTimeLen.ToString();

        }
        
        /// <summary>
        /// Set only on the UI thread just before the mail thread starts, and cleared by that thread
        /// as its last step. While it is true, further clicks only show a message.
        /// </summary>
        bool IsSendingEmail = false;
        /// <summary>
        /// The object built here leaves DiffTimeLen unset, because that field plays no part in
        /// sending a test mail. The checks run in the same order as in btnSaveEmailConfig_Click.
        /// The first failing field shows its message, takes the focus and stops the click.
        /// </summary>
        private void btnSendTestMail_Click(object sender, EventArgs e)
        {
            if (IsSendingEmail)
            {
                BaseProcess.Msg("正在尝试发送邮件...");
                return;
            }

            SMTPConfigInfo smtpinfo = new SMTPConfigInfo();
            smtpinfo.SmtpServer = this.txtSmtpServer.Text;
            smtpinfo.SmtpPort = Utils.GetInt(this.txtSmtpPort.Text);
            smtpinfo.SmtpSSL = this.chkSmtpSSL.Checked;
            smtpinfo.SmtpAccount = this.txtSmtpAccount.Text;
            smtpinfo.SmtpPassword = this.txtSmtpPassword.Text;
            smtpinfo.PriceDiffNotice = Utils.GetDecimal(this.txtPriceDiffNotice.Text);
            smtpinfo.NoticeCacheTime = Utils.GetInt(this.txtNoticeCacheTime.Text);
            smtpinfo.EmailReciveAddr = Utils.SafeString(this.txtEmailReciveAddr.Text);
            smtpinfo.EnableNotice = this.chkEnableNotice.Checked;
            if (smtpinfo.SmtpServer == null || smtpinfo.SmtpServer == "")
            {
                BaseProcess.Msg("请填写SMTP服务器");
                this.txtSmtpServer.Focus();
                return;
            }
            // Utils.GetInt's result is used as is. Any port that comes out zero or negative stops
            // the click here.
            if (smtpinfo.SmtpPort <= 0)
            {
                BaseProcess.Msg("请填写SMTP服务器端口号");
                this.txtSmtpPort.Focus();
                return;
            }
            if (smtpinfo.SmtpAccount == null || smtpinfo.SmtpAccount == "")
            {
                BaseProcess.Msg("请填写邮箱登录账户");
                this.txtSmtpAccount.Focus();
                return;
            }
            if (smtpinfo.SmtpPassword == null || smtpinfo.SmtpPassword == "")
            {
                BaseProcess.Msg("请填写邮箱登录密码");
                this.txtSmtpPassword.Focus();
                return;
            }
            if (smtpinfo.PriceDiffNotice <= 0)
            {
                BaseProcess.Msg("请填写提醒差价");
                this.txtPriceDiffNotice.Focus();
                return;
            }
            if (smtpinfo.NoticeCacheTime <= 0)
            {
                BaseProcess.Msg("请填写缓存间隔");
                this.txtNoticeCacheTime.Focus();
                return;
            }
            // The address must pass all three tests: it is not null, it is not empty, and
            // Utils.IsValidEmail accepts it. Utils.SafeString has already been applied to the
            // text.
            if (smtpinfo.EmailReciveAddr == null || smtpinfo.EmailReciveAddr=="" || !Utils.IsValidEmail(smtpinfo.EmailReciveAddr))
            {
                BaseProcess.Msg("请填写正确格式的接收通知邮箱");
                this.txtEmailReciveAddr.Focus();
                return;
            }

            // The flag is raised before Start. A click that arrives while the thread runs
            // therefore sees true, even before the thread's first line has executed.
            IsSendingEmail = true;
            // IsBackground lets the process exit while a slow SMTP send is still in progress. The
            // config object is handed over as the thread's parameter, so the thread never reads
            // the controls.
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(SendTestEmailThread))
            {
                IsBackground=true
            };
            thread.Start(smtpinfo);
        }

        /// <summary>
        /// 发送邮件线程
        /// </summary>
        /// <param name="obj"></param>
        private void SendTestEmailThread(object obj)
        {
            this.UpdateSMTPReport("测试邮件发送准备中...");

            SMTPConfigInfo smtpinfo = (SMTPConfigInfo)obj;
            // BaseProcess.SendEmail signals success with an empty string. Any other text is shown
            // to the user as the failure reason.
            string msg = BaseProcess.SendEmail(smtpinfo, "看到此内容表示测试发送邮件正常！", "差价提醒测试邮件");
            if (msg == "")
            {
                this.UpdateSMTPReport("测试邮件发送成功");
            }
            else
            {
                this.UpdateSMTPReport(msg);
            }
            // Reached on both result paths, because UpdateSMTPReport catches its own exceptions.
            // That lets the test button be used again.
            IsSendingEmail = false;
        }

        delegate void UpdateSMTPReportCallBack(string report);
        /// <summary>
        /// On a worker thread, Invoke runs this same method on the UI thread and blocks until the
        /// label is set. On the UI thread it sets the label directly. Any exception from Invoke or
        /// the label is swallowed, so the calling thread still goes on to reset its flag.
        /// </summary>
        private void UpdateSMTPReport(string report)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    UpdateSMTPReportCallBack back = new UpdateSMTPReportCallBack(UpdateSMTPReport);
                    this.Invoke(back, new object[] { report });
                }
                else
                {
                    this.lblEmailTestReport.Text = report;
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Builds the object and validates it like the test mail click. It also reads DiffTimeLen
        /// from the duration box, and DiffTimeLen itself is not validated.
        /// </summary>
        private void btnSaveEmailConfig_Click(object sender, EventArgs e)
        {
            SMTPConfigInfo smtpinfo = new SMTPConfigInfo();
            smtpinfo.SmtpServer = this.txtSmtpServer.Text;
            smtpinfo.SmtpPort = Utils.GetInt(this.txtSmtpPort.Text);
            smtpinfo.SmtpSSL = this.chkSmtpSSL.Checked;
            smtpinfo.SmtpAccount = this.txtSmtpAccount.Text;
            smtpinfo.SmtpPassword = this.txtSmtpPassword.Text;
            smtpinfo.PriceDiffNotice = Utils.GetDecimal(this.txtPriceDiffNotice.Text);
            smtpinfo.NoticeCacheTime = Utils.GetInt(this.txtNoticeCacheTime.Text);
            smtpinfo.EmailReciveAddr = Utils.SafeString(this.txtEmailReciveAddr.Text);
            smtpinfo.EnableNotice = this.chkEnableNotice.Checked;
            smtpinfo.DiffTimeLen = Utils.GetInt(this.txtEmailTimeLen.Text);
            if(smtpinfo.SmtpServer==null || smtpinfo.SmtpServer=="")
            {
                BaseProcess.Msg("请填写SMTP服务器");
                this.txtSmtpServer.Focus();
                return;
            }
            if (smtpinfo.SmtpPort <= 0)
            {
                BaseProcess.Msg("请填写SMTP服务器端口号");
                this.txtSmtpPort.Focus();
                return;
            }
            if (smtpinfo.SmtpAccount == null || smtpinfo.SmtpAccount == "")
            {
                BaseProcess.Msg("请填写邮箱登录账户");
                this.txtSmtpAccount.Focus();
                return;
            }
            if (smtpinfo.SmtpPassword == null || smtpinfo.SmtpPassword == "")
            {
                BaseProcess.Msg("请填写邮箱登录密码");
                this.txtSmtpPassword.Focus();
                return;
            }
            if (smtpinfo.PriceDiffNotice <= 0)
            {
                BaseProcess.Msg("请填写提醒差价");
                this.txtPriceDiffNotice.Focus();
                return;
            }
            if (smtpinfo.NoticeCacheTime <= 0)
            {
                BaseProcess.Msg("请填写缓存间隔");
                this.txtNoticeCacheTime.Focus();
                return;
            }
            if (smtpinfo.EmailReciveAddr == null || smtpinfo.EmailReciveAddr == "" || !Utils.IsValidEmail(smtpinfo.EmailReciveAddr))
            {
                BaseProcess.Msg("请填写正确格式的接收通知邮箱");
                this.txtEmailReciveAddr.Focus();
                return;
            }

            // Setting DialogResult to OK after a successful save closes the form when it was
            // opened with ShowDialog. A failed save leaves the dialog open with the fields
            // unchanged.
            bool IsSaved = BaseProcess.SetSMTPConfig(smtpinfo);
            if (IsSaved)
            {
                BaseProcess.Msg("保存成功");
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                BaseProcess.Msg("保存失败，发生了错误");
            }
        }

        /// <summary>
        /// The current mask character tells which state the box is in. PasswordChar '\0' shows the
        /// text unmasked, and the button caption switches to offer the opposite action.
        /// </summary>
        private void btnHideShowPass_Click(object sender, EventArgs e)
        {
            if (this.txtTraderServerPassword.PasswordChar == '*')
            {
                this.txtTraderServerPassword.PasswordChar = '\0';
                this.btnHideShowPass.Text = "隐藏";
            }
            else
            {
                this.txtTraderServerPassword.PasswordChar = '*';
                this.btnHideShowPass.Text = "显示";
            }
        }


        /// <summary>
        /// Works like IsSendingEmail for the trader server test. It is set on the UI thread and
        /// cleared at the end of TraderTestThread.
        /// </summary>
        bool IsTestingTraderServer = false;
        /// <summary>
        /// Starts from the stored config rather than a new object, so fields the form does not edit
        /// keep their saved values. DiffTimeLen here stays at its stored value. The checks run in
        /// the same order as in btnSaveTraderConfig_Click.
        /// </summary>
        private void btnTestTraderServer_Click(object sender, EventArgs e)
        {
            if (IsTestingTraderServer)
            {
                BaseProcess.Msg("正在测试中...");
                return;
            }

            AutoOrderConfigInfo orderinfo = BaseProcess.GetAutoOrderConfig();
            orderinfo.TraderServerIP = this.txtTraderServerIP.Text;
            orderinfo.TraderServerPort = Utils.GetInt(this.txtTraderServerPort.Text);
            orderinfo.TraderServerPassword = this.txtTraderServerPassword.Text;
            orderinfo.PriceDiffWork = Utils.GetDecimal(this.txtPriceDiffWork.Text);
            orderinfo.PreStartMarket = this.chkPreStartMarket.Checked;
            orderinfo.AutoStartRule = this.chkAutoStartRule.Checked;
            orderinfo.AutoStopRule = this.chkAutoStopRule.Checked;
            if (orderinfo.TraderServerIP == null || orderinfo.TraderServerIP == "")
            {
                BaseProcess.Msg("请填写交易服务器地址");
                this.txtTraderServerIP.Focus();
                return;
            }
            if (orderinfo.TraderServerPort <= 0)
            {
                BaseProcess.Msg("请填写交易服务器通讯端口号");
                this.txtTraderServerPort.Focus();
                return;
            }
            if (orderinfo.TraderServerPassword == null || orderinfo.TraderServerPassword == "")
            {
                BaseProcess.Msg("请填写交易服务器控制密码");
                this.txtTraderServerPassword.Focus();
                return;
            }
            if (orderinfo.PriceDiffWork <= 0)
            {
                BaseProcess.Msg("请填写差价要求");
                this.txtPriceDiffWork.Focus();
                return;
            }

            IsTestingTraderServer = true;
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(TraderTestThread))
            {
                IsBackground=true
            };
            thread.Start(orderinfo);
        }


        /// <summary>
        /// 测试服务器线程
        /// </summary>
        /// <param name="obj"></param>
        private void TraderTestThread(object obj)
        {
            // Every failure below, whether a network error, an HTTP error or a JSON parse error,
            // lands in the catch. As a result, the flag at the end is cleared on every path out of
            // the try block.
            this.UpdateTraderServerTestReport("正在连接测试...");

            AutoOrderConfigInfo orderinfo = (AutoOrderConfigInfo)obj;
            try
            {
                // The address text is put between the scheme and the port as typed, so it can be
                // an IP or a host name.
                string url = "http://" + orderinfo.TraderServerIP + ":" + orderinfo.TraderServerPort;
                long ts = Utils.Unix_TimeStamp(DateTime.UtcNow);
                // The password never goes into the URL; only the MD5 of this text does. Example:
                // with ts 12345 and password abc, the text hashed is
                // action=test&ts=12345&key=abc&. Its lowercase hex digest is sent as sign next to
                // action=test and ts=12345.
                string signStr = "action=test&ts=" + ts + "&key=" + orderinfo.TraderServerPassword + "&";
                string sign = Utils.MD5(signStr).ToLower();

                string reqURL = url + "/?action=test&ts=" + ts + "&sign=" + sign;
                string strReturn = HttpWebRequestUtils.Request(reqURL, "POST", "", Encoding.UTF8, null, "", "application/x-www-form-urlencoded", "", false, "", null);
                // Replies of five characters or fewer count as unreachable without parsing. Longer
                // replies must be JSON, whose ret field equal to the string 0 means the connection
                // works. Any other ret value shows the server's msg field.
                if (strReturn != "" && strReturn.Length > 5)
                {
                    JObject joReturn = JObject.Parse(strReturn);
                    if (joReturn["ret"] != null && joReturn["ret"].ToString() == "0")
                    {
                        this.UpdateTraderServerTestReport("交易服务器连接正常");
                    }
                    else
                    {
                        this.UpdateTraderServerTestReport("连接失败：" + joReturn["msg"].ToString());
                    }
                }
                else
                {
                    this.UpdateTraderServerTestReport("连接失败：服务器不可访问");
                }
            }
            catch (Exception ex)
            {
                this.UpdateTraderServerTestReport("连接失败："+ex.Message);
            }

            IsTestingTraderServer = false;
        }


        delegate void UpdateTraderServerTestReportCallBack(string report);
        /// <summary>
        /// This marshals the label update to the UI thread. Like UpdateSMTPReport, it drops the
        /// report when the dialog has been closed meanwhile, so the worker thread ends quietly.
        /// </summary>
        private void UpdateTraderServerTestReport(string report)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    UpdateTraderServerTestReportCallBack back = new UpdateTraderServerTestReportCallBack(UpdateTraderServerTestReport);
                    this.Invoke(back, new object[] { report });
                }
                else
                {
                    this.lblTraderServerTestReport.Text = report;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Also starts from the stored config, so fields not on this tab are saved back unchanged.
        /// Unlike the test click, it copies the duration box into DiffTimeLen before running the
        /// same four checks.
        /// </summary>
        private void btnSaveTraderConfig_Click(object sender, EventArgs e)
        {
            AutoOrderConfigInfo orderinfo = BaseProcess.GetAutoOrderConfig();
            orderinfo.TraderServerIP = this.txtTraderServerIP.Text;
            orderinfo.TraderServerPort = Utils.GetInt(this.txtTraderServerPort.Text);
            orderinfo.TraderServerPassword = this.txtTraderServerPassword.Text;
            orderinfo.PriceDiffWork = Utils.GetDecimal(this.txtPriceDiffWork.Text);
            orderinfo.PreStartMarket = this.chkPreStartMarket.Checked;
            orderinfo.AutoStartRule = this.chkAutoStartRule.Checked;
            orderinfo.AutoStopRule = this.chkAutoStopRule.Checked;
            orderinfo.DiffTimeLen = Utils.GetInt(this.txtOrderTimeLen.Text);
            if (orderinfo.TraderServerIP == null || orderinfo.TraderServerIP == "")
            {
                BaseProcess.Msg("请填写交易服务器地址");
                this.txtTraderServerIP.Focus();
                return;
            }
            if (orderinfo.TraderServerPort <= 0)
            {
                BaseProcess.Msg("请填写交易服务器通讯端口号");
                this.txtTraderServerPort.Focus();
                return;
            }
            if (orderinfo.TraderServerPassword == null || orderinfo.TraderServerPassword == "")
            {
                BaseProcess.Msg("请填写交易服务器控制密码");
                this.txtTraderServerPassword.Focus();
                return;
            }
            if (orderinfo.PriceDiffWork <= 0)
            {
                BaseProcess.Msg("请填写差价要求");
                this.txtPriceDiffWork.Focus();
                return;
            }
            // BaseProcess.SetAutoOrderConfig reports success as a bool. Only on true does
            // DialogResult become OK, which closes a modal dialog.
            bool IsSaved = BaseProcess.SetAutoOrderConfig(orderinfo);
            if (IsSaved)
            {
                BaseProcess.Msg("保存成功");
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                BaseProcess.Msg("保存失败，发生了错误");
            }
        }
        





    }
}
