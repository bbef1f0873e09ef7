/*
 * Posts account-summary lines as ERP vouchers and keeps the grid rows in step with the outcome.
 * FisOlustur takes each line through BeforeSave for validation, then sends it to the ProcessHelper
 * creator for its voucher type. A clean result goes to AfterSave, which writes the fiche number,
 * status and explanation back to the row; any message goes into the row's TransactionResult cell
 * instead. For Virman lines it first looks for matching transfers and can ask the user before
 * posting again, recording the answer in the shared dialogVirmanNo field. The context-menu
 * handlers open posted slips and bulk-assign customer or bank codes to selected grid rows,
 * recomputing their opposite-currency values.
 */
namespace fenmeLia
{
    #region

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;

    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;

    using eLogoBanking.Common.Models;
    using eLogoBanking.Common.Models.Enums;
    using eLogoBanking.Common.Utility;

    using fenmeLia.LogoApp;
    using fenmeLia.LogoApp.Enums;
    using fenmeLia.Models;
    using fenmeLia.Process;

    #endregion

    public partial class AccountSummary
    {
        /// <summary>
        /// Returns how many lines passed validation, were created without an error message and were
        /// not declined at the duplicate prompt. For example, with three lines where one fails
        /// BeforeSave and one gets a "No" answer, the result is 1. SelectedIndex on each line is
        /// used as its grid row handle for every cell write.
        /// </summary>
        private int FisOlustur(List<DorlevelAccountSummaryData> accountSummaryItems)
        {
            var errorMessage = string.Empty;
            var successCount = 0;
            foreach (var accountSummaryItem in accountSummaryItems)
            {
                // These are reset for every line, so a "No" answer or an error on one line does
                // not hold back or mark the lines after it.
                dialogVirmanNo = false;
                errorMessage = string.Empty;
                // An empty string means every rule passed; any other text is shown in the row at
                // the bottom of the loop and nothing is posted for that line.
                var beforeSaveText = BeforeSave(accountSummaryItem);
                if (string.IsNullOrEmpty(beforeSaveText))
                {
                    if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.HavaleEft || accountSummaryItem.VoucherType == (int)TransactionVoucherType.Virman) //Havale/Eft veya Virman
                    {
                        // A manually chosen customer code updates the customer card before the
                        // voucher is created. A manual bank code is handled only after a
                        // successful save, in AfterSave.
                        if (accountSummaryItem.CustomerCodeManual)
                            ProcessHelper.UpdateCustomerCard(accountSummaryItem);

                        if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Virman)//Virman
                        {
                            // The date is formatted as a midnight timestamp string, and that same
                            // string keys both transfer queries and the duplicate count.
                            var tarih = accountSummaryItem.Date.ToString("yyyy-MM-dd 00:00:00.000");
                            var debitOrCredit = accountSummaryItem.DebitOrCredit;
                            // For the "B" side, this drops the first character of the amount's
                            // text, which is the minus sign of a negative amount: -1250.5 becomes
                            // "1250.5" and then 1250.5. Other sides keep Amount as it is.
                            var tutar = debitOrCredit == "B" ? Convert.ToDouble(accountSummaryItem.Amount.ToString().Remove(0, 1)) : accountSummaryItem.Amount;
                            // Enum.Parse throws when Currency is not a CurrencyType name, so an
                            // unknown currency code stops the whole loop rather than just this
                            // line.
                            var doviz = ProcessHelper.GetDorlevelCurrencyNumber(
                                (int)(CurrencyType)Enum.Parse(typeof(CurrencyType), accountSummaryItem.Currency));
                            // tutar1 is the amount used for lookups. It stays equal to tutar for
                            // TL/TRY lines and is replaced by the converted local amount
                            // otherwise.
                            var tutar1 = tutar;
                            var bankCard = ProcessHelper.GetBnkHesSabitDetailFromBankCode(accountSummaryItem.ErpBankCode);
                            var hesap = ProcessHelper.GetErpFromBnkDebt(accountSummaryItem.DebtorIban);
                            if (accountSummaryItem.Currency != "TL" && accountSummaryItem.Currency != "TRY")
                            {
                                // First throws if no entry in DorlevelCurrencyTypes has this
                                // currency as its value.
                                var dovizKey =
                                    Constant.DorlevelCurrencyTypes
                                        .First(p => p.Value == accountSummaryItem.Currency).Key;
                                var dovizExchange = ProcessHelper.GetDorlevelCurrencyNumber(dovizKey);
                                var rate = GetCurrencyValue(accountSummaryItem.Date, dovizExchange, out _);
                                // The rate is taken for the line's own date and the product is
                                // rounded to two decimals, so 100 units at a rate of 32.4567 gives
                                // 3245.67.
                                tutar1 = Math.Round(tutar * rate, 2);
                            }

                            var checkTransferList = new List<DorlevelCheckTransferModel>();
                            var listDorlevelTransferModels = new List<DorlevelTransferModel>();
                            var index = 0;
                            // Builds exactly two queries with the same date and amount: the first
                            // uses the bank card's currency type, the second the line's currency
                            // number.
                            for (; index < 2; index++)
                            {
                                if (index == 0)
                                {
                                    listDorlevelTransferModels.Add(new DorlevelTransferModel { Date = tarih, Amount = tutar1, Curr = bankCard.DovizTipi });
                                }
                                else if (index == 1)
                                {
                                    listDorlevelTransferModels.Add(new DorlevelTransferModel { Date = tarih, Amount = tutar1, Curr = doviz });
                                }
                            }

                            // Each query adds to checkTransferList, so the check below sees the
                            // transfers found in either currency.
                            foreach (var item in listDorlevelTransferModels)
                            {
                                checkTransferList.AddRange(ProcessHelper.DorlevelGetTransferList(item.Date, item.Amount, item.Curr));
                            }

                            if (checkTransferList != null && checkTransferList.Count > 0)
                            {
                                // The count gets both currency numbers, the side, the ERP bank
                                // code and the ERP account resolved from the debtor IBAN.
                                var exist = ProcessHelper.DorlevelCheckTransferList(tarih,
                                    tutar1,
                                    doviz,
                                    bankCard.DovizTipi,
                                    debitOrCredit,
                                    accountSummaryItem.ErpBankCode,
                                    hesap);

                                // The user is asked only when the count is above one. A count of 0
                                // or 1 posts the voucher directly, as does an empty candidate
                                // list.
                                if (exist > 1)
                                {
                                    var message = "{0} tarihinde {1} {2}'lik fiş daha önce oluşturulmuştur. Tekrar Oluşturmak istediğinize emin misiniz ?";
                                    // The message shows the original Amount, not tutar, formatted
                                    // with a comma decimal and dot grouping: 1234567.8 appears as
                                    // "1.234.567,80".
                                    var strMessage = string.Format(
                                        message,
                                        accountSummaryItem.Date.ToShortDateString(),
                                        accountSummaryItem.Amount.ToString("#,##0.00", new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = "." }),
                                        accountSummaryItem.Currency);
                                    var resultDialog = InfoMessage.Show(strMessage,
                                                                    MessageBoxButtons.YesNo);
                                    if (resultDialog == DialogResult.Yes)
                                    {
                                        dialogVirmanNo = false;
                                        errorMessage = ProcessHelper.HavaleEftVirmanFisiOlustur(accountSummaryItem);
                                    }
                                    else
                                    {
                                        // On "No" the line is marked non-transferable in memory
                                        // and in VoucherTypeTable, and the row is refreshed.
                                        // Setting the flag makes the success test below fail, so
                                        // the empty errorMessage is written into TransactionResult
                                        // and the line is not counted.
                                        dialogVirmanNo = true;
                                        accountSummaryItem.IsNonTransferable = true;
                                        accountSummaryItem.Status = EnumHelper.GetDescription(DataStatus.NonTransferable);
                                        ProcessHelper.VoucherTypeTable.InsertTable(accountSummaryItem.UniqueId, accountSummaryItem.VoucherType, (int)DataStatus.NonTransferable);

                                        gridView.RefreshRow(accountSummaryItem.SelectedIndex);

                                    }
                                }
                                else
                                {
                                    dialogVirmanNo = false;
                                    errorMessage = ProcessHelper.HavaleEftVirmanFisiOlustur(accountSummaryItem);
                                }

                            }
                            else
                            {
                                dialogVirmanNo = false;
                                errorMessage = ProcessHelper.HavaleEftVirmanFisiOlustur(accountSummaryItem);
                            }
                        }
                        else
                        {
                            dialogVirmanNo = false;
                            errorMessage = ProcessHelper.HavaleEftVirmanFisiOlustur(accountSummaryItem);
                        }
                    }
                    else if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.BankaTahsilatOdeme || accountSummaryItem.VoucherType == (int)TransactionVoucherType.KrediKarti) // Banka Tahsilat/Ödeme
                    {
                        // Bank collection/payment and credit-card lines share one creator that
                        // takes a list, so the single line is wrapped in a one-element list.
                        errorMessage = ProcessHelper.BankaBorcAlacakFisiOlustur(new List<DorlevelAccountSummaryData> { accountSummaryItem });
                    }
                    else if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Cek || accountSummaryItem.VoucherType == (int)TransactionVoucherType.Senet) // Çek, Senet Fişi
                    {
                        errorMessage = ProcessHelper.CekSenetFisiOlustur(accountSummaryItem);
                    }
                    else if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.KasaTahsilatOdeme)
                    {
                        errorMessage = ProcessHelper.KasaFisiOlustur(accountSummaryItem);
                    }

                    // Both conditions are needed: a creator may return no error while the user
                    // still declined a duplicate Virman.
                    if (string.IsNullOrEmpty(errorMessage) && !dialogVirmanNo)
                    {
                        AfterSave(accountSummaryItem);
                        successCount += 1;
                    }
                    else
                    {
                        // Receives the creator's error text. It is empty when the only reason for
                        // failing was a declined duplicate prompt.
                        gridView.SetRowCellValue(accountSummaryItem.SelectedIndex, "TransactionResult", errorMessage);
                    }
                }
                else
                {
                    gridView.SetRowCellValue(accountSummaryItem.SelectedIndex, "TransactionResult", beforeSaveText);
                }
            }

            return successCount;
        }

        /// <summary>
        /// Runs only after a voucher was created. It finds the new fiche number by UniqueId,
        /// adjusts type-specific data and then writes the number, the result text, the Registered
        /// status and the explanation into the row. The optional genelAciklama is used only when
        /// the line has no GeneralExplanation of its own.
        /// </summary>
        private void AfterSave(DorlevelAccountSummaryData accountSummaryItem, string genelAciklama = null)
        {
            // The voucher type is recorded with Registered status only when the user changed it on
            // this line.
            if (accountSummaryItem.HasVoucherTypeChanged)
                ProcessHelper.VoucherTypeTable.InsertTable(
                    accountSummaryItem.UniqueId,
                    accountSummaryItem.VoucherType,
                    (int)DataStatus.Registered);

            // The fiche number is looked up by UniqueId, voucher type and side, so this must run
            // after the creator has stored the voucher.
            accountSummaryItem.ErpFicheNo = ProcessHelper.GetFicheNoByUniqueId(
                accountSummaryItem.UniqueId,
                (TransactionVoucherType)accountSummaryItem.VoucherType,
                accountSummaryItem.DebitOrCredit);

            // For check and bill vouchers, the row's code columns are overwritten with the values
            // read back from the stored check/bill records.
            if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Cek || accountSummaryItem.VoucherType == (int)TransactionVoucherType.Senet)
            {
                SetCheckBillColumns(
                    accountSummaryItem.UniqueId,
                    accountSummaryItem.SelectedIndex,
                    accountSummaryItem.DebitOrCredit,
                    accountSummaryItem.VoucherType);
            }

            if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.HavaleEft || accountSummaryItem.VoucherType == (int)TransactionVoucherType.Virman)
            {
                if (accountSummaryItem.BankCodeManual)
                    ProcessHelper.UpdateBankCard(accountSummaryItem);
            }

            gridView.SetRowCellValue(
                accountSummaryItem.SelectedIndex,
                "ErpFicheNo",
                accountSummaryItem.ErpFicheNo);

            gridView.SetRowCellValue(
                accountSummaryItem.SelectedIndex,
                "TransactionResult",
                "Aktarım Yapıldı");

            gridView.SetRowCellValue(
                accountSummaryItem.SelectedIndex,
                "Status",
                EnumHelper.GetDescription(DataStatus.Registered));

            // Explanation precedence is the line's GeneralExplanation, then the argument, then
            // Description. With the first two empty or null, Description is written.
            if (!string.IsNullOrEmpty(accountSummaryItem.GeneralExplanation))
                genelAciklama = accountSummaryItem.GeneralExplanation;
            else if (string.IsNullOrEmpty(genelAciklama))
                genelAciklama = accountSummaryItem.Description;

            gridView.SetRowCellValue(
                accountSummaryItem.SelectedIndex,
                "GeneralExplanation",
                genelAciklama);
        }

        /// <summary>
        /// Returns the message of the first rule the line breaks, checked in this order: bank
        /// account code, visible-column requirements for types other than check and bill, required
        /// ERP fields per type, then credit-card slip settings. It returns an empty string when all
        /// rules pass.
        /// </summary>
        private string BeforeSave(DorlevelAccountSummaryData accountSummaryItem)
        {
            if (string.IsNullOrEmpty(accountSummaryItem.NetHesCode))
            {
                return "Banka Hesap Kodu bulunamadı. Banka Hesap Kayıtlarında " + accountSummaryItem.AccountIban + " iban nolu hesabı kontrol ediniz.";
            }

            // The first slip setting for this voucher type, or null. It is used only in the
            // credit-card block, where null makes every setting-based check pass.
            var fSet = _firmSettings.SlipSettings.Where(f => f.TransactionVoucherType == accountSummaryItem.VoucherType).FirstOrDefault();

            #region Çek/Senet

            if (accountSummaryItem.VoucherType != (int)TransactionVoucherType.Cek && accountSummaryItem.VoucherType != (int)TransactionVoucherType.Senet)
            {
                // Column visibility is the switch here: a visible project, accounting-reference or
                // plasiyer column makes that code required on every line except check and bill
                // lines.
                if (colProjectCode.Visible && string.IsNullOrEmpty(accountSummaryItem.ProjectCode))
                {
                    return "Proje uygulaması açık olduğundan, her kayıt için proje kodu seçimi zorunludur!";
                }

                if (colMuhRefCode.Visible && string.IsNullOrEmpty(accountSummaryItem.MuhRefCode))
                {
                    return "Muhasebe uygulaması açık olduğundan, her kayıt için muhasebe referans kodu seçimi zorunludur!";
                }

                if (colPlasiyerCode.Visible && string.IsNullOrEmpty(accountSummaryItem.PlasiyerCode))
                {
                    return "Plasiyer uygulaması açık olduğundan, her kayıt için plasiyer kodu seçimi zorunludur!";
                }
            }

            #endregion

            // A HavaleEft line needs at least one of the two codes; an empty customer code is fine
            // when a bank code is set.
            if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.HavaleEft && string.IsNullOrEmpty(accountSummaryItem.ErpCustomerCode) && string.IsNullOrEmpty(accountSummaryItem.ErpBankCode))
            {
                return "ERP Cari Hesap bilgisi veya ERP Banka Kodu bilgisi zorunludur.";
            }

            if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Virman && string.IsNullOrEmpty(accountSummaryItem.ErpBankCode))
            {
                return "ERP Banka Kodu bilgisi zorunludur.";
            }
            if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.BankaTahsilatOdeme && string.IsNullOrEmpty(accountSummaryItem.AccountingCode))
            {
                return "ERP Muhasebe Kodu bilgisi zorunludur.";
            }
            // Dekont series number is required for bank collection/payment, check, bill and
            // credit-card lines, but not for HavaleEft, Virman or cash lines.
            if ((accountSummaryItem.VoucherType == (int)TransactionVoucherType.BankaTahsilatOdeme || accountSummaryItem.VoucherType == (int)TransactionVoucherType.Cek || accountSummaryItem.VoucherType == (int)TransactionVoucherType.Senet || accountSummaryItem.VoucherType == (int)TransactionVoucherType.KrediKarti)
                && string.IsNullOrEmpty(accountSummaryItem.DekontSeriNo))
            {
                return "Dekont Seri No bilgisi zorunludur. Lütfen Online Hesap Özeti Uygulaması -> Ayarlar -> Fiş Ayarları ekranından doldurunuz.";
            }
            if ((accountSummaryItem.VoucherType == (int)TransactionVoucherType.Cek || accountSummaryItem.VoucherType == (int)TransactionVoucherType.Senet)
                && string.IsNullOrEmpty(accountSummaryItem.ErpCheckBillNo))
            {
                return "ERP Çek/Senet No bilgisi zorunludur.";
            }

            #region Sayısal POS İade Muhasebe-Plasiyer-Proje kodu kontrolü

            // Credit-card lines have a second set of checks driven by slip settings rather than
            // column visibility. A non-empty code in the setting makes the matching code on the
            // line required, and these run after the visibility checks above have already passed.
            if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.KrediKarti)
            {
                if (!string.IsNullOrEmpty(fSet?.AccountingReferenceCode))
                {
                    if (string.IsNullOrEmpty(accountSummaryItem?.MuhRefCode))
                    {
                        return "Muhasebe uygulaması açık olduğundan, her kayıt için muhasebe referans kodu seçimi zorunludur!";
                    }
                }

                if (!string.IsNullOrEmpty(fSet?.PlasiyerCode))
                {
                    if (string.IsNullOrEmpty(accountSummaryItem?.PlasiyerCode))
                    {
                        return "Plasiyer uygulaması açık olduğundan, her kayıt için plasiyer kodu seçimi zorunludur!.";
                    }
                }

                if (!string.IsNullOrEmpty(fSet?.ProjectCode))
                {
                    if (string.IsNullOrEmpty(accountSummaryItem?.ProjectCode))
                    {
                        return "Proje uygulaması açık olduğundan, her kayıt için proje kodu seçimi zorunludur!";
                    }
                }
            }

            #endregion

            return string.Empty;
        }

        /// <summary>
        /// Chooses the check/bill table from the voucher type and side: "Credit", "Alacak" or "A"
        /// selects the received table and any other side the given table. The default of 1 stays
        /// only when the type is neither check nor bill.
        /// </summary>
        private void SetCheckBillColumns(
            string uniqueId,
            int selectedIndex,
            string debitOrCredit,
            int voucherType)
        {
            var checkBillTableType = 1;
            if (voucherType == (int)TransactionVoucherType.Cek)
            {
                checkBillTableType = debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A"
                    ? (int)CheckBillTableType.AlinanCek
                    : (int)CheckBillTableType.VerilenCek;
            }

            if (voucherType == (int)TransactionVoucherType.Senet)
            {
                checkBillTableType = debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A"
                    ? (int)CheckBillTableType.AlinanSenet
                    : (int)CheckBillTableType.VerilenSenet;
            }

            // Received records fill ErpBankCode from VirmanHesapKodu and ErpCustomerCode from
            // BorcCariKodu; given records use BankaKodu and ScVerilenK. Each column joins its
            // distinct values with ";", so codes B1, B1, B2 become "B1;B2".
            var checkBill = ProcessHelper.GetCheckBillDekontFromTable(uniqueId, checkBillTableType);
            gridView.SetRowCellValue(selectedIndex,
                "ErpBankCode",
                checkBillTableType == (int)CheckBillTableType.AlinanCek || checkBillTableType == (int)CheckBillTableType.AlinanSenet
                    ? string.Join(";", checkBill.Select(s => s.VirmanHesapKodu).Distinct().ToList())
                    : string.Join(";", checkBill.Select(s => s.BankaKodu).Distinct().ToList()));
            gridView.SetRowCellValue(selectedIndex,
                "ErpCustomerCode",
                checkBillTableType == (int)CheckBillTableType.AlinanCek || checkBillTableType == (int)CheckBillTableType.AlinanSenet
                    ? string.Join(";", checkBill.Select(s => s.BorcCariKodu).Distinct().ToList())
                    : string.Join(";", checkBill.Select(s => s.ScVerilenK).Distinct().ToList()));
            gridView.SetRowCellValue(selectedIndex,
                "PlasiyerCode",
                string.Join(";", checkBill.Select(s => s.PlasiyerCode).Distinct().ToList()));
            gridView.SetRowCellValue(selectedIndex,
                "ProjectCode",
                string.Join(";", checkBill.Select(s => s.ProjectCode).Distinct().ToList()));
            gridView.SetRowCellValue(selectedIndex,
                "MuhRefCode",
                string.Join(";", checkBill.Select(s => s.MuhRefCode).Distinct().ToList()));
        }

        /// <summary>
        /// Does nothing when the focused row has no fiche number yet. This handler passes false to
        /// OpenErpSlip and the next one passes true; that flag is the only difference between them.
        /// </summary>
        private void fisInceleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var row = (DorlevelAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
            if (!string.IsNullOrEmpty(row.ErpFicheNo))
                ProcessHelper.OpenErpSlip(row, false);
        }

        private void fisDegistirToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var row = (DorlevelAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
            if (!string.IsNullOrEmpty(row.ErpFicheNo))
                ProcessHelper.OpenErpSlip(row, true);
        }

        /// <summary>
        /// Asks for one customer code and applies it only to selected HavaleEft rows, silently
        /// skipping rows of other types. An empty lookup result changes nothing and shows no
        /// message.
        /// </summary>
        private void setAllCustomerCodeMenuItem_Click(object sender, EventArgs e)
        {
            var cariKod = ProcessHelper.GetErpCustomerCodeFromLookUp();
            if (!string.IsNullOrEmpty(cariKod))
            {
                foreach (var rowHandle in gridView.GetSelectedRows())
                {
                    var voucherType = Convert.ToInt32(gridView.GetRowCellValue(rowHandle, "VoucherType"));
                    var row = (DorlevelAccountSummaryData)gridView.GetRow(rowHandle);
                    // Setting a customer code clears the bank code and plasiyer and marks the code
                    // as manual, so FisOlustur updates the customer card before posting this row.
                    if (voucherType == (int)TransactionVoucherType.HavaleEft)
                    {
                        gridView.SetRowCellValue(rowHandle, "ErpCustomerCode", cariKod);
                        gridView.SetRowCellValue(rowHandle, "CustomerCodeManual", true);
                        gridView.SetRowCellValue(rowHandle, "ErpBankCode", "");
                        gridView.SetRowCellValue(rowHandle, "PlasiyerCode", string.Empty);

                        // Opposite-currency type, name and amount are recomputed from the row
                        // object after the customer change.
                        var currValues = GetCurrencyValuesFromRow(row);
                        gridView.SetRowCellValue(rowHandle, "ErpCustomerCode", cariKod);
                        gridView.SetRowCellValue(rowHandle, "OppositeCurrType", currValues.OppositeCurrencyType);
                        gridView.SetRowCellValue(rowHandle, "OppositeCurr", currValues.OppositeCurrencyName);
                        gridView.SetRowCellValue(rowHandle, "OppositeCurrAmount", currValues.OppositeCurrencyAmount);
                        // Because PlasiyerCode was just cleared, this test passes whenever the
                        // column is visible and settings exist. The plasiyer then comes from the
                        // customer account or from the fixed code in the setting, and stays empty
                        // when no setting matches.
                        if (colPlasiyerCode.Visible && string.IsNullOrEmpty(gridView.GetRowCellValue(rowHandle, "PlasiyerCode").ToString())
                            && _firmSettings != null && _firmSettings.SlipSettings != null)
                        {
                            var setting = _firmSettings.SlipSettings.Where(f => f.TransactionVoucherType == voucherType).FirstOrDefault();
                            if (setting != null)
                            {
                                if (setting.IsPlasiyerCodeFromCurrentAccount)
                                {
                                    gridView.SetRowCellValue(rowHandle, "PlasiyerCode", ProcessHelper.GetPlasiyerCodeFromCurrentAccount(cariKod));
                                }
                                else
                                {
                                    gridView.SetRowCellValue(rowHandle, "PlasiyerCode", setting.PlasiyerCode);
                                }
                            }
                        }
                    }
                }
                // The confirmation appears even when no selected row was HavaleEft.
                InfoMessage.Show("Seçilen kayıtlar için tanımlama işlemi yapılmıştır.");
            }
        }

        private void setAllBankCodeForHavaleEftMenuItem_Click(object sender, EventArgs e)
        {
            // The lookup is filtered by the focused row's NetHesCode, and the chosen code is then
            // applied to every selected HavaleEft row.
            var row = (DorlevelAccountSummaryData)gridView.GetFocusedRow();
            var erpBankCode = ProcessHelper.GetErpBankCodeFromLookUp(row.NetHesCode, (int)TransactionVoucherType.HavaleEft);
            if (!string.IsNullOrEmpty(erpBankCode))
            {
                SetAllBankCode(erpBankCode, TransactionVoucherType.HavaleEft);
            }
        }

        private void setAllBankCodeForTransferMenuItem_Click(object sender, EventArgs e)
        {
            // Same flow as the HavaleEft handler, with the lookup and the assignment restricted to
            // Virman rows.
            var row = (DorlevelAccountSummaryData)gridView.GetFocusedRow();
            var erpBankCode = ProcessHelper.GetErpBankCodeFromLookUp(row.NetHesCode, (int)TransactionVoucherType.Virman);
            if (!string.IsNullOrEmpty(erpBankCode))
            {
                SetAllBankCode(erpBankCode, TransactionVoucherType.Virman);
            }
        }

        /// <summary>
        /// Only selected rows whose VoucherType equals the given type are changed. Each one gets
        /// the bank code, the manual flag that makes AfterSave update the bank card, a cleared
        /// customer code and recomputed opposite-currency values. The message is shown even when no
        /// row matched.
        /// </summary>
        private void SetAllBankCode(string erpBankCode, TransactionVoucherType transactionVoucherType)
        {
            foreach (var rowHandle in gridView.GetSelectedRows())
            {
                var voucherType = Convert.ToInt32(gridView.GetRowCellValue(rowHandle, "VoucherType"));
                if (voucherType == (int)transactionVoucherType)
                {
                    gridView.SetRowCellValue(rowHandle, "ErpBankCode", erpBankCode);
                    gridView.SetRowCellValue(rowHandle, "BankCodeManual", true);
                    gridView.SetRowCellValue(rowHandle, "ErpCustomerCode", "");

                    var row = (DorlevelAccountSummaryData)gridView.GetRow(rowHandle);
                    var currValues = GetCurrencyValuesFromRow(row);
                    gridView.SetRowCellValue(rowHandle, "OppositeCurrType", currValues.OppositeCurrencyType);
                    gridView.SetRowCellValue(rowHandle, "OppositeCurr", currValues.OppositeCurrencyName);
                    gridView.SetRowCellValue(rowHandle, "OppositeCurrAmount", currValues.OppositeCurrencyAmount);
                }
            }
            InfoMessage.Show("Seçilen kayıtlar için tanımlama işlemi yapılmıştır.");
        }
    }
}
