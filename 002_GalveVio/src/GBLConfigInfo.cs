namespace GalveVio
{
    public class GBLConfigInfo
    {
        /// <summary>
        /// Screen refresh interval, default 1000; the setter accepts any value unchecked.
        /// </summary>
        private int _UpdateInterval = 1000;
        public int UpdateInterval
        {
            get
            {
                return _UpdateInterval;
            }
            set
            {
                _UpdateInterval = value;
            }
        }

        /// <summary>
        /// Binance futures REST root; the contract list is read from fapi/v1/exchangeInfo under it.
        /// </summary>
        private string _BACMainURL = "https://fapi.binance.com/";
        public string BACMainURL
        {
            get
            {
                return _BACMainURL;
            }
            set
            {
                _BACMainURL = value;
            }
        }

        /// <summary>
        /// Huobi linear swap REST root; the contract list is read from linear-swap-api/v1/swap_contract_info under it.
        /// </summary>
        private string _HBPMainURL = "https://api.btcgateway.pro/";
        public string HBPMainURL
        {
            get
            {
                return _HBPMainURL;
            }
            set
            {
                _HBPMainURL = value;
            }
        }

        /// <summary>
        /// OKEx REST root; the swap list is read from api/swap/v3/instruments under it.
        /// </summary>
        private string _OKPMainURL = "https://www.okex.com/";
        public string OKPMainURL
        {
            get
            {
                return _OKPMainURL;
            }
            set
            {
                _OKPMainURL = value;
            }
        }

        /// <summary>
        /// Huobi spot market socket.
        /// </summary>
        private string _HBWsURL = "wss://api.huobipro.com/ws";
        public string HBWsURL
        {
            get
            {
                return _HBWsURL;
            }
            set
            {
                _HBWsURL = value;
            }
        }

        /// <summary>
        /// Binance spot combined-stream address; the pair's streams follow it.
        /// </summary>
        private string _BAWsURL = "wss://stream.binance.com:9443/stream?streams=";
        public string BAWsURL
        {
            get
            {
                return _BAWsURL;
            }
            set
            {
                _BAWsURL = value;
            }
        }

        /// <summary>
        /// OKEx socket, used by both the spot and the perpetual connection.
        /// </summary>
        private string _OKWsURL = "wss://real.okex.com:8443/ws/v3";
        public string OKWsURL
        {
            get
            {
                return _OKWsURL;
            }
            set
            {
                _OKWsURL = value;
            }
        }

        /// <summary>
        /// Huobi linear swap market socket.
        /// </summary>
        private string _HBPWsURL = "wss://api.hbdm.com/linear-swap-ws";
        public string HBPWsURL
        {
            get
            {
                return _HBPWsURL;
            }
            set
            {
                _HBPWsURL = value;
            }
        }

        /// <summary>
        /// Huobi linear swap notification socket (funding rates).
        /// </summary>
        private string _HBPFundWsURL = "wss://api.hbdm.com/linear-swap-notification";
        public string HBPFundWsURL
        {
            get
            {
                return _HBPFundWsURL;
            }
            set
            {
                _HBPFundWsURL = value;
            }
        }

        /// <summary>
        /// Binance futures socket, used by both the depth and the funding connection.
        /// </summary>
        private string _BACWsURL = "wss://fstream.binance.com/ws";
        public string BACWsURL
        {
            get
            {
                return _BACWsURL;
            }
            set
            {
                _BACWsURL = value;
            }
        }
    }
}
