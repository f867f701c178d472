/*
 * Runs FrmMain on its own STA thread with alerts and auto start on, against the processes StandIns
 * launches, and checks what the program builds from them: market keys, quotes and funding, grid
 * rows, the alert mail and posted orders. ProgramRun is a class fixture, so all these tests share
 * one form and one set of processes. Controls are read on the UI thread through OnUi, and
 * Eventually polls because the program's results arrive over time.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FuncUtility;
using GalveVio;
using Xunit;

namespace Tests.GalveVio
{
    /// <summary>
    /// The program as its users start it (Application.Run(new FrmMain())), with alerts and auto
    /// start/stop on, against the stand-ins.
    /// </summary>
    public class ProgramRun : StandIns, IDisposable
    {
        /// <summary>
        /// Assigned on the UI thread before Application.Run; the constructor returns only after
        /// Shown fires, so the tests see it set.
        /// </summary>
        public FrmMain Main;
        private readonly Thread ui;

        public ProgramRun()
        {
            SMTPConfigInfo sci = new SMTPConfigInfo
            {
                SmtpServer = "127.0.0.1", SmtpPort = SmtpPort, SmtpAccount = "monitor@example.com", SmtpPassword = "x",
                PriceDiffNotice = 0.2m, NoticeCacheTime = 1, EmailReciveAddr = "trader@example.com", EnableNotice = true
            };
            // Saved before FrmMain is created; a false return fails the fixture at once.
            Assert.True(BaseProcess.SetSMTPConfig(sci));
            AutoOrderConfigInfo aoci = new AutoOrderConfigInfo
            {
                TraderServerIP = "127.0.0.1", TraderServerPort = TradePort, TraderServerPassword = Password,
                PriceDiffWork = 0.2m, PreStartMarket = true, AutoStartRule = true
            };
            Assert.True(BaseProcess.SetAutoOrderConfig(aoci));
            ManualResetEvent shown = new ManualResetEvent(false);
            // Windows Forms needs an STA thread running its own message loop; as a background
            // thread it does not keep the test process alive.
            ui = new Thread(() =>
            {
                Main = new FrmMain();
                Main.Shown += delegate { shown.Set(); };
                Application.Run(Main);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            // The fixture fails if the form is not shown within 30 seconds.
            Assert.True(shown.WaitOne(30000));
        }

        public T OnUi<T>(Func<T> read)
        {
            // Invoke runs the delegate on the UI thread and blocks until it returns; the result
            // comes back as object, hence the cast.
            return (T)Main.Invoke(read);
        }

        /// <summary>
        /// Hides StandIns.Dispose, and because ProgramRun names IDisposable again, xUnit's call
        /// reaches this method: it deletes the saved settings, closes the form so Application.Run
        /// returns, waits up to ten seconds for the thread, then stops the processes through the
        /// base.
        /// </summary>
        public new void Dispose()
        {
            File.Delete(Utils.GetMapPath("smtp.json"));
            File.Delete(Utils.GetMapPath("autoorder.json"));
            Main.Invoke(new Action(Main.Close));
            ui.Join(10000);
            base.Dispose();
        }
    }

    public class ProgramRunTests : IClassFixture<ProgramRun>
    {
        private readonly ProgramRun run;

        public ProgramRunTests(ProgramRun run)
        {
            this.run = run;
        }

        /// <summary>
        /// Waits up to a minute; the program's messages are its UI thread's, so this thread pumps
        /// none.
        /// </summary>
        private static bool Eventually(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!condition() && DateTime.Now < end)
                Thread.Sleep(50);
            // The condition is checked once more after the deadline, so one that became true
            // during the last sleep still counts.
            return condition();
        }

        [Fact]
        public void StartOpensTheMainWindow()
        {
            string[] controls = run.OnUi(() => Descendants(run.Main).Where(c => c is CheckBox || c is Button).Select(c => c.Text).ToArray());
            // Found texts are sorted by their place in the expected list, so discovery order does
            // not matter, but a missing, extra or repeated text still fails.
            Assert.Equal(new[] { "OKEx现货", "OKEx永续", "火币现货", "火币永续", "币安现货", "币安永续", "基础配置" }, controls.OrderBy(t => Array.IndexOf(new[] { "OKEx现货", "OKEx永续", "火币现货", "火币永续", "币安现货", "币安永续", "基础配置" }, t)));
            Assert.Equal("期现套利行情监视", run.OnUi(() => run.Main.Text));
            Assert.Equal(13, run.OnUi(() => Ui.Get<DataGridView>(run.Main, "dgvList").Columns.Count));
        }

        [Fact]
        public void SettingsButtonOpensTheDialogWithItsTwoTabs()
        {
            Button settings = run.OnUi(() => Descendants(run.Main).OfType<Button>().Single(b => b.Text == "基础配置"));
            // BeginInvoke queues the click and returns, so the test thread is not held while the
            // click's handler runs.
            run.Main.BeginInvoke(new Action(settings.PerformClick));
            // Looks the dialog up afresh in Application.OpenForms on each call, so it yields null
            // once the dialog has closed.
            Func<FrmBaseConfig> dialog = () => run.OnUi(() => Application.OpenForms.OfType<FrmBaseConfig>().FirstOrDefault());
            Assert.True(Eventually(() => dialog() != null && run.OnUi(() => dialog().Visible)));
            string[] tabs = run.OnUi(() => Ui.Get<TabControl>(dialog(), "tcConfig").TabPages.Cast<TabPage>().Select(t => t.Text).ToArray());
            Assert.Equal(2, tabs.Length);
            Assert.Equal("127.0.0.1", run.OnUi(() => Ui.Get<TextBox>(dialog(), "txtSmtpServer").Text));
            run.OnUi(() => { dialog().Close(); return true; });
            Assert.True(Eventually(() => dialog() == null));
        }

        /// <summary>
        /// Reads a log of the program's, which it may be writing at this moment.
        /// </summary>
        private static string Log(string name)
        {
            // FileShare.ReadWrite lets the file open while the program still has it open for
            // writing.
            using (StreamReader reader = new StreamReader(new FileStream(Utils.GetMapPath(name), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }

        private static Control[] Descendants(Control control)
        {
            // Depth first: each child comes before all of its own descendants.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c))).ToArray();
        }

        [Fact]
        public void DiscoveryRegistersPerpetualAndSpotKeys()
        {
            // DOGE appears only under ba and bac in StandIns.Quotes, so only its BA and BAC keys
            // are expected and no HBP key.
            string[] keys = { "BTC-USDT-OKP", "BTC-USDT-OK", "BTC-USDT-BAC", "BTC-USDT-BA", "BTC-USDT-HBP", "BTC-USDT-HB", "DOGE-USDT-BAC", "DOGE-USDT-BA" };
            Assert.True(Eventually(() => keys.All(BaseProcess.MarketDataTable.ContainsKey)));
            Assert.False(BaseProcess.MarketDataTable.ContainsKey("DOGE-USDT-HBP"));
        }

        [Fact]
        public void FeedsFillQuotesAndFundingForEachExchange()
        {
            Func<string, MarketDataInfo> quote = key =>
            {
                MarketDataInfo info;
                BaseProcess.MarketDataTable.TryGetValue(key, out info);
                return info;
            };
            string[] keys = { "BTC-USDT-HB", "BTC-USDT-BA", "BTC-USDT-OK", "BTC-USDT-HBP", "BTC-USDT-BAC", "BTC-USDT-OKP" };
            // Waits until all six keys have an ask price and the three keys whose quotes carry a
            // third value show a nonzero funding fee.
            Assert.True(Eventually(() => keys.All(k => quote(k) != null && quote(k).Asks1Price > 0)
                && quote("BTC-USDT-HBP").FundingFee != 0 && quote("BTC-USDT-BAC").FundingFee != 0 && quote("BTC-USDT-OKP").FundingFee != 0));
            // Each bid/ask pair is the one StandIns.Quotes gives under the matching lowercase
            // suffix.
            Assert.Equal("43008.2/43009.9", quote("BTC-USDT-HB").Bids1Price + "/" + quote("BTC-USDT-HB").Asks1Price);
            Assert.Equal("43010.5/43011", quote("BTC-USDT-BA").Bids1Price + "/" + quote("BTC-USDT-BA").Asks1Price);
            Assert.Equal("43012/43013.5", quote("BTC-USDT-OK").Bids1Price + "/" + quote("BTC-USDT-OK").Asks1Price);
            Assert.Equal("42890/42891/-0.00025", quote("BTC-USDT-HBP").Bids1Price + "/" + quote("BTC-USDT-HBP").Asks1Price + "/" + quote("BTC-USDT-HBP").FundingFee);
            Assert.Equal("43120/43121.5/0.0001", quote("BTC-USDT-BAC").Bids1Price + "/" + quote("BTC-USDT-BAC").Asks1Price + "/" + quote("BTC-USDT-BAC").FundingFee);
            Assert.Equal("43050/43052/0.0003", quote("BTC-USDT-OKP").Bids1Price + "/" + quote("BTC-USDT-OKP").Asks1Price + "/" + quote("BTC-USDT-OKP").FundingFee);
            // The last update must be less than 10 from now in the units Utils.Unix_TimeStamp
            // returns.
            Assert.True(Utils.Unix_TimeStamp(DateTime.UtcNow) - quote("BTC-USDT-OKP").UpdateTime < 10);
        }

        [Fact]
        public void GridShowsTheSpreadOfEachPairing()
        {
            Func<object[]> row = () => run.OnUi(() => Ui.Get<DataGridView>(run.Main, "dgvList").Rows.Cast<DataGridViewRow>()
                .Where(r => (string)r.Cells["RowID"].Value == "BTC-USDT-BA=BTC-USDT-HBP").Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray()).FirstOrDefault());
            // Waits for cell 4 and the funding cell at index 10 to be filled before the row is
            // copied.
            Assert.True(Eventually(() => row() != null && (decimal)row()[4] > 0 && (decimal)row()[10] != 0));
            object[] cells = row();
            // Skips the RowID cell. The spreads fit (43010.5 − 42891) / 43010.5 × 100 ≈ 0.2778 and
            // (43011 − 42890) / 43011 × 100 ≈ 0.2813, and -0.025 is the HBP funding fee of
            // -0.00025 times 100.
            Assert.Equal(new object[] { "BTC-USDT", "币安现货", "火币永续", 43010.5m, 42891m, 0.2778m, 43011m, 42890m, 0.2813m, -0.025m }, cells.Skip(1).Take(10).ToArray());
            Assert.Equal("现空期多", cells[12]);
        }

        [Fact]
        public void AlertMailGoesOutWhenASpreadPassesTheThreshold()
        {
            // All seven pairings past 0.2 (six BTC, one DOGE) in one mail: its body passes an SMTP
            // line's 1000 bytes unless the rows are on lines of their own.
            Func<string> full = () => Directory.GetFiles(run.MailDir).Select(File.ReadAllText)
                .FirstOrDefault(m => m.Split(new[] { "<tr><td>" }, StringSplitOptions.None).Length - 1 == 7);
            Assert.True(Eventually(() => full() != null));
            string mail = full();
            Assert.Contains("<tr><td>DOGE-USDT</td><td>币安现货</td><td>币安永续</td><td>现多期空</td>", mail);
            Assert.Contains("trader@example.com", mail);
            Assert.Contains("邮件发送成功", Log("emailsuccess.log"));
        }

        [Fact]
        public void AutoStartPostsTheMatchingPairsSigned()
        {
            // The trading process appends the orders it receives to OrdersPath; the wait is for a
            // line carrying this pair followed by =1.
            Assert.True(Eventually(() => File.Exists(run.OrdersPath) && File.ReadAllText(run.OrdersPath).Contains("BTC-USDT-BA=BTC-USDT-HBP=1")));
            string order = File.ReadAllLines(run.OrdersPath).Last(l => l.Contains("BTC-USDT-BA=BTC-USDT-HBP=1"));
            // The flags echo the fixture's auto-order settings, with AutoStopRule left at false.
            Assert.Contains("\"PreStartMarket\":true,\"AutoStartRule\":true,\"AutoStopRule\":false}", order);
            Assert.Contains("自动启停发送成功", Log("autoorder.log"));
        }
    }
}
