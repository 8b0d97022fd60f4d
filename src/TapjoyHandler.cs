/*
 * Runs the Tapjoy offerwall. ShowOfferwall requests placement content, and a successful request
 * for the configured placement shows it. Dismissing the content fetches the currency balance, and
 * a positive balance is granted through GivePointForUser and then spent. Callbacks are registered
 * only while the component is enabled.
 */
using UnityEngine;
using System;
using TapjoyUnity;

public class TapjoyHandler : MonoBehaviour
{
    public TJPlacement offerwallPlacement;

    public void InitOfferwall(string userId)
    {
        if (offerwallPlacement == null)
        {
            // Created only if absent; HandleConnectSuccess replaces it with a new placement of the
            // same name once the connection succeeds.
            offerwallPlacement = TJPlacement.CreatePlacement(BecomeSettings.Instance.OfferwallTapjoyPlacementName);
        }
    }

    public void ShowOfferwall()
    {
        if (offerwallPlacement != null)
        {
            // The content is shown later, in HandlePlacementRequestSuccess, not here.
            offerwallPlacement.RequestContent();
        }
    }

    void OnEnable()
    {
        // Register for callback notifications
        Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
        TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
        TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
        Tapjoy.OnConnectSuccess += HandleConnectSuccess;
    }

    // Remove Tapjoy event handlers
    void OnDisable()
    {
        // Unregister for callback notifications
        Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
        TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
        TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
        Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
    }

    public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
    {
        // The whole balance counts as points, e.g. a balance of 50 grants 50 points and then
        // spends 50, so the next balance read does not grant the same currency again.
        if (balance > 0 && BecomeOfferwallAds.Instance.GivePointForUser(balance))
        {
            BecomeOfferwallAds.Instance.SendRetention("Tapjoy");
            Tapjoy.SpendCurrency(balance);
        }
    }

    public void HandlePlacementRequestSuccess(TJPlacement placement)
    {
        // Request successes for other placements are ignored by name.
        if (placement.IsContentAvailable() && placement.GetName().Equals(BecomeSettings.Instance.OfferwallTapjoyPlacementName))
        {
            placement.ShowContent();
        }
    }

    public void HandlePlacementContentDismiss(TJPlacement placement)
    {
        Tapjoy.GetCurrencyBalance();
    }

    public void HandleConnectSuccess()
    {
        offerwallPlacement = TJPlacement.CreatePlacement(BecomeSettings.Instance.OfferwallTapjoyPlacementName);
    }
}
