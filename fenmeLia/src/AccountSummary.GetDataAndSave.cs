/*
 * Lets a user fetch bank account transactions for a date range, change the slip type of selected
 * grid rows, and create ERP vouchers from selected rows whose Status is Registrable.
 * GetDataButton_Click checks the date rules and the chosen account against ERP bank definitions,
 * then requests transactions and binds them to the grid. ChangeSlipType filters the selected rows,
 * passes them to a per-type change method, and then writes slip settings and currency values into
 * the rows flagged as changed. Cell edits recompute a row's Status and MissingField and refresh
 * the save button. SaveButton_Click either groups rows into one voucher per account, type and day
 * or hands them all to FisOlustur. All methods share gridView and address its cells by field-name
 * strings, which must match the grid's columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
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
        #region Task
        /// <summary>
        /// voucherType goes to the dialog and also decides whether "A" rows are skipped, but the
        /// type that is applied is the SlipType the dialog returns. Nothing happens unless the
        /// dialog answers Yes.
        /// </summary>
        async Task ChangeSlipType(TransactionVoucherType voucherType = TransactionVoucherType.HavaleEft)
        {
            var changeSlipTypeVM = ChangeSlipTypeForm.Show(voucherType);
            if (changeSlipTypeVM.DialogResult == DialogResult.Yes)
            {
                // The filter string is saved before the column filters are cleared and is put back
                // once every row has been updated.
                string gridColumnFilter = gridView.ActiveFilterString;
                gridView.ClearColumnsFilter();

                ProcessHelper.LoadingScreen.ShowScreen();
                // These two lists run in parallel: entry i of each refers to the same grid row.
                // The update loop below depends on them having the same order and length.
                List<DorlevelAccountSummaryData> accountSummaryData = new List<DorlevelAccountSummaryData>();
                List<int> accountSumIndexNumbers = new List<int>();
                foreach (int selectedIndex in gridView.GetSelectedRows())
                {
                    // GetRow returns the row's bound data object, so the change methods below act
                    // on the grid's own row objects.
                    DorlevelAccountSummaryData accountSummary = (DorlevelAccountSummaryData)gridView.GetRow(selectedIndex);
                    // Rows marked "A" are left out only when the voucherType argument is
                    // KrediKarti.
                    if (accountSummary.DebitOrCredit == "A" && voucherType == TransactionVoucherType.KrediKarti)
                        continue;

                    // Rows that already carry an ERP fiche number or are Registered are left
                    // untouched.
                    if (!string.IsNullOrEmpty(gridView.GetRowCellValue(selectedIndex, "ErpFicheNo").ToString()) || gridView.GetRowCellValue(selectedIndex, "Status").ToString()== DataStatus.Registered.GetDescription())
                        continue;

                    // Only rows that pass both checks are passed on, together with their row
                    // handles.
                    accountSummaryData.Add(accountSummary);
                    accountSumIndexNumbers.Add(selectedIndex);
                }

                // The switch uses the type chosen in the dialog, not the voucherType argument. A
                // SlipType with no case here leaves the rows as they are, and only some of the
                // branches are awaited.
                switch (changeSlipTypeVM.SlipType)
                {
                    case TransactionVoucherType.HavaleEft:
                        await ChangeSlipTypeToRemittalOrEft(accountSummaryData, accountSumIndexNumbers);
                        break;
                    case TransactionVoucherType.Virman:
                        await ChangeSlipTypeToVirement(accountSummaryData, accountSumIndexNumbers);
                        break;
                    case TransactionVoucherType.BankaTahsilatOdeme:
                        ChangeSlipTypeToBank(accountSummaryData, accountSumIndexNumbers);
                        break;
                    case TransactionVoucherType.Cek:
                        ChangeSlipTypeToCheckBill(accountSummaryData, accountSumIndexNumbers, TransactionVoucherType.Cek);
                        break;
                    case TransactionVoucherType.Senet:
                        ChangeSlipTypeToCheckBill(accountSummaryData, accountSumIndexNumbers, TransactionVoucherType.Senet);
                        break;
                    case TransactionVoucherType.KrediKarti:
                        ChangeSlipTypeToCreditCard(accountSummaryData, accountSumIndexNumbers, TransactionVoucherType.KrediKarti);
                        break;
                    case TransactionVoucherType.KasaTahsilatOdeme:
                        await ChangeSlipTypeToSafeDeposit(accountSummaryData, accountSumIndexNumbers, TransactionVoucherType.KasaTahsilatOdeme);
                        break;
                }

                // count indexes accountSumIndexNumbers in step with this loop. It is incremented
                // for every row, changed or not, so the two lists stay aligned.
                int count = 0;
                foreach (DorlevelAccountSummaryData account in accountSummaryData)
                {
                    // Only rows that a change method has flagged get new codes; other rows keep
                    // their cell values.
                    if (account.HasVoucherTypeChanged)
                    {
                        // Every code starts as an empty string, so when the chosen type has no
                        // SlipSettings entry, these cells are cleared.
                        string plasiyerCode = string.Empty;
                        string projectCode = string.Empty;
                        string muhRefCode = string.Empty;
                        string accountingCode = string.Empty;
                        string dekontSeriNo = string.Empty;
                        string creditCardNo = string.Empty;
                        string erpSafeDepositCode = string.Empty;
                        // Takes the first settings entry whose TransactionVoucherType equals the
                        // chosen SlipType as an int, or null if there is none.
                        SlipSettings slipSetting = _firmSettings.SlipSettings.Where(f => f.TransactionVoucherType == (int)changeSlipTypeVM.SlipType).FirstOrDefault();
                        if (slipSetting != null)
                        {
                            // The plasiyer code is looked up from the current account only when
                            // the setting asks for it and the row has a customer code. If the flag
                            // is set but ErpCustomerCode is empty, the setting's fixed
                            // PlasiyerCode is used instead.
                            if (slipSetting.IsPlasiyerCodeFromCurrentAccount && !string.IsNullOrEmpty(account.ErpCustomerCode))
                            {
                                plasiyerCode = ProcessHelper.GetPlasiyerCodeFromCurrentAccount(account.ErpCustomerCode);
                            }
                            else
                            {
                                plasiyerCode = slipSetting.PlasiyerCode;
                            }
                            projectCode = slipSetting.ProjectCode;
                            muhRefCode = slipSetting.AccountingReferenceCode;
                            accountingCode = slipSetting.AccountingCode;
                            dekontSeriNo = slipSetting.ReceiptSerialNo;
                            creditCardNo = slipSetting.CreditCardNo;
                            erpSafeDepositCode = slipSetting.SafeDepositCard;
                        }

                        // Cells are set by field name on the saved row handle, so a renamed grid
                        // column would stop these writes from landing.
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "PlasiyerCode", plasiyerCode);
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "MuhRefCode", muhRefCode);
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "ProjectCode", projectCode);
                        ((DorlevelAccountSummaryData)gridView.GetRow(accountSumIndexNumbers[count])).DekontSeriNo = dekontSeriNo;
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "AccountingCode", accountingCode);
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "ErpCreditCardNo", creditCardNo);
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "ErpSafeDepositCode", erpSafeDepositCode);

                        // The changed cells are refreshed so that the new values are shown at
                        // once.
                        gridView.RefreshRowCell(accountSumIndexNumbers[count], gridView.Columns["PlasiyerCode"]);
                        gridView.RefreshRowCell(accountSumIndexNumbers[count], gridView.Columns["MuhRefCode"]);
                        gridView.RefreshRowCell(accountSumIndexNumbers[count], gridView.Columns["ProjectCode"]);
                        gridView.RefreshRowCell(accountSumIndexNumbers[count], gridView.Columns["AccountingCode"]);
                        gridView.RefreshRowCell(accountSumIndexNumbers[count], gridView.Columns["ErpCreditCardNo"]);
                        gridView.RefreshRowCell(accountSumIndexNumbers[count], gridView.Columns["ErpSafeDepositCode"]);

                        //Yabancı Para Field'larının doldurulması
                        CurrencyKeys currencyValues = GetCurrencyValuesFromRow((DorlevelAccountSummaryData)gridView.GetRow(accountSumIndexNumbers[count]));
                        // The currency values come from the row after the codes above have been
                        // written, so they reflect the newly applied settings.
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "OppositeCurr", currencyValues.OppositeCurrencyName);
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "OppositeCurrType", currencyValues.OppositeCurrencyType);
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "OppositeCurrAmount", currencyValues.OppositeCurrencyAmount);
                        gridView.RefreshRowCell(accountSumIndexNumbers[count], gridView.Columns["OppositeCurr"]);
                        gridView.RefreshRowCell(accountSumIndexNumbers[count], gridView.Columns["OppositeCurrType"]);
                        gridView.RefreshRowCell(accountSumIndexNumbers[count], gridView.Columns["OppositeCurrAmount"]);
                        // CurrencyRate is overwritten only when CurrencyType is non-zero; with 0,
                        // the row keeps its existing rate.
                        if (currencyValues.CurrencyType != 0)
                        {
                            gridView.SetRowCellValue(accountSumIndexNumbers[count], "CurrencyRate", currencyValues.CurrencyAmount);
                            gridView.RefreshRowCell(accountSumIndexNumbers[count], gridView.Columns["CurrencyRate"]);
                        }
                    }
                    // Advanced outside the if, so the handle list stays in step with skipped rows
                    // as well.
                    count++;
                }
                // With an empty list both flags are true (0 == 0), so the full success message is
                // shown. For any type other than KrediKarti, both are false whenever the list has
                // rows.
                bool isAllCredit = accountSummaryData.FindAll(x => changeSlipTypeVM.SlipType == TransactionVoucherType.KrediKarti && x.DebitOrCredit == "B").Count == accountSummaryData.Count;
                // Example: the dialog was opened with HavaleEft and KrediKarti was chosen, giving
                // rows B, B, A. Then isAllCredit is 2 == 3, false, and isAllDebit is 1 == 3,
                // false, so the "Borç" message is shown. If the dialog was opened with KrediKarti,
                // "A" rows were already skipped, so isAllCredit is true.
                bool isAllDebit = accountSummaryData.FindAll(x => changeSlipTypeVM.SlipType == TransactionVoucherType.KrediKarti && x.DebitOrCredit == "A").Count == accountSummaryData.Count;
                string message = string.Empty;
                // With KrediKarti, an all-"A" list shows no message, and a mixed list reports
                // that only the "Borç" rows changed.
                if(changeSlipTypeVM.SlipType != TransactionVoucherType.KrediKarti || isAllCredit)
                    message = "Seçilen kayıtların fiş türü başarıyla değiştirilmiştir.";
                else if (isAllDebit)
                    message = string.Empty;
                else
                    message = "\"Borç\" durumunda olan kayıtların fiş türü başarıyla değiştirilmiştir.";

                // Restores the filter saved at the start, after all cell updates are done.
                gridView.ActiveFilterString = gridColumnFilter;
                // Passes null when there is no message, which is the all-"A" KrediKarti case;
                // otherwise the success text is passed.
                ProcessHelper.LoadingScreen.HideScreen(string.IsNullOrEmpty(message) ? null : message);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// A single IsNotBlank rule of type Critical is attached to both dtStart and dtEnd on
        /// dxValidationProvider1, so an empty value in either field fails validation.
        /// </summary>
        void SetInitialDateValidation()
        {
            ConditionValidationRule conditionValidationRule = new ConditionValidationRule();
            conditionValidationRule.ConditionOperator = ConditionOperator.IsNotBlank;

            conditionValidationRule.ErrorText = "Başlangıç ve bitiş tarihi girişi zorunludur.";
            conditionValidationRule.ErrorType = ErrorType.Critical;
            
            dxValidationProvider1.SetValidationRule(dtStart, conditionValidationRule);
            dxValidationProvider1.SetValidationRule(dtEnd, conditionValidationRule);
        }
        /// <summary>
        /// Builds a new rule from the current dates on each call and replaces the one on dtEnd. An
        /// error text is set only when the span is over 180 days. TotalDays counts fractions of a
        /// day: 1 Jan to 30 Jun of a non-leap year is 180 days and passes, while 1 Jan to 1 Jul is
        /// 181 and gets the text.
        /// </summary>
        void SetDateRangeValidationRule()
        {
            TimeSpan timeSpan = dtEnd.DateTime - dtStart.DateTime;
            DateRangeValidationRule dateRangeValidationRule = new DateRangeValidationRule();
            if (timeSpan.TotalDays > 180)
            {
                dateRangeValidationRule.ErrorText = "Başlangıç - bitiş tarih aralığı 6 aydan fazla seçilemez";
                dateRangeValidationRule.Value1 = dtStart.DateTime;
                dateRangeValidationRule.Value2 = dtEnd.DateTime;
                dxValidationProvider3.SetValidationRule(dtEnd, dateRangeValidationRule);
            }
            else
            {
                dateRangeValidationRule.ErrorText = "";
                dateRangeValidationRule.Value1 = dtStart.DateTime;
                dateRangeValidationRule.Value2 = dtEnd.DateTime;
                dxValidationProvider3.SetValidationRule(dtEnd, dateRangeValidationRule);
            }
        }
        /// <summary>
        /// All three providers must pass. Because &amp;&amp; short-circuits, later providers are
        /// not run once one of them fails.
        /// </summary>
        bool ValidateDateRangeRule()
        {
            if (dxValidationProvider1.Validate() && dxValidationProvider2.Validate() && dxValidationProvider3.Validate())
                return true;
            return false;
        }

        /// <summary>
        /// Maps a voucher type to a TRCODE filter fragment that starts with AND, so it must be
        /// appended after an existing WHERE condition. debitOrCredit matters only for HavaleEft,
        /// where any value other than "A", null included, gives TRCODE = 4. Unlisted types return
        /// an empty string.
        /// </summary>
        static string GetWhereCondition(int voucherType, string debitOrCredit)
        {
            switch ((TransactionVoucherType)voucherType)
            {
                case TransactionVoucherType.HavaleEft:
                    if (debitOrCredit == "A")
                        return "AND TRCODE = 3"; //Banka Giden
                    else
                        return "AND TRCODE = 4"; //Banka Gelen
                case TransactionVoucherType.Virman:
                    return "AND TRCODE = 2";
                case TransactionVoucherType.BankaTahsilatOdeme:
                    return "AND TRCODE = 1";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Adds every data row whose Status equals the Registrable description to the selection,
        /// without clearing earlier selections. Rows with a null Status are skipped through the ?.
        /// operator.
        /// </summary>
        private void SelectRegistrableData()
        {
            for (int i = 0; i < gridView.DataRowCount; i++)
            {
                if (gridView.GetRowCellValue(i, "Status")?.ToString() == DataStatus.Registrable.GetDescription())
                {
                    gridView.SelectRow(i);
                }
            }
        }
        /// <summary>
        /// Enables save as soon as one selected row is Registrable and stops at the first match.
        /// With no rows selected, the button is disabled.
        /// </summary>
        private void EnableSaveButton()
        {
            bool isEnabled = false;
            foreach (int selectedIndex in gridView.GetSelectedRows())
            {
                if (gridView.GetRowCellValue(selectedIndex, "Status").ToString() == DataStatus.Registrable.GetDescription())
                {
                    isEnabled = true;
                    break;
                }  
            }
            saveButton.Enabled = isEnabled;
        }
        /// <summary>
        /// The change-slip-type button is enabled exactly when at least one row is selected.
        /// </summary>
        private void EnableButtonIfSomethingSelected()
        {
            bool isEnabled = false;
            if (gridView.SelectedRowsCount > 0)
                isEnabled = true;

            changeSlipTypeButton.Enabled = isEnabled;
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Negative row handles, which DevExpress uses for non-data rows such as group rows, are
        /// ignored.
        /// </summary>
        private void GridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.RowHandle < 0)
                return;

            // Only edits to these nine code columns recompute the status. The Status and
            // MissingField writes below match none of them, so they do not run this block again.
            if (e.Column.FieldName == "ErpBankCode" || e.Column.FieldName == "ErpCustomerCode" || e.Column.FieldName == "ErpCheckBillNo"
                || e.Column.FieldName == "AccountingCode" || e.Column.FieldName == "ErpCreditCardNo" || e.Column.FieldName == "ErpSafeDepositCode"
                || e.Column.FieldName == "ProjectCode" || e.Column.FieldName == "PlasiyerCode" || e.Column.FieldName == "MuhRefCode")
            {
                // Reads every input for the status from the row's current cells. A null cell gives
                // 0 through Convert.ToInt32, and a rate that cannot be parsed leaves currencyRate
                // at 0.
                int typeCode = Convert.ToInt32(gridView.GetRowCellValue(e.RowHandle, "VoucherType"));
                string bankCode = gridView.GetRowCellValue(e.RowHandle, "ErpBankCode")?.ToString();
                string accountCode = gridView.GetRowCellValue(e.RowHandle, "ErpCustomerCode")?.ToString();
                string checkNo = gridView.GetRowCellValue(e.RowHandle, "ErpCheckBillNo")?.ToString();
                string accountingCode = gridView.GetRowCellValue(e.RowHandle, "AccountingCode")?.ToString();
                string ccNo = gridView.GetRowCellValue(e.RowHandle, "ErpCreditCardNo")?.ToString();
                string sdCode = gridView.GetRowCellValue(e.RowHandle, "ErpSafeDepositCode")?.ToString();
                string erpProjectCode = gridView.GetRowCellValue(e.RowHandle, "ProjectCode")?.ToString();
                string erpPlasiyerCode = gridView.GetRowCellValue(e.RowHandle, "PlasiyerCode")?.ToString();
                string erpMuhRefCode = gridView.GetRowCellValue(e.RowHandle, "MuhRefCode")?.ToString();
                int currencyType = Convert.ToInt32(gridView.GetRowCellValue(e.RowHandle, "OppositeCurrType")?.ToString());
                double currencyRate = 0;
                double.TryParse(gridView.GetRowCellValue(e.RowHandle, "OppositeCurrAmount")?.ToString(), out currencyRate);

                // Filled through the out parameter of GetSummaryStatusText and then stored in the
                // row's MissingField cell.
                string missingField = "";
                // True when VoucherTypeTable holds NonTransferable for this row's UniqueId.
                bool isNonTransferable = ProcessHelper.VoucherTypeTable.GetVoucherStatus(((DorlevelAccountSummaryData)gridView.GetRow(e.RowHandle)).UniqueId) == (int)DataStatus.NonTransferable;
                // Status is recomputed from all the codes, not only the edited one, followed by
                // EnableSaveButton because the row may have just become Registrable.
                gridView.SetRowCellValue(e.RowHandle, "Status", GetSummaryStatusText(typeCode, bankCode, accountCode, checkNo, accountingCode, ccNo, sdCode, erpProjectCode,erpPlasiyerCode,erpMuhRefCode, out missingField, isNonTransferable, currencyType, currencyRate));
                gridView.SetRowCellValue(e.RowHandle, "MissingField", missingField);
                EnableSaveButton();
            }
        }
        /// <summary>
        /// IsHeaderClicked is true when the view is not in its default state after the click, and
        /// false otherwise.
        /// </summary>
        private void GridView_Click(object sender, EventArgs e)
        {
            if (!gridView.IsDefaultState)
                IsHeaderClicked = true;
            else
                IsHeaderClicked = false;
        }

        /// <summary>
        /// Steps run in order: date rules, account lookup, ERP account check, column visibility,
        /// then the request. Any failed step returns before the loading screen is shown, except for
        /// an empty response.
        /// </summary>
        private async void GetDataButton_Click(object sender, EventArgs e)
        {
            SetDateRangeValidationRule();
            if (!ValidateDateRangeRule())
                return;
            // First requires an entry whose Iban and BankName match the two combo box texts
            // exactly; with no match it throws.
            _accountInfo = _accountInformationList.First(x => x.Iban == accountSelectorComboBox.Text && x.BankName == bankSelectorComboBox.Text);
            // The ERP check runs only when both BankCode and AccountId differ from "0".
            if (_accountInfo.BankCode != "0" && _accountInfo.AccountId != "0")
            {
                bool resultAccountNo = ProcessHelper.ControlAccountNo(_accountInfo.AccountNo, _accountInfo.Currency);
                bool resultIban = ProcessHelper.ControlIban(_accountInfo.Iban, _accountInfo.Currency);

                // Stops only when both checks fail. Example: if the IBAN is found but the account
                // number is not, resultIban is true, so processing continues.
                if (resultIban == resultAccountNo && !resultIban)
                {
                    InfoMessage.Show("Seçmiş olduğunuz hesaba ait IBAN veya Hesap Numarası tanımı ERP banka hesapları arasında bulunamamıştır. Banka hesap kartlarını kontrolü sonrasında işleminize devam edebilirsiniz.");
                    return;
                }
            }
            if (_accountInfo.BankCode == "0" || _accountInfo.AccountId == "0")
            {
                // For accounts with "0" codes, the bank name and IBAN columns are shown, both at
                // visible index 2.
                colAccountBankName.Visible = colAccountIban.Visible = true;
                colAccountBankName.VisibleIndex = colAccountIban.VisibleIndex = 2;
            }
            else
            {
                colAccountBankName.Visible = colAccountIban.Visible = false;
            }

            ProcessHelper.LoadingScreen.ShowScreen();

            // The request object is a field reused between calls; its dates are sent as yyyy-MM-dd
            // strings.
            _bankAccountTransactionRequest.StartDate = dtStart.DateTime.ToString("yyyy-MM-dd");
            _bankAccountTransactionRequest.EndDate = dtEnd.DateTime.ToString("yyyy-MM-dd");
            _bankAccountTransactionRequest.Iban = _accountInfo.Iban;
            _bankAccountTransactionRequest.AccountId = _accountInfo.AccountId;
            _bankAccountTransactionRequest.BankId = _accountInfo.BankId;

            _bankAccountTransactionResponse = await ProcessHelper.GetBankAccountTransactionsAsync(_bankAccountTransactionRequest);
            // A null response or null Data hides the loading screen before the message, so the
            // screen does not stay open.
            if (_bankAccountTransactionResponse == null || _bankAccountTransactionResponse?.Data == null)
            {
                ProcessHelper.LoadingScreen.HideScreen();
                InfoMessage.Show("İşleminizi gerçekleştiremiyoruz. Lütfen daha sonra tekrar deneyiniz. ");
                return;
            }

            BindDataToTable(_bankAccountTransactionResponse);
            ProcessHelper.LoadingScreen.HideScreen();
        }

        /// <summary>
        /// Only selected rows in Registrable state are saved, after the user confirms with Yes.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            if (gridView.SelectedRowsCount == 0)
                return;

            DialogResult dialogResult = InfoMessage.Show("Sadece Kaydedilebilir durumdaki kayıtlar için işlem yapılacaktır. Onaylıyor musunuz?", MessageBoxButtons.YesNo);
            if (dialogResult != DialogResult.Yes)
                return;
            else
            {
                int succCount = 0;
                List<DorlevelAccountSummaryData> accountSumData = new List<DorlevelAccountSummaryData>();
                foreach (int selectedIndex in gridView.GetSelectedRows())
                {
                    DorlevelAccountSummaryData accountData = ((DorlevelAccountSummaryData)gridView.GetRow(selectedIndex));
                    if (accountData.Status == DataStatus.Registrable.GetDescription())
                    {
                        // The grid row handle is stored on the data object so that results can be
                        // written back to the correct row.
                        accountData.SelectedIndex = selectedIndex;
                        accountSumData.Add(accountData);
                    }
                }
                if (accountSumData.Count == 0)
                {
                    InfoMessage.Show("Kaydedilebilir kayıt bulunamadı, işlemleri kontrol ediniz.");
                }
                else
                {
                    // Index 0 of comboAsGrouping turns on grouping; any other index sends every
                    // row to FisOlustur one by one.
                    if (comboAsGrouping.SelectedIndex == 0)
                    {
                        // Only BankaTahsilatOdeme rows and KrediKarti rows marked "B" are grouped, giving
                        // one voucher per account, type and calendar day. Example: three
                        // BankaTahsilatOdeme rows on one account at 09:00, 11:30 and 16:00 of the same day
                        // form one group, and a fourth row on the next day forms another.
                        var groupedList = accountSumData
                            .Where(w=> w.VoucherType == (int)TransactionVoucherType.BankaTahsilatOdeme || (w.VoucherType == (int)TransactionVoucherType.KrediKarti && w.DebitOrCredit == "B"))
                            .GroupBy(g => new { g.AccountId, g.VoucherType, g.Date.Date})
                            .Select(s => new { s.Key.VoucherType, Datas = s.ToList() })
                            .ToList();

                        // Holds the return of BankaBorcAlacakFisiOlustur for the current group.
                        string bankToBankErpProcessNo = string.Empty;
                        foreach (var multiItem in groupedList)
                        {
                            // BeforeSave runs on each row until one returns text. The rows after
                            // it are not checked, and that text blocks the whole group.
                            string beforeProcessText = string.Empty;
                            foreach (DorlevelAccountSummaryData account in multiItem.Datas)
                            {
                                //Kaydedilmeden önce yapılması gerekenler işlemlerin sonucu
                                beforeProcessText = BeforeSave(account);
                                if (!string.IsNullOrEmpty(beforeProcessText))
                                    break;
                            }

                            if (string.IsNullOrEmpty(beforeProcessText))
                            {
                                // The whole group goes into one call. An empty return leads to
                                // AfterSave and counts each row as a success; a non-empty return
                                // is written into every row's TransactionResult.
                                bankToBankErpProcessNo = ProcessHelper.BankaBorcAlacakFisiOlustur(multiItem.Datas);

                                if (string.IsNullOrEmpty(bankToBankErpProcessNo))
                                {
                                    // The default description is "<bank name> / <type
                                    // description>" taken from the first row. It is replaced by
                                    // the shared Description only when all rows have the same
                                    // non-empty text: "Kira", "Kira" gives "Kira", while "Kira",
                                    // "" keeps the default.
                                    string uniqueDescription = multiItem.Datas.FirstOrDefault().AccountBankName + " / " + ((TransactionVoucherType)multiItem.Datas.FirstOrDefault().VoucherType).GetDescription();

                                    if (multiItem.Datas.Any(a => !string.IsNullOrEmpty(a.Description)) && multiItem.Datas.GroupBy(g => g.Description).Count() == 1)
                                        uniqueDescription = multiItem.Datas.FirstOrDefault().Description;

                                    foreach (DorlevelAccountSummaryData account in multiItem.Datas)
                                    {
                                        AfterSave(account, uniqueDescription);//Kaydedildikten sonra yapılması gerekenler
                                        succCount++;
                                    }
                                }
                                else
                                {
                                    foreach (DorlevelAccountSummaryData account in multiItem.Datas)
                                    {
                                        gridView.SetRowCellValue(account.SelectedIndex, "TransactionResult", bankToBankErpProcessNo);
                                    }
                                }
                            }
                            else
                            {
                                foreach (DorlevelAccountSummaryData account in multiItem.Datas)
                                {
                                    // Every row in a group that BeforeSave rejected gets the same
                                    // text, not only the row that failed.
                                    gridView.SetRowCellValue(account.SelectedIndex, "TransactionResult", beforeProcessText);
                                }
                            }
                        }

                        // Grouped rows, including those in failed groups, are removed so that
                        // FisOlustur only handles the remaining types and the grouped rows are not
                        // tried again.
                        accountSumData.RemoveAll(w => w.VoucherType == (int)TransactionVoucherType.BankaTahsilatOdeme || (w.VoucherType == (int)TransactionVoucherType.KrediKarti && w.DebitOrCredit == "B"));
                        succCount += FisOlustur(accountSumData);
                    }
                    else
                    {
                        succCount += FisOlustur(accountSumData);
                    }

                    // One success is enough for the completion message. With none, the failure
                    // message is shown unless dialogVirmanNo is set.
                    if (succCount > 0)
                    {
                        InfoMessage.Show("Hesap ekstresi kayıtlarına ait fiş oluşturma süreci tamamlandı. Oluşturulan fişlere Hesap Ekstresi ekranından Sağ click - Fiş incele işlemiyle ulaşabilirsiniz.");
                    }
                    else
                    {
                        if(!dialogVirmanNo)
                            InfoMessage.Show("Hesap ekstresi kayıtlarına ait fiş oluşturulamadı. Lütfen hataları kontrol ediniz.");
                    }
                }
            }
        }
        #endregion
    }
}
