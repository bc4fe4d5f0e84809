// Stand-in for the native plugins' billing (in-app purchases), a store that can't be had here. It answers
// unpaid: a purchase comes back FAILED and nothing is granted. Only a test's own call, TakePayment or Refund,
// makes it take payment or refund a purchase. The product list answers after 1 s, the rest after 4 s.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	public class BillingProduct
	{
		public string ProductIdentifier { get; set; }
		public float Price { get; set; }
		public bool IsConsumable { get; set; }
		public string LocalizedPrice { get; set; }
	}

	public enum eBillingTransactionState
	{
		PURCHASED,
		FAILED,
		RESTORED,
		REFUNDED
	}

	public enum eBillingTransactionVerificationState
	{
		SUCCESS,
		FAILED
	}

	public class BillingTransaction
	{
		public string ProductIdentifier { get; set; }
		public eBillingTransactionState TransactionState { get; set; }
		public eBillingTransactionVerificationState VerificationState { get; set; }
	}

	public class Billing
	{
		public const float ProductsAnswerSeconds = 1f;
		public const float TransactionAnswerSeconds = 4f;

		public static event Action<BillingProduct[], string> DidFinishProductsRequestEvent;
		public static event Action<BillingTransaction[], string> DidReceiveTransactionInfoEvent;

		private readonly List<string> purchased = new List<string>();
		private bool paying;

		public void RequestForBillingProducts(BillingProduct[] products)
		{
			DelayedAnswer.After(ProductsAnswerSeconds, () =>
			{
				foreach (BillingProduct product in products)
				{
					product.LocalizedPrice = product.Price.ToString("$0.00", CultureInfo.InvariantCulture);
				}
				DidFinishProductsRequestEvent?.Invoke(products, null);
			});
		}

		public void BuyProduct(string productIdentifier)
		{
			if (!paying)
			{
				Answer("The store stand-in takes no payment", Transaction(productIdentifier, eBillingTransactionState.FAILED, eBillingTransactionVerificationState.FAILED));
				return;
			}
			bool consumable = NPSettings.Billing.Products.Any(p => p.ProductIdentifier == productIdentifier && p.IsConsumable);
			if (!consumable && !purchased.Contains(productIdentifier)) purchased.Add(productIdentifier);
			Answer(null, Transaction(productIdentifier, eBillingTransactionState.PURCHASED, eBillingTransactionVerificationState.SUCCESS));
		}

		public void RestoreCompletedTransactions()
		{
			if (purchased.Count == 0)
			{
				Answer("There are no purchases to restore", null);
				return;
			}
			Answer(null, purchased.Select(id => Transaction(id, eBillingTransactionState.RESTORED, eBillingTransactionVerificationState.SUCCESS)).ToArray());
		}

		public bool IsProductPurchased(string productIdentifier)
		{
			return purchased.Contains(productIdentifier);
		}

		/// <summary>For a test's own call only: whether purchases are paid from now on.</summary>
		public void TakePayment(bool paid)
		{
			paying = paid;
		}

		/// <summary>For a test's own call only: refunds a remembered purchase.</summary>
		public void Refund(string productIdentifier)
		{
			if (!purchased.Remove(productIdentifier)) return;
			Answer(null, Transaction(productIdentifier, eBillingTransactionState.REFUNDED, eBillingTransactionVerificationState.SUCCESS));
		}

		private static BillingTransaction Transaction(string id, eBillingTransactionState state, eBillingTransactionVerificationState verification)
		{
			return new BillingTransaction { ProductIdentifier = id, TransactionState = state, VerificationState = verification };
		}

		private static void Answer(string error, params BillingTransaction[] transactions)
		{
			DelayedAnswer.After(TransactionAnswerSeconds, () =>
			{
				Console.WriteLine("store: " + (transactions == null ? "no transactions" : string.Join(", ", transactions.Select(t => t.ProductIdentifier + " " + t.TransactionState + ", verification " + t.VerificationState)))
					+ (error == null ? "" : " (" + error + ")"));
				DidReceiveTransactionInfoEvent?.Invoke(transactions, error);
			});
		}
	}
}
