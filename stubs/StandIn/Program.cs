// STAND-IN, not the real services. A small working replacement, on 127.0.0.1 only, for:
// - the public market data of the three exchanges as GalveVio uses it (contract lists over http,
//   six quote feeds over ws), served from a quotes file that is reread every second;
// - the trading server's signed test and auto start/stop calls (a plain stand-in: it checks the
//   sign, records the posted body and answers; it commands nothing).
//
// dotnet StandIn.dll --port 8600 --quotes quotes.json [--trade-port 1819 --password PW --orders orders.log]
//
// quotes.json: {"BTC": {"ba": [bid, ask], "hb": [bid, ask], "ok": [bid, ask],
//                       "bac": [bid, ask, funding], "hbp": [bid, ask, funding], "okp": [bid, ask, funding]}}
// A coin is on an exchange's perpetual list when it has that perpetual entry; a pair absent from
// the file gets no pushes.
using System.Globalization;
using System.IO.Compression;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

var options = new Dictionary<string, string>();
for (int i = 0; i + 1 < args.Length; i += 2)
    options[args[i].TrimStart('-')] = args[i + 1];
string Option(string name, string fallback) => options.TryGetValue(name, out var v) ? v : fallback;

int port = int.Parse(Option("port", "8600"));
int tradePort = int.Parse(Option("trade-port", "0"));
string password = Option("password", "");
string quotesPath = Path.GetFullPath(Option("quotes", "quotes.json"));
string ordersPath = Path.GetFullPath(Option("orders", "orders.log"));

var builder = WebApplication.CreateBuilder();
builder.Logging.ClearProviders();
builder.WebHost.UseUrls(tradePort > 0
    ? new[] { $"http://127.0.0.1:{port}", $"http://127.0.0.1:{tradePort}" }
    : new[] { $"http://127.0.0.1:{port}" });
var app = builder.Build();
app.UseWebSockets();

// ---- quotes ----
JsonObject Quotes()
{
    try { return JsonNode.Parse(File.ReadAllText(quotesPath)) as JsonObject ?? new JsonObject(); }
    catch (Exception) { return new JsonObject(); }
}
// [bid, ask, funding] of one coin on one feed, or null when the file has none.
decimal[] Quote(string coin, string feed)
{
    var entry = Quotes()[coin.ToUpperInvariant()]?[feed] as JsonArray;
    return entry == null ? null : entry.Select(n => n.GetValue<decimal>()).ToArray();
}
IEnumerable<string> Coins(string feed) =>
    Quotes().Where(kv => kv.Value?[feed] != null).Select(kv => kv.Key.ToUpperInvariant());
string Num(decimal d) => d.ToString(CultureInfo.InvariantCulture);
string Level(decimal price) => $"[[\"{Num(price)}\",\"1\"]]";
long Now() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

// ---- contract lists ----
app.MapGet("/api/swap/v3/instruments", () => Results.Text(
    "[" + string.Join(",", Coins("okp").Select(c =>
        $"{{\"instrument_id\":\"{c}-USDT-SWAP\",\"base_currency\":\"{c}\",\"quote_currency\":\"USDT\"}}")) + "]",
    "application/json"));
app.MapGet("/fapi/v1/exchangeInfo", () => Results.Text(
    "{\"symbols\":[" + string.Join(",", Coins("bac").Select(c =>
        $"{{\"symbol\":\"{c}USDT\",\"baseAsset\":\"{c}\",\"quoteAsset\":\"USDT\"}}")) + "]}",
    "application/json"));
app.MapGet("/linear-swap-api/v1/swap_contract_info", () => Results.Text(
    "{\"status\":\"ok\",\"data\":[" + string.Join(",", Coins("hbp").Select(c =>
        $"{{\"symbol\":\"{c}\",\"contract_code\":\"{c}-USDT\"}}")) + "]}",
    "application/json"));

// ---- frames ----
byte[] Gzip(string text)
{
    using var output = new MemoryStream();
    using (var gzip = new GZipStream(output, CompressionMode.Compress)) gzip.Write(Encoding.UTF8.GetBytes(text));
    return output.ToArray();
}
byte[] Deflate(string text)
{
    using var output = new MemoryStream();
    using (var deflate = new DeflateStream(output, CompressionMode.Compress)) deflate.Write(Encoding.UTF8.GetBytes(text));
    return output.ToArray();
}
string Gunzip(byte[] data, int count)
{
    using var gzip = new GZipStream(new MemoryStream(data, 0, count), CompressionMode.Decompress);
    using var reader = new StreamReader(gzip);
    return reader.ReadToEnd();
}

// Runs one socket: a push of every subscribed channel about every second (and a ping where the
// feed has one), and each message received handed to onText. pushes gives the frames to send now.
async Task Serve(HttpContext context, Func<ISet<string>, IEnumerable<string>> pushes, Func<string> ping,
    Func<string, ISet<string>, string> onText, Func<string, byte[]> encode)
{
    if (!context.WebSockets.IsWebSocketRequest) { context.Response.StatusCode = 400; return; }
    using var socket = await context.WebSockets.AcceptWebSocketAsync();
    var channels = new HashSet<string>();
    var sendLock = new SemaphoreSlim(1, 1);
    async Task Send(string text)
    {
        await sendLock.WaitAsync();
        try
        {
            if (encode == null) await socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, default);
            else await socket.SendAsync(encode(text), WebSocketMessageType.Binary, true, default);
        }
        finally { sendLock.Release(); }
    }
    var pusher = Task.Run(async () =>
    {
        int tick = 0;
        while (socket.State == WebSocketState.Open)
        {
            try
            {
                string[] frames;
                lock (channels) frames = pushes(channels).ToArray();
                foreach (var frame in frames) await Send(frame);
                if (ping != null && ++tick % 5 == 0) await Send(ping());
            }
            catch (Exception) { break; }
            await Task.Delay(1000);
        }
    });
    var buffer = new byte[1 << 16];
    while (socket.State == WebSocketState.Open)
    {
        WebSocketReceiveResult result;
        int count = 0;
        try
        {
            do
            {
                result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer, count, buffer.Length - count), default);
                count += result.Count;
            } while (!result.EndOfMessage);
        }
        catch (Exception) { break; }
        if (result.MessageType == WebSocketMessageType.Close)
        {
            await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", default);
            break;
        }
        string text = result.MessageType == WebSocketMessageType.Binary && encode == Gzip
            ? Gunzip(buffer, count) : Encoding.UTF8.GetString(buffer, 0, count);
        string answer;
        lock (channels) answer = onText(text, channels);
        if (answer != null) await Send(answer);
    }
    await pusher;
}

JsonNode Parse(string text) { try { return JsonNode.Parse(text); } catch (Exception) { return null; } }

// Huobi market sockets (hb and hbp): gzip frames, a ping every few seconds, {"sub": channel}
// answered "subbed", and the channel's depth pushed; coinOf takes the coin from the channel name.
Task HuobiDepth(HttpContext context, string feed, Func<string, string> coinOf) => Serve(context,
    channels => channels.Select(ch =>
    {
        var q = Quote(coinOf(ch), feed);
        return q == null ? null : $"{{\"ch\":\"{ch}\",\"ts\":{Now()},\"tick\":{{\"bids\":[[{Num(q[0])},1]],\"asks\":[[{Num(q[1])},1]]}}}}";
    }).Where(f => f != null),
    () => $"{{\"ping\":{Now()}}}",
    (text, channels) =>
    {
        var sub = Parse(text)?["sub"]?.ToString();
        if (sub == null) return null;
        channels.Add(sub);
        return $"{{\"id\":\"{Parse(text)?["id"]}\",\"status\":\"ok\",\"subbed\":\"{sub}\",\"ts\":{Now()}}}";
    }, Gzip);

// hb: Huobi spot. sub market.btcusdt.depth.step0
app.Map("/hb/ws", context => HuobiDepth(context, "hb", ch => ch.Split('.')[1].Replace("usdt", "")));

// ba: Binance spot, one socket a pair, its streams in the address.
app.Map("/ba/stream", context =>
{
    var streams = context.Request.Query["streams"].ToString().Split('/', StringSplitOptions.RemoveEmptyEntries);
    long updateId = 1;
    return Serve(context,
        _ => streams.Where(s => s.Contains("@depth")).Select(s =>
        {
            var q = Quote(s.Split('@')[0].Replace("usdt", ""), "ba");
            return q == null ? null : $"{{\"stream\":\"{s}\",\"data\":{{\"lastUpdateId\":{updateId++},\"bids\":{Level(q[0])},\"asks\":{Level(q[1])}}}}}";
        }).Where(f => f != null),
        null, (text, channels) => null, null);
});

// ok and okp: OKEx v3, one address for the spot and the perpetual socket.
app.Map("/okex/ws/v3", context => Serve(context,
    channels => channels.Select(channel =>
    {
        string table = channel.Split(':')[0], instrument = channel.Split(':')[1];
        var q = Quote(instrument.Split('-')[0], table.StartsWith("spot") ? "ok" : "okp");
        if (q == null) return null;
        if (table == "swap/funding_rate")
            return $"{{\"table\":\"{table}\",\"data\":[{{\"instrument_id\":\"{instrument}\",\"funding_rate\":\"{Num(q[2])}\"}}]}}";
        return $"{{\"table\":\"{table}\",\"data\":[{{\"instrument_id\":\"{instrument}\",\"asks\":[[\"{Num(q[1])}\",\"1\",\"0\",\"1\"]],\"bids\":[[\"{Num(q[0])}\",\"1\",\"0\",\"1\"]]}}]}}";
    }).Where(f => f != null),
    null,
    (text, channels) =>
    {
        if (text == "ping") return "pong";
        var message = Parse(text);
        if (message?["op"]?.ToString() != "subscribe") return null;
        string arg = message["args"]?.ToString();
        channels.Add(arg);
        return $"{{\"event\":\"subscribe\",\"channel\":\"{arg}\"}}";
    }, Deflate));

// hbp: Huobi linear swap depth. sub market.BTC-USDT.depth.step6
app.Map("/hbp/linear-swap-ws", context => HuobiDepth(context, "hbp", ch => ch.Split('.')[1].Split('-')[0]));

// hbp funding: Huobi linear swap notifications. sub public.BTC-USDT.funding_rate
app.Map("/hbp/linear-swap-notification", context => Serve(context,
    channels => channels.Select(topic =>
    {
        string contract = topic.Split('.')[1];
        var q = Quote(contract.Split('-')[0], "hbp");
        return q == null ? null : $"{{\"op\":\"notify\",\"topic\":\"{topic}\",\"ts\":{Now()},\"data\":[{{\"symbol\":\"{contract.Split('-')[0]}\",\"contract_code\":\"{contract}\",\"funding_rate\":\"{Num(q[2])}\"}}]}}";
    }).Where(f => f != null),
    () => $"{{\"op\":\"ping\",\"ts\":{Now()}}}",
    (text, channels) =>
    {
        var message = Parse(text);
        if (message?["op"]?.ToString() != "sub") return null;
        string topic = message["topic"]?.ToString();
        channels.Add(topic);
        return $"{{\"op\":\"sub\",\"cid\":\"{message["cid"]}\",\"err-code\":0,\"ts\":{Now()},\"topic\":\"{topic}\"}}";
    }, Gzip));

// bac: Binance futures, depth and funding sockets on one address.
app.Map("/bac/ws", context => Serve(context,
    channels => channels.Select(stream =>
    {
        string coin = stream.Split('@')[0].Replace("usdt", "").ToUpperInvariant();
        var q = Quote(coin, "bac");
        if (q == null) return null;
        if (stream.EndsWith("@markPrice"))
            return $"{{\"e\":\"markPriceUpdate\",\"E\":{Now()},\"s\":\"{coin}USDT\",\"p\":\"{Num(q[1])}\",\"r\":\"{Num(q[2])}\"}}";
        return $"{{\"e\":\"depthUpdate\",\"E\":{Now()},\"s\":\"{coin}USDT\",\"b\":{Level(q[0])},\"a\":{Level(q[1])}}}";
    }).Where(f => f != null),
    null,
    (text, channels) =>
    {
        var message = Parse(text);
        if (message?["method"]?.ToString() != "SUBSCRIBE") return null;
        foreach (var param in message["params"].AsArray()) channels.Add(param.ToString());
        return $"{{\"result\":null,\"id\":{message["id"]}}}";
    }, null));

// ---- trading server ----
string Md5(string text) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
app.MapPost("/", async context =>
{
    if (tradePort == 0 || context.Connection.LocalPort != tradePort) { context.Response.StatusCode = 404; return; }
    string action = context.Request.Query["action"], ts = context.Request.Query["ts"], sign = context.Request.Query["sign"];
    string body = await new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync();
    string signed = $"action={action}&ts={ts}&key={password}&" + (action == "test" ? "" : body);
    string reply;
    if (action != "test" && action != "sfhedgingautostart")
        reply = "{\"ret\":1,\"msg\":\"unknown action\"}";
    else if (sign != Md5(signed))
        reply = "{\"ret\":1,\"msg\":\"sign error\"}";
    else
    {
        if (action == "sfhedgingautostart")
            lock (ordersPath) File.AppendAllText(ordersPath, DateTime.Now.ToString("s") + " " + body + Environment.NewLine);
        reply = "{\"ret\":0,\"msg\":\"ok\"}";
    }
    context.Response.ContentType = "application/json";
    await context.Response.WriteAsync(reply);
});

app.Run();
