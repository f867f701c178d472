/*
 * Checks the JSON settings files that BaseProcess reads and writes. A missing file gives defaults,
 * and a partial file overrides only the fields it names. Values stored by a Set call come back
 * through the matching Get. WithFile clears one settings file for a test and restores its earlier
 * content afterwards, so a test neither depends on nor changes settings already on disk.
 */
using System;
using System.IO;
using FuncUtility;
using GalveVio;
using Xunit;

namespace Tests.GalveVio
{
    /// <summary>
    /// The settings files beside the program: defaults without a file, round trips, and the
    /// global settings the program reads its refresh interval and endpoints from.
    /// </summary>
    public class ConfigTests
    {
        /// <summary>
        /// Saves the file's text if it exists, then deletes the file so the action starts from
        /// defaults. The finally block deletes whatever the action wrote and restores the saved
        /// text; a file that was absent at the start stays absent.
        /// </summary>
        private static void WithFile(string name, Action action)
        {
            string path = Utils.GetMapPath(name);
            string saved = File.Exists(path) ? File.ReadAllText(path) : null;
            File.Delete(path);
            try
            {
                action();
            }
            finally
            {
                File.Delete(path);
                if (saved != null)
                    File.WriteAllText(path, saved);
            }
        }

        [Fact]
        public void GlobalSettingsComeFromGblconfigJson()
        {
            WithFile("gblconfig.json", () =>
            {
                GBLConfigInfo defaults = BaseProcess.GetGBLConfig();
                Assert.Equal(1000, defaults.UpdateInterval);
                // OKPMainURL is a static property that shows the values the last GetGBLConfig
                // loaded, so here it shows the default.
                Assert.Equal("https://www.okex.com/", BaseProcess.OKPMainURL);
                Assert.Equal("wss://stream.binance.com:9443/stream?streams=", defaults.BAWsURL);

                // The file names only three fields, and the rest keep their defaults, as
                // BACMainURL shows below.
                File.WriteAllText(Utils.GetMapPath("gblconfig.json"), "{\"UpdateInterval\": 250, \"OKPMainURL\": \"http://127.0.0.1:9/\", \"HBWsURL\": \"ws://127.0.0.1:9/hb\"}");
                GBLConfigInfo read = BaseProcess.GetGBLConfig();
                Assert.Equal(250, read.UpdateInterval);
                Assert.Equal("ws://127.0.0.1:9/hb", read.HBWsURL);
                Assert.Equal("http://127.0.0.1:9/", BaseProcess.OKPMainURL);
                Assert.Equal("https://fapi.binance.com/", BaseProcess.BACMainURL);
            });
        }

        [Fact]
        public void MailSettingsRoundTripAndDefault()
        {
            WithFile("smtp.json", () =>
            {
                SMTPConfigInfo defaults = BaseProcess.GetSMTPConfig();
                Assert.Equal("25|0.7|1000|False", defaults.SmtpPort + "|" + defaults.PriceDiffNotice + "|" + defaults.NoticeCacheTime + "|" + defaults.EnableNotice);
                // The second Set replaces the whole file, so the value read back has neither the
                // first write's long server name nor its address.
                Assert.True(BaseProcess.SetSMTPConfig(new SMTPConfigInfo { SmtpServer = new string('s', 200), EmailReciveAddr = "long@example.com" }));
                Assert.True(BaseProcess.SetSMTPConfig(new SMTPConfigInfo { SmtpServer = "smtp", SmtpPort = 587, SmtpSSL = true, PriceDiffNotice = 0.35m, DiffTimeLen = 20, EnableNotice = true }));
                SMTPConfigInfo read = BaseProcess.GetSMTPConfig();
                Assert.Equal("smtp|587|True|0.35|20|True|", read.SmtpServer + "|" + read.SmtpPort + "|" + read.SmtpSSL + "|" + read.PriceDiffNotice + "|" + read.DiffTimeLen + "|" + read.EnableNotice + "|" + read.EmailReciveAddr);
            });
        }

        [Fact]
        public void AutoOrderSettingsRoundTripAndDefault()
        {
            WithFile("autoorder.json", () =>
            {
                AutoOrderConfigInfo defaults = BaseProcess.GetAutoOrderConfig();
                Assert.Equal("1819|0.7|0|False", defaults.TraderServerPort + "|" + defaults.PriceDiffWork + "|" + defaults.DiffTimeLen + "|" + defaults.PreStartMarket);
                Assert.True(BaseProcess.SetAutoOrderConfig(new AutoOrderConfigInfo { TraderServerIP = "host", TraderServerPort = 2000, PriceDiffWork = 1.5m, AutoStopRule = true }));
                AutoOrderConfigInfo read = BaseProcess.GetAutoOrderConfig();
                // AutoStartRule was never set and reads back False.
                Assert.Equal("host|2000|1.5|True|False", read.TraderServerIP + "|" + read.TraderServerPort + "|" + read.PriceDiffWork + "|" + read.AutoStopRule + "|" + read.AutoStartRule);
            });
        }
    }
}
