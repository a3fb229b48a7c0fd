// Stand-in for the device's billing service: nothing is sold here, so every purchase answers
// unpaid; only a test's own call sets Paid.
public static class Billing
{
	private static bool Ready;
	
	public static bool Paid;
	
	public static void Initialize()
	{
		Ready = true;
	}
	
	/// <summary>
	/// True when the product was bought and paid for.
	/// </summary>
	public static bool Purchase(string productId)
	{
		return Ready && Paid;
	}
}
