/// <summary>
/// A product of the catalogue as a product list gives it: its ID, its price ID and, for a wall
/// paint, its colour.
/// </summary>
public class ProductDtos
{
    public long productID;
    public long productPriceID;
    public string wallpaintRGB;
}
