namespace WelneVio.Models {
    /// <summary>
    /// The app bought after its trial.
    /// </summary>
    internal sealed class TrialConversionRecord {
        public decimal Price { get; set; }
        public string CurrencyCode { get; set; }
    }
}
