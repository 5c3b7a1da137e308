using System;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// One leg of a quote, read from its LegItems. The derivative codes of the leg are the pricer
	/// codes: class "D" is delta one (type "F" future, "W" forward, "B" basis), classes "E" and "A"
	/// with type "C" or "P" are vanilla options, class "V" is a variance swap and any other pair is
	/// a parameterized derivative.
	/// </summary>
	public abstract class Leg
	{
		internal const string derivativeClassDeltaOne = "D";
		internal const string derivativeTypeFuture = "F";
		internal const string derivativeTypeForward = "W";
		internal const string derivativeTypeBasis = "B";
		internal const string derivativeClassVarianceSwap = "V";

		internal const string itemDerivativeClassCode = "TELROLIXDerivativeClassCode";
		internal const string itemDerivativeTypeCode = "TELROLIXDerivativeTypeCode";
		internal const string itemIsPriceInPercent = "IsPriceInPercent";
		internal const string itemMultiplier = "Multiplier";
		internal const string itemExpiryDate = "ExpiryDate";
		internal const string itemStrike = "Strike";

		protected XmlNode xmlNode;
		protected Reference reference;
		protected Underlying underlying;
		internal Greeks greeks;

		private string derivativeClassPricerCode;
		private string derivativeTypePricerCode;
		private double multiplier;
		private DateTime expiryDate;

		internal string DerivativeClassPricerCode { get { return this.derivativeClassPricerCode; } }
		internal string DerivativeTypePricerCode { get { return this.derivativeTypePricerCode; } }
		/// <summary>
		/// Signed quantity of the leg: negative when the leg is sold.
		/// </summary>
		internal double Multiplier { get { return this.multiplier; } }
		internal DateTime ExpiryDate { get { return this.expiryDate; } }

		protected Leg (
			string derivativeClassPricerCode,
			string derivativeTypePricerCode,
			double multiplier,
			DateTime expiryDate,
			XmlNode xmlNodeLeg,
			Reference reference,
			Underlying underlying
			)
		{
			this.derivativeClassPricerCode = derivativeClassPricerCode;
			this.derivativeTypePricerCode = derivativeTypePricerCode;
			this.multiplier = multiplier;
			this.expiryDate = expiryDate;
			this.xmlNode = xmlNodeLeg;
			this.reference = reference;
			this.underlying = underlying;
		}

		internal static string Xql (
			string itemName
			)
		{
			return "LegItem[@Name='" + itemName + "']/@Value";
		}

		/// <summary>
		/// Picks the kind of leg from its derivative codes; every leg needs the codes,
		/// IsPriceInPercent, Multiplier and ExpiryDate items, and a vanilla option its Strike.
		/// </summary>
		internal static Leg New (
			XmlNode xmlNodeLeg,
			Reference reference,
			Underlying underlying
			)
		{
			string classCode = XmlToolBox.ExtractString(xmlNodeLeg, Xql(itemDerivativeClassCode));
			string typeCode = XmlToolBox.ExtractString(xmlNodeLeg, Xql(itemDerivativeTypeCode));
			bool isPercent = XmlToolBox.ExtractBool(xmlNodeLeg, Xql(itemIsPriceInPercent));
			double multiplier = XmlToolBox.ExtractDouble(xmlNodeLeg, Xql(itemMultiplier));
			DateTime expiryDate = XmlToolBox.ExtractDateTime(xmlNodeLeg, Xql(itemExpiryDate));
			if ( classCode == derivativeClassDeltaOne && typeCode == derivativeTypeFuture )
				return new LegFuture(classCode, typeCode, multiplier, expiryDate, isPercent, xmlNodeLeg, reference, underlying);
			if ( classCode == derivativeClassDeltaOne && typeCode == derivativeTypeForward )
				return new LegForward(classCode, typeCode, multiplier, expiryDate, isPercent, xmlNodeLeg, reference, underlying);
			if ( classCode == derivativeClassDeltaOne && typeCode == derivativeTypeBasis )
				return new LegBasis(classCode, typeCode, multiplier, expiryDate, isPercent, xmlNodeLeg, reference, underlying);
			if ( (classCode == "E" || classCode == "A") && (typeCode == "C" || typeCode == "P") )
				return new LegOptionVanilla(classCode, typeCode, multiplier, expiryDate, XmlToolBox.ExtractDouble(xmlNodeLeg, Xql(itemStrike)), isPercent, xmlNodeLeg, reference, underlying);
			if ( classCode == derivativeClassVarianceSwap )
				return new LegVarianceSwap(classCode, typeCode, multiplier, expiryDate, xmlNodeLeg, reference, underlying);
			return new LegParameterizedDerivative(classCode, typeCode, multiplier, expiryDate, xmlNodeLeg, reference, underlying);
		}

		/// <summary>
		/// Prices the leg with the toolbox and keeps the result in greeks.
		/// </summary>
		internal abstract void ComputeGreeks (
			FinancialToolBox financialToolBox
			);

		internal void AppendGreeksAsLegItemXmlNodes ()
		{
			foreach ( Greek greek in greeks )
				XmlToolBox.AppendNewNamedItem(xmlNode, greek.Name, greek.Value, greek.Format);
		}

		internal void RemoveUnnecessaryLegItemsNamed ()
		{
			XmlToolBox.RemoveItemNamed(xmlNode, itemDerivativeClassCode);
			XmlToolBox.RemoveItemNamed(xmlNode, itemDerivativeTypeCode);
			XmlToolBox.RemoveItemNamed(xmlNode, itemIsPriceInPercent);
		}

		/// <summary>
		/// The Leg0 node holds the figures of the whole quote: a copy of this leg with Index="0",
		/// put first under Legs.
		/// </summary>
		internal XmlNode CloneThisLegXmlNodeAsLeg0XmlNode ()
		{
			XmlElement xmlNodeLeg0 = (XmlElement) xmlNode.CloneNode(true);
			xmlNodeLeg0.SetAttribute("Index", "0");
			xmlNode.ParentNode.PrependChild(xmlNodeLeg0);
			return xmlNodeLeg0;
		}

		internal QuoteLegSumProduct CreateQuoteLegSumProductBasedOnThisLeg ()
		{
			return new QuoteLegSumProduct(CloneThisLegXmlNodeAsLeg0XmlNode());
		}
	}
}
