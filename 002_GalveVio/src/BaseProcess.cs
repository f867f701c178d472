/*
 * Holds the static helpers of a monitor that compares prices across three sources. It keeps
 * rolling time windows of price-difference samples per key, reads and writes JSON settings files,
 * sends email, downloads symbol lists and writes debug logs. The Update methods prune each key's
 * history to the last keepTimeLen seconds and append a new sample. The IsHold methods then ask
 * whether every sample still inside that window stays on one side of a threshold. Notice and Order
 * samples live in separate static dictionaries, so the two kinds of check never see each other's
 * data. Base URLs come from gblconfig.json, which is reread on every property access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Text;
using System.Windows.Forms;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.IO;
using System.Security.Cryptography;

using Newtonsoft.Json.Linq;

using FuncUtility;

namespace GalveVio
{
    public class BaseProcess
    {
        /// <summary>
        /// 大于名义差时维持多头名义差的时长
        /// </summary>
        public static bool IsHoldDiffPositiveForOrder(string hashkey, decimal pricediff, int keepTimeLen)
        {
            // A non-positive window turns the check off: the condition counts as held at once, and
            // the matching Update method stores nothing either.
            if (keepTimeLen <= 0)
                return true;
            // A key with no history fails the check, so UpdatePriceDiffPositiveHistoryForOrder
            // must have run for the same key before this can return true.
            if (PriceDiffPositiveHistoryForOrder.ContainsKey(hashkey))
            {
                ArrayList history = PriceDiffPositiveHistoryForOrder[hashkey];
                // Only samples stamped at or after the window start are kept for the check.
                DateTime windowStart = DateTime.Now.AddSeconds(-keepTimeLen);
                ArrayList recent = new ArrayList();
                // The stored list is only read here. Old samples are dropped only when the Update
                // method rebuilds the list.
                for (int t = 0; t < history.Count; t++)
                {
                    PriceDiffTimeInfo pdtime = (PriceDiffTimeInfo)(history[t]);
                    if (pdtime.Time >= windowStart)
                        recent.Add(pdtime);
                }
                // If every stored sample is older than the window, the result is false, the same
                // as with no history at all.
                if (recent.Count > 0)
                {
                    bool IsHoldBroken = false;
                    for (int i = 0; i < recent.Count; i++)
                    {
                        PriceDiffTimeInfo currpdtime = (PriceDiffTimeInfo)(recent[i]);
                        // Held means every recent sample is at or below the negated threshold.
                        // Example: pricediff 0.7 needs samples no higher than -0.7. Samples -0.8
                        // and -0.9 hold. A sample of -0.5 breaks it, because -0.7 < -0.5.
                        if (0 - pricediff < currpdtime.PriceDiff)
                            IsHoldBroken = true;
                    }
                    if (IsHoldBroken)
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
            else
                return false;
        }
        /// <summary>
        /// 小于名义差时维持空头名义差的时长
        /// </summary>

        public static bool IsHoldDiffReverseForOrder(string hashkey, decimal pricediff, int keepTimeLen)
        {
            // Uses the same window and empty-history rules as the positive check, but reads the
            // Reverse order history.
            if (keepTimeLen <= 0)
                return true;
            if (PriceDiffReverseHistoryForOrder.ContainsKey(hashkey))
            {
                ArrayList history = PriceDiffReverseHistoryForOrder[hashkey];
                DateTime windowStart = DateTime.Now.AddSeconds(-keepTimeLen);
                ArrayList recent = new ArrayList();
                for (int t = 0; t < history.Count; t++)
                {
                    PriceDiffTimeInfo pdtime = (PriceDiffTimeInfo)(history[t]);
                    if (pdtime.Time >= windowStart)
                        recent.Add(pdtime);
                }
                if (recent.Count > 0)
                {
                    bool IsHoldBroken = false;
                    for (int i = 0; i < recent.Count; i++)
                    {
                        PriceDiffTimeInfo currpdtime = (PriceDiffTimeInfo)(recent[i]);
                        // Held means every recent sample is at least pricediff. Unlike the
                        // positive check, the threshold is not negated. Example: pricediff 0.7
                        // with samples 0.8 and 0.75 holds; a sample of 0.6 breaks it, since 0.7 >
                        // 0.6.
                        if (pricediff > currpdtime.PriceDiff)
                            IsHoldBroken = true;
                    }
                    if (IsHoldBroken)
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// 大于名义差时维持多头名义差的时长
        /// </summary>
        public static bool IsHoldDiffPositiveForNotice(string hashkey, decimal pricediff, int keepTimeLen)
        {
            // Same logic as IsHoldDiffPositiveForOrder, but it reads the Notice history, which
            // only the Notice update method fills.
            if (keepTimeLen <= 0)
                return true;
            if (PriceDiffPositiveHistoryForNotice.ContainsKey(hashkey))
            {
                ArrayList history = PriceDiffPositiveHistoryForNotice[hashkey];
                DateTime windowStart = DateTime.Now.AddSeconds(-keepTimeLen);
                ArrayList recent = new ArrayList();
                for (int t = 0; t < history.Count; t++)
                {
                    PriceDiffTimeInfo pdtime = (PriceDiffTimeInfo)(history[t]);
                    if (pdtime.Time >= windowStart)
                        recent.Add(pdtime);
                }
                if (recent.Count > 0)
                {
                    bool IsHoldBroken = false;
                    for (int i = 0; i < recent.Count; i++)
                    {
                        PriceDiffTimeInfo currpdtime = (PriceDiffTimeInfo)(recent[i]);
                        // Same test as the order variant: every recent sample must be at or below
                        // -pricediff.
                        if (0 - pricediff < currpdtime.PriceDiff)
                            IsHoldBroken = true;
                    }
                    if (IsHoldBroken)
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
            else
                return false;
        }
        /// <summary>
        /// 小于名义差时维持空头名义差的时长
        /// </summary>

        public static bool IsHoldDiffReverseForNotice(string hashkey, decimal pricediff, int keepTimeLen)
        {
            // Same logic as IsHoldDiffReverseForOrder, applied to the Reverse Notice history.
            if (keepTimeLen <= 0)
                return true;
            if (PriceDiffReverseHistoryForNotice.ContainsKey(hashkey))
            {
                ArrayList history = PriceDiffReverseHistoryForNotice[hashkey];
                DateTime windowStart = DateTime.Now.AddSeconds(-keepTimeLen);
                ArrayList recent = new ArrayList();
                for (int t = 0; t < history.Count; t++)
                {
                    PriceDiffTimeInfo pdtime = (PriceDiffTimeInfo)(history[t]);
                    if (pdtime.Time >= windowStart)
                        recent.Add(pdtime);
                }
                if (recent.Count > 0)
                {
                    bool IsHoldBroken = false;
                    for (int i = 0; i < recent.Count; i++)
                    {
                        PriceDiffTimeInfo currpdtime = (PriceDiffTimeInfo)(recent[i]);
                        // Every recent sample must be at least pricediff for the condition to
                        // hold.
                        if (pricediff > currpdtime.PriceDiff)
                            IsHoldBroken = true;
                    }
                    if (IsHoldBroken)
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// 更新大于名义差的时间，多头
        /// </summary>
        public static void UpdatePriceDiffPositiveHistoryForNotice(string hashkey, decimal pricediff, int keepTimeLen)
        {
            // Storing nothing for a non-positive window matches the hold checks, which return true
            // without reading history in that case.
            if (keepTimeLen <= 0)
                return;
            // This fresh list is used only when the key is new. For a known key it is replaced by
            // the stored list just below.
            ArrayList history = new ArrayList();
            if (PriceDiffPositiveHistoryForNotice.ContainsKey(hashkey))
            {
                history = PriceDiffPositiveHistoryForNotice[hashkey];
                DateTime windowStart = DateTime.Now.AddSeconds(-keepTimeLen);
                ArrayList recent = new ArrayList();
                // Copying only in-window samples into a new list is the pruning step. The list per
                // key therefore holds only the samples from the last keepTimeLen seconds.
                for (int t = 0; t < history.Count; t++)
                {
                    PriceDiffTimeInfo pdtime = (PriceDiffTimeInfo)(history[t]);
                    if (pdtime.Time >= windowStart)
                        recent.Add(pdtime);
                }

                // The new sample goes last and is stamped now, so later checks see it for the next
                // keepTimeLen seconds. One fresh sample that meets the threshold is enough for a
                // hold check to pass.
                recent.Add(new PriceDiffTimeInfo(pricediff, DateTime.Now));
                // The pruned list replaces the stored one instead of the stored list being edited
                // in place.
                PriceDiffPositiveHistoryForNotice[hashkey] = recent;
            }
            else
            {
                history.Add(new PriceDiffTimeInfo(pricediff, DateTime.Now));
                PriceDiffPositiveHistoryForNotice.Add(hashkey, history);
            }
        }
        /// <summary>
        /// 更新小于名义差的时间，空头
        /// </summary>
        public static void UpdatePriceDiffReverseHistoryForNotice(string hashkey, decimal pricediff, int keepTimeLen)
        {
            // Same prune-then-append steps as the positive Notice update, applied to the Reverse
            // Notice dictionary.
            if (keepTimeLen <= 0)
                return;
            ArrayList history = new ArrayList();
            if (PriceDiffReverseHistoryForNotice.ContainsKey(hashkey))
            {
                history = PriceDiffReverseHistoryForNotice[hashkey];
                DateTime windowStart = DateTime.Now.AddSeconds(-keepTimeLen);
                ArrayList recent = new ArrayList();
                for (int t = 0; t < history.Count; t++)
                {
                    PriceDiffTimeInfo pdtime = (PriceDiffTimeInfo)(history[t]);
                    if (pdtime.Time >= windowStart)
                        recent.Add(pdtime);
                }
                recent.Add(new PriceDiffTimeInfo(pricediff, DateTime.Now));
                PriceDiffReverseHistoryForNotice[hashkey] = recent;
            }
            else
            {
                history.Add(new PriceDiffTimeInfo(pricediff, DateTime.Now));
                PriceDiffReverseHistoryForNotice.Add(hashkey, history);
            }
        }

        /// <summary>
        /// 更新大于名义差的时间，多头
        /// </summary>
        public static void UpdatePriceDiffPositiveHistoryForOrder(string hashkey, decimal pricediff, int keepTimeLen)
        {
            // Mirrors the Notice update for the Order dictionaries, which are read only by the
            // ForOrder hold checks.
            if (keepTimeLen <= 0)
                return;
            ArrayList history = new ArrayList();
            if (PriceDiffPositiveHistoryForOrder.ContainsKey(hashkey))
            {
                history = PriceDiffPositiveHistoryForOrder[hashkey];
                DateTime windowStart = DateTime.Now.AddSeconds(-keepTimeLen);
                ArrayList recent = new ArrayList();
                for (int t = 0; t < history.Count; t++)
                {
                    PriceDiffTimeInfo pdtime = (PriceDiffTimeInfo)(history[t]);
                    if (pdtime.Time >= windowStart)
                        recent.Add(pdtime);
                }

                recent.Add(new PriceDiffTimeInfo(pricediff, DateTime.Now));
                PriceDiffPositiveHistoryForOrder[hashkey] = recent;
            }
            else
            {
                history.Add(new PriceDiffTimeInfo(pricediff, DateTime.Now));
                PriceDiffPositiveHistoryForOrder.Add(hashkey, history);
            }
        }
        /// <summary>
        /// 更新小于名义差的时间，空头
        /// </summary>
        public static void UpdatePriceDiffReverseHistoryForOrder(string hashkey, decimal pricediff, int keepTimeLen)
        {
            // Prunes the Reverse Order history to the window and appends the new sample, or starts
            // a one-item list for a new key.
            if (keepTimeLen <= 0)
                return;
            ArrayList history = new ArrayList();
            if (PriceDiffReverseHistoryForOrder.ContainsKey(hashkey))
            {
                history = PriceDiffReverseHistoryForOrder[hashkey];
                DateTime windowStart = DateTime.Now.AddSeconds(-keepTimeLen);
                ArrayList recent = new ArrayList();
                for (int t = 0; t < history.Count; t++)
                {
                    PriceDiffTimeInfo pdtime = (PriceDiffTimeInfo)(history[t]);
                    if (pdtime.Time >= windowStart)
                        recent.Add(pdtime);
                }
                recent.Add(new PriceDiffTimeInfo(pricediff, DateTime.Now));
                PriceDiffReverseHistoryForOrder[hashkey] = recent;
            }
            else
            {
                history.Add(new PriceDiffTimeInfo(pricediff, DateTime.Now));
                PriceDiffReverseHistoryForOrder.Add(hashkey, history);
            }
        }

        /// <summary>
        /// 全局变量配置参数
        /// </summary>
        public static GBLConfigInfo GetGBLConfig()
        {
            // MaxJsonLength is raised to the largest int so that the serializer's default length
            // limit never rejects a large settings file.
            JavaScriptSerializer jsserial = new JavaScriptSerializer();
            jsserial.MaxJsonLength = Int32.MaxValue;
            // ReadStringFromFile turns a missing or unreadable file into an empty string, which
            // falls through to the default-object branch below.
            String FileText = ReadStringFromFile(Utils.GetMapPath("gblconfig.json"));
            if (FileText != null && FileText != "")
            {
                return (GBLConfigInfo)jsserial.Deserialize(FileText, typeof(GBLConfigInfo));
            }
            else
            {
                return new GBLConfigInfo();
            }
        }
        /// <summary>
        /// 交易接单参数
        /// </summary>
        public static AutoOrderConfigInfo GetAutoOrderConfig()
        {
            JavaScriptSerializer jsserial = new JavaScriptSerializer();
            jsserial.MaxJsonLength = Int32.MaxValue;
            // The empty-text branch returns a new AutoOrderConfigInfo, so callers get the field
            // initializers as defaults instead of null.
            String FileText = ReadStringFromFile(Utils.GetMapPath("autoorder.json"));
            if (FileText != null && FileText != "")
            {
                return (AutoOrderConfigInfo)jsserial.Deserialize(FileText, typeof(AutoOrderConfigInfo));
            }
            else
            {
                return new AutoOrderConfigInfo();
            }
        }
        /// <summary>
        /// Any exception from the delete or the write becomes false instead of propagating to the
        /// caller.
        /// </summary>
        public static bool SetAutoOrderConfig(AutoOrderConfigInfo aoci)
        {
            try
            {
                JavaScriptSerializer jsserial = new JavaScriptSerializer();
                jsserial.MaxJsonLength = Int32.MaxValue;
                //当文件存在的时候删除
                string mapath = Utils.GetMapPath("autoorder.json");
                // Deleting first matters because WriteStringToFile opens with OpenOrCreate and
                // writes from offset 0 without truncating. Without the delete, a shorter new JSON
                // text would keep the old file's trailing bytes.
                if (System.IO.File.Exists(mapath))
                    System.IO.File.Delete(mapath);
                WriteStringToFile(mapath, jsserial.Serialize(aoci));
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 邮箱服务器参数
        /// </summary>
        public static SMTPConfigInfo GetSMTPConfig()
        {
            JavaScriptSerializer jsserial = new JavaScriptSerializer();
            jsserial.MaxJsonLength = Int32.MaxValue;
            // A missing or empty smtp.json yields a new SMTPConfigInfo rather than null.
            String FileText = ReadStringFromFile(Utils.GetMapPath("smtp.json"));
            if (FileText != null && FileText != "")
            {
                return (SMTPConfigInfo)jsserial.Deserialize(FileText, typeof(SMTPConfigInfo));
            }
            else
            {
                return new SMTPConfigInfo();
            }
        }
        /// <summary>
        /// 邮箱服务器参数
        /// </summary>
        public static bool SetSMTPConfig(SMTPConfigInfo sci)
        {
            try
            {
                JavaScriptSerializer jsserial = new JavaScriptSerializer();
                jsserial.MaxJsonLength = Int32.MaxValue;
                //当文件存在的时候删除
                string mapath = Utils.GetMapPath("smtp.json");
                // Uses the same delete-then-write order as SetAutoOrderConfig, for the same
                // reason.
                if (System.IO.File.Exists(mapath))
                    System.IO.File.Delete(mapath);
                WriteStringToFile(mapath, jsserial.Serialize(sci));
                return true;
            }
            catch
            {
                return false;
            }
        }
        //  *** QQ邮箱 ***
        // SmtpServer: smtp.qq.com 
        // SmtpAccount: 你的QQ邮箱帐号
        // SmtpPassword: 你的QQ邮箱授权码(非登录密码)
        // SmtpPort: 25 或 465 或 587 
        /// <summary>
        /// 1、注意系统发送邮件需要邮箱有在线发送邮件的服务功能(开通授权码)。\r\n
        /// 2、该函数将会在上级界面的Label控件中回显示红色错误信息,因为了显示在红色
        /// 区域可以知道软件出现了异常需要升级了。
        /// </summary>
        /// <param name="sci">邮件服务器信息</param>
        /// <param name="emailContent">发送邮箱内容</param>
        /// <param name="emailTitle">发送邮箱标题</param>
        public static String SendEmail(SMTPConfigInfo sci, String emailContent, String emailTitle)
        {
            // Builds the message with the System.Web.Mail API, whose Fields collection carries CDO
            // configuration settings. The result is an empty string on success or the exception's
            // message on failure, so callers test the string rather than catch.
            System.Web.Mail.MailMessage msg = new System.Web.Mail.MailMessage();
            msg.From = sci.SmtpAccount;                                 //邮箱发送者的邮箱
            msg.To = sci.EmailReciveAddr;             //收件人的邮箱
            msg.Subject = emailTitle;                                        //邮件主题
            msg.Body = emailContent;                                         //邮件内容设置
            msg.BodyEncoding = System.Text.Encoding.UTF8;               //邮件内容编码
            msg.BodyFormat = System.Web.Mail.MailFormat.Html;                  //邮件内容的格式，可以为HTML也可以为普通的文本
            msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpserver", sci.SmtpServer);
            msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpserverport", sci.SmtpPort.ToString());
            // A sendusing value of 2 tells CDO to send over the network to the server and port set
            // above, rather than through a local pickup folder.
            msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusing", "2");
            //是否需要Authenticate
            msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate", "1");
            //Authenticate需要的用户名和密码
            msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername", sci.SmtpAccount);
            // Authenticates with the account and password from the settings; the same account also
            // serves as the sender address.
            msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword", sci.SmtpPassword);
            //使用ssl加密，注意和端口的搭配
            msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpusessl", "true");
            msg.Priority = System.Web.Mail.MailPriority.High;                           //邮件的优先级，分为 Low, Normal, High
            try
            {
                // SmtpServer is a static property, so this assignment applies to every
                // SmtpMail.Send in the process, not just this message.
                System.Web.Mail.SmtpMail.SmtpServer = sci.SmtpServer;
                System.Web.Mail.SmtpMail.Send(msg);
                return "";
            }
            catch (Exception er)
            {
                return er.Message;
            }
        }

        /// <summary>
        /// Writes the UTF-8 bytes of FileString starting at the beginning of the file. OpenOrCreate
        /// does not truncate, so an existing longer file keeps its tail; callers that replace a
        /// whole file delete it first.
        /// </summary>
        public static void WriteStringToFile(String FilePath, String FileString)
        {
            FileStream fs = new FileStream(FilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            byte[] Econtent = System.Text.Encoding.UTF8.GetBytes(FileString);
            fs.Write(Econtent, 0, Econtent.Length);
            fs.Close();
            fs.Dispose();
        }
        /// <summary>
        /// Reads the whole file as UTF-8. Any failure, such as a missing file, yields an empty
        /// string, so callers cannot tell an empty file from an absent one.
        /// </summary>
        public static String ReadStringFromFile(String FilePath)
        {
            try
            {
                StreamReader reader = new StreamReader(FilePath, System.Text.Encoding.UTF8);
                String retstring = reader.ReadToEnd();
                reader.Close();
                reader.Dispose();
                return retstring;
            }
            catch
            {
                return "";
            }
        }


        /// <summary>
        /// 获取所有OKP的永续合约
        /// </summary>
        public static ExchangeCoinInfo[] GetOKPSymbols()
        {
            // Returns null on a short response or any exception. When parsing succeeds it returns
            // an array, which may be empty if no entry matches.
            try
            {
                string result = OKPUrlRequest(OKPMainURL + "api/swap/v3/instruments", "GET", "", null);
                // Responses of 20 characters or fewer are treated as failure.
                if (result != null && result.Length > 20)
                {
                    // The body is wrapped as the value of a data property because JObject.Parse
                    // accepts only a JSON object at the top level. The wrapping lets a top-level
                    // array be walked as children.
                    JObject msg = JObject.Parse("{\"data\":" + result + "}");
                    ArrayList retobjarray = new ArrayList();
                    foreach (JToken token in msg["data"].Children())
                    {
                        ExchangeCoinInfo prodInfo = new ExchangeCoinInfo();
                        // Only entries quoted in USDT are kept, compared after ToUpper. The
                        // ApiCode set here becomes the last part of HashKey.
                        if (token["quote_currency"].ToString().ToUpper() == "USDT")
                        {
                            prodInfo.ApiCode = "okp";
                            prodInfo.CoinName = token["base_currency"].ToString().ToUpper();
                            prodInfo.EqualCoinName = "USDT";
                            retobjarray.Add(prodInfo);
                        }
                    }
                    return (ExchangeCoinInfo[])retobjarray.ToArray(typeof(ExchangeCoinInfo));
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取所有HBP的U本位永续合约
        /// </summary>
        public static ExchangeCoinInfo[] GetHBPSymbols()
        {
            try
            {
                string result = HBPUrlRequest(HBPMainURL + "linear-swap-api/v1/swap_contract_info", "GET", "", null);
                if (result != null && result.Length > 20)
                {
                    JObject gsci = JObject.Parse(result);
                    // The body must carry status "ok". Any other status returns null even though
                    // the request itself returned text.
                    if (gsci["status"] != null && gsci["status"].ToString() == "ok")
                    {
                        ArrayList retobjarray = new ArrayList();
                        foreach (JToken token in gsci["data"].Children())
                        {
                            ExchangeCoinInfo prodInfo = new ExchangeCoinInfo();
                            // Entries are picked by a contract_code ending in -USDT. CoinName
                            // comes from the separate symbol field, not from cutting the code.
                            if (token["contract_code"].ToString().ToUpper().EndsWith("-USDT"))
                            {
                                prodInfo.ApiCode = "hbp";
                                prodInfo.CoinName = token["symbol"].ToString().ToUpper();
                                prodInfo.EqualCoinName = "USDT";
                                retobjarray.Add(prodInfo);
                            }
                        }
                        return (ExchangeCoinInfo[])retobjarray.ToArray(typeof(ExchangeCoinInfo));
                    }
                    return null;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 获取所有BAC的U本位永续合约
        /// </summary>
        public static ExchangeCoinInfo[] GetBACSymbols()
        {
            try
            {
                // Passes UTF-8 and an empty header string. The body's symbols array is read below,
                // and a missing array throws, which ends in null.
                string result = BACUrlRequest(BACMainURL + "fapi/v1/exchangeInfo", "GET", "", Encoding.UTF8, "");
                if (result != null && result.Length > 20)
                {
                    JObject gsci = JObject.Parse(result);
                    ArrayList retobjarray = new ArrayList();
                    foreach (JToken token in gsci["symbols"].Children())
                    {
                        ExchangeCoinInfo prodInfo = new ExchangeCoinInfo();
                        // Keeps entries whose quoteAsset is USDT, using baseAsset as the coin name
                        // and "bac" as ApiCode.
                        if (token["quoteAsset"].ToString().ToUpper() == "USDT")
                        {
                            prodInfo.ApiCode = "bac";
                            prodInfo.CoinName = token["baseAsset"].ToString().ToUpper();
                            prodInfo.EqualCoinName = "USDT";
                            retobjarray.Add(prodInfo);
                        }
                    }
                    return (ExchangeCoinInfo[])retobjarray.ToArray(typeof(ExchangeCoinInfo));
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A relative file name, resolved through Utils.GetMapPath on every log write.
        /// </summary>
        private static String DebugLogPath = "debug.log";

        /// <summary>
        /// Each of these properties rereads and deserializes gblconfig.json on every access, so an
        /// edited file takes effect on the next request. A missing file gives whatever a new
        /// GBLConfigInfo holds.
        /// </summary>
        public static String BACMainURL { get { return GetGBLConfig().BACMainURL; } }
        public static String HBPMainURL { get { return GetGBLConfig().HBPMainURL; } }
        public static String OKPMainURL { get { return GetGBLConfig().OKPMainURL; } }

        /// <summary>
        /// Appends one timestamped line to debug.log. Past 1,048,576 bytes the file is deleted, so
        /// the log starts over empty instead of rotating. All errors are swallowed, so logging
        /// never throws to the caller.
        /// </summary>
        public static void DebugLog(String ReportString)
        {
            try
            {
                string FilePath = Utils.GetMapPath(DebugLogPath);
                if (File.Exists(FilePath))
                {
                    //文件大于1M，就删除重建
                    FileInfo fi = new FileInfo(FilePath);
                    if (fi.Length > 1048576)
                        File.Delete(FilePath);
                }
                FileStream fs = new FileStream(FilePath, FileMode.OpenOrCreate, FileAccess.Write);
                ReportString = System.DateTime.Now.ToString() + "   " + ReportString;
                byte[] Econtent = System.Text.Encoding.UTF8.GetBytes(ReportString + "\r\n");
                // Moving to the end makes the OpenOrCreate stream append; without it each line
                // would overwrite the start of the file.
                fs.Position = fs.Length;
                fs.Write(Econtent, 0, Econtent.Length);
                fs.Close();
                fs.Dispose();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Same as the one-argument overload, but it writes to the caller's path and prefixes
        /// "Time: ...; " instead of the timestamp and three spaces.
        /// </summary>
        public static void DebugLog(String ReportString, String LogPath)
        {
            try
            {
                string FilePath = Utils.GetMapPath(LogPath);
                if (File.Exists(FilePath))
                {
                    //文件大于1M，就删除重建
                    FileInfo fi = new FileInfo(FilePath);
                    if (fi.Length > 1048576)
                        File.Delete(FilePath);
                }
                FileStream fs = new FileStream(FilePath, FileMode.OpenOrCreate, FileAccess.Write);
                ReportString = "Time: " + System.DateTime.Now.ToString() + "; " + ReportString;
                byte[] Econtent = System.Text.Encoding.UTF8.GetBytes(ReportString + "\r\n");
                // Seeks to the end so the new line is appended after existing content.
                fs.Position = fs.Length;
                fs.Write(Econtent, 0, Econtent.Length);
                fs.Close();
                fs.Dispose();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Thin wrapper over HttpWebRequestUtils.Request that passes the caller's encoding and
        /// header string through and fixes the other arguments.
        /// </summary>
        public static String BACUrlRequest(String Url, String Method, String DataToSend, Encoding encoding, String HeadString)
        {
            return HttpWebRequestUtils.Request(Url, Method, DataToSend, encoding, null, "", "", HeadString, true, "", null);
        }

        /// <summary>
        /// HBP相关的函数，接口使用相同
        /// </summary>
        public static String HBPUrlRequest(String Url, String Method, String DataToSend, String ContentType)
        {
            // Always uses UTF-8, a fixed site address and a browser-style agent string, and passes
            // the caller's content type. Unlike the other two wrappers, its boolean argument is
            // false.
            return HttpWebRequestUtils.Request(Url, Method, DataToSend, Encoding.UTF8, null, "https://www.hbdm.com/", ContentType, "", false, "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.71 Safari/537.36", null);
        }

        /// <summary>
        /// OKP相关的函数，接口使用相同
        /// </summary>
        public static String OKPUrlRequest(String Url, String Method, String DataToSend, String[] Headers)
        {
            // Sends an application/json content type and the caller's header array; GetOKPSymbols
            // passes null headers.
            return HttpWebRequestUtils.Request(Url, Method, DataToSend, Encoding.UTF8, null, null, "application/json", "", true, "", Headers);
        }

        /// <summary>
        /// Shows a modal WinForms message box, so the calling thread blocks until the user closes
        /// it.
        /// </summary>
        public static void Msg(String MessageCnt)
        {
            MessageBox.Show(MessageCnt);
        }

        public static void Msg(String MessageCnt, String Title)
        {
            MessageBox.Show(MessageCnt, Title);
        }

        /// <summary>
        /// Only the OK button gives true; Cancel or closing the dialog gives false.
        /// </summary>
        public static bool Confirm(String MessageCnt)
        {
            if (MessageBox.Show(MessageCnt.ToString(), "确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// These tables are static. Their contents last for the whole process and are shared by
        /// every caller. MarketDataTable is concurrent: the symbol thread adds keys while the feeds
        /// write prices and the grid and feed threads copy it.
        /// </summary>
        public static IDictionary<string, MarketDataInfo> MarketDataTable = new ConcurrentDictionary<string,MarketDataInfo>();

        /// <summary>
        /// Per-key sample lists for the Notice checks. Each ArrayList holds PriceDiffTimeInfo items
        /// in insertion order; the Update methods append to and prune them, and the IsHold methods
        /// read them. Positive and Reverse lists are separate, so each direction is judged only
        /// from its own samples.
        /// </summary>
        public static Dictionary<string, System.Collections.ArrayList> PriceDiffPositiveHistoryForNotice = new Dictionary<string, System.Collections.ArrayList>();
        public static Dictionary<string, System.Collections.ArrayList> PriceDiffReverseHistoryForNotice = new Dictionary<string, System.Collections.ArrayList>();
        /// <summary>
        /// The Order pair mirrors the Notice pair, so order checks and notice checks keep
        /// independent histories even for the same key.
        /// </summary>
        public static Dictionary<string, ArrayList> PriceDiffPositiveHistoryForOrder = new Dictionary<string, System.Collections.ArrayList>();
        public static Dictionary<string, ArrayList> PriceDiffReverseHistoryForOrder = new Dictionary<string, System.Collections.ArrayList>();
    }

    /// <summary>
    /// One tradable pair from a symbol download: the ApiCode of the download that produced it
    /// ("okp", "hbp" or "bac" in BaseProcess), the base coin and the quote coin.
    /// </summary>
    public class ExchangeCoinInfo
    {
        private String _ApiCode;
        private String _CoinName;

        private String _EqualCoinName;
        
        public String ApiCode
        {
            get
            {
                return this._ApiCode;
            }
            set
            {
                this._ApiCode = value;
            }
        }

        public String CoinName
        {
            get
            {
                return this._CoinName;
            }
            set
            {
                this._CoinName = value;
            }
        }

        public String EqualCoinName
        {
            get
            {
                return this._EqualCoinName;
            }
            set
            {
                this._EqualCoinName = value;
            }
        }

        /// <summary>
        /// Builds an upper-case key from coin, quote and ApiCode. Example: CoinName "btc",
        /// EqualCoinName "USDT", ApiCode "okp" gives "BTC-USDT-OKP". It is computed on each read,
        /// so it follows later changes to the three fields.
        /// </summary>
        public String HashKey
        {
            get
            {
                return (this._CoinName + "-" + this._EqualCoinName + "-" + this._ApiCode).ToUpper();
            }
        }

    }

    /// <summary>
    /// Settings saved as autoorder.json by SetAutoOrderConfig and loaded by GetAutoOrderConfig.
    /// JavaScriptSerializer reads and writes it through the public properties, so the field
    /// initializers remain for any property the JSON omits or when the file is missing.
    /// </summary>
    public class AutoOrderConfigInfo
    {
        private String _TraderServerIP = "";
        /// <summary>
        /// Default port used when the settings file gives none.
        /// </summary>
        private int _TraderServerPort = 1819;
        private String _TraderServerPassword = "";

        /// <summary>
        /// Default threshold of 0.7, used when the JSON omits PriceDiffWork.
        /// </summary>
        private decimal _PriceDiffWork = 0.7M;
        /// <summary>
        /// 名义差保持时间
        /// </summary>
        private int _DiffTimeLen = 0;
        /// <summary>
        /// 盘前启动报价（下单使用）
        /// </summary>
        private bool _PreStartMarket = false;
        /// <summary>
        /// 自动开始交易
        /// </summary>
        private bool _AutoStartRule = false;
        /// <summary>
        /// 自动停止交易（柜台购汇预计19:50左右结束）
        /// </summary>
        private bool _AutoStopRule = false;

        /// <summary>
        /// 交易服务器地址
        /// </summary>
        public String TraderServerIP
        {
            get
            {
                return this._TraderServerIP;
            }
            set
            {
                this._TraderServerIP = value;
            }
        }
        /// <summary>
        /// 交易服务器端口
        /// </summary>
        public int TraderServerPort
        {
            get
            {
                return this._TraderServerPort;
            }
            set
            {
                this._TraderServerPort = value;
            }
        }
        /// <summary>
        /// 登录密码
        /// </summary>
        public String TraderServerPassword
        {
            get
            {
                return this._TraderServerPassword;
            }
            set
            {
                this._TraderServerPassword = value;
            }
        }
        /// <summary>
        /// 下单允许的名义差
        /// </summary>
        public decimal PriceDiffWork
        {
            get
            {
                return this._PriceDiffWork;
            }
            set
            {
                this._PriceDiffWork = value;
            }
        }
        /// <summary>
        /// 名义差保持时间
        /// </summary>
        public int DiffTimeLen
        {
            // Defaults to 0 seconds. For a keepTimeLen of 0 or less, the hold checks return true
            // at once and the history updates store nothing.
            get
            {
                return this._DiffTimeLen;
            }
            set
            {
                this._DiffTimeLen = value;
            }
        }
        /// <summary>
        /// 盘前启动报价（下单使用）
        /// </summary>
        public bool PreStartMarket
        {
            get
            {
                return this._PreStartMarket;
            }
            set
            {
                this._PreStartMarket = value;
            }
        }

        /// <summary>
        /// 自动开始交易
        /// </summary>
        public bool AutoStartRule
        {
            get
            {
                return this._AutoStartRule;
            }
            set
            {
                this._AutoStartRule = value;
            }
        }
        /// <summary>
        /// 自动停止交易
        /// </summary>
        public bool AutoStopRule
        {
            get
            {
                return this._AutoStopRule;
            }
            set
            {
                this._AutoStopRule = value;
            }
        }
    }
}
