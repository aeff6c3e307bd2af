/*
 * Looks up a Products entry by key, returning null rather than throwing when the key is null,
 * empty or absent.
 */
using System.Collections.Generic;

public static class ProductsDicExtensions
{
    public static Products GetProductDto(this Dictionary<string, Products> dic, string key)
    {
        Products dto = null;

        if (!string.IsNullOrEmpty(key) && dic.ContainsKey(key))
        {
            dto = dic[key];
        }
        return dto;
    }

}
