using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Banks;
using fenmeLia;
using Newtonsoft.Json;

namespace Host
{
    /// <summary>The host's part: opens the account summary screen for the first account of the last 30 days.</summary>
    public static class Program
    {
        /// <param name="args">The accounts file; by default the banking stand-in's data, ../../stubs/BankService/data/accounts.json
        /// from the current directory (run from fenmeLia/example).</param>
        [STAThread]
        public static void Main(string[] args)
        {
            string file = args.Length > 0 ? args[0] : Path.GetFullPath("../../stubs/BankService/data/accounts.json");
            List<AccountInformation> accounts = JsonConvert.DeserializeObject<List<AccountInformation>>(File.ReadAllText(file));
            AccountInformation account = accounts[0];
            var request = new BankAccountTransactionRequest
            {
                StartDate = DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                EndDate = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                Iban = account.Iban,
                AccountId = account.AccountId,
                BankId = account.BankId,
                IdmToken = account.IdmToken,
                TenantId = account.TenantId,
            };
            Application.Run(new AccountSummary(request, account, accounts));
        }
    }
}
