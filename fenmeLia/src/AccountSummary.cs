/*
 * Shows a bank account statement grid for one account, or for several when the bank code or
 * account id is "0". The constructor stores the transaction request, the chosen account and the
 * account list, creates a log at the configured level, and then prepares the screen. Screen setup
 * picks which optional grid columns are visible from ProcessHelper flags. It also restores the
 * grouping combo's index from the key/value settings table.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using eLogoBanking.Common;
using eLogoBanking.Common.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using eLogoBanking.Common.Models.Banks;
using eLogoBanking.Common.ExternalTables;
using DevExpress.XtraPrinting;
using System.ComponentModel;
using System.Net.Http.Headers;
using fenmeLia.Process;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using Convert = System.Convert;
using DevExpress.XtraEditors.Repository;

namespace fenmeLia
{
	public partial class AccountSummary : NAF.Plugin.UI.LogoBaseForm
	{
		private bool dialogVirmanNo = false;
		private BankAccountTransactionRequest _bankAccountTransactionRequest;
		private BankAccountTransactionResponse _bankAccountTransactionResponse;
		private AccountInformation _accountInfo;
		/// <summary>
		/// Assigned only in the constructor; the list reference cannot be replaced afterwards,
		/// though its contents can still change.
		/// </summary>
		private readonly List<AccountInformation> _accountInformationList;
		private FirmSettings _firmSettings;
		private List<SydevioSettingsModel> _sydevioSettingsModels;
		/// <summary>
		/// Created in the constructor with the log level from ProcessHelper.AppSettings, so later
		/// log calls follow that setting.
		/// </summary>
		private readonly Log _log;
		private int count;
		private bool IsHeaderClicked;
		private System.Drawing.Font _accountedFont;

		public GridControl grdAccountSummary;
		private GridView gridView;
		private GridColumn colAccountBankName;
		private GridColumn colAccountIban;
		private GridColumn colUniqueId;
		private GridColumn colDate;
		private GridColumn colDescription;
		private GridColumn colStringAmount;
		private GridColumn colCurrencyRate;
		private GridColumn colTransactionCode;
		private GridColumn colReceiverBankBranchCode;
		private GridColumn colReceiverAccountIban;
		private GridColumn colErpBankCode;
		private GridColumn colErpCustomerCode;
		private GridColumn colFicheType;
		private GridColumn colStatus;
		private GridColumn colErpFicheNo;
		private GridColumn colErpSafeDepositCode;
		private GridColumn colOppositeCurrAmount;
		private GridColumn colOppositeCurr;
		private GridColumn colOppositeCurrType;
		private DateEdit dtEnd;
		private DateEdit dtStart;
		private SimpleButton getDataButton;
		private SimpleButton saveButton;
		private DXValidationProvider dxValidationProvider1;
		private DXValidationProvider dxValidationProvider2;
		private DXValidationProvider dxValidationProvider3;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem fisDegistirToolStripMenuItem;
		private ToolStripMenuItem fisInceleToolStripMenuItem;
		private ToolStripMenuItem changeSlipTypeMenuItem;
		private ToolStripMenuItem viewDekontPdfMenuItem;
		private ToolStripMenuItem setTransactionNonTransferableMenuItem;
		private ToolStripMenuItem setTransactionTransferableMenuItem;
		private ToolStripMenuItem setAllCustomerCodeMenuItem;
		private ToolStripMenuItem setAllBankCodeMenuItem;
		private ToolStripMenuItem setAllBankCodeForHavaleEftMenuItem;
		private ToolStripMenuItem setAllBankCodeForTransferMenuItem;
		private ToolStripMenuItem remittalOrEftSlipMenuItem;
		private ToolStripMenuItem virementSlipMenuItem;
		private ToolStripMenuItem creditCardSlipMenuItem;
		private ToolStripMenuItem safeDepositSlipMenuItem;
		private ToolStripMenuItem bankSlipMenuItem;
		private ToolStripMenuItem checkSlipMenuItem;
		private ToolStripMenuItem billSlipMenuItem;
		private LabelControl notificationLabel;
		private Panel panel1;
		private GridColumn colCustomerCodeManual;
		private GridColumn colBankCodeManual;
		private GridColumn colMissingField;
		private SimpleButton saveAsExcelButton;
		private SimpleButton saveAsPdfButton;
		private SimpleButton changeSlipTypeButton;
		private GridColumn colProjectCode;
		private BindingSource accountSummaryDataBindingSource;
		private GridColumn colMuhRefCode;
		private GridColumn colPlasiyerCode;
		private GridColumn colErpAccountingCode;
		private GridColumn colErpCreditCardNo;
		private GridColumn colErpCheckBillNo;
		private GridColumn colTransactionResult;
		private GridColumn colUserDescription;
		private GridColumn colDekontNo;
		private ComboBoxEdit comboAsGrouping;
		private LabelControl comboLabelControl;
		private LabelControl comboInfolabelControl;
		private RepositoryItemButtonEdit getErpBankCodeRepoItemButtonEdit;
		private RepositoryItemButtonEdit getErpCustomerCodeRepoItemButtonEdit;
		private RepositoryItemButtonEdit getErpAccountingCodeRepoItemButtonEdit;
		private RepositoryItemButtonEdit getErpCreditCardNoRepoItemButtonEdit;
		private RepositoryItemButtonEdit getProjectCodeRepoItemButtonEdit;
		private RepositoryItemButtonEdit getMuhRefCodeRepoItemButtonEdit;
		private RepositoryItemButtonEdit getPlasiyerCodeRepoItemButtonEdit;
		private RepositoryItemButtonEdit getErpCheckBillNoRepoItemButtonEdit;
		private RepositoryItemButtonEdit getErpSafeDepositCodeRepoItemButtonEdit;
		private RepositoryItemTextEdit colDekontNoRepoItemTextEdit;
		private ComboBox bankSelectorComboBox;
		private ComboBox accountSelectorComboBox;
		private Label label2;
		private Label label1;
		private Label label3;
		private CheckBox chcHideErpRecords;
		private CheckBox chcShowBalanceColumn;
		private GridColumn colStringBalance;
		private IContainer components = null;

		/// <summary>
		/// The order of steps matters: InitializeComponent must run before InitializeScreen because
		/// InitializeScreen sets properties on designer-created columns and the combo. _accountInfo
		/// must also be assigned before InitializeScreen, which reads its BankCode and AccountId,
		/// or that read would fail on a null field.
		/// </summary>
		public AccountSummary(BankAccountTransactionRequest bankAccountTransactionRequest, AccountInformation accountInfo,
			List<AccountInformation> accountInformationList)
		{
			FormCaption = "Hesap Özeti";
			InitializeComponent();

			_bankAccountTransactionRequest = bankAccountTransactionRequest;
			_accountInfo = accountInfo;
			_accountInformationList = accountInformationList;
			_log = new Log(ProcessHelper.AppSettings.LogLevel);
			InitializeScreen();
		}

		/// <summary>
		/// Runs once from the constructor. It sets each column's visibility and the combo's initial
		/// index, and caches the settings rows in _sydevioSettingsModels.
		/// </summary>
		private void InitializeScreen()
		{
			// Each optional column follows its own ProcessHelper check, so an app that is not open
			// keeps its code column hidden.
			colProjectCode.Visible = ProcessHelper.IsOpenProjectApp();
			colMuhRefCode.Visible = ProcessHelper.IsOpenMuhRefApp();
			colPlasiyerCode.Visible = ProcessHelper.IsOpenPlasiyerApp();
			_sydevioSettingsModels = ProcessHelper.SydevioSettingsTable.SelectAll();
			// On an empty settings table the combo's SelectedIndex is left at whatever
			// InitializeComponent set; the default of 1 applies only when the table has rows but
			// none with the key.
			if (_sydevioSettingsModels.Count > 0)
			{
				// If the key appears more than once, only the first matching row is used.
				var sydevioSettingsItem = _sydevioSettingsModels.Where(w => w.SettingKey == "TransactionAsGroupComboIndex").FirstOrDefault();
				// Traced: a row with SettingValue "0" gives index 0; rows present but no such key
				// gives 1. Convert.ToInt32 throws FormatException on a non-numeric value, and a
				// null value gives 0.
				comboAsGrouping.SelectedIndex = (sydevioSettingsItem!=null) ? Convert.ToInt32(sydevioSettingsItem.SettingValue): 1;
			}

			// The balance column always starts hidden. The bank name and IBAN columns are shown
			// when either BankCode or AccountId is "0"; for example, BankCode "0" with AccountId
			// "12" still shows them, because either match is enough.
			colStringBalance.Visible = false;
			// AccountId="0" secilmisse bankalar acilir ve bu sutun gorunur oluyor.
			colAccountBankName.Visible = colAccountIban.Visible = _accountInfo.BankCode == "0" || _accountInfo.AccountId == "0"; 
		}

	}
}
