// Stand-in for the Simple IAP System billing package: no store is reached, so every purchase goes
// unpaid. Only a test's own call marks a product bought.
using System;
using System.Collections.Generic;

namespace SIS
{
    public static class DBManager
    {
        internal static readonly HashSet<string> bought = new HashSet<string>();
        public static bool isPurchased(string id) => bought.Contains(id);
    }

    public static class IAPManager
    {
        public static void PurchaseProduct(string id) => Console.WriteLine($"Purchase: {id} was not paid for");
    }
}
