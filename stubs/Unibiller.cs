// Stand-in for the Unibill billing service, not rebuilt: a purchase is asked for and never paid. It
// prints that the purchase was asked for and completes nothing.
public static class Unibiller {
    public static void initiatePurchase(string purchasableId, string developerPayload) {
        UnityEngine.Engine.Print("purchase of " + purchasableId + " asked for: not paid");
    }
}
