/*
 * These tests run Module1.Main with command-line arguments, then read the header written to the
 * /out: path and check its text for mapping classes, properties, the DataContext class and
 * namespaces. Console output and input are redirected to capture the usage text and to feed a dbml
 * document through standard input. Most tests read Shop.dbml from the working directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class Module1Tests
{
    // Runs the program as a user would and returns the header that /out: names.
    static string Generate(string output, params string[] args)
    {
        // Main must return 0 before the file is read, so a failed run fails here.
        Assert.Equal(0, Module1.Main(args));
        return File.ReadAllText(output);
    }

    [Fact]
    public void NoArgumentsPrintsUsage()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Assert.Equal(0, Module1.Main(new string[0]));
        Assert.StartsWith("usage: clinqgen", output.ToString());
    }

    [Fact]
    public void GeneratesHeaderFromFile()
    {
        string h = Generate("Shop.h", "/out:Shop.h", "Shop.dbml");
        Assert.Contains("[Mapping::Table(Name=\"dbo.Customers\")]\npublic ref class Customer\n", h);
        Assert.Contains("[Mapping::Column(Name=\"CustomerID\", IsPrimaryKey=true)]\n    property System::Int32 CustomerID;", h);
        Assert.Contains("[Mapping::Column(Name=\"Name\")]\n    property System::String^ Name;", h);
        Assert.Contains("property System::Nullable<System::DateTime> Born;", h);
        Assert.Contains("property System::Decimal Total;", h);
        Assert.Contains("public ref class Shop : public DataContext", h);
        Assert.Contains("property Table<Customer^>^ Customers\n", h);
        // The header must hold real angle brackets, as in Nullable<...>, not XML escapes.
        Assert.DoesNotContain("&lt;", h);
        // "using namespace" lines are removed first, so this checks that no namespace block
        // appears without /namespace:.
        Assert.DoesNotContain("namespace ", h.Replace("using namespace", ""));
    }

    [Fact]
    public void ClassAndNamespaceOptionsSkipBlankParts()
    {
        // "A..B." has empty segments, so only A and B become nested namespaces, each closed by one
        // of the final braces.
        string h = Generate("Other.h", "/out:Other.h", "/class:Store", "/namespace:A..B.", "Shop.dbml");
        Assert.Contains("public ref class Store : public DataContext", h);
        Assert.Equal(new[] { "A", "B" }, Regex.Matches(h, @"^namespace (\w+) \{$", RegexOptions.Multiline).Select(m => m.Groups[1].Value));
        Assert.EndsWith("};\n\n}\n}\n", h);
    }

    [Fact]
    public void ReadsStandardInput()
    {
        // With no file argument, the dbml is read from standard input.
        Console.SetIn(new StringReader(File.ReadAllText("Shop.dbml")));
        Assert.Contains("public ref class Order\n", Generate("Input.h", "/out:Input.h"));
    }

    [Fact]
    public void MissingInputFileThrows()
    {
        // A missing input file comes out of Main as an exception, not as a nonzero return code.
        Assert.Throws<FileNotFoundException>(() => Module1.Main(new[] { "/out:Missing.h", "Missing.dbml" }));
    }
}
