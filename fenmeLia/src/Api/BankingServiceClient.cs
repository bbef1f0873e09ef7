/*
 * Wraps every call to the banking service and the rate service in one of two shapes: a GET, or a
 * POST of a request object serialized to JSON. Both end in ReadAsync, which throws on a
 * non-success status and otherwise deserializes the JSON body into the requested type. URLs are
 * built per call from AppSettings.Current, so a changed setting takes effect on the next request.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using eLogoBanking.Common;
using eLogoBanking.Common.Models;
using Newtonsoft.Json;

namespace fenmeLia.Api
{
    /// <summary>
    /// Client of the banking web service (transactions, receipts, firm settings) and of the central bank's rates,
    /// at the URLs of the plug-in's settings.
    /// </summary>
    public static class BankingServiceClient
    {
        /// <summary>
        /// One client for the whole process, reused by every request rather than created per call.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        public static Task<FirmSettings> GetFirmSettingsAsync()
        {
            // The endpoint name is appended with no separator, so the configured base URL has to
            // end with one.
            return GetAsync<FirmSettings>(AppSettings.Current.BankingServiceUrl + "firmsettings");
        }

        public static Task<BankAccountTransactionResponse> GetTransactionsAsync(BankAccountTransactionRequest request)
        {
            return PostAsync<BankAccountTransactionResponse>(AppSettings.Current.BankingServiceUrl + "transactions", request);
        }

        public static Task<TransactionDocumentPdfResponse> GetDocumentPdfAsync(TransactionDocumentPdfRequest request)
        {
            return PostAsync<TransactionDocumentPdfResponse>(AppSettings.Current.BankingServiceUrl + "document", request);
        }

        /// <summary>The central bank's rate of a currency code (USD, EUR, GBP) on a day.</summary>
        public static Task<TcmbExchangeRate> GetExchangeRateAsync(string currencyCode, DateTime date)
        {
            // The date is formatted with the invariant culture so the path segment keeps its
            // yyyy-MM-dd digits and dashes whatever the user's culture is.
            return GetAsync<TcmbExchangeRate>(AppSettings.Current.ExchangeRatesUrl + currencyCode + "/" + date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        private static async Task<T> GetAsync<T>(string url)
        {
            using (HttpResponseMessage response = await Client.GetAsync(url).ConfigureAwait(false))
                return await ReadAsync<T>(response).ConfigureAwait(false);
        }

        private static async Task<T> PostAsync<T>(string url, object body)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            using (HttpResponseMessage response = await Client.PostAsync(url, content).ConfigureAwait(false))
                return await ReadAsync<T>(response).ConfigureAwait(false);
        }

        private static async Task<T> ReadAsync<T>(HttpResponseMessage response)
        {
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
        }
    }
}
