/*
 * Serves the statement screen from two stores: the ERP database, opened anew by OpenErpDb for each
 * call, and the local SQLite file. The Set methods copy ERP bank cards, customer bank accounts and
 * cheques/bills into local tables, wiping and refilling each table in one transaction. Matching
 * reads only those copies, so it sees the ERP as of the last copy. Direct reads, card updates and
 * lookups go to the ERP itself, and an update reaches the copies only at the next Set call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Dapper;
using eLogoBanking.Common;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Repository;
using eLogoBanking.Common.Utility;
using fenmeLia.Forms;
using fenmeLia.Models;
using NetOpenX50;

namespace fenmeLia.Process
{
    /// <summary>
    /// ERP reads, matching, lookups, card updates and the local copies of the ERP's bank cards,
    /// customer cards and cheques/bills. Matching reads the local copies, refreshed on every load.
    /// </summary>
    public static partial class ProcessHelper
    {
        /// <summary>
        /// Callers append WHERE and ORDER BY, so the query ends at FROM. CARI_KOD goes to
        /// BorcCariKodu for types 0 and 1 and to ScVerilenK for types 2 and 3, and the other column
        /// stays null: type 2 with customer "C01" gives ScVerilenK "C01". The LEFT JOIN keeps rows
        /// with no TBLDOVIZ match, and their DovCinsi becomes 'TL'.
        /// </summary>
        private const string CheckBillSelect = @"SELECT c.NO AS CheckBillNo, c.TIP AS Tip,
    CASE WHEN c.TIP IN (0, 1) THEN c.CARI_KOD END AS BorcCariKodu, CASE WHEN c.TIP IN (2, 3) THEN c.CARI_KOD END AS ScVerilenK,
    c.PLASIYER_KODU AS PlasiyerCode, c.PROJE_KODU AS ProjectCode, c.REFKOD AS MuhRefCode, 'TL' AS Currency, COALESCE(d.KOD, 'TL') AS DovCinsi,
    c.TUTAR AS Amount, c.DOVIZ_TUTAR AS DovTutar, c.DOVIZ_TIPI AS DOVTIP
FROM TBLCEKSEN c LEFT JOIN TBLDOVIZ d ON d.SIRA = c.DOVIZ_TIPI";

        /// <summary>
        /// Adds Tip, which the local CheckBills insert needs for its key.
        /// </summary>
        private class CheckBillRow : CheckBillModel
        {
            public int Tip { get; set; }
        }

        private class CariSabitRow : CariSabitDetail
        {
            public string Iban { get; set; }
            public string HesapNo { get; set; }
        }

        /// <summary>
        /// The path is resolved from the current settings on each call; the caller disposes the
        /// connection.
        /// </summary>
        private static IDbConnection OpenErpDb() => ErpDatabase.Open(AppSettings.FullPath(AppSettings.Current.ErpDatabaseFile));

        #region Matching (local copies)

        /// <summary>
        /// The &lt;&gt; '' guards stop blank values from matching blank columns, and null
        /// parameters match nothing in SQL: iban "" with accountNo "123" finds only HesapNo 123.
        /// There is no ORDER BY, so which of several matches comes first is not fixed; no match
        /// gives an empty model, never null.
        /// </summary>
        public static NetHesModel GetMatchedNetHesCodeByIbanOrAccountNo(string iban, string accountNo, string currency)
        {
            using (var connection = LocalDatabase.Open())
                return connection.QueryFirstOrDefault<NetHesModel>(
                    "SELECT NetHesKodu AS NetHesCode, BankaKodu AS NetBankCode FROM BnkHesSabits WHERE (Iban = @iban AND @iban <> '') OR (HesapNo = @accountNo AND @accountNo <> '')",
                    new { iban, accountNo }) ?? new NetHesModel();
        }

        public static string GetMatchedBankCodeByIbanOrAccountNo(string iban, string accountNo, string currency, string description, TransactionVoucherType type, string netHesCode, string netBankCode)
        {
            using (var connection = LocalDatabase.Open())
                return connection.QueryFirstOrDefault<string>(
                    "SELECT NetHesKodu FROM BnkHesSabits WHERE (Iban = @iban AND @iban <> '') OR (HesapNo = @accountNo AND @accountNo <> '')",
                    new { iban, accountNo }) ?? "";
        }

        /// <summary>
        /// Customers copied with no bank account have a null IBAN and number, so they never match.
        /// </summary>
        public static string GetMatchedCustomerCodeByIbanOrAccountNo(string iban, string accountNo, string description, TransactionVoucherType type)
        {
            using (var connection = LocalDatabase.Open())
                return connection.QueryFirstOrDefault<string>(
                    "SELECT CariKod FROM CariSabits WHERE (Iban = @iban AND @iban <> '') OR (HesapNo = @accountNo AND @accountNo <> '')",
                    new { iban, accountNo }) ?? "";
        }

        /// <summary>
        /// SELECT * maps the local columns onto the detail by name; an unknown code gives an empty
        /// detail, never null.
        /// </summary>
        public static BnkHesSabitDetail GetBnkHesSabitDetailFromBankCode(string code)
        {
            using (var connection = LocalDatabase.Open())
                return connection.QueryFirstOrDefault<BnkHesSabitDetail>("SELECT * FROM BnkHesSabits WHERE NetHesKodu = @code", new { code }) ?? new BnkHesSabitDetail();
        }

        /// <summary>
        /// A customer's several local rows, one per bank account, repeat the same selected fields,
        /// so the first row serves.
        /// </summary>
        public static CariSabitDetail GetCariSabitDetailByCariCode(string code)
        {
            using (var connection = LocalDatabase.Open())
                return connection.QueryFirstOrDefault<CariSabitDetail>("SELECT CariKod, CariIsim, PlasiyerKodu, DovizTipi FROM CariSabits WHERE CariKod = @code", new { code }) ?? new CariSabitDetail();
        }

        /// <summary>The cheque or bill of that kind and number from the local copy; null when none.</summary>
        public static CheckBillModel GetCheckBillFromTable(TCekSenType type, string number)
        {
            // Tip together with the number is the local key, so at most one row matches; the type
            // is passed as its integer.
            using (var connection = LocalDatabase.Open())
                return connection.QueryFirstOrDefault<CheckBillModel>("SELECT * FROM CheckBills WHERE Tip = @type AND CheckBillNo = @number", new { type = (int)type, number });
        }

        #endregion

        #region Local copies

        public static void SetBnkHesSabits()
        {
            List<BnkHesSabitDetail> rows;
            // The ERP read finishes, and its connection closes, before the local table is touched,
            // so a failed read keeps the old copy.
            using (var erp = OpenErpDb())
                rows = erp.Query<BnkHesSabitDetail>("SELECT NETHESKODU AS NetHesKodu, BANKAKODU AS BankaKodu, IBAN AS Iban, HESAPNO AS HesapNo, DOVIZ_TIPI AS DovizTipi FROM TBLBNKHESSABIT").ToList();
            // NetHesKodu is the local key, so duplicate ERP codes make the insert fail and roll
            // the refresh back.
            Replace("BnkHesSabits", "INSERT INTO BnkHesSabits (NetHesKodu, BankaKodu, Iban, HesapNo, DovizTipi) VALUES (@NetHesKodu, @BankaKodu, @Iban, @HesapNo, @DovizTipi)", rows);
        }

        /// <summary>One local row per customer bank account (customers without one get a row without IBAN).</summary>
        public static void SetCariSabits()
        {
            List<CariSabitRow> rows;
            using (var erp = OpenErpDb())
                rows = erp.Query<CariSabitRow>(@"SELECT c.CARI_KOD AS CariKod, c.CARI_ISIM AS CariIsim, c.PLASIYER_KODU AS PlasiyerKodu, c.DOVIZ_TIPI AS DovizTipi, b.IBAN AS Iban, b.HESAPNO AS HesapNo
FROM TBLCASABIT c LEFT JOIN TBLCABANKA b ON b.CARI_KOD = c.CARI_KOD").ToList();
            Replace("CariSabits", "INSERT INTO CariSabits (CariKod, CariIsim, PlasiyerKodu, DovizTipi, Iban, HesapNo) VALUES (@CariKod, @CariIsim, @PlasiyerKodu, @DovizTipi, @Iban, @HesapNo)", rows);
        }

        public static void SetCheckBills()
        {
            List<CheckBillRow> rows;
            using (var erp = OpenErpDb())
                rows = erp.Query<CheckBillRow>(CheckBillSelect).ToList();
            Replace("CheckBills", @"INSERT INTO CheckBills (Tip, CheckBillNo, BorcCariKodu, ScVerilenK, PlasiyerCode, ProjectCode, MuhRefCode, Currency, DovCinsi, Amount, DovTutar, DOVTIP)
VALUES (@Tip, @CheckBillNo, @BorcCariKodu, @ScVerilenK, @PlasiyerCode, @ProjectCode, @MuhRefCode, @Currency, @DovCinsi, @Amount, @DovTutar, @DOVTIP)", rows);
        }

        /// <summary>
        /// Dapper runs the insert once per item; if one throws, the uncommitted transaction is
        /// disposed and the delete is undone with it. An empty list leaves the table empty. The
        /// table name goes into the SQL text, so only fixed names may be passed.
        /// </summary>
        private static void Replace<T>(string table, string insert, List<T> rows)
        {
            using (var connection = LocalDatabase.Open())
            using (var transaction = connection.BeginTransaction())
            {
                connection.Execute("DELETE FROM " + table, transaction: transaction);
                connection.Execute(insert, rows, transaction);
                transaction.Commit();
            }
        }

        #endregion

        #region ERP reads

        /// <summary>
        /// An unknown customer and a null PLASIYER_KODU both become "".
        /// </summary>
        public static string GetPlasiyerCodeFromCurrentAccount(string customerCode)
        {
            using (var connection = OpenErpDb())
                return connection.QueryFirstOrDefault<string>("SELECT PLASIYER_KODU FROM TBLCASABIT WHERE CARI_KOD = @customerCode", new { customerCode }) ?? "";
        }

        /// <summary>Cheques or bills of that kind still in portfolio; by number and customer when given.</summary>
        public static List<CheckBillModel> GetCheckBills(TCekSenType type, string number, string customerCode)
        {
            // For example, number "" and customer "C01" list every in-portfolio item of that type
            // for C01, ordered by number.
            using (var connection = OpenErpDb())
                return connection.Query<CheckBillModel>(CheckBillSelect + @" WHERE c.TIP = @type AND c.PORTFOYDE = 1
    AND (COALESCE(@number, '') = '' OR c.NO = @number) AND (COALESCE(@customerCode, '') = '' OR c.CARI_KOD = @customerCode) ORDER BY c.NO",
                    new { type = (int)type, number, customerCode }).ToList();
        }

        /// <summary>Cheques or bills of that kind still in portfolio whose number appears in the text.</summary>
        public static List<CheckBillModel> GetErpChecksByDescription(string description, TCekSenType type)
        {
            // Any number contained in the text matches, ignoring case, so several rows may come
            // back: text containing "10045" also matches the numbers "100" and "45".
            using (var connection = OpenErpDb())
                return connection.Query<CheckBillModel>(CheckBillSelect + " WHERE c.TIP = @type AND c.PORTFOYDE = 1 AND instr(upper(@description), upper(c.NO)) > 0 ORDER BY c.NO",
                    new { type = (int)type, description }).ToList();
        }

        /// <summary>The ERP bank account card of the statement account's IBAN; "" when none.</summary>
        public static string GetErpFromBnkDebt(string debtorIban)
        {
            // Reads the ERP directly, so it sees cards changed since the last local copy.
            using (var connection = OpenErpDb())
                return connection.QueryFirstOrDefault<string>("SELECT NETHESKODU FROM TBLBNKHESSABIT WHERE IBAN = @debtorIban", new { debtorIban }) ?? "";
        }

        public static string GetReceiverBankBranchCode(string bankCode, string branchCode)
        {
            // Skips null or empty parts: "0046" and "12" give "0046 / 12", a single part comes
            // back bare, and no parts give "".
            return string.Join(" / ", new[] { bankCode, branchCode }.Where(s => !string.IsNullOrEmpty(s)));
        }

        public static string GetReceiverAccountIban(string iban, string accountNo)
        {
            // The account number is used only when the IBAN is null or empty; both null give "".
            return !string.IsNullOrEmpty(iban) ? iban : accountNo ?? "";
        }

        public static bool IsOpenProjectApp() => IsOpenModule("PROJE");

        public static bool IsOpenMuhRefApp() => IsOpenModule("MUHREF");

        public static bool IsOpenPlasiyerApp() => IsOpenModule("PLASIYER");

        private static bool IsOpenModule(string module)
        {
            // A missing module row reads as 0, so only an ACIK value equal to 1 counts as open.
            using (var connection = OpenErpDb())
                return connection.QueryFirstOrDefault<int>("SELECT ACIK FROM TBLMODUL WHERE MODUL = @module", new { module }) == 1;
        }

        /// <summary>Whether an ERP bank account card in that currency ("TL", "USD"...) has the account number.</summary>
        public static bool ControlAccountNo(string accountNo, string currency)
        {
            return HasBankCard("HESAPNO", accountNo, currency);
        }

        /// <summary>Whether an ERP bank account card in that currency ("TL", "USD"...) has the IBAN.</summary>
        public static bool ControlIban(string iban, string currency)
        {
            return HasBankCard("IBAN", iban, currency);
        }

        private static bool HasBankCard(string column, string value, string currency)
        {
            // A blank IBAN or number never counts as a card, and no query runs.
            if (string.IsNullOrEmpty(value))
                return false;
            // column is spliced into the SQL text, so it must be a fixed column name. The currency
            // code becomes its TBLDOVIZ SIRA; a code with no row there is compared against type 0.
            using (var connection = OpenErpDb())
                return connection.ExecuteScalar<int>("SELECT COUNT(*) FROM TBLBNKHESSABIT WHERE " + column + " = @value AND DOVIZ_TIPI = COALESCE((SELECT SIRA FROM TBLDOVIZ WHERE KOD = @currency), 0)",
                    new { value, currency }) > 0;
        }

        /// <summary>The banking service's currency key of an ERP currency type, through the currency's code.</summary>
        public static int GetCurrencyNumberFromDorlevelNumber(int erpCurrencyType)
        {
            if (erpCurrencyType == 0)
                return 0;
            string code;
            using (var connection = OpenErpDb())
                code = connection.QueryFirstOrDefault<string>("SELECT KOD FROM TBLDOVIZ WHERE SIRA = @erpCurrencyType", new { erpCurrencyType });
            // Picks the dictionary key whose value is the ERP currency code; no such entry, or no
            // TBLDOVIZ row, leaves a default pair whose key is 0.
            return Constant.DorlevelCurrencyTypes.FirstOrDefault(p => p.Value == code).Key;
        }

        /// <summary>The ERP currency type of a banking service currency key, through the currency's code.</summary>
        public static int GetDorlevelCurrencyNumber(int key)
        {
            // Key 0, or a key absent from the dictionary, returns 0 without a query; a code with
            // no TBLDOVIZ row also gives 0.
            if (key == 0 || !Constant.DorlevelCurrencyTypes.TryGetValue((short)key, out var code))
                return 0;
            using (var connection = OpenErpDb())
                return connection.QueryFirstOrDefault<int>("SELECT SIRA FROM TBLDOVIZ WHERE KOD = @code", new { code });
        }

        /// <summary>The ERP's rate of that currency type, day and rate type, as text in the current culture; "0" when none.</summary>
        public static string GetCurrencyValueFromERP(int erpCurrencyType, DateTime date, int rateType)
        {
            using (var connection = OpenErpDb())
            {
                // Only the day counts, matched as invariant yyyy-MM-dd text, so the time of day
                // and the machine's culture do not affect the match.
                var rate = connection.QueryFirstOrDefault<double?>("SELECT KUR FROM TBLDOVKUR WHERE SIRA = @erpCurrencyType AND TARIH = @day AND TIP = @rateType",
                    new { erpCurrencyType, day = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), rateType });
                return rate?.ToString() ?? "0";
            }
        }

        /// <summary>
        /// An unknown code gives 0, the same result as type 0; the credit card read below behaves
        /// the same way.
        /// </summary>
        public static int GetSafeDepositCurrencyType(string code)
        {
            using (var connection = OpenErpDb())
                return connection.QueryFirstOrDefault<int>("SELECT DOVIZ_TIPI FROM TBLKASA WHERE KOD = @code", new { code });
        }

        public static int GetCreditCardDovizTipi(string cardNo)
        {
            using (var connection = OpenErpDb())
                return connection.QueryFirstOrDefault<int>("SELECT DOVIZ_TIPI FROM TBLKREDIKARTI WHERE KOD = @cardNo", new { cardNo });
        }

        #endregion

        #region Card updates

        /// <summary>Gives the chosen customer card the row's counterpart IBAN/number, taking it off any other card.</summary>
        public static void UpdateCustomerCard(DorlevelAccountSummaryData row)
        {
            // Does nothing without a chosen customer, or without either a counterpart IBAN or
            // account number.
            if (string.IsNullOrEmpty(row.ErpCustomerCode) || (string.IsNullOrEmpty(row.ReceiverIban) && string.IsNullOrEmpty(row.ReceiverAccountNo)))
                return;
            using (var connection = OpenErpDb())
                connection.Execute(@"DELETE FROM TBLCABANKA WHERE (COALESCE(@iban, '') <> '' AND IBAN = @iban) OR (COALESCE(@iban, '') = '' AND HESAPNO = @accountNo);
INSERT INTO TBLCABANKA (CARI_KOD, IBAN, HESAPNO) VALUES (@code, @iban, @accountNo);",
                    new { code = row.ErpCustomerCode, iban = row.ReceiverIban, accountNo = row.ReceiverAccountNo });
        }

        /// <summary>Stores the row's counterpart IBAN (and number, when given) on the chosen bank card.</summary>
        public static void UpdateBankCard(DorlevelAccountSummaryData row)
        {
            // A code that matches no card updates nothing and raises no error.
            if (string.IsNullOrEmpty(row.ErpBankCode))
                return;
            using (var connection = OpenErpDb())
                connection.Execute("UPDATE TBLBNKHESSABIT SET IBAN = COALESCE(NULLIF(@iban, ''), IBAN), HESAPNO = COALESCE(NULLIF(@accountNo, ''), HESAPNO) WHERE NETHESKODU = @code",
                    new { code = row.ErpBankCode, iban = row.ReceiverIban, accountNo = row.ReceiverAccountNo });
        }

        #endregion

        #region Lookups (null when cancelled)

        public static string GetErpCustomerCodeFromLookUp() =>
            LookUp("Cari Hesaplar", "SELECT CARI_KOD AS Code, CARI_ISIM AS Name FROM TBLCASABIT ORDER BY CARI_KOD");

        /// <summary>Bank account cards other than the statement account's own.</summary>
        public static string GetErpBankCodeFromLookUp(string netHesCode, int voucherType) =>
            LookUp("Banka Hesapları", "SELECT NETHESKODU AS Code, ISIM AS Name FROM TBLBNKHESSABIT WHERE NETHESKODU <> COALESCE(@netHesCode, '') ORDER BY NETHESKODU", new { netHesCode });

        public static string GetProjectCodeFromLookUp() =>
            LookUp("Projeler", "SELECT KOD AS Code, ISIM AS Name FROM TBLPROJE ORDER BY KOD");

        public static string GetMuhRefCodeFromLookUp() =>
            LookUp("Muhasebe Referans Kodları", "SELECT KOD AS Code, ISIM AS Name FROM TBLREFKOD ORDER BY KOD");

        public static string GetPlasiyerCodeFromLookUp() =>
            LookUp("Plasiyerler", "SELECT KOD AS Code, ISIM AS Name FROM TBLPLASIYER ORDER BY KOD");

        public static string GetErpAccountingCodeFromLookUp() =>
            LookUp("Muhasebe Hesapları", "SELECT KOD AS Code, ISIM AS Name FROM TBLMUHPLAN ORDER BY KOD");

        public static string GetCreditCardNoFromLookUp() =>
            LookUp("Kredi Kartları", "SELECT KOD AS Code, ISIM AS Name FROM TBLKREDIKARTI ORDER BY KOD");

        /// <summary>Safe deposits in the given ERP currency types, e.g. "0,2".</summary>
        public static string GetSafeDepositCodeFromLookUp(string currencyTypes)
        {
            // Parts are trimmed and parsed, so "0, 2" gives [0, 2], and Dapper expands the list
            // into IN; a non-numeric part throws FormatException before any query runs.
            var types = currencyTypes.Split(',').Select(t => int.Parse(t.Trim())).ToList();
            return LookUp("Kasalar", "SELECT KOD AS Code, ISIM AS Name FROM TBLKASA WHERE DOVIZ_TIPI IN @types ORDER BY KOD", new { types });
        }

        /// <summary>
        /// Rows are loaded and the ERP connection closed before the dialog opens, so no connection
        /// stays open while the user chooses; any result but OK, such as Cancel, gives null.
        /// </summary>
        private static string LookUp(string caption, string sql, object param = null)
        {
            List<LookUpItem> items;
            using (var connection = OpenErpDb())
                items = connection.Query<LookUpItem>(sql, param).ToList();
            using (var form = new LookUpForm(caption, items))
                return form.ShowDialog() == DialogResult.OK ? form.SelectedCode : null;
        }

        #endregion
    }
}
