// Stand-in for the banking web service and the central bank's rate service: answers from the JSON files of its data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace BankService
{
    /// <summary>
    /// HTTP on 127.0.0.1: POST transactions, POST document, GET firmsettings, GET rates/{code}/{yyyy-MM-dd}.
    /// Days in the data are offsets from today, so the data always ends today.
    /// </summary>
    public class BankServiceHost : IDisposable
    {
        private static readonly Dictionary<string, int> VoucherTypes = new Dictionary<string, int>
        {
            { "EFT", 1 }, { "HAVALE", 1 }, { "VIRMAN", 2 }, { "MASRAF", 3 }, { "FAIZ", 3 }, { "CEK", 4 },
            { "SENET", 5 }, { "KKODEME", 6 }, { "POS", 6 }, { "NAKIT", 8 },
        };

        private readonly string _dataFolder = Path.Combine(Path.GetDirectoryName(typeof(BankServiceHost).Assembly.Location), "data");
        private HttpListener _listener;

        public void Start(int port)
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            var listener = _listener;
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    ThreadPool.QueueUserWorkItem(_ => Handle(context));
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener?.Close();
            _listener = null;
        }

        public void Dispose() => Stop();

        private void Handle(HttpListenerContext context)
        {
            int status = 200;
            string json;
            try
            {
                string[] parts = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                object result;
                switch (parts[0].ToLowerInvariant())
                {
                    case "transactions":
                        result = GetTransactions(JsonConvert.DeserializeObject<Request>(body));
                        break;
                    case "document":
                        result = GetDocument(JsonConvert.DeserializeObject<Request>(body));
                        break;
                    case "firmsettings":
                        result = Load<object>("firmsettings.json");
                        break;
                    case "rates":
                        result = parts.Length == 3 ? GetRate(parts[1], ParseDay(parts[2])) : null;
                        break;
                    default:
                        result = null;
                        break;
                }
                if (result == null)
                    status = 404;
                json = JsonConvert.SerializeObject(result ?? new { Message = "Bulunamadı: " + context.Request.Url.AbsolutePath });
            }
            catch (Exception ex)
            {
                status = 500;
                json = JsonConvert.SerializeObject(new { Message = ex.Message });
            }
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private object GetTransactions(Request request)
        {
            DateTime start = ParseDay(request.StartDate);
            DateTime end = ParseDay(request.EndDate);
            Account account = FindAccount(request);
            var data = new List<object>();
            if (account != null)
            {
                double balance = account.OpeningBalance;
                foreach (Row row in Rows(account))
                {
                    balance = Math.Round(balance + row.Amount, 2);
                    DateTime time = RowTime(row);
                    if (time.Date < start || time.Date > end)
                        continue;
                    data.Add(new
                    {
                        row.Id,
                        account.AccountId,
                        AccountIban = account.Iban,
                        AccountNumber = account.AccountNo,
                        AccountCurrency = account.Currency,
                        AccountBankName = account.BankName,
                        account.AccountBankCode,
                        IntegrationDefinitionId = account.BankId,
                        Time = time,
                        Type = row.Amount >= 0 ? "Alacak" : "Borc",
                        row.Description,
                        row.TransactionType,
                        TransactionVoucherType = VoucherTypes[row.TransactionType],
                        CurrencyCode = row.CurrencyCode ?? account.Currency,
                        row.Amount,
                        NetBalance = balance,
                        DocumetNumber = row.Id,
                        row.ChequePnoteNumber,
                        row.OppositeIban,
                        row.OppositeAccountNumber,
                        row.OppositeBankCode,
                        row.OppositeBranchCode,
                    });
                }
            }

            // The central bank publishes no list for the day left out, so the client has to ask for it.
            RateData rates = Load<RateData>("rates.json");
            var exchanges = new List<ExchangeRate>();
            for (DateTime day = start; day <= end; day = day.AddDays(1))
            {
                if ((DateTime.Today - day).Days == rates.OmitFromExchangesDaysAgo)
                    continue;
                exchanges.AddRange(rates.Currencies.Select(c => GetRate(c.Currency, day)).Where(r => r != null));
            }
            return new { Data = data, exchanges };
        }

        private object GetDocument(Request request)
        {
            Account account = FindAccount(request);
            Row row = account == null ? null : Rows(account).FirstOrDefault(r => r.Id == request.DocumentNumber);
            if (row == null)
                return new { Message = "Dekont bulunamadı: " + request.DocumentNumber };
            if (!Load<List<string>>("receipts.json").Contains(account.AccountBankCode))
                return new { Message = "Bu banka için dekont bulunmamaktadır." };
            var pages = new byte[Math.Max(1, row.ReceiptCount)][];
            for (int i = 0; i < pages.Length; i++)
                pages[i] = Receipt.Build(account, row, RowTime(row), i + 1, pages.Length);
            return new { Message = (string)null, Data = new { ByteData = pages } };
        }

        private ExchangeRate GetRate(string currency, DateTime day)
        {
            RateData rates = Load<RateData>("rates.json");
            int daysAgo = (DateTime.Today - day.Date).Days;
            RateBase rate = rates.Currencies.FirstOrDefault(c => c.Currency == currency);
            if (rate == null || daysAgo < 0 || daysAgo > rates.Days)
                return null;
            return new ExchangeRate
            {
                Curreny = currency,
                ExchangeDate = day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                Amount = Math.Round(rate.Rate - rate.DailyChange * daysAgo, 4),
            };
        }

        private Account FindAccount(Request request)
        {
            return Load<List<Account>>("accounts.json").FirstOrDefault(a => string.IsNullOrEmpty(request.AccountId) ? a.Iban == request.Iban : a.AccountId == request.AccountId);
        }

        private IEnumerable<Row> Rows(Account account)
        {
            return Load<List<Row>>("transactions.json").Where(r => r.AccountId == account.AccountId).OrderBy(RowTime);
        }

        private static DateTime RowTime(Row row)
        {
            return DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified).AddDays(-row.DaysAgo) + TimeSpan.Parse(row.Time, CultureInfo.InvariantCulture);
        }

        private static DateTime ParseDay(string text)
        {
            return DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        private T Load<T>(string file)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(_dataFolder, file)));
        }

        private class Request
        {
            public string StartDate { get; set; }
            public string EndDate { get; set; }
            public string Iban { get; set; }
            public string AccountId { get; set; }
            public string DocumentNumber { get; set; }
        }

        private class ExchangeRate
        {
            public string Curreny { get; set; }
            public string ExchangeDate { get; set; }
            public double Amount { get; set; }
        }

        private class RateData
        {
            public int Days { get; set; }
            public int OmitFromExchangesDaysAgo { get; set; }
            public List<RateBase> Currencies { get; set; }
        }

        private class RateBase
        {
            public string Currency { get; set; }
            /// <summary>Today's rate; each day back is DailyChange lower.</summary>
            public double Rate { get; set; }
            public double DailyChange { get; set; }
        }
    }

    internal class Account
    {
        public string AccountId { get; set; }
        public string BankName { get; set; }
        public string Iban { get; set; }
        public string AccountNo { get; set; }
        public string Currency { get; set; }
        public string BankId { get; set; }
        /// <summary>The bank's member name in the plug-in's bank list (Yapikredi, Akbank).</summary>
        public string AccountBankCode { get; set; }
        public double OpeningBalance { get; set; }
    }

    internal class Row
    {
        public string Id { get; set; }
        public string AccountId { get; set; }
        public int DaysAgo { get; set; }
        /// <summary>Time of day, HH:mm.</summary>
        public string Time { get; set; }
        public string TransactionType { get; set; }
        public string Description { get; set; }
        /// <summary>Positive for money in (Alacak), negative for money out (Borc).</summary>
        public double Amount { get; set; }
        public string ChequePnoteNumber { get; set; }
        /// <summary>The transaction's currency when it isn't the account's.</summary>
        public string CurrencyCode { get; set; }
        public string OppositeIban { get; set; }
        public string OppositeAccountNumber { get; set; }
        public string OppositeBankCode { get; set; }
        public string OppositeBranchCode { get; set; }
        /// <summary>How many PDFs the receipt comes in (default one).</summary>
        public int ReceiptCount { get; set; }
    }
}
