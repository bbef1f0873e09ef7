/*
 * Builds the rows of the account summary grid from a bank transaction response. For each
 * transaction it finds the ERP fiche number, voucher type and description saved for it. When a
 * fiche exists, the ERP codes come from the saved ERP records. Otherwise they are matched from
 * IBANs, account numbers, cheque numbers and descriptions, with defaults from the firm's slip
 * settings. A status and a missing-field list are then derived for each row. The rows are
 * optionally limited to those without a fiche, sorted and bound to the grid. The user's grid
 * filter is saved, cleared during the rebuild and restored afterwards, and SelectRegistrableData
 * runs on the new rows.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using eLogoBanking.Common;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Models.Responses;
using eLogoBanking.Common.Repository;
using eLogoBanking.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Process;
using NAF.Plugin.UI;
using Newtonsoft.Json;
using NetOpenX50;
using PdfSharp.Pdf.IO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Windows.Forms;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {
        #region Methods

        #region Main Methods
        /// <summary>
        /// A null response or null Data produces an empty list, which is still bound to the grid,
        /// and the CurrencyRate column is hidden.
        /// </summary>
        private void BindDataToTable(BankAccountTransactionResponse bankAccountTransactionResponse)
        {
            // fill dgv here
            List<DorlevelAccountSummaryData> dorlevelDatas = new List<DorlevelAccountSummaryData>();
            // The filter is read before ClearColumnsFilter so it can be reapplied once the new
            // data source is set.
            string activeFilter = gridView.ActiveFilterString;
            gridView.ClearColumnsFilter();

            //doviz kuru eklendi

            if (bankAccountTransactionResponse != null && bankAccountTransactionResponse.Data?.Where(p => p.CurrencyCode != "TL" && p.CurrencyCode != "TRY").Count() > 0)
            {
                // One row with a code other than TL or TRY, for example a single USD transaction
                // among TL ones, is enough to show the column.
                gridView.Columns["CurrencyRate"].Visible = true;
            }
            else
            {
                gridView.Columns["CurrencyRate"].Visible = false;
            }


            // The null-coalescing fallback lets a null response or null Data run the loop zero
            // times instead of throwing.
            foreach (var data in bankAccountTransactionResponse?.Data ?? new List<BankAccountTransaction>())
            {
                #region Get Matching Datas
                // netHesModel is dereferenced later for NetHesCode and NetBankCode without a null
                // check, in the matching calls and in the row itself.
                NetHesModel netHesModel = ProcessHelper.GetMatchedNetHesCodeByIbanOrAccountNo(data.AccountIban, data.AccountNumber, data.AccountCurrency);
                var ficheNo = ProcessHelper.GetFicheNoByUniqueId(data.Id, data.TransactionVoucherType, data.Type);

                // With no fiche the transaction's own type is used. With a fiche, the type stored
                // for this Id wins, and the transaction's type is the fallback when the table
                // returns null. So a transaction saved under another voucher type is shown and
                // processed under the saved type.
                int voucherType = string.IsNullOrWhiteSpace(ficheNo) ? (int)data.TransactionVoucherType : ProcessHelper.VoucherTypeTable.GetVoucherType(data.Id) ?? (int)data.TransactionVoucherType;

                var description = ProcessHelper.GetDescriptionByUniqueId(data.Id, data.TransactionVoucherType, data.Type);

                // Only the exact NonTransferable status marks the row as canceled, and any other
                // stored status or a missing one leaves it false.
                bool isCanceled = ProcessHelper.VoucherTypeTable.GetVoucherStatus(data.Id) == (int)DataStatus.NonTransferable;
                #endregion

                #region Define
                // Every code starts empty, so a field no branch fills reaches the row and the
                // status check as an empty string. Some branches below can still set a field to
                // null through a null-conditional lookup.
                string erpBankCode = string.Empty, erpCustomerCode = string.Empty, plasiyerCode = string.Empty, projectCode = string.Empty, receiptSerialNo = string.Empty, checkBillNo = string.Empty, accountingCode = string.Empty, creditCardNo = string.Empty, safeDepositCard = string.Empty, muhRefCode = string.Empty, documentNumber = string.Empty;
                int oppositeCurrType = 0;
                string oppositeCurrency = "";
                double? oppositeCurrAmount = null;
                double? currencyAmount = null;

                string missingFields = string.Empty;
                #endregion

                #region CheckFirmSettings
                // The first slip setting whose type matches the resolved voucher type supplies
                // defaults. If there is none, the codes stay empty unless the branches below fill
                // them.
                var slipSettings = _firmSettings.SlipSettings.Where(f => f.TransactionVoucherType == voucherType).FirstOrDefault();
                if (slipSettings != null)
                {
                    // Matching here uses the opposite party's IBAN, account number and
                    // description, cast back to the resolved voucher type.
                    erpCustomerCode = ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(data.OppositeIban, data.OppositeAccountNumber, data.Description, (TransactionVoucherType)voucherType);

                    // The plasiyer code is taken from the current account only when the setting
                    // allows it and a customer was matched.
                    if (slipSettings.IsPlasiyerCodeFromCurrentAccount && !string.IsNullOrEmpty(erpCustomerCode))
                    {
                        plasiyerCode = ProcessHelper.GetPlasiyerCodeFromCurrentAccount(erpCustomerCode);
                    }
                    // The slip setting's plasiyer code is used when the account lookup was skipped
                    // and also when it returned an empty code.
                    if (string.IsNullOrEmpty(plasiyerCode))
                    {
                        plasiyerCode = slipSettings.PlasiyerCode;
                    }
                    muhRefCode = slipSettings.AccountingReferenceCode;
                    projectCode = slipSettings.ProjectCode;
                    receiptSerialNo = slipSettings.ReceiptSerialNo;
                    accountingCode = slipSettings.AccountingCode;
                    creditCardNo = slipSettings.CreditCardNo;
                    safeDepositCard = slipSettings.SafeDepositCard;
                }
                #endregion

                #region Define of Description
                // Registered rows: values read from the saved ERP records override the
                // slip-setting defaults set above.
                if (!string.IsNullOrWhiteSpace(ficheNo))
                {
                    if (voucherType == (int)TransactionVoucherType.HavaleEft || voucherType == (int)TransactionVoucherType.Virman)
                    {
                        // In the bank log, IslemTipi 1 or 2 makes the opposite account a bank code
                        // and 0 makes it a customer code. Any other value leaves both codes as set
                        // earlier.
                        BankLogTraDetail bankaLogTra = ProcessHelper.GetBankaLogTra(ficheNo);
                        if (bankaLogTra.IslemTipi == 1 || bankaLogTra.IslemTipi == 2)
                        {
                            erpBankCode = bankaLogTra.KarsiHesKod;
                        }
                        if (bankaLogTra.IslemTipi == 0)
                        {
                            erpCustomerCode = bankaLogTra.KarsiHesKod;
                        }
                        plasiyerCode = bankaLogTra.PlasiyerKodu;
                        muhRefCode = bankaLogTra.MuhRefKod;
                        projectCode = bankaLogTra.ProjeKodu;
                        documentNumber = bankaLogTra.DekontNo;

                        oppositeCurrType = bankaLogTra.KARSIDOVIZTIPI;
                        // The log's currency type is converted to the currency number that keys
                        // DorlevelCurrencyTypes.
                        int dorlevelCurr = ProcessHelper.GetCurrencyNumberFromDorlevelNumber(bankaLogTra.KARSIDOVIZTIPI);
                        // First throws if the converted currency number has no entry in
                        // DorlevelCurrencyTypes.
                        oppositeCurrency = Constant.DorlevelCurrencyTypes.First(p => p.Key == dorlevelCurr).Value;

                        // The rate is only computed for a non-zero opposite currency type. For
                        // example, an amount of 3000 against an opposite amount of 100 gives
                        // 30.0000, rounded to four decimals.
                        if (oppositeCurrType != 0)
                        {
                            oppositeCurrAmount = Math.Round(bankaLogTra.Tutar / bankaLogTra.KARSIDOVIZTUTAR, 4);
                        }

                        if (bankaLogTra.DovizTipi != 0)
                        {
                            // The row's own rate is derived the same way from the log's currency
                            // amount, only when its currency type is non-zero.
                            currencyAmount = Math.Round(bankaLogTra.Tutar / bankaLogTra.DOVIZTUTAR, 4);
                        }
                    }

                    if (voucherType == (int)TransactionVoucherType.BankaTahsilatOdeme || voucherType == (int)TransactionVoucherType.KrediKarti)
                    {
                        // In the dekont lines, the line marked "B" supplies the bank code and the
                        // line marked "M" supplies the accounting code. Project, plasiyer,
                        // reference and document number come from the first line. With no lines,
                        // all of these become null.
                        var dekoTraDetails = ProcessHelper.GetDekoTra(ficheNo);
                        erpBankCode = dekoTraDetails.FirstOrDefault(w => w.CM == "B")?.Kod;
                        accountingCode = dekoTraDetails.FirstOrDefault(w => w.CM == "M")?.Kod;
                        projectCode = dekoTraDetails.FirstOrDefault()?.ProjeKodu;
                        plasiyerCode = dekoTraDetails.FirstOrDefault()?.PlasiyerKodu;
                        muhRefCode = dekoTraDetails.FirstOrDefault()?.MuhRefKodu;
                        documentNumber = dekoTraDetails.FirstOrDefault()?.FisNo.ToString();

                        if (voucherType == (int)TransactionVoucherType.KrediKarti)
                        {
                            creditCardNo = ProcessHelper.GetCreditCardAck(ficheNo, data.Id);
                            // When the card text has more than one space-separated part, only the
                            // first part is used to look up the card's currency type. For example,
                            // "X Y" looks up "X", while "X" alone is used as is.
                            var creditAckCurrArray = creditCardNo.Split(' ');
                            oppositeCurrType = ProcessHelper.GetCreditCardDovizTipi(creditAckCurrArray.Length > 1 ? creditAckCurrArray[0] : creditCardNo);
                            int _OppositeCurrSiraNo = ProcessHelper.GetCurrencyNumberFromDorlevelNumber(oppositeCurrType);
                            oppositeCurrency = Constant.DorlevelCurrencyTypes.First(p => p.Key == _OppositeCurrSiraNo).Value;

                            // The rate uses the first dekont line's amount divided by its currency
                            // amount, only when that line has a non-zero currency type.
                            if ((dekoTraDetails.FirstOrDefault()?.DOVTIP ?? 0) != 0)
                            {
                                currencyAmount = Math.Round(dekoTraDetails.FirstOrDefault().TUTAR / dekoTraDetails.FirstOrDefault().DOVTUT, 4);
                            }
                        }
                    }

                    if (voucherType == (int)TransactionVoucherType.Cek || voucherType == (int)TransactionVoucherType.Senet)
                    {
                        // The document type is 1 or 2 for cheques and 3 or 4 for notes. A type of
                        // "Credit" or "Alacak" picks the odd value, and any other type string
                        // picks the even one.
                        int maliDokumanType = 1;
                        if (voucherType == (int)TransactionVoucherType.Cek)
                        {
                            maliDokumanType = (data.Type == "Credit" || data.Type == "Alacak") ? 1 : 2;
                        }
                        if (voucherType == (int)TransactionVoucherType.Senet)
                        {
                            maliDokumanType = (data.Type == "Credit" || data.Type == "Alacak") ? 3 : 4;
                        }
                        // These are the cheque or note records saved for this transaction and
                        // document type.
                        var billmodels = ProcessHelper.GetCheckBillDekontFromTable(data.Id, maliDokumanType);
                        // Bill numbers are joined by ";" without Distinct, so each record
                        // contributes one entry, while the codes below are de-duplicated.
                        checkBillNo = string.Join(";", billmodels.Select(s => s.CheckBillNo).ToList());

                        if (maliDokumanType == 1 || maliDokumanType == 3)
                        {
                            // Types 1 and 3 take the transfer account and the debtor account.
                            // Types 2 and 4 take the bank code and the ScVerilenK account.
                            erpBankCode = string.Join(";", billmodels.Select(s => s.VirmanHesapKodu).Distinct().ToList());
                        }
                        else
                        {
                            erpBankCode = string.Join(";", billmodels.Select(s => s.BankaKodu).Distinct().ToList());
                        }

                        if (maliDokumanType == 1 || maliDokumanType == 3)
                        {
                            erpCustomerCode = string.Join(";", billmodels.Select(s => s.BorcCariKodu).Distinct().ToList());
                        }
                        else
                        {
                            erpCustomerCode = string.Join(";", billmodels.Select(s => s.ScVerilenK).Distinct().ToList());
                        }                     

                        plasiyerCode = string.Join(";", billmodels.Select(s => s.PlasiyerCode).Distinct().ToList()); 
                        projectCode = string.Join(";", billmodels.Select(s => s.ProjectCode).Distinct().ToList());
                        muhRefCode = string.Join(";", billmodels.Select(s => s.MuhRefCode).Distinct().ToList());
                        // TRY is shown as TL, and any other currency code is shown as it stands.
                        oppositeCurrency = data.CurrencyCode == "TRY" ? "TL" : data.CurrencyCode;

                        // For foreign currency the rate comes from the first saved cheque line
                        // only, when there is one.
                        if (data.CurrencyCode != "TRY" && data.CurrencyCode != "TL" && billmodels.Count > 0)
                            currencyAmount = Math.Round(billmodels.FirstOrDefault().DEKTUTAR / billmodels.FirstOrDefault().DEKDOVTUT, 4);
                    }

                    if (voucherType == (int)TransactionVoucherType.KasaTahsilatOdeme)
                    {
                        // Safe deposit transactions read their card, bank, plasiyer, project and
                        // reference codes from the columns saved for this Id.
                        var safeDepositColumns = ProcessHelper.GetSavedSafeDepositColumnsById(data.Id);
                        safeDepositCard = safeDepositColumns.KSMAS_KOD;
                        erpBankCode = safeDepositColumns.KOD;
                        plasiyerCode = safeDepositColumns.PLASIYER_KODU;
                        projectCode = safeDepositColumns.PROJE_KODU;
                        muhRefCode = safeDepositColumns.REFKOD;

                        if (safeDepositColumns.DOVIZTIPI != 0)
                        {
                            // The rate is amount divided by currency amount, rounded to four
                            // decimals, only for a non-zero currency type.
                            currencyAmount = Math.Round(safeDepositColumns.TUTAR / safeDepositColumns.DOVIZTUTAR, 4);
                        }

                        // The opposite currency follows the safe deposit card's own currency type,
                        // converted the same way as in the other branches.
                        oppositeCurrType = ProcessHelper.GetSafeDepositCurrencyType(safeDepositCard);
                        int _OppositeCurrSiraNo = ProcessHelper.GetCurrencyNumberFromDorlevelNumber(oppositeCurrType);
                        oppositeCurrency = Constant.DorlevelCurrencyTypes.First(p => p.Key == _OppositeCurrSiraNo).Value;
                    }
                }
                else
                {
                    // Unregistered rows: codes are matched live from the transaction data, using
                    // the account's NetHes codes as context.
                    if (voucherType == (int)TransactionVoucherType.HavaleEft || voucherType == (int)TransactionVoucherType.Virman)
                    {
                        erpBankCode = ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(data.OppositeIban, data.OppositeAccountNumber, data.CurrencyCode, data.Description, (TransactionVoucherType)voucherType, netHesModel.NetHesCode, netHesModel.NetBankCode);
                        // For Virman the customer code from the slip-setting match is cleared and
                        // stays empty. For HavaleEft it is matched again just below.
                        erpCustomerCode = string.Empty;
                    }
                    if (voucherType == (int)TransactionVoucherType.HavaleEft)
                    {
                        erpCustomerCode = ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(data.OppositeIban, data.OppositeAccountNumber, data.Description, TransactionVoucherType.HavaleEft);
                    }

                    // When a HavaleEft transaction matches both a bank and a customer, the
                    // customer wins and the bank code is cleared, so only one counter account
                    // remains.
                    if (voucherType == (int)TransactionVoucherType.HavaleEft && !string.IsNullOrEmpty(erpBankCode) && !string.IsNullOrEmpty(erpCustomerCode))
                    {
                        erpBankCode = string.Empty;
                    }

                    if (voucherType == (int)TransactionVoucherType.Cek || voucherType == (int)TransactionVoucherType.Senet)
                    {
                        // The ERP cheque/note kind follows the same rule as above: "Credit" or
                        // "Alacak" picks the csM kind, and any other type picks the csB kind.
                        TCekSenType senetType = TCekSenType.csMCEK;
                        if (voucherType == (int)TransactionVoucherType.Cek)
                        {
                            senetType = (data.Type == "Credit" || data.Type == "Alacak") ? TCekSenType.csMCEK : TCekSenType.csBCEK;
                        }
                        if (voucherType == (int)TransactionVoucherType.Senet)
                        {
                            senetType = (data.Type == "Credit" || data.Type == "Alacak") ? TCekSenType.csMSEN : TCekSenType.csBSEN;
                        }

                        // TRY and YTL are both treated as TL so they compare equal to the ERP
                        // currency names.
                        var accountCurrency = (data.AccountCurrency == "TRY" || data.AccountCurrency == "YTL") ? "TL" : data.AccountCurrency;
                        var billmodels = new List<CheckBillModel>();

                        // A lookup by explicit cheque number takes precedence, and the description
                        // search runs only when there is no number.
                        if (!string.IsNullOrEmpty(data.ChequePnoteNumber))
                        {
                            billmodels = ProcessHelper.GetCheckBills(senetType, data.ChequePnoteNumber, "");
                        }
                        else if (!string.IsNullOrEmpty(data.Description))
                        {
                            // descriptionda cek senet numarası ile aranip bulunur
                            billmodels = ProcessHelper.GetErpChecksByDescription(data.Description, senetType);
                        }

                        // A single record whose Currency and DovCinsi both differ from the account
                        // currency discards the whole match.
                        if (billmodels.Exists(a => a.Currency != accountCurrency && a.DovCinsi != accountCurrency)) //cek ile cari hesap doviz ayni mi
                        {
                            billmodels = null;
                        }

                        if (billmodels != null && billmodels.Count > 0)
                        {
                            // The amount check runs only when the slip setting for this type
                            // enables it, and a missing setting skips it.
                            if (_firmSettings.SlipSettings.FirstOrDefault(a => a.TransactionVoucherType == (int)data.TransactionVoucherType)?.IsCheckBillControlEnable ?? false)
                            {
                                // Each cheque counts its local amount when its currency equals the
                                // account currency, otherwise its foreign amount. The total must
                                // equal the absolute transaction amount to the cent, so cheques of
                                // 1500 and 2500 match a -4000 transaction, while any other
                                // difference drops the whole match.
                                double totalBillAmount = billmodels.Select(a => (accountCurrency == a.Currency ? a.Amount : a.DovTutar)).Sum();
                                if (Math.Round(totalBillAmount, 2) != Math.Round(Math.Abs(data.Amount), 2))
                                {
                                    billmodels = null;
                                }
                            }
                        }

                        // Only bill numbers and shared codes are filled here. The bank and
                        // customer codes keep the values matched earlier.
                        if (billmodels != null && billmodels.Count > 0)
                        {
                            checkBillNo = string.Join(";", billmodels.Select(s => s.CheckBillNo).ToList());
                            projectCode = string.Join(";", billmodels.Select(s => s.ProjectCode).Distinct().ToList());
                            plasiyerCode = string.Join(";", billmodels.Select(s => s.PlasiyerCode).Distinct().ToList());
                            muhRefCode = string.Join(";", billmodels.Select(s => s.MuhRefCode).Distinct().ToList());
                        }
                    }

                    if (voucherType == (int)TransactionVoucherType.KasaTahsilatOdeme)
                    {
                        // Safe deposit matching uses the account's own IBAN and number, not the
                        // opposite party's.
                        erpBankCode = ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(data.AccountIban, data.AccountNumber, data.AccountCurrency, data.Description, TransactionVoucherType.KasaTahsilatOdeme, netHesModel.NetHesCode, netHesModel.NetBankCode);
                    }

                    if (voucherType != (int)TransactionVoucherType.Senet && voucherType != (int)TransactionVoucherType.Cek && voucherType != (int)TransactionVoucherType.KasaTahsilatOdeme)
                    {
                        // Outside cheque, note and safe deposit types, the bank document number is
                        // cut to 15 characters, so a 20-character number keeps its first 15. A
                        // null number stays null.
                        documentNumber = (data.DocumetNumber?.Length > 15) ? data.DocumetNumber.Substring(0, 15) : data.DocumetNumber;
                    }
                }
                #endregion

                #region AssignCellValues
                // BankDekontNo keeps the full bank document number, while DekontNo holds the
                // resolved or truncated one.
                var dorlevelData = new DorlevelAccountSummaryData()
                {
                    DebtorIban = data.AccountIban,
                    UniqueId = data.Id,
                    Date = data.Time,
                    Type = data.Type,
                    Description = data.Description,
                    TransactionCode = data.TransactionType,
                    ProcessType = data.TransactionType,
                    Currency = data.CurrencyCode == "TRY" ? "TL" : data.CurrencyCode,
                    CurrencyRate = currencyAmount,
                    Amount = data.Amount,
                    ErpFicheNo = ficheNo,
                    VoucherType = voucherType,
                    ReceiverBankBranchCode = ProcessHelper.GetReceiverBankBranchCode(data.OppositeBankCode, data.OppositeBranchCode),
                    ReceiverAccountIban = ProcessHelper.GetReceiverAccountIban(data.OppositeIban, data.OppositeAccountNumber),
                    ReceiverAccountNo = data.OppositeAccountNumber,
                    ReceiverIban = data.OppositeIban,
                    ReceiverBankCode = data.OppositeBankCode,
                    ReceiverBranchCode = data.OppositeBranchCode,
                    ErpBankCode = erpBankCode,
                    ErpCustomerCode = erpCustomerCode,
                    PlasiyerCode = plasiyerCode,
                    ProjectCode = projectCode,
                    ErpCreditCardNo = creditCardNo,
                    MuhRefCode = muhRefCode,
                    AccountingCode = accountingCode,
                    DekontSeriNo = receiptSerialNo,
                    ErpCheckBillNo = checkBillNo,
                    GeneralExplanation = description,
                    DekontNo = documentNumber,
                    ErpSafeDepositCode = safeDepositCard,
                    Balance = data.NetBalance,
                    BankDekontNo = data.DocumetNumber,
                    IsNonTransferable = isCanceled,
                    AccountBankName = data.AccountBankName,
                    AccountIban = data.AccountIban,
                    AccountBankCode = data.AccountBankCode,
                    AccountBankId = data.IntegrationDefinitionId,
                    AccountCurrency = data.AccountCurrency,
                    AccountId = data.AccountId,
                    AccountNumber = data.AccountNumber,
                    NetHesCode = netHesModel.NetHesCode,
                    NetBankCode = netHesModel.NetBankCode,
                    OppositeCurrType = oppositeCurrType,
                    OppositeCurr = oppositeCurrency,
                    OppositeCurrAmount = oppositeCurrAmount,
                };

                // Only an exactly empty fiche number recomputes the currency values from the
                // assembled row. These overwrite the opposite currency type, its name and the
                // rate. The opposite amount is replaced only when the recomputed type is non-zero.
                if (ficheNo == "")
                {
                    var currencyValues = GetCurrencyValuesFromRow(dorlevelData);
                    dorlevelData.OppositeCurrType = currencyValues.OppositeCurrencyType;
                    dorlevelData.OppositeCurr = currencyValues.OppositeCurrencyName;
                    dorlevelData.CurrencyRate = currencyValues.CurrencyAmount;
                    if (currencyValues.OppositeCurrencyType!=0)
                    {
                        dorlevelData.OppositeCurrAmount = currencyValues.OppositeCurrencyAmount;
                    }
                    
                }
                
                // Rows with a fiche are shown as Registered and keep an empty missing-field list.
                // The others get a status from GetSummaryStatusText, which also fills
                // missingFields through its out parameter.
                dorlevelData.Status = !string.IsNullOrEmpty(ficheNo) ? EnumHelper.GetDescription(DataStatus.Registered) : this.GetSummaryStatusText(voucherType, erpBankCode, erpCustomerCode, checkBillNo, accountingCode, creditCardNo, safeDepositCard, projectCode, plasiyerCode, muhRefCode, out missingFields, isCanceled, dorlevelData.OppositeCurrType, dorlevelData.OppositeCurrAmount);
                dorlevelData.MissingField = missingFields;

                dorlevelDatas.Add(dorlevelData);
                #endregion
            }

            // With the checkbox set, rows that already have an ERP fiche are dropped before
            // binding.
            if (chcHideErpRecords.Checked)
                dorlevelDatas = dorlevelDatas.Where(p => string.IsNullOrEmpty(p.ErpFicheNo)).ToList();

            // The grid gets a new list sorted newest first, with ties ordered by UniqueId
            // ascending.
            grdAccountSummary.DataSource = dorlevelDatas.OrderByDescending(x => x.Date).ThenBy(t => t.UniqueId).ToList();


            // With no rows the saved filter is not restored, so the grid is left unfiltered.
            if (dorlevelDatas.Count > 0)
                gridView.ActiveFilterString = activeFilter;  // tekrar aktif grupdaki verileri filtrelemek icin 

            // This runs after the data source is replaced so that it works on the freshly bound
            // rows.
            SelectRegistrableData();
        }
        #endregion


        #endregion
    }
}
