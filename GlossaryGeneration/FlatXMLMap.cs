/*
 * Keeps a flat set of name/value strings and maps it to and from one section element under an XML
 * node, using the bab prefix and its namespace. ReadFromXML scans the node's direct children for
 * prefixed elements with the configured section tag name. From each one it collects every prefixed
 * child's local name and inner text. WriteToXML appends a new section element with one child
 * element per pair. GetValue and SetValue read and change the pairs between a read and a write,
 * and Reset clears them.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace GlossaryGeneration
{
    public class FlatXMLMap
    {
        public const string s_strNamespaceURI = "http://www.valrolio.com";
        public const string s_strBabNamespace = "bab"; // prefix for all specific XML tags

        private SortedList<string, string> m_slConfigAttributes;
        private readonly string m_strSectionHeaderTagName;

        public FlatXMLMap(string sectionHeaderTagName)
        {
            m_slConfigAttributes = new SortedList<string, string>();
            m_strSectionHeaderTagName = sectionHeaderTagName;
        }

        public void Reset()
        {
            m_slConfigAttributes.Clear();
        }

        public void ReadFromXML(XmlNode xnNode)
        {
            // Pairs are collected into a new list and swapped in only at the end. A duplicate name
            // makes Add throw and so leaves the old contents in place, while several matching
            // sections merge into one set.
            SortedList<string, string> slConfigAttributes = new SortedList<string, string>();
            foreach (XmlNode xnItem in xnNode.ChildNodes)
            {
                if (xnItem.LocalName == m_strSectionHeaderTagName && xnItem.Prefix == s_strBabNamespace)
                {
                    foreach (XmlNode xnChild in xnItem.ChildNodes)
                    {
                        if (xnChild.Prefix == s_strBabNamespace)
                        {
                            slConfigAttributes.Add(xnChild.LocalName, xnChild.InnerText);
                        }
                    }
                }
            }
            m_slConfigAttributes = slConfigAttributes;
        }

        public void WriteToXML(XmlNode xnNode)
        {
            XmlDocument xmlDoc = xnNode.OwnerDocument;
            // A new section is appended on every call, so writing twice to the same node produces
            // two sections. Child elements come out in the list's sorted key order.
            XmlElement xnHeader = xmlDoc.CreateElement(s_strBabNamespace, m_strSectionHeaderTagName, s_strNamespaceURI);
            // insert the key value pairs as elements to the header node
            foreach (KeyValuePair<string, string> kvpDataPair in m_slConfigAttributes)
            {
                String strKey = kvpDataPair.Key;
                String strValue = kvpDataPair.Value;
                XmlElement xeNode = xmlDoc.CreateElement(s_strBabNamespace, strKey, s_strNamespaceURI);
                xeNode.InnerText = strValue;
                xnHeader.AppendChild(xeNode);
            }
            xnNode.AppendChild(xnHeader);
        }

        /// <summary>
        /// A missing name gives an empty string rather than throwing, so callers cannot tell it
        /// apart from a stored empty value.
        /// </summary>
        public string GetValue(string strName)
        {
            String strValue = "";
            // don't error handle, but return empty string..
            if (!m_slConfigAttributes.TryGetValue(strName, out strValue))
            {
                strValue = "";
            }
            return strValue;
        }

        public void SetValue(string strName, string strValue)
        {
            // The indexer adds a new name or overwrites an existing one, unlike the Add used in
            // ReadFromXML.
            m_slConfigAttributes[strName] = strValue;
        }
    }
}
