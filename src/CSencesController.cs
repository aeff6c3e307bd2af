using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The scene's bridge to the native app: the messages it sends (the plan) and the product
/// catalogue that came with the plan.
/// </summary>
public class CSencesController : MonoBehaviour
{
    public static CSencesController Instance;

    Dictionary<string, Products> productsDic = new Dictionary<string, Products>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The native app sends a plan: {"HouseLayoutSolution": {...}, "Products": [...]}. It becomes
    /// the current solution and is drawn in 2D.
    /// </summary>
    public void LoadHouseLayoutSolution(string json)
    {
        JObject message = JObject.Parse(json);
        HouseLayoutSolutionDto solution = message["HouseLayoutSolution"].ToObject<HouseLayoutSolutionDto>();
        productsDic.Clear();
        foreach (Products pro in message["Products"].ToObject<List<Products>>())
        {
            productsDic[pro.ID] = pro;
        }
        ShareMethods.currentProgramData = solution;
        GlobalObject.houseAnchor.GetComponent<CHouse2D>().DrawHouse();
    }

    /// <summary>
    /// The catalogue entry of a product, or null when the plan's catalogue does not hold it.
    /// </summary>
    public Products fnGetProducts(string productID)
    {
        return productsDic.GetProductDto(productID);
    }

    public Dictionary<string, Products> fnGetProductsByIDs(List<string> productIDs)
    {
        Dictionary<string, Products> result = new Dictionary<string, Products>();
        foreach (string id in productIDs)
        {
            Products pro = fnGetProducts(id);
            if (pro != null)
            {
                result[id] = pro;
            }
        }
        return result;
    }
}
