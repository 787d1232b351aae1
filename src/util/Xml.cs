/*
 * Helpers for building and reading System.Xml documents. AddNode appends a child element to a
 * parent. The ReadXPathValue overloads read the first node that matches an XPath, either as text
 * or as a nullable number or bool. They return the supplied default when the node is missing and,
 * except for the string overload, when its text is empty.
 */
using System;
using System.Globalization;

namespace _pelriRix.util
{
    using System.Xml;

    public static class Xml
    {
        /// <summary>
        /// ParentNode must sit inside a document: for an XmlDocument itself OwnerDocument is null,
        /// and this throws. Null or empty text leaves the new element empty.
        /// </summary>
        public static XmlNode AddNode(XmlNode ParentNode, string ElementName, string InnerText)
        {
            XmlElement node;

            node = ParentNode.OwnerDocument.CreateElement(ElementName);
            if (!string.IsNullOrEmpty(InnerText))
                node.InnerText = InnerText;

            ParentNode.AppendChild(node);


            return node;
        }

        public static XmlNode AddNode(XmlNode ParentNode, string ElementName)
        {
            return AddNode(ParentNode, ElementName, null);
        }

        public static string ReadXPathValue(XmlNode XmlNode, string XPath, string ValueIfNull)
        {

            XmlNode node;

            // The XPath is evaluated relative to the given node, and only the first match in
            // document order is used.
            node = XmlNode.SelectSingleNode(XPath);

            // Unlike the typed overloads, this returns an empty string as it is, not ValueIfNull.
            if (node != null)
                return node.InnerText;
            else
                return ValueIfNull;
        }
        public static double? ReadXPathValue(XmlNode XmlNode, string XPath, double? ValueIfNull)
        {

            XmlNode node;

            node = XmlNode.SelectSingleNode(XPath);

            if (node != null)
            {
                if (string.IsNullOrEmpty(node.InnerText))
                    return ValueIfNull;
                else
                {
                    string doubleString = node.InnerText;
                    // Both '.' and ',' become the current culture's separator, so under nl-NL both
                    // "52.1" and "52,1" parse to 52.1. Text containing both marks, such as
                    // "1,234.5", ends up with two separators and double.Parse throws. Non-numeric
                    // text also throws and does not return the default.
                    doubleString = doubleString.Replace(".", CultureInfo.CurrentCulture.NumberFormat.PercentDecimalSeparator);
                    doubleString = doubleString.Replace(",", CultureInfo.CurrentCulture.NumberFormat.PercentDecimalSeparator);
                    return double.Parse(doubleString);
                }
            }
            else
                return ValueIfNull;
        }

        public static float? ReadXPathValue(XmlNode XmlNode, string XPath, float? ValueIfNull)
        {

            XmlNode node;

            node = XmlNode.SelectSingleNode(XPath);

            if (node != null)
            {
                if (string.IsNullOrEmpty(node.InnerText))
                    return ValueIfNull;
                else
                {
                    string floatString = node.InnerText;
                    floatString = floatString.Replace(".", CultureInfo.CurrentCulture.NumberFormat.PercentDecimalSeparator);
                    floatString = floatString.Replace(",", CultureInfo.CurrentCulture.NumberFormat.PercentDecimalSeparator);
                    // Same separator handling and the same exceptions as the double overload.
                    return float.Parse(floatString);
                }
            }
            else
                return ValueIfNull;
        }

        public static int? ReadXPathValue(XmlNode XmlNode, string XPath, int? ValueIfNull)
        {

            XmlNode node;

            node = XmlNode.SelectSingleNode(XPath);

            if (node != null)
            {
                if (string.IsNullOrEmpty(node.InnerText))
                    return ValueIfNull;
                else
                {
                    // Text that is not a whole number throws instead of returning the default.
                    return int.Parse(node.InnerText);
                }
            }
            else
                return ValueIfNull;
        }

        public static bool? ReadXPathValue(XmlNode XmlNode, string XPath, bool? ValueIfNull)
        {

            XmlNode node;

            node = XmlNode.SelectSingleNode(XPath);

            if (node != null)
            {
                if (string.IsNullOrEmpty(node.InnerText))
                    return ValueIfNull;
                else
                {
                    // bool.Parse accepts only "true" or "false", in any case, so text such as "1"
                    // or "yes" throws.
                    return bool.Parse(node.InnerText);
                }
            }
            else
                return ValueIfNull;
        }
        public static long? ReadXPathValue(XmlNode XmlNode, string XPath, long? ValueIfNull)
        {

            XmlNode node;

            node = XmlNode.SelectSingleNode(XPath);

            if (node != null)
            {
                if (string.IsNullOrEmpty(node.InnerText))
                    return ValueIfNull;
                else
                {
                    // A value outside the long range throws an OverflowException.
                    return long.Parse(node.InnerText);
                }
            }
            else
                return ValueIfNull;
        }


    }
}
