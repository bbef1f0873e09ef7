/*
 * Handles part of the account summary form. Picking a bank refills the account list with that
 * bank's IBANs. Context-menu actions mark the selected grid rows as non-transferable or
 * transferable again, store each new status and redraw the row. An editor check limits amount and
 * rate input, and a helper stores the grouping combo index as a setting.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using eLogoBanking.Common.ExternalTables;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Process;
using NAF.Plugin.UI;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {

        #region Events

        #region ComboBox Events

        /// <summary>
        /// Fires when the bank selection changes and narrows the account combo to IBANs whose
        /// BankName equals the chosen bank's text.
        /// </summary>
        private void bankSelectorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the text is empty the account list is left as it was.
            if (bankSelectorComboBox.Text != "")
            {
                accountSelectorComboBox.DataSource =
                    _accountInformationList.Where(x => x.BankName == bankSelectorComboBox.Text)
                        .Select(y => y.Iban)
                        .ToList();
                // Selects the first IBAN so an account is always chosen after a bank change.
                accountSelectorComboBox.SelectedIndex = 0;
            }
        }

        #endregion
        #region Utility Functions

        private void SaveTransactionsScreenSettings()
        {
            // Writes only when the stored value is absent or differs from the current index, so an
            // unchanged setting causes no database write. The index is stored as text, e.g. index
            // 2 is saved as "2".
            var dbComboIndex = _sydevioSettingsModels.Where(w => w.SettingKey == "TransactionAsGroupComboIndex")
                .FirstOrDefault();

            if (dbComboIndex == null || dbComboIndex.SettingValue != comboAsGrouping.SelectedIndex.ToString())
            {
                var model = new SydevioSettingsModel
                {
                    SettingKey = "TransactionAsGroupComboIndex",
                    SettingValue = comboAsGrouping.SelectedIndex.ToString()
                };

                ProcessHelper.SydevioSettingsTable.InsertUpdate(model);
            }
        }

        #endregion

        #region CheckBox Events

        private void ChcShowBalanceColumn_CheckedChanged(object sender, EventArgs e)
        {
            // The balance column's visibility follows the checkbox directly.
            colStringBalance.Visible = chcShowBalanceColumn.Checked;
        }

        #endregion

        #region MenuItemClick Events

        private void SetTransactionNonTransferableMenuItem_Click(object sender, EventArgs e)
        {
            var rowCountInt = 0;
            foreach (var i in gridView.GetSelectedRows())
            {
                var rowData = (DorlevelAccountSummaryData)gridView.GetRow(i);
                // Only rows with no ErpFicheNo that are not yet marked change, so the count covers
                // changed rows only.
                if (string.IsNullOrEmpty(rowData.ErpFicheNo) && rowData.IsNonTransferable == false)
                {
                    rowData.IsNonTransferable = true;
                    rowData.Status = EnumHelper.GetDescription(DataStatus.NonTransferable);
                    // Stores the new status under the row's UniqueId and VoucherType, then redraws
                    // the row so the grid shows the new Status text.
                    ProcessHelper.VoucherTypeTable.InsertTable(rowData.UniqueId, rowData.VoucherType, (int)DataStatus.NonTransferable);
                    gridView.RefreshRow(i);
                    rowCountInt++;
                }
            }
            // The message appears only when at least one selected row changed.
            if (rowCountInt != 0)
                InfoMessage.Show($"Seçilen {rowCountInt} adet kaydın durumu güncellenmiştir");
        }

        private void SetTransactionTransferableMenuItem_Click(object sender, EventArgs e)
        {
            var rowCountInt = 0;
            foreach (var i in gridView.GetSelectedRows())
            {
                var rowData = (DorlevelAccountSummaryData)gridView.GetRow(i);
                if (string.IsNullOrEmpty(rowData.ErpFicheNo) && rowData.IsNonTransferable == true)
                {
                    // The flag is cleared before the status is computed, because
                    // GetSummaryStatusText receives it and must see the row as transferable.
                    rowData.IsNonTransferable = false;

                    // Filled through the out argument with whatever GetSummaryStatusText reports
                    // as missing, then copied to the row.
                    var missingField = "";
                    rowData.Status = GetSummaryStatusText(rowData.VoucherType, rowData.ErpBankCode,
                        rowData.ErpCustomerCode, rowData.ErpCheckBillNo, rowData.AccountingCode,
                        rowData.ErpCreditCardNo, rowData.ErpSafeDepositCode, rowData.ProjectCode, rowData.PlasiyerCode,
                        rowData.MuhRefCode, out missingField, rowData.IsNonTransferable, rowData.OppositeCurrType, rowData.OppositeCurrAmount);

                    rowData.MissingField = missingField;

                    // The stored status is RecordFetched whatever text was computed for display.
                    ProcessHelper.VoucherTypeTable.InsertTable(rowData.UniqueId, rowData.VoucherType, (int)DataStatus.RecordFetched);
                    
                    gridView.RefreshRow(i);
                    rowCountInt++;
                }
            }
            if (rowCountInt != 0)
                InfoMessage.Show($"Seçilen {rowCountInt} adet kaydın durumu güncellenmiştir");
        }

        #endregion
        #region GridView Events

        private void gridView_ValidatingEditor(object sender,
            DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            // Only amount and rate edits are checked; they must be greater than zero and below 100.
            if (gridView.FocusedColumn.FieldName == "OppositeCurrAmount" || gridView.FocusedColumn.FieldName == "CurrencyRate")
            {
                var d = new decimal();
                // A value that is not a string becomes null after the cast, fails TryParse, and
                // gets the numeric-value error.
                if (!decimal.TryParse(e.Value as string, out d))
                {
                    e.Valid = false;
                    e.ErrorText = "Numeric değer giriniz.";
                }
                else if (d <= decimal.Zero)
                {
                    e.Valid = false;
                    e.ErrorText = "Değer 0 dan büyük olmalıdır.";
                }
                else if (d >= 100)
                {
                    e.Valid = false;
                    e.ErrorText = "Değer 100 den küçük olmalıdır.";
                }
                else
                {
                    // Counts fractional digits from the text of the fractional part. For
                    // 12.345678, d1 is 0.345678, its text is "0.345678", and dropping the first
                    // two characters leaves "345678". That is six digits, so the edit is rejected.
                    var d1 = d - decimal.Truncate(d);
                    if (d1 > 0 && d1.ToString().Length > 2)
                    {
                        var d2 = d1.ToString().Substring(2);
                        if (d2.Length > 5)
                        {
                            e.Valid = false;
                            e.ErrorText = "Ondalık kısım en fazla 5 basamak içerebilir.";
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Frees the designer components only on an explicit dispose, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
