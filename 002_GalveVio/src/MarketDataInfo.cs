/*
 * Holds one quote snapshot for a coin pair on one market code: best bid and ask, funding fee and
 * an update stamp, all as plain settable values. ApiName and HashKey are computed on each read
 * from the stored names and code, so they follow any later change to those fields.
 */
using System;
using System.Net.Sockets;

using ControlLibs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalveVio
{
    public class MarketDataInfo
    {
        private string _ApiCode;

        public string ApiCode
        {
            get { return _ApiCode; }
            set { _ApiCode = value; }
        }

        public string ApiName
        {
            // Each check is an exact, case-sensitive comparison, so "BAC" or a null code falls
            // through to the default label. The six codes are distinct, so at most one branch
            // assigns.
            get {
                string apiname = "未知";
                if (_ApiCode == "bac")
                {
                    apiname = "币安永续";
                }
                if (_ApiCode == "okp")
                {
                    apiname = "OKEx永续";
                }
                if (_ApiCode == "hbp")
                {
                    apiname = "火币永续";
                }
                if (_ApiCode == "ba")
                {
                    apiname = "币安现货";
                }
                if (_ApiCode == "ok")
                {
                    apiname = "OKEx现货";
                }
                if (_ApiCode == "hb")
                {
                    apiname = "火币现货";
                }
                return apiname; }
        }

        //SYMBOL
        private string _CoinName;

        public string CoinName
        {
            get { return _CoinName; }
            set { _CoinName = value; }
        }

        //EQUAL_SYMBOL
        private string _EqualCoinName;

        public string EqualCoinName
        {
            get { return _EqualCoinName; }
            set { _EqualCoinName = value; }
        }

        //ID
        public string HashKey
        {
            // Null parts concatenate as empty strings: CoinName "btc", EqualCoinName null and
            // ApiCode "bac" give "BTC--BAC". Upper-casing makes keys that differ only in case
            // equal.
            get { return (_CoinName + "-" + _EqualCoinName + "-" + _ApiCode).ToUpper(); }
        }

        //买一价
        private decimal _Bids1Price = 0;

        public decimal Bids1Price
        {
            get { return _Bids1Price; }
            set { _Bids1Price = value; }
        }

        //卖一价
        private decimal _Asks1Price = 0;

        public decimal Asks1Price
        {
            get { return _Asks1Price; }
            set { _Asks1Price = value; }
        }

        //资续费率
        private decimal _FundingFee = 0;

        public decimal FundingFee
        {
            get { return _FundingFee; }
            set { _FundingFee = value; }
        }

        //更新时间
        private long _UpdateTime = 0;

        /// <summary>
        /// Kept as a raw long; nothing here fixes its unit or checks its value.
        /// </summary>
        public long UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; }
        }
    }
}
