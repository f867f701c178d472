/*
 * Carries one display row that compares a spot quote and a futures quote for a symbol. It holds
 * both spread directions, the funding fee and a text suggestion. Every value is stored as set, and
 * only FundingFeePercent is computed.
 */
using System.Net.Sockets;

using ControlLibs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalveVio
{
    public class RecordInfo
    {
        //数据库rowid
        private string _RowID;

        /// <summary>
        /// Kept as a string; nothing here parses it.
        /// </summary>
        public string RowID
        {
            get { return _RowID; }
            set { _RowID = value; }
        }

        //交易对
        private string _Symbol;

        public string Symbol
        {
            get { return _Symbol; }
            set { _Symbol = value; }
        }

        //现货交易所
        private string _SpotExchange;

        public string SpotExchange
        {
            get { return _SpotExchange; }
            set { _SpotExchange = value; }
        }

        //期货交易所
        private string _FutureExchange;

        public string FutureExchange
        {
            get { return _FutureExchange; }
            set { _FutureExchange = value; }
        }

        //现卖一
        private decimal _SpotBids1 = 0;

        public decimal SpotBids1
        {
            get { return _SpotBids1; }
            set { _SpotBids1 = value; }
        }

        //期买一
        private decimal _FutureAsks1 = 0;

        public decimal FutureAsks1
        {
            get { return _FutureAsks1; }
            set { _FutureAsks1 = value; }
        }

        //现买期卖价格差
        private decimal _PriceDiff = 0;

        /// <summary>
        /// Stored as given and not derived here from SpotBids1 or FutureAsks1, so a row can hold a
        /// spread that disagrees with its prices if the caller sets it that way.
        /// </summary>
        public decimal PriceDiff
        {
            get { return _PriceDiff; }
            set { _PriceDiff = value; }
        }

        //现买一
        private decimal _SpotAsks1 = 0;

        public decimal SpotAsks1
        {
            get { return _SpotAsks1; }
            set { _SpotAsks1 = value; }
        }

        //期卖一
        private decimal _FutureBids1 = 0;

        public decimal FutureBids1
        {
            get { return _FutureBids1; }
            set { _FutureBids1 = value; }
        }

        //现卖期买价格差
        private decimal _PriceDiffRev = 0;

        /// <summary>
        /// Like PriceDiff, this is set by the caller rather than computed from SpotAsks1 and
        /// FutureBids1.
        /// </summary>
        public decimal PriceDiffRev
        {
            get { return _PriceDiffRev; }
            set { _PriceDiffRev = value; }
        }

        //资续费率
        private decimal _FundingFee = 0;

        public decimal FundingFee
        {
            get { return _FundingFee; }
            set { _FundingFee = value; }
        }

        /// <summary>
        /// Read-only; it scales the stored fraction by 100 on each read, so 0.0001 gives 0.0100. It
        /// has no setter, so change FundingFee instead.
        /// </summary>
        public decimal FundingFeePercent { get { return _FundingFee * 100; } }

        //更新时间
        private string _UpdateTime;

        /// <summary>
        /// Held as text, unlike the long stamp in MarketDataInfo, so any conversion has to happen
        /// before it is stored.
        /// </summary>
        public string UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; }
        }

        //套利描述
        private string _RecommandAction;

        /// <summary>
        /// Free text that stays null until assigned.
        /// </summary>
        public string RecommandAction
        {
            get { return _RecommandAction; }
            set { _RecommandAction = value; }
        }
    } 
}
