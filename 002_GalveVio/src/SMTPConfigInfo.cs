/*
 * Holds mail server settings plus notice options in one settable object. The defaults are port 25,
 * no SSL, empty strings, notices disabled, PriceDiffNotice 0.7, DiffTimeLen 0 and NoticeCacheTime
 * 1000.
 */
using System.Net.Sockets;

using ControlLibs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalveVio
{
    public class SMTPConfigInfo
    {
        private string _SmtpServer = "";

        public string SmtpServer
        {
            get { return _SmtpServer; }
            set { _SmtpServer = value; }
        }

        private int _SmtpPort = 25;

        /// <summary>
        /// No range check is made: any int, including zero or a negative value, is kept as set.
        /// </summary>
        public int SmtpPort
        {
            get { return _SmtpPort; }
            set { _SmtpPort = value; }
        }
        private string _SmtpAccount = "";

        public string SmtpAccount
        {
            get { return _SmtpAccount; }
            set { _SmtpAccount = value; }
        }

        private string _SmtpPassword = "";

        /// <summary>
        /// Stored in memory as given; this class applies no encoding to it.
        /// </summary>
        public string SmtpPassword
        {
            get { return _SmtpPassword; }
            set { _SmtpPassword = value; }
        }

        private bool _SmtpSSL = false;

        public bool SmtpSSL
        {
            get { return _SmtpSSL; }
            set { _SmtpSSL = value; }
        }

        /// <summary>
        /// M marks a decimal literal, so 0.7 is stored exactly rather than as a binary fraction.
        /// </summary>
        private decimal _PriceDiffNotice = 0.7M;

        public decimal PriceDiffNotice
        {
            get { return _PriceDiffNotice; }
            set { _PriceDiffNotice = value; }
        }

        private int _DiffTimeLen = 0;

        public int DiffTimeLen
        {
            get { return _DiffTimeLen; }
            set { _DiffTimeLen = value; }
        }

        /// <summary>
        /// Kept as a bare int; its unit is not fixed here.
        /// </summary>
        private int _NoticeCacheTime = 1000;

        public int NoticeCacheTime
        {
            get { return _NoticeCacheTime; }
            set { _NoticeCacheTime = value; }
        }

        private string _EmailReciveAddr = "";

        public string EmailReciveAddr
        {
            get { return _EmailReciveAddr; }
            set { _EmailReciveAddr = value; }
        }

        private bool _EnableNotice = false;

        /// <summary>
        /// Defaults to false, so a new instance leaves notices off until this is set.
        /// </summary>
        public bool EnableNotice
        {
            get { return _EnableNotice; }
            set { _EnableNotice = value; }
        }
    }
}
