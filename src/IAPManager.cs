/*
 * Thin wrapper over Gamebase purchasing that turns purchase and receipt-query results into bool
 * callbacks, and restores the no-ads entitlement from unconsumed receipts.
 */
using Toast.Gamebase;
using Toast.Gamebase.GamebaseRequest;
using Toast.Gamebase.GamebaseResponse.Purchase;
using Toast.Gamebase.GamebaseResponse.Push;
using Toast.Gamebase.GamebaseCallback;
using UnityEngine;
using Debug = Custom.Debug;

public class IAPManager : MonoSingleton<IAPManager>
{
    public delegate void PurchaseCallback(bool success);
    public delegate void ConsumeCallback(bool success);

    public void Initialize()
    {
    }

    public void RequestPurchase(long itemSeq, PurchaseCallback callback)
    {
        Gamebase.Purchase.RequestPurchase(itemSeq, (purchasableReceipt, error) =>
        {
            if (Gamebase.IsSuccess(error))
            {
                Debug.Log("Purchase succeeded.");
                callback(true);
            }
            else
            {
                // Error code 4002 is logged as a user cancellation; every failure, cancelled or
                // not, reports false.
                if (error.code == 4002)
                {
                    Debug.Log("User canceled purchase.");
                }
                else
                {
                    Debug.Log(string.Format("Purchase failed. error is {0}", error));
                }

                callback(false);
            }
        });
    }

    public void RequestItemListPurchasable()
    {
        // The returned item list is only logged as succeeded or failed; nothing is kept or passed
        // on.
        Gamebase.Purchase.RequestItemListPurchasable((purchasableItemList, error) =>
        {
            if (Gamebase.IsSuccess(error))
            {
                Debug.Log("Get list succeeded.");
            }
            else
            {
                Debug.Log(string.Format("Get list failed. error is {0}", error));
            }
        });
    }

    public void RequestItemListOfNotConsumed(ConsumeCallback callback)
    {
        Gamebase.Purchase.RequestItemListOfNotConsumed((purchasableReceiptList, error) =>
        {
            if (Gamebase.IsSuccess(error))
            {
                Debug.Log("Get list succeeded.");
                // The first receipt matching IAP_NOADS_ID marks and saves no-ads ownership,
                // reports true and stops. The callback runs exactly once either way, with false
                // when no receipt matches or the query fails.
                for (int i = 0; i < purchasableReceiptList.Count; i++)
                {
                    if (purchasableReceiptList[i].itemSeq == Constants.IAP_NOADS_ID)
                    {
                        GameGlobal.Instance._userInfo.ownedNoAds = 1;
                        GameGlobal.Instance.SaveUserInfo();
                        callback(true);
                        return;
                    }
                }

                callback(false);
            }
            else
            {
                Debug.Log(string.Format("Get list failed. error is {0}", error));
                callback(false);
            }
        });
    }
}
