// Stand-in for the store's billing (Unity IAP, UnityEngine.Purchasing): every purchase answers unpaid, except products a test itself marked in Paid_For_Test.
using System;
using System.Collections.Generic;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]

namespace UnityEngine.Purchasing
{
	public static class Billing
	{
		internal static readonly HashSet<string> Paid_For_Test = new HashSet<string>();

		public static void Buy(string product_id, Action<string, bool> on_result)
		{
			bool paid = Paid_For_Test.Contains(product_id);
			System.Console.WriteLine("billing: " + product_id + " -> " + (paid ? "paid" : "unpaid"));
			on_result?.Invoke(product_id, paid);
		}
	}
}
