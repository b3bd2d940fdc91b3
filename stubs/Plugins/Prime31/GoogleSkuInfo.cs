// Stand-in for the Prime31 Google Play billing plugin's GoogleSkuInfo (a product and its price).
public class GoogleSkuInfo
{
    public string productId;
    public string price;
}
