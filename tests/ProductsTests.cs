/*
 * Drives purchase outcomes through ST_PurchaseManager.RaiseForTest and checks what they credit and
 * which purchase dialog messages they log. Each helper runs the world for 0.1 s afterwards, so the
 * outcome is handled before the assertions. Mark and Since limit the log to lines written after a
 * point, and Dialogs keeps only the dialog lines. Host.Clear between two Boot calls plays the part
 * of a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ProductsTests : WorldTest
{
	private const string DIALOG = "UI: PurchaseDialog says ";

	private static int Coins() { return ST_Singleton<Coins>.GetInstance().GetPossessCount(); }
	private static int Stars() { return ST_Singleton<Game>.GetInstance().GetPurchasedStar(); }

	private static void Raise(string iEvent, string iProductID = null)
	{
		ST_PurchaseManager.RaiseForTest(iEvent, iProductID);
		Run(0.1f);
	}

	private static void Dismiss()
	{
		Menu("PurchaseDialog").Dismiss();
		Run(0.1f);
	}

	private string[] Dialogs(int iMark)
	{
		return Since(iMark).Where(l => l.StartsWith(DIALOG)).ToArray();
	}

	[Fact]
	public void AnUnpaidPurchaseShowsTheCancelledMessageAndCreditsNothing()
	{
		Boot(Scene.CLIMB_DOWN);
		Assert.True(Products.RequestPurchase("coin_001"));
		// The test expects a second request straight after the first to be refused, and an unknown
		// product id to be refused too.
		Assert.False(Products.RequestPurchase("star_001"));
		Run(0.1f);
		Assert.Contains(DIALOG + "\"The purchase of 100 coins was cancelled.\"", Log);
		Assert.Equal(0, Coins());
		Assert.False(Products.RequestPurchase("no_such_product"));
	}

	[Fact]
	public void EachOutcomeCreditsOrTakesBackItsCountAndShowsItsMessage()
	{
		Boot(Scene.CLIMB_DOWN);
		int aMark = Mark();
		Raise("PurchaseSucceededEvent", "coin_001");
		Dismiss();
		Raise("PurchaseSucceededEvent", "star_001");
		Dismiss();
		Assert.Equal(100, Coins());
		Assert.Equal(10, Stars());
		Raise("PurchaseRefundedEvent", "coin_001");
		Dismiss();
		Assert.Equal(0, Coins());
		Raise("RestoreTransactionSucceededEvent");
		Dismiss();
		Raise("RestoreTransactionFailedEvent");
		Dismiss();
		Raise("PurchaseFailedEvent", "no_such_product");
		// A failure for an unknown product is expected to open no dialog, so it has no line in the
		// list below.
		Assert.False(IsOpen("PurchaseDialog"));
		Assert.Equal(new[] {
			DIALOG + "\"You bought 100 coins. Thank you!\"",
			DIALOG + "\"You bought 10 stars. Thank you!\"",
			DIALOG + "\"100 coins was refunded.\"",
			DIALOG + "\"Your purchases were restored.\"",
			DIALOG + "\"Your purchases could not be restored.\"" }, Dialogs(aMark));
	}

	[Fact]
	public void OutcomesWaitWhileDialogsAreBlockedAndShowOneAtATime()
	{
		ST_Singleton<Products>.GetInstance();
		Run(0.1f);
		Raise("PurchaseSucceededEvent", "coin_001");
		Raise("PurchaseSucceededEvent", "star_001");
		// Before any scene is booted the two outcomes are expected to wait unshown. The boot shows
		// only the first, and the second appears only after the pause ends and the first is
		// dismissed.
		Assert.Empty(Dialogs(0));
		Boot(Scene.HOME);
		Assert.Single(Dialogs(0));
		Host.SendApplicationPause(true);
		Dismiss();
		Assert.False(IsOpen("PurchaseDialog"));
		Host.SendApplicationPause(false);
		Run(0.1f);
		Assert.Equal(2, Dialogs(0).Length);
		Assert.Equal(100, Coins());
		Assert.Equal(10, Stars());
	}

	[Fact]
	public void AnOutcomeSavedBeforeAQuitIsCreditedOnceAfterARestart()
	{
		ST_Singleton<Products>.GetInstance();
		Run(0.1f);
		Raise("PurchaseSucceededEvent", "coin_001");
		Host.Clear();
		Boot(Scene.HOME);
		Assert.Contains(DIALOG + "\"You bought 100 coins. Thank you!\"", Log);
		Assert.Equal(100, Coins());
		Host.Clear();
		int aMark = Mark();
		Boot(Scene.HOME);
		Assert.Empty(Dialogs(aMark));
		Assert.Equal(100, Coins());
	}
}
