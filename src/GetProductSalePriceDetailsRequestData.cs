/*
 * Request asking for sale-price details of several product price IDs.
 */
using System.Collections.Generic;

public class GetProductSalePriceDetailsRequestData
{
    public int CustomerID { get; set; }
    public List<int> ProductPriceIDs { get; set; }
    public int ClientOSType { get; set; }
}
