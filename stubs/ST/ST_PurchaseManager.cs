// Stand-in for the store's billing: every purchase request is answered unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ST_PurchaseManager : MonoBehaviour
{
	public static event Action<string> PurchaseSucceededEvent;
	public static event Action<string> PurchaseCancelledEvent;
	public static event Action<string> PurchaseRefundedEvent;
	public static event Action<string> PurchaseFailedEvent;
	public static event Action<string> PurchaseRestoredEvent;
	public static event Action RestoreTransactionSucceededEvent;
	public static event Action RestoreTransactionFailedEvent;

	private readonly HashSet<string> mProducts = new HashSet<string>();
	private bool mIsEnabled;
	private string mPendingID;

	public void SetEnabled(bool iIsEnabled)
	{
		mIsEnabled = iIsEnabled;
	}

	public bool RegisterProductBegin()
	{
		return mIsEnabled;
	}

	public void RegisterProduct_Consumable(string iProductID)
	{
		mProducts.Add(iProductID);
	}

	public void RegisterProduct_NonConsumable(string iProductID)
	{
		mProducts.Add(iProductID);
	}

	public void RegisterProductEnd()
	{
	}

	public bool IsPurchase()
	{
		return mIsEnabled;
	}

	// Refused unless purchasable, registered and none pending.
	public bool RequestPurchase(string iProductID)
	{
		if (!IsPurchase() || !mProducts.Contains(iProductID) || mPendingID != null)
		{
			return false;
		}
		mPendingID = iProductID;
		Debug.Log("Store: purchase of " + iProductID + " requested");
		return true;
	}

	public bool IsPurchasingProcess()
	{
		return mPendingID != null;
	}

	private void Update()
	{
		if (mPendingID != null)
		{
			string aProductID = mPendingID;
			mPendingID = null;
			Debug.Log("Store: " + aProductID + " not paid");
			PurchaseCancelledEvent?.Invoke(aProductID);
		}
	}

	// For tests alone: raises a store outcome by its event's name, as the store would.
	public static void RaiseForTest(string iEventName, string iProductID)
	{
		switch (iEventName)
		{
			case nameof(PurchaseSucceededEvent): PurchaseSucceededEvent?.Invoke(iProductID); break;
			case nameof(PurchaseCancelledEvent): PurchaseCancelledEvent?.Invoke(iProductID); break;
			case nameof(PurchaseRefundedEvent): PurchaseRefundedEvent?.Invoke(iProductID); break;
			case nameof(PurchaseFailedEvent): PurchaseFailedEvent?.Invoke(iProductID); break;
			case nameof(PurchaseRestoredEvent): PurchaseRestoredEvent?.Invoke(iProductID); break;
			case nameof(RestoreTransactionSucceededEvent): RestoreTransactionSucceededEvent?.Invoke(); break;
			case nameof(RestoreTransactionFailedEvent): RestoreTransactionFailedEvent?.Invoke(); break;
		}
	}
}
