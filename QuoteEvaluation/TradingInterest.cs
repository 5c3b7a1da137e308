using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Describes a trading interest of a <see cref="Quote"/> (its name and its market price)
	/// and receives the outputs of an evaluation as <see cref="Items"/>.
	/// </summary>
	public class TradingInterest
	{
		private XmlNode xmlNode;

		private       const             string  xqlName  = "TradingInterestItem[@Name='Name']/@Value";
		private		  const		        string	xqlPrice			= "TradingInterestItem[@Name='Price']/@Value";

		private string name;
		/// <summary>
		/// The <see cref="TradingInterest.Name "/> When Issued, If Issued etc...
		/// </summary>
		internal string Name { get { return name; } }
		private double price;
		/// <summary>
		/// The market <see cref="TradingInterest.Price"/> (e.g. 106.111111).
		/// </summary>
		internal double Price { get { return price; } }

		internal TradingInterest(XmlNode xmlNodeTradingInterest)
		{
			xmlNode = xmlNodeTradingInterest;
			// Both Name and Price items are required; the constructor throws if either is missing
			// or Price is not a double.
			this.name = XmlToolBox.ExtractString(this.xmlNode, TradingInterest.xqlName);
			this.price = XmlToolBox.ExtractDouble(this.xmlNode, TradingInterest.xqlPrice);
		}

		/// <summary>
		/// Calls <see cref="XmlToolBox.AppendNewNamedItem"/>.
		/// </summary>
		internal void NewXmlNodesTradingInterestItem(Items items)
		{
			// Appends and never replaces, so evaluating the same interest twice duplicates its
			// items.
			foreach (Item item in items)
				XmlToolBox.AppendNewNamedItem(xmlNode, item.Name, item.Value, item.Format);
		}
	}
}
