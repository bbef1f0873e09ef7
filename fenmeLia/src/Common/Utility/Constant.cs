using System.Collections.Generic;

namespace eLogoBanking.Common.Utility
{
    public static class Constant
    {
        /// <summary>The banking service's currency numbers; the ERP numbers its currencies its own way.</summary>
        public static readonly Dictionary<short, string> DorlevelCurrencyTypes = new Dictionary<short, string>
        {
            { 0, "TL" },
            { 1, "USD" },
            { 2, "EUR" },
            { 3, "GBP" },
        };
    }
}
