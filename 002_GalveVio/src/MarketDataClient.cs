/*
 * Keeps best ask and bid prices, and funding rates for perpetual pairs, current in
 * BaseProcess.MarketDataTable by holding streaming socket connections for several exchange codes
 * such as "hb", "ba", "ok", "hbp", "bac" and "okp". Start launches one supervising thread per
 * code, and each thread checks every 2 seconds that its sockets exist and are not Closed,
 * reopening them when needed. For every code but "ba", the Opened handler starts a watcher thread
 * that subscribes to each pair whose MarketDataTable key ends in that code, and resubscribes any
 * pair whose timestamp in DepthConnectedTable or FundingFeeRateConnectedTable has gone stale.
 * Message handlers decompress or parse each frame, answer pings, refresh those timestamps and
 * write into MarketDataTable entries that already exist. All state is static and shared by the
 * supervising, watcher and socket event threads, and failures are written to debug.log through
 * UpdateReport or through BaseProcess.DebugLog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using FuncUtility;
using Newtonsoft.Json.Linq;
using SuperSocket.ClientEngine;
using WebSocket4Net;
using ErrorEventArgs = SuperSocket.ClientEngine.ErrorEventArgs;

namespace GalveVio
{
    public class MarketDataClient
    {
        /// <summary>
        /// Maps a pair key such as "BTC-USDT-HB" to the local time its last depth message arrived.
        /// The sub watchers read it and resubscribe a pair whose stamp is more than 30 seconds old.
        /// Both connected tables are synchronized, as every socket's event thread and the watchers
        /// write them.
        /// </summary>
        public static Hashtable DepthConnectedTable = Hashtable.Synchronized(new Hashtable());
        /// <summary>
        /// Same shape and locking as DepthConnectedTable, but it is stamped by funding-rate and
        /// mark-price messages, and the watchers treat a pair as silent only after 180 seconds
        /// instead of 30.
        /// </summary>
        public static Hashtable FundingFeeRateConnectedTable = Hashtable.Synchronized(new Hashtable());
        /// <summary>
        /// The one "hb" depth socket. Only the "hb" supervising thread replaces it, and only once
        /// it is Closed. Handlers send pongs through this field and watchers compare against it, so
        /// after a reconnect both act on the current socket.
        /// </summary>
        private static WebSocket hbwebsocket = null;
        /// <summary>
        /// Carries "spot/depth5" channels for "ok". While this socket is not Closed, the "ok"
        /// supervising thread also sends a text "ping" on it every 2 seconds.
        /// </summary>
        private static WebSocket okwebsocket = null;
        /// <summary>
        /// One spot socket per pair for "ba", keyed by the uppercase pair without dash, e.g.
        /// "BTCUSDT". BAWs_Closed removes an entry so the next pass of the "ba" thread opens it
        /// again; synchronized, as those two run on different threads.
        /// </summary>
        private static Hashtable bawebsocket = Hashtable.Synchronized(new Hashtable());
        /// <summary>
        /// Depth socket for "hbp". Funding topics for the same pairs go over hbpfundwebsocket,
        /// which is opened on its own URL, HBPFundWsURL.
        /// </summary>
        private static WebSocket hbpwebsocket = null;
        private static WebSocket hbpfundwebsocket = null;
        /// <summary>
        /// Opened on the same OKWsURL as okwebsocket, but as a separate connection that carries the
        /// "swap/depth5" and "swap/funding_rate" channels.
        /// </summary>
        private static WebSocket okpwebsocket = null;
        /// <summary>
        /// bacwebsocket and bacfundwebsocket both connect to BACWsURL. One carries depth
        /// subscriptions and the other carries mark-price subscriptions, and each has its own
        /// request id counter.
        /// </summary>
        private static WebSocket bacwebsocket = null;
        private static WebSocket bacfundwebsocket = null;
        /// <summary>
        /// Read by Start as its guard against launching the thread set again.
        /// </summary>
        private static bool isWorking = false;
        /// <summary>
        /// Request id put into every SUBSCRIBE message sent on bacwebsocket. BacSubWatch advances
        /// it once per pair visited, whether or not a request goes out, and sets it back to 1 at
        /// long.MaxValue so that the increment cannot overflow. BacfundReqIndex plays the same part
        /// for bacfundwebsocket.
        /// </summary>
        private static long BacReqIndex = 1;
        private static long BacfundReqIndex = 1;
        /// <summary>
        /// Starts one background thread per exchange code. Being background threads, they do not
        /// keep the process alive on exit. A second call while isWorking is false starts a second
        /// set.
        /// </summary>
        public static void Start()
        {
            if (!isWorking)
            {
                // Each thread receives its exchange code as the start argument. MarketDataThread
                // lowercases that code and uses it to pick the one branch it runs.
                Thread hbthread = new Thread(MarketDataThread);
                hbthread.IsBackground = true;
                hbthread.Start("hb");
                Thread bathread = new Thread(MarketDataThread);
                bathread.IsBackground = true;
                bathread.Start("ba");
                Thread okthread = new Thread(MarketDataThread);
                okthread.IsBackground = true;
                okthread.Start("ok");
                Thread hbpthread = new Thread(MarketDataThread);
                hbpthread.IsBackground = true;
                hbpthread.Start("hbp");
                Thread bacthread = new Thread(MarketDataThread);
                bacthread.IsBackground = true;
                bacthread.Start("bac");
                Thread okpthread = new Thread(MarketDataThread);
                okpthread.IsBackground = true;
                okpthread.Start("okp");
            }
        }

        /// <summary>
        /// Runs forever for a single exchange code. Every if below is tested on each pass, but only
        /// the branch matching apiCode acts, so no two supervising threads touch the same socket
        /// field. Any exception in a pass, for example from the config or from opening a socket, is
        /// logged and the loop carries on after the usual 2-second pause.
        /// </summary>
        private static void MarketDataThread(object obj)
        {
            string apiCode = ((string)obj).ToLower();
            while (true)
            {
                try
                {
                    if (apiCode == "hb")
                    {
                        // A socket is rebuilt only when it is missing or Closed. One still in
                        // Connecting, Open or Closing state is left for a later pass, so a slow
                        // handshake is not cut short. The old object is closed and disposed before
                        // the field is pointed at a new one.
                        if (hbwebsocket == null || hbwebsocket.State == WebSocketState.Closed)
                        {
                            if (hbwebsocket != null)
                            {
                                hbwebsocket.Close();
                                hbwebsocket.Dispose();
                            }
                            
                            // The URL comes from the global config on every reconnect, so a
                            // changed URL takes effect at the next reopen. TLS 1.0, 1.1 and 1.2
                            // are allowed for the secure handshake.
                            hbwebsocket = new WebSocket(BaseProcess.GetGBLConfig().HBWsURL, "", null, null, "", "", WebSocketVersion.None, null, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, 0);
                            // The handlers are attached before Open is called, so no event of the
                            // new connection goes unhandled.
                            hbwebsocket.Opened += Hbwebsocket_Opened;
                            hbwebsocket.Closed += Hbwebsocket_Closed;
                            hbwebsocket.Error += Hbwebsocket_Error;
                            // The "hb" frames arrive as binary gzip data, so DataReceived is used
                            // rather than MessageReceived, and Hbwebsocket_DataReceived inflates
                            // the bytes itself.
                            hbwebsocket.DataReceived += Hbwebsocket_DataReceived;
                            hbwebsocket.Open();
                        }
                    }

                    if (apiCode == "ba")
                    {
                        // The pair list is rebuilt from MarketDataTable on every pass, so a "ba"
                        // pair added there gets its own socket within about 2 seconds. A null
                        // list, which GetSymbolList returns when copying the table fails, skips
                        // this pass.
                        ExchangeCoinInfo[] SymbolList = GetSymbolList(apiCode);
                        if (SymbolList != null)
                        {
                            for (int i = 0; i < SymbolList.Length; i++)
                            {
                                // Key for the per-pair socket. For example, CoinName "BTC" and
                                // EqualCoinName "USDT" give "BTCUSDT", and its lowercase form
                                // "btcusdt" is used in the URL.
                                string hashkey = SymbolList[i].CoinName + SymbolList[i].EqualCoinName;
                                hashkey = hashkey.ToUpper();
                                if (!bawebsocket.ContainsKey(hashkey))
                                {
                                    // The two streams are named in the URL, for example BAWsURL
                                    // followed by "btcusdt@depth5@100ms/btcusdt@kline_1m". Because
                                    // of this, no subscribe message is needed and no watcher
                                    // thread runs for "ba".
                                    WebSocket websocket = new WebSocket(BaseProcess.GetGBLConfig().BAWsURL + hashkey.ToLower() + "@depth5@100ms/" + hashkey.ToLower() + "@kline_1m", "", null, null, "", "", WebSocketVersion.None, null, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, 0);
                                    // The key is stored on the socket so that BAWs_Closed can find
                                    // and remove this table entry when the connection drops.
                                    websocket.WebSocketID = hashkey;
                                    websocket.Opened += BAWs_Opened;
                                    websocket.Closed += BAWs_Closed;
                                    websocket.Error += BAWs_Error;
                                    websocket.MessageReceived += BAWs_MessageReceived;
                                    websocket.Open();
                                    // Only this thread adds entries, and the ContainsKey check
                                    // just above ensures that Add does not meet an existing key.
                                    bawebsocket.Add(hashkey, websocket);
                                }
                                else
                                {
                                    // The entry exists, but its socket may have reached Closed
                                    // before BAWs_Closed has removed it. In that case the socket
                                    // is rebuilt here and stored back under the same key.
                                    WebSocket websocket = (WebSocket)bawebsocket[hashkey];
                                    if (websocket == null || websocket.State == WebSocketState.Closed)
                                    {
                                        if (websocket != null)
                                        {
                                            websocket.Close();
                                            websocket.Dispose();
                                        }
                                        websocket = new WebSocket(BaseProcess.GetGBLConfig().BAWsURL + hashkey.ToLower() + "@depth5@100ms/" + hashkey.ToLower() + "@kline_1m", "", null, null, "", "", WebSocketVersion.None, null, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, 0);
                                        websocket.WebSocketID = hashkey;
                                        websocket.Opened += BAWs_Opened;
                                        websocket.Closed += BAWs_Closed;
                                        websocket.Error += BAWs_Error;
                                        websocket.MessageReceived += BAWs_MessageReceived;
                                        websocket.Open();
                                        // The indexer overwrites the old entry in place, unlike
                                        // Add, which would throw because the key is still present.
                                        bawebsocket[hashkey] = websocket;
                                    }
                                }
                            }
                        }
                    }

                    if (apiCode == "ok")
                    {
                        if (okwebsocket == null || okwebsocket.State == WebSocketState.Closed)
                        {
                            if (okwebsocket != null)
                            {
                                okwebsocket.Close();
                                okwebsocket.Dispose();
                            }
                            okwebsocket = new WebSocket(BaseProcess.GetGBLConfig().OKWsURL, "", null, null, "", "", WebSocketVersion.None, null, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, 0);
                            okwebsocket.Opened += Okwebsocket_Opened;
                            okwebsocket.Closed += Okwebsocket_Closed;
                            okwebsocket.Error += Okwebsocket_Error;
                            okwebsocket.DataReceived += Okwebsocket_DataReceived;
                            okwebsocket.Open();
                        }
                        else
                        {
                            // Keepalive for the "ok" connection. A text "ping" is sent every
                            // 2-second pass while the socket is not Closed, and
                            // Okwebsocket_MessageReceived discards the reply because it contains
                            // "pong".
                            okwebsocket.Send("ping");
                        }
                    }

                    // The "hbp" code needs two independent sockets, one for depth and one for
                    // funding. Each is tested on its own, so reopening one does not disturb the
                    // other.
                    if (apiCode == "hbp")
                    {
                        if (hbpwebsocket == null || hbpwebsocket.State == WebSocketState.Closed)
                        {
                            if (hbpwebsocket != null)
                            {
                                hbpwebsocket.Close();
                                hbpwebsocket.Dispose();
                            }
                            hbpwebsocket = new WebSocket(BaseProcess.GetGBLConfig().HBPWsURL, "", null, null, "", "", WebSocketVersion.None, null, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, 0);
                            hbpwebsocket.Opened += Hbpwebsocket_Opened;
                            hbpwebsocket.Closed += Hbpwebsocket_Closed;
                            hbpwebsocket.Error += Hbpwebsocket_Error;
                            hbpwebsocket.DataReceived += Hbpwebsocket_DataReceived;
                            hbpwebsocket.Open();
                        }
                        if (hbpfundwebsocket == null || hbpfundwebsocket.State == WebSocketState.Closed)
                        {
                            if (hbpfundwebsocket != null)
                            {
                                hbpfundwebsocket.Close();
                                hbpfundwebsocket.Dispose();
                            }
                            hbpfundwebsocket = new WebSocket(BaseProcess.GetGBLConfig().HBPFundWsURL, "", null, null, "", "", WebSocketVersion.None, null, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, 0);
                            hbpfundwebsocket.Opened += Hbpfundwebsocket_Opened;
                            hbpfundwebsocket.Closed += Hbpfundwebsocket_Closed;
                            hbpfundwebsocket.Error += Hbpfundwebsocket_Error;
                            hbpfundwebsocket.DataReceived += Hbpfundwebsocket_DataReceived;
                            hbpfundwebsocket.Open();
                        }
                    }

                    // The "bac" frames are plain JSON text, so MessageReceived is attached here
                    // instead of DataReceived.
                    if (apiCode == "bac")
                    {
                        if (bacwebsocket == null || bacwebsocket.State == WebSocketState.Closed)
                        {
                            if (bacwebsocket != null)
                            {
                                bacwebsocket.Close();
                                bacwebsocket.Dispose();
                            }
                            bacwebsocket = new WebSocket(BaseProcess.GetGBLConfig().BACWsURL, "", null, null, "", "", WebSocketVersion.None, null, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, 0);
                            bacwebsocket.Opened += Bacwebsocket_Opened;
                            bacwebsocket.Closed += Bacwebsocket_Closed;
                            bacwebsocket.Error += Bacwebsocket_Error;
                            bacwebsocket.MessageReceived += Bacwebsocket_MessageReceived;
                            bacwebsocket.Open();
                        }
                        if (bacfundwebsocket == null || bacfundwebsocket.State == WebSocketState.Closed)
                        {
                            if (bacfundwebsocket != null)
                            {
                                bacfundwebsocket.Close();
                                bacfundwebsocket.Dispose();
                            }
                            // Same URL as bacwebsocket but a second connection. Mark-price
                            // subscriptions, their ids and their ping replies stay apart from the
                            // depth feed.
                            bacfundwebsocket = new WebSocket(BaseProcess.GetGBLConfig().BACWsURL, "", null, null, "", "", WebSocketVersion.None, null, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, 0);
                            bacfundwebsocket.Opened += Bacfundwebsocket_Opened;
                            bacfundwebsocket.Closed += Bacfundwebsocket_Closed;
                            bacfundwebsocket.Error += Bacfundwebsocket_Error;
                            bacfundwebsocket.MessageReceived += Bacfundwebsocket_MessageReceived;
                            bacfundwebsocket.Open();
                        }
                    }

                    if (apiCode == "okp")
                    {
                        if (okpwebsocket == null || okpwebsocket.State == WebSocketState.Closed)
                        {
                            if (okpwebsocket != null)
                            {
                                okpwebsocket.Close();
                                okpwebsocket.Dispose();
                            }
                            // Same OKWsURL as the "ok" spot socket. The two are separate
                            // connections that differ only in the channels their watchers
                            // subscribe to.
                            okpwebsocket = new WebSocket(BaseProcess.GetGBLConfig().OKWsURL, "", null, null, "", "", WebSocketVersion.None, null, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, 0);
                            okpwebsocket.Opened += Okpwebsocket_Opened;
                            okpwebsocket.Closed += Okpwebsocket_Closed;
                            okpwebsocket.Error += Okpwebsocket_Error;
                            okpwebsocket.DataReceived += Okpwebsocket_DataReceived;
                            okpwebsocket.Open();
                        }
                        else
                        {
                            // Same keepalive as for "ok": a text "ping" every pass, with the reply
                            // dropped in Okpwebsocket_MessageReceived.
                            okpwebsocket.Send("ping");
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Supervisor errors go to BaseProcess.DebugLog, while errors in socket
                    // handlers and watchers go to UpdateReport.
                    BaseProcess.DebugLog("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
                }
                // The pause runs after every pass, whether it succeeded or failed. It sets both
                // the reconnect delay and the "ok"/"okp" ping interval at 2 seconds.
                Thread.Sleep(2000);
            }
        }

        private static void Okpwebsocket_DataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                // Okp frames are raw-deflate data. They are inflated to text, wrapped as a
                // MessageReceivedEventArgs and handed to the text handler, which is the only route
                // by which okp data reaches it, since no MessageReceived handler is attached to
                // this socket.
                MessageReceivedEventArgs arg = new MessageReceivedEventArgs(OkDecompress(e.Data));
                Okpwebsocket_MessageReceived(sender, arg);
            }
            catch (Exception ex)
            {
                // On a failure the handler holds its calling thread for 1 second before logging.
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Okpwebsocket_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {
                // Any message containing "pong" anywhere is dropped before parsing. This covers
                // the plain-text reply to "ping", which JObject.Parse would reject.
                if (e.Message.IndexOf("pong") > -1)
                {
                    return;
                }

                JObject jo = JObject.Parse(e.Message);
                // Replies that lack either "data" or "table", such as subscribe acknowledgements,
                // fall through and change nothing.
                if (jo["data"] != null && jo["table"] != null)
                {
                    string table = jo["table"].ToString();
                    if (table == "swap/depth5")
                    {
                        foreach (var itemdata in jo["data"].Children())
                        {
                            if (itemdata["instrument_id"] != null)
                            {
                                // For example, "BTC-USDT-SWAP" splits into three parts and gives
                                // the key "BTC-USDT-OKP". The quote is written as USDT whatever
                                // the second part says, which keeps the key in line with what the
                                // watcher subscribes through GetInstrumentID_okp.
                                string[] instrument = itemdata["instrument_id"].ToString().Split('-');
                                if (instrument.Length >= 3)
                                {
                                    string coinsName = instrument[0].ToUpper();
                                    string hashkey = coinsName.ToUpper() + "-USDT" + "-OKP";
                                    // The timestamp is refreshed even when asks or bids are
                                    // missing, or when the pair has no MarketDataTable entry. The
                                    // watcher reads this stamp to decide that the channel is alive
                                    // and needs no resubscribe.
                                    if (DepthConnectedTable.ContainsKey(hashkey))
                                    {
                                        DepthConnectedTable[hashkey] = DateTime.Now;
                                    }
                                    else
                                    {
                                        DepthConnectedTable.Add(hashkey, DateTime.Now);
                                    }
                                    // Only keys that already exist in MarketDataTable are updated.
                                    // This handler never adds a key, so whatever fills
                                    // MarketDataTable decides which pairs are tracked.
                                    if (itemdata["asks"] != null && itemdata["bids"] != null && BaseProcess.MarketDataTable.ContainsKey(hashkey))
                                    {
                                        MarketDataInfo marketinfo = BaseProcess.MarketDataTable[hashkey];
                                        // A key may be present with a null value. The first depth
                                        // message for it then builds the record from the key's
                                        // parts.
                                        if (marketinfo == null)
                                        {
                                            marketinfo = new MarketDataInfo();
                                            marketinfo.ApiCode = "okp";
                                            marketinfo.CoinName = coinsName;
                                            marketinfo.EqualCoinName = "USDT";
                                        }
                                        // First.First selects the first price level and then its
                                        // first element, the price. For example, asks
                                        // [["30000.5","3"],...] gives "30000.5", which
                                        // Utils.GetDecimal turns into a decimal.
                                        decimal asks1price = Utils.GetDecimal(itemdata["asks"].First.First.ToString());
                                        decimal bids1price = Utils.GetDecimal(itemdata["bids"].First.First.ToString());
                                        marketinfo.Asks1Price = asks1price;
                                        marketinfo.Bids1Price = bids1price;
                                        // The stamp is the local receipt time converted to UTC and
                                        // then to a Unix timestamp, not a time taken from the
                                        // exchange message.
                                        marketinfo.UpdateTime = Utils.Unix_TimeStamp(DateTime.UtcNow);
                                        // Writing back through the indexer is what stores a newly
                                        // built record. For an existing record it reassigns the
                                        // same object.
                                        BaseProcess.MarketDataTable[hashkey] = marketinfo;
                                    }
                                }
                            }
                        }
                    }
                    if (table == "swap/funding_rate")
                    {
                        foreach (var itemdata in jo["data"].Children())
                        {
                            if (itemdata["instrument_id"] != null)
                            {
                                string[] instrument = itemdata["instrument_id"].ToString().Split('-');
                                if (instrument.Length >= 3)
                                {
                                    // Unlike the depth branch, coinsName is not uppercased here.
                                    // The key and CoinName below uppercase it themselves.
                                    string coinsName = instrument[0];
                                    string hashkey = coinsName.ToUpper() + "-USDT" + "-OKP";
                                    if (FundingFeeRateConnectedTable.ContainsKey(hashkey))
                                    {
                                        FundingFeeRateConnectedTable[hashkey] = DateTime.Now;
                                    }
                                    else
                                    {
                                        FundingFeeRateConnectedTable.Add(hashkey, DateTime.Now);
                                    }
                                    if (BaseProcess.MarketDataTable.ContainsKey(hashkey))
                                    {
                                        MarketDataInfo marketinfo = BaseProcess.MarketDataTable[hashkey];
                                        if (marketinfo == null)
                                        {
                                            marketinfo = new MarketDataInfo();
                                            marketinfo.ApiCode = "okp";
                                            marketinfo.CoinName = coinsName.ToUpper();
                                            marketinfo.EqualCoinName = "USDT";
                                        }
                                        // The "funding_rate" field is read without a null check.
                                        // If it is missing, the exception ends this message at the
                                        // catch below, and later items in the same data array are
                                        // skipped.
                                        marketinfo.FundingFee = Utils.GetDecimal(itemdata["funding_rate"].ToString());
                                        BaseProcess.MarketDataTable[hashkey] = marketinfo;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Okpwebsocket_Closed(object sender, EventArgs e)
        {
            try
            {
                // Only logs the close. Reopening is left to the "okp" supervising thread, which
                // sees the Closed state on its next pass.
                UpdateReport("okp websocket closed!");
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Okpwebsocket_Error(object sender, ErrorEventArgs e)
        {
            try
            {
                UpdateReport("okp websocket error:" + e.Exception.Message + ";" + e.Exception.StackTrace);
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Okpwebsocket_Opened(object sender, EventArgs e)
        {
            try
            {
                // The watcher starts 2 seconds after the open is reported. The socket itself is
                // handed over so that the watcher can tell whether it is still the current okp
                // socket.
                UpdateReport("okp websocket opened");
                Thread.Sleep(2000);
                Thread swthread = new Thread(OkpSubWatch);
                swthread.IsBackground = true;
                swthread.Start(sender);
            }
            catch (Exception ex)
            {
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Resubscribes OK perpetual depth and funding channels that have gone silent. It ends once
        /// okpwebsocket is no longer Open or is another socket; the next Opened starts another
        /// watcher.
        /// </summary>
        private static void OkpSubWatch(object sender)
        {
            // Each pass walks every "okp" pair and checks the depth and funding stamps separately,
            // so one quiet channel is resubscribed without touching the other.
            UpdateReport("okp websocket sub monitoring stard");
            // The socket this watcher was started for: after a reconnect, the new socket's
            // Opened starts its own watcher and this one ends.
            WebSocket watched = (WebSocket)sender;
            while (okpwebsocket != null && okpwebsocket == watched && okpwebsocket.State == WebSocketState.Open)
            {
                try
                {
                    // The list is reread on each pass, so pairs added to MarketDataTable are
                    // picked up at the next one.
                    ExchangeCoinInfo[] SymbolList = GetSymbolList("okp");
                    if (SymbolList != null)
                    {
                        for (int i = 0; i < SymbolList.Length; i++)
                        {
                            string coinsName = SymbolList[i].CoinName.ToLower();
                            bool isConnected = true;
                            // The first time a key is seen, it counts as not connected and is
                            // stamped with the current time. A subscribe goes out at once and is
                            // not repeated for 30 seconds unless data keeps refreshing the stamp.
                            if (!DepthConnectedTable.ContainsKey(SymbolList[i].HashKey))
                            {
                                isConnected = false;
                                DepthConnectedTable.Add(SymbolList[i].HashKey, DateTime.Now);
                            }
                            else
                            {
                                DateTime lastCheckTime = (DateTime)DepthConnectedTable[SymbolList[i].HashKey];
                                double silentSeconds = (DateTime.Now - lastCheckTime).TotalSeconds;
                                // Worked case: with the last depth at 10:00:00, a check at
                                // 10:00:30 gives 30 seconds, which is not over 30, so nothing is
                                // sent. A check at 10:00:31 gives 31 and resubscribes.
                                if (silentSeconds > 30)
                                {
                                    isConnected = false;
                                }
                            }
                            if (!isConnected)
                            {
                                string instrument_id = GetInstrumentID_okp(coinsName); //如ETH-USDT-SWAP
                                // This produces, for example,
                                // {"op":"subscribe","args":"swap/depth5:BTC-USDT-SWAP"}.
                                // Subscribing again to a channel that is still live just repeats
                                // the request.
                                okpwebsocket.Send("{\"op\":\"subscribe\",\"args\":\"swap/depth5:" + instrument_id + "\"}");
                            }
                            bool isFundConnected = true;
                            if (!FundingFeeRateConnectedTable.ContainsKey(SymbolList[i].HashKey))
                            {
                                isFundConnected = false;
                                FundingFeeRateConnectedTable.Add(SymbolList[i].HashKey, DateTime.Now);
                            }
                            else
                            {
                                DateTime lastCheckTime = (DateTime)FundingFeeRateConnectedTable[SymbolList[i].HashKey];
                                double silentSeconds = (DateTime.Now - lastCheckTime).TotalSeconds;
                                // Funding updates are sparser, so a funding channel counts as
                                // silent only after more than 180 seconds.
                                if (silentSeconds > 180)
                                {
                                    isFundConnected = false;
                                }
                            }
                            if (!isFundConnected)
                            {
                                string instrument_id = GetInstrumentID_okp(coinsName); //如ETH-USDT-SWAP
                                okpwebsocket.Send("{\"op\":\"subscribe\",\"args\":\"swap/funding_rate:" + instrument_id + "\"}");
                            }
                        }
                    }
                    // With a 10-second pass interval and a 30-second limit, a depth feed that
                    // stops is resubscribed at the first pass after the limit, roughly 30 to 40
                    // seconds after its last message.
                    Thread.Sleep(10000);
                }
                catch (Exception ex)
                {
                    // A failed pass waits 1 second instead of the usual 10 and then starts again,
                    // as long as the socket is still the current one and Open.
                    Thread.Sleep(1000);
                    UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
                }
            }
        }
        /// <summary>
        /// 获取永续合约统一symbol,如：ETH-USDT-SWAP
        /// </summary>
        /// <param name="CoinsName"></param>
        /// <returns></returns>
        public static string GetInstrumentID_okp(string CoinsName)
        {
            // The quote is always USDT and the coin is uppercased, so "eth" and "ETH" give the
            // same id. The coin must not already include the quote.
            return CoinsName.ToUpper() + "-USDT-SWAP";
        }

        private static void Bacwebsocket_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {
                // Null or empty frames are skipped before any parsing.
                if (e != null && e.Message != null && e.Message != "")
                {
                    // The frame is parsed before the ping check, so a frame that is not JSON
                    // throws here and is logged instead of being answered.
                    JObject alldata = JObject.Parse(e.Message);
                    string strdata = e.Message;
                    // Answers a ping by replacing every "ping" in the text with "pong". For
                    // example, {"ping":123} is sent back as {"pong":123}.
                    if (strdata.IndexOf("\"ping\"") > -1)
                    {
                        bacwebsocket.Send(strdata.Replace("ping", "pong"));
                    }
                    else if (strdata.StartsWith("{\"error\":"))
                    {
                        BaseProcess.DebugLog(e.Message, "bac.log");
                    }
                    else if (strdata.IndexOf("\"pong\"") <= -1 && strdata.IndexOf("\"e\"") > -1)
                    {
                        JToken etoken = alldata["e"];
                        if (etoken != null && etoken.ToString() == "depthUpdate")
                        {
                            string symbol = alldata["s"].ToString().ToUpper();
                            // Worked case: "BTCUSDT" has length 7 and ends in USDT, so the coin is
                            // "BTC" and the key is "BTC-USDT-BAC". A bare "USDT" or a pair with
                            // another quote is skipped.
                            if (symbol.Length > 4 && symbol.EndsWith("USDT"))
                            {
                                string coinName = symbol.Substring(0, symbol.Length - 4);
                                string hashkey = coinName.ToUpper() + "-USDT" + "-BAC";
                                if (DepthConnectedTable.ContainsKey(hashkey))
                                {
                                    DepthConnectedTable[hashkey] = DateTime.Now;
                                }
                                else
                                {
                                    DepthConnectedTable.Add(hashkey, DateTime.Now);
                                }
                                // "a" holds the ask levels and "b" the bid levels. As in the other
                                // handlers, First.First below takes the price of the first level.
                                if (alldata["b"] != null && alldata["a"] != null && BaseProcess.MarketDataTable.ContainsKey(hashkey))
                                {
                                    MarketDataInfo marketinfo = BaseProcess.MarketDataTable[hashkey];
                                    if (marketinfo == null)
                                    {
                                        marketinfo = new MarketDataInfo();
                                        marketinfo.ApiCode = "bac";
                                        marketinfo.CoinName = coinName;
                                        marketinfo.EqualCoinName = "USDT";
                                    }
                                    decimal asks1price = Utils.GetDecimal(alldata["a"].First.First.ToString());
                                    decimal bids1price = Utils.GetDecimal(alldata["b"].First.First.ToString());
                                    marketinfo.Asks1Price = asks1price;
                                    marketinfo.Bids1Price = bids1price;
                                    marketinfo.UpdateTime = Utils.Unix_TimeStamp(DateTime.UtcNow);
                                    BaseProcess.MarketDataTable[hashkey] = marketinfo;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Bacwebsocket_Error(object sender, ErrorEventArgs e)
        {
            try
            {
                UpdateReport("bac websocket error:" + e.Exception.Message + ";" + e.Exception.StackTrace);
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Bacwebsocket_Closed(object sender, EventArgs e)
        {
            try
            {
                UpdateReport("bac websocket closed!");
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Bacwebsocket_Opened(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as the other Opened handlers: log, wait 2 seconds, then start the
                // watcher with this socket.
                UpdateReport("bac websocket opened");
                Thread.Sleep(2000);
                Thread swthread = new Thread(BacSubWatch);
                swthread.IsBackground = true;
                swthread.Start(sender);
            }
            catch (Exception ex)
            {
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Resubscribes "bac" depth streams whose stamp is more than 30 seconds old. It pauses 100
        /// ms between pairs and 10 seconds between passes, and it ends once bacwebsocket is no
        /// longer this socket or no longer Open.
        /// </summary>
        private static void BacSubWatch(object sender)
        {
            UpdateReport("bac websocket sub monitoring start");
            // The socket this watcher was started for: after a reconnect, the new socket's
            // Opened starts its own watcher and this one ends.
            WebSocket watched = (WebSocket)sender;
            while (bacwebsocket != null && bacwebsocket == watched && bacwebsocket.State == WebSocketState.Open)
            {
                try
                {
                    ExchangeCoinInfo[] SymbolList = GetSymbolList("bac");
                    if (SymbolList != null)
                    {
                        for (int i = 0; i < SymbolList.Length; i++)
                        {
                            // The check comes before the increment below, so the counter goes back
                            // to 1 instead of passing long.MaxValue.
                            if (BacReqIndex >= long.MaxValue)
                            {
                                BacReqIndex = 1;
                            }
                            string coinsName = SymbolList[i].CoinName.ToLower();
                            bool isConnected = true;
                            if (!DepthConnectedTable.ContainsKey(SymbolList[i].HashKey))
                            {
                                isConnected = false;
                                DepthConnectedTable.Add(SymbolList[i].HashKey, DateTime.Now);
                            }
                            else
                            {
                                DateTime lastCheckTime = (DateTime)DepthConnectedTable[SymbolList[i].HashKey];
                                double silentSeconds = (DateTime.Now - lastCheckTime).TotalSeconds;
                                if (silentSeconds > 30)
                                {
                                    isConnected = false;
                                }
                            }
                            if (!isConnected)
                            {
                                // For example, coin "btc" gives the stream "btcusdt@depth5@100ms",
                                // the same stream that the "ba" per-pair sockets name in their
                                // URL.
                                string market = coinsName.ToLower() + "usdt" + "@depth5@100ms";
                                // This produces, for example, {"method":
                                // "SUBSCRIBE","params":["btcusdt@depth5@100ms"],"id":5}. The id
                                // lets replies be told apart in bac.log.
                                bacwebsocket.Send("{\"method\": \"SUBSCRIBE\",\"params\":[\"" + market + "\"],\"id\":" + BacReqIndex + "}");
                            }
                            // The counter advances for every pair visited, including pairs that
                            // needed no request, so the ids sent are not consecutive.
                            BacReqIndex++;
                            // The pause is spent on every pair. A pass over 20 pairs therefore
                            // takes at least 2 seconds before the 10-second wait.
                            Thread.Sleep(100);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure ends the current pass early, logs it, and still takes the
                    // 10-second pause below, because that pause sits outside the try.
                    UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
                }
                Thread.Sleep(10000);
            }
        }

        private static void Bacfundwebsocket_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {
                if (e != null && e.Message != null && e.Message != "")
                {
                    JObject alldata = JObject.Parse(e.Message);
                    string strdata = e.Message;
                    if (strdata.IndexOf("\"ping\"") > -1)
                    {
                        // Same ping reply as on the depth socket, sent back on the funding
                        // connection that received it.
                        bacfundwebsocket.Send(strdata.Replace("ping", "pong"));
                    }
                    else if (strdata.StartsWith("{\"error\":"))
                    {
                        // Error replies on the funding connection go to their own file,
                        // bacfund.log.
                        BaseProcess.DebugLog(e.Message, "bacfund.log");
                    }
                    else if (strdata.IndexOf("\"pong\"") <= -1 && strdata.IndexOf("\"e\"") > -1)
                    {
                        JToken etoken = alldata["e"];
                        // Only "markPriceUpdate" events are used. Their "r" field is read as the
                        // funding rate below.
                        if (etoken != null && etoken.ToString() == "markPriceUpdate")
                        {
                            string symbol = alldata["s"].ToString().ToUpper();
                            if (symbol.Length > 4 && symbol.EndsWith("USDT"))
                            {
                                string coinName = symbol.Substring(0, symbol.Length - 4);
                                // Keyed like the depth handler, so depth and funding data for one
                                // pair land in the same MarketDataTable entry. For example,
                                // "ETHUSDT" gives "ETH-USDT-BAC".
                                string hashkey = coinName.ToUpper() + "-USDT" + "-BAC";
                                if (FundingFeeRateConnectedTable.ContainsKey(hashkey))
                                {
                                    FundingFeeRateConnectedTable[hashkey] = DateTime.Now;
                                }
                                else
                                {
                                    FundingFeeRateConnectedTable.Add(hashkey, DateTime.Now);
                                }
                                if (BaseProcess.MarketDataTable.ContainsKey(hashkey))
                                {
                                    MarketDataInfo marketinfo = BaseProcess.MarketDataTable[hashkey];
                                    if (marketinfo == null)
                                    {
                                        marketinfo = new MarketDataInfo();
                                        marketinfo.ApiCode = "bac";
                                        marketinfo.CoinName = coinName.ToUpper();
                                        marketinfo.EqualCoinName = "USDT";
                                    }
                                    // A missing "r" makes ToString throw. The catch logs it and
                                    // the stamp set just above still stands.
                                    marketinfo.FundingFee = Utils.GetDecimal(alldata["r"].ToString());
                                    BaseProcess.MarketDataTable[hashkey] = marketinfo;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Bacfundwebsocket_Error(object sender, ErrorEventArgs e)
        {
            try
            {
                UpdateReport("bacfund websocket error:" + e.Exception.Message + ";" + e.Exception.StackTrace);
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Bacfundwebsocket_Closed(object sender, EventArgs e)
        {
            try
            {
                UpdateReport("bacfund websocket closed!");
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Bacfundwebsocket_Opened(object sender, EventArgs e)
        {
            try
            {
                // Starts BacfundSubWatch 2 seconds after the open is reported, passing the socket
                // so the watcher can tell when it has been replaced.
                UpdateReport("bacfund websocket opened");
                Thread.Sleep(2000);
                Thread swthread = new Thread(BacfundSubWatch);
                swthread.IsBackground = true;
                swthread.Start(sender);
            }
            catch (Exception ex)
            {
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void BacfundSubWatch(object sender)
        {
            UpdateReport("bacfund websocket sub monitoring start");
            // The socket this watcher was started for: after a reconnect, the new socket's
            // Opened starts its own watcher and this one ends.
            WebSocket watched = (WebSocket)sender;
            while (bacfundwebsocket != null && bacfundwebsocket == watched && bacfundwebsocket.State == WebSocketState.Open)
            {
                try
                {
                    ExchangeCoinInfo[] SymbolList = GetSymbolList("bac");
                    if (SymbolList != null)
                    {
                        for (int i = 0; i < SymbolList.Length; i++)
                        {
                            if (BacfundReqIndex >= long.MaxValue)
                            {
                                BacfundReqIndex = 1;
                            }
                            string coinsName = SymbolList[i].CoinName.ToLower();
                            bool isConnected = true;
                            if (!FundingFeeRateConnectedTable.ContainsKey(SymbolList[i].HashKey))
                            {
                                isConnected = false;
                                FundingFeeRateConnectedTable.Add(SymbolList[i].HashKey, DateTime.Now);
                            }
                            else
                            {
                                DateTime lastCheckTime = (DateTime)FundingFeeRateConnectedTable[SymbolList[i].HashKey];
                                double silentSeconds = (DateTime.Now - lastCheckTime).TotalSeconds;
                                // Worked case: a pair last stamped 200 seconds ago is over 180
                                // seconds and is resubscribed, while one stamped 170 seconds ago
                                // is left alone.
                                if (silentSeconds > 180)
                                {
                                    isConnected = false;
                                }
                            }
                            if (!isConnected)
                            {
                                // For example, coin "eth" gives "ethusdt@markPrice", which yields
                                // the markPriceUpdate events handled above.
                                string market = coinsName.ToLower() + "usdt" + "@markPrice";
                                bacfundwebsocket.Send("{\"method\": \"SUBSCRIBE\",\"params\":[\"" + market + "\"],\"id\":" + BacfundReqIndex + "}");
                            }
                            BacfundReqIndex++;
                            Thread.Sleep(100);
                        }
                    }
                }
                catch (Exception ex)
                {
                    UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
                }
                Thread.Sleep(10000);
            }
        }

        private static void Hbpfundwebsocket_DataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                if (e != null && e.Data != null)
                {
                    // "hbp" frames are gzip data and must be inflated before they can be parsed as
                    // UTF-8 JSON.
                    string strdata = Encoding.UTF8.GetString(Utils.GZipDecompress(e.Data));
                    JObject alldata = JObject.Parse(strdata);
                    if (strdata.IndexOf("\"ping\"") > -1)
                    {
                        // Ping frames are answered in kind, for example {"op":"ping","ts":1}
                        // becomes {"op":"pong","ts":1}, and sent back on the funding socket.
                        hbpfundwebsocket.Send(strdata.Replace("ping", "pong"));
                    }
                    else if (strdata.IndexOf("\"pong\"") <= -1 && strdata.IndexOf("\"subbed\"") <= -1 && strdata.IndexOf("\"topic\"") > -1)
                    {
                        JToken chToken = alldata["topic"];
                        if (chToken != null)
                        {
                            string ch = chToken.ToString();
                            if (ch.EndsWith(".funding_rate") && ch.StartsWith("public."))
                            {
                                // Worked case: "public.BTC-USDT.funding_rate" is reduced to
                                // "BTC-USDT", split into "BTC" and "USDT", and gives the key
                                // "BTC-USDT-HBP".
                                string[] chkeys = ch.Replace("public.", "").Replace(".funding_rate", "").Split('-');
                                if (chkeys.Length >= 2)
                                {
                                    string hashkey = chkeys[0].ToUpper() + "-USDT" + "-HBP";
                                    if (FundingFeeRateConnectedTable.ContainsKey(hashkey))
                                    {
                                        FundingFeeRateConnectedTable[hashkey] = DateTime.Now;
                                    }
                                    else
                                    {
                                        FundingFeeRateConnectedTable.Add(hashkey, DateTime.Now);
                                    }
                                    if (alldata["data"] != null)
                                    {
                                        foreach (var itemdata in alldata["data"].Children())
                                        {
                                            // A data item is applied only when its contract_code,
                                            // uppercased, matches the pair named by the topic, for
                                            // example "BTC-USDT".
                                            if (itemdata["contract_code"].ToString().ToUpper() == chkeys[0].ToUpper() + "-" + chkeys[1].ToUpper())
                                            {
                                                if (BaseProcess.MarketDataTable.ContainsKey(hashkey))
                                                {
                                                    MarketDataInfo marketinfo = BaseProcess.MarketDataTable[hashkey];
                                                    if (marketinfo == null)
                                                    {
                                                        marketinfo = new MarketDataInfo();
                                                        marketinfo.ApiCode = "hbp";
                                                        marketinfo.CoinName = chkeys[0].ToUpper();
                                                        marketinfo.EqualCoinName = "USDT";
                                                    }
                                                    // The rate is passed through Utils.RoundDecimalDrop
                                                    // with 8 places before it is stored.
                                                    marketinfo.FundingFee = Utils.RoundDecimalDrop(Utils.GetDecimal(itemdata["funding_rate"].ToString()), 8); //hbp转换精度，否则会产生因为精度差异导致的价差
                                                    BaseProcess.MarketDataTable[hashkey] = marketinfo;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Hbpfundwebsocket_Error(object sender, ErrorEventArgs e)
        {
            try
            {
                UpdateReport("hbpfund websocket error:" + e.Exception.Message + ";" + e.Exception.StackTrace);
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Hbpfundwebsocket_Closed(object sender, EventArgs e)
        {
            try
            {
                UpdateReport("hbpfund websocket closed!");
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Hbpfundwebsocket_Opened(object sender, EventArgs e)
        {
            try
            {
                // Starts HbpfundSubWatch with this socket after a 2-second wait, as the other
                // Opened handlers do.
                UpdateReport("hbpfund websocket opened");
                Thread.Sleep(2000);
                Thread swthread = new Thread(HbpfundSubWatch);
                swthread.IsBackground = true;
                swthread.Start(sender);
            }
            catch (Exception ex)
            {
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void HbpfundSubWatch(object sender)
        {
            // Passes here are 1 second apart, and no subscribe is sent for a pair until its
            // funding stamp is missing or older than 180 seconds.
            UpdateReport("hbpfund websocket sub monitoring start");
            // The socket this watcher was started for: after a reconnect, the new socket's
            // Opened starts its own watcher and this one ends.
            WebSocket watched = (WebSocket)sender;
            while (hbpfundwebsocket != null && hbpfundwebsocket == watched && hbpfundwebsocket.State == WebSocketState.Open)
            {
                try
                {
                    ExchangeCoinInfo[] SymbolList = GetSymbolList("hbp");
                    if (SymbolList != null)
                    {
                        for (int i = 0; i < SymbolList.Length; i++)
                        {
                            string coinsName = SymbolList[i].CoinName.ToLower();
                            string equalCoinName = SymbolList[i].EqualCoinName.ToLower();
                            // Topic prefix with uppercase coin and dash, e.g. "public.BTC-USDT.";
                            // "funding_rate" is appended below.
                            string ch = "public." + coinsName.ToUpper() + "-" + "USDT."; //public.BTC-USDT.funding_rate
                            bool isConnected = true;
                            if (!FundingFeeRateConnectedTable.ContainsKey(SymbolList[i].HashKey))
                            {
                                isConnected = false;
                                FundingFeeRateConnectedTable.Add(SymbolList[i].HashKey, DateTime.Now);
                            }
                            else
                            {
                                DateTime lastCheckTime = (DateTime)FundingFeeRateConnectedTable[SymbolList[i].HashKey];
                                double silentSeconds = (DateTime.Now - lastCheckTime).TotalSeconds;
                                if (silentSeconds > 180)
                                {
                                    isConnected = false;
                                }
                            }
                            if (!isConnected)
                            {
                                string channel = ch + "funding_rate";
                                // This produces, for example, {"op":"sub","topic":
                                // "public.BTC-USDT.funding_rate","cid": "funding_rate_btcusdt"}.
                                // The cid uses the lowercase coin and quote.
                                hbpfundwebsocket.Send("{\"op\":\"sub\",\"topic\": \"" + channel + "\",\"cid\": \"funding_rate_" + coinsName + equalCoinName + "\"}");
                            }
                        }
                    }
                    // The 1-second pause is inside the try, so after an exception the next pass
                    // starts at once.
                    Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
                }
            }
        }

        private static void Hbpwebsocket_DataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                if (e != null && e.Data != null)
                {
                    string strdata = Encoding.UTF8.GetString(Utils.GZipDecompress(e.Data));
                    JObject alldata = JObject.Parse(strdata);
                    // Same ping handling as the funding socket, answered on hbpwebsocket.
                    if (strdata.IndexOf("\"ping\"") > -1)
                    {
                        hbpwebsocket.Send(strdata.Replace("ping", "pong"));
                    }
                    else if (strdata.IndexOf("\"pong\"") <= -1 && strdata.IndexOf("\"subbed\"") <= -1 && strdata.IndexOf("\"ch\"") > -1)
                    {
                        JToken chToken = alldata["ch"];
                        if (chToken != null)
                        {
                            string ch = chToken.ToString();
                            if (ch.IndexOf(".depth.") > -1) //market.BTC-USDT.depth.step6
                            {
                                // Only the ".depth.step6" suffix is stripped. A channel with
                                // another step keeps its suffix, its key matches no entry, and the
                                // message only adds a stamp under that key.
                                string chkeys = ch.Replace("market.", "").Replace(".depth.step6", "");
                                string[] instrument = chkeys.Split('-');
                                if (instrument.Length >= 2)
                                {
                                    // Worked case: "market.BTC-USDT.depth.step6" becomes
                                    // "BTC-USDT", which splits into "BTC" and "USDT" and gives
                                    // "BTC-USDT-HBP".
                                    string hashkey = instrument[0].ToUpper() + "-USDT" + "-HBP";
                                    if (DepthConnectedTable.ContainsKey(hashkey))
                                    {
                                        DepthConnectedTable[hashkey] = DateTime.Now;
                                    }
                                    else
                                    {
                                        DepthConnectedTable.Add(hashkey, DateTime.Now);
                                    }
                                    // The prices sit under "tick". All three parts must be present
                                    // and the key must already be in MarketDataTable before
                                    // anything is written.
                                    if (alldata["tick"] != null && alldata["tick"]["asks"] != null && alldata["tick"]["bids"] != null && BaseProcess.MarketDataTable.ContainsKey(hashkey))
                                    {
                                        MarketDataInfo marketinfo = BaseProcess.MarketDataTable[hashkey];
                                        if (marketinfo == null)
                                        {
                                            marketinfo = new MarketDataInfo();
                                            marketinfo.ApiCode = "hbp";
                                            marketinfo.CoinName = instrument[0].ToUpper();
                                            marketinfo.EqualCoinName = "USDT";
                                        }
                                        // The first element of the first ask and bid level is the
                                        // price, as in the other handlers.
                                        decimal asks1price = Utils.GetDecimal(alldata["tick"]["asks"].First.First.ToString());
                                        decimal bids1price = Utils.GetDecimal(alldata["tick"]["bids"].First.First.ToString());
                                        marketinfo.Asks1Price = asks1price;
                                        marketinfo.Bids1Price = bids1price;
                                        marketinfo.UpdateTime = Utils.Unix_TimeStamp(DateTime.UtcNow);
                                        BaseProcess.MarketDataTable[hashkey] = marketinfo;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Hbpwebsocket_Error(object sender, ErrorEventArgs e)
        {
            try
            {
                UpdateReport("hbp websocket error:" + e.Exception.Message + ";" + e.Exception.StackTrace);
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Hbpwebsocket_Closed(object sender, EventArgs e)
        {
            try
            {
                UpdateReport("hbp websocket closed!");
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Hbpwebsocket_Opened(object sender, EventArgs e)
        {
            try
            {
                // Starts HbpSubWatch with this socket after a 2-second wait.
                UpdateReport("hbp websocket opened");
                Thread.Sleep(2000);
                Thread swthread = new Thread(HbpSubWatch);
                swthread.IsBackground = true;
                swthread.Start(sender);
            }
            catch (Exception ex)
            {
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void HbpSubWatch(object sender)
        {
            // Checks every 1 second and resubscribes "hbp" depth channels whose stamp is more than
            // 30 seconds old or not present.
            UpdateReport("hbp websocket sub monitoring start");
            // The socket this watcher was started for: after a reconnect, the new socket's
            // Opened starts its own watcher and this one ends.
            WebSocket watched = (WebSocket)sender;
            while (hbpwebsocket != null && hbpwebsocket == watched && hbpwebsocket.State == WebSocketState.Open)
            {
                try
                {
                    ExchangeCoinInfo[] SymbolList = GetSymbolList("hbp");
                    if (SymbolList != null)
                    {
                        for (int i = 0; i < SymbolList.Length; i++)
                        {
                            string coinsName = SymbolList[i].CoinName.ToLower();
                            string equalCoinName = SymbolList[i].EqualCoinName.ToLower();
                            // The channel name uses the uppercase coin and a dash, for example
                            // "market.BTC-USDT.", to which "depth.step6" is added below.
                            string ch = "market." + coinsName.ToUpper() + "-" + "USDT" + ".";
                            bool isConnected = true;
                            if (!DepthConnectedTable.ContainsKey(SymbolList[i].HashKey))
                            {
                                isConnected = false;
                                DepthConnectedTable.Add(SymbolList[i].HashKey, DateTime.Now);
                            }
                            else
                            {
                                DateTime lastCheckTime = (DateTime)DepthConnectedTable[SymbolList[i].HashKey];
                                double silentSeconds = (DateTime.Now - lastCheckTime).TotalSeconds;
                                if (silentSeconds > 30)
                                {
                                    isConnected = false;
                                }
                            }
                            if (!isConnected)
                            {
                                string channel = ch + "depth.step6";
                                // This produces, for example, {"sub":
                                // "market.BTC-USDT.depth.step6","id": "depth_btcusdt"}.
                                hbpwebsocket.Send("{\"sub\": \"" + channel + "\",\"id\": \"depth_" + coinsName + equalCoinName + "\"}");
                            }
                        }
                    }
                    Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
                }
            }
        }

        private static void Okwebsocket_DataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                // Same raw-deflate inflation as the okp socket, handing the text on to
                // Okwebsocket_MessageReceived.
                MessageReceivedEventArgs arg = new MessageReceivedEventArgs(OkDecompress(e.Data));
                Okwebsocket_MessageReceived(sender, arg);
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Okwebsocket_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {
                // Drops the reply to the supervisor's text "ping", and any other message
                // containing "pong", before JObject.Parse sees it.
                if (e.Message.IndexOf("pong") > -1)
                {
                    return;
                }

                JObject jo = JObject.Parse(e.Message);
                // Only "spot/depth5" pushes are handled. Any other table is ignored.
                if (jo["data"] != null && jo["table"] != null && jo["table"].ToString() == "spot/depth5")
                {
                    foreach (var itemdata in jo["data"].Children())
                    {
                        if (itemdata["instrument_id"] != null)
                        {
                            string[] instrument = itemdata["instrument_id"].ToString().Split('-');
                            // Worked case: "BTC-USDT" gives the key "BTC-USDT-OK". Unlike okp, the
                            // quote is taken from the message, so a non-USDT spot pair keys
                            // correctly.
                            if (instrument.Length >= 2)
                            {
                                string coinsName = instrument[0].ToUpper();
                                string equalCoinName = instrument[1].ToUpper();
                                // Here the stamp is refreshed only when both asks and bids are
                                // present. A message without them leaves the pair looking silent
                                // to OkSubWatch.
                                if (itemdata["asks"] != null && itemdata["bids"] != null)
                                {
                                    string hashkey = coinsName.ToUpper() + "-" + equalCoinName.ToUpper() + "-OK";
                                    if (DepthConnectedTable.ContainsKey(hashkey))
                                    {
                                        DepthConnectedTable[hashkey] = DateTime.Now;
                                    }
                                    else
                                    {
                                        DepthConnectedTable.Add(hashkey, DateTime.Now);
                                    }
                                    if (BaseProcess.MarketDataTable.ContainsKey(hashkey))
                                    {
                                        MarketDataInfo marketinfo = BaseProcess.MarketDataTable[hashkey];
                                        if (marketinfo == null)
                                        {
                                            marketinfo = new MarketDataInfo();
                                            marketinfo.ApiCode = "ok";
                                            marketinfo.CoinName = coinsName;
                                            marketinfo.EqualCoinName = equalCoinName;
                                        }
                                        decimal asks1price = Utils.GetDecimal(itemdata["asks"].First.First.ToString());
                                        decimal bids1price = Utils.GetDecimal(itemdata["bids"].First.First.ToString());
                                        marketinfo.Asks1Price = asks1price;
                                        marketinfo.Bids1Price = bids1price;
                                        marketinfo.UpdateTime = Utils.Unix_TimeStamp(DateTime.UtcNow);
                                        BaseProcess.MarketDataTable[hashkey] = marketinfo;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Okwebsocket_Closed(object sender, EventArgs e)
        {
            try
            {
                UpdateReport("ok websocket closed!");
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Okwebsocket_Error(object sender, ErrorEventArgs e)
        {
            try
            {
                UpdateReport("ok websocket error:" + e.Exception.Message + ";" + e.Exception.StackTrace);
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Okwebsocket_Opened(object sender, EventArgs e)
        {
            try
            {
                // Starts OkSubWatch with this socket after a 2-second wait.
                UpdateReport("ok websocket opened");
                Thread.Sleep(2000);
                Thread swthread = new Thread(OkSubWatch);
                swthread.IsBackground = true;
                swthread.Start(sender);
            }
            catch (Exception ex)
            {
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void OkSubWatch(object sender)
        {
            UpdateReport("ok websocket sub monitoring stard");
            // The socket this watcher was started for: after a reconnect, the new socket's
            // Opened starts its own watcher and this one ends.
            WebSocket watched = (WebSocket)sender;
            while (okwebsocket != null && okwebsocket == watched && okwebsocket.State == WebSocketState.Open)
            {
                try
                {
                    ExchangeCoinInfo[] SymbolList = GetSymbolList("ok");
                    if (SymbolList != null)
                    {
                        for (int i = 0; i < SymbolList.Length; i++)
                        {
                            // Same staleness rule as the other depth watchers: a key that is
                            // missing, or stamped more than 30 seconds ago, triggers a subscribe.
                            bool isConnected = true;
                            if (!DepthConnectedTable.ContainsKey(SymbolList[i].HashKey))
                            {
                                isConnected = false;
                                DepthConnectedTable.Add(SymbolList[i].HashKey, DateTime.Now);
                            }
                            else
                            {
                                DateTime lastCheckTime = (DateTime)DepthConnectedTable[SymbolList[i].HashKey];
                                double silentSeconds = (DateTime.Now - lastCheckTime).TotalSeconds;
                                if (silentSeconds > 30)
                                {
                                    isConnected = false;
                                }
                            }
                            if (!isConnected)
                            {
                                // This produces, for example,
                                // {"op":"subscribe","args":"spot/depth5:BTC-USDT"}. Coin and quote
                                // are both taken from the pair and uppercased.
                                okwebsocket.Send("{\"op\":\"subscribe\",\"args\":\"spot/depth5:" + SymbolList[i].CoinName.ToUpper() + "-" + SymbolList[i].EqualCoinName.ToUpper() + "\"}");
                            }
                        }
                    }
                    // Passes are 10 seconds apart, and after a failure the catch waits only 1
                    // second before the next one.
                    Thread.Sleep(10000);
                }
                catch (Exception ex)
                {
                    Thread.Sleep(1000);
                    UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
                }
            }
        }

        private static void BAWs_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {
                JObject jo = JObject.Parse(e.Message);
                // The per-pair sockets carry both depth and kline streams. Frames whose "stream"
                // lacks "depth", such as "btcusdt@kline_1m", are ignored.
                if (jo["stream"] != null && jo["data"] != null && jo["stream"].ToString().IndexOf("depth") > -1)
                {
                    // Worked case: "btcusdt@depth5@100ms" loses "@depth5" and "@100ms" and is
                    // uppercased to "BTCUSDT".
                    string symbol = Utils.SafeString(jo["stream"].ToString()).Replace("@depth5", "").Replace("@100ms", "").ToUpper();
                    if (jo["data"]["lastUpdateId"] != null && symbol != "")
                    {
                        // Every depth message scans the whole "ba" pair list for the match, and a
                        // symbol with no pair leaves both tables untouched.
                        ExchangeCoinInfo pairitem = GetPairItem("ba", symbol.ToUpper());
                        if (pairitem != null)
                        {
                            if (DepthConnectedTable.ContainsKey(pairitem.HashKey))
                            {
                                DepthConnectedTable[pairitem.HashKey] = DateTime.Now;
                            }
                            else
                            {
                                DepthConnectedTable.Add(pairitem.HashKey, DateTime.Now);
                            }
                            // Unlike the other handlers, the record fields here come from the
                            // matched pair, so ApiCode, CoinName and EqualCoinName follow the
                            // MarketDataTable key.
                            if (jo["data"] != null && jo["data"]["asks"] != null && jo["data"]["bids"] != null && BaseProcess.MarketDataTable.ContainsKey(pairitem.HashKey))
                            {
                                MarketDataInfo marketinfo = BaseProcess.MarketDataTable[pairitem.HashKey];
                                if (marketinfo == null)
                                {
                                    marketinfo = new MarketDataInfo();
                                    marketinfo.ApiCode = pairitem.ApiCode;
                                    marketinfo.CoinName = pairitem.CoinName;
                                    marketinfo.EqualCoinName = pairitem.EqualCoinName;
                                }
                                decimal asks1price = Utils.GetDecimal(jo["data"]["asks"].First.First.ToString());
                                decimal bids1price = Utils.GetDecimal(jo["data"]["bids"].First.First.ToString());
                                marketinfo.Asks1Price = asks1price;
                                marketinfo.Bids1Price = bids1price;
                                marketinfo.UpdateTime = Utils.Unix_TimeStamp(DateTime.UtcNow);
                                BaseProcess.MarketDataTable[pairitem.HashKey] = marketinfo;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void BAWs_Error(object sender, ErrorEventArgs e)
        {
            try
            {
                UpdateReport("ba websocket error:" + e.Exception.Message + ";" + e.Exception.StackTrace);
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void BAWs_Closed(object sender, EventArgs e)
        {
            try
            {                
                UpdateReport("ba websocket closed!");
                WebSocket ws = (WebSocket)sender;
                // Only a socket that carries a key is removed. The next pass of the "ba" thread
                // then finds the key missing and opens a fresh socket for that pair.
                if (ws != null && ws.WebSocketID != null && ws.WebSocketID != "")
                {
                    bawebsocket.Remove(ws.WebSocketID);
                }
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void BAWs_Opened(object sender, EventArgs e)
        {
            try
            {
                // Only logs the open. "ba" needs no watcher because its streams are named in the
                // URL.
                UpdateReport("ba websocket opened");
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }
        private static void Hbwebsocket_DataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                if (e != null && e.Data != null)
                {
                    string strdata = Encoding.UTF8.GetString(Utils.GZipDecompress(e.Data));
                    JObject alldata = JObject.Parse(strdata);
                    if (strdata.IndexOf("\"ping\"") > -1)
                    {
                        // Answers the ping on hbwebsocket with the same text, "ping" replaced by
                        // "pong", for example {"ping":42} becomes {"pong":42}.
                        hbwebsocket.Send(strdata.Replace("ping", "pong"));
                    }
                    else if (strdata.IndexOf("\"pong\"") <= -1 && strdata.IndexOf("\"subbed\"") <= -1 && strdata.IndexOf("\"ch\"") > -1)
                    {
                        JToken chToken = alldata["ch"];
                        if (chToken != null)
                        {
                            string ch = chToken.ToString();
                            if (ch.IndexOf(".depth.") > -1)
                            {
                                // Worked case: "market.btcusdt.depth.step0" becomes "btcusdt", and
                                // its uppercase form "BTCUSDT" is looked up among the "hb" pairs.
                                string chkeys = ch.Replace("market.", "").Replace(".depth.step0", "");
                                if (chkeys != "")
                                {
                                    // A channel with another depth step keeps its suffix, finds no
                                    // pair, and is ignored without refreshing any stamp.
                                    ExchangeCoinInfo pairitem = GetPairItem("hb", chkeys.ToUpper());
                                    if (pairitem != null)
                                    {
                                        if (DepthConnectedTable.ContainsKey(pairitem.HashKey))
                                        {
                                            DepthConnectedTable[pairitem.HashKey] = DateTime.Now;
                                        }
                                        else
                                        {
                                            DepthConnectedTable.Add(pairitem.HashKey, DateTime.Now);
                                        }
                                        if (alldata["tick"] != null && alldata["tick"]["asks"] != null && alldata["tick"]["bids"] != null && BaseProcess.MarketDataTable.ContainsKey(pairitem.HashKey))
                                        {
                                            MarketDataInfo marketinfo = BaseProcess.MarketDataTable[pairitem.HashKey];
                                            if (marketinfo == null)
                                            {
                                                marketinfo = new MarketDataInfo();
                                                marketinfo.ApiCode = pairitem.ApiCode;
                                                marketinfo.CoinName = pairitem.CoinName;
                                                marketinfo.EqualCoinName = pairitem.EqualCoinName;
                                            }
                                            decimal asks1price = Utils.GetDecimal(alldata["tick"]["asks"].First.First.ToString());
                                            decimal bids1price = Utils.GetDecimal(alldata["tick"]["bids"].First.First.ToString());
                                            marketinfo.Asks1Price = asks1price;
                                            marketinfo.Bids1Price = bids1price;
                                            marketinfo.UpdateTime = Utils.Unix_TimeStamp(DateTime.UtcNow);
                                            BaseProcess.MarketDataTable[pairitem.HashKey] = marketinfo;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Hbwebsocket_Error(object sender, ErrorEventArgs e)
        {
            try
            {
                UpdateReport("hb websocket error:" + e.Exception.Message + ";" + e.Exception.StackTrace);
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Hbwebsocket_Closed(object sender, EventArgs e)
        {
            try
            {
                UpdateReport("hb websocket closed!");
            }
            catch (Exception ex)
            {
                Thread.Sleep(1000);
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void Hbwebsocket_Opened(object sender, EventArgs e)
        {
            try
            {
                // Starts HbSubWatch with this socket after a 2-second wait.
                UpdateReport("hb websocket opened");
                Thread.Sleep(2000);
                Thread swthread = new Thread(HbSubWatch);
                swthread.IsBackground = true;
                swthread.Start(sender);
            }
            catch (Exception ex)
            {
                UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
            }
        }

        private static void HbSubWatch(object sender)
        {
            // Checks every 1 second and resubscribes "hb" depth channels whose stamp is missing or
            // more than 30 seconds old.
            UpdateReport("hb websocket sub monitoring start");
            // The socket this watcher was started for: after a reconnect, the new socket's
            // Opened starts its own watcher and this one ends.
            WebSocket watched = (WebSocket)sender;
            while (hbwebsocket != null && hbwebsocket == watched && hbwebsocket.State == WebSocketState.Open)
            {
                try
                {
                    ExchangeCoinInfo[] SymbolList = GetSymbolList("hb");
                    if (SymbolList != null)
                    {
                        for (int i = 0; i < SymbolList.Length; i++)
                        {
                            string coinsName = SymbolList[i].CoinName.ToLower();
                            string equalCoinName = SymbolList[i].EqualCoinName.ToLower();
                            // "hb" channel names use the lowercase coin and quote joined without a
                            // dash, for example "market.btcusdt.".
                            string ch = "market." + coinsName + equalCoinName + ".";
                            bool isConnected = true;
                            if (!DepthConnectedTable.ContainsKey(SymbolList[i].HashKey))
                            {
                                isConnected = false;
                                DepthConnectedTable.Add(SymbolList[i].HashKey, DateTime.Now);
                            }
                            else
                            {
                                DateTime lastCheckTime = (DateTime)DepthConnectedTable[SymbolList[i].HashKey];
                                double silentSeconds = (DateTime.Now - lastCheckTime).TotalSeconds;
                                if (silentSeconds > 30)
                                {
                                    isConnected = false;
                                }
                            }
                            if (!isConnected)
                            {
                                string channel = ch + "depth.step0";
                                // This produces, for example, {"sub":
                                // "market.btcusdt.depth.step0","id": "depth_btcusdt"}. The handler
                                // strips the same "depth.step0" suffix.
                                hbwebsocket.Send("{\"sub\": \"" + channel + "\",\"id\": \"depth_" + coinsName + equalCoinName + "\"}");
                            }
                        }
                    }
                    Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    UpdateReport("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Inflates raw deflate data (no gzip or zlib header) and reads it as text. The output
        /// stream must be rewound before reading.
        /// </summary>
        private static string OkDecompress(byte[] baseBytes)
        {
            using (MemoryStream outstream = new MemoryStream())
            {
                using (MemoryStream instream = new MemoryStream(baseBytes))
                using (DeflateStream deflate = new DeflateStream(instream, CompressionMode.Decompress))
                {
                    deflate.CopyTo(outstream);
                    outstream.Position = 0;
                    // StreamReader reads the inflated bytes as UTF-8 unless a byte order mark says
                    // otherwise. Disposing it also disposes outstream, which the outer using then
                    // disposes again without effect.
                    using (StreamReader sr = new StreamReader(outstream))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
        }

        //获取交易对
        private static ExchangeCoinInfo GetPairItem(string apicode, string symbol)
        {
            // The list is rebuilt from MarketDataTable on every call. The match below compares
            // against symbol as given, so callers must pass it already uppercased, as they do.
            ExchangeCoinInfo[] SymbolList = GetSymbolList(apicode);
            ExchangeCoinInfo pairItem = null;
            if (SymbolList != null)
            {
                for (int i = 0; i < SymbolList.Length; i++)
                {
                    // For example, CoinName "BTC" and EqualCoinName "USDT" match the symbol
                    // "BTCUSDT". The first match wins, and null is returned when nothing matches
                    // or the list is null.
                    if ((SymbolList[i].CoinName + SymbolList[i].EqualCoinName).ToUpper() == symbol)
                    {
                        pairItem = SymbolList[i];
                        break;
                    }
                }
            }
            return pairItem;
        }

        //获取所有交易对
        private static ExchangeCoinInfo[] GetSymbolList(string apicode)
        {
            try
            {
                ArrayList symlist = new ArrayList();
                // The loop walks a copy of the table, because socket handlers write the live
                // dictionary from other threads. If taking the copy throws, the catch below
                // returns null and callers skip that pass.
                Dictionary<string, MarketDataInfo> TablesCopy = new Dictionary<string, MarketDataInfo>(BaseProcess.MarketDataTable);

                foreach (KeyValuePair<string, MarketDataInfo> kvp in TablesCopy)
                {
                    // Worked case: "BTC-USDT-HBP" splits into "BTC", "USDT" and "HBP", giving
                    // ApiCode "hbp". Keys with fewer than three parts are skipped, and parts after
                    // the third are ignored.
                    string[] keys = kvp.Key.Split('-');
                    if (keys.Length >= 3)
                    {
                        ExchangeCoinInfo coinInfo = new ExchangeCoinInfo();
                        coinInfo.ApiCode = keys[2].ToLower();
                        coinInfo.CoinName = keys[0];
                        coinInfo.EqualCoinName = keys[1];
                        // The code comparison is exact after lowercasing, so a request for "hb"
                        // does not pick up "hbp" keys.
                        if (coinInfo.ApiCode == apicode.ToLower())
                        {
                            symlist.Add(coinInfo);
                        }
                    }
                }
                // When no key matches, the result is an empty array, not null, so the callers'
                // loops simply do nothing.
                return (ExchangeCoinInfo[])symlist.ToArray(typeof(ExchangeCoinInfo));
            }
            catch
            {
                return null;
            }
        }

        private static void UpdateReport(string report)
        {
            try
            {
                DateTime dt = DateTime.Now;
                string fpath = AppDomain.CurrentDomain.BaseDirectory;
                if (!Directory.Exists(fpath))
                {
                    Directory.CreateDirectory(fpath);
                }
                string filename = "debug.log";
                string file = Path.Combine(fpath, filename);
                if (File.Exists(file))
                {
                    FileInfo f = new FileInfo(file);
                    // The limit is 1024 × 1024 = 1,048,576 bytes. A larger log is deleted, and the
                    // line below starts a new file.
                    if (f.Length > 1024 * 1024)
                    {
                        File.Delete(file);
                    }
                }
                // OpenOrCreate followed by moving Position to the end appends to the file. Each
                // call opens and closes the file again.
                FileStream writefile = new FileStream(file, FileMode.OpenOrCreate, FileAccess.Write);
                // Each entry is the local time in the default format, three spaces, the text and a
                // CRLF line end.
                report = dt.ToString() + "   " + report + "\r\n";
                byte[] data = System.Text.Encoding.UTF8.GetBytes(report);
                writefile.Position = writefile.Length;
                writefile.Write(data, 0, data.Length);
                writefile.Close();
                writefile.Dispose();
            }
            catch
            {

            }
        }
    }
}
