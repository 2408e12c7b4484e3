/*
 * Describes one store product offered for sale. IAP.responseSkuList builds one IAPSku per entry of
 * a reply's skulist array through the seven-value constructor. The parameterless constructor
 * leaves empty strings and a zero amount for the setters to fill.
 */
namespace DraveLio.IAP
{
    public class IAPSku : ISku
    {
        /// <summary>
        /// The first seven keys are read from each skulist entry; the last five name the fields of
        /// the request object that IAP.skuList writes.
        /// </summary>
        public static string PARAM_PRODUCT_ID = "productId";
        public static string PARAM_MARKET_ID = "marketId";
        public static string PARAM_AMOUNT = "amount";
        public static string PARAM_CURRENCY_CD = "currencyCd";
        public static string PARAM_CURRENCY_SMB = "currencySymbol";
        public static string PARAM_DISP_NAME = "dispName";
        public static string PARAM_DISP_NOTE = "dispNote";
        public static string PARAM_EXPIRE_HOUR = "expireHour";
        public static string PARAM_GAME_CD = "gameCd";
        public static string PARAM_STORE_CD = "storeCd";
        public static string PARAM_NATION_CD = "nationCd";
        public static string PARAM_LANG_CD = "langCd";

        private string productId = string.Empty;
        private string marketId = string.Empty;
        /// <summary>
        /// Kept as a double after IAP.responseSkuList parses it from the reply text.
        /// </summary>
        private double amount = 0;
        private string currencyCd = string.Empty;
        private string currencySymbol = string.Empty;
        private string dispName = string.Empty;
        private string dispNote = string.Empty;

        public IAPSku() { }
        /// <summary>
        /// Stores the values as given; nulls are not replaced with the empty defaults.
        /// </summary>
        public IAPSku(
            string productId, string marketId, double amount, string currencyCd, 
            string currencySymbol, string dispName, string dispNote)
        {
            this.productId = productId;
            this.marketId = marketId;
            this.amount = amount;
            this.currencyCd = currencyCd;
            this.currencySymbol = currencySymbol;
            this.dispName = dispName;
            this.dispNote = dispNote;
        }

        public string getProductId() { return productId; }
        public string getMarketId() { return marketId; }
        public double getAmount() { return amount; }
        public string getCurrencyCd() { return currencyCd; }
        public string getCurrencySymbol() { return currencySymbol; }
        public string getDispName() { return dispName; }
        public string getDispNote() { return dispNote; }

        public void setProductId(string productId) { this.productId = productId; }
        public void setMarketId(string marketId) { this.marketId = marketId; }
        public void setAmount(double amount) { this.amount = amount; }
        public void setCurrencyCd(string currencyCd) { this.currencyCd = currencyCd; }
        public void setCurrencySymbol(string currencySymbol) { this.currencySymbol = currencySymbol; }
        public void setDispName(string dispName) { this.dispName = dispName; }
        public void setDispNote(string dispNote) { this.dispNote = dispNote; }
    }
}
