/*
 * Handles the account summary form's events and its currency lookups. The receipt menu asks the
 * bank service for PDF bytes, merges them into one file in a temp folder and opens it. The
 * slip-type handlers only forward a voucher type to ChangeSlipType. The export handlers and the
 * drawing and selection handlers change settings on the shared gridView. Load fills _firmSettings
 * and _bankAccountTransactionResponse, and GetCurrencyValue later reads both, so the currency
 * helpers only work after Load has completed.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Process;
using NAF.Plugin.UI;
using Newtonsoft.Json;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {
        /// <summary>
        /// Gets the receipt for the focused row, merges every returned PDF into one file under the
        /// temp folder, and opens it. Banks other than the three named in the guard get a message,
        /// and nothing is requested for them.
        /// </summary>
        private void ViewDekontPdfMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The cast assumes every grid row is a DorlevelAccountSummaryData object.
                DorlevelAccountSummaryData row = (DorlevelAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
                // Enum.Parse throws for a code that is not an EhoBanks member. That ends in the
                // catch below, which logs it and tells the user.
                EhoBanks bank = (EhoBanks)Enum.Parse(typeof(EhoBanks), row.AccountBankCode);
                if (bank != EhoBanks.Yapikredi && bank != EhoBanks.Ziraat && bank != EhoBanks.Anadolu)
                {
                    InfoMessage.Show("Seçtiğiniz banka pdf olarak dekont vermemektedir.");
                    return;
                }

                string documentNumber = string.Empty;
                // The receipt is looked up by a different key per bank. Yapikredi and Ziraat use
                // the row's UniqueId, and Anadolu uses BankDekontNo.
                switch (bank)
                {
                    case EhoBanks.Yapikredi:
                    case EhoBanks.Ziraat:
                        documentNumber = row.UniqueId;
                        break;
                    case EhoBanks.Anadolu:
                        documentNumber = row.BankDekontNo;
                        break;
                    default:
                        documentNumber = row.UniqueId;
                        break;
                }

                // The request takes the session's IdmToken and TenantId from _accountInfo, and the
                // account and bank ids from the row.
                TransactionDocumentPdfRequest req = new TransactionDocumentPdfRequest()
                {
                    AccountId = row.AccountId,
                    DocumentNumber = documentNumber,
                    IdmToken = _accountInfo.IdmToken,
                    TenantId = _accountInfo.TenantId,
                    BankId = row.AccountBankId
                };
                TransactionDocumentPdfResponse res = ProcessHelper.GetTransactionDocumentPdf(req);

                // A non-null Message counts as a service error even when Data is present. It is
                // logged at INFO level and checked before the data, so the user only sees the
                // generic retry text.
                if (res?.Message != null)
                {
                    ProcessHelper.Log.Write("Banka Dekont Hatası: " + res.Message, LogStatus.INFO);
                    InfoMessage.Show("Dekont görüntüleme sağlanamamaktadır, lütfen sonrasında tekrar deneyiniz.");
                    return;
                }
                // Nothing is shown when the response or its Data is missing, or when ByteData
                // holds no documents.
                if (res == null || res?.Data == null || res?.Data?.ByteData?.Length == 0)
                {
                    InfoMessage.Show("Dekont görüntüleme sağlanamamaktadır, lütfen sonrasında tekrar deneyiniz.");
                    return;
                }

                // Path.GetTempPath ends with a directory separator, so the folder sits directly
                // inside the user's temp directory.
                string tempPath = Path.GetTempPath() + "jalriLioBanking";
                if (!Directory.Exists(tempPath))
                    Directory.CreateDirectory(tempPath);

                // Every time a receipt is opened, files created more than ten days ago are
                // deleted. A file created eleven days ago is removed, and one created nine days
                // ago stays.
                string[] files = Directory.GetFiles(tempPath);
                foreach (var item in files)
                {
                    FileInfo finfo = new FileInfo(item);
                    if (finfo.CreationTime < DateTime.Now.AddDays(-10))
                        finfo.Delete();
                }

                // Dots and spaces in UniqueId become hyphens. For example, "12.34 AB" gives
                // "Dekont-12-34-AB.pdf", so the same row always maps to the same file name.
                string filename = tempPath + "/Dekont-" + row.UniqueId.Replace(".", "-").Replace(" ", "-") + ".pdf";
                PdfDocument outputDocument = new PdfDocument();

                // Each ByteData entry is a complete PDF. It is opened in Import mode so that its
                // pages can be copied, and the pages are appended in array order, first document
                // first.
                for (int i = 0; i < res.Data.ByteData.Length; i++)
                {
                    using (MemoryStream ms = new MemoryStream(res.Data.ByteData[i]))
                    {
                        PdfDocument inputDocument = PdfReader.Open(ms, PdfDocumentOpenMode.Import);
                        foreach (PdfPage page in inputDocument.Pages)
                        {
                            outputDocument.AddPage(page);
                        }
                    }
                }
                outputDocument.Save(filename);

                // UseShellExecute set to true makes the OS open the .pdf with its associated
                // viewer. Without it, Process.Start would try to run the file as a program.
                System.Diagnostics.ProcessStartInfo pInfo = new System.Diagnostics.ProcessStartInfo
                {
                    FileName = filename,
                    UseShellExecute = true
                };
                System.Diagnostics.Process.Start(pInfo);
            }
            catch (Exception ex)
            {
                // Any failure here, including a bad PDF, is logged and the user gets the generic text.
                ProcessHelper.Log.Write(ex.Message, LogStatus.FAILED);
                InfoMessage.Show("Dekont görüntüleme sağlanamamaktadır, lütfen sonrasında tekrar deneyiniz.");
            }
        }

        /// <summary>
        /// Tahsil makbuzuna çevirmek için
        /// </summary>
        private async void ChangeSlipTypeButton_Click(object sender, EventArgs e)
        {
            // Each slip handler in this group only awaits ChangeSlipType with its own voucher
            // type. Because they are async void, an exception from ChangeSlipType is not caught
            // here and is raised on the UI thread.
            await ChangeSlipType(TransactionVoucherType.HavaleEft);
        }

        /// <summary>
        /// Cari Fiş'e çevirmek için
        /// </summary>
        private async void VirementSlipMenuItem_Click(object sender, EventArgs e)
        {
            await ChangeSlipType(TransactionVoucherType.Virman);
        }

        /// <summary>
        /// Kredi kartı fişi'ne çevirmek için
        /// </summary>        
        private async void CreditCardSlipMenuItem_Click(object sender, EventArgs e)
        {
            await ChangeSlipType(TransactionVoucherType.KrediKarti);
        }

        /// <summary>
        /// Tahsil makbuzuna çevirmek için
        /// </summary>
        private async void RemittalOrEftSlipMenuItem_Click(object sender, EventArgs e)
        {
            // This uses the same HavaleEft type as the change slip type button.
            await ChangeSlipType(TransactionVoucherType.HavaleEft);
        }

        /// <summary>
        /// Banka Hesap Fişi'ne çevirmek için
        /// </summary>
        private async void BankSlipMenuItem_Click(object sender, EventArgs e)
        {
            await ChangeSlipType(TransactionVoucherType.BankaTahsilatOdeme);
        }

        /// <summary>
        /// Çek Fişi'ne çevirmek için
        /// </summary>
        private async void CheckSlipMenuItem_Click(object sender, EventArgs e)
        {
            await ChangeSlipType(TransactionVoucherType.Cek);
        }

        /// <summary>
        /// Senet Fişi'ne çevirmek için
        /// </summary>
        private async void BillSlipMenuItem_Click(object sender, EventArgs e)
        {
            await ChangeSlipType(TransactionVoucherType.Senet);
        }

        /// <summary>
        /// Kasa Fişi'ne çevirmek için
        /// </summary>
        private async void SafeDepositSlipMenuItem_Click(object sender, EventArgs e)
        {
            await ChangeSlipType(TransactionVoucherType.KasaTahsilatOdeme);
        }

        /// <summary>
        /// Exports the grid to a user-chosen PDF. The five ERP and status columns are made
        /// printable here, while the Excel export turns them off. These are settings on the shared
        /// gridView and stay set afterwards.
        /// </summary>
        private void SaveAsPdfButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                DefaultExt = "pdf",
                Filter = "Pdf files (*.pdf)|*.pdf"
            };
            DialogResult result = saveFileDialog.ShowDialog();

            // Cancelling the dialog or leaving the file name blank does nothing, and nothing is
            // logged.
            if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(saveFileDialog.FileName))
            {
                ProcessHelper.Log.Write("Exporting as pdf...", LogStatus.INFO);

                #region PDF Settings

                // The check-box selector column is included in the exported output.
                gridView.OptionsSelection.ShowCheckBoxSelectorInPrintExport = DefaultBoolean.True;
                // This fills the dtStart and dtEnd placeholders of the designer's page header with the
                // picker texts.
                gridView.OptionsPrint.RtfPageHeader = PageHeader.Replace("dtStart", dtStart.Text).Replace("dtEnd", dtEnd.Text);
                // Odd-row appearance is kept in the output so that alternate rows stay
                // distinguishable.
                gridView.OptionsPrint.EnableAppearanceOddRow = true;
                // These column names must exist in gridView.Columns, or the indexer returns no
                // column and the assignment throws outside the try block below.
                gridView.Columns["ReceiverAccountIban"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["ErpBankCode"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["ErpCustomerCode"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["FicheType"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["Status"].OptionsColumn.Printable = DefaultBoolean.True;

                #endregion

                try
                {
                    // A failed export is only written to the log. The user gets no message.
                    gridView.ExportToPdf(saveFileDialog.FileName);
                    ProcessHelper.Log.Write("Export as pdf has completed.", LogStatus.SUCCESS);
                }
                catch (Exception ex)
                {
                    ProcessHelper.Log.Write("Exception: " + ex.Message, LogStatus.FAILED);
                }
            }
        }

        /// <summary>
        /// Exports the grid to XLSX with the same header and row settings as the PDF export, but
        /// the five ERP and status columns are left out of the file.
        /// </summary>
        private void SaveAsExcelButton_Click(object sender, EventArgs e)
        {
            ProcessHelper.Log.Write("Method çağrıldı.", LogStatus.INFO);
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                DefaultExt = "xlsx",
                Filter = "Xlsx files (*.xlsx)|*.xlsx"
            };
            DialogResult result = saveFileDialog.ShowDialog();

            if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(saveFileDialog.FileName))
            {
                ProcessHelper.Log.Write("Exporting as excel...", LogStatus.INFO);

                #region Excel Settings

                gridView.OptionsSelection.ShowCheckBoxSelectorInPrintExport = DefaultBoolean.True;
                // The dtStart and dtEnd placeholders get the same picker texts as in the PDF
                // export.
                gridView.OptionsPrint.RtfPageHeader = PageHeader.Replace("dtStart", dtStart.Text).Replace("dtEnd", dtEnd.Text);
                gridView.OptionsPrint.EnableAppearanceOddRow = true;
                // Printable is False here and True in the PDF export, so whichever export ran last
                // decides how these columns are set.
                gridView.Columns["ReceiverAccountIban"].OptionsColumn.Printable = DefaultBoolean.False;
                gridView.Columns["ErpBankCode"].OptionsColumn.Printable = DefaultBoolean.False;
                gridView.Columns["ErpCustomerCode"].OptionsColumn.Printable = DefaultBoolean.False;
                gridView.Columns["FicheType"].OptionsColumn.Printable = DefaultBoolean.False;
                gridView.Columns["Status"].OptionsColumn.Printable = DefaultBoolean.False;

                #endregion

                try
                {
                    // As with the PDF export, a failure only reaches the log.
                    gridView.ExportToXlsx(saveFileDialog.FileName);
                    ProcessHelper.Log.Write("Export as excel has completed.", LogStatus.SUCCESS);
                }
                catch (Exception ex)
                {
                    ProcessHelper.Log.Write("Exception: " + ex.Message, LogStatus.FAILED);
                }
            }

        }

        /// <summary>
        /// F9 opens the grid's context menu at the bottom-right corner of the focused cell, as a
        /// keyboard alternative to right-clicking.
        /// </summary>
        private void AccountSummary_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F9)
            {
                // Negative row handles do not point to a data row, so they are skipped.
                if (gridView.FocusedRowHandle >= 0)
                {
                    GridViewInfo gridViewInfo = (GridViewInfo)gridView.GetViewInfo();
                    GridCellInfo gridCellInfo = gridViewInfo.GetGridCellInfo(gridView.FocusedRowHandle, gridView.FocusedColumn);

                    // When the view has no cell info for the focused cell, no menu is shown.
                    if (gridCellInfo != null)
                    {
                        Point p = new Point(gridCellInfo.Bounds.Right, gridCellInfo.Bounds.Bottom);
                        // Cell bounds are relative to the grid, so the point is converted to the
                        // screen through the grid before the menu is shown.
                        p = grdAccountSummary.PointToScreen(p);
                        // The grid is expected to have a ContextMenuStrip assigned.
                        grdAccountSummary.ContextMenuStrip.Show(p);
                    }
                }
            }
        }

        /// <summary>
        /// IsHeaderClicked marks a selection change that comes from a header click, and count
        /// alternates between 0 and 1. The first flagged change moves count from 0 to 1 and keeps
        /// the selection. The next one moves it from 1 to 0 and clears the selection, so header
        /// clicks take turns between keeping and clearing.
        /// </summary>
        private void GridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsHeaderClicked == true)
            {
                if (count == 0)
                {
                    count++;
                    IsHeaderClicked = false;
                }
                else
                {
                    count--;
                    IsHeaderClicked = false;
                    gridView.ClearSelection();
                }
            }
            // Button states are refreshed after every selection change, whether or not it came
            // from a header click.
            EnableButtonIfSomethingSelected();
            EnableSaveButton();
        }

        /// <summary>
        /// Styles each data cell by comparing the row's Status text with the enum descriptions.
        /// Rows whose Status matches none of the three get default styling.
        /// </summary>
        private void GridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.RowHandle < 0)
                return;

            string value = gridView.GetRowCellValue(e.RowHandle, "Status")?.ToString();

            if (value == EnumHelper.GetDescription(DataStatus.Registered))
            {
                // Registered rows are unselected while they are drawn, so they cannot stay
                // selected. NonTransferable rows are only greyed and can still be selected.
                gridView.UnselectRow(e.RowHandle);
                e.Appearance.ForeColor = Color.Gray;
                // The italic font is created once and cached in _accountedFont. The Registered and
                // NonTransferable branches share it.
                e.Appearance.Font = _accountedFont ?? (_accountedFont = new Font(grdAccountSummary.Font, FontStyle.Italic));
            }
            else if (value == EnumHelper.GetDescription(DataStatus.SummaryNotCompleted))
            {
                e.Appearance.ForeColor = Color.Red;
                string missingFields = gridView.GetRowCellValue(e.RowHandle, "MissingField").ToString();
                // MissingField is split on bare commas without trimming. "Iban,ErpBankCode" frames
                // both columns, but in "Iban, ErpBankCode" the second entry keeps its space and
                // matches no FieldName.
                string[] strMissingFields = missingFields.Split(',');
                if (strMissingFields.Contains(e.Column.FieldName))
                {
                    using (Pen pen = new Pen(Brushes.Red))
                    {
                        // The red frame is drawn over the cell bounds only for columns listed as
                        // missing, while the whole row keeps red text.
                        e.Cache.DrawRectangle(pen, e.Bounds);
                    }
                }
            }
            else if (value == EnumHelper.GetDescription(DataStatus.NonTransferable))
            {
                e.Appearance.ForeColor = Color.Gray;
                e.Appearance.Font = _accountedFont ?? (_accountedFont = new Font(grdAccountSummary.Font, FontStyle.Italic));
            }
        }

        /// <summary>
        /// Sets landscape A4 for the grid's printing system.
        /// </summary>
        private void GridView_PrintInitialize(object sender, PrintInitializeEventArgs e)
        {
            DevExpress.XtraPrinting.PrintingSystemBase ps = e.PrintingSystem as DevExpress.XtraPrinting.PrintingSystemBase;
            ps.PageSettings.Landscape = true;
            ps.PageSettings.PaperKind = PaperKind.A4;
        }

        /// <summary>
        /// Prepares the form in order. It sets the culture, loads firm settings with a currency
        /// fallback, fills the date pickers and combo boxes, refreshes local tables, and then
        /// fetches and binds the transactions.
        /// </summary>
        private async void AccountSummary_Load(object sender, EventArgs e)
        {
            // tr-TR becomes the default culture for threads in the app domain.
            CultureInfo culture = CultureInfo.CreateSpecificCulture("tr-TR");
            CultureInfo.DefaultThreadCurrentCulture = culture;

            _firmSettings = await ProcessHelper.GetFirmSettingsFromLogoCcAsync();
            // When currency settings are missing or have no option, the code falls back to the
            // "MB" option with ERP type -1. GetCurrencyValue applies the same defaults.
            if (_firmSettings.CurrencySettings == null || string.IsNullOrEmpty(_firmSettings.CurrencySettings.CurrencyGetOption))
                _firmSettings.CurrencySettings = new CurrencySettings() { CurrencyGetOption = "MB", CurrencyERPType = -1 };
            // The same settings object is shared with ProcessHelper.FirmSettings.
            ProcessHelper.FirmSettings = _firmSettings;

            dtStart.DateTime = Convert.ToDateTime(_bankAccountTransactionRequest.StartDate);
            dtEnd.DateTime = Convert.ToDateTime(_bankAccountTransactionRequest.EndDate);

            // The bank combo lists each bank name once. The account combo lists only the IBANs of
            // the current account's bank.
            bankSelectorComboBox.DataSource = _accountInformationList.Select(y => y.BankName).Distinct().ToList();
            accountSelectorComboBox.DataSource = _accountInformationList.Where(x => x.BankName == _accountInfo.BankName).Select(y => y.Iban).ToList();

            bankSelectorComboBox.Text = _accountInfo.BankName;
            accountSelectorComboBox.Text = _accountInfo.Iban;

            #region LocalDB Tables Updates

            // These three local tables are refreshed one after another before the transactions are
            // requested.
            ProcessHelper.SetBnkHesSabits();

            ProcessHelper.SetCariSabits();

            ProcessHelper.SetCheckBills();

            #endregion

            ProcessHelper.LoadingScreen.ShowScreen();
            _bankAccountTransactionResponse = await ProcessHelper.GetBankAccountTransactionsAsync(_bankAccountTransactionRequest);
            // On failure, the loading screen is hidden and the user is told to try later. The grid
            // stays unbound and SetInitialDateValidation is not called.
            if (_bankAccountTransactionResponse == null || _bankAccountTransactionResponse?.Data == null)
            {
                ProcessHelper.LoadingScreen.HideScreen();
                InfoMessage.Show("İşleminizi gerçekleştiremiyoruz. Lütfen daha sonra tekrar deneyiniz. ");
                return;
            }
            // The response is kept in _bankAccountTransactionResponse, and GetCurrencyValue later
            // reads its exchanges.
            BindDataToTable(_bankAccountTransactionResponse);
            SetInitialDateValidation();
            ProcessHelper.LoadingScreen.HideScreen();
        }

        private void AccountSummary_FormClosed(object sender, FormClosedEventArgs e)
        {
            #region Update LocalDB Settings Data

            // Screen settings are saved before the form disposes itself.
            SaveTransactionsScreenSettings();

            #endregion

            Dispose();
        }

        /// <summary>
        /// Builds the currency data for one row. The opposite currency type comes from the first
        /// non-empty ERP reference, checked in this order: safe deposit, bank, customer, check or
        /// bill, credit card. Then the row's own currency type and rate are resolved, and the
        /// opposite rate is fetched when it applies.
        /// </summary>
        public CurrencyKeys GetCurrencyValuesFromRow(DorlevelAccountSummaryData dorlevelAccountSummaryData)
        {
            CurrencyKeys currencyKeys = new CurrencyKeys();

            if (!string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpSafeDepositCode))
            {
                currencyKeys.OppositeCurrencyType = ProcessHelper.GetSafeDepositCurrencyType(dorlevelAccountSummaryData.ErpSafeDepositCode);
            }
            else if (!string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpBankCode))
            {
                currencyKeys.OppositeCurrencyType = ProcessHelper.GetBnkHesSabitDetailFromBankCode(dorlevelAccountSummaryData.ErpBankCode).DovizTipi;
            }
            else if (!string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpCustomerCode))
            {
                currencyKeys.OppositeCurrencyType = ProcessHelper.GetCariSabitDetailByCariCode(dorlevelAccountSummaryData.ErpCustomerCode).DovizTipi;
            }
            else if (!string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpCheckBillNo))
            {
                CheckBillModel _CheckBillModel = new CheckBillModel();
                // ErpCheckBillNo is split on ';' and only the first entry is looked up, so "X1;X2"
                // looks up "X1".
                string[] arr = dorlevelAccountSummaryData.ErpCheckBillNo.Split(';');
                // The check or bill kind depends on the voucher type and DebitOrCredit. Cek with
                // "A" uses csMCEK, Cek otherwise uses csBCEK, non-Cek with "A" uses csMSEN, and
                // non-Cek otherwise uses csBSEN.
                if (dorlevelAccountSummaryData.VoucherType == (int)TransactionVoucherType.Cek)
                {
                    if (dorlevelAccountSummaryData.DebitOrCredit == "A")
                        _CheckBillModel = ProcessHelper.GetCheckBillFromTable(NetOpenX50.TCekSenType.csMCEK, arr[0]);
                    else
                        _CheckBillModel = ProcessHelper.GetCheckBillFromTable(NetOpenX50.TCekSenType.csBCEK, arr[0]);
                }
                else
                {
                    if (dorlevelAccountSummaryData.DebitOrCredit == "A")
                        _CheckBillModel = ProcessHelper.GetCheckBillFromTable(NetOpenX50.TCekSenType.csMSEN, arr[0]);
                    else
                        _CheckBillModel = ProcessHelper.GetCheckBillFromTable(NetOpenX50.TCekSenType.csBSEN, arr[0]);
                }
                // A missing record or a DOVTIP of 0 leaves the opposite currency type unchanged.
                if (_CheckBillModel != null && _CheckBillModel.DOVTIP != 0)
                    currencyKeys.OppositeCurrencyType = _CheckBillModel.DOVTIP;
            }
            else if (!string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpCreditCardNo))
            {
                currencyKeys.OppositeCurrencyType = ProcessHelper.GetCreditCardDovizTipi(dorlevelAccountSummaryData.ErpCreditCardNo);
            }

            // First() throws if the opposite type has no entry in DorlevelCurrencyTypes.
            int _OppositeCurrSiraNo = ProcessHelper.GetCurrencyNumberFromDorlevelNumber(currencyKeys.OppositeCurrencyType);
            currencyKeys.OppositeCurrencyName = Constant.DorlevelCurrencyTypes.Where(p => p.Key == _OppositeCurrSiraNo).First().Value;

            //Account Info Area
            short _key = Constant.DorlevelCurrencyTypes.Where(p => p.Value == dorlevelAccountSummaryData.Currency).First().Key;
            // The row's Currency must be a value in DorlevelCurrencyTypes, or First() above throws.
            currencyKeys.CurrencyType = ProcessHelper.GetDorlevelCurrencyNumber(_key);
            // A row currency type of 0 means no rate is fetched and CurrencyAmount is not
            // assigned.
            if (currencyKeys.CurrencyType != 0)
            {
                UserCurrencyResourceType userCurrencyResourceType;
                currencyKeys.CurrencyAmount = GetCurrencyValue(dorlevelAccountSummaryData.Date, currencyKeys.CurrencyType, out userCurrencyResourceType);
                currencyKeys.userCurrencyResourceType = userCurrencyResourceType;
            }

            // The opposite rate is fetched only when the opposite type is set, differs from the
            // row's currency and the voucher is Virman or HavaleEft. It then overwrites the
            // resource type set by the first call.
            if (currencyKeys.OppositeCurrencyType != 0 && currencyKeys.CurrencyType != currencyKeys.OppositeCurrencyType)
            {
                if (dorlevelAccountSummaryData.VoucherType == (int)TransactionVoucherType.Virman || dorlevelAccountSummaryData.VoucherType == (int)TransactionVoucherType.HavaleEft)
                {
                    UserCurrencyResourceType userCurrencyResourceType;
                    currencyKeys.OppositeCurrencyAmount = GetCurrencyValue(dorlevelAccountSummaryData.Date, currencyKeys.OppositeCurrencyType, out userCurrencyResourceType);
                    currencyKeys.userCurrencyResourceType = userCurrencyResourceType;
                }
            }

            return currencyKeys;
        }
        /// <summary>
        /// Returns the rate for a currency type on a date, rounded to four decimals, with the
        /// source chosen by CurrencyGetOption. It reads _firmSettings and, for "MB",
        /// _bankAccountTransactionResponse, both set in Load. The out parameter is set on every
        /// branch.
        /// </summary>
        public double GetCurrencyValue(DateTime _date, int dovizTipi, out UserCurrencyResourceType oppositeCurrencyResourceType)
        {
            // These fallbacks match the defaults Load writes into the settings.
            string _CurrencyGetOption = !string.IsNullOrEmpty(_firmSettings.CurrencySettings?.CurrencyGetOption) ? _firmSettings.CurrencySettings?.CurrencyGetOption : "MB";
            int _CurrencyERPType = _firmSettings.CurrencySettings != null ? _firmSettings.CurrencySettings.CurrencyERPType : -1;
            int _dorlevelSiraNo = ProcessHelper.GetCurrencyNumberFromDorlevelNumber(dovizTipi);
            // First throws when the type has no name in DorlevelCurrencyTypes.
            string _currName = Constant.DorlevelCurrencyTypes.Where(p => p.Key == _dorlevelSiraNo).First().Value;

            if (_CurrencyGetOption == "MB")
            {
                oppositeCurrencyResourceType = UserCurrencyResourceType.TCMB;
                if (_bankAccountTransactionResponse.exchanges != null && _bankAccountTransactionResponse.exchanges.Count > 0)
                {
                    // The response's exchange list is matched by currency name and by calendar
                    // date, ignoring the time of day. The TCMB helper below is called only when no
                    // entry matches.
                    TcmbExchangeRate tcmbExchangeRate = _bankAccountTransactionResponse.exchanges.Where(p => p.Curreny == _currName && Convert.ToDateTime(p.ExchangeDate).Date == _date.Date).FirstOrDefault();
                    if (tcmbExchangeRate != null)
                        return Math.Round(tcmbExchangeRate.Amount, 4);
                }
                return Math.Round(ProcessHelper.GetExchangeRateFromTCMB(_currName, _date), 4);
            }
            else if (_CurrencyGetOption == "ERP")
            {
                oppositeCurrencyResourceType = UserCurrencyResourceType.Logo;
                string currencyValue = ProcessHelper.GetCurrencyValueFromERP(dovizTipi, _date, _CurrencyERPType);
                return Math.Round(Convert.ToDouble(currencyValue), 4);
            }
            else
            {
                // Any other option returns 0, with TCMB as the reported source.
                oppositeCurrencyResourceType = UserCurrencyResourceType.TCMB;
                return 0;
            }
        }
    }
}
