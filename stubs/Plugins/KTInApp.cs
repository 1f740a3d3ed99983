// Stands in for the KT in-app purchase plug-in (the store). It always answers unpaid: a purchase
// fails and a restore finds nothing. Nothing here can make it paid; only test code may, by
// subclassing it and installing the subclass as the shared instance.
using System;

public class KTInApp
{
	public delegate void PurchaseSuccessful(string productId);
	public delegate void PurchaseFailed(string error);
	public delegate void RestorePurchaseSuccessful(string productId);
	public delegate void RestorePurchaseFailed(string error);

	public event PurchaseSuccessful KTPurchaseSuccessful;
	public event PurchaseFailed KTPurchaseFailed;
	public event RestorePurchaseSuccessful KTRestorePurchaseSuccessful;
	public event RestorePurchaseFailed KTRestorePurchaseFailed;

	protected static KTInApp instance;

	protected KTInApp()
	{
	}

	public static KTInApp SharedController()
	{
		if (instance == null)
			instance = new KTInApp();
		return instance;
	}

	// Host hook: a new unpaid store with no listeners (each test starts fresh).
	public static void ResetForHost()
	{
		instance = null;
	}

	public void InitializeInApps(string[] productIds, string[] names, bool option1, bool option2)
	{
		Console.WriteLine("[store] products " + string.Join(", ", productIds));
	}

	public virtual void Purchase(string productId)
	{
		Console.WriteLine("[store] purchase " + productId + " refused: not paid");
		RaisePurchaseFailed("not paid");
	}

	public virtual void RestorePurchases()
	{
		Console.WriteLine("[store] restore: nothing to restore");
		RaiseRestorePurchaseFailed("nothing to restore");
	}

	protected void RaisePurchaseSuccessful(string productId)
	{
		if (KTPurchaseSuccessful != null) KTPurchaseSuccessful(productId);
	}

	protected void RaisePurchaseFailed(string error)
	{
		if (KTPurchaseFailed != null) KTPurchaseFailed(error);
	}

	protected void RaiseRestorePurchaseSuccessful(string productId)
	{
		if (KTRestorePurchaseSuccessful != null) KTRestorePurchaseSuccessful(productId);
	}

	protected void RaiseRestorePurchaseFailed(string error)
	{
		if (KTRestorePurchaseFailed != null) KTRestorePurchaseFailed(error);
	}
}
