/*
 * Each request method returns nothing, so a purchase, product list or restore outcome reaches
 * callers only through its pair of success and failure events, with failures carrying a string.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A platform's in-app store. Requests answer through the events.
/// </summary>
public interface IStore : IDisposable
{
	event Action<Purchase> PurchaseSuccesfulEvent;

	event Action<string> PurchaseFailedEvent;

	event Action<List<Product>> ProductListReceivedEvent;

	event Action<string> ProductListRequestFailedEvent;

	event Action RestorePurchasesSuccesfulEvent;

	event Action<string> RestorePurchasesFailedEvent;

	bool CanPurchase();

	Dictionary<string, Product> GetAvailableProducts();

	void PurchaseProduct(string productID);

	void RestorePurchases();
}
