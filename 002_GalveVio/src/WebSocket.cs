using System.Collections.Generic;
using System.Net;
using System.Security.Authentication;
using WebSocket4Net;

namespace GalveVio
{
    /// <summary>
    /// WebSocket4Net's socket with the pair key that MarketDataClient gives each Binance spot
    /// socket, so that BAWs_Closed can drop the closed one from its table.
    /// </summary>
    public class WebSocket : WebSocket4Net.WebSocket
    {
        public WebSocket(string uri, string subProtocol, List<KeyValuePair<string, string>> cookies, List<KeyValuePair<string, string>> customHeaderItems, string userAgent, string origin, WebSocketVersion version, EndPoint httpConnectProxy, SslProtocols sslProtocols, int receiveBufferSize)
            : base(uri, subProtocol, cookies, customHeaderItems, userAgent, origin, version, httpConnectProxy, sslProtocols, receiveBufferSize)
        {
        }

        public string WebSocketID { get; set; }
    }
}
