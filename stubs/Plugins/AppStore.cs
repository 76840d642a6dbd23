// Stand-in for the app store's in-app purchase service: nothing is paid unless a test says so.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AppStore
{
    public static class Store
    {
        internal static bool Paid;
        internal static readonly List<string> Owned = new List<string>();

        public static void Purchase(string sku, Action<string, bool> onResult)
        {
            Debug.Log("[Store] purchase " + sku + (Paid ? ": paid" : ": not paid"));
            if (Paid && !Owned.Contains(sku))
            {
                Owned.Add(sku);
            }
            onResult(sku, Paid);
        }

        public static void Restore(Action<string[]> onOwned)
        {
            string[] owned = Paid ? Owned.ToArray() : new string[0];
            Debug.Log("[Store] restore: " + owned.Length + " owned");
            onOwned(owned);
        }
    }
}
