/*
 * Pairs a price difference with the moment it was seen. Field initializers run before the
 * constructor body, so the constructor arguments always replace the defaults.
 */
using System;
using System.Net.Sockets;

using ControlLibs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalveVio
{
    public class PriceDiffTimeInfo
    {
        public PriceDiffTimeInfo(decimal _pricediff, DateTime _time)
        {
            _PriceDiff = _pricediff;
            _Time = _time;
        }
        private decimal _PriceDiff = 0;

        public decimal PriceDiff
        {
            get { return _PriceDiff; }
            set { _PriceDiff = value; }
        }

        private DateTime _Time = new DateTime();

        public DateTime Time
        {
            get { return _Time; }
            set { _Time = value; }
        }
    }
}
