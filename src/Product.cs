/// <summary>
/// Holds a product ID and its price as text, both fixed at construction.
/// </summary>
public class Product
{
	public readonly string productID;
	public readonly string purchasePrice;
	
	public Product(string productID, string purchasePrice)
	{
		this.productID = productID;
		this.purchasePrice = purchasePrice;
	}
}
