using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Utility;
using fenmeLia.LogoApp;
using fenmeLia.Models;
using NetOpenX50;

namespace fenmeLia.Process
{
    /// <summary>
    /// Posting the rows as ERP slips (through the ERP API, NetOpenX50.ErpSlips) and reading the posted slips back.
    /// Slip lines carry the bank transaction's id (UNIQUEID); amounts are stored absolute with the direction in BA.
    /// </summary>
    public static partial class ProcessHelper
    {
        /// <summary>CheckBillTableType (1 received cheque, 2 given cheque, 3 received bill, 4 given bill) as the ERP's cheque/bill kind.</summary>
        private static readonly TCekSenType[] CheckBillKinds = { TCekSenType.csMCEK, TCekSenType.csMCEK, TCekSenType.csBCEK, TCekSenType.csMSEN, TCekSenType.csBSEN };

        /// <summary>The transaction GetFicheNoByUniqueId was last asked about: GetDekoTra puts its line first.</summary>
        private static string _lastUniqueId;

        #region Posted slips

        /// <summary>
        /// The number of the slip that posted the transaction; "" when unposted. A transaction is posted once, so
        /// every slip kind is searched: the type given on reload is the bank's own even when the user changed it.
        /// </summary>
        public static string GetFicheNoByUniqueId(string uniqueId, TransactionVoucherType type, string debitOrCredit)
        {
            _lastUniqueId = uniqueId;
            using (var connection = OpenErpDb())
                return connection.QueryFirstOrDefault<string>("SELECT FISNO FROM VWFISSATIR WHERE UNIQUEID = @uniqueId ORDER BY SIRA", new { uniqueId }) ?? "";
        }

        /// <summary>The explanation of the transaction's slip line; "" when unposted.</summary>
        public static string GetDescriptionByUniqueId(string uniqueId, TransactionVoucherType type, string debitOrCredit)
        {
            using (var connection = OpenErpDb())
                return connection.QueryFirstOrDefault<string>("SELECT COALESCE(ACIKLAMA, '') FROM VWFISSATIR WHERE UNIQUEID = @uniqueId ORDER BY SIRA", new { uniqueId }) ?? "";
        }

        /// <summary>The transfer slip's first line (the statement account's side).</summary>
        public static BankLogTraDetail GetBankaLogTra(string ficheNo)
        {
            using (var connection = OpenErpDb())
                return connection.QueryFirstOrDefault<BankLogTraDetail>(@"SELECT ISLEMTIPI AS IslemTipi, KARSIHESKODU AS KarsiHesKod, PLASIYER_KODU AS PlasiyerKodu,
    MUHREFKODU AS MuhRefKod, PROJE_KODU AS ProjeKodu, DEKONTNO AS DekontNo, TUTAR AS Tutar, DOVIZTIPI AS DovizTipi, DOVIZTUTAR, KARSIDOVIZTIPI, KARSIDOVIZTUTAR
FROM TBLBANKALOGTRA WHERE FISNO = @ficheNo ORDER BY SIRA", new { ficheNo }) ?? new BankLogTraDetail();
        }

        /// <summary>
        /// The bank slip's lines: the line of the transaction last given to GetFicheNoByUniqueId first (a grouped slip
        /// holds one per row, and the reader takes the first "M" line's codes), then the "B" line; FisNo is the line's document number.
        /// </summary>
        public static List<DekoTraDetail> GetDekoTra(string ficheNo)
        {
            using (var connection = OpenErpDb())
                return connection.Query<DekoTraDetail>(@"SELECT COALESCE(DEKONTNO, '') AS FisNo, CM, KOD AS Kod, PROJE_KODU AS ProjeKodu, PLASIYER_KODU AS PlasiyerKodu,
    MUHREFKODU AS MuhRefKodu, TUTAR, DOVIZTIPI AS DOVTIP, DOVIZTUTAR AS DOVTUT
FROM TBLDEKOTRA WHERE FISNO = @ficheNo ORDER BY UNIQUEID = @uniqueId AND CM = 'M' DESC, SIRA", new { ficheNo, uniqueId = _lastUniqueId }).ToList();
        }

        /// <summary>The credit card of the transaction's line in the bank slip; "" when none.</summary>
        public static string GetCreditCardAck(string ficheNo, string uniqueId)
        {
            using (var connection = OpenErpDb())
                return connection.QueryFirstOrDefault<string>("SELECT COALESCE(KREDIKARTI, '') FROM TBLDEKOTRA WHERE FISNO = @ficheNo AND UNIQUEID = @uniqueId AND CM = 'M' ORDER BY SIRA",
                    new { ficheNo, uniqueId }) ?? "";
        }

        /// <summary>The transaction's cheque/bill slip lines of that kind (CheckBillTableType).</summary>
        public static List<CheckBillModel> GetCheckBillDekontFromTable(string uniqueId, int checkBillTableType)
        {
            using (var connection = OpenErpDb())
                return connection.Query<CheckBillModel>(@"SELECT CEKSENNO AS CheckBillNo, BANKAKODU AS VirmanHesapKodu, BANKAKODU AS BankaKodu, CARIKODU AS BorcCariKodu,
    CARIKODU AS ScVerilenK, PLASIYER_KODU AS PlasiyerCode, PROJE_KODU AS ProjectCode, MUHREFKODU AS MuhRefCode, DOVIZTIPI AS DOVTIP, TUTAR AS DEKTUTAR, DOVIZTUTAR AS DEKDOVTUT
FROM TBLCEKSENTRA WHERE UNIQUEID = @uniqueId AND TIP = @tip ORDER BY FISNO, SIRA", new { uniqueId, tip = (int)CheckBillKinds[checkBillTableType] }).ToList();
        }

        /// <summary>The transaction's safe deposit slip line; an empty one when none.</summary>
        public static SafeDepositColumns GetSavedSafeDepositColumnsById(string uniqueId)
        {
            using (var connection = OpenErpDb())
                return connection.QueryFirstOrDefault<SafeDepositColumns>(@"SELECT KSMAS_KOD, KOD, PLASIYER_KODU, PROJE_KODU, MUHREFKODU AS REFKOD, TUTAR, DOVIZTIPI, DOVIZTUTAR
FROM TBLKASATRA WHERE UNIQUEID = @uniqueId ORDER BY FISNO DESC", new { uniqueId }) ?? new SafeDepositColumns();
        }

        /// <summary>Transfer slip lines of that day ("yyyy-MM-dd ...") with that TL amount in that ERP currency type.</summary>
        public static List<DorlevelCheckTransferModel> DorlevelGetTransferList(string date, double amount, int erpCurrency)
        {
            using (var connection = OpenErpDb())
                return connection.Query<DorlevelCheckTransferModel>(@"SELECT l.FISNO AS FisNo, h.TARIH AS Tarih, l.TUTAR AS Tutar, l.DOVIZTIPI AS DovizTipi
FROM TBLBANKALOGTRA l JOIN TBLFIS h ON h.FISNO = l.FISNO
WHERE substr(h.TARIH, 1, 10) = substr(@date, 1, 10) AND abs(l.TUTAR - @amount) < 0.01 AND l.DOVIZTIPI = @erpCurrency ORDER BY l.FISNO, l.SIRA",
                    new { date, amount, erpCurrency }).ToList();
        }

        /// <summary>
        /// Lines of earlier virman slips of that day and TL amount between the account and the bank card in that
        /// direction: each such slip counts twice (the account's line in erpCurrency, the card's in bankErpCurrency).
        /// </summary>
        public static int DorlevelCheckTransferList(string date, double amount, int erpCurrency, int bankErpCurrency, string debitOrCredit, string bankCode, string account)
        {
            var direction = debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A" ? "A" : "B";
            using (var connection = OpenErpDb())
                return connection.ExecuteScalar<int>(@"SELECT COUNT(*) FROM TBLBANKALOGTRA l JOIN TBLFIS h ON h.FISNO = l.FISNO
WHERE l.ISLEMTIPI = 2 AND substr(h.TARIH, 1, 10) = substr(@date, 1, 10) AND abs(l.TUTAR - @amount) < 0.01
    AND ((l.NETHESKODU = @account AND l.KARSIHESKODU = @bankCode AND l.BA = @direction AND l.DOVIZTIPI = @erpCurrency)
        OR (l.NETHESKODU = @bankCode AND l.KARSIHESKODU = @account AND l.BA <> @direction AND l.DOVIZTIPI = @bankErpCurrency))",
                    new { date, amount, erpCurrency, bankErpCurrency, direction, bankCode, account });
        }

        #endregion

        #region Posting ("" on success, else the error text)

        /// <summary>
        /// Havale/EFT: one line against the customer (or, without one, the bank card). Virman: the account's line and
        /// the other bank card's line with the sides swapped.
        /// </summary>
        public static string HavaleEftVirmanFisiOlustur(DorlevelAccountSummaryData row)
        {
            var virman = row.VoucherType == (int)TransactionVoucherType.Virman;
            var toCustomer = !virman && !string.IsNullOrEmpty(row.ErpCustomerCode);
            var line = NewLine<TransferLine>(row, Explanation(row));
            line.ISLEMTIPI = virman ? 2 : toCustomer ? 0 : 1;
            line.NETHESKODU = row.NetHesCode;
            line.KARSIHESKODU = (toCustomer ? row.ErpCustomerCode : row.ErpBankCode) ?? "";
            line.KARSIDOVIZTIPI = row.OppositeCurrType;
            if (row.OppositeCurrType != 0)
            {
                // The counterpart's rate; in the row's own currency it is the row's rate.
                var rate = row.OppositeCurrAmount > 0 ? row.OppositeCurrAmount.Value : row.OppositeCurrType == line.DOVIZTIPI ? row.CurrencyRate ?? 0 : 0;
                line.KARSIDOVIZTUTAR = rate == 0 ? 0 : line.TUTAR / rate;
            }
            var lines = new List<TransferLine> { line };
            if (virman)
            {
                var other = NewLine<TransferLine>(row, line.ACIKLAMA);
                other.BA = line.BA == "A" ? "B" : "A";
                other.ISLEMTIPI = 2;
                other.NETHESKODU = line.KARSIHESKODU;
                other.KARSIHESKODU = line.NETHESKODU;
                other.DOVIZTIPI = line.KARSIDOVIZTIPI;
                other.DOVIZTUTAR = line.KARSIDOVIZTUTAR;
                other.KARSIDOVIZTIPI = line.DOVIZTIPI;
                other.KARSIDOVIZTUTAR = line.DOVIZTUTAR;
                lines.Add(other);
            }
            return PostSlip(row, lines);
        }

        /// <summary>
        /// One bank slip for all rows (one account, one day): the "B" line for the account with the net amount, then an
        /// "M" line per row with its accounting code (and its card for credit card rows).
        /// </summary>
        public static string BankaBorcAlacakFisiOlustur(List<DorlevelAccountSummaryData> rows)
        {
            var first = rows[0];
            // Rows without their own explanation get the one AfterSave shows: the common description, else "bank / slip type".
            var common = rows.Any(r => !string.IsNullOrEmpty(r.Description)) && rows.GroupBy(r => r.Description).Count() == 1
                ? first.Description
                : first.AccountBankName + " / " + ((TransactionVoucherType)first.VoucherType).GetDescription();
            var lines = rows.Select(row =>
            {
                var line = NewLine<BankLine>(row, string.IsNullOrEmpty(row.GeneralExplanation) ? common : row.GeneralExplanation);
                line.CM = "M";
                line.KOD = row.AccountingCode ?? "";
                line.KREDIKARTI = row.VoucherType == (int)TransactionVoucherType.KrediKarti ? row.ErpCreditCardNo ?? "" : "";
                return line;
            }).ToList();
            var bank = NewLine<BankLine>(first, lines[0].ACIKLAMA);
            var net = lines.Sum(l => l.BA == "A" ? l.TUTAR : -l.TUTAR);
            bank.CM = "B";
            bank.KOD = first.NetHesCode;
            bank.BA = net < 0 ? "B" : "A";
            bank.TUTAR = Math.Abs(net);
            bank.DOVIZTUTAR = Math.Abs(lines.Sum(l => l.BA == "A" ? l.DOVIZTUTAR : -l.DOVIZTUTAR));
            lines.Insert(0, bank);
            return PostSlip(first, lines);
        }

        /// <summary>
        /// A line per cheque/bill in ErpCheckBillNo (";"-separated), each with its own amount and customer; the bank card
        /// is the row's, else the statement account's. Codes joined from several cheques are taken from each cheque.
        /// </summary>
        public static string CekSenetFisiOlustur(DorlevelAccountSummaryData row)
        {
            var received = row.DebitOrCredit == "A";
            var kind = CheckBillKinds[row.VoucherType == (int)TransactionVoucherType.Cek ? (received ? 1 : 2) : (received ? 3 : 4)];
            var lines = new List<CheckBillLine>();
            foreach (var number in (row.ErpCheckBillNo ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(n => n.Trim()))
            {
                var card = GetCheckBills(kind, number, "").FirstOrDefault();
                if (card == null)
                    return number + " numaralı çek/senet ERP portföyünde bulunamadı.";
                var line = NewLine<CheckBillLine>(row, Explanation(row));
                line.TIP = (int)kind;
                line.CEKSENNO = number;
                line.BANKAKODU = string.IsNullOrEmpty(row.ErpBankCode) ? row.NetHesCode : row.ErpBankCode;
                line.CARIKODU = card.BorcCariKodu ?? card.ScVerilenK ?? row.ErpCustomerCode ?? "";
                line.DOVIZTUTAR = line.DOVIZTIPI == 0 ? 0 : Math.Round(card.DovTutar, 2);
                line.TUTAR = line.DOVIZTIPI == 0 ? Math.Round(card.Amount, 2) : line.DOVIZTUTAR * (row.CurrencyRate ?? 0);
                if (line.PLASIYER_KODU.Contains(";"))
                    line.PLASIYER_KODU = card.PlasiyerCode ?? "";
                if (line.PROJE_KODU.Contains(";"))
                    line.PROJE_KODU = card.ProjectCode ?? "";
                if (line.MUHREFKODU.Contains(";"))
                    line.MUHREFKODU = card.MuhRefCode ?? "";
                lines.Add(line);
            }
            return PostSlip(row, lines);
        }

        /// <summary>One line between the safe deposit and the bank card (the row's, else the statement account's).</summary>
        public static string KasaFisiOlustur(DorlevelAccountSummaryData row)
        {
            var line = NewLine<SafeDepositLine>(row, Explanation(row));
            line.KSMAS_KOD = row.ErpSafeDepositCode ?? "";
            line.KOD = string.IsNullOrEmpty(row.ErpBankCode) ? row.NetHesCode : row.ErpBankCode;
            return PostSlip(row, new List<SafeDepositLine> { line });
        }

        /// <summary>Opens the row's posted slip in the ERP's slip screen (modal), editable when asked.</summary>
        public static void OpenErpSlip(DorlevelAccountSummaryData row, bool edit)
        {
            using (var connection = OpenErpDb())
                ErpSlips.Show(connection, row.ErpFicheNo, edit);
            if (edit)
                row.GeneralExplanation = GetDescriptionByUniqueId(row.UniqueId, (TransactionVoucherType)row.VoucherType, row.DebitOrCredit);
        }

        /// <summary>
        /// A line with the row's id, direction, codes and amounts: TL at the row's rate (|Amount| * CurrencyRate) and,
        /// for a foreign currency, |Amount| in it.
        /// </summary>
        private static T NewLine<T>(DorlevelAccountSummaryData row, string explanation) where T : SlipLine, new()
        {
            var tl = row.Currency == "TL" || row.Currency == "TRY";
            var amount = Math.Abs(row.Amount);
            return new T
            {
                UNIQUEID = row.UniqueId,
                BA = row.DebitOrCredit,
                TUTAR = tl ? amount : amount * (row.CurrencyRate ?? 0),
                DOVIZTIPI = GetDorlevelCurrencyNumber(Constant.DorlevelCurrencyTypes.FirstOrDefault(p => p.Value == row.Currency).Key),
                DOVIZTUTAR = tl ? 0 : amount,
                PLASIYER_KODU = row.PlasiyerCode ?? "",
                PROJE_KODU = row.ProjectCode ?? "",
                MUHREFKODU = row.MuhRefCode ?? "",
                DEKONTNO = row.DekontNo ?? "",
                ACIKLAMA = explanation,
            };
        }

        private static string Explanation(DorlevelAccountSummaryData row) =>
            !string.IsNullOrEmpty(row.GeneralExplanation) ? row.GeneralExplanation : row.Description ?? "";

        private static string PostSlip<T>(DorlevelAccountSummaryData row, List<T> lines) where T : SlipLine
        {
            try
            {
                using (var connection = OpenErpDb())
                    ErpSlips.Post(connection, row.Date, row.DekontSeriNo ?? "", lines);
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        #endregion
    }
}
