using System;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Represents the underlying of a contract. (e.g. 10 Year US Note Future, 10 Year US Note Cash, 10 Year US Note yield, 10 Year USN curve, EURIBOR3M Roll, Dollar/Swiss Franc...).
	/// </summary>
	public class Underlying
	{
					private const           string  xqlPricerCode_Entity  = "@UnderlyingPricerCode_Entity";
					private const           string  xqlPricerCode_Addressee  = "@UnderlyingPricerCode_Addressee";
					private const           string  xqlTypeCode       = "@UnderlyingTypeCode";
					private const           string  xqlHasFuture      = "@UnderlyingHasFuture";
					private const           string  xqlPricingService_Entity  = "@UnderlyingPricingService_Entity";
					private const           string  xqlPricingService_Addressee  = "@UnderlyingPricingService_Addressee";
					private const           string  xqlLocationCode   = "@UnderlyingLocationCode";
					private const           string  xqlCurrencyCode   = "@UnderlyingCurrencyCode";
					private const           string  xqlName          = "@UnderlyingName";
					private	const			string	xqlUserCode				    = "@UnderlyingCode_User";
					private		const		string	xqlReutersCode		= "@Reuters";
					private		const		string	xqlBloombergCode	= "@Bloomberg";

		       private         string  pricerCode_Entity;
		private         string  pricerCode_Addressee;
		private         string  typeCode;
		private         bool    hasFuture;
		private string pricingService_Addressee;
		private string pricingService_Entity;
		private string locationCode;
		private string currencyCode;
		private string name;
		/// <summary>
		/// The pricer code of the addressee if set, otherwise the one of the entity.
		/// </summary>
		public string PricerCode { get { if (this.pricerCode_Addressee != "") return this.pricerCode_Addressee; return this.pricerCode_Entity; } }
		public string TypeCode { get { return this.typeCode; } }
		public bool HasFuture { get { return this.hasFuture; } }
		/// <summary>
		/// Same fallback as PricerCode: the addressee service wins unless it is empty.
		/// </summary>
		public string PricingService { get { if (this.pricingService_Addressee != "") return this.pricingService_Addressee; return this.pricingService_Entity; } }
		public string LocationCode { get { return this.locationCode; } }
		/// <summary>
		/// Currency such a 'EUR', 'USD' etc..
		/// </summary>
		public string CurrencyCode { get { return this.currencyCode; } }
		public string Name { get { return this.name; } }
		
		private	string	userCode = "";
		private		string	reutersCode = "";
		private		string	bloombergCode = "";
		/// <summary>
		/// Code to get data from e.g. client systems.
		/// </summary>
		public string UserCode { get { return this.userCode; } }
		public string ReutersCode { get { return this.reutersCode; } }
		public string BloombergCode { get { return this.bloombergCode; } }	
		/// <summary>
		/// Parses the XML file and retrieves information about the Underlying.
		/// </summary>
		/// <param name="xmlNodeUnderlying"></param>
		internal Underlying(XmlNode xmlNodeUnderlying)
		{
			// All twelve attributes are required, including the market data codes; an empty
			// attribute is accepted, but a missing one throws.
			this.pricerCode_Entity	= XmlToolBox.ExtractString(xmlNodeUnderlying, Underlying.xqlPricerCode_Entity);
			this.pricerCode_Addressee	= XmlToolBox.ExtractString(xmlNodeUnderlying, Underlying.xqlPricerCode_Addressee);
			this.typeCode	= XmlToolBox.ExtractString(xmlNodeUnderlying, Underlying.xqlTypeCode);
			// UnderlyingHasFuture must be exactly "True" or "False".
			this.hasFuture	= XmlToolBox.ExtractBool	(xmlNodeUnderlying, Underlying.xqlHasFuture);
			this.pricingService_Entity = XmlToolBox.ExtractString(xmlNodeUnderlying, Underlying.xqlPricingService_Entity);
			this.pricingService_Addressee = XmlToolBox.ExtractString(xmlNodeUnderlying, Underlying.xqlPricingService_Addressee);
			this.locationCode	= XmlToolBox.ExtractString(xmlNodeUnderlying, Underlying.xqlLocationCode);
			this.currencyCode	= XmlToolBox.ExtractString(xmlNodeUnderlying, Underlying.xqlCurrencyCode);
			this.name	= XmlToolBox.ExtractString(xmlNodeUnderlying, Underlying.xqlName);
			this.userCode	= XmlToolBox.ExtractString(xmlNodeUnderlying, xqlUserCode);
			this.reutersCode	= XmlToolBox.ExtractString(xmlNodeUnderlying, xqlReutersCode);
			this.bloombergCode	= XmlToolBox.ExtractString(xmlNodeUnderlying, xqlBloombergCode);
		}
	}
}
