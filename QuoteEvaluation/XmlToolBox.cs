using System;
using System.Globalization;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Contains some static methods used to "mine" the Xml messages of a quote evaluation.
	/// </summary>
	internal class XmlToolBox
	{
		/// <summary>
		/// Gets the value of an existing Item (such as the TradingInterestItem situated at the xql: "TradingInterestItem[@Name='Name']/@Value").
		/// <para>
		/// Based on a named value which is encoded as an Xml node attribute (the attribute being the value).
		/// </para>
		/// </summary>
		/// <param name="xmlNode">Contains an existing trading interest, reference items or leg in an Xml message.</param>
		/// <param name="xql">A string that identifies the path to the existing value.</param>
		/// <returns>A string that contains the value.</returns>
		public static string ExtractString(XmlNode xmlNode, string xql)
		{
			// Every Extract method throws when the path selects nothing; callers get no default
			// value.
			XmlNode xmlNodeOfValue = xmlNode.SelectSingleNode(xql);
			if (xmlNodeOfValue==null) throw new Exception
				(
				""+
				"Unable to find the XmlNode selected by the path: '"+xql+"' " +
				"inside the provided XmlNode: '"+xmlNode.OuterXml+"'."
				);
			// Value is the attribute text; a path that selects an element rather than an attribute
			// returns null.
			return xmlNodeOfValue.Value;
		}

		/// <summary>
		/// Extracts a bool ("True" or "False") from an Xml message.
		/// </summary>
		/// <param name="xmlNode">Contains an existing trading interest, reference items or leg in an Xml message.</param>
		/// <param name="xql">A string that identifies the path to the existing value.</param>
		/// <returns>bool</returns>
		public static bool ExtractBool(XmlNode xmlNode, string xql)
		{
			XmlNode xmlNodeOfValue = xmlNode.SelectSingleNode(xql);
			if (xmlNodeOfValue==null) throw new Exception
				(
					""+
					"Unable to find the XmlNode selected by the path: '"+xql+"' " +
					"inside the provided XmlNode: '"+xmlNode.OuterXml+"'."
				);
			string text = xmlNodeOfValue.Value;
			// The match is case-sensitive: "true" or "1" throws.
			switch(text)
			{
			case "True": return true;
			case "False": return false;
			default:
				throw new Exception
					(
					""+
					"Unable to convert: '"+text+"' into a valid 'bool' " +
					"inside the XmlNode selected the path: '"+xql+"' "+
					"inside the provided XmlNode: '"+xmlNode.OuterXml+"'."
					);
			}
		}

		/// <summary>
		/// Extracts a double from an Xml message.
		/// </summary>
		/// <param name="xmlNode">Contains an existing trading interest, reference items or leg in an Xml message.</param>
		/// <param name="xql">A string that identifies the path to the existing value.</param>
		/// <returns>A double that represents the outputs.</returns>
		public static double ExtractDouble(XmlNode xmlNode, string xql)
		{
			XmlNode xmlNodeOfValue = xmlNode.SelectSingleNode(xql);
			if (xmlNodeOfValue==null) throw new Exception
				(
					""+
					"Unable to find the XmlNode selected by the path: '"+xql+"'" +
					"inside the provided XmlNode:'"+xmlNode.OuterXml+"'."
				);
			string text = xmlNodeOfValue.Value;
			// "NaN" is accepted literally so unset values round-trip; other text is parsed with
			// invariant culture, so "1.5" is valid and "1,5" is read by NumberStyles.Number as the
			// grouped integer 15.
			if (text.Equals("NaN")) return double.NaN;
			if (!double.TryParse(text, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out double value)) throw new Exception
				(
					""+
					"Unable to convert: '"+text+"' into a valid double " +
					"inside the XmlNode selected the path: '"+xql+"'" +
					"inside the provided XmlNode:'"+xmlNode.OuterXml+"'."
				);
			return value;
		}

		public static DateTime ExtractDateTime(XmlNode xmlNode, string xql)
		{
			XmlNode xmlNodeOfValue = xmlNode.SelectSingleNode(xql);
			if (xmlNodeOfValue==null) throw new Exception
				(
					""+
					"Unable to find the XmlNode selected by the path: '"+xql+"' " +
					"inside the provided XmlNode: '"+xmlNode.OuterXml+"'."
				);
			string text = xmlNodeOfValue.Value;
			try
			{
				// DateTime.Parse uses the current culture, so a date such as 03/04 depends on the
				// machine settings.
				return DateTime.Parse(text);
			}
			catch
			{
				throw new Exception
					(
					""+
					"Unable to convert: '"+text+"' into a valid DateTime " +
					"inside the XmlNode selected the path: '"+xql+"'\n\n" +
					"inside the provided XmlNode: '"+xmlNode.OuterXml+"'."
					);
			}
		}

		/// <summary>
		/// Builds a standalone document of the form
		/// &lt;XML&gt;&lt;ErrorMessage&gt;text&lt;/ErrorMessage&gt;&lt;/XML&gt;.
		/// </summary>
		public static XmlDocument EvaluationError(string errorMessage)
		{
			XmlDocument xmlDocumentError = new XmlDocument();
			XmlElement xmlElement_XML = xmlDocumentError.CreateElement("XML");
			xmlDocumentError.AppendChild(xmlElement_XML);
			XmlElement xmlElement_ErrorMessage = xmlDocumentError.CreateElement("ErrorMessage");
			xmlElement_XML.AppendChild(xmlElement_ErrorMessage);
			XmlText xmlText = xmlDocumentError.CreateTextNode(errorMessage);
			xmlElement_ErrorMessage.AppendChild(xmlText);
			return xmlDocumentError;
		}

		/// <summary>
		/// Appends a new named Item with a formatted value to the parent XmlNode.
		/// </summary>
		public static XmlElement AppendNewNamedItem(XmlNode xmlNodeParent, string name, double value, string format)
		{
			string xmlElementName = xmlElementNameXmlNodeParent(xmlNodeParent);
			XmlElement xmlNodeNamedItem = xmlNodeParent.OwnerDocument.CreateElement(xmlElementName);
			// The item is appended even if one with the same name exists.
			xmlNodeParent.AppendChild(xmlNodeNamedItem);
			xmlNodeNamedItem.SetAttributeNode("Name", "").Value = name;
			string formattedValue;
			// NaN is written as a single space, the same blank that the Clean methods use.
			if (Double.IsNaN(value)) formattedValue = " ";
			else formattedValue = value.ToString(format, new NumberFormatInfo());
			xmlNodeNamedItem.SetAttributeNode("Value", "").Value = formattedValue;
			return xmlNodeNamedItem;
		}

		/// <summary>
		/// Set the value of the <paramref name="name"/> Item within the 
		/// parent XmlNode <paramref name="xmlNodeParent"/>.
		/// </summary>
		public static void SetValueOfNamedItem(XmlNode xmlNodeParent, string name, double value, string format)
		{
			string xmlElementName = xmlElementNameXmlNodeParent(xmlNodeParent);
			// The name is pasted into the XPath; a name containing an apostrophe breaks the query.
			XmlNode xmlNodeOfNamedItem = xmlNodeParent.SelectSingleNode(xmlElementName+"[@Name='"+name+"']");
			if (xmlNodeOfNamedItem==null) throw new Exception
				(
				""+
				"Unable to find a XmlNode of type: '"+xmlElementName+"' " +
				"named: '"+name+"'."
				);
			XmlElement xmlElementOfNamedItem = (XmlElement)xmlNodeOfNamedItem;
			string formattedValue;
			if (Double.IsNaN(value)) formattedValue = " ";
			else formattedValue = value.ToString(format, new NumberFormatInfo());
			xmlElementOfNamedItem.SetAttributeNode("Value", "").Value = formattedValue;
		}
		/// <summary>
		/// ValueText will appear in client user interface.
		/// </summary>
		public static void SetValueOfItem(XmlNode xmlNode_Item, string valueString)
		{
			((XmlElement)xmlNode_Item).SetAttribute("Value", valueString);
		}

		/// <summary>
		/// Blanking writes a single space rather than removing the attribute.
		/// </summary>
		public static void CleanValueOfItem(XmlNode xmlNode_Item)
		{
			SetValueOfItem(xmlNode_Item, " ");
		}

		public static string GetValueOfItem(XmlNode xmlNode_Item, string valueString)
		{
			return ((XmlElement)xmlNode_Item).GetAttribute("Value", valueString);
		}

		/// <summary>
		/// Remove the <paramref name="valueOfTheNameAttribute"/> Item
		/// in the parent XmlNode <paramref name="xmlNodeParent"/>.
		/// </summary>
		public static void RemoveItemNamed(XmlNode xmlNodeParent, string valueOfTheNameAttribute)
		{
			string xql = "";
			xql += xmlElementNameXmlNodeParent(xmlNodeParent);
			xql += "[@Name='"+valueOfTheNameAttribute+"']";
			XmlNode xmlNodeOfNamedItem = xmlNodeParent.SelectSingleNode(xql);
			// A missing item is ignored here, whereas CleanItemNamed throws.
			if (xmlNodeOfNamedItem==null) return;
			xmlNodeParent.RemoveChild(xmlNodeOfNamedItem);
		}

		/// <summary>
		/// Clear the value of the Item named <paramref name="valueOfTheNameAttribute"/> from within an Xml Report.
		/// </summary>
		public static void CleanItemNamed(XmlNode xmlNodeParent, string valueOfTheNameAttribute)
		{
			string xql = "";
			xql += xmlElementNameXmlNodeParent(xmlNodeParent);
			xql += "[@Name='"+valueOfTheNameAttribute+"']";
			XmlNode xmlNodeOfNamedItem = xmlNodeParent.SelectSingleNode(xql);
			if (xmlNodeOfNamedItem==null) throw new Exception
				(
				""+
				"Unable to find an Item named: '"+valueOfTheNameAttribute+"' in the " +
				"following Xml message : '"+xmlNodeParent.OuterXml+"'."
				);
			((XmlElement)xmlNodeOfNamedItem).SetAttribute("Value", " ");
		}

		// PRIVATE METHODS
		/// <summary>
		/// Returns the name of the item elements held by the parent XmlNode:
		/// ReferenceItems hold ReferenceItem, TradingInterest holds TradingInterestItem and Leg holds LegItem.
		/// </summary>
		private static string xmlElementNameXmlNodeParent(XmlNode xmlNodeParent)
		{
			string xmlElementName;
			// Only these three parent names are supported; any other parent makes every item
			// helper throw.
			switch(xmlNodeParent.Name)
			{
			case "ReferenceItems": xmlElementName = "ReferenceItem"; break;
			case "TradingInterest": xmlElementName = "TradingInterestItem"; break;
			case "Leg": xmlElementName = "LegItem"; break;
			default:
				throw new Exception
					(
					""+
					"Unexpected name for a parent XmlNodes of items: '"+xmlNodeParent.Name+"'."
					);
			}
			return xmlElementName;
		}
	}

}
