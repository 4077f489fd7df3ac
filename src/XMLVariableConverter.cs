/*
 * Declares an empty class; only the XPath namespace is imported.
 */
using System.Xml.XPath;

public class XMLVariableConverter {
}
