using UnityEngine;

/// <summary>
/// Both methods are empty and do nothing.
/// </summary>
public static class InAppManager
{	
	public static void Initialize()
	{
	}
	
	public static void PurchaseContinue()
	{
	}
}
