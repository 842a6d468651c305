/*
 * Sells four consumable diamond packs through Unity IAP and credits them to the Main component.
 * Start registers the product ids and begins asynchronous initialization. The store then calls
 * OnInitialized, which keeps the controller and extension provider that purchase and
 * restorePurchases depend on, so both do nothing until that callback has run. When a purchase
 * succeeds the store calls ProcessPurchase, which adds diamonds to main.diamond and persists the
 * total under the "diamond" PlayerPrefs key.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing; 

public class ASInAppPurchase : MonoBehaviour, IStoreListener
{
    public Main main;
    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;

    void Start()
    {
        // The controller is set only by OnInitialized, so this guard stops a second Initialize
        // while this instance already holds a store.
        if (m_StoreController == null)
        {
            
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // All four ids are consumables, so each can be bought repeatedly; on Android and
            // iPhone, ProcessPurchase grants nothing for an id that has no branch there.
            builder.AddProduct("erbaisi", ProductType.Consumable);
            builder.AddProduct("sanqian", ProductType.Consumable);
            builder.AddProduct("babai", ProductType.Consumable);
            builder.AddProduct("liushi", ProductType.Consumable);

            UnityPurchasing.Initialize(this, builder);
        }
    }

    private bool isInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    //id 받아와서 해당하는거 구입
    public void purchase(string id)
    {
        if (isInitialized())
        {
            // Unknown ids and products the store reports as unavailable are dropped silently, with
            // no callback to the caller.
            Product product = m_StoreController.products.WithID(id);
            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP.
    public void restorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!isInitialized())
        {
            return;
        }

        // Only Apple players trigger an explicit restore; the callback receives a result flag and
        // ignores it.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
            });
        }
    }


    // --- IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }
    
    //구입 완료후 라우팅부분
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        // On Android and iPhone the product id picks the grant: liushi 60, erbaisi 240, babai 800,
        // sanqian 3000; an unmatched id changes nothing but is still completed below.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (string.Equals(args.purchasedProduct.definition.id, "liushi"))
            {
                main.diamond += 60;
                PlayerPrefs.SetInt("diamond", main.diamond);
            }
            else if (string.Equals(args.purchasedProduct.definition.id, "erbaisi"))
            {
                main.diamond += 240;
                PlayerPrefs.SetInt("diamond", main.diamond);
            }
            else if (string.Equals(args.purchasedProduct.definition.id, "babai"))
            {
                main.diamond += 800;
                PlayerPrefs.SetInt("diamond", main.diamond);
            }
            else if (string.Equals(args.purchasedProduct.definition.id, "sanqian"))
            {
                main.diamond += 3000;
                PlayerPrefs.SetInt("diamond", main.diamond);
            }
          
        }
        else
        {
            main.diamond += 2999;
        }
        PlayerPrefs.SetInt("diamond", main.diamond);
        // Complete tells Unity IAP the transaction is finished, so the diamonds must already be
        // credited and saved before this return.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        
    }
   
}
