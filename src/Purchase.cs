/// <summary>
/// Holds the product ID of a completed purchase, fixed at construction.
/// </summary>
public class Purchase
{
	public readonly string productID;
	
	public Purchase(string productID)
	{
		this.productID = productID;
	}
}
