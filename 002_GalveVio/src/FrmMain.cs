/*
 * Builds the main arbitrage monitor: background threads find trading pairs and refresh a grid of
 * spot-versus-perpetual price spreads across three exchanges. GetSymbolThread adds placeholder
 * keys to the shared BaseProcess.MarketDataTable, and MarketDataClient.Start fills in quotes.
 * UpdateGrid then calls UpdateGridProcess in a loop, which runs on the UI thread. Each pass pairs
 * every spot quote with each matching perpetual quote, computes both spread directions and a
 * suggested action, and upserts the rows into dgvList. Pairs that pass the configured thresholds
 * are gathered into an HTML e-mail and into an auto-start request, and each is sent on its own
 * short-lived thread, throttled by static timestamps and busy flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using FuncUtility;
using Newtonsoft.Json;
using System.Diagnostics;

namespace GalveVio
{
    public partial class FrmMain : ControlLibs.BaseForm
    {
        /// <summary>
        /// Starts a day in the past so the first qualifying notice is not held back by the
        /// NoticeCacheTime throttle; SendEmail moves it forward after each send attempt that does
        /// not throw.
        /// </summary>
        private static DateTime LastNoticeTime = DateTime.Now.AddDays(-1);

        /// <summary>
        /// Also starts a day back so the first auto-order post goes out at once; PostAutoOrder
        /// stamps it at the end of every call that gets past the busy check, whether the post
        /// worked or not.
        /// </summary>
        private static DateTime LastAutoOrderTime = DateTime.Now.AddDays(-1);

        /// <summary>
        /// Set for the whole of a PostAutoOrder call, so a thread that starts while another is
        /// still posting returns at once and its request is dropped rather than queued.
        /// </summary>
        private bool isOrderPosting = false;

        /// <summary>
        /// Does the same for SendEmail: a notice built while another is still sending is discarded.
        /// </summary>
        private bool isEmailSending = false;

        public FrmMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here: symbol discovery and the grid loop start before the quote client,
        /// and both cope with table entries that are still null.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            // Marked as a background thread so the endless discovery loop does not keep the
            // process alive after the form closes.
            Thread findSymbolThread = new Thread(new ThreadStart(GetSymbolThread));
            findSymbolThread.IsBackground = true;
            findSymbolThread.Start();

            // The grid loop runs off the UI thread only to sleep between passes; each pass
            // marshals itself back through Invoke.
            Thread updateThread = new Thread(new ThreadStart(UpdateGrid));
            updateThread.IsBackground = true;
            updateThread.Start();

            MarketDataClient.Start();
        }

        /// <summary>
        /// Runs forever, and one failed pass is logged and does not stop later passes.
        /// </summary>
        private void UpdateGrid()
        {
            // The config is read once before the loop, so a changed UpdateInterval takes effect
            // only after the form is loaded again.
            GBLConfigInfo gblci = BaseProcess.GetGBLConfig();
            while (true)
            {
                try
                {
                    UpdateGridProcess();
                }
                catch (Exception ex)
                {
                    BaseProcess.DebugLog("Error:"+ex.Message+";StackTrace"+ex.StackTrace);
                }
                System.Threading.Thread.Sleep(gblci.UpdateInterval);
            }
        }

        /// <summary>
        /// Lets UpdateGridProcess pass itself to Control.Invoke when called from the worker thread.
        /// </summary>
        private delegate void UpdateDgvCallBack();
        /// <summary>
        /// Turns the current quote snapshot into grid rows, e-mail rows and auto-start entries. It
        /// is only called through UpdateGrid, and the InvokeRequired check reruns the whole body on
        /// the UI thread, which ShouldHidden and the grid calls need.
        /// </summary>
        private void UpdateGridProcess()
        {
            try
            {
                // Invoke is synchronous, so the worker thread waits until the UI thread has
                // finished the pass before it sleeps.
                if (this.InvokeRequired)
                {
                    UpdateDgvCallBack cb = new UpdateDgvCallBack(UpdateGridProcess);
                    this.Invoke(cb);
                }
                else
                {
                    // Copies the shared table so the loops below are not walking the same
                    // dictionary that the symbol thread adds keys to during the pass.
                    Dictionary<string, MarketDataInfo> tempdataTable = new Dictionary<string, MarketDataInfo>(BaseProcess.MarketDataTable);
                    // Entry i of spots and entry j of futures are not paired with each other; the
                    // nested loops below try every spot code with every future code, 3 x 3
                    // combinations.
                    string[] spots = new string[] { "ba", "hb", "ok" };
                    string[] futures = new string[] { "bac", "hbp", "okp" };

                    #region 自动启停
                    SMTPConfigInfo sci = BaseProcess.GetSMTPConfig();
                    AutoOrderConfigInfo aoci = BaseProcess.GetAutoOrderConfig();
                    #endregion

                    #region 发送邮件
                    string noticeTitle = "";
                    int findcount = 0;
                    StringBuilder sbNotice = new StringBuilder();
                    #endregion

                    #region 发送自动启停
                    StringBuilder sbStart = new StringBuilder();
                    #endregion
                    
                    // Collects the RecordInfo rows of this pass, both fresh ones and stale ones,
                    // before any of them touch the grid.
                    ArrayList recordList = new ArrayList();
                    // The whole snapshot is scanned once for each spot and future combination, so
                    // each spot entry is visited three times, once for each future code.
                    for (int i = 0; i < spots.Length; i++)
                    {
                        for (int j = 0; j < futures.Length; j++)
                        {
                            foreach (KeyValuePair<string, MarketDataInfo> item in tempdataTable)
                            {
                                // Keys have the form COIN-QUOTE-API, and the API code is lowered
                                // here so it can be compared with the lower-case codes above.
                                string[] keys = item.Key.Split(new char[1] { '-' });
                                // Keys with fewer than two dashes are ignored.
                                if (keys.Length >= 3)
                                {
                                    string coinname = keys[0];
                                    string equalCoinName = keys[1];
                                    string apiname = keys[2].ToLower();
                                    // Only spot entries start a row; perpetual entries are reached
                                    // through the key lookup below.
                                    if (apiname == spots[i])
                                    {
                                        MarketDataInfo spot = item.Value;
                                        // Null values are the placeholders GetSymbolThread adds
                                        // before any quote has arrived, so those pairs get no row
                                        // yet.
                                        if (spot != null)
                                        {
                                            long spotUpdateTime = spot.UpdateTime;
                                            RecordInfo ri = new RecordInfo();
                                            ri.Symbol = coinname + "-" + equalCoinName;
                                            ri.SpotAsks1 = spot.Asks1Price;
                                            ri.SpotBids1 = spot.Bids1Price;
                                            ri.SpotExchange = GetApiName(apiname);
                                            // Shows the spot time at first; it is replaced by the
                                            // future's time below if that one is older.
                                            ri.UpdateTime = Utils.From_UnixTime(spotUpdateTime).ToString("HH:mm:ss");

                                            // The future key reuses the coin and quote parts
                                            // exactly as they appear in the spot key and appends
                                            // the upper-case future code, e.g. spot key X-Y-BA
                                            // with future code bac looks up X-Y-BAC.
                                            string futurekey = coinname + "-" + equalCoinName + "-" + futures[j].ToUpper();
                                            // A spot coin with no listed perpetual on this
                                            // exchange gets no row at all, not even a stale one.
                                            if (tempdataTable.ContainsKey(futurekey))
                                            {
                                                MarketDataInfo future = tempdataTable[futurekey];
                                                if (future != null)
                                                {
                                                    ri.FutureAsks1 = future.Asks1Price;
                                                    ri.FutureBids1 = future.Bids1Price;
                                                    ri.FundingFee = future.FundingFee;
                                                    ri.FutureExchange = GetApiName(futures[j]);

                                                    long futureUpdateTime = future.UpdateTime;
                                                    // realUpdateTime ends up holding the older of the
                                                    // two timestamps, so the freshness test below
                                                    // follows the slower of the two feeds.
                                                    long realUpdateTime = spotUpdateTime;
                                                    if (futureUpdateTime < spotUpdateTime)
                                                    {
                                                        ri.UpdateTime = Utils.From_UnixTime(futureUpdateTime).ToString("HH:mm:ss");
                                                        realUpdateTime = futureUpdateTime;
                                                    }

                                                    // Stays 0 when either price is missing, so a
                                                    // one-sided quote cannot divide by zero.
                                                    ri.PriceDiff = 0;
                                                    if (ri.FutureAsks1 > 0 && ri.SpotBids1 > 0)
                                                    {
                                                        // Spread as a percent of the spot bid, to 4
                                                        // decimals: spot bid 100 and future ask 99.5 give
                                                        // (100 - 99.5) / 100 * 100 = 0.5.
                                                        ri.PriceDiff = Utils.RoundDecimalDrop((ri.SpotBids1 - ri.FutureAsks1) / ri.SpotBids1 * 100, 4);
                                                    }
                                                    if (ri.FutureBids1 > 0 && ri.SpotAsks1 > 0)
                                                    {
                                                        // Spread as a percent of the spot ask: spot ask
                                                        // 100.2 and future bid 100.5 give -0.3 / 100.2 *
                                                        // 100, about -0.2994, so a negative value means the
                                                        // future bids above the spot ask.
                                                        ri.PriceDiffRev = Utils.RoundDecimalDrop((ri.SpotAsks1 - ri.FutureBids1) / ri.SpotAsks1 * 100, 4);
                                                    }
                                                    // Joins both entries' hash keys with '=';
                                                    // ShouldHidden and the auto-start list both depend
                                                    // on this spot=future layout.
                                                    ri.RowID = spot.HashKey + "=" + future.HashKey;
                                                    // A positive funding fee leans the advice toward
                                                    // long spot / short future, and any other fee toward
                                                    // the reverse; the direction that is not supported
                                                    // by the spread is prefixed as a watch-only
                                                    // suggestion.
                                                    if (ri.FundingFee > 0)
                                                    {
                                                        if (ri.PriceDiff < 0)
                                                        {
                                                            ri.RecommandAction = "现多期空";
                                                        }
                                                        else
                                                        {
                                                            ri.RecommandAction = "观望-现多期空";
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (ri.PriceDiffRev > 0)
                                                        {
                                                            ri.RecommandAction = "现空期多";
                                                        }
                                                        else
                                                        {
                                                            ri.RecommandAction = "观望-现空期多";
                                                        }

                                                    }
                                                    //行情有效的数据
                                                    if (Utils.Unix_TimeStamp(DateTime.UtcNow) - realUpdateTime < 10 && realUpdateTime > -10)
                                                    {
                                                        // Only rows whose older timestamp is less than 10
                                                        // units behind the current Unix timestamp get live
                                                        // prices and take part in notices and auto-start.
                                                        recordList.Add(ri);

                                                        #region 邮件提醒
                                                        // Hidden pairs are left out of both the history and
                                                        // the checks, so unticking an exchange also stops
                                                        // its notices.
                                                        if (!ShouldHidden(ri.RowID) && sci.EnableNotice)
                                                        {
                                                            // Both spread histories are updated on every fresh
                                                            // pass, even when a threshold is not met, so the
                                                            // hold checks can judge whether a spread lasted over
                                                            // DiffTimeLen.
                                                            BaseProcess.UpdatePriceDiffPositiveHistoryForNotice(ri.RowID, ri.PriceDiffRev,sci.DiffTimeLen);
                                                            BaseProcess.UpdatePriceDiffReverseHistoryForNotice(ri.RowID, ri.PriceDiff, sci.DiffTimeLen);
                                                            // With a positive fee the long-spot direction
                                                            // (PriceDiffRev) is tried first, and PriceDiff is
                                                            // tried only when PriceDiffRev is not negative. When
                                                            // PriceDiffRev is negative but below the threshold,
                                                            // this branch adds nothing.
                                                            if (ri.FundingFee > 0)
                                                            {
                                                                // PriceDiffRev is negative for this direction, so
                                                                // its size is compared as 0 - PriceDiffRev: with
                                                                // PriceDiffNotice 0.5, a PriceDiffRev of -0.6 passes
                                                                // if the history check also agrees.
                                                                if (ri.PriceDiffRev < 0)
                                                                {
                                                                    // In the row, the opening spread (PriceDiffRev) sits
                                                                    // in the current column and the opposite spread sits
                                                                    // in the closing column; the fee is multiplied by
                                                                    // 100 to show a percent.
                                                                    if (0 - ri.PriceDiffRev >= sci.PriceDiffNotice && BaseProcess.IsHoldDiffPositiveForNotice(ri.RowID, ri.PriceDiffRev,sci.DiffTimeLen))
                                                                    {
                                                                        sbNotice.Append("<tr><td>" + ri.Symbol + "</td><td>" + ri.SpotExchange + "</td><td>" + ri.FutureExchange + "</td><td>现多期空</td><td>" + ri.PriceDiffRev + "%</td><td>" + ri.PriceDiff + "%</td><td>" + (ri.FundingFee * 100) + "%</td></tr>\r\n");
                                                                        findcount++;
                                                                    }
                                                                }
                                                                else if (ri.PriceDiff >= sci.PriceDiffNotice && BaseProcess.IsHoldDiffReverseForNotice(ri.RowID, ri.PriceDiff, sci.DiffTimeLen))
                                                                {
                                                                    sbNotice.Append("<tr><td>" + ri.Symbol + "</td><td>" + ri.SpotExchange + "</td><td>" + ri.FutureExchange + "</td><td>现空期多</td><td>" + ri.PriceDiff + "%</td><td>" + ri.PriceDiffRev + "%</td><td>" + (ri.FundingFee * 100) + "%</td></tr>\r\n");
                                                                    findcount++;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // With a zero or negative fee, the direction is
                                                                // picked by the sign of PriceDiff alone, and only
                                                                // that direction is checked.
                                                                if (ri.PriceDiff > 0)
                                                                {
                                                                    if (ri.PriceDiff >= sci.PriceDiffNotice && BaseProcess.IsHoldDiffReverseForNotice(ri.RowID, ri.PriceDiff,sci.DiffTimeLen))
                                                                    {
                                                                        sbNotice.Append("<tr><td>" + ri.Symbol + "</td><td>" + ri.SpotExchange + "</td><td>" + ri.FutureExchange + "</td><td>现空期多</td><td>" + ri.PriceDiff + "%</td><td>" + ri.PriceDiffRev + "%</td><td>" + (ri.FundingFee * 100) + "%</td></tr>\r\n");
                                                                        findcount++;
                                                                    }

                                                                }
                                                                else
                                                                {
                                                                    // Reached when PriceDiff is zero or negative, so the
                                                                    // long-spot direction is checked using the size of
                                                                    // PriceDiffRev.
                                                                    if (0 - ri.PriceDiffRev >= sci.PriceDiffNotice && BaseProcess.IsHoldDiffPositiveForNotice(ri.RowID, ri.PriceDiffRev,sci.DiffTimeLen))
                                                                    {
                                                                        sbNotice.Append("<tr><td>" + ri.Symbol + "</td><td>" + ri.SpotExchange + "</td><td>" + ri.FutureExchange + "</td><td>现多期空</td><td>" + ri.PriceDiffRev + "%</td><td>" + ri.PriceDiff + "%</td><td>" + (ri.FundingFee * 100) + "%</td></tr>\r\n");
                                                                        findcount++;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        #endregion

                                                        #region 自动启停
                                                        // Repeats the notice logic with the auto-order
                                                        // thresholds and its own histories, so the two
                                                        // features can use different spreads and hold times.
                                                        if (!ShouldHidden(ri.RowID) && aoci.PreStartMarket)
                                                        {
                                                            BaseProcess.UpdatePriceDiffPositiveHistoryForOrder(ri.RowID, ri.PriceDiffRev, aoci.DiffTimeLen);
                                                            BaseProcess.UpdatePriceDiffReverseHistoryForOrder(ri.RowID, ri.PriceDiff, aoci.DiffTimeLen);
                                                            // Entries are added as RowID=0 for long spot / short
                                                            // future and RowID=1 for short spot / long future,
                                                            // each followed by a comma that is trimmed before
                                                            // sending.
                                                            if (ri.FundingFee > 0)
                                                            {
                                                                if (ri.PriceDiffRev < 0)
                                                                {
                                                                    if (0 - ri.PriceDiffRev >= aoci.PriceDiffWork && BaseProcess.IsHoldDiffPositiveForOrder(ri.RowID, ri.PriceDiffRev,aoci.DiffTimeLen))
                                                                    {
                                                                        sbStart.Append(ri.RowID + "=0,");
                                                                    }
                                                                }
                                                                else if (ri.PriceDiff >= aoci.PriceDiffWork && BaseProcess.IsHoldDiffReverseForOrder(ri.RowID, ri.PriceDiff, aoci.DiffTimeLen))
                                                                {
                                                                    sbStart.Append(ri.RowID + "=1,");
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (ri.PriceDiff > 0)
                                                                {
                                                                    if (ri.PriceDiff >= aoci.PriceDiffWork && BaseProcess.IsHoldDiffReverseForOrder(ri.RowID, ri.PriceDiff, aoci.DiffTimeLen))
                                                                    {
                                                                        sbStart.Append(ri.RowID + "=1,");
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if (0 - ri.PriceDiffRev >= aoci.PriceDiffWork && BaseProcess.IsHoldDiffPositiveForOrder(ri.RowID, ri.PriceDiffRev,aoci.DiffTimeLen))
                                                                    {
                                                                        sbStart.Append(ri.RowID + "=0,");
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        #endregion
                                                    }
                                                    else
                                                    {
                                                        // A stale row still goes into the grid, with every
                                                        // price, spread and the fee zeroed, so stale data
                                                        // cannot trigger or show a spread.
                                                        ri.FundingFee = 0;
                                                        ri.FutureAsks1 = 0;
                                                        ri.FutureBids1 = 0;
                                                        ri.PriceDiff = 0;
                                                        ri.PriceDiffRev = 0;
                                                        ri.RecommandAction = "行情获取延时";
                                                        ri.SpotAsks1 = 0;
                                                        ri.SpotBids1 = 0;
                                                        recordList.Add(ri);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Rows are matched against the grid by RowID. Existing rows are overwritten in
                    // place, new ones are appended, and rows that drop out of the snapshot stay in
                    // the grid with their last values.
                    RecordInfo[] list = (RecordInfo[])recordList.ToArray(typeof(RecordInfo));
                    for (int k = 0; k < list.Length; k++)
                    {
                        bool foundItem = false;
                        int foundIndex = -1;
                        // Linear scan of the grid for each record, so a pass costs records x rows
                        // comparisons.
                        for (int u = 0; u < dgvList.Rows.Count; u++)
                        {
                            if (dgvList.Rows[u].Cells["RowID"].Value.ToString() == list[k].RowID.ToString())
                            {
                                foundItem = true;
                                foundIndex = u;
                                break;
                            }
                        }
                        if (foundItem)
                        {
                            UpdateDgvItem(foundIndex, list[k]);
                        }
                        else
                        {
                            AddDgvItem(list[k]);
                        }
                    }

                    #region 邮件提醒
                    // findcount is the number of rows appended to sbNotice, and the title reports
                    // the same count.
                    if (findcount > 0)
                    {
                        // The notice throttle is measured from the last send attempt, not from
                        // when the condition was first met; found pairs are dropped until
                        // NoticeCacheTime seconds have passed.
                        if ((DateTime.Now - LastNoticeTime).TotalSeconds > sci.NoticeCacheTime)
                        {
                            noticeTitle = new StringBuilder()
                                            .Append("差价提醒：发现【").Append(findcount).Append("】个满足条件的交易对")
                                            .ToString();
                            // The column order in this header matches the cell order built into
                            // sbNotice above.
                            string noticeBody = @"<table width=""100%"">";
                            noticeBody = noticeBody + @"<thead><tr><th>交易对</th><th>现货交易所</th><th>合约交易所</th><th>套利方向</th><th>当前差价</th><th>清仓差价</th><th>资金费率</th></tr></thead>";
                            noticeBody = noticeBody + @"<tbody>" + sbNotice.ToString() + @"</tbody>";
                            noticeBody = noticeBody + "</table>";
                            // The SMTP config object is handed to the thread along with the text,
                            // so the send uses the settings read at the start of this pass.
                            object[] paras = new object[3] { noticeTitle, noticeBody, sci };
                            Thread emailThread = new Thread(new ParameterizedThreadStart(SendEmail));
                            emailThread.IsBackground = true;
                            emailThread.Start(paras);
                        }
                    }
                    #endregion

                    #region 自动启停
                    // Posts on every pass once the 0.1 second gap has passed, including when no
                    // pair qualifies and MatchSymbols is empty.
                    if (aoci.PreStartMarket)
                    {
                        string autoOrderStr = sbStart.ToString();
                        // Trims the last comma only: "a=b=0,c=d=1," becomes "a=b=0,c=d=1".
                        if (autoOrderStr.EndsWith(","))
                        {
                            autoOrderStr = autoOrderStr.Substring(0, autoOrderStr.Length - 1);
                        }
                        if ((DateTime.Now - LastAutoOrderTime).TotalSeconds > 0.1)
                        {
                            // The JSON is built by hand; lowering bool.ToString turns
                            // PreStartMarket into the JSON literals true or false.
                            string param = @"{""MatchSymbols"":""" + autoOrderStr + @""",""PreStartMarket"":" + aoci.PreStartMarket.ToString().ToLower() + @",""AutoStartRule"":" + aoci.AutoStartRule.ToString().ToLower() + @",""AutoStopRule"":" + aoci.AutoStopRule.ToString().ToLower() + "}";
                            Thread orderThread = new Thread(new ParameterizedThreadStart(PostAutoOrder));
                            orderThread.IsBackground = true;
                            orderThread.Start(param);
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                BaseProcess.DebugLog("Error:" + ex.Message + ";StackTrace" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Sends the auto-start JSON built by UpdateGridProcess to the trade server and logs the
        /// outcome to autoorder.log.
        /// </summary>
        private void PostAutoOrder(object obj)
        {
            if (isOrderPosting)
            {
                return;
            }
            isOrderPosting = true;
            string jsonStr = (string)obj;
            // Reads the config again, so turning PreStartMarket off between building the request
            // and running this thread stops the post.
            AutoOrderConfigInfo aoci = BaseProcess.GetAutoOrderConfig();
            if (aoci.PreStartMarket)
            {
                try
                {
                    long tseconds = Utils.Unix_TimeStamp(DateTime.UtcNow);
                    // The signed string joins the action, the timestamp, the server password and
                    // the JSON body in this exact order, and only its lower-case MD5 goes on the
                    // URL, so the receiving side has to rebuild the same string to check it.
                    string signStr= "action=sfhedgingautostart&ts=" + tseconds + "&key=" + aoci.TraderServerPassword + "&" + jsonStr;
                    string sign = Utils.MD5(signStr).ToLower();
                    string url = "http://" + aoci.TraderServerIP + ":"+aoci.TraderServerPort+"/?action=sfhedgingautostart&ts=" + tseconds + "&sign=" + sign;
                    // The JSON goes in the POST body under a form-urlencoded content type, with
                    // the signature and timestamp in the query string.
                    string result = HttpWebRequestUtils.Request(url, "POST", jsonStr, Encoding.UTF8, null, "", "application/x-www-form-urlencoded", "", false, "", null);
                    // Any non-empty reply counts as success; the reply text itself is not checked.
                    if (result != "")
                    {
                        BaseProcess.DebugLog("自动启停发送成功", "autoorder.log");
                    }
                    else
                    {
                        BaseProcess.DebugLog("自动启停发送失败：" + result, "autoorder.log");
                    }
                }
                catch (Exception ex)
                {
                    BaseProcess.DebugLog("自动启停发送失败：" + ex.Message, "autoorder.log");
                }
            }
            // Reached after a success, a failure or a caught exception, so every attempt resets
            // the 0.1 second gap.
            LastAutoOrderTime = DateTime.Now;
            isOrderPosting = false;
        }

        /// <summary>
        /// Sends one notice e-mail on a worker thread; its argument is the object array of title,
        /// HTML body and SMTP config built in UpdateGridProcess.
        /// </summary>
        private void SendEmail(object obj)
        {
            if (isEmailSending)
            {
                return;
            }
            isEmailSending = true;
            try
            {
                object[] paras = (object[])obj;
                string title = (string)paras[0];
                string body = (string)paras[1];
                // A null or empty return from BaseProcess.SendEmail is logged as a success, and
                // any other text is logged as the failure reason.
                string result = BaseProcess.SendEmail((SMTPConfigInfo)paras[2], body, title);
                if (result != null && result != "")
                {
                    BaseProcess.DebugLog("邮件发送失败：" + result, "emailfailed.log");
                }
                else
                {
                    BaseProcess.DebugLog("邮件发送成功，标题：" + title, "emailsuccess.log");
                }
                // Runs after both the success path and the failure path, but not when an exception
                // is thrown, so a throwing send leaves the throttle window where it was.
                LastNoticeTime = DateTime.Now;
            }
            catch
            { }
            // Cleared outside the try, so the flag is released even when the send throws.
            isEmailSending = false;
        }

        #region Grid内容
        private delegate void AddDgvItemCallBack(RecordInfo ri);
        /// <summary>
        /// Appends one grid row; the values follow the column order set in the designer, with the
        /// fee shown through FundingFeePercent.
        /// </summary>
        private void AddDgvItem(RecordInfo ri)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    AddDgvItemCallBack cb = new AddDgvItemCallBack(AddDgvItem);
                    this.Invoke(cb, new object[] { ri });
                }
                else
                {
                    // Visibility is not set here; a new row takes its hidden state from the check
                    // boxes the next time UpdateDgvItem updates it.
                    this.dgvList.Rows.Add(new object[] { ri.RowID,ri.Symbol, ri.SpotExchange, ri.FutureExchange, ri.SpotBids1, ri.FutureAsks1, ri.PriceDiff,ri.SpotAsks1, ri.FutureBids1,ri.PriceDiffRev, ri.FundingFeePercent, ri.UpdateTime,ri.RecommandAction });
                }
            }
            catch (Exception ex)
            {
                BaseProcess.DebugLog("Error:" + ex.Message + ";StackTrace" + ex.StackTrace);
            }
        }

        private delegate void UpdateDgvItemCallBack(int foundIndex, RecordInfo ri);
        /// <summary>
        /// Overwrites every visible cell of an existing row, leaving the RowID key as it is, then
        /// re-applies the exchange filter, so ticking a box shows or hides rows on the next
        /// refresh.
        /// </summary>
        private void UpdateDgvItem(int foundIndex, RecordInfo ri)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    UpdateDgvItemCallBack cb = new UpdateDgvItemCallBack(UpdateDgvItem);
                    this.Invoke(cb, new object[] { foundIndex, ri });
                }
                else
                {
                    this.dgvList.Rows[foundIndex].Cells["Symbol"].Value = ri.Symbol;
                    this.dgvList.Rows[foundIndex].Cells["SpotExchange"].Value = ri.SpotExchange;
                    this.dgvList.Rows[foundIndex].Cells["FutureExchange"].Value = ri.FutureExchange;
                    this.dgvList.Rows[foundIndex].Cells["SpotBids1"].Value = ri.SpotBids1;
                    this.dgvList.Rows[foundIndex].Cells["FutureAsks1"].Value = ri.FutureAsks1;
                    this.dgvList.Rows[foundIndex].Cells["PriceDiff"].Value = ri.PriceDiff;
                    this.dgvList.Rows[foundIndex].Cells["SpotAsks1"].Value = ri.SpotAsks1;
                    this.dgvList.Rows[foundIndex].Cells["FutureBids1"].Value = ri.FutureBids1;
                    this.dgvList.Rows[foundIndex].Cells["PriceDiffRev"].Value = ri.PriceDiffRev;
                    this.dgvList.Rows[foundIndex].Cells["FundingFee"].Value = ri.FundingFeePercent;
                    this.dgvList.Rows[foundIndex].Cells["UpdateTime"].Value = ri.UpdateTime;
                    this.dgvList.Rows[foundIndex].Cells["RecommandAction"].Value = ri.RecommandAction;

                    // The filter uses the RowID already stored in the grid, which matched ri.RowID
                    // when the row was found.
                    string rowID = this.dgvList.Rows[foundIndex].Cells["RowID"].Value.ToString();
                    if (ShouldHidden(rowID))
                    {
                        this.dgvList.Rows[foundIndex].Visible = false;
                    }
                    else
                    {
                        this.dgvList.Rows[foundIndex].Visible = true;
                    }

                }
            }
            catch (Exception ex)
            {
                BaseProcess.DebugLog("Error:" + ex.Message + ";StackTrace" + ex.StackTrace);
            }
        }
        
        /// <summary>
        /// Returns true when either half of a spot=future RowID ends in the code of an unticked
        /// exchange. It reads check box state, so it is only called from code already running on
        /// the UI thread.
        /// </summary>
        private bool ShouldHidden(string rowid)
        {
            ArrayList hiddenCodes = new ArrayList();
            if (!chkOK.Checked)
            {
                hiddenCodes.Add("ok");
            }
            if (!chkOKP.Checked)
            {
                hiddenCodes.Add("okp");
            }
            if (!chkHB.Checked)
            {
                hiddenCodes.Add("hb");
            }
            if (!chkHBP.Checked)
            {
                hiddenCodes.Add("hbp");
            }
            if (!chkBA.Checked)
            {
                hiddenCodes.Add("ba");
            }
            if (!chkBAC.Checked)
            {
                hiddenCodes.Add("bac");
            }

            bool result = false;
            for (int x = 0; x < hiddenCodes.Count; x++)
            {
                string hiddenCode = (string)hiddenCodes[x];
                // The trailing end or the '=' stops prefix matches: with chkHB unticked, "-HB"
                // does not match a row ending in "-HBP", but "...-HB=...-OKP" is hidden through
                // "-HB=".
                if (rowid.EndsWith("-" + hiddenCode.ToUpper()) || rowid.IndexOf("-" + hiddenCode.ToUpper() + "=") != -1)
                {
                    result = true;
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Maps an exchange code to its display label; any other code, including upper-case input,
        /// gets the unknown label.
        /// </summary>
        private string GetApiName(string apicode)
        {
            string apiname = "未知";
            if (apicode == "ba")
            {
                apiname = "币安现货";
            }
            if (apicode == "hb")
            {
                apiname = "火币现货";
            }
            if (apicode == "ok")
            {
                apiname = "OKEx现货";
            }
            if (apicode == "bac")
            {
                apiname = "币安永续";
            }
            if (apicode == "hbp")
            {
                apiname = "火币永续";
            }
            if (apicode == "okp")
            {
                apiname = "OKEx永续";
            }
            return apiname;
        }

        #region 发现交易对
        /// <summary>
        /// Every 30 seconds, loads the perpetual symbols of the three exchanges and adds a null
        /// placeholder for each perpetual key and its spot key, so the quote client and
        /// UpdateGridProcess know which pairs exist. Keys are only ever added, never removed.
        /// </summary>
        private void GetSymbolThread()
        {
            while (true)
            {
                ExchangeCoinInfo[] okpList = BaseProcess.GetOKPSymbols();
                if (okpList != null && okpList.Length > 0)
                {
                    for (int j = 0; j < okpList.Length; j++)
                    {
                        // The whole key is upper-cased, which is the form UpdateGridProcess
                        // rebuilds with futures[j].ToUpper().
                        string futureKey = (okpList[j].CoinName + "-" + okpList[j].EqualCoinName + "-" + okpList[j].ApiCode).ToUpper();
                        // The spot key takes the first two letters of the perpetual code, e.g. bac
                        // gives BA, okp gives OK and hbp gives HB, so each perpetual is paired
                        // with the spot market of the same exchange.
                        string spotKey = (okpList[j].CoinName + "-" + okpList[j].EqualCoinName + "-" + okpList[j].ApiCode.Substring(0, 2)).ToUpper();
                        // The ContainsKey checks keep repeat scans from throwing on duplicate Add
                        // calls and keep quotes that have already arrived.
                        if (!BaseProcess.MarketDataTable.ContainsKey(futureKey))
                        {
                            BaseProcess.MarketDataTable.Add(futureKey, null);
                        }
                        if (!BaseProcess.MarketDataTable.ContainsKey(spotKey))
                        {
                            BaseProcess.MarketDataTable.Add(spotKey, null);
                        }
                    }
                }
                ExchangeCoinInfo[] bacList = BaseProcess.GetBACSymbols();
                if (bacList != null && bacList.Length > 0)
                {
                    for (int j = 0; j < bacList.Length; j++)
                    {
                        string futureKey = (bacList[j].CoinName + "-" + bacList[j].EqualCoinName + "-" + bacList[j].ApiCode).ToUpper();
                        string spotKey = (bacList[j].CoinName + "-" + bacList[j].EqualCoinName + "-" + bacList[j].ApiCode.Substring(0, 2)).ToUpper();
                        if (!BaseProcess.MarketDataTable.ContainsKey(futureKey))
                        {
                            BaseProcess.MarketDataTable.Add(futureKey, null);
                        }
                        if (!BaseProcess.MarketDataTable.ContainsKey(spotKey))
                        {
                            BaseProcess.MarketDataTable.Add(spotKey, null);
                        }
                    }
                }
                ExchangeCoinInfo[] hbpList = BaseProcess.GetHBPSymbols();
                if (hbpList != null && hbpList.Length > 0)
                {
                    for (int j = 0; j < hbpList.Length; j++)
                    {
                        string futureKey = (hbpList[j].CoinName + "-" + hbpList[j].EqualCoinName + "-" + hbpList[j].ApiCode).ToUpper();
                        string spotKey = (hbpList[j].CoinName + "-" + hbpList[j].EqualCoinName + "-" + hbpList[j].ApiCode.Substring(0, 2)).ToUpper();
                        if (!BaseProcess.MarketDataTable.ContainsKey(futureKey))
                        {
                            BaseProcess.MarketDataTable.Add(futureKey, null);
                        }
                        if (!BaseProcess.MarketDataTable.ContainsKey(spotKey))
                        {
                            BaseProcess.MarketDataTable.Add(spotKey, null);
                        }
                    }
                }
                // Logs the running size of the table, which includes spot and perpetual keys and
                // the ones that still hold no quote.
                BaseProcess.DebugLog("found:" + BaseProcess.MarketDataTable.Count.ToString());
                // Pairs listed after startup appear in the grid within about 30 seconds, once they
                // also have quotes.
                Thread.Sleep(30000);
            }
        }
        #endregion

        /// <summary>
        /// Opens the config dialog modally; the grid loop's UpdateInterval stays as it was read at
        /// startup, while the SMTP and auto-order settings are read again on every pass.
        /// </summary>
        private void btnConfig_Click(object sender, EventArgs e)
        {
            FrmBaseConfig frmc = new FrmBaseConfig();
            frmc.ShowDialog(this);
        }
    }
}
