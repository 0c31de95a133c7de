/*
 * Reads an XML document from a file or standard input, adds a classname attribute and Namespace
 * elements to its root, and runs an XSLT stylesheet embedded in the assembly over it to write the
 * output file. Main parses the arguments, loads the document, and passes everything to Generator.
 * GenerateCode changes the root element before the transform, so the stylesheet sees these
 * additions.
 */
using System;
using System.IO;
using System.Xml;

internal class Module1 {
        internal static int Main(string[] args) {
            int i;
            string classname;
            XmlDocument doc;
            string input, output, ns;
            int rcode = 0;
            input = null;
            output = null;
            ns = null;
            classname = null;
            doc = null;
            input = "";
            output = "";
            ns = "";
            classname = "";
            
            // Simple arguments parsing
            if (args.Length < 1){
                Generator.ShowHelp();
                rcode = 0;
            }else{
                // Options may come in any order. An argument with none of the prefixes is taken as
                // input only when it is last, so such an argument anywhere else is ignored. For
                // example, "/out:Foo.h data.xml" gives output "Foo.h" and input "data.xml".
                for (i = 0; i < args.Length; i++){
                    if (args[i].StartsWith("/out:")){
                        output = args[i].Substring(5);
                    }
                    else if (args[i].StartsWith("/namespace:")){
                        ns = args[i].Substring(11);
                    }
                    else if (args[i].StartsWith("/class:")){
                        classname = args[i].Substring(7);
                    }
                    else if (i == args.Length - 1){
                        input = args[i];
                    }
                }
                
                doc = new XmlDocument();
                doc.XmlResolver = null;
                // When no input argument is given, the document is read from standard input.
                if (input == "")
                    {
                        doc.Load(Console.In);
                    }else{
                        doc.Load(input);
                    }
        // Without /class, the class name is the output file name without its extension, so
        // "/out:gen/Orders.h" gives "Orders".
        if(classname == "") {
            classname = Path.GetFileNameWithoutExtension(output);
        }
                new Generator(ns,
                    classname, doc, output).GenerateCode();
            }
            
            return rcode;
        }
} // Module1

internal class Generator
{
    private string _ns;
    private string _cls;
    private string _outf;
    private XmlDocument _doc;

    public static void ShowHelp()
    {
        Console.WriteLine("usage: clinqgen [options] /out:<output file> [<intput file>]");
        Console.WriteLine("options:");
        Console.WriteLine(" /out:<file name>   name of the generated header file");
        Console.WriteLine(" /namespace:<name>  specifies target namespace (in the 'Some.Namespace' format)");
        Console.WriteLine(" /class:<name>\t\t  name of the generated class");
    }

    public Generator(string ns, string cls, XmlDocument doc, string outf)
    {
        _outf = outf;
        _cls = cls;
        _doc = doc;
        _ns = ns;
    }

    public void GenerateCode(){
        int i;
        XmlTextReader w = null;
        string[] ns_parts = null;
        System.Xml.Xsl.XslCompiledTransform xs;
        System.Xml.Xsl.XsltSettings settings;
        XmlElement ns_el;
        XmlAttribute cls_attr = null;
        ns_el = null;
        settings = null;
        xs = null;
        w = null;

        char[] splitter = new char[1];
        splitter[0] = '.';
        // Splitting "Some.Namespace" gives "Some" and "Namespace", and each becomes its own
        // Namespace element in that order. Parts that are empty or only whitespace are skipped,
        // such as those from "A..B" or an empty /namespace.
        ns_parts = _ns.Split(splitter);
        cls_attr = _doc.CreateAttribute("classname");
        cls_attr.Value = _cls;
        // The attribute goes on the root element, where the stylesheet can read it.
        _doc.DocumentElement.Attributes.Append(cls_attr);
        for (i = 0; i < ns_parts.Length; i++)
        {
            if (ns_parts[i].Trim().Length == 0)
                continue;
            ns_el = _doc.CreateElement("Namespace");
            ns_el.InnerText = ns_parts[i];
            _doc.DocumentElement.AppendChild(ns_el);
        }

        settings = new System.Xml.Xsl.XsltSettings();
        settings.EnableScript = true; xs = new System.Xml.Xsl.XslCompiledTransform();
        // The stylesheet is the manifest resource named "transform.xslt" in the running assembly.
        using (w = new XmlTextReader(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("transform.xslt")))
        {
        xs.Load(w, settings, new XmlUrlResolver());
        // The result of the transform is written to the path given by /out.
        var writer = new XmlTextWriter(new StreamWriter(_outf));
        xs.Transform(_doc, writer);
        writer.Close();
        }
    }
}
