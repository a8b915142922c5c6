/// <summary>
/// Plain holder of one product's details, with every field, the price amounts included, kept as a
/// public string.
/// </summary>
public class GoogleProductTemplate
{
	public string SKU;
	public string price;
	public string title;
	public string description;
	public string priceAmountMicros;
	public string priceCurrencyCode;
	public string originalJson;
}
