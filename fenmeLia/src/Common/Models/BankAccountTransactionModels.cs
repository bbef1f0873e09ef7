/*
 * Data shapes with no behavior: a request naming an account, date range and access token; a
 * response with its transaction list and exchange rates; and a request and response for a
 * transaction document, whose content comes back as bytes.
 */
using System.Collections.Generic;
using eLogoBanking.Common.Models.Responses;

namespace eLogoBanking.Common.Models
{
    public class BankAccountTransactionRequest
    {
        /// <summary>
        /// Dates travel as strings, and nothing here checks their format.
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Iban { get; set; }
        public string AccountId { get; set; }
        public string BankId { get; set; }
        public string IdmToken { get; set; }
        public string TenantId { get; set; }
    }

    public class BankAccountTransactionResponse
    {
        public List<BankAccountTransaction> Data { get; set; }
        public List<TcmbExchangeRate> exchanges { get; set; }
    }

    public class TcmbExchangeRate
    {
        public string Curreny { get; set; }
        public string ExchangeDate { get; set; }
        public double Amount { get; set; }
    }

    public class TransactionDocumentPdfRequest
    {
        public string AccountId { get; set; }
        public string DocumentNumber { get; set; }
        public string IdmToken { get; set; }
        public string TenantId { get; set; }
        public string BankId { get; set; }
    }

    public class TransactionDocumentPdfResponse
    {
        public string Message { get; set; }
        public TransactionDocumentPdfData Data { get; set; }
    }

    public class TransactionDocumentPdfData
    {
        /// <summary>
        /// An array of byte arrays, one buffer per element rather than a single joined document.
        /// </summary>
        public byte[][] ByteData { get; set; }
    }
}
