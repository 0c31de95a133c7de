using System;
using System.IO;
using Xunit;

public class Module1Tests
{
    [Fact]
    public void NoArgumentsPrintsUsage()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Assert.Equal(0, Module1.Main(new string[0]));
        Assert.StartsWith("usage: clinqgen", output.ToString());
    }
}
