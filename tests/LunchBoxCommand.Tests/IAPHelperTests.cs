/*
 * These tests run IAPHelper against StandInStore. SetUpStore resets the engine and registers two
 * products on a new Global object. Buy records each outcome callback in mCalls as text. Results
 * appear only after a frame has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class IAPHelperTests
{
	/// <summary>
	/// xUnit creates a new instance for each test, so mCalls starts empty every time.
	/// </summary>
	private readonly List<string> mCalls = new List<string>();

	private void SetUpStore()
	{
		Engine.Reset();
		// The store starts out declining payments, so a test that needs a success has to turn
		// paying on.
		StandInStore.paysPurchases = false;
		GameObject global = new GameObject("Global");
		IAPHelper.SetUp(global, "google-play-key", new List<IAPHelper.PurchaseItem> {
			new IAPHelper.PurchaseItem("gem_100"),
			new IAPHelper.PurchaseItem("gem_500", "jp.lunchbox.gem500"),
		});
	}

	private bool Buy(string productId)
	{
		return IAPHelper.Purchase(productId,
			p => mCalls.Add("success " + p.definition.id),
			(p, r) => mCalls.Add("canceled " + p.definition.id + " " + r),
			(p, r) => mCalls.Add("failed " + p.definition.id + " " + r));
	}

	[Fact]
	public void PurchaseEndsUnpaidInTheFailurePath()
	{
		SetUpStore();
		Assert.True(IAPHelper.IsReady());

		Assert.True(Buy("gem_500"));
		// The store answers later: until then no other purchase starts.
		Assert.False(IAPHelper.IsReady());
		// This purchase is refused while the gem_500 purchase is still unanswered.
		Assert.False(Buy("gem_100"));
		Assert.Empty(mCalls);

		Engine.RunFrame(0.016f);

		Assert.Equal(new[] { "failed gem_500 PaymentDeclined" }, mCalls);
		Assert.True(IAPHelper.IsReady());
		// A product that was not set up is not bought.
		Assert.False(Buy("gem_999"));
	}

	[Fact]
	public void PurchaseSucceedsOnlyWhenTheTestMakesTheStorePay()
	{
		SetUpStore();
		try
		{
			StandInStore.paysPurchases = true;

			Assert.True(Buy("gem_100"));
			Engine.RunFrame(0.016f);

			Assert.Equal(new[] { "success gem_100" }, mCalls);
			Assert.True(IAPHelper.IsReady());
		}
		finally
		{
			// The flag is reset in finally so that the static setting does not carry into other
			// tests when an assertion fails.
			StandInStore.paysPurchases = false;
		}
	}
}
