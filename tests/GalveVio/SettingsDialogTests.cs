/*
 * Opens FrmBaseConfig on the test thread for each test, after writing smtp.json and autoorder.json
 * with known values, and reaches its controls through their private fields. The tests check the
 * save buttons one field at a time: each invalid entry must raise exactly one message box and
 * leave the file unchanged, and a valid entry must store values that BaseProcess then reads back.
 * The test buttons run against the mail and trading processes of a StandIns fixture shared by the
 * class, and ReportAfter waits on the report label while pumping this thread's messages.
 */
using System;
using System.IO;
using System.Windows.Forms;
using FuncUtility;
using GalveVio;
using Xunit;

namespace Tests.GalveVio
{
    /// <summary>
    /// The settings dialog as 基础配置 opens it, with the stand-ins for its test mail and trading
    /// server test.
    /// </summary>
    public class SettingsDialogTests : IClassFixture<StandIns>, IDisposable
    {
        private readonly StandIns standIns;
        private readonly FrmBaseConfig dialog;

        /// <summary>
        /// StandIns is built once for the class, while this constructor and Dispose run around each
        /// test, so every test starts from the same two files.
        /// </summary>
        public SettingsDialogTests(StandIns standIns)
        {
            this.standIns = standIns;
            File.WriteAllText(Utils.GetMapPath("smtp.json"), "{\"SmtpServer\":\"127.0.0.1\",\"SmtpPort\":" + standIns.SmtpPort +
                ",\"SmtpAccount\":\"monitor@example.com\",\"SmtpPassword\":\"pw\",\"SmtpSSL\":true,\"PriceDiffNotice\":0.5," +
                "\"DiffTimeLen\":30,\"NoticeCacheTime\":600,\"EmailReciveAddr\":\"trader@example.com\",\"EnableNotice\":false}");
            File.WriteAllText(Utils.GetMapPath("autoorder.json"), "{\"TraderServerIP\":\"127.0.0.1\",\"TraderServerPort\":" + standIns.TradePort +
                ",\"TraderServerPassword\":\"" + StandIns.Password + "\",\"PriceDiffWork\":0.8,\"DiffTimeLen\":15,\"PreStartMarket\":false,\"AutoStartRule\":true,\"AutoStopRule\":false}");
            dialog = new FrmBaseConfig();
            dialog.Show();
            // Handles the messages that Show queued before the test reads any field.
            Application.DoEvents();
        }

        public void Dispose()
        {
            dialog.Dispose();
            File.Delete(Utils.GetMapPath("smtp.json"));
            File.Delete(Utils.GetMapPath("autoorder.json"));
        }

        private T Field<T>(string name)
        {
            return Ui.Get<T>(dialog, name);
        }

        private void ShowTradingServerTab()
        {
            // Selects the trading server tab and pumps messages so the selection change is
            // processed before the tab is used.
            Field<TabControl>("tcConfig").SelectedTab = Field<TabPage>("tpAutoPlaceOrder");
            Application.DoEvents();
        }

        private string Text(string name)
        {
            return Field<Control>(name).Text;
        }

        private void Type(string name, string text)
        {
            Field<Control>(name).Text = text;
        }

        [Fact]
        public void OpensFilledFromTheSettingsFiles()
        {
            // Every text field must match the JSON written in the constructor; txtEmailTimeLen
            // shows DiffTimeLen 30 and txtOrderTimeLen shows 15.
            Assert.Equal("127.0.0.1|" + standIns.SmtpPort + "|monitor@example.com|pw|0.5|600|trader@example.com|30",
                string.Join("|", Text("txtSmtpServer"), Text("txtSmtpPort"), Text("txtSmtpAccount"), Text("txtSmtpPassword"),
                    Text("txtPriceDiffNotice"), Text("txtNoticeCacheTime"), Text("txtEmailReciveAddr"), Text("txtEmailTimeLen")));
            Assert.True(Field<CheckBox>("chkSmtpSSL").Checked);
            Assert.False(Field<CheckBox>("chkEnableNotice").Checked);
            Assert.Equal("127.0.0.1|" + standIns.TradePort + "|" + StandIns.Password + "|0.8|15",
                string.Join("|", Text("txtTraderServerIP"), Text("txtTraderServerPort"), Text("txtTraderServerPassword"), Text("txtPriceDiffWork"), Text("txtOrderTimeLen")));
            Assert.True(Field<CheckBox>("chkAutoStartRule").Checked);
            Assert.False(Field<CheckBox>("chkPreStartMarket").Checked);
        }

        [Fact]
        public void SavesMailSettingsOnlyWhenValid()
        {
            Button save = Field<Button>("btnSaveEmailConfig");
            Type("txtSmtpServer", "");
            // Each invalid value yields exactly one message, and the field is then corrected so
            // the next check is reached; a port of 0 is refused just like an empty server.
            Assert.Equal(new[] { "请填写SMTP服务器" }, Ui.Messages(save.PerformClick));
            Type("txtSmtpServer", "mail.example.com");
            Type("txtSmtpPort", "0");
            Assert.Equal(new[] { "请填写SMTP服务器端口号" }, Ui.Messages(save.PerformClick));
            Type("txtSmtpPort", "465");
            Type("txtNoticeCacheTime", "");
            Assert.Equal(new[] { "请填写缓存间隔" }, Ui.Messages(save.PerformClick));
            Type("txtNoticeCacheTime", "60");
            Type("txtEmailReciveAddr", "trader at example");
            Assert.Equal(new[] { "请填写正确格式的接收通知邮箱" }, Ui.Messages(save.PerformClick));
            // After four refused saves smtp.json still holds the original server, so nothing was
            // written.
            Assert.Contains("127.0.0.1", File.ReadAllText(Utils.GetMapPath("smtp.json")));

            Type("txtEmailReciveAddr", "desk@example.com");
            Field<CheckBox>("chkEnableNotice").Checked = true;
            Assert.Equal(new[] { "保存成功" }, Ui.Messages(save.PerformClick));
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            SMTPConfigInfo saved = BaseProcess.GetSMTPConfig();
            // DiffTimeLen 30 and PriceDiffNotice 0.5 come from the file, since their fields were
            // left unchanged.
            Assert.Equal("mail.example.com|465|60|desk@example.com|True|30|0.5",
                string.Join("|", saved.SmtpServer, saved.SmtpPort, saved.NoticeCacheTime, saved.EmailReciveAddr, saved.EnableNotice, saved.DiffTimeLen, saved.PriceDiffNotice));
        }

        [Fact]
        public void SavesTradingServerSettingsOnlyWhenValid()
        {
            ShowTradingServerTab();
            Button save = Field<Button>("btnSaveTraderConfig");
            Type("txtTraderServerIP", "");
            Assert.Equal(new[] { "请填写交易服务器地址" }, Ui.Messages(save.PerformClick));
            Type("txtTraderServerIP", "10.1.2.3");
            Type("txtTraderServerPassword", "");
            Assert.Equal(new[] { "请填写交易服务器控制密码" }, Ui.Messages(save.PerformClick));
            Type("txtTraderServerPassword", "secret");
            Type("txtPriceDiffWork", "0");
            // A spread of 0 is refused like an empty field.
            Assert.Equal(new[] { "请填写差价要求" }, Ui.Messages(save.PerformClick));

            Type("txtPriceDiffWork", "1.25");
            Type("txtOrderTimeLen", "");
            Field<CheckBox>("chkPreStartMarket").Checked = true;
            Assert.Equal(new[] { "保存成功" }, Ui.Messages(save.PerformClick));
            AutoOrderConfigInfo saved = BaseProcess.GetAutoOrderConfig();
            // An empty txtOrderTimeLen is accepted and saved as 0, unlike the refused zero spread;
            // the port and AutoStartRule come unchanged from autoorder.json.
            Assert.Equal("10.1.2.3|" + standIns.TradePort + "|secret|1.25|0|True|True|False",
                string.Join("|", saved.TraderServerIP, saved.TraderServerPort, saved.TraderServerPassword, saved.PriceDiffWork, saved.DiffTimeLen, saved.PreStartMarket, saved.AutoStartRule, saved.AutoStopRule));
        }

        [Fact]
        public void ShowsAndHidesTheTradingServerPassword()
        {
            ShowTradingServerTab();
            Button toggle = Field<Button>("btnHideShowPass");
            TextBox password = Field<TextBox>("txtTraderServerPassword");
            // The password starts masked, so the first click shows it ('\0' turns masking off) and
            // the second masks it again with '*'.
            toggle.PerformClick();
            Assert.Equal('\0', password.PasswordChar);
            Assert.Equal("隐藏", toggle.Text);
            toggle.PerformClick();
            Assert.Equal('*', password.PasswordChar);
            Assert.Equal("显示", toggle.Text);
        }

        private string ReportAfter(string button, string label)
        {
            Control report = Field<Control>(label);
            // Clearing the label first keeps an earlier report from ending the wait; texts that
            // start with 正在 or end with 准备中... count as still in progress.
            report.Text = "";
            Field<Button>(button).PerformClick();
            Assert.True(Ui.WaitFor(() => report.Text != "" && !report.Text.StartsWith("正在") && !report.Text.EndsWith("准备中..."), 60));
            return report.Text;
        }

        [Fact]
        public void SendsATestMail()
        {
            int before = standIns.MailCount;
            Assert.Equal("测试邮件发送成功", ReportAfter("btnSendTestMail", "lblEmailTestReport"));
            // Each delivered mail lands as one more file in the Maildir's new folder.
            Assert.Equal(before + 1, standIns.MailCount);

            Type("txtSmtpPort", "1");
            // With port 1 the send must not report success.
            Assert.NotEqual("测试邮件发送成功", ReportAfter("btnSendTestMail", "lblEmailTestReport"));
        }

        [Fact]
        public void TestsTheTradingServerConnection()
        {
            ShowTradingServerTab();
            Assert.Equal("交易服务器连接正常", ReportAfter("btnTestTraderServer", "lblTraderServerTestReport"));
            Type("txtTraderServerPassword", "wrong");
            // The trading process answers a wrong password with sign error, and port 1 gives the
            // unreachable message.
            Assert.Equal("连接失败：sign error", ReportAfter("btnTestTraderServer", "lblTraderServerTestReport"));
            Type("txtTraderServerPort", "1");
            Assert.Equal("连接失败：服务器不可访问", ReportAfter("btnTestTraderServer", "lblTraderServerTestReport"));
        }
    }
}
