/*
 * Keeps a user's choice of which source fields make up a glossary term's title, alternate forms
 * and definition, saves that choice as namespaced XML and reads it back, and turns each source
 * record into a term. The usual setup is to fill the available fields with ReadFieldNames, drop
 * stale selections with ValidateSelectedFields, then fill gaps with SetDefaultValues; the
 * Create*DefinitionTemplate methods build a template string holding field placeholder tags.
 * PrepareForTermsExtraction must run before CreateTerm. It maps field names to reader column
 * indexes, resolves the alternate fields, and strips the placeholder tags out of the template
 * while recording their offsets and escaping. Each CFixedFieldsTerm then reads those prepared
 * lists from its owning instance to build its alternates and definition. XML reading and writing
 * go through the nested CXMLAble field classes and the generic CXMLAbleFieldsList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GlossaryGeneration;
using System.Windows.Forms;
using System.Reflection;
using Builder3.CompressedGlossaryWriter;
using System.Xml;

namespace BuildProject
{
	//This class maintains all the logic that deals with selecting fields from 
	//a source, and creating terms from them

	public class TermFieldsSelectionLogic
	{
		//XML related constants
		//================================
		const string s_strBabNamespace = "bab";
		const string s_strBabNamespacePrefix = "bab:";
		/// <summary>
		/// Namespace URI given to every element and attribute this class creates.
		/// </summary>
		const string s_strNamespaceURI = "http://www.glossary-namespace.example";
		const string s_strTermName = "Term";
		const string s_strAlternatesName = "Alternates";
		const string s_strDefinitionFieldsName = "DefinitionFields";
		const string s_strDefinitionTemplateName = "Definition";
		const string s_strDisplayColumnNamesInDefinitionName = "DisplayColumnNames";
		const string s_strDisplayValuesInSeparateLinesName = "DisplayValuesInSeparateLines";
		const string s_strUseUserDefinedTemplateName = "UseUserDefinedTemplate";
		const string s_strFieldsCollectionName = "FieldsCollection";
		const string s_strTemplateName = "Template";
		const string s_strFieldName = "Field";
		const string s_strName = "Name";
		const string s_strAddTermWordsAsAlternates = "AddTermWordsAsAlternates";
		const string s_strSplitDelimiters = "SplitDelimiters";
		//================================

		public string m_strTermField = "";
		/// <summary>
		/// Each character is a separate delimiter, because Split receives ToCharArray(). It must be
		/// non-empty when m_bAddTermWordsAsAlternates is set, or preparation throws.
		/// </summary>
		public string m_strSplitDelimiters = string.Empty;
		/// <summary>
		/// When true, the title field is added as the first prepared alternate, and it is split
		/// into words.
		/// </summary>
		public bool m_bAddTermWordsAsAlternates;

		/// <summary>
		/// Alternates are kept in list order, and that order sets their positions in
		/// get_AlternateForm after any split title entry.
		/// </summary>
		public CXMLAbleFieldsList<CAlternateFieldProps> m_salAlternateFields = new CXMLAbleFieldsList<CAlternateFieldProps>();

		/// <summary>
		/// Source of the generated templates and of the EscapeFieldValues vote.
		/// </summary>
		public CXMLAbleFieldsList<CDefinitionFieldProps> m_salDefinitionFields = new CXMLAbleFieldsList<CDefinitionFieldProps>();

		/// <summary>
		/// Fields the source offers, filled by ReadFieldNames or from XML. Validation checks every
		/// selection against this list.
		/// </summary>
		public CXMLAbleFieldsList<CFieldPropBase> m_salFieldsCollection = new CXMLAbleFieldsList<CFieldPropBase>();

		/// <summary>
		/// In this class the flag is only saved, loaded and reset; nothing here branches on it.
		/// </summary>
		public bool m_bUseUserDefinedTemplate;

		/// <summary>
		/// Read only by CreateSimpleDefinitionTemplate; the table template always shows field
		/// names.
		/// </summary>
		public bool m_bDisplayColumnNamesInDefinition = true;
		public bool m_bDisplayValuesInSeparateLines = true;

		/// <summary>
		/// Free text containing &lt;bab:FieldValue .../&gt; placeholder tags.
		/// PrepareDefinitionFieldsForTermsExtraction parses these tags.
		/// </summary>
		public string m_strDefinitionTemplate = string.Empty;

		//=========================================================================================
		bool HasFieldName(string strName)
		{
			// A null or empty name never matches. Names are compared with ordinal, case-sensitive
			// string equality in a linear scan.
			if (!string.IsNullOrEmpty(strName))
			{
				foreach (CFieldPropBase fpb in m_salFieldsCollection)
				{
					if (fpb.Name == strName)
						return true;
				}
			}

			return false;
		}
		//=========================================================================================
		void ValidateFieldsList<T> (CXMLAbleFieldsList<T> fieldsList) where T: CXMLAble
		{
			// i advances only when an item is kept, because RemoveAt shifts the next item into
			// slot i. For example, with [A, X, B] where X is unknown, i stays at 1 after X is
			// removed, so B is checked next.
			for (int i = 0; i < fieldsList.Count; )
			{
				CFieldPropBase fpb = fieldsList[i] as CFieldPropBase;
				if (!HasFieldName(fpb.Name))
					fieldsList.RemoveAt(i);
				else
					i++;
			}
		}
		//=========================================================================================
		public bool EscapeFieldValues
		{
			get
			{
				// This is a majority vote across the definition fields. Three escaped and two not
				// gives true; a tie, including an empty list at 0 versus 0, also gives true.
				int iEscapeCount = 0, iDoNotEscapeCount = 0;
				foreach (CDefinitionFieldProps dfpField in m_salDefinitionFields)
				{
					if (dfpField.EscapeFieldValue)
						iEscapeCount++;
					else
						iDoNotEscapeCount++;
				}
				if (iEscapeCount == iDoNotEscapeCount)
					return true;
				else
					return iEscapeCount > iDoNotEscapeCount;
			}
			set
			{
				// Overwrites every definition field, so any mix of per-field settings is lost.
				foreach (CDefinitionFieldProps dfpField in m_salDefinitionFields)
					dfpField.EscapeFieldValue = value;
			}
		}
		//=========================================================================================
		public void ReadFromXML(XmlNode xnParent)
		{
			// State is merged, not replaced: the lists are appended to without being cleared
			// first, and values with no matching element keep whatever they held before.
			XmlNodeList xnlChildNodes = xnParent.ChildNodes;
			foreach (XmlNode xnChildNode in xnlChildNodes)
			{
				if (xnChildNode.Name == s_strBabNamespacePrefix + s_strFieldsCollectionName)
					m_salFieldsCollection.ReadFromXML(xnChildNode);
				if (xnChildNode.Name == s_strBabNamespacePrefix + s_strTermName)
				{
					// The Term element holds Field children, but only the first one's name is
					// used. If there are none, m_strTermField is left unchanged.
					CXMLAbleFieldsList<CFieldPropBase> salFields = new CXMLAbleFieldsList<CFieldPropBase>();
					salFields.ReadFromXML(xnChildNode);
					if (salFields.Count > 0)
						m_strTermField = salFields[0].Name;

					// Reset first so a Term element without the flag child reads as false.
					// bool.TryParse also writes false when the text does not parse.
					m_bAddTermWordsAsAlternates = false;
					foreach (XmlNode xnTermChildNode in xnChildNode)
					{
						if (xnTermChildNode.Name == s_strBabNamespacePrefix + s_strAddTermWordsAsAlternates)
							bool.TryParse(xnTermChildNode.InnerText, out m_bAddTermWordsAsAlternates);
					}
				}
				if (xnChildNode.Name == s_strBabNamespacePrefix + s_strAlternatesName)
				{
					m_salAlternateFields.ReadFromXML(xnChildNode);

					foreach (XmlNode xnAlternatesNode in xnChildNode)
					{
						// The delimiters are stored as an attribute on a SplitDelimiters child,
						// matching what WriteToXML writes. The list reader above takes only Field
						// children, so this child never becomes a field.
						if (xnAlternatesNode.Name == s_strBabNamespacePrefix + s_strSplitDelimiters)
						{
							foreach (XmlNode xnDelimitersAttribute in xnAlternatesNode.Attributes)
							{
								if (xnDelimitersAttribute.Name == s_strBabNamespacePrefix + s_strSplitDelimiters)
									m_strSplitDelimiters = xnDelimitersAttribute.Value;
							}
						}
					}
				}
				// The Definition element groups the definition fields, the template text and three
				// flags. A flag whose text fails to parse becomes false, which overrides the true
				// defaults of the display flags.
				if (xnChildNode.Name == s_strBabNamespacePrefix + s_strDefinitionTemplateName)
				{
					foreach (XmlNode xnDefChildNode in xnChildNode.ChildNodes)
					{
						if (xnDefChildNode.Name == s_strBabNamespacePrefix + s_strDefinitionFieldsName)
							m_salDefinitionFields.ReadFromXML(xnDefChildNode);
						if (xnDefChildNode.Name == s_strBabNamespacePrefix + s_strTemplateName)
							m_strDefinitionTemplate = xnDefChildNode.InnerText;
						if (xnDefChildNode.Name == s_strBabNamespacePrefix + s_strDisplayColumnNamesInDefinitionName)
							bool.TryParse(xnDefChildNode.InnerText, out m_bDisplayColumnNamesInDefinition);
						if (xnDefChildNode.Name == s_strBabNamespacePrefix + s_strDisplayValuesInSeparateLinesName)
							bool.TryParse(xnDefChildNode.InnerText, out m_bDisplayValuesInSeparateLines);
						if (xnDefChildNode.Name == s_strBabNamespacePrefix + s_strUseUserDefinedTemplateName)
							bool.TryParse(xnDefChildNode.InnerText, out m_bUseUserDefinedTemplate);
					}
				}
			}
		}
		//=========================================================================================
		void WriteBooleanChild(XmlElement xeParentElement, string strElementName, bool bValue)
		{
			// Booleans are written as bool.ToString(), "True" or "False", and bool.TryParse reads
			// these back without regard to case.
			XmlDocument xdDoc = xeParentElement.OwnerDocument;
			XmlElement xeChildElement = xdDoc.CreateElement(s_strBabNamespace, strElementName, s_strNamespaceURI);
			xeChildElement.InnerText = bValue.ToString();
			xeParentElement.AppendChild(xeChildElement);
		}
		//=========================================================================================
		public void WriteToXML(XmlDocument xdDoc, XmlNode xnParent)
		{
			// Sections are written conditionally. An empty field collection or an empty term field
			// writes nothing, but Alternates is written every time.
			if (m_salFieldsCollection.Count > 0)
			{
				XmlElement xeFieldsCollection = xdDoc.CreateElement(s_strBabNamespace, s_strFieldsCollectionName, s_strNamespaceURI);
				m_salFieldsCollection.WriteToXML(xeFieldsCollection);
				xnParent.AppendChild(xeFieldsCollection);
			}

			{
				if (m_strTermField.Length > 0)
				{
					XmlElement xeTerm = xdDoc.CreateElement(s_strBabNamespace, s_strTermName, s_strNamespaceURI);
					XmlElement xeTermField = xdDoc.CreateElement(s_strBabNamespace, s_strFieldName, s_strNamespaceURI);
					XmlAttribute xaTermFieldNameAtt = xdDoc.CreateAttribute(s_strBabNamespace, s_strName, s_strNamespaceURI);
					xaTermFieldNameAtt.Value = m_strTermField;
					xeTermField.Attributes.Append(xaTermFieldNameAtt);
					xeTerm.AppendChild(xeTermField);

					WriteBooleanChild(xeTerm, s_strAddTermWordsAsAlternates, m_bAddTermWordsAsAlternates);

					xnParent.AppendChild(xeTerm);
				}
			}

			{
				// Always emitted, even with no alternate fields, so the delimiters are saved on
				// every write.
				XmlElement xeAlternateFields = xdDoc.CreateElement(s_strBabNamespace, s_strAlternatesName, s_strNamespaceURI);
				m_salAlternateFields.WriteToXML(xeAlternateFields);
				xnParent.AppendChild(xeAlternateFields);

				// Appended after the Field children. An empty delimiter string is still written as
				// an empty attribute.
				XmlElement xeAlternateDelimitersChild = xdDoc.CreateElement(s_strBabNamespace, s_strSplitDelimiters, s_strNamespaceURI);
				XmlAttribute xaDelimitersAtt = xdDoc.CreateAttribute(s_strBabNamespace, s_strSplitDelimiters, s_strNamespaceURI);
				xaDelimitersAtt.Value = m_strSplitDelimiters;
				xeAlternateDelimitersChild.Attributes.Append(xaDelimitersAtt);
				xeAlternateFields.AppendChild(xeAlternateDelimitersChild);
			}

			// The three flags are written only inside this element. With no template and no
			// definition fields, they are not saved, and on reload they keep whatever values the
			// instance already has.
			if ((m_strDefinitionTemplate.Length > 0) || (m_salDefinitionFields.Count > 0))
			{
				XmlElement xeDefinitionTemplate = xdDoc.CreateElement(s_strBabNamespace, s_strDefinitionTemplateName, s_strNamespaceURI);
				if (m_salDefinitionFields.Count > 0)
				{
					XmlElement xeDefinitionFields = xdDoc.CreateElement(s_strBabNamespace, s_strDefinitionFieldsName, s_strNamespaceURI);
					m_salDefinitionFields.WriteToXML(xeDefinitionFields);
					xeDefinitionTemplate.AppendChild(xeDefinitionFields);
				}

				if (m_strDefinitionTemplate.Length > 0)
				{
					XmlElement xeDefinitionTemplateChild = xdDoc.CreateElement(s_strBabNamespace, s_strTemplateName, s_strNamespaceURI);
					xeDefinitionTemplateChild.InnerText = m_strDefinitionTemplate;
					xeDefinitionTemplate.AppendChild(xeDefinitionTemplateChild);
				}

				WriteBooleanChild(xeDefinitionTemplate, s_strDisplayColumnNamesInDefinitionName, m_bDisplayColumnNamesInDefinition);
				WriteBooleanChild(xeDefinitionTemplate, s_strDisplayValuesInSeparateLinesName, m_bDisplayValuesInSeparateLines);
				WriteBooleanChild(xeDefinitionTemplate, s_strUseUserDefinedTemplateName, m_bUseUserDefinedTemplate);

				xnParent.AppendChild(xeDefinitionTemplate);
			}
		}
		//=========================================================================================
		private string CreateFieldValueTag(CDefinitionFieldProps dfpField)
		{
			// Builds the placeholder that ParseFieldTag recognises. EscapeFieldValue true maps to
			// Format="Text" (escaped as text), and false maps to "HTML" (inserted raw). The name
			// is entity-escaped, so a field a"b becomes Name="a&quot;b". That keeps the
			// closing-quote search in ParseFieldTag correct, and UnEscapeXML reverses it.
			string strFieldName = dfpField.Name;
			bool bEscapeFieldValue = dfpField.EscapeFieldValue;
			string strFieldEscapeType = bEscapeFieldValue ? "Text" : "HTML";
			string strEscapedFieldName = EscapeXML(strFieldName);
			return "<bab:FieldValue Name=\"" + strEscapedFieldName + "\" Format=\"" + strFieldEscapeType + "\"/>";
		}
		//=========================================================================================
		public string CreateSimpleDefinitionTemplate()
		{
			// With no definition fields, this fixed message is returned in place of a template.
			if (m_salDefinitionFields.Count == 0)
				return "No fields found.";

			string strResult = "";

			// A fresh context in its default state, used only to escape the field names as plain
			// text.
			HTMLEscapeContext hecTitleContext = new HTMLEscapeContext();
			foreach (CDefinitionFieldProps dfpField in m_salDefinitionFields)
			{
				string strFieldName = dfpField.Name;
				if (m_bDisplayColumnNamesInDefinition)
				{
					// With fields Name and Age and both flags true, the output is "Name:
					// <bab:FieldValue Name="Name" Format="Text"/><br>\r\nAge: ..." followed by
					// Age's tag and another line break.
					strResult += hecTitleContext.EscapeText(strFieldName, EFieldUsage.TEXT) + ": ";
				}

				strResult += CreateFieldValueTag(dfpField);

				// When the flag is false, every entry ends with ". ", including the last one.
				if (m_bDisplayValuesInSeparateLines)
					strResult += "<br>\r\n";
				else
					strResult += ". ";
			}

			return strResult;
		}
		//=========================================================================================
		public string CreateTableDefinitionTemplate()
		{
			if (m_salDefinitionFields.Count == 0)
				return "No fields found.";

			// Each row puts the escaped field name in the first cell and the placeholder in the
			// second. The display flags are not consulted here.
			string strResult = "<table border>";

			string [] vstrColors = { "#ffffdd", "#ffeeee" };
            int i = 0;

			HTMLEscapeContext hecTitleContext = new HTMLEscapeContext();
			foreach (CDefinitionFieldProps dfpField in m_salDefinitionFields)
			{
				string strFieldName = dfpField.Name;
				// i % 2 alternates the row colours: rows 0 and 2 take the first colour and row 1
				// the second.
				strResult += "<tr bgcolor=" + vstrColors[i % 2] + "><td>" + hecTitleContext.EscapeText(strFieldName, EFieldUsage.TEXT) + "</td><td>" +
					CreateFieldValueTag(dfpField) + "</td></tr>";
				i++;
			}

			strResult += "</table>";

			return strResult;
		}
		//=========================================================================================
		public void ClearSelectedFields()
		{
			// Resets the selection only. The available fields, the split delimiters and
			// m_bAddTermWordsAsAlternates are kept.
			m_strTermField = string.Empty;
			m_salAlternateFields.Clear();
			m_salDefinitionFields.Clear();

			m_bDisplayColumnNamesInDefinition = true;
			m_bDisplayValuesInSeparateLines = true;
			m_bUseUserDefinedTemplate = false;
			m_strDefinitionTemplate = string.Empty;
		}
		//=========================================================================================
		public void ValidateSelectedFields()
		{
			// Run after the available fields change. The template text is not scanned, so a
			// placeholder naming a removed field stays in it and makes preparation throw "Could
			// not find definition field name".
			if (!HasFieldName(m_strTermField))
				m_strTermField = string.Empty;

			ValidateFieldsList(m_salDefinitionFields);
			ValidateFieldsList(m_salAlternateFields);
		}
		//=========================================================================================
		public void SetDefaultValues()
		{
			// Needs at least one available field. It then fills an empty term field with the first
			// field and, if no definition fields are chosen, selects every available field with
			// EscapeFieldValue defaulting to true. Alternates are left untouched.
			if (m_salFieldsCollection.Count <= 0)
			{
				throw new ApplicationException("Cannot extract any data.\n$$DATASOURCE$$\nPlease select another source.");
			}

			if (string.IsNullOrEmpty(m_strTermField))
				m_strTermField = m_salFieldsCollection[0].Name;

			if (m_salDefinitionFields.Count == 0)
			{
				foreach (CFieldPropBase fpb in m_salFieldsCollection)
				{
					CDefinitionFieldProps cdfp = new CDefinitionFieldProps();
					cdfp.Name = fpb.Name;
					m_salDefinitionFields.Add(cdfp);
				}
			}
		}
		//=========================================================================================
		public void ReadFieldNames(IFixedFieldsReader ffrReader)
		{
			// Replaces the collection with the reader's names in column order. Duplicates are
			// accepted here, although PrepareForTermsExtraction rejects them.
			m_salFieldsCollection.Clear();
			int lFieldCount = ffrReader.FieldCount;
			for (int i = 0; i < lFieldCount; i++)
			{
				string strFieldName = ffrReader.GetFieldName(i);
				CFieldPropBase fpbField = new CFieldPropBase();
				fpbField.Name = strFieldName;
				m_salFieldsCollection.Add(fpbField);
			}
		}
		//=========================================================================================
		static string EscapeXML(string strIn)
		{
			// Replaces the five XML special characters with entity references and copies every
			// other character, so "a<b" becomes "a&lt;b".
			string strResult = "";

			foreach (char c in strIn)
			{
				switch (c)
				{
					case '<' :
						strResult += "&lt;";
						break;
					case '>' :
						strResult += "&gt;";
						break;
					case '&' :
						strResult += "&amp;";
						break;
					case '"' :
						strResult += "&quot;";
						break;
					case '\'' :
						strResult += "&apos;";
						break;
					case '=' :
					default :
						strResult += c;
						break;
				}
			}

			return strResult;
		}
		//=========================================================================================
		class CXMLReplacements
		{
			public string m_strEscSeq;
			public char m_chChar;

			public CXMLReplacements(string s, char c)
			{
				m_strEscSeq = s;
				m_chChar = c;
			}
		}

		//=========================================================================================
		static CXMLReplacements xrQuote = new CXMLReplacements("quot;", '"');
		static CXMLReplacements xrLT = new CXMLReplacements("lt;", '<');
		static CXMLReplacements xrGT = new CXMLReplacements("gt;", '>');
		static CXMLReplacements xrApos = new CXMLReplacements("apos;", '\'');
		static CXMLReplacements xrAmp = new CXMLReplacements("amp;", '&');

		/// <summary>
		/// UnEscapeXML tries these entries in order and uses the first one that matches.
		/// </summary>
		static CXMLReplacements [] vrReplacements
			= new CXMLReplacements[] {
			xrLT, xrGT, xrQuote, xrAmp, xrApos, xrQuote
		};
		//=========================================================================================
		static string UnEscapeXML(string strIn)
		{
			// Known entities are decoded and an unknown one is kept as written, so "a&lt;b&x"
			// becomes "a<b&x".
			string strResult = "";

			for (int i = 0; i < strIn.Length; ++i)
			{
				char c = strIn[i];
				if (c == '&')
				{
					bool bOK = false;
					foreach (CXMLReplacements xr in vrReplacements)
					{
						// The comparison ignores case and is bounded by the escape length, so
						// "&AMP;" also matches. A "&" near the end of the string is compared
						// against fewer characters and does not match.
						if (string.Compare(strIn, i+1, xr.m_strEscSeq, 0, xr.m_strEscSeq.Length, true) == 0)
						{
							strResult += xr.m_chChar;
							// The loop's own ++i skips the '&', and this skips the rest of the
							// sequence. "&lt;" advances 3 here plus 1 from the loop.
							i += xr.m_strEscSeq.Length;
							bOK = true;
							break;
						}
					}
					//unknown escape sequence, write as is
					if (!bOK)
						strResult += c;
				}
				else
					strResult += c;
			}

			return strResult;
		}
		//=========================================================================================
		void PrepareAlternateFieldsForTermsExtraction(SortedList<string, int> slFieldNumbers)
		{
			bool bRes = slFieldNumbers.TryGetValue(m_strTermField, out m_iMainTermTitleFieldIndex);
			if (!bRes)
				throw new Exception("Could not find term title field " + m_strTermField);

			m_lPreparedAlternateFields = new List<SPreparedAlternateFormProps>();

			if (m_bAddTermWordsAsAlternates)
			{
				// Splitting the title needs at least one delimiter character. This check applies
				// only when the flag is set.
				if (string.IsNullOrEmpty(m_strSplitDelimiters))
					throw new Exception("No split delimiters provided");

				SPreparedAlternateFormProps pafpField;
				pafpField.m_iFieldIndex = m_iMainTermTitleFieldIndex;
				pafpField.m_bSplit = true;

				m_lPreparedAlternateFields.Add(pafpField);
			}

			foreach (CAlternateFieldProps afpField in m_salAlternateFields)
			{
				string strFieldName = afpField.Name;
				int iFieldIndex;
				bRes = slFieldNumbers.TryGetValue(strFieldName, out iFieldIndex);
				if (!bRes)
					throw new Exception("Could not find alternate form field " + strFieldName);

				SPreparedAlternateFormProps pafpField;
				pafpField.m_iFieldIndex = iFieldIndex;
				pafpField.m_bSplit = afpField.SplitToWords;

				m_lPreparedAlternateFields.Add(pafpField);
			}
		}
		//=========================================================================================
		public interface IXMLAble
		{
			void ReadFromXML(XmlNode xnNode);
			void WriteToXML(XmlNode xnNode);
		}
		//=========================================================================================
		public abstract class CXMLAble : IXMLAble
		{
			//IXMLAble Members ============================================
			public abstract void ReadFromXML(XmlNode xnNode);
			public abstract void WriteToXML(XmlNode xnNode);
		}
		//=========================================================================================
		public class CFieldPropBase : CXMLAble
		{
			public string Name;

			public override void ReadFromXML(XmlNode xnNode)
			{
				foreach (XmlAttribute xaAttribute in xnNode.Attributes)
				{
					if (xaAttribute.Name == s_strBabNamespacePrefix + s_strName)
					{
						Name = xaAttribute.Value;
						break;
					}
				}
			}

			/// <summary>
			/// Expects xnNode to be an element belonging to a document, since the attribute is
			/// created through OwnerDocument and added to its Attributes.
			/// </summary>
			public override void WriteToXML(XmlNode xnNode)
			{
				XmlDocument xdDoc = xnNode.OwnerDocument;
				XmlAttribute xaNameAtt
					= xdDoc.CreateAttribute(s_strBabNamespace, s_strName, s_strNamespaceURI);
				xaNameAtt.Value = Name;
				xnNode.Attributes.Append(xaNameAtt);
			}
		}
		//=========================================================================================
		public class CAlternateFieldProps : CFieldPropBase
		{
			const string s_strSplitToWords = "SplitToWords";

			public bool SplitToWords;

			public CAlternateFieldProps()
			{
				SplitToWords = false;
			}

			public override void ReadFromXML(XmlNode xnNode)
			{
				base.ReadFromXML (xnNode);

				foreach (XmlAttribute xaAttribute in xnNode.Attributes)
				{
					if (xaAttribute.Name == s_strBabNamespacePrefix + s_strSplitToWords)
					{
						bool.TryParse(xaAttribute.Value, out SplitToWords);
						break;
					}
				}
			}
			public override void WriteToXML(XmlNode xnNode)
			{
				base.WriteToXML (xnNode);

				XmlDocument xdDoc = xnNode.OwnerDocument;
				XmlAttribute xaSplitToWordsAtt
					= xdDoc.CreateAttribute(s_strBabNamespace, s_strSplitToWords, s_strNamespaceURI);
				xaSplitToWordsAtt.Value = SplitToWords.ToString();
				xnNode.Attributes.Append(xaSplitToWordsAtt);
			}
		}
		//=========================================================================================
		public class CDefinitionFieldProps : CFieldPropBase
		{
			const string s_strEscapeFieldValue = "EscapeFieldValue";

			public bool EscapeFieldValue;


			public CDefinitionFieldProps()
			{
				EscapeFieldValue = true;
			}

			public override void ReadFromXML(XmlNode xnNode)
			{
				base.ReadFromXML (xnNode);

				foreach (XmlAttribute xaAttribute in xnNode.Attributes)
				{
					if (xaAttribute.Name == s_strBabNamespacePrefix + s_strEscapeFieldValue)
					{
						bool.TryParse(xaAttribute.Value, out EscapeFieldValue);
						break;
					}
				}
			}
			public override void WriteToXML(XmlNode xnNode)
			{
				base.WriteToXML (xnNode);

				XmlDocument xdDoc = xnNode.OwnerDocument;
				XmlAttribute xaEscapeFieldValueAtt
					= xdDoc.CreateAttribute(s_strBabNamespace, s_strEscapeFieldValue, s_strNamespaceURI);
				xaEscapeFieldValueAtt.Value = EscapeFieldValue.ToString();
				xnNode.Attributes.Append(xaEscapeFieldValueAtt);
			}
		}
		//=========================================================================================
		public class CXMLAbleFieldsList<T> : List<T> where T: CXMLAble
		{
			public void ReadFromXML(XmlNode xnParent)
			{
				foreach (XmlNode xnChildNode in xnParent.ChildNodes)
				{
					if (xnChildNode.Name == s_strBabNamespacePrefix + s_strFieldName)
					{
						ConstructorInfo [] vci = typeof(T).GetConstructors();
						T npfLogicField = vci[0].Invoke(null) as T;

						npfLogicField.ReadFromXML(xnChildNode);

						Add(npfLogicField);
					}
				}
			}

			/// <summary>
			/// Writes one Field element per item in list order and appends each to the parent.
			/// </summary>
			public void WriteToXML(XmlNode xnParent)
			{
				XmlDocument xdDoc = xnParent.OwnerDocument;

				foreach (T npfLogicField in this)
				{
					XmlElement xeField = xdDoc.CreateElement(s_strBabNamespace, s_strFieldName, s_strNamespaceURI);

					npfLogicField.WriteToXML(xeField);

					xnParent.AppendChild(xeField);
				}
			}
		}
		//=========================================================================================
		int m_iMainTermTitleFieldIndex = -1;
		/// <summary>
		/// Holds a reader column index and whether its value should be split into words.
		/// </summary>
		struct SPreparedAlternateFormProps
		{
			public int m_iFieldIndex;
			public bool m_bSplit;
		}

		List<SPreparedAlternateFormProps> m_lPreparedAlternateFields;

		//=========================================================================================
		struct SPreparedDefinitionFieldProp
		{
			public int m_iTextOffset;
			public int m_iFieldIndex;
			public bool m_bEscapeField;
			public EFieldUsage m_fuUsage;
			public HTMLEscapeContext m_hecEscapeContext;
		}

		List<SPreparedDefinitionFieldProp> m_lPreparedDefinitionFields;
		string m_strDefinitionTemplateWithoutFields;
		//=========================================================================================
		bool ParseFieldTag(string strDefinition, int iStartPosition, SortedList<string, int> slFieldNumbers, ref SPreparedDefinitionFieldProp pdfpField, out int iEndTagIndex)
		{
			int index = iStartPosition;
			iEndTagIndex = index;

			bool bNameFound = false;

			for (; ; )
			{
				// The first search finds the space after the tag name. Each later search resumes
				// just after a closing quote.
				index = strDefinition.IndexOfAny(" />".ToCharArray(), index);
				if (index < 0)
					return false;

				if (strDefinition[index] == ' ')
				{
					index++;
					for (; (index < strDefinition.Length) && (strDefinition[index] == ' '); index++) ;
					if (index >= strDefinition.Length)
						return false;

					// The attribute name is the raw text up to '=', so a space before '=' makes it
					// fail the case-insensitive "Name" and "Format" checks.
					if (strDefinition[index] != '/' && strDefinition[index] != '>')
					{
						int iEqualSign = strDefinition.IndexOf('=', index);
						if (iEqualSign < 0)
							return false;
						string strAttName = strDefinition.Substring(index, iEqualSign-index);

						index = iEqualSign+1;
						if (index >= strDefinition.Length)
							return false;

						char ch = strDefinition[index];
						if (ch != '\'' && ch != '"')
							return false;

						index++;
						if (index >= strDefinition.Length)
							return false;

						int iChar = strDefinition.IndexOf(ch, index);
						if (iChar < 0)
							return false;

						string strAttValue = strDefinition.Substring(index, iChar-index);

						index = iChar+1;
						if (index >= strDefinition.Length)
							return false;

						// The name is unescaped before lookup, reversing the EscapeXML applied by
						// CreateFieldValueTag.
						if (string.Compare(strAttName, s_strName, true) == 0)
						{
							string strEscapedFieldName = strAttValue;
							string strFieldName = UnEscapeXML(strEscapedFieldName);
							bool bRes = slFieldNumbers.TryGetValue(strFieldName, out pdfpField.m_iFieldIndex);
							if (!bRes)
							{
								throw new Exception("Could not find definition field name: " + strFieldName);
							}
							bNameFound = true;
						}
						// Text means escaped as text, HTML means inserted raw, and URL means
						// escaped for URL use. If Format is absent, the caller's defaults remain:
						// escaped, with UNKNOWN usage.
						if (string.Compare(strAttName, "Format", true) == 0)
						{
							string strFormat = strAttValue;
							if (string.Compare(strFormat, "Text", true) == 0)
							{
								pdfpField.m_bEscapeField = true;
								pdfpField.m_fuUsage = EFieldUsage.TEXT;
							}
							else if (string.Compare(strFormat, "HTML", true) == 0)
							{
								pdfpField.m_bEscapeField = false;
								pdfpField.m_fuUsage = EFieldUsage.UNKNOWN;
							}
							else if (string.Compare(strFormat, "URL", true) == 0)
							{
								pdfpField.m_bEscapeField = true;
								pdfpField.m_fuUsage = EFieldUsage.URL;
							}
							else
								throw new Exception("Unknown field format: " + strFormat);							
						}
					}
				}

				if (strDefinition[index] == '>' || strDefinition[index] == '/')
					break;
			}

			iEndTagIndex = index;

			if (!bNameFound)
				throw new Exception("Missing field name in tag");

			// A tag ending in '/' is closed by the next '>' found after it.
			if (strDefinition[index] != '>')
			{
				index = strDefinition.IndexOf('>', index);
				if (index < 0)
					return false;

				iEndTagIndex = index;
			}

			iEndTagIndex++;

			return true;
		}
		//=========================================================================================
		void PrepareDefinitionFieldsForTermsExtraction(SortedList<string, int> slFieldNumbers)
		{
			m_lPreparedDefinitionFields = new List<SPreparedDefinitionFieldProp>();

			string definition = m_strDefinitionTemplate;

			HTMLEscapeContext hecEscapeContext = new HTMLEscapeContext();

			bool bUseDefaultContext = true;

			int index = 0;
			for (; ; )
			{
				int iTagIndex = definition.IndexOf("<bab:FieldValue ", index, StringComparison.OrdinalIgnoreCase);
				if (iTagIndex < 0)
					break;

				SPreparedDefinitionFieldProp pdfpField;
				pdfpField.m_bEscapeField = true;
				pdfpField.m_iFieldIndex = -1;
				pdfpField.m_iTextOffset = iTagIndex;
				pdfpField.m_fuUsage = EFieldUsage.UNKNOWN;
				pdfpField.m_hecEscapeContext = null;

				string strSubText = definition.Substring(index, iTagIndex-index);
				// The context is advanced over the literal text between tags and copied for each
				// field. Once a raw field has been parsed, later fields get no snapshot, because
				// the state after raw content depends on each record's value; BuildDefinitionValue
				// then tracks that state per record.
				if (bUseDefaultContext)
				{
					hecEscapeContext.UpdateContext(strSubText);
					pdfpField.m_hecEscapeContext = new HTMLEscapeContext(hecEscapeContext);
				}

				int iEndTagIndex = iTagIndex;
				bool bRes = ParseFieldTag(definition, iTagIndex, slFieldNumbers, ref pdfpField, out iEndTagIndex);
				// A malformed tag stops the scan, and that tag and everything after it stay in the
				// template as literal text.
				if (!bRes)
					break;

				bUseDefaultContext &= pdfpField.m_bEscapeField;

				int lToBeRemoved = iEndTagIndex-iTagIndex;
				definition = definition.Remove(iTagIndex, lToBeRemoved);

				m_lPreparedDefinitionFields.Add(pdfpField);

				index = iTagIndex;
			}
			m_strDefinitionTemplateWithoutFields = definition;
		}
		//=========================================================================================
		public void PrepareForTermsExtraction(IFixedFieldsReader ffrReader)
		{
			SortedList<string, int> slFieldNumbers = new SortedList<string, int>();

			int lFieldCount = ffrReader.FieldCount;
			for (int i = 0; i < lFieldCount; i++)
			{
				string strFieldName = ffrReader.GetFieldName(i);
				if (slFieldNumbers.ContainsKey(strFieldName))
					throw new Exception("Field \"" + strFieldName + "\" appears more than once");

				slFieldNumbers.Add(strFieldName, i);
			}

			PrepareAlternateFieldsForTermsExtraction(slFieldNumbers);
			PrepareDefinitionFieldsForTermsExtraction(slFieldNumbers);
		}
		//=========================================================================================
		public IGlossaryTerm CreateTerm(IFixedFieldsReader ffrReader)
		{
			return new CFixedFieldsTerm(this, ffrReader);
		}
		//=========================================================================================
		class CFixedFieldsTerm : IGlossaryTerm
		{
			IFixedFieldsReader m_ffrReader;
			TermFieldsSelectionLogic m_tfslLogic;

			List<string> m_slAlternateFieldValues;
			string m_strDefinition;

			public CFixedFieldsTerm(TermFieldsSelectionLogic tfslLogic, IFixedFieldsReader ffrReader)
			{
				m_ffrReader = ffrReader;
				m_tfslLogic = tfslLogic;

				BuildAlternateFieldValues();
				BuildDefinitionValue();
			}

			/// <summary>
			/// For each prepared entry, adds the whole value and then, when the entry is split and
			/// the value contains a delimiter, adds each part. With delimiters " ," the value "red
			/// apple" adds "red apple", "red" and "apple". Empty parts from adjacent delimiters are
			/// added as empty strings.
			/// </summary>
			void BuildAlternateFieldValues()
			{
				m_slAlternateFieldValues = new List<string>();

				foreach (SPreparedAlternateFormProps pafpProps in m_tfslLogic.m_lPreparedAlternateFields)
				{
					string strAlternateFieldValue = m_ffrReader.GetFieldValue(pafpProps.m_iFieldIndex, EFieldType.ESCAPED_MULTIPLE_VALUE);
					m_slAlternateFieldValues.Add(strAlternateFieldValue);

					if (pafpProps.m_bSplit)
					{
						string [] vstrParts = strAlternateFieldValue.Split(m_tfslLogic.m_strSplitDelimiters.ToCharArray());
						if ((vstrParts.Length > 1) || (vstrParts.Length > 0 && vstrParts[0].Length < strAlternateFieldValue.Length))
						{
							foreach (string strPart in vstrParts)
							{
								m_slAlternateFieldValues.Add(strPart);
							}
						}
					}
				}
			}
			/// <summary>
			/// Inserts the values in order. iStringOffset adds up the inserted lengths so the
			/// recorded offsets still point right. For "AB" with offsets 1 and 2 and values "xx"
			/// and "y", the first insert gives "AxxB" and the second goes at 2+2=4, giving "AxxBy".
			/// </summary>
			void BuildDefinitionValue()
			{
				string strDefinition = m_tfslLogic.m_strDefinitionTemplateWithoutFields;

				int iStringOffset = 0;

				HTMLEscapeContext hecHTMLEscapeContext = null;
				bool bUseDefault = true;

				int iLastOffset = 0;

				foreach (SPreparedDefinitionFieldProp pdfpProp in m_tfslLogic.m_lPreparedDefinitionFields)
				{
					EFieldType ftFieldType = pdfpProp.m_bEscapeField ? EFieldType.ESCAPED_MULTIPLE_VALUE : EFieldType.UNESCAPED_MULTIPLE_VALUE;
					string strFieldValue = m_ffrReader.GetFieldValue(pdfpProp.m_iFieldIndex, ftFieldType);
					// NUL characters in field values become spaces.
					strFieldValue = strFieldValue.Replace('\0', ' ');

					int iInsertOffset = pdfpProp.m_iTextOffset + iStringOffset;

					// After a raw field, the per-record context is advanced over the literal
					// template text since the last insertion.
					if (!bUseDefault)
						hecHTMLEscapeContext.UpdateContext(strDefinition.Substring(iLastOffset, iInsertOffset-iLastOffset));

					if (pdfpProp.m_bEscapeField)
					{
						// While every earlier field was escaped, the prepared snapshot for this
						// offset is used directly.
						if (bUseDefault)
							hecHTMLEscapeContext = pdfpProp.m_hecEscapeContext;

						strFieldValue = hecHTMLEscapeContext.EscapeText(strFieldValue, pdfpProp.m_fuUsage);
					}
					else
					{
						if (bUseDefault)
						{
							// The first raw field copies its snapshot, so per-record updates leave
							// the prepared one unchanged. The raw value is then fed into that
							// copy.
							hecHTMLEscapeContext = new HTMLEscapeContext(pdfpProp.m_hecEscapeContext);
							bUseDefault = false;
						}
						hecHTMLEscapeContext.UpdateContext(strFieldValue);
					}

					strDefinition = strDefinition.Insert(iInsertOffset, strFieldValue);

					int lFieldValueLength = strFieldValue.Length;

					iStringOffset += lFieldValueLength;
					iLastOffset = iInsertOffset+lFieldValueLength;
				}

				m_strDefinition = strDefinition;
			}

			#region IGlossaryTerm Members

			public string definition
			{
				get
				{
					return m_strDefinition;
				}
			}

			/// <summary>
			/// An index at or past the count returns an empty string. When the title is split, its
			/// entries come first, followed by the selected alternates.
			/// </summary>
			public string get_AlternateForm(int lIndex)
			{
				if (lIndex >= m_slAlternateFieldValues.Count)
					return "";

				return m_slAlternateFieldValues[lIndex];
			}

			/// <summary>
			/// Term properties are not supported; each index yields an empty name and value.
			/// </summary>
			public string get_TermPropertyName(int lIndex)
			{
				return "";
			}

			public string get_TermPropertyValue(int lIndex)
			{
				return "";
			}

			public string title
			{
				get
				{
					// Read from the reader on each access, so the result depends on the record
					// current at that moment.
					return m_ffrReader.GetFieldValue(m_tfslLogic.m_iMainTermTitleFieldIndex, EFieldType.ESCAPED_MULTIPLE_VALUE);
				}
			}

			#endregion
		}
	}
}
