using System.Collections.Generic;
using Xunit;

public class JsonTests
{
    [Fact]
    public void ParseReadsDatasAndDictionariesSurviveAStringify()
    {
        Assert.Equal(new[] { 3, 1, 2 }, JSON.Parse<int[]>("{\"Datas\":[3,1,2]}"));

        var dict = new Dictionary<string, int> { { "gold", 120 }, { "diam", 5 } };
        var back = JSON.Parse<string, int>(JSON.Stringify(dict));
        Assert.Equal(dict, back);
    }
}
