/*
 * Feeds one hand-built frame to each private feed handler of MarketDataClient, as the socket
 * events would deliver it, and checks the quote that lands in the static
 * BaseProcess.MarketDataTable. Binary handlers get gzip or raw deflate bytes in
 * DataReceivedEventArgs, and text handlers get JSON in MessageReceivedEventArgs. The constructor
 * adds null entries for the test pair because the handlers fill only keys already in the table.
 * Dispose removes those entries again.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using GalveVio;
using WebSocket4Net;
using Xunit;

namespace Tests.GalveVio
{
    /// <summary>
    /// Each feed handler of MarketDataClient turning one real-shaped frame into MarketDataTable
    /// values, for keys the table holds, and leaving the table alone for keys it does not.
    /// </summary>
    public class FeedHandlerTests : IDisposable
    {
        /// <summary>
        /// Holds one key per feed, each being FDX-USDT with the suffix of the spot or perpetual
        /// feed whose handler fills it.
        /// </summary>
        private static readonly string[] Keys = { "FDX-USDT-HB", "FDX-USDT-BA", "FDX-USDT-OK", "FDX-USDT-HBP", "FDX-USDT-BAC", "FDX-USDT-OKP" };

        public FeedHandlerTests()
        {
            foreach (string key in Keys)
                BaseProcess.MarketDataTable[key] = null;
        }

        public void Dispose()
        {
            foreach (string key in Keys)
                BaseProcess.MarketDataTable.Remove(key);
        }

        /// <summary>
        /// Disposing the compressing stream before ToArray flushes its last block into output, and
        /// ToArray still works on the closed MemoryStream.
        /// </summary>
        private static byte[] Compress(string text, Func<Stream, Stream> compressor)
        {
            MemoryStream output = new MemoryStream();
            using (Stream stream = compressor(output))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                stream.Write(bytes, 0, bytes.Length);
            }
            return output.ToArray();
        }

        private static byte[] Gzip(string text)
        {
            return Compress(text, s => new GZipStream(s, CompressionMode.Compress));
        }

        /// <summary>
        /// Writes raw deflate data with no gzip or zlib header, the form the Ok and Okp handlers
        /// are fed.
        /// </summary>
        private static byte[] Deflate(string text)
        {
            return Compress(text, s => new DeflateStream(s, CompressionMode.Compress));
        }

        /// <summary>
        /// Invokes the named private static handler with a null sender.
        /// </summary>
        private static void Binary(string handler, byte[] frame)
        {
            Ui.CallStatic(typeof(MarketDataClient), handler, null, new DataReceivedEventArgs(frame));
        }

        private static void Text(string handler, string frame)
        {
            Ui.CallStatic(typeof(MarketDataClient), handler, null, new MessageReceivedEventArgs(frame));
        }

        /// <summary>
        /// The entry must also carry its own key and an UpdateTime within 10 seconds of now; the
        /// result reads bid/ask/funding.
        /// </summary>
        private static string Quote(string key)
        {
            MarketDataInfo info = BaseProcess.MarketDataTable[key];
            Assert.Equal(key, info.HashKey);
            Assert.True(FuncUtility.Utils.Unix_TimeStamp(DateTime.UtcNow) - info.UpdateTime < 10);
            return info.Bids1Price + "/" + info.Asks1Price + "/" + info.FundingFee;
        }

        [Fact]
        public void HuobiSpotGzipDepth()
        {
            Binary("Hbwebsocket_DataReceived", Gzip("{\"ch\":\"market.fdxusdt.depth.step0\",\"ts\":1,\"tick\":{\"bids\":[[1.5,2],[1.4,1]],\"asks\":[[1.6,3]]}}"));
            // The best prices are the first level of each side, bid 1.5 and ask 1.6, and a spot
            // feed leaves funding at 0.
            Assert.Equal("1.5/1.6/0", Quote("FDX-USDT-HB"));
        }

        [Fact]
        public void BinanceSpotJsonDepth()
        {
            // A kline stream frame is ignored, so the entry is still null.
            Text("BAWs_MessageReceived", "{\"stream\":\"fdxusdt@kline_1m\",\"data\":{\"k\":{}}}");
            Assert.Null(BaseProcess.MarketDataTable["FDX-USDT-BA"]);
            Text("BAWs_MessageReceived", "{\"stream\":\"fdxusdt@depth5@100ms\",\"data\":{\"lastUpdateId\":7,\"bids\":[[\"2.01\",\"5\"]],\"asks\":[[\"2.02\",\"1\"]]}}");
            Assert.Equal("2.01/2.02/0", Quote("FDX-USDT-BA"));
        }

        [Fact]
        public void OkexSpotRawDeflateDepth()
        {
            Binary("Okwebsocket_DataReceived", Deflate("{\"table\":\"spot/depth5\",\"data\":[{\"instrument_id\":\"FDX-USDT\",\"asks\":[[\"3.2\",\"1\",\"0\",\"1\"]],\"bids\":[[\"3.1\",\"1\",\"0\",\"1\"]]}]}"));
            Assert.Equal("3.1/3.2/0", Quote("FDX-USDT-OK"));
        }

        [Fact]
        public void OkexPerpetualRawDeflateDepthAndFunding()
        {
            Binary("Okpwebsocket_DataReceived", Deflate("{\"table\":\"swap/funding_rate\",\"data\":[{\"instrument_id\":\"FDX-USDT-SWAP\",\"funding_rate\":\"0.00021\"}]}"));
            // The depth frame that follows the funding frame keeps the funding rate already
            // stored, giving 0.00021 in the quote.
            Binary("Okpwebsocket_DataReceived", Deflate("{\"table\":\"swap/depth5\",\"data\":[{\"instrument_id\":\"FDX-USDT-SWAP\",\"asks\":[[\"4.2\",\"1\"]],\"bids\":[[\"4.1\",\"1\"]]}]}"));
            Assert.Equal("4.1/4.2/0.00021", Quote("FDX-USDT-OKP"));
        }

        [Fact]
        public void HuobiPerpetualGzipDepthAndFunding()
        {
            Binary("Hbpwebsocket_DataReceived", Gzip("{\"ch\":\"market.FDX-USDT.depth.step6\",\"tick\":{\"bids\":[[5.1,1]],\"asks\":[[5.2,1]]}}"));
            Binary("Hbpfundwebsocket_DataReceived", Gzip("{\"op\":\"notify\",\"topic\":\"public.FDX-USDT.funding_rate\",\"data\":[{\"contract_code\":\"FDX-USDT\",\"funding_rate\":\"0.000123456789\"}]}"));
            // 0.000123456789 shows as 0.00012345: the funding rate is cut to eight decimals, since
            // rounding would give 0.00012346.
            Assert.Equal("5.1/5.2/0.00012345", Quote("FDX-USDT-HBP"));
        }

        [Fact]
        public void BinancePerpetualJsonDepthAndFunding()
        {
            Text("Bacwebsocket_MessageReceived", "{\"e\":\"depthUpdate\",\"E\":1,\"s\":\"FDXUSDT\",\"b\":[[\"6.1\",\"1\"]],\"a\":[[\"6.2\",\"1\"]]}");
            // Funding comes from the r field of the mark price frame.
            Text("Bacfundwebsocket_MessageReceived", "{\"e\":\"markPriceUpdate\",\"E\":1,\"s\":\"FDXUSDT\",\"p\":\"6.15\",\"r\":\"-0.0003\"}");
            Assert.Equal("6.1/6.2/-0.0003", Quote("FDX-USDT-BAC"));
        }

        [Fact]
        public void FramesForPairsTheTableDoesNotHoldChangeNothing()
        {
            int count = BaseProcess.MarketDataTable.Count;
            Binary("Hbpwebsocket_DataReceived", Gzip("{\"ch\":\"market.NOPE-USDT.depth.step6\",\"tick\":{\"bids\":[[5.1,1]],\"asks\":[[5.2,1]]}}"));
            Text("Bacwebsocket_MessageReceived", "{\"e\":\"depthUpdate\",\"s\":\"NOPEUSDT\",\"b\":[[\"6.1\",\"1\"]],\"a\":[[\"6.2\",\"1\"]]}");
            Binary("Okpwebsocket_DataReceived", Deflate("{\"table\":\"swap/funding_rate\",\"data\":[{\"instrument_id\":\"NOPE-USDT-SWAP\",\"funding_rate\":\"0.1\"}]}"));
            // The NOPE frames add no entry to the table, but the perpetual depth handler still
            // records NOPE-USDT-HBP in DepthConnectedTable.
            Assert.Equal(count, BaseProcess.MarketDataTable.Count);
            Assert.False(BaseProcess.MarketDataTable.ContainsKey("NOPE-USDT-HBP"));
            Assert.True(MarketDataClient.DepthConnectedTable.ContainsKey("NOPE-USDT-HBP"));
        }
    }
}
