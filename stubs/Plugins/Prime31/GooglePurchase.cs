// Stand-in for the Prime31 Google Play billing plugin's GooglePurchase (one purchase the store holds).
public class GooglePurchase
{
    public string productId;
    public string developerPayload;
    public string originalJson;
    public string signature;

    public override string ToString()
    {
        return "GooglePurchase " + productId + " payload " + developerPayload;
    }
}
