/*
 * Delegate types for validating a temporary file against its destination, and for writing stream,
 * text or XML output.
 */
using System.IO;
namespace CSharpUtilities
{

    public delegate bool ValidateMethod(string tempFileName, string detinationFileName);
    public delegate void WriteMethod(System.IO.Stream output);
    public delegate void TextWriteMethod(StreamWriter output);
    public delegate void XmlWriteMethod(System.Xml.XmlWriter output);

}
