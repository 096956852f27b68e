/*
 * Sends virtual store requests from C# to the Android side: each static method creates an
 * AndroidJavaClass for the bridge class and calls one of its static methods. None returns a
 * result, so any outcome has to arrive later by another route. Queries are first turned into JSON
 * strings with MiniJSON so the Java method receives a single string argument.
 */
using Muneris.UnityHelper;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;
using ArrayList = System.Collections.ArrayList;

namespace Muneris.VirtualStore
{
    public class VirtualStore
    {
        /// <summary>
        /// Must match the fully qualified Java class name; a mismatch shows up only when a method
        /// runs, not at compile time.
        /// </summary>
        public const string VirtualStoreBridgeClass = "muneris.unity.androidbridge.virtualstore.VirtualStoreBridge";
        public static void Purchase(string packageId)
        {
            new AndroidJavaClass(VirtualStoreBridgeClass)
            .CallStatic("purchaseWithPackageId", packageId);
        }
        public static void Purchase(ProductPackage productPackage)
        {
            // Only the package's ObjectId is passed; the Java side gets no other field of the
            // object.
            new AndroidJavaClass(VirtualStoreBridgeClass)
            .CallStatic("purchaseWithProductPackage", productPackage.ObjectId);
        }
        public static void Restore()
        {
            new AndroidJavaClass(VirtualStoreBridgeClass)
            .CallStatic("restore");    
        }
        public static void QueryProductPackagesByQuery(ProductPackageQuery query)
        {
            new AndroidJavaClass(VirtualStoreBridgeClass)
            .CallStatic("queryProductPackages", MiniJSON.jsonEncode(query.ToHastable()));

        }
        public static void QueryProductPackages(params string[] packageIds)
        {
            QueryProductPackagesByQuery(new ProductPackageQuery().PackageIds(packageIds));
        }
        public static void QueryProducts(params string[] productIds)
        {
            // Wrapping the ids in an ArrayList lets MiniJSON encode them as a JSON array, e.g.
            // ["a","b"].
            var list = new ArrayList(productIds);
            new AndroidJavaClass(VirtualStoreBridgeClass)
            .CallStatic("queryProducts", MiniJSON.jsonEncode(list));
        }
        public static void CheckSubscriptons()
        {
            new AndroidJavaClass(VirtualStoreBridgeClass)
            .CallStatic("checkSubscriptions");
        }
        public static void Login()
        {
            new AndroidJavaClass(VirtualStoreBridgeClass)
            .CallStatic("login");
        }
        public static void Logout()
        {
            new AndroidJavaClass(VirtualStoreBridgeClass)
            .CallStatic("logout");
        }
    }
}
