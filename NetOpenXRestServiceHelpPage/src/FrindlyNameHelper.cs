/*
 * Maps a fixed set of keys to short labels and returns the matching label as text ready to append:
 * a leading space plus the label in parentheses, or an empty string when the key is not in the
 * table.
 */
using System.Collections.Generic;

namespace NetOpenX.Rest.Service.HelpPage
{
    public static class FrindlyNameHelper
    {
        /// <summary>
        /// Keys match only exactly and case-sensitively, using the dictionary's default comparer,
        /// and every key ends in "_v2_". A duplicate key here would throw when the class is first
        /// initialized.
        /// </summary>
        private static IDictionary<string, string> actionTypeDictionary = new Dictionary<string, string>()
        { {"ExRates_v2_", "Kur"}, {"ProducerReceipt_v2_", "Mustahsil"}, {"CheckAndPNotesMain_v2_", "CekSenetAna" }, { "MixedReceiptsMain_v2_", "HizliTahsilatAna" }, { "ARPTransactions_v2_", "CariHareket" }, {"SafeDeposits_v2_", "Kasa" }, { "FinishedGoodsReceipt_v2_", "Uretim" }, { "GLSlips_v2_", "FisAna" }, {"ItemSlips_v2_", "Fatura"}, {"ForExs_v2_", "Doviz"}, {"Print_v2_", "Basim"}, {"GLAccounts_v2_", "MuPlan"}, {"EDocument_v2_", "EBelge"}, {"BatchInvoicing_v2_", "TopluFatura"}, {"ARPs_v2_", "Cari"}, {"ItemTransactions_v2_", "StokHareket"}, {"Queries_v2_", "NetRS"}, {"Items_v2_", "Stok"}, {"Project_v2_", "Proje"}, {"DynamicWarehsSlips_v2_", "DinamikDepo"}, { "StatementsHeader_v2_", "DekoMas" }, { "MaintenanceOrders_v2_", "BakimEmri" }, { "QualityControls_v2_", "KaliteKontrol" }, { "PlanningRecord_v2_", "PlanlamaKayitlari" }, {"ContractsMain_v2_", "BaglantiAna" }, { "CompaniesInfo_v2_", "Sirketler30" }, { "ProductMaterialCost_v2_", "UrunMalzemeMaliyet" }, { "Mrp_v2_", "Mrp" }, { "ItemCounting_v2_", "StokSayimGirisiAna" }, { "ItemCountingProcessing_v2_", "StokSayimIsleme" }, { "ProductionOrder_v2_", "IsEmri" }, { "ProductionOrderFromBOM_v2_", "RecetedenIsemri" }, { "ARPsAging_v2_", "Yaslandirma" }, { "DemandOffer_v2_", "Talep-Teklif" }, { "Notification_v2_", "DorlevelBildirim" }, { "WorkFlow_v2_", "WFTObject" }, { "FinishedGoodsReceiptWChanges_v2_", "SerbestUSK" }, { "ProductionFlow_v2_", "UAK" }, { "ProcessControl_v2_", "ProsesKontrol" }, { "Company_v2_", "Sirket" } , { "BOM_v2_", "IReceteAna" }, { "BankAccountTransaction_v2_", "BankaHesTraAna" }, { "BankRemittanceTransfer_v2_", "BankaHavaleEftVirman" }, { "CheckAndPNoteStatements_v2_", "DekCekSen" } };
        /// <summary>
        /// A null key makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public static string GetFriendlyName(string key)
        {
            if (actionTypeDictionary.ContainsKey(key))
            {
                // For example, "Items_v2_" gives " (Stok)". The leading space lets callers append
                // the result directly after other text.
                return string.Format(" ({0})", actionTypeDictionary[key]);
            }

            // An unknown key, or a key with different casing, yields "", so appending it changes
            // nothing.
            return "";
        }
    }
}
