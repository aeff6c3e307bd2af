/// <summary>
/// A product of the catalogue: its ID, category, sort (what kind of item it is) and list image.
/// </summary>
public class Products
{
    public string ID { get; set; }
    public int CategoryID { get; set; }
    public ProduceSortList proSort { get; set; }
    public string SmallImageURL { get; set; }
}
