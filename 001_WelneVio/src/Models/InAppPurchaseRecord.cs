namespace WelneVio.Models {
    /// <summary>
    /// A product bought inside the app.
    /// </summary>
    internal sealed class InAppPurchaseRecord {
        public string ProductId { get; set; }
        public decimal Price { get; set; }
        public string CurrencyCode { get; set; }
    }
}
