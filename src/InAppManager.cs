using UnityEngine;

/// <summary>
/// Buys a continue through the device's billing service; a paid purchase stores one continue.
/// </summary>
public static class InAppManager
{	
	public static void Initialize()
	{
		Billing.Initialize();
	}
	
	public static void PurchaseContinue()
	{
		if(Billing.Purchase("continue"))
		{
			PlayerPrefs.SetInt("Continues",1);
			PlayerPrefs.Save();
		}
	}
}
