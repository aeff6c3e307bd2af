/*
 * Checks three small data helpers apart from any session: LittlePool's reuse order, the dictionary
 * GetProductDto extension's result for an absent, empty or null key, and that the request and
 * result types keep their declared property names through LitJson serialisation and Newtonsoft
 * deserialisation.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Xunit;

public class DataTests
{
    [Fact]
    public void LittlePoolHandsBackTheLastReturnedItemThenNewOnes()
    {
        var pool = new LittlePool<List<int>>();
        var a = new List<int>();
        var b = new List<int>();
        pool.GiveBack(a);
        pool.GiveBack(b);
        // GiveBack stores items last-in, first-out: b, given back last, comes out first, then a.
        // With both taken the pool holds nothing, so the third Take hands out a list that is
        // neither of them.
        Assert.Same(b, pool.Take);
        Assert.Same(a, pool.Take);
        List<int> fresh = pool.Take;
        Assert.NotSame(a, fresh);
        Assert.NotSame(b, fresh);
    }

    [Fact]
    public void GetProductDtoFindsByKeyAndGivesNullOtherwise()
    {
        var chair = new Products { ID = "7" };
        var dic = new Dictionary<string, Products> { { "7", chair } };
        Assert.Same(chair, dic.GetProductDto("7"));
        // A missing key, an empty key and a null key all give null rather than an exception; for
        // null this matters because Dictionary's own lookups throw ArgumentNullException on a null
        // key.
        Assert.Null(dic.GetProductDto("8"));
        Assert.Null(dic.GetProductDto(""));
        Assert.Null(dic.GetProductDto(null));
    }

    [Fact]
    public void RequestAndResultDataUseTheirDeclaredNames()
    {
        var request = new ExportCADRequestData { CustomerID = 5, SolutionGUID = "g", EmailAddress = "a@b.c", Format = "dwg" };
        string json = LitJson.JsonMapper.ToJson(request);
        Assert.Contains("\"CustomerID\":5", json);
        Assert.Contains("\"SolutionGUID\":\"g\"", json);
        Assert.Contains("\"EmailAddress\":\"a@b.c\"", json);
        // LitJson writes a string property that was never set as null instead of leaving the
        // property out.
        Assert.Contains("\"SolutionJsonContent\":null", json);

        var result = JsonConvert.DeserializeObject<IsLogEnabledResultData>("{\"IsOperationSuccess\":false,\"ErrorMessage\":\"no\",\"Result\":true}");
        Assert.False(result.IsOperationSuccess);
        Assert.Equal("no", result.ErrorMessage);
        Assert.True(result.Result);
    }
}
