// The form's layout, written for the grid/editor stand-in (stubs/DevExpress): every control field of AccountSummary.cs, and every handler wired.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace fenmeLia
{
    partial class AccountSummary
    {
        /// <summary>The page header of the exports; each export fills its placeholders with its own dates.</summary>
        private const string PageHeader = "Hesap Özeti dtStart - dtEnd";

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            panel1 = new Panel();
            var bottomPanel = new Panel();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            dtStart = new DateEdit();
            dtEnd = new DateEdit();
            bankSelectorComboBox = new ComboBox();
            accountSelectorComboBox = new ComboBox();
            chcShowBalanceColumn = new CheckBox();
            chcHideErpRecords = new CheckBox();
            getDataButton = new SimpleButton();
            saveButton = new SimpleButton();
            changeSlipTypeButton = new SimpleButton();
            saveAsExcelButton = new SimpleButton();
            saveAsPdfButton = new SimpleButton();
            comboLabelControl = new LabelControl();
            comboInfolabelControl = new LabelControl();
            notificationLabel = new LabelControl();
            comboAsGrouping = new ComboBoxEdit();
            dxValidationProvider1 = new DXValidationProvider();
            dxValidationProvider2 = new DXValidationProvider();
            dxValidationProvider3 = new DXValidationProvider();
            accountSummaryDataBindingSource = new BindingSource(components);
            grdAccountSummary = new GridControl();
            gridView = new GridView();
            colDate = new GridColumn();
            colUniqueId = new GridColumn();
            colAccountBankName = new GridColumn();
            colAccountIban = new GridColumn();
            colDescription = new GridColumn();
            colStringAmount = new GridColumn();
            colStringBalance = new GridColumn();
            colCurrencyRate = new GridColumn();
            colTransactionCode = new GridColumn();
            colReceiverBankBranchCode = new GridColumn();
            colReceiverAccountIban = new GridColumn();
            colFicheType = new GridColumn();
            colStatus = new GridColumn();
            colErpBankCode = new GridColumn();
            colErpCustomerCode = new GridColumn();
            colErpAccountingCode = new GridColumn();
            colErpCreditCardNo = new GridColumn();
            colErpCheckBillNo = new GridColumn();
            colErpSafeDepositCode = new GridColumn();
            colProjectCode = new GridColumn();
            colMuhRefCode = new GridColumn();
            colPlasiyerCode = new GridColumn();
            colDekontNo = new GridColumn();
            colOppositeCurr = new GridColumn();
            colOppositeCurrAmount = new GridColumn();
            colErpFicheNo = new GridColumn();
            colTransactionResult = new GridColumn();
            colUserDescription = new GridColumn();
            colOppositeCurrType = new GridColumn();
            colCustomerCodeManual = new GridColumn();
            colBankCodeManual = new GridColumn();
            colMissingField = new GridColumn();
            getErpBankCodeRepoItemButtonEdit = new RepositoryItemButtonEdit();
            getErpCustomerCodeRepoItemButtonEdit = new RepositoryItemButtonEdit();
            getErpAccountingCodeRepoItemButtonEdit = new RepositoryItemButtonEdit();
            getErpCreditCardNoRepoItemButtonEdit = new RepositoryItemButtonEdit();
            getProjectCodeRepoItemButtonEdit = new RepositoryItemButtonEdit();
            getMuhRefCodeRepoItemButtonEdit = new RepositoryItemButtonEdit();
            getPlasiyerCodeRepoItemButtonEdit = new RepositoryItemButtonEdit();
            getErpCheckBillNoRepoItemButtonEdit = new RepositoryItemButtonEdit();
            getErpSafeDepositCodeRepoItemButtonEdit = new RepositoryItemButtonEdit();
            colDekontNoRepoItemTextEdit = new RepositoryItemTextEdit();
            contextMenuStrip1 = new ContextMenuStrip(components);
            fisInceleToolStripMenuItem = new ToolStripMenuItem();
            fisDegistirToolStripMenuItem = new ToolStripMenuItem();
            changeSlipTypeMenuItem = new ToolStripMenuItem();
            remittalOrEftSlipMenuItem = new ToolStripMenuItem();
            virementSlipMenuItem = new ToolStripMenuItem();
            bankSlipMenuItem = new ToolStripMenuItem();
            checkSlipMenuItem = new ToolStripMenuItem();
            billSlipMenuItem = new ToolStripMenuItem();
            creditCardSlipMenuItem = new ToolStripMenuItem();
            safeDepositSlipMenuItem = new ToolStripMenuItem();
            viewDekontPdfMenuItem = new ToolStripMenuItem();
            setTransactionNonTransferableMenuItem = new ToolStripMenuItem();
            setTransactionTransferableMenuItem = new ToolStripMenuItem();
            setAllCustomerCodeMenuItem = new ToolStripMenuItem();
            setAllBankCodeMenuItem = new ToolStripMenuItem();
            setAllBankCodeForHavaleEftMenuItem = new ToolStripMenuItem();
            setAllBankCodeForTransferMenuItem = new ToolStripMenuItem();
            SuspendLayout();

            // panel1: dates, bank and account, get data, options
            panel1.Dock = DockStyle.Top;
            panel1.Height = 72;
            panel1.Controls.AddRange(new Control[] { label1, dtStart, label2, dtEnd, label3, bankSelectorComboBox, accountSelectorComboBox, getDataButton, chcShowBalanceColumn, chcHideErpRecords });
            label1.AutoSize = true;
            label1.Location = new Point(10, 14);
            label1.Text = "Başlangıç Tarihi:";
            dtStart.Location = new Point(115, 10);
            dtStart.Width = 130;
            label2.AutoSize = true;
            label2.Location = new Point(260, 14);
            label2.Text = "Bitiş Tarihi:";
            dtEnd.Location = new Point(340, 10);
            dtEnd.Width = 130;
            label3.AutoSize = true;
            label3.Location = new Point(490, 14);
            label3.Text = "Banka / Hesap:";
            bankSelectorComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            bankSelectorComboBox.Location = new Point(590, 10);
            bankSelectorComboBox.Width = 150;
            bankSelectorComboBox.SelectedIndexChanged += bankSelectorComboBox_SelectedIndexChanged;
            accountSelectorComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            accountSelectorComboBox.Location = new Point(750, 10);
            accountSelectorComboBox.Width = 250;
            getDataButton.Location = new Point(1010, 8);
            getDataButton.Size = new Size(120, 27);
            getDataButton.Text = "Verileri Getir";
            getDataButton.Click += GetDataButton_Click;
            chcShowBalanceColumn.AutoSize = true;
            chcShowBalanceColumn.Location = new Point(115, 44);
            chcShowBalanceColumn.Text = "Bakiye sütununu göster";
            chcShowBalanceColumn.CheckedChanged += ChcShowBalanceColumn_CheckedChanged;
            chcHideErpRecords.AutoSize = true;
            chcHideErpRecords.Location = new Point(340, 44);
            chcHideErpRecords.Text = "ERP'ye kaydedilmiş kayıtları gizle";

            // bottom: save, slip type, export, grouping choice
            bottomPanel.Dock = DockStyle.Bottom;
            bottomPanel.Height = 70;
            bottomPanel.Controls.AddRange(new Control[] { saveButton, changeSlipTypeButton, saveAsExcelButton, saveAsPdfButton, comboLabelControl, comboAsGrouping, comboInfolabelControl, notificationLabel });
            saveButton.Location = new Point(10, 8);
            saveButton.Size = new Size(110, 28);
            saveButton.Text = "Kaydet";
            saveButton.Click += SaveButton_Click;
            saveButton.Enabled = false;
            changeSlipTypeButton.Location = new Point(130, 8);
            changeSlipTypeButton.Size = new Size(150, 28);
            changeSlipTypeButton.Text = "Fiş Türünü Değiştir";
            changeSlipTypeButton.Click += ChangeSlipTypeButton_Click;
            changeSlipTypeButton.Enabled = false;
            saveAsExcelButton.Location = new Point(290, 8);
            saveAsExcelButton.Size = new Size(110, 28);
            saveAsExcelButton.Text = "Excel'e Aktar";
            saveAsExcelButton.Click += SaveAsExcelButton_Click;
            saveAsPdfButton.Location = new Point(410, 8);
            saveAsPdfButton.Size = new Size(110, 28);
            saveAsPdfButton.Text = "PDF'e Aktar";
            saveAsPdfButton.Click += SaveAsPdfButton_Click;
            comboLabelControl.AutoSize = true;
            comboLabelControl.Location = new Point(540, 14);
            comboLabelControl.Text = "Aktarım Şekli:";
            comboAsGrouping.Properties.Items.AddRange(new object[] { "Gruplayarak aktar", "Tek tek aktar" });
            comboAsGrouping.Location = new Point(640, 10);
            comboAsGrouping.Width = 160;
            comboAsGrouping.SelectedIndex = 0;
            comboInfolabelControl.AutoSize = true;
            comboInfolabelControl.Location = new Point(810, 14);
            comboInfolabelControl.Text = "Gruplayarak aktarımda aynı günün banka fişi kayıtları tek fişte birleşir.";
            notificationLabel.AutoSize = true;
            notificationLabel.Location = new Point(10, 44);
            notificationLabel.Text = "İşlem menüsü için satıra sağ tıklayınız ya da F9 tuşuna basınız.";

            // grdAccountSummary / gridView: rows of DorlevelAccountSummaryData
            grdAccountSummary.Dock = DockStyle.Fill;
            grdAccountSummary.MainView = gridView;
            grdAccountSummary.ContextMenuStrip = contextMenuStrip1;
            gridView.Columns.AddRange(new GridColumn[]
            {
                colDate,
                colUniqueId,
                colAccountBankName,
                colAccountIban,
                colDescription,
                colStringAmount,
                colStringBalance,
                colCurrencyRate,
                colTransactionCode,
                colReceiverBankBranchCode,
                colReceiverAccountIban,
                colFicheType,
                colStatus,
                colErpBankCode,
                colErpCustomerCode,
                colErpAccountingCode,
                colErpCreditCardNo,
                colErpCheckBillNo,
                colErpSafeDepositCode,
                colProjectCode,
                colMuhRefCode,
                colPlasiyerCode,
                colDekontNo,
                colOppositeCurr,
                colOppositeCurrAmount,
                colErpFicheNo,
                colTransactionResult,
                colUserDescription,
                colOppositeCurrType,
                colCustomerCodeManual,
                colBankCodeManual,
                colMissingField
            });
            gridView.OptionsSelection.MultiSelect = true;
            gridView.OptionsPrint.RtfPageHeader = PageHeader;
            gridView.CellValueChanged += GridView_CellValueChanged;
            gridView.SelectionChanged += GridView_SelectionChanged;
            gridView.Click += GridView_Click;
            gridView.ShowingEditor += GridView_ShowingEditor;
            gridView.ValidatingEditor += gridView_ValidatingEditor;
            gridView.CustomDrawCell += GridView_CustomDrawCell;
            gridView.PrintInitialize += GridView_PrintInitialize;
            colDate.FieldName = "Date";
            colDate.Name = "colDate";
            colDate.Caption = "Tarih";
            colDate.Width = 125;
            colDate.OptionsColumn.AllowEdit = false;
            colUniqueId.FieldName = "UniqueId";
            colUniqueId.Name = "colUniqueId";
            colUniqueId.Caption = "İşlem No";
            colUniqueId.Width = 110;
            colUniqueId.OptionsColumn.AllowEdit = false;
            colAccountBankName.FieldName = "AccountBankName";
            colAccountBankName.Name = "colAccountBankName";
            colAccountBankName.Caption = "Banka";
            colAccountBankName.Width = 100;
            colAccountBankName.OptionsColumn.AllowEdit = false;
            colAccountIban.FieldName = "AccountIban";
            colAccountIban.Name = "colAccountIban";
            colAccountIban.Caption = "Hesap IBAN";
            colAccountIban.Width = 190;
            colAccountIban.OptionsColumn.AllowEdit = false;
            colDescription.FieldName = "Description";
            colDescription.Name = "colDescription";
            colDescription.Caption = "Açıklama";
            colDescription.Width = 250;
            colDescription.OptionsColumn.AllowEdit = false;
            colStringAmount.FieldName = "StringAmount";
            colStringAmount.Name = "colStringAmount";
            colStringAmount.Caption = "Tutar";
            colStringAmount.Width = 100;
            colStringAmount.OptionsColumn.AllowEdit = false;
            colStringBalance.FieldName = "StringBalance";
            colStringBalance.Name = "colStringBalance";
            colStringBalance.Caption = "Bakiye";
            colStringBalance.Width = 100;
            colStringBalance.OptionsColumn.AllowEdit = false;
            colCurrencyRate.FieldName = "CurrencyRate";
            colCurrencyRate.Name = "colCurrencyRate";
            colCurrencyRate.Caption = "Döviz Kuru";
            colCurrencyRate.Width = 80;
            colTransactionCode.FieldName = "TransactionCode";
            colTransactionCode.Name = "colTransactionCode";
            colTransactionCode.Caption = "İşlem Kodu";
            colTransactionCode.Width = 80;
            colTransactionCode.OptionsColumn.AllowEdit = false;
            colReceiverBankBranchCode.FieldName = "ReceiverBankBranchCode";
            colReceiverBankBranchCode.Name = "colReceiverBankBranchCode";
            colReceiverBankBranchCode.Caption = "Karşı Banka/Şube Kodu";
            colReceiverBankBranchCode.Width = 110;
            colReceiverBankBranchCode.OptionsColumn.AllowEdit = false;
            colReceiverAccountIban.FieldName = "ReceiverAccountIban";
            colReceiverAccountIban.Name = "colReceiverAccountIban";
            colReceiverAccountIban.Caption = "Karşı Hesap IBAN";
            colReceiverAccountIban.Width = 190;
            colReceiverAccountIban.OptionsColumn.AllowEdit = false;
            colFicheType.FieldName = "FicheType";
            colFicheType.Name = "colFicheType";
            colFicheType.Caption = "Fiş Türü";
            colFicheType.Width = 110;
            colFicheType.OptionsColumn.AllowEdit = false;
            colStatus.FieldName = "Status";
            colStatus.Name = "colStatus";
            colStatus.Caption = "Durum";
            colStatus.Width = 120;
            colStatus.OptionsColumn.AllowEdit = false;
            colErpBankCode.FieldName = "ErpBankCode";
            colErpBankCode.Name = "colErpBankCode";
            colErpBankCode.Caption = "ERP Banka Kodu";
            colErpBankCode.Width = 110;
            colErpBankCode.ColumnEdit = getErpBankCodeRepoItemButtonEdit;
            colErpCustomerCode.FieldName = "ErpCustomerCode";
            colErpCustomerCode.Name = "colErpCustomerCode";
            colErpCustomerCode.Caption = "ERP Cari Kodu";
            colErpCustomerCode.Width = 110;
            colErpCustomerCode.ColumnEdit = getErpCustomerCodeRepoItemButtonEdit;
            colErpAccountingCode.FieldName = "AccountingCode";
            colErpAccountingCode.Name = "colErpAccountingCode";
            colErpAccountingCode.Caption = "ERP Muhasebe Kodu";
            colErpAccountingCode.Width = 110;
            colErpAccountingCode.ColumnEdit = getErpAccountingCodeRepoItemButtonEdit;
            colErpCreditCardNo.FieldName = "ErpCreditCardNo";
            colErpCreditCardNo.Name = "colErpCreditCardNo";
            colErpCreditCardNo.Caption = "ERP Kredi Kartı No";
            colErpCreditCardNo.Width = 110;
            colErpCreditCardNo.ColumnEdit = getErpCreditCardNoRepoItemButtonEdit;
            colErpCheckBillNo.FieldName = "ErpCheckBillNo";
            colErpCheckBillNo.Name = "colErpCheckBillNo";
            colErpCheckBillNo.Caption = "ERP Çek/Senet No";
            colErpCheckBillNo.Width = 110;
            colErpCheckBillNo.ColumnEdit = getErpCheckBillNoRepoItemButtonEdit;
            colErpSafeDepositCode.FieldName = "ErpSafeDepositCode";
            colErpSafeDepositCode.Name = "colErpSafeDepositCode";
            colErpSafeDepositCode.Caption = "ERP Kasa Kodu";
            colErpSafeDepositCode.Width = 110;
            colErpSafeDepositCode.ColumnEdit = getErpSafeDepositCodeRepoItemButtonEdit;
            colProjectCode.FieldName = "ProjectCode";
            colProjectCode.Name = "colProjectCode";
            colProjectCode.Caption = "Proje Kodu";
            colProjectCode.Width = 90;
            colProjectCode.ColumnEdit = getProjectCodeRepoItemButtonEdit;
            colMuhRefCode.FieldName = "MuhRefCode";
            colMuhRefCode.Name = "colMuhRefCode";
            colMuhRefCode.Caption = "Muhasebe Referans Kodu";
            colMuhRefCode.Width = 110;
            colMuhRefCode.ColumnEdit = getMuhRefCodeRepoItemButtonEdit;
            colPlasiyerCode.FieldName = "PlasiyerCode";
            colPlasiyerCode.Name = "colPlasiyerCode";
            colPlasiyerCode.Caption = "Plasiyer Kodu";
            colPlasiyerCode.Width = 90;
            colPlasiyerCode.ColumnEdit = getPlasiyerCodeRepoItemButtonEdit;
            colDekontNo.FieldName = "DekontNo";
            colDekontNo.Name = "colDekontNo";
            colDekontNo.Caption = "Dekont No";
            colDekontNo.Width = 100;
            colDekontNo.ColumnEdit = colDekontNoRepoItemTextEdit;
            colOppositeCurr.FieldName = "OppositeCurr";
            colOppositeCurr.Name = "colOppositeCurr";
            colOppositeCurr.Caption = "Karşı Döviz";
            colOppositeCurr.Width = 70;
            colOppositeCurr.OptionsColumn.AllowEdit = false;
            colOppositeCurrAmount.FieldName = "OppositeCurrAmount";
            colOppositeCurrAmount.Name = "colOppositeCurrAmount";
            colOppositeCurrAmount.Caption = "Karşı Döviz Kuru";
            colOppositeCurrAmount.Width = 90;
            colErpFicheNo.FieldName = "ErpFicheNo";
            colErpFicheNo.Name = "colErpFicheNo";
            colErpFicheNo.Caption = "ERP Fiş No";
            colErpFicheNo.Width = 90;
            colErpFicheNo.OptionsColumn.AllowEdit = false;
            colTransactionResult.FieldName = "TransactionResult";
            colTransactionResult.Name = "colTransactionResult";
            colTransactionResult.Caption = "İşlem Sonucu";
            colTransactionResult.Width = 200;
            colTransactionResult.OptionsColumn.AllowEdit = false;
            colUserDescription.FieldName = "GeneralExplanation";
            colUserDescription.Name = "colUserDescription";
            colUserDescription.Caption = "Kullanıcı Açıklaması";
            colUserDescription.Width = 200;
            colUserDescription.OptionsColumn.AllowEdit = false;
            colOppositeCurrType.FieldName = "OppositeCurrType";
            colOppositeCurrType.Name = "colOppositeCurrType";
            colOppositeCurrType.Caption = "Karşı Döviz Türü";
            colOppositeCurrType.Width = 70;
            colOppositeCurrType.Visible = false;
            colOppositeCurrType.OptionsColumn.AllowEdit = false;
            colCustomerCodeManual.FieldName = "CustomerCodeManual";
            colCustomerCodeManual.Name = "colCustomerCodeManual";
            colCustomerCodeManual.Caption = "Cari Kodu Elle Seçildi";
            colCustomerCodeManual.Width = 70;
            colCustomerCodeManual.Visible = false;
            colCustomerCodeManual.OptionsColumn.AllowEdit = false;
            colBankCodeManual.FieldName = "BankCodeManual";
            colBankCodeManual.Name = "colBankCodeManual";
            colBankCodeManual.Caption = "Banka Kodu Elle Seçildi";
            colBankCodeManual.Width = 70;
            colBankCodeManual.Visible = false;
            colBankCodeManual.OptionsColumn.AllowEdit = false;
            colMissingField.FieldName = "MissingField";
            colMissingField.Name = "colMissingField";
            colMissingField.Caption = "Eksik Alanlar";
            colMissingField.Width = 150;
            colMissingField.Visible = false;
            colMissingField.OptionsColumn.AllowEdit = false;
            getErpBankCodeRepoItemButtonEdit.ButtonClick += GetErpBankCodeRepoItemButtonEdit_ButtonClick;
            getErpCustomerCodeRepoItemButtonEdit.ButtonClick += GetErpCustomerCodeRepoItemButtonEdit_ButtonClick;
            getErpAccountingCodeRepoItemButtonEdit.ButtonClick += GetErpAccountingCodeRepoItemButtonEdit_ButtonClick;
            getErpCreditCardNoRepoItemButtonEdit.ButtonClick += getErpCreditCardNoRepoItemButtonEdit_ButtonClick;
            getProjectCodeRepoItemButtonEdit.ButtonClick += GetProjectCodeRepoItemButtonEdit_ButtonClick;
            getMuhRefCodeRepoItemButtonEdit.ButtonClick += GetMuhRefCodeRepoItemButtonEdit_ButtonClick;
            getPlasiyerCodeRepoItemButtonEdit.ButtonClick += GetPlasiyerCodeRepoItemButtonEdit_ButtonClick;
            getErpCheckBillNoRepoItemButtonEdit.ButtonClick += GetErpCheckBillNoRepoItemButtonEdit_ButtonClick;
            getErpSafeDepositCodeRepoItemButtonEdit.ButtonClick += GetErpSafeDepositCodeRepoItemButtonEdit_ButtonClick;

            // contextMenuStrip1: opened by right click on the grid or F9
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { fisInceleToolStripMenuItem, fisDegistirToolStripMenuItem, changeSlipTypeMenuItem, viewDekontPdfMenuItem, setTransactionNonTransferableMenuItem, setTransactionTransferableMenuItem, setAllCustomerCodeMenuItem, setAllBankCodeMenuItem });
            changeSlipTypeMenuItem.DropDownItems.AddRange(new ToolStripItem[] { remittalOrEftSlipMenuItem, virementSlipMenuItem, bankSlipMenuItem, checkSlipMenuItem, billSlipMenuItem, creditCardSlipMenuItem, safeDepositSlipMenuItem });
            setAllBankCodeMenuItem.DropDownItems.AddRange(new ToolStripItem[] { setAllBankCodeForHavaleEftMenuItem, setAllBankCodeForTransferMenuItem });
            contextMenuStrip1.Opening += contextMenuStrip1_Opening;
            fisInceleToolStripMenuItem.Text = "Fiş İncele";
            fisInceleToolStripMenuItem.Click += fisInceleToolStripMenuItem_Click;
            fisDegistirToolStripMenuItem.Text = "Fiş Değiştir";
            fisDegistirToolStripMenuItem.Click += fisDegistirToolStripMenuItem_Click;
            changeSlipTypeMenuItem.Text = "Fiş Türünü Değiştir";
            remittalOrEftSlipMenuItem.Text = "Havale/EFT Fişi";
            remittalOrEftSlipMenuItem.Click += RemittalOrEftSlipMenuItem_Click;
            virementSlipMenuItem.Text = "Virman Fişi";
            virementSlipMenuItem.Click += VirementSlipMenuItem_Click;
            bankSlipMenuItem.Text = "Banka Hesap Fişi";
            bankSlipMenuItem.Click += BankSlipMenuItem_Click;
            checkSlipMenuItem.Text = "Çek Fişi";
            checkSlipMenuItem.Click += CheckSlipMenuItem_Click;
            billSlipMenuItem.Text = "Senet Fişi";
            billSlipMenuItem.Click += BillSlipMenuItem_Click;
            creditCardSlipMenuItem.Text = "Kredi Kartı Fişi";
            creditCardSlipMenuItem.Click += CreditCardSlipMenuItem_Click;
            safeDepositSlipMenuItem.Text = "Kasa Fişi";
            safeDepositSlipMenuItem.Click += SafeDepositSlipMenuItem_Click;
            viewDekontPdfMenuItem.Text = "Dekont Görüntüle";
            viewDekontPdfMenuItem.Click += ViewDekontPdfMenuItem_Click;
            setTransactionNonTransferableMenuItem.Text = "Aktarılmayacak Olarak İşaretle";
            setTransactionNonTransferableMenuItem.Click += SetTransactionNonTransferableMenuItem_Click;
            setTransactionTransferableMenuItem.Text = "Aktarılacak Olarak İşaretle";
            setTransactionTransferableMenuItem.Click += SetTransactionTransferableMenuItem_Click;
            setAllCustomerCodeMenuItem.Text = "Seçilenlere Cari Kodu Ata";
            setAllCustomerCodeMenuItem.Click += setAllCustomerCodeMenuItem_Click;
            setAllBankCodeMenuItem.Text = "Seçilenlere Banka Kodu Ata";
            setAllBankCodeForHavaleEftMenuItem.Text = "Havale/EFT Kayıtlarına";
            setAllBankCodeForHavaleEftMenuItem.Click += setAllBankCodeForHavaleEftMenuItem_Click;
            setAllBankCodeForTransferMenuItem.Text = "Virman Kayıtlarına";
            setAllBankCodeForTransferMenuItem.Click += setAllBankCodeForTransferMenuItem_Click;

            // AccountSummary
            ClientSize = new Size(1280, 720);
            Controls.Add(grdAccountSummary);
            Controls.Add(bottomPanel);
            Controls.Add(panel1);
            KeyPreview = true;
            Name = "AccountSummary";
            Load += AccountSummary_Load;
            KeyUp += AccountSummary_KeyUp;
            FormClosed += AccountSummary_FormClosed;
            ResumeLayout(false);
        }
    }
}
