/*
 * Holds one display row: the bank transaction, the ERP codes chosen or matched for it, and its
 * processing state. A few read-only properties turn stored values into grid text; everything else
 * is plain storage.
 */
using System;
using System.Globalization;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Utility;

namespace fenmeLia.Models
{
    /// <summary>One row of the statement grid: the bank transaction with its ERP codes and status.</summary>
    public class DorlevelAccountSummaryData
    {
        /// <summary>
        /// Fixed to Turkish formatting so amounts read the same on any machine: 1234567.5 shows as
        /// "1.234.567,50".
        /// </summary>
        private static readonly CultureInfo AmountCulture = CultureInfo.GetCultureInfo("tr-TR");

        public string UniqueId { get; set; }
        public DateTime Date { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public string TransactionCode { get; set; }
        public string ProcessType { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// Null when no rate applies, unlike Amount, which always has a value.
        /// </summary>
        public double? CurrencyRate { get; set; }
        public double Amount { get; set; }
        public double Balance { get; set; }
        public string ErpFicheNo { get; set; }
        /// <summary>
        /// Stores the slip type as its enum number, for example 3 for BankaTahsilatOdeme.
        /// </summary>
        public int VoucherType { get; set; }
        public bool HasVoucherTypeChanged { get; set; }
        public string Status { get; set; }
        public string MissingField { get; set; }
        public string TransactionResult { get; set; }
        public int SelectedIndex { get; set; }
        public bool IsNonTransferable { get; set; }

        public string DebtorIban { get; set; }
        public string ReceiverBankBranchCode { get; set; }
        public string ReceiverAccountIban { get; set; }
        public string ReceiverAccountNo { get; set; }
        public string ReceiverIban { get; set; }
        public string ReceiverBankCode { get; set; }
        public string ReceiverBranchCode { get; set; }

        public string ErpBankCode { get; set; }
        public string ErpCustomerCode { get; set; }
        public bool CustomerCodeManual { get; set; }
        public bool BankCodeManual { get; set; }
        public string PlasiyerCode { get; set; }
        public string ProjectCode { get; set; }
        public string MuhRefCode { get; set; }
        public string AccountingCode { get; set; }
        public string ErpCreditCardNo { get; set; }
        public string ErpCheckBillNo { get; set; }
        public string ErpSafeDepositCode { get; set; }
        public string DekontSeriNo { get; set; }
        public string DekontNo { get; set; }
        public string BankDekontNo { get; set; }
        public string GeneralExplanation { get; set; }

        public string AccountBankName { get; set; }
        public string AccountIban { get; set; }
        public string AccountBankCode { get; set; }
        public string AccountBankId { get; set; }
        public string AccountCurrency { get; set; }
        public string AccountId { get; set; }
        public string AccountNumber { get; set; }
        public string NetHesCode { get; set; }
        public string NetBankCode { get; set; }

        public int OppositeCurrType { get; set; }
        public string OppositeCurr { get; set; }
        public double? OppositeCurrAmount { get; set; }

        /// <summary>"A" (alacak) for money in, "B" (borç) for money out, from the bank's Type.</summary>
        public string DebitOrCredit => Type == "Credit" || Type == "Alacak" ? "A" : "B";

        /// <summary>
        /// A number with no declared member still casts without error; its label then depends on
        /// GetDescription.
        /// </summary>
        public string FicheType => ((TransactionVoucherType)VoucherType).GetDescription();

        /// <summary>
        /// Rounds to two decimals with thousands grouping; negative amounts keep a leading minus,
        /// so -250 becomes "-250,00".
        /// </summary>
        public string StringAmount => Amount.ToString("#,##0.00", AmountCulture);

        public string StringBalance => Balance.ToString("#,##0.00", AmountCulture);
    }
}
