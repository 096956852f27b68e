/*
 * Turns a message from the native layer, named by its Method string and carrying a Params table,
 * into calls on the virtual store callbacks that the given callback object implements. Four
 * separate type checks run in sequence rather than as else-if. An object implementing several of
 * IPurchaseStatusCallback, IProductMessageCallback, IVirtualStoreCallback and
 * ISubscriptionStatusCallback is tested against each, and a method name that matches no case is
 * ignored without error. Conversion of parameter values into ProductPackage, Product and exception
 * objects is left to VirtualStoreUnityMessageHelper, and the purchase cases go through small
 * private methods that extract and forward.
 */
using System;
using System.Collections.Generic;
using Muneris;
using Muneris.VirtualStore;
using Hashtable = System.Collections.Hashtable;
using ArrayList = System.Collections.ArrayList;

namespace Muneris.VirtualStore
{
    public class VirtualStoreUnityMessageHandler : IMunerisCallbackUnityMessageHandler
    {
        public void HandleMessage(MunerisCallbackUnityMessage munerisUnityMessage, IMunerisCallback munerisCallback)
        {
            if (munerisCallback is IPurchaseStatusCallback)
            {
                IPurchaseStatusCallback purchaseStatusCallback = munerisCallback as IPurchaseStatusCallback;
                // Names are compared exactly and case-sensitively; there is no default, so any
                // other method falls through to the next type check.
                switch (munerisUnityMessage.Method)
                {
                    case "onPurchaseComplete":
                        OnPurchaseComplete(munerisUnityMessage,purchaseStatusCallback);
                        break;
                    case "onPurchaseFail":
                        OnPurchaseFail(munerisUnityMessage,purchaseStatusCallback);
                        break;
                    case "onPurchaseCancel":
                        OnPurchaseCancel(munerisUnityMessage,purchaseStatusCallback);
                        break;
                    case "onPurchaseRestoreComplete":
                        OnPurchaseRestoreComplete(munerisUnityMessage,purchaseStatusCallback);
                        break;
                    case "onPurchaseRestoreFail":
                        OnPurchaseRestoreFail(munerisUnityMessage,purchaseStatusCallback);
                        break;
                }
            }

            if (munerisCallback is IProductMessageCallback)
            {
                IProductMessageCallback productMessageCallback = munerisCallback as IProductMessageCallback;
                switch (munerisUnityMessage.Method)
                {
                    case "onProductMessageReceive":
                        // The product message is rebuilt field by field from the productMessage
                        // table, including a nested attachment table with its own cargo.
                        var messageTable = munerisUnityMessage.Params.OptTable("productMessage");

                        var objectId = messageTable.OptString("objectId");
                        var source = messageTable.OptString("source");
                        var cargo = messageTable.OptTable("cargo");
						var attachmentTable = messageTable.OptTable("attachment");
                        // Bundles are read with the indexer rather than an Opt method and passed
                        // raw to the helper for conversion.
                        var productPackageBundles = VirtualStoreUnityMessageHelper.ToProductPackageBundles(messageTable["productPackageBundles"]);

                        var attachment = new Attachment(attachmentTable.OptString("url"), attachmentTable.OptString("checksum"), attachmentTable.OptString("fileName"), attachmentTable.OptTable("cargo"));
						var packageId = messageTable.OptString("packageId");
						var productMessage = new ProductMessage(objectId, source, cargo, attachment, productPackageBundles, packageId);

                        productMessageCallback.OnProductMessageReceive(productMessage);
                        break;
                }
            }

            if (munerisCallback is IVirtualStoreCallback)
            {
                IVirtualStoreCallback virtualStoreCallback = munerisCallback as IVirtualStoreCallback;
                switch (munerisUnityMessage.Method)
                {
                    case "onProductPackagesQueryComplete":
                        var productPackages = new List<ProductPackage>();
                        ArrayList productPackagesArrayList = munerisUnityMessage.Params.OptArray("productPackages");
                        // Each entry is converted on its own, and one that throws is logged and
                        // dropped: three entries with one malformed produce a list of two.
                        foreach (var productPackageObj in productPackagesArrayList)
                        {
                            try
                            {
                                productPackages.Add(VirtualStoreUnityMessageHelper.ToProductPackage(productPackageObj));
                            }
                            catch (Exception e)
                            {
                                UnityEngine.Debug.LogError(e);
                            }
                        }
                        // Called even when the array was empty or every entry failed, in which
                        // case the list passed is empty.
                        virtualStoreCallback.OnProductPackagesQueryComplete(productPackages);
                        break;

                    case "onProductPackagesQueryFail":
                        virtualStoreCallback.OnProductPackagesQueryFail(VirtualStoreUnityMessageHelper.ExtractVirtualStoreException(munerisUnityMessage));
                        break;

                    case "onProductsQueryComplete":
                        var products = new List<Product>();
                        ArrayList productsArrayList = munerisUnityMessage.Params.OptArray("products");
                        // Products follow the same per-entry rule, so one bad product does not
                        // stop the rest from being reported.
                        foreach (var productObj in productsArrayList)
                        {
                            try
                            {
                                products.Add(VirtualStoreUnityMessageHelper.ToProduct(productObj));
                            }
                            catch (Exception e)
                            {
                                UnityEngine.Debug.LogError(e);
                            }
                        }
                        virtualStoreCallback.OnProductsQueryComplete(products);
                        break;

                    case "onProductsQueryFail":
                        virtualStoreCallback.OnProductPackagesQueryFail(VirtualStoreUnityMessageHelper.ExtractVirtualStoreException(munerisUnityMessage));
                        break;
                }
            }

            if (munerisCallback is ISubscriptionStatusCallback)
            {
                ISubscriptionStatusCallback virtualStoreCallback = munerisCallback as ISubscriptionStatusCallback;
                switch (munerisUnityMessage.Method)
                {
                    case "onSubscriptionCheckComplete":
                        var productPackages = new List<ProductPackage>();
                        ArrayList productPackagesArrayList = munerisUnityMessage.Params.OptArray("productPackages");
                        // Subscription results use the same convert, log and skip pattern as the
                        // package query above.
                        foreach (var productPackageObj in productPackagesArrayList)
                        {
                            try
                            {
                                productPackages.Add(VirtualStoreUnityMessageHelper.ToProductPackage(productPackageObj));
                            }
                            catch (Exception e)
                            {
                                UnityEngine.Debug.LogError(e);
                            }
                        }
                        virtualStoreCallback.OnSubscriptionCheckComplete(productPackages);
                        break;
                    case "onSubscriptionCheckFail":
                        virtualStoreCallback.onSubscriptionCheckFail(VirtualStoreUnityMessageHelper.ExtractVirtualStoreException(munerisUnityMessage));
                        break;
                }
            }
        }

        /// <summary>
        /// Each private helper pulls the package, the package list or the exception out of the
        /// message through VirtualStoreUnityMessageHelper and passes it to the matching callback
        /// method.
        /// </summary>
        void OnPurchaseComplete(MunerisCallbackUnityMessage munerisUnityMessage,IPurchaseStatusCallback purchaseStatusCallback)
        {
            purchaseStatusCallback.OnPurchaseComplete(VirtualStoreUnityMessageHelper.ExtractProductPackage(munerisUnityMessage));
        }

        void OnPurchaseFail(MunerisCallbackUnityMessage munerisUnityMessage, IPurchaseStatusCallback purchaseStatusCallback)
        {
            // Both values come from the same message, so a failure report carries the package it
            // concerns along with the error.
            purchaseStatusCallback.OnPurchaseFail(VirtualStoreUnityMessageHelper.ExtractProductPackage(munerisUnityMessage), VirtualStoreUnityMessageHelper.ExtractVirtualStoreException(munerisUnityMessage));
        }

        void OnPurchaseCancel(MunerisCallbackUnityMessage munerisUnityMessage, IPurchaseStatusCallback purchaseStatusCallback)
        {
            purchaseStatusCallback.OnPurchaseCancel(VirtualStoreUnityMessageHelper.ExtractProductPackage(munerisUnityMessage));
        }

        void OnPurchaseRestoreComplete(MunerisCallbackUnityMessage munerisUnityMessage, IPurchaseStatusCallback purchaseStatusCallback)
        {
            // Restore success hands over the whole list from ExtractProductPackages rather than a
            // single package.
            purchaseStatusCallback.OnPurchaseRestoreComplete(VirtualStoreUnityMessageHelper.ExtractProductPackages(munerisUnityMessage));
        }

        void OnPurchaseRestoreFail(MunerisCallbackUnityMessage munerisUnityMessage, IPurchaseStatusCallback purchaseStatusCallback)
        {
            // Restore failure carries only the exception; no package is extracted.
            purchaseStatusCallback.OnPurchaseRestoreFail(VirtualStoreUnityMessageHelper.ExtractVirtualStoreException(munerisUnityMessage));
        }
    }
}
