/*
 * Holds one transaction as delivered, with its account's identity, amounts, slip type and the
 * counterparty's bank details; it has no logic and validates nothing.
 */
using System;
using eLogoBanking.Common.Models.Enums;

namespace eLogoBanking.Common.Models.Responses
{
    /// <summary>One transaction of a bank account as the banking service gives it.</summary>
    public class BankAccountTransaction
    {
        public string Id { get; set; }
        public string AccountId { get; set; }
        public string AccountIban { get; set; }
        public string AccountNumber { get; set; }
        public string AccountCurrency { get; set; }
        public string AccountBankName { get; set; }
        public string AccountBankCode { get; set; }
        public string IntegrationDefinitionId { get; set; }
        /// <summary>
        /// Time is a plain DateTime with no offset, so any time zone conversion is up to the
        /// sender.
        /// </summary>
        public DateTime Time { get; set; }
        /// <summary>"Alacak" or "Credit" for money in, "Borc" or "Debit" for money out.</summary>
        public string Type { get; set; }
        public string Description { get; set; }
        public string TransactionType { get; set; }
        /// <summary>
        /// An enum property accepts any integer, so a value with no declared member, such as 7, can
        /// still arrive here.
        /// </summary>
        public TransactionVoucherType TransactionVoucherType { get; set; }
        public string CurrencyCode { get; set; }
        public double Amount { get; set; }
        /// <summary>
        /// Amounts are doubles, so decimal cents can carry binary rounding until they are
        /// formatted.
        /// </summary>
        public double NetBalance { get; set; }
        public string DocumetNumber { get; set; }
        public string ChequePnoteNumber { get; set; }
        public string OppositeIban { get; set; }
        public string OppositeAccountNumber { get; set; }
        public string OppositeBankCode { get; set; }
        public string OppositeBranchCode { get; set; }
    }
}
