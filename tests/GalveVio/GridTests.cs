/*
 * Seeds the static BaseProcess.MarketDataTable with quotes for one coin pair on three spot and
 * three perpetual feeds. It then runs FrmMain's private UpdateGridProcess and reads the dgvList
 * rows for that pair. xUnit builds a new instance for each test, so each test gets a new FrmMain
 * and fresh seeds. Dispose removes the seeded keys and disposes the form. The expected strings pin
 * the spread formulas, the delayed-quote row, row reuse across passes, and the exchange check
 * boxes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FuncUtility;
using GalveVio;
using Xunit;

namespace Tests.GalveVio
{
    /// <summary>
    /// FrmMain's grid pass over a seeded MarketDataTable, as its update thread runs it.
    /// </summary>
    public class GridTests : IDisposable
    {
        private readonly FrmMain main = new FrmMain();
        private readonly string[] keys = { "GRA-USDT-HB", "GRA-USDT-BA", "GRA-USDT-OK", "GRA-USDT-HBP", "GRA-USDT-OKP", "GRA-USDT-BAC" };

        public GridTests()
        {
            // HB, HBP and OKP are fresh, BA is two seconds old, and BAC is a minute old and so
            // shows as delayed. OK holds null and yields no rows.
            long now = Utils.Unix_TimeStamp(DateTime.UtcNow);
            Seed("GRA-USDT-HB", 100m, 101m, 0, now);
            Seed("GRA-USDT-BA", 98m, 98.5m, 0, now - 2);
            BaseProcess.MarketDataTable["GRA-USDT-OK"] = null;
            Seed("GRA-USDT-HBP", 99m, 99.5m, 0.0001m, now);
            Seed("GRA-USDT-OKP", 100.5m, 102.5m, -0.0002m, now);
            Seed("GRA-USDT-BAC", 100m, 100m, 0.0001m, now - 60);
        }

        public void Dispose()
        {
            foreach (string key in keys)
                BaseProcess.MarketDataTable.Remove(key);
            main.Dispose();
        }

        /// <summary>
        /// Splits a key such as GRA-USDT-HB into coin, quote coin and lowercased feed code, and
        /// replaces any entry under that key.
        /// </summary>
        private static void Seed(string key, decimal bid, decimal ask, decimal funding, long time)
        {
            string[] parts = key.Split('-');
            BaseProcess.MarketDataTable[key] = new MarketDataInfo
            {
                CoinName = parts[0], EqualCoinName = parts[1], ApiCode = parts[2].ToLower(),
                Bids1Price = bid, Asks1Price = ask, FundingFee = funding, UpdateTime = time
            };
        }

        private DataGridViewRow[] Pass()
        {
            // Runs one grid pass on this thread. It keeps only the rows whose RowID, spot key =
            // perpetual key, belongs to this pair.
            Ui.Call(main, "UpdateGridProcess");
            return Ui.Get<DataGridView>(main, "dgvList").Rows.Cast<DataGridViewRow>()
                .Where(r => ((string)r.Cells["RowID"].Value).StartsWith("GRA-")).ToArray();
        }

        private static DataGridViewRow Row(DataGridViewRow[] rows, string rowId)
        {
            return rows.Single(r => (string)r.Cells["RowID"].Value == rowId);
        }

        private static string Show(DataGridViewRow row, params string[] columns)
        {
            // Joins the named cells' values with a bar; a null value becomes an empty string.
            return string.Join("|", columns.Select(c => Convert.ToString(row.Cells[c].Value)));
        }

        [Fact]
        public void OneRowPerSpotAndPerpetualPairingWithSpreadsAndAdvice()
        {
            DataGridViewRow[] rows = Pass();
            // Two fresh spots (the OK placeholder has no data) times three perpetuals.
            Assert.Equal(6, rows.Length);
            DataGridViewRow hbHbp = Row(rows, "GRA-USDT-HB=GRA-USDT-HBP");
            // PriceDiff is (spot bid − future ask) / spot bid × 100 = 0.5 / 100 × 100 = 0.5.
            // PriceDiffRev is (spot ask − future bid) / spot ask × 100 = 2 / 101 × 100 = 1.98019…,
            // cut to 1.9801. A funding of 0.0001 is shown as a percentage, 0.0100.
            Assert.Equal("GRA-USDT|火币现货|火币永续|100|99.5|0.5|101|99|1.9801|0.0100|观望-现多期空",
                Show(hbHbp, "Symbol", "SpotExchange", "FutureExchange", "SpotBids1", "FutureAsks1", "PriceDiff", "SpotAsks1", "FutureBids1", "PriceDiffRev", "FundingFee", "RecommandAction"));
            // (98 − 99.5) / 98 × 100 = −1.53061…, cut to four decimals.
            Assert.Equal("-1.5306|现多期空", Show(Row(rows, "GRA-USDT-BA=GRA-USDT-HBP"), "PriceDiff", "RecommandAction"));
            Assert.Equal("0.495|现空期多", Show(Row(rows, "GRA-USDT-HB=GRA-USDT-OKP"), "PriceDiffRev", "RecommandAction"));
            // (98.5 − 100.5) / 98.5 × 100 = −2.03045… shows as −2.0304, so the cut is toward zero.
            Assert.Equal("-2.0304|观望-现空期多", Show(Row(rows, "GRA-USDT-BA=GRA-USDT-OKP"), "PriceDiffRev", "RecommandAction"));
            // The row time is the older leg's.
            Assert.Equal(Utils.From_UnixTime(Utils.Unix_TimeStamp(DateTime.UtcNow) - 2).ToString("HH:mm"), Show(Row(rows, "GRA-USDT-BA=GRA-USDT-HBP"), "UpdateTime").Substring(0, 5));
        }

        [Fact]
        public void StalePairsShowTheDelayWithPricesCleared()
        {
            // BAC's quote is 60 seconds old, so every price, spread and funding value in its row
            // reads 0.
            DataGridViewRow stale = Row(Pass(), "GRA-USDT-HB=GRA-USDT-BAC");
            Assert.Equal("0|0|0|0|0|0|0|行情获取延时",
                Show(stale, "SpotBids1", "FutureAsks1", "PriceDiff", "SpotAsks1", "FutureBids1", "PriceDiffRev", "FundingFee", "RecommandAction"));
        }

        [Fact]
        public void LaterPassesUpdateTheSameRows()
        {
            Pass();
            // A second pass after re-seeding HBP must update the existing rows: there are still
            // six, and PriceDiff is (100 − 99.8) / 100 × 100 = 0.2.
            Seed("GRA-USDT-HBP", 99m, 99.8m, -0.0001m, Utils.Unix_TimeStamp(DateTime.UtcNow));
            DataGridViewRow[] rows = Pass();
            Assert.Equal(6, rows.Length);
            Assert.Equal("99.8|0.2|-0.0100|现空期多", Show(Row(rows, "GRA-USDT-HB=GRA-USDT-HBP"), "FutureAsks1", "PriceDiff", "FundingFee", "RecommandAction"));
        }

        [Fact]
        public void UncheckedExchangesHideTheirRows()
        {
            Pass();
            // Rows of unchecked exchanges stay in the grid with Visible false, so the assertion
            // filters on visibility.
            Ui.Get<CheckBox>(main, "chkOKP").Checked = false;
            Ui.Get<CheckBox>(main, "chkBA").Checked = false;
            DataGridViewRow[] rows = Pass();
            Assert.Equal(new[] { "GRA-USDT-HB=GRA-USDT-BAC", "GRA-USDT-HB=GRA-USDT-HBP" },
                rows.Where(r => r.Visible).Select(r => (string)r.Cells["RowID"].Value).OrderBy(id => id, StringComparer.Ordinal));
        }

        [Fact]
        public void ShouldHiddenMatchesSpotAndPerpetualCodes()
        {
            Func<string, bool> hidden = rowId => (bool)Ui.Call(main, "ShouldHidden", rowId);
            // Codes match whole. Unchecking chkHB hides HB spot rows but not HBP rows, unchecking
            // chkHBP hides only HBP rows, and unchecking chkOK leaves OKP rows shown.
            Assert.False(hidden("X-USDT-HB=X-USDT-HBP"));
            Ui.Get<CheckBox>(main, "chkHB").Checked = false;
            Assert.True(hidden("X-USDT-HB=X-USDT-OKP"));
            Assert.False(hidden("X-USDT-OK=X-USDT-HBP"));
            Ui.Get<CheckBox>(main, "chkHB").Checked = true;
            Ui.Get<CheckBox>(main, "chkHBP").Checked = false;
            Assert.True(hidden("X-USDT-OK=X-USDT-HBP"));
            Assert.False(hidden("X-USDT-HB=X-USDT-OKP"));
            Ui.Get<CheckBox>(main, "chkHBP").Checked = true;
            Ui.Get<CheckBox>(main, "chkOK").Checked = false;
            Assert.True(hidden("X-USDT-OK=X-USDT-BAC"));
            Assert.False(hidden("X-USDT-BA=X-USDT-OKP"));
        }
    }
}
