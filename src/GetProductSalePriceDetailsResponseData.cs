/*
 * Response shape for sale-price details. The response type derives from defaultData and adds a
 * Result list of per-price entries. Each entry carries name, unit, material, final price, stock
 * and two flags: one for selling stock and one for editing price.
 */
using System.Collections.Generic;

public class GetProductSalePriceDetailsResponseData : defaultData
{
    /// <summary>
    /// Result stays null until assigned, so an empty reply and a missing list are different states.
    /// </summary>
    public List<GetProductSalePriceDetailsResultData> Result
    {
        get;
        set;
    }
}
public class GetProductSalePriceDetailsResultData
{
    public string ProductName
    {
        get;
        set;
    }
    public string Unit
    {
        get;
        set;
    }
    public string MaterialDescription
    {
        get;
        set;
    }
    public int PriceID
    {
        get;
        set;
    }
    public int ProductID
    {
        get;
        set;
    }
    public double FinallyPrice
    {
        get;
        set;
    }
    public int StockCount
    {
        get;
        set;
    }
    public bool CanSellStockCount
    {
        get;
        set;
    }
    public string CanSellTootip
    {
        get;
        set;
    }

    public bool CanModifyPrice
    {
        get;
        set;
    }
}
