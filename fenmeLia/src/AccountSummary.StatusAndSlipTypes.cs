/*
 * Works out the status text of account summary grid rows and rewrites rows when their slip
 * (voucher) type is changed. GetSummaryStatusText checks the fields each voucher type needs, plus
 * any visible project, plasiyer and MuhRef columns and an opposite currency amount. It returns the
 * description of NonTransferable, Registrable or SummaryNotCompleted and reports the empty fields
 * through an out string. Each ChangeSlipTypeTo method takes summary records and a list of grid row
 * handles, paired by position through a counter. It updates each record, looks up ERP codes
 * through ProcessHelper or the firm's slip settings, writes the values into gridView cells and
 * refreshes the row.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Models.Responses;
using eLogoBanking.Common.Utility;
using fenmeLia.Api;
using fenmeLia.Forms;
using fenmeLia.Models;
using fenmeLia.Process;
using NAF.Plugin.UI;
using NetOpenX50;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {
        #region Methods
        /// <summary>
        /// Returns the description text of a DataStatus value rather than the enum itself.
        /// MissingField collects the names of the empty fields joined by commas, and later checks
        /// append with a leading comma. For example, a Virman row with a bank code, a visible
        /// project column and an empty projeKod yields ",ProjectCode".
        /// </summary>
        public string GetSummaryStatusText(int voucherType, string erpBankCode, string erpCustomerCode,
            string erpCheckBillNo, string accountingCode, string creditcardNo, string erpSafeDepositCode,
            string projeKod, string PlasiyerCode, string muhRefKod, out string MissingField, bool isNonTransferable,
            int oppositeCurrencyType, double? oppositeCurrencyAmount)
        {
            var hasValidData = false;
            // Starts the out value empty so that the += appends below build from nothing, and so
            // that an early return still leaves it set.
            MissingField = "";
            // A non-transferable row short-circuits every field check, and MissingField stays
            // empty.
            if (isNonTransferable) return EnumHelper.GetDescription(DataStatus.NonTransferable);
            var transactionVoucherType = (TransactionVoucherType)voucherType;
            // A voucher type outside these cases leaves hasValidData false, so such a row always
            // ends as SummaryNotCompleted, even when MissingField stays empty.
            switch (transactionVoucherType)
            {
                case TransactionVoucherType.Virman:
                    hasValidData = !string.IsNullOrEmpty(erpBankCode);
                    if (string.IsNullOrEmpty(erpBankCode))
                        MissingField = "ErpBankCode";
                    break;
                case TransactionVoucherType.HavaleEft:
                    // Either code is enough for a remittance/EFT row. Only when both are empty are
                    // both names recorded, giving "ErpCustomerCode,ErpBankCode".
                    hasValidData = !string.IsNullOrEmpty(erpCustomerCode) || !string.IsNullOrEmpty(erpBankCode);
                    if (!hasValidData)
                    {
                        if (string.IsNullOrEmpty(erpCustomerCode)) MissingField = "ErpCustomerCode";
                        if (string.IsNullOrEmpty(erpBankCode))
                            MissingField += ",ErpBankCode";
                    }
                    break;
                // Cheque and bill rows need only the check/bill number.
                case TransactionVoucherType.Cek:
                case TransactionVoucherType.Senet:
                    hasValidData = !string.IsNullOrEmpty(erpCheckBillNo);
                    if (string.IsNullOrEmpty(erpCheckBillNo))
                        MissingField = "ErpCheckBillNo";
                    break;
                // Bank collection/payment and credit card rows are judged by the accounting code
                // alone.
                case TransactionVoucherType.BankaTahsilatOdeme:
                case TransactionVoucherType.KrediKarti:
                    hasValidData = !string.IsNullOrEmpty(accountingCode);
                    if (string.IsNullOrEmpty(accountingCode))
                        MissingField = "AccountingCode";
                    break;
                case TransactionVoucherType.KasaTahsilatOdeme:
                    hasValidData = !string.IsNullOrEmpty(erpSafeDepositCode);
                    if (string.IsNullOrEmpty(erpSafeDepositCode))
                        MissingField = "ErpSafeDepositCode";
                    break;
            }

            // Cheque and bill rows skip the project, plasiyer and MuhRef checks. For every other
            // type, a column shown in the grid makes its value mandatory.
            if (transactionVoucherType != TransactionVoucherType.Cek && transactionVoucherType != TransactionVoucherType.Senet)
            {
                // A hidden column means its field is not required, whatever value it holds.
                if (colProjectCode.Visible && string.IsNullOrEmpty(projeKod))
                {
                    hasValidData = false;
                    MissingField += ",ProjectCode";
                }
                if (colPlasiyerCode.Visible && string.IsNullOrEmpty(PlasiyerCode))
                {
                    hasValidData = false;
                    MissingField += ",PlasiyerCode";
                }
                if (colMuhRefCode.Visible && string.IsNullOrEmpty(muhRefKod))
                {
                    hasValidData = false;
                    MissingField += ",MuhRefCode";
                }
            }

            // A nonzero opposite currency type needs an amount. An amount of 0 still counts,
            // because only a null value fails.
            if (oppositeCurrencyType != 0 && !oppositeCurrencyAmount.HasValue)
            {
                hasValidData = false;
                MissingField += ",OppositeCurrAmount";
            }

            // Any failed check above has forced hasValidData to false, so Registrable needs both
            // the type-specific field and every extra check to pass.
            return hasValidData ? EnumHelper.GetDescription(DataStatus.Registrable) : EnumHelper.GetDescription(DataStatus.SummaryNotCompleted);
        }

        /// <summary>
        /// Turns each record into a remittance/EFT slip and fills the customer or bank code from
        /// the receiver IBAN or account number. indexNumbers[count] must be the grid row of the
        /// count-th record, so the list must be at least as long as the sequence.
        /// </summary>
        private async Task ChangeSlipTypeToRemittalOrEft(IEnumerable<DorlevelAccountSummaryData> accountSummaries, List<int> indexNumbers)
        {
            var count = 0;
            foreach (var account in accountSummaries)
            {
                // Flags the record as retyped and clears the codes tied to the previous type
                // before the new lookup.
                account.HasVoucherTypeChanged = true;
                account.VoucherType = (int)TransactionVoucherType.HavaleEft;
                account.ErpBankCode = string.Empty;
                account.ErpCustomerCode = string.Empty;
                // Keeps an existing receipt number and falls back to the bank's number only when
                // it is empty.
                account.DekontNo = string.IsNullOrEmpty(account.DekontNo) ? account.BankDekontNo : account.DekontNo;
                account.ErpCheckBillNo = string.Empty;

                // Both lookups use the receiver side of the transaction, together with the
                // description and the target voucher type.
                var erpCustomerCode = ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(account.ReceiverIban,
                    account.ReceiverAccountNo, account.Description, TransactionVoucherType.HavaleEft);
                var erpBankCode = ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(account.ReceiverIban,
                    account.ReceiverAccountNo, account.Currency, account.Description, TransactionVoucherType.HavaleEft, account.NetHesCode, account.NetBankCode);

                // With no match at all, the codes stay empty and the row is marked not completed.
                if (string.IsNullOrEmpty(erpCustomerCode) && string.IsNullOrEmpty(erpBankCode))
                {
                    gridView.SetRowCellValue(indexNumbers[count], "Status", EnumHelper.GetDescription(DataStatus.SummaryNotCompleted));
                }
                else
                {
                    if (!string.IsNullOrEmpty(erpBankCode) && !string.IsNullOrEmpty(erpCustomerCode))
                    {
                        //Her ikisi geldiginde cari tercih ediliyor.
                        erpBankCode = string.Empty;
                    }
                    // The record takes the codes left after the preference rule above, so at most
                    // one of them is non-empty.
                    account.ErpCustomerCode = erpCustomerCode;
                    account.ErpBankCode = erpBankCode;
                    gridView.SetRowCellValue(indexNumbers[count], "Status", EnumHelper.GetDescription(DataStatus.Registrable));
                }

                // The record's values are pushed into the grid cells, and the credit card and safe
                // deposit cells are cleared because they do not apply to this slip type.
                gridView.SetRowCellValue(indexNumbers[count], "VoucherType", account.VoucherType);
                gridView.SetRowCellValue(indexNumbers[count], "ErpBankCode", account.ErpBankCode);
                gridView.SetRowCellValue(indexNumbers[count], "ErpCustomerCode", account.ErpCustomerCode);
                gridView.SetRowCellValue(indexNumbers[count], "ErpCreditCardNo", string.Empty);
                gridView.SetRowCellValue(indexNumbers[count], "ErpSafeDepositCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[count], "DekontNo", account.DekontNo);
                gridView.SetRowCellValue(indexNumbers[count], "ErpCheckBillNo", account.ErpCheckBillNo);
                // Redraws the row so the new cell values show at once.
                gridView.RefreshRow(indexNumbers[count]);
                count++;
            }
        }

        /// <summary>
        /// Same flow as the remittance/EFT change, but only a bank code is looked up, and the
        /// customer code stays empty.
        /// </summary>
        private async Task ChangeSlipTypeToVirement(IEnumerable<DorlevelAccountSummaryData> accountSummaries, List<int> indexNumbers)
        {
            var count = 0;
            foreach (var account in accountSummaries)
            {
                account.HasVoucherTypeChanged = true;
                account.VoucherType = (int)TransactionVoucherType.Virman;
                account.ErpCustomerCode = string.Empty;
                account.ErpBankCode = string.Empty;
                account.DekontNo = string.IsNullOrEmpty(account.DekontNo) ? account.BankDekontNo : account.DekontNo;
                account.ErpCheckBillNo = string.Empty;

                var erpBankCode = ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(account.ReceiverIban,
                    account.ReceiverAccountNo, account.Currency, account.Description, TransactionVoucherType.Virman, account.NetHesCode, account.NetBankCode);

                // A row becomes Registrable only when the bank code lookup returns a value.
                if (string.IsNullOrEmpty(erpBankCode))
                {
                    gridView.SetRowCellValue(indexNumbers[count], "Status",
                        EnumHelper.GetDescription(DataStatus.SummaryNotCompleted));
                }
                else
                {
                    account.ErpBankCode = erpBankCode;
                    gridView.SetRowCellValue(indexNumbers[count], "Status",
                        EnumHelper.GetDescription(DataStatus.Registrable));
                }
                gridView.SetRowCellValue(indexNumbers[count], "VoucherType", account.VoucherType);
                gridView.SetRowCellValue(indexNumbers[count], "ErpBankCode", account.ErpBankCode);
                gridView.SetRowCellValue(indexNumbers[count], "ErpCustomerCode", account.ErpCustomerCode);
                gridView.SetRowCellValue(indexNumbers[count], "ErpSafeDepositCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[count], "ErpCreditCardNo", string.Empty);
                gridView.SetRowCellValue(indexNumbers[count], "DekontNo", account.DekontNo);
                gridView.SetRowCellValue(indexNumbers[count], "ErpCheckBillNo", account.ErpCheckBillNo);
                gridView.RefreshRow(indexNumbers[count]);
                count++;
            }
        }

        /// <summary>
        /// Converts rows to bank collection/payment slips with no lookup. Codes are cleared and the
        /// status is set to Registrable directly.
        /// </summary>
        private void ChangeSlipTypeToBank(IEnumerable<DorlevelAccountSummaryData> accountSummaries, List<int> indexNumbers)
        {
            var count = 0;
            foreach (var account in accountSummaries)
            {
                account.HasVoucherTypeChanged = true;
                account.VoucherType = (int)TransactionVoucherType.BankaTahsilatOdeme;
                account.ErpBankCode = string.Empty;
                account.ErpCustomerCode = string.Empty;
                // Uses the same receipt number fallback as the other conversions.
                account.DekontNo = string.IsNullOrEmpty(account.DekontNo) ? account.BankDekontNo : account.DekontNo;
                account.ErpCheckBillNo = string.Empty;
                gridView.SetRowCellValue(indexNumbers[count], "ErpCustomerCode", account.ErpCustomerCode);
                gridView.SetRowCellValue(indexNumbers[count], "ErpBankCode", account.ErpBankCode);
                gridView.SetRowCellValue(indexNumbers[count], "VoucherType", account.VoucherType);
                gridView.SetRowCellValue(indexNumbers[count], "ErpCreditCardNo", string.Empty);
                gridView.SetRowCellValue(indexNumbers[count], "ErpSafeDepositCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[count], "Status", EnumHelper.GetDescription(DataStatus.Registrable));
                gridView.SetRowCellValue(indexNumbers[count], "DekontNo", account.DekontNo);
                gridView.SetRowCellValue(indexNumbers[count], "ErpCheckBillNo", account.ErpCheckBillNo);
                gridView.RefreshRow(indexNumbers[count]);
                count++;
            }
        }

        /// <summary>
        /// Converts rows to cheque or bill slips and fills the check/bill number cell from ERP
        /// checks matched against the description. Apart from the type fields, the records
        /// themselves are not changed here: the number and the cleared cells go to the grid only.
        /// </summary>
        private void ChangeSlipTypeToCheckBill(List<DorlevelAccountSummaryData> accountSummaries, List<int> indexNumbers, TransactionVoucherType voucherType)
        {
            var index = 0;
            foreach (var account in accountSummaries)
            {
                account.HasVoucherTypeChanged = true;
                account.VoucherType = (int)voucherType;
                // csMCEK is the starting value, used for any voucherType other than Cek or Senet.
                var cekSenType = TCekSenType.csMCEK;
                if (voucherType == TransactionVoucherType.Cek)
                {
                    // The record's Type, "Credit" or "Alacak", selects csKKTD; any other value
                    // selects csKKTK.
                    cekSenType = account.Type == "Credit" || account.Type == "Alacak" ? TCekSenType.csKKTD : TCekSenType.csKKTK;
                }
                if (voucherType == TransactionVoucherType.Senet)
                {
                    // For bills the same Type test picks between csACEK and csACEC.
                    cekSenType = account.Type == "Credit" || account.Type == "Alacak" ? TCekSenType.csACEK : TCekSenType.csACEC;
                }
                var erpChecks = ProcessHelper.GetErpChecksByDescription(account.Description, cekSenType);
                var cekNo = string.Empty;
                // A null or empty result leaves the number empty.
                if (erpChecks != null && erpChecks.Count > 0)
                {
                    // Several matches are joined with semicolons, so numbers 101 and 102 give
                    // "101;102".
                    cekNo = string.Join(";", erpChecks.Select(s => s.CheckBillNo).ToList());
                }
                gridView.SetRowCellValue(indexNumbers[index], "ErpCheckBillNo", cekNo);
                gridView.SetRowCellValue(indexNumbers[index], "VoucherType", account.VoucherType);
                gridView.SetRowCellValue(indexNumbers[index], "ErpSafeDepositCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[index], "ErpBankCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[index], "ErpCustomerCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[index], "ErpCreditCardNo", string.Empty);
                // The grid's receipt number is cleared for cheque/bill rows, unlike the other
                // conversions, which keep it.
                gridView.SetRowCellValue(indexNumbers[index], "DekontNo", string.Empty);
                gridView.RefreshRow(indexNumbers[index]);
                index++;
            }
        }

        /// <summary>
        /// Converts rows to the given voucher type, leaving the status cell untouched. Rows whose
        /// DebitOrCredit is "A" are left unchanged.
        /// </summary>
        private void ChangeSlipTypeToCreditCard(List<DorlevelAccountSummaryData> accountSummaries, List<int> indexNumbers, TransactionVoucherType voucherType)
        {
            var count = 0;
            foreach (var account in accountSummaries)
            {
                if (account.DebitOrCredit == "A")
                {
                    // The counter still advances on a skipped row so that later records stay
                    // paired with their own grid row handles.
                    count++;
                    continue;
                }
                account.HasVoucherTypeChanged = true;
                account.VoucherType = (int)voucherType;
                account.DekontNo = string.IsNullOrEmpty(account.DekontNo) ? account.BankDekontNo : account.DekontNo;
                account.ErpCheckBillNo = string.Empty;
                gridView.SetRowCellValue(indexNumbers[count], "VoucherType", account.VoucherType);
                gridView.SetRowCellValue(indexNumbers[count], "ErpSafeDepositCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[count], "ErpBankCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[count], "ErpCustomerCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[count], "ErpCreditCardNo", string.Empty);
                gridView.SetRowCellValue(indexNumbers[count], "DekontNo", account.DekontNo);
                gridView.SetRowCellValue(indexNumbers[count], "ErpCheckBillNo", account.ErpCheckBillNo);
                gridView.RefreshRow(indexNumbers[count]);
                count++;
            }
        }

        /// <summary>
        /// Converts rows to safe deposit slips. Unlike the other conversions, the bank code lookup
        /// uses the row's own account IBAN, number and currency rather than the receiver's.
        /// </summary>
        private async Task ChangeSlipTypeToSafeDeposit(List<DorlevelAccountSummaryData> accountSummaries, List<int> indexNumbers, TransactionVoucherType voucherType)
        {
            var count = 0;
            foreach (var account in accountSummaries)
            {
                account.HasVoucherTypeChanged = true;
                account.VoucherType = (int)voucherType;
                account.ErpBankCode = ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(account.AccountIban,
                    account.AccountNumber, account.AccountCurrency, account.Description, TransactionVoucherType.KasaTahsilatOdeme, account.NetHesCode, account.NetBankCode);
                account.ErpCheckBillNo = string.Empty;
                // Takes the first slip setting for safe deposit transactions. If none exists,
                // ErpSafeDepositCode keeps whatever value the record already had.
                var slipSetting = _firmSettings.SlipSettings.Where(f => f.TransactionVoucherType == (int)TransactionVoucherType.KasaTahsilatOdeme).FirstOrDefault();
                if (slipSetting != null)
                {
                    account.ErpSafeDepositCode = slipSetting.SafeDepositCard;
                }
                // The status depends only on the safe deposit code, not on whether the bank code
                // lookup matched.
                if (string.IsNullOrEmpty(account.ErpSafeDepositCode))
                {
                    gridView.SetRowCellValue(indexNumbers[count], "Status",
                        EnumHelper.GetDescription(DataStatus.SummaryNotCompleted));
                }
                else
                {
                    gridView.SetRowCellValue(indexNumbers[count], "Status",
                        EnumHelper.GetDescription(DataStatus.Registrable));
                }
                gridView.SetRowCellValue(indexNumbers[count], "VoucherType", account.VoucherType);
                gridView.SetRowCellValue(indexNumbers[count], "ErpBankCode", account.ErpBankCode);
                gridView.SetRowCellValue(indexNumbers[count], "ErpSafeDepositCode", account.ErpSafeDepositCode);
                gridView.SetRowCellValue(indexNumbers[count], "ErpCustomerCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[count], "ErpCreditCardNo", string.Empty);
                // The receipt number cell is cleared for safe deposit rows, while the record keeps
                // its own value.
                gridView.SetRowCellValue(indexNumbers[count], "DekontNo", string.Empty);
                gridView.SetRowCellValue(indexNumbers[count], "ErpCheckBillNo", account.ErpCheckBillNo);
                gridView.RefreshRow(indexNumbers[count]);
                count++;
            }
        }
        #endregion
    }
}
