using System;
using System.Threading.Tasks;
using eLogoBanking.Common.Models;
using fenmeLia.Api;

namespace fenmeLia.Process
{
    /// <summary>The banking web service's and the central bank's calls that the screen makes.</summary>
    public static partial class ProcessHelper
    {
        // The screen awaits these on the UI thread and then touches its controls: plain await keeps its context.

        /// <summary>The firm's slip and currency settings; empty settings (and so the MB rates) when the service fails.</summary>
        public static async Task<FirmSettings> GetFirmSettingsFromLogoCcAsync()
        {
            try
            {
                return await BankingServiceClient.GetFirmSettingsAsync() ?? new FirmSettings();
            }
            catch (Exception)
            {
                return new FirmSettings();
            }
        }

        /// <summary>The account's transactions and the rates of the range; null when the service fails.</summary>
        public static async Task<BankAccountTransactionResponse> GetBankAccountTransactionsAsync(BankAccountTransactionRequest request)
        {
            try
            {
                return await BankingServiceClient.GetTransactionsAsync(request);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The receipt PDFs of a transaction; on failure a response whose Message says why.</summary>
        public static TransactionDocumentPdfResponse GetTransactionDocumentPdf(TransactionDocumentPdfRequest request)
        {
            try
            {
                // Task.Run keeps the UI thread's context out of the awaited calls, so blocking here cannot deadlock.
                return Task.Run(() => BankingServiceClient.GetDocumentPdfAsync(request)).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                return new TransactionDocumentPdfResponse { Message = ex.Message };
            }
        }

        /// <summary>The central bank's rate of a currency code on a day; 0 when there is none.</summary>
        public static double GetExchangeRateFromTCMB(string currencyCode, DateTime date)
        {
            try
            {
                return Task.Run(() => BankingServiceClient.GetExchangeRateAsync(currencyCode, date)).GetAwaiter().GetResult()?.Amount ?? 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
