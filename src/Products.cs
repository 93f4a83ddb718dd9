/*
 * Keeps the store product catalogue and turns purchase-manager events into a queue of purchase
 * records that are shown to the player one at a time. Initialize builds the ID lookup map and the
 * queue, loads saved data under the PRODUCT key and subscribes to the purchase events. Start
 * registers every product with the purchase manager. Each event handler enqueues a record, saves,
 * and tries to open a dialog, and Update keeps retrying while records remain. OpenPurchaseDialog
 * takes one record per call, adds or removes coins or purchased stars for it, saves all game data
 * and shows a localized message. The queue is written and read through the ST_ISaveLoad members,
 * so pending records can outlast a restart.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

#region Product

/// <summary>
///		プロダクト情報
/// </summary>
[Serializable]
public class Product : ST_IIdentifiable<string>
{
	/// <summary>
	/// The ID is the key in the product map and is inserted into the name and message string keys.
	/// It is a string, so the "000" format in NAME_FORMAT has no effect: ID "coin100" gives
	/// "Product_Name_coin100".
	/// </summary>
	public string						ID;					// プロダクトID（AppStoreのProductID、ストア側で設定/管理しているプロダクトIDと同じ）
	public ProductType					Type;				// 種類
	/// <summary>
	/// Amount added to coins or purchased stars when a COIN or STAR product succeeds, and
	/// subtracted when it is refunded.
	/// </summary>
	public int							Count;				// スロット数
	/// <summary>
	/// Decides in Start whether the product is registered as consumable or non-consumable.
	/// </summary>
	public bool							IsConsumable;		// 消耗品ならばtrue、非消耗品ならばfalse

	public Product()
	{
		ID				= default(string);
		Type			= default(ProductType);
		Count			= default(int);
		IsConsumable	= default(bool);
	}

	/// <summary>
	///		IDゲッター
	/// </summary>
	public string GetID()
	{
		return ID;
	}

	/// <summary>
	///		名前ゲッター
	/// </summary>
	public string GetName()
	{
		// Goes through the static lookup, so a Product works without a reference to the Products
		// instance.
		return Products.GetName(ID);
	}

	/// <summary>
	///		メッセージゲッター
	/// </summary>
	public string GetMessage()
	{
		return Products.GetMessage(ID);
	}
}

#endregion

#region Products

/// <summary>
///		プロダクト管理
/// </summary>
public class Products : ST_XMLSingleton<Products>, ST_ISaveLoad
{
	/// <summary>
	///		プロダクト情報リスト
	/// </summary>
	public Product[] List;

	/// <summary>
	///		プロダクト名（フォーマット）
	/// </summary>
	private const string NAME_FORMAT = "Product_Name_{0:000}";

	/// <summary>
	///		プロダクトメッセージ（フォーマット）
	/// </summary>
	private const string MESSAGE_FORMAT = "Product_Message_{0:000}";

	/// <summary>
	///		キー
	/// </summary>
	private const string KEY = "PRODUCT";

	/// <summary>
	///		キー：購入カウント
	/// </summary>
	private const string KEY_PURCHASE_COUNT = "PurchaseCount";

	/// <summary>
	///		フォーマット：プレフィックス購入
	/// </summary>
	private const string FORMAT_PURCHASE_PREFIX = "Purchase_{0:000}";

	/// <summary>
	///		キー：プロダクトID
	/// </summary>
	private const string KEY_PRODUCT_ID = "ID";

	/// <summary>
	///		キー：状態
	/// </summary>
	private const string KEY_STATE = "State";

	/// <summary>
	///		購入した場合の状態
	/// </summary>
	private const string PURCHASE_STATE_SUCCEEDED = "Succeeded";

	/// <summary>
	///		購入キャンセルした場合の状態
	/// </summary>
	private const string PURCHASE_STATE_CANCELLED = "Cancelled";

	/// <summary>
	///		払い戻しした場合の状態
	/// </summary>
	private const string PURCHASE_STATE_REFUNDED = "Refunded";

	/// <summary>
	///		購入エラーした場合の状態
	/// </summary>
	private const string PURCHASE_STATE_FAILED = "Failed";

	/// <summary>
	///		復元の場合の状態
	/// </summary>
	private const string PURCHASE_STATE_RESTORED = "Restored";

	/// <summary>
	///		終了処理で復元が成功した状態
	/// </summary>
	private const string PURCHASE_STATE_RESTORE_SUCCEEDED = "RestoredSucceeded";

	/// <summary>
	///		終了処理で復元がエラーした状態
	/// </summary>
	private const string PURCHASE_STATE_RESTORE_FAILED = "RestoredFailed";

	/// <summary>
	///		プロダクトマップ
	/// </summary>
	[Serializable]
	class ProductDictionary : ST_IdentifiableMap<string, Product>
	{
		/// <summary>
		/// Products passes string.Empty as the invalid ID when it builds this map.
		/// </summary>
		public ProductDictionary(Product[] iList, string iInvalidID) : base(iList, iInvalidID)
		{
		}
	}

	/// <summary>
	///		プロダクトマップ
	/// </summary>
	private ProductDictionary mProductMap;

	/// <summary>
	///		購入情報
	/// </summary>
	[Serializable]
	class Purchase
	{
		/// <summary>
		/// Empty string for the restore-transaction records, which belong to no product.
		/// </summary>
		public string					ProductID;			// プロダクトID
		/// <summary>
		/// One of the PURCHASE_STATE_* constants. It is also appended to
		/// "Products_PurchaseMessage_" to pick the dialog text.
		/// </summary>
		public string					State;				// 状態
	}

	/// <summary>
	///		購入情報キュー
	/// </summary>
	[Serializable]
	class PurchaseQueue : Queue<Purchase>
	{
	}

	/// <summary>
	///		購入情報キュー
	/// </summary>
	private PurchaseQueue mPurchases;

	/// <summary>
	///		購入情報を開いていいか？
	/// </summary>
	private bool mIsOpenableDialog;

	/// <summary>
	///		購入情報を開きっぱなしにする？
	/// </summary>
	private bool mIsOpenDialog;

	/// <summary>
	///		ロード
	/// </summary>
	void ST_ISaveLoad.Load(ST_GameData iGameData)
	{
		// Reads the saved count, then each record under keys Purchase_000, Purchase_001 and so on.
		// A record with a missing ID or state comes back as null and is dropped by
		// EnqueuePurchase. Loaded records go behind any that are already queued.
		int c = iGameData.GetInt(KEY_PURCHASE_COUNT, 0);
		for (int i = 0; i < c; i ++)
		{
			// Here the index is an int, so the format pads it: 3 becomes "Purchase_003".
			string key = string.Format(FORMAT_PURCHASE_PREFIX, i);
			EnqueuePurchase(iGameData.GetString(key, KEY_PRODUCT_ID, null), iGameData.GetString(key, KEY_STATE, null));
		}
	}
	
	/// <summary>
	///		セーブ
	/// </summary>
	void ST_ISaveLoad.Save(ST_GameData iGameData)
	{
		// Writes the count and then the records from front to back, so Load rebuilds the queue in
		// the same order.
		iGameData.SetInt(KEY_PURCHASE_COUNT, mPurchases.Count);
		int index = 0;
		foreach (Purchase p in mPurchases)
		{
			string key = string.Format(FORMAT_PURCHASE_PREFIX, index);
			iGameData.SetString(key, KEY_PRODUCT_ID, p.ProductID);
			iGameData.SetString(key, KEY_STATE, p.State);
			index ++;
		}
	}
	
	/// <summary>
	///		リセット前処理
	/// </summary>
	void ST_ISaveLoad.ResetBegin(ST_GameData iGameData)
	{
	}
	
	/// <summary>
	///		リセット後処理
	/// </summary>
	void ST_ISaveLoad.ResetEnd(ST_GameData iGameData)
	{
	}

	/// <summary>
	///		プロダクト情報リストゲッター
	/// </summary>
	public Product[] GetProducts()
	{
		return List;
	}

	/// <summary>
	///		プロダクト情報ゲッター
	/// </summary>
	public Product GetProduct(string iID)
	{
		// Returns null for an unknown ID instead of throwing.
		return mProductMap.ContainsKey(iID) ? mProductMap[iID] : null;
	}

	/// <summary>
	///		商品を購入できるか？
	///		true : できる / false : できない
	/// </summary>
	public bool IsPurchase()
	{
		return ST_Singleton<ST_PurchaseManager>.GetInstance().IsPurchase();
	}

	/// <summary>
	///		購入処理中か？
	/// </summary>
	public bool IsPurchaseProcess()
	{
		return ST_Singleton<ST_PurchaseManager>.GetInstance().IsPurchasingProcess();
	}

	/// <summary>
	///		購入情報を開いていいか？
	/// </summary>
	public void SetOpenableDialog(bool iIs)
	{
		// First gate in OpenPurchaseDialog. It starts false, so events only queue records until a
		// caller enables it.
		mIsOpenableDialog	= iIs;
	}

	/// <summary>
	///		購入情報を開いていいか？
	/// </summary>
	public bool IsOpenableDialog()
	{
		return mIsOpenableDialog;
	}
	
	/// <summary>
	///		プロダクト名ゲッター
	/// </summary>
	public static string GetName(string iID)
	{
		// Example: ID "gem" looks up "Product_Name_gem", because the numeric format does not apply
		// to a string.
		return ST_Singleton<ST_GameStrings>.GetInstance().GetString(string.Format(NAME_FORMAT, iID));
	}
	
	/// <summary>
	///		プロダクトメッセージゲッター
	/// </summary>
	public static string GetMessage(string iID)
	{
		return ST_Singleton<ST_GameStrings>.GetInstance().GetString(string.Format(MESSAGE_FORMAT, iID));
	}

	/// <summary>
	///		プロダクトを購入する
	/// </summary>
	public static bool RequestPurchase(string iProductID)
	{
		return ST_Singleton<ST_PurchaseManager>.GetInstance().RequestPurchase(iProductID);
	}

	/// <summary>
	///		初期化
	/// </summary>
	protected override void Initialize()
	{
		// The map and the queue are created before loading and subscribing, because
		// EnqueuePurchase and the handlers write into the queue.
		mProductMap			= new ProductDictionary(List, string.Empty);
		mPurchases			= new PurchaseQueue();
		mIsOpenableDialog	= false;
		mIsOpenDialog		= true;

		ST_Singleton<ST_GameData>.GetInstance().Load(KEY);

		ST_PurchaseManager.PurchaseSucceededEvent				+= OnPurchaseSucceeded;
		ST_PurchaseManager.PurchaseCancelledEvent				+= OnPurchaseCancelled;
		ST_PurchaseManager.PurchaseRefundedEvent				+= OnPurchaseRefunded;
		ST_PurchaseManager.PurchaseFailedEvent					+= OnPurchaseFailed;
		ST_PurchaseManager.PurchaseRestoredEvent				+= OnPurchaseRestored;
		ST_PurchaseManager.RestoreTransactionSucceededEvent		+= OnRestoreTransactionSucceeded;
		ST_PurchaseManager.RestoreTransactionFailedEvent		+= OnRestoreTransactionFailed;
		// The purchase manager is enabled only after every handler is attached.
		ST_Singleton<ST_PurchaseManager>.GetInstance().SetEnabled(true);
	}

	/// <summary>
	///		始動
	/// </summary>
	private void Start()
	{
		ST_PurchaseManager pm = ST_Singleton<ST_PurchaseManager>.GetInstance();
		// Products are registered only when RegisterProductBegin returns true. Each product's
		// IsConsumable flag picks the registration call, and RegisterProductEnd closes the batch.
		if (pm.RegisterProductBegin())
		{
			foreach (Product p in GetProducts())
			{
				if (p.IsConsumable)
				{
					pm.RegisterProduct_Consumable(p.ID);
				}
				else
				{
					pm.RegisterProduct_NonConsumable(p.ID);
				}
			}
			pm.RegisterProductEnd();
		}
	}

	/// <summary>
	///		破棄
	/// </summary>
	private void OnDestroy()
	{
		// A duplicate instance that is being destroyed returns here and leaves the manager and the
		// event subscriptions of the real singleton alone.
		if (ST_Singleton<Products>.GetInstance() != this)
		{
			return;
		}
		if (ST_Singleton<ST_PurchaseManager>.GetInstance() != null)
		{
			ST_Singleton<ST_PurchaseManager>.GetInstance().SetEnabled(false);
		}

		ST_PurchaseManager.PurchaseSucceededEvent				-= OnPurchaseSucceeded;
		ST_PurchaseManager.PurchaseCancelledEvent				-= OnPurchaseCancelled;
		ST_PurchaseManager.PurchaseRefundedEvent				-= OnPurchaseRefunded;
		ST_PurchaseManager.PurchaseFailedEvent					-= OnPurchaseFailed;
		ST_PurchaseManager.PurchaseRestoredEvent				-= OnPurchaseRestored;
		ST_PurchaseManager.RestoreTransactionSucceededEvent		-= OnRestoreTransactionSucceeded;
		ST_PurchaseManager.RestoreTransactionFailedEvent		-= OnRestoreTransactionFailed;
	}

	/// <summary>
	///		購入成功イベント
	/// </summary>
	private void OnPurchaseSucceeded(string iProductID)
	{
		// The record is saved under the PRODUCT key before the dialog attempt. If the dialog is
		// not allowed yet, the record stays queued and Update retries.
		EnqueuePurchase(iProductID, PURCHASE_STATE_SUCCEEDED);
		ST_Singleton<ST_GameData>.GetInstance().Save(KEY);
		OpenPurchaseDialog();
	}

	/// <summary>
	///		購入キャンセルイベント
	/// </summary>
	private void OnPurchaseCancelled(string iProductID)
	{
		EnqueuePurchase(iProductID, PURCHASE_STATE_CANCELLED);
		ST_Singleton<ST_GameData>.GetInstance().Save(KEY);
		OpenPurchaseDialog();
	}

	/// <summary>
	///		払い戻しイベント
	/// </summary>
	private void OnPurchaseRefunded(string iProductID)
	{
		EnqueuePurchase(iProductID, PURCHASE_STATE_REFUNDED);
		ST_Singleton<ST_GameData>.GetInstance().Save(KEY);
		OpenPurchaseDialog();
	}

	/// <summary>
	///		購入エラーイベント
	/// </summary>
	private void OnPurchaseFailed(string iProductID)
	{
		EnqueuePurchase(iProductID, PURCHASE_STATE_FAILED);
		ST_Singleton<ST_GameData>.GetInstance().Save(KEY);
		OpenPurchaseDialog();
	}

	/// <summary>
	///		復元したイベント
	/// </summary>
	private void OnPurchaseRestored(string iProductID)
	{
		EnqueuePurchase(iProductID, PURCHASE_STATE_RESTORED);
		ST_Singleton<ST_GameData>.GetInstance().Save(KEY);
		OpenPurchaseDialog();
	}

	/// <summary>
	///		終了処理で復元が成功した
	/// </summary>
	private void OnRestoreTransactionSucceeded()
	{
		// A restore-transaction result has no product, so the record carries an empty ID and
		// OpenPurchaseDialog skips the product lookup for it.
		EnqueuePurchase(string.Empty, PURCHASE_STATE_RESTORE_SUCCEEDED);
		ST_Singleton<ST_GameData>.GetInstance().Save(KEY);
		OpenPurchaseDialog();
	}

	/// <summary>
	///		終了処理で復元がエラーした
	/// </summary>
	private void OnRestoreTransactionFailed()
	{
		EnqueuePurchase(string.Empty, PURCHASE_STATE_RESTORE_FAILED);
		ST_Singleton<ST_GameData>.GetInstance().Save(KEY);
		OpenPurchaseDialog();
	}

	/// <summary>
	///		購入情報をキューに入れる
	/// </summary>
	private void EnqueuePurchase(string iProductID, string iState)
	{
		// Null is rejected but an empty string is accepted, which the restore-transaction records
		// rely on.
		if (iProductID == null || iState == null)
		{
			return;
		}
		Purchase p = new Purchase();
		p.ProductID = iProductID;
		p.State		= iState;
		mPurchases.Enqueue(p);
	}

	/// <summary>
	///		メッセージダイアログを開く
	/// </summary>
	private void OpenPurchaseDialog()
	{
		// Nothing is dequeued unless every gate passes, so a blocked record waits in the queue.
		if (!mIsOpenableDialog)
		{
			return;
		}
		if (!mIsOpenDialog)
		{
			return;
		}
		if (mPurchases.Count == 0)
		{
			return;
		}

		ST_UIManager	uim	= ST_Singleton<ST_UIManager>.GetInstance();

		// Only one purchase dialog is shown at a time. The next record waits until this one is no
		// longer up.
		if (uim.IsBootPurchaseDialog())
		{
			return;
		}

		// The record is removed before the product lookup, so a record whose ID is not in the map
		// is dropped without a dialog or a save.
		Purchase			purchase	= mPurchases.Dequeue();
		Product				product		= null;
		if (purchase.State == PURCHASE_STATE_RESTORE_SUCCEEDED)
		{
		}
		else if (purchase.State == PURCHASE_STATE_RESTORE_FAILED)
		{
		}
		else
		{
			product	= GetProduct(purchase.ProductID);
			if (product == null)
			{
				return;
			}
			// Only Succeeded grants the product. Refunded subtracts the same Count, for example
			// coins 500 → 400 for a Count of 100. Cancelled, Failed and Restored change no balance
			// and only show their message.
			if (purchase.State == PURCHASE_STATE_SUCCEEDED)
			{
				PurchaseComplete(purchase.ProductID);
			}
			else if (purchase.State == PURCHASE_STATE_REFUNDED)
			{
				if (product.Type == ProductType.COIN)
				{
					ST_Singleton<Coins>.GetInstance().AddPossessCount(-product.Count);
				}
				else if (product.Type == ProductType.STAR)
				{
					ST_Singleton<Game>.GetInstance().AddPurchasedStar(-product.Count);
				}
			}
			uim.UpdateStatusAll();
		}
		// Saves all game data, not only the PRODUCT key, because coin or star balances may have
		// changed.
		ST_Singleton<ST_GameData>.GetInstance().Save();
		uim.UpdateStatusAll();

		ST_GameStrings	gameStrings	= ST_Singleton<ST_GameStrings>.GetInstance();
		// Example: a Refunded record reads "Products_PurchaseMessage_Refunded". When there is a
		// product, its name fills {0}. The restore-transaction messages are used without
		// formatting.
		string			message		= gameStrings.GetString("Products_PurchaseMessage_" + purchase.State);
		if (product != null)
		{
			message	= string.Format(message, product.GetName());
		}

		uim.BootPurchaseDialog(gameObject, message);
	}

	/// <summary>
	///		購入後処理
	/// </summary>
	private void PurchaseComplete(string iProductID)
	{
		Product	product	= GetProduct(iProductID);
		if (product == null)
		{
			return;
		}

		// Any product type other than COIN or STAR grants nothing.
		if (product.Type == ProductType.COIN)
		{
			ST_Singleton<Coins>.GetInstance().AddPossessCount(product.Count);
		}
		else if (product.Type == ProductType.STAR)
		{
			ST_Singleton<Game>.GetInstance().AddPurchasedStar(product.Count);
		}
	}

	/// <summary>
	///		更新
	/// </summary>
	private void Update()
	{
		// Polls every frame. Each frame handles at most one record, and only while no purchase
		// dialog is open.
		if (mPurchases.Count > 0)
		{
			OpenPurchaseDialog();
		}
	}
}

#endregion
