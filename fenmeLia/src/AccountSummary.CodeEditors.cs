/*
 * Handles the account summary grid's lookup-button editors, its context menu and its
 * editor-opening event. Most ButtonClick handlers read the focused row's VoucherType and do
 * nothing for types the field does not apply to. Otherwise they clear the cell on the Delete
 * button, or ask a ProcessHelper lookup for a code and write it into the focused row. Customer and
 * bank lookups clear each other's code, and several handlers then refresh the three
 * opposite-currency cells through GetCurrencyValuesFromRow. The cheque/note handler opens a
 * CheckBillForm, checks the chosen bills' currency and amount against the row, and joins their
 * codes into the row. contextMenuStrip1_Opening enables menu items from the focused and selected
 * rows, and GridView_ShowingEditor cancels edits that the row status, voucher type or
 * _firmSettings currency options rule out.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using eLogoBanking.Common;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Models.ViewModel;
using eLogoBanking.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Process;
using NAF.Plugin.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace fenmeLia
{
	public partial class AccountSummary : LogoBaseForm
	{
		/// <summary>
		/// Only HavaleEft rows without an ErpFicheNo take a customer code here; for any other row
		/// both buttons do nothing. A picked customer replaces any bank code, is flagged as manual,
		/// and gets a plasiyer from the slip settings for the row's voucher type.
		/// </summary>
		private void GetErpCustomerCodeRepoItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			int voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
			if (voucherType == (int)TransactionVoucherType.HavaleEft && string.IsNullOrEmpty(gridView.GetFocusedRowCellValue("ErpFicheNo").ToString()))
			{
				if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
				{
					SlipSettings slipSettings = _firmSettings.SlipSettings.Where(f => f.TransactionVoucherType == voucherType).FirstOrDefault();
					// Delete restores the slip's default plasiyer instead of leaving it blank; without
					// slip settings for the type it is left blank.
					gridView.SetFocusedRowCellValue("ErpCustomerCode", string.Empty);
					gridView.SetFocusedRowCellValue("PlasiyerCode", slipSettings?.PlasiyerCode ?? string.Empty);
					gridView.SetFocusedRowCellValue("OppositeCurrAmount", string.Empty);
					gridView.SetFocusedRowCellValue("OppositeCurr", string.Empty);
				}
				else
				{
					// An empty or null result leaves the row as it was, apart from closing the
					// editor below.
					string erpCustomerCodeFromLookUp = ProcessHelper.GetErpCustomerCodeFromLookUp();
					if (!string.IsNullOrEmpty(erpCustomerCodeFromLookUp))
					{
						gridView.SetFocusedRowCellValue("ErpCustomerCode", erpCustomerCodeFromLookUp);
						gridView.SetFocusedRowCellValue("CustomerCodeManual", true);
						// Customer and bank codes exclude each other. The bank handler clears
						// ErpCustomerCode in the same way, so a lookup in either handler leaves
						// the row with only the code just picked.
						gridView.SetFocusedRowCellValue("ErpBankCode", "");
						// PlasiyerCode is blanked first, so the emptiness test below holds and the
						// old plasiyer never survives a new customer. It stays empty when the
						// column is hidden or no slip settings match the voucher type.
						gridView.SetFocusedRowCellValue("PlasiyerCode", string.Empty);
						if (colPlasiyerCode.Visible && string.IsNullOrEmpty(gridView.GetFocusedRowCellValue("PlasiyerCode").ToString()) && _firmSettings != null && _firmSettings.SlipSettings != null)
						{
							SlipSettings slipSettings2 = _firmSettings.SlipSettings.Where(f => f.TransactionVoucherType == voucherType).FirstOrDefault();
							if (slipSettings2 != null)
							{
								// IsPlasiyerCodeFromCurrentAccount takes the plasiyer from the
								// chosen customer account; otherwise the fixed code stored in the
								// slip settings is used.
								if (slipSettings2.IsPlasiyerCodeFromCurrentAccount)
								{
									gridView.SetFocusedRowCellValue("PlasiyerCode", ProcessHelper.GetPlasiyerCodeFromCurrentAccount(erpCustomerCodeFromLookUp));
								}
								else
								{
									gridView.SetFocusedRowCellValue("PlasiyerCode", slipSettings2.PlasiyerCode);
								}
							}
						}
						// The row is read after the new codes have been written, so
						// GetCurrencyValuesFromRow works from the updated row. The three
						// opposite-currency cells are then set together.
						DorlevelAccountSummaryData row = (DorlevelAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
						CurrencyKeys currencyValuesFromRow = GetCurrencyValuesFromRow(row);
						gridView.SetFocusedRowCellValue("OppositeCurrType", currencyValuesFromRow.OppositeCurrencyType);
						gridView.SetFocusedRowCellValue("OppositeCurr", currencyValuesFromRow.OppositeCurrencyName);
						gridView.SetFocusedRowCellValue("OppositeCurrAmount", currencyValuesFromRow.OppositeCurrencyAmount);
					}
					// CloseEditor runs whether or not a code was picked, ending the button-edit
					// session in the cell.
					gridView.CloseEditor();
				}
			}
		}

		/// <summary>
		/// Sets the bank code of a row that has no ERP fiche; KasaTahsilatOdeme rows are skipped
		/// entirely. Delete clears the code for any other type, while the lookup runs only for
		/// types outside the four cases listed in the switch.
		/// </summary>
		private void GetErpBankCodeRepoItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			DorlevelAccountSummaryData dorlevelAccountSummaryData = (DorlevelAccountSummaryData)gridView.GetFocusedRow();
			int voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
			if (string.IsNullOrEmpty(gridView.GetFocusedRowCellValue("ErpFicheNo").ToString()) && voucherType != (int)TransactionVoucherType.KasaTahsilatOdeme)
			{
				if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
				{
					gridView.SetFocusedRowCellValue("ErpBankCode", string.Empty);
				}
				else
				{
					// For Cek, BankaTahsilatOdeme, KrediKarti and Senet the lookup button does
					// nothing, and the editor is not closed here.
					switch (voucherType)
					{
						case (int)TransactionVoucherType.Cek:
						case (int)TransactionVoucherType.BankaTahsilatOdeme:
						case (int)TransactionVoucherType.KrediKarti:
						case (int)TransactionVoucherType.Senet:
							break;
						default:
							{
								// The lookup receives the row's NetHesCode and voucher type.
								string erpBankCodeFromLookUp = ProcessHelper.GetErpBankCodeFromLookUp(dorlevelAccountSummaryData.NetHesCode, voucherType);
								if (!string.IsNullOrEmpty(erpBankCodeFromLookUp))
								{
									gridView.SetFocusedRowCellValue("ErpBankCode", erpBankCodeFromLookUp);
									gridView.SetFocusedRowCellValue("BankCodeManual", true);
									// Picking a bank clears the customer code, as the customer
									// handler clears ErpBankCode.
									gridView.SetFocusedRowCellValue("ErpCustomerCode", "");
									DorlevelAccountSummaryData row = (DorlevelAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
									CurrencyKeys currencyValuesFromRow = GetCurrencyValuesFromRow(row);
									gridView.SetFocusedRowCellValue("OppositeCurrType", currencyValuesFromRow.OppositeCurrencyType);
									gridView.SetFocusedRowCellValue("OppositeCurr", currencyValuesFromRow.OppositeCurrencyName);
									gridView.SetFocusedRowCellValue("OppositeCurrAmount", currencyValuesFromRow.OppositeCurrencyAmount);
								}
								gridView.CloseEditor();
								break;
							}
					}
				}
			}
		}

		/// <summary>
		/// Project codes are picked by hand only for rows that are neither Cek nor Senet. For those
		/// two types the project, plasiyer and accounting reference codes are written by the
		/// ErpCheckBillNo handler from the chosen bills.
		/// </summary>
		private void GetProjectCodeRepoItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			int voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
			if (voucherType != (int)TransactionVoucherType.Cek && voucherType != (int)TransactionVoucherType.Senet)
			{
				if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
				{
					gridView.SetFocusedRowCellValue("ProjectCode", string.Empty);
				}
				else
				{
					// Only a non-empty result overwrites the cell, so an empty result keeps the
					// existing project code.
					string projectCodeFromLookUp = ProcessHelper.GetProjectCodeFromLookUp();
					if (!string.IsNullOrEmpty(projectCodeFromLookUp))
					{
						gridView.SetFocusedRowCellValue("ProjectCode", projectCodeFromLookUp);
					}
					gridView.CloseEditor();
				}
			}
		}

		/// <summary>
		/// Same guard as the project code: Cek and Senet rows get this code from their selected
		/// bills instead.
		/// </summary>
		private void GetMuhRefCodeRepoItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			int voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
			if (voucherType != (int)TransactionVoucherType.Cek && voucherType != (int)TransactionVoucherType.Senet)
			{
				if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
				{
					gridView.SetFocusedRowCellValue("MuhRefCode", string.Empty);
				}
				else
				{
					string muhRefCodeFromLookUp = ProcessHelper.GetMuhRefCodeFromLookUp();
					if (!string.IsNullOrEmpty(muhRefCodeFromLookUp))
					{
						gridView.SetFocusedRowCellValue("MuhRefCode", muhRefCodeFromLookUp);
					}
					gridView.CloseEditor();
				}
			}
		}

		/// <summary>
		/// Same guard as the project code. Cek and Senet rows receive a semicolon-joined plasiyer
		/// list from their bills.
		/// </summary>
		private void GetPlasiyerCodeRepoItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			int voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
			if (voucherType != (int)TransactionVoucherType.Cek && voucherType != (int)TransactionVoucherType.Senet)
			{
				if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
				{
					gridView.SetFocusedRowCellValue("PlasiyerCode", string.Empty);
				}
				else
				{
					string plasiyerCodeFromLookUp = ProcessHelper.GetPlasiyerCodeFromLookUp();
					if (!string.IsNullOrEmpty(plasiyerCodeFromLookUp))
					{
						gridView.SetFocusedRowCellValue("PlasiyerCode", plasiyerCodeFromLookUp);
					}
					gridView.CloseEditor();
				}
			}
		}

		private void GetErpCheckBillNoRepoItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			// The focused row object is read for type, currency and amount and is handed to
			// GetCurrencyValuesFromRow after the bills are written.
			DorlevelAccountSummaryData dorlevelAccountSummaryData = (DorlevelAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
			// Only voucher types 4 and 5 take cheque/note numbers. Deleting clears the numbers and
			// the project, plasiyer and accounting codes copied from the bills, and sets the row
			// back to SummaryNotCompleted.
			if (dorlevelAccountSummaryData.VoucherType == (int)TransactionVoucherType.Cek || dorlevelAccountSummaryData.VoucherType == (int)TransactionVoucherType.Senet)
			{
				if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
				{
					gridView.SetFocusedRowCellValue("ErpCheckBillNo", string.Empty);
					gridView.SetFocusedRowCellValue("ProjectCode", string.Empty);
					gridView.SetFocusedRowCellValue("PlasiyerCode", string.Empty);
					gridView.SetFocusedRowCellValue("MuhRefCode", string.Empty);
					gridView.SetFocusedRowCellValue("Status", DataStatus.SummaryNotCompleted.GetDescription());
					return;
				}
				// Taken before the dialog opens and normalized below, in the same way as the
				// bills' currencies.
				string accountCurrency = dorlevelAccountSummaryData.AccountCurrency;
				CheckBillForm frm = new CheckBillForm(dorlevelAccountSummaryData.Type, (TransactionVoucherType)dorlevelAccountSummaryData.VoucherType);
				// ShowDialog blocks until the form closes. selectedCheckBills holds whatever was
				// chosen, and every path below disposes the form.
				frm.ShowDialog();
				foreach (CheckBillModel checkBill in frm.selectedCheckBills)
				{
					// TRY and YTL are rewritten to TL inside the selected bill objects themselves.
					// A row in TRY therefore matches bills in YTL, because both compare as TL.
					checkBill.Currency = ((checkBill.Currency == "TRY" || checkBill.Currency == "YTL") ? "TL" : checkBill.Currency);
					checkBill.DovCinsi = ((checkBill.DovCinsi == "TRY" || checkBill.DovCinsi == "YTL") ? "TL" : checkBill.DovCinsi);
				}
				accountCurrency = ((accountCurrency == "TRY" || accountCurrency == "YTL") ? "TL" : accountCurrency);
				// Every bill's DovCinsi must equal the row currency. A single differing bill shows
				// the currency message and writes nothing, while an empty selection passes this
				// test.
				if (!frm.selectedCheckBills.Exists(x => x.DovCinsi != accountCurrency))
				{
					// The amount check applies only when slip settings exist for this voucher type
					// and enable it.
					SlipSettings slipSettings = _firmSettings.SlipSettings.FirstOrDefault(x => x.TransactionVoucherType == dorlevelAccountSummaryData.VoucherType);
					if (slipSettings?.IsCheckBillControlEnable ?? false)
					{
						// Bills in the row currency count by Amount, the others by DovTutar.
						// Example: a USD row of amount -800 with bill A in USD, Amount 500, and
						// bill B in TL, DovTutar 300, sums to 800, which equals the absolute row
						// amount, so the bills are accepted.
						double totalAmount = frm.selectedCheckBills.Select(x => (accountCurrency == x.Currency) ? x.Amount : x.DovTutar).Sum();
						// An empty selection is never rejected here; it just writes nothing below.
						// The amounts are compared to the cent, so a sum of fractional amounts matches.
						if (Math.Round(totalAmount, 2) != Math.Round(Math.Abs(dorlevelAccountSummaryData.Amount), 2) && frm.selectedCheckBills.Count > 0)
						{
							InfoMessage.Show("Hareket tutarı ile Çek/Senet tutarı uyuşmamaktadır.");
							frm.Dispose();
							return;
						}
					}
					if (frm.selectedCheckBills.Count > 0)
					{
						// Bill numbers are joined in selection order without removing duplicates,
						// while the other codes are deduplicated first. Example: bills C1 and C2
						// both in project P give ErpCheckBillNo "C1;C2" and ProjectCode "P".
						string checkBillNos = string.Join(";", from s in frm.selectedCheckBills
							select s.CheckBillNo);
						string projectCodes = string.Join(";", (from s in frm.selectedCheckBills
							select s.ProjectCode).Distinct().ToList());
						string plasiyerCodes = string.Join(";", (from s in frm.selectedCheckBills
							select s.PlasiyerCode).Distinct().ToList());
						string muhRefCodes = string.Join(";", (from s in frm.selectedCheckBills
							select s.MuhRefCode).Distinct().ToList());
						gridView.SetFocusedRowCellValue("ErpCheckBillNo", checkBillNos);
						gridView.SetFocusedRowCellValue("ProjectCode", projectCodes);
						gridView.SetFocusedRowCellValue("PlasiyerCode", plasiyerCodes);
						gridView.SetFocusedRowCellValue("MuhRefCode", muhRefCodes);
						// The opposite-currency values come from the same row object fetched at
						// the start of the handler.
						CurrencyKeys currencyValuesFromRow = GetCurrencyValuesFromRow(dorlevelAccountSummaryData);
						gridView.SetFocusedRowCellValue("OppositeCurrType", currencyValuesFromRow.OppositeCurrencyType);
						gridView.SetFocusedRowCellValue("OppositeCurr", currencyValuesFromRow.OppositeCurrencyName);
						gridView.SetFocusedRowCellValue("OppositeCurrAmount", currencyValuesFromRow.OppositeCurrencyAmount);
					}
					frm.Dispose();
					gridView.CloseEditor();
				}
				else
				{
					InfoMessage.Show("Hareket para birimi ile Çek/Senet para birimi uyuşmamaktadır.");
					frm.Dispose();
				}
			}
		}

		/// <summary>
		/// Recomputes the enabled and visible state of the menu items each time the menu opens,
		/// from the focused row and from the whole selection.
		/// </summary>
		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
		{
			// Both flags start true and each selected row clears one of them. Example: two
			// non-transferable rows and one transferable row leave both false, so the final branch
			// enables both transfer toggles.
			bool allTransferable = true;
			bool allNonTransferable = true;
			// Changing the slip type needs a selection. It is disabled again below when every
			// selected row is non-transferable.
			changeSlipTypeMenuItem.Enabled = gridView.SelectedRowsCount != 0;
			int voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
			// Type 8 rows never count as having a fiche, so inspect and change stay disabled for
			// them, as they do when no row is focused (an empty list).
			bool hasErpFiche = !string.IsNullOrEmpty(gridView.GetFocusedRowCellValue("ErpFicheNo")?.ToString()) && voucherType != (int)TransactionVoucherType.KasaTahsilatOdeme;
			DorlevelAccountSummaryData accountSummaryItem = (DorlevelAccountSummaryData)gridView.GetFocusedRow();
			// Enum.Parse throws unless AccountBankCode is an EhoBanks member name, so every
			// focused row must carry one. Without a focused row no bank gives a receipt.
			EhoBanks ehoBanks = accountSummaryItem == null ? default(EhoBanks) : (EhoBanks)Enum.Parse(typeof(EhoBanks), accountSummaryItem.AccountBankCode);
			fisInceleToolStripMenuItem.Enabled = hasErpFiche;
			fisDegistirToolStripMenuItem.Enabled = hasErpFiche;
			// The receipt PDF item is shown only for these three banks and can be used only when
			// fewer than two rows are selected.
			viewDekontPdfMenuItem.Visible = (ehoBanks == EhoBanks.Yapikredi || ehoBanks == EhoBanks.Ziraat || ehoBanks == EhoBanks.Anadolu);
			viewDekontPdfMenuItem.Enabled = (gridView.SelectedRowsCount < 2);
			// The four set-all items start disabled. Only a selected row that is transferable and
			// of the matching voucher type can enable them.
			setAllBankCodeMenuItem.Enabled = false;
			setAllCustomerCodeMenuItem.Enabled = false;
			setAllBankCodeForTransferMenuItem.Enabled = false;
			setAllBankCodeForHavaleEftMenuItem.Enabled = false;
			int[] selectedRows = gridView.GetSelectedRows();
			foreach (int rowHandle in selectedRows)
			{
				DorlevelAccountSummaryData dorlevelAccountSummaryData = (DorlevelAccountSummaryData)gridView.GetRow(rowHandle);
				if (dorlevelAccountSummaryData.IsNonTransferable)
				{
					allTransferable = false;
				}
				else
				{
					allNonTransferable = false;
				}
				// A transferable HavaleEft row enables the customer, bank and HavaleEft bank
				// set-all items.
				if (!dorlevelAccountSummaryData.IsNonTransferable && dorlevelAccountSummaryData.VoucherType == (int)TransactionVoucherType.HavaleEft)
				{
					setAllCustomerCodeMenuItem.Enabled = true;
					setAllBankCodeMenuItem.Enabled = true;
					setAllBankCodeForHavaleEftMenuItem.Enabled = true;
				}
				// A transferable Virman row enables the general and transfer bank set-all items,
				// but not the customer one.
				if (!dorlevelAccountSummaryData.IsNonTransferable && dorlevelAccountSummaryData.VoucherType == (int)TransactionVoucherType.Virman)
				{
					setAllBankCodeMenuItem.Enabled = true;
					setAllBankCodeForTransferMenuItem.Enabled = true;
				}
			}
			// With no selection, neither transfer toggle can be used.
			if (gridView.GetSelectedRows().Length == 0)
			{
				setTransactionNonTransferableMenuItem.Enabled = false;
				setTransactionTransferableMenuItem.Enabled = false;
			}
			else if (allNonTransferable)
			{
				setTransactionNonTransferableMenuItem.Enabled = false;
				setTransactionTransferableMenuItem.Enabled = true;
				changeSlipTypeMenuItem.Enabled = false;
			}
			else if (allTransferable)
			{
				setTransactionNonTransferableMenuItem.Enabled = true;
				setTransactionTransferableMenuItem.Enabled = false;
			}
			else
			{
				setTransactionNonTransferableMenuItem.Enabled = true;
				setTransactionTransferableMenuItem.Enabled = true;
			}
		}

		/// <summary>
		/// Accounting codes are chosen only for BankaTahsilatOdeme and KrediKarti rows; other types
		/// ignore both buttons.
		/// </summary>
		private void GetErpAccountingCodeRepoItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			int voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
			if (voucherType == (int)TransactionVoucherType.BankaTahsilatOdeme || voucherType == (int)TransactionVoucherType.KrediKarti)
			{
				if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
				{
					gridView.SetFocusedRowCellValue("AccountingCode", string.Empty);
				}
				else
				{
					string erpAccountingCodeFromLookUp = ProcessHelper.GetErpAccountingCodeFromLookUp();
					if (!string.IsNullOrEmpty(erpAccountingCodeFromLookUp))
					{
						gridView.SetFocusedRowCellValue("AccountingCode", erpAccountingCodeFromLookUp);
					}
					gridView.CloseEditor();
				}
			}
		}

		/// <summary>
		/// Delete clears the card number for every voucher type, while a new number is looked up
		/// only for KrediKarti rows. A successful pick also refreshes the opposite-currency cells.
		/// </summary>
		private void getErpCreditCardNoRepoItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			int voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
			if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
			{
				gridView.SetFocusedRowCellValue("ErpCreditCardNo", string.Empty);
				return;
			}
			if (voucherType == (int)TransactionVoucherType.KrediKarti)
			{
				string creditCardNoFromLookUp = ProcessHelper.GetCreditCardNoFromLookUp();
				if (!string.IsNullOrEmpty(creditCardNoFromLookUp))
				{
					gridView.SetFocusedRowCellValue("ErpCreditCardNo", creditCardNoFromLookUp);
					DorlevelAccountSummaryData row = (DorlevelAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
					CurrencyKeys currencyValuesFromRow = GetCurrencyValuesFromRow(row);
					gridView.SetFocusedRowCellValue("OppositeCurrType", currencyValuesFromRow.OppositeCurrencyType);
					gridView.SetFocusedRowCellValue("OppositeCurr", currencyValuesFromRow.OppositeCurrencyName);
					gridView.SetFocusedRowCellValue("OppositeCurrAmount", currencyValuesFromRow.OppositeCurrencyAmount);
				}
			}
		}

		/// <summary>
		/// Chooses a safe deposit code for KasaTahsilatOdeme rows, with the lookup filtered by
		/// currency. Delete clears the code for any voucher type.
		/// </summary>
		public void GetErpSafeDepositCodeRepoItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			DorlevelAccountSummaryData dorlevelAccountSummaryData = (DorlevelAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
			if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
			{
				gridView.SetFocusedRowCellValue("ErpSafeDepositCode", string.Empty);
			}
			else if (dorlevelAccountSummaryData.VoucherType == (int)TransactionVoucherType.KasaTahsilatOdeme)
			{
				string currencyFilter = "0";
				// First throws unless the row currency is a value in DorlevelCurrencyTypes. Key 0
				// keeps the filter at "0"; any other key is mapped and appended, giving "0,n".
				int currencyNumber = Constant.DorlevelCurrencyTypes.First(p => p.Value == dorlevelAccountSummaryData.Currency).Key;
				if (currencyNumber != 0)
				{
					currencyNumber = ProcessHelper.GetDorlevelCurrencyNumber(currencyNumber);
					currencyFilter = currencyFilter + "," + currencyNumber;
				}
				// The filter holds 0 and, for a non-zero currency key, one more mapped number,
				// separated by a comma.
				string safeDepositCodeFromLookUp = ProcessHelper.GetSafeDepositCodeFromLookUp(currencyFilter);
				if (!string.IsNullOrEmpty(safeDepositCodeFromLookUp))
				{
					gridView.SetFocusedRowCellValue("ErpSafeDepositCode", safeDepositCodeFromLookUp);
					CurrencyKeys currencyValuesFromRow = GetCurrencyValuesFromRow(dorlevelAccountSummaryData);
					gridView.SetFocusedRowCellValue("OppositeCurrType", currencyValuesFromRow.OppositeCurrencyType);
					gridView.SetFocusedRowCellValue("OppositeCurr", currencyValuesFromRow.OppositeCurrencyName);
					gridView.SetFocusedRowCellValue("OppositeCurrAmount", currencyValuesFromRow.OppositeCurrencyAmount);
				}
			}
		}

		/// <summary>
		/// Runs before a cell editor opens and sets e.Cancel to keep it closed. The rules below are
		/// separate checks on the focused column and row.
		/// </summary>
		private void GridView_ShowingEditor(object sender, CancelEventArgs e)
		{
			int voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
			// Non-transferable and registered rows are read-only. Each later check only sets Cancel and
			// never clears it, so any one rule is enough to block the edit.
			if (gridView.GetFocusedRowCellValue("Status")?.ToString() == DataStatus.NonTransferable.GetDescription() || gridView.GetFocusedRowCellValue("Status")?.ToString() == DataStatus.Registered.GetDescription())
			{
				e.Cancel = true;
			}
			// DekontNo is editable only for HavaleEft, Virman, BankaTahsilatOdeme and KrediKarti
			// rows.
			if (gridView.FocusedColumn.FieldName == "DekontNo" && voucherType != (int)TransactionVoucherType.HavaleEft && voucherType != (int)TransactionVoucherType.Virman && voucherType != (int)TransactionVoucherType.BankaTahsilatOdeme && voucherType != (int)TransactionVoucherType.KrediKarti)
			{
				e.Cancel = true;
			}
			// The opposite amount is locked while OppositeCurrType is 0 or CurrencyGetOption is
			// "MB".
			if (gridView.FocusedColumn.FieldName == "OppositeCurrAmount" && (gridView.GetFocusedRowCellValue("OppositeCurrType").ToString() == "0" || _firmSettings.CurrencySettings.CurrencyGetOption == "MB"))
			{
				e.Cancel = true;
			}
			// Together with the next check, OppositeCurrAmount opens only for HavaleEft or Virman
			// rows whose Currency differs from OppositeCurr and that pass the previous rule.
			int[] editableVoucherTypes = new int[]
			{
				(int)TransactionVoucherType.HavaleEft,
				(int)TransactionVoucherType.Virman
			};
			if (gridView.FocusedColumn.FieldName == "OppositeCurrAmount" && (gridView.GetFocusedRowCellValue("Currency").ToString() == gridView.GetFocusedRowCellValue("OppositeCurr").ToString() || !editableVoucherTypes.Contains(voucherType)))
			{
				e.Cancel = true;
			}
			// CurrencyRate follows the same "MB" option and is locked while the rate is 0.
			if (gridView.FocusedColumn.FieldName == "CurrencyRate" && (gridView.GetFocusedRowCellValue("CurrencyRate")?.ToString() == "0" || _firmSettings.CurrencySettings.CurrencyGetOption == "MB"))
			{
				e.Cancel = true;
			}
			// Rows in TL never get an editable rate.
			if (gridView.FocusedColumn.FieldName == "CurrencyRate" && gridView.GetFocusedRowCellValue("Currency")?.ToString() ==  "TL")
			{
				e.Cancel = true;
			}
		}
	}
}
