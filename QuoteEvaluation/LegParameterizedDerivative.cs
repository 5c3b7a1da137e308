/*
 * Reads every LegItem of the leg's XML and keeps, as a map from name to double, those that are not
 * the class or type code, the percent flag, the multiplier or the expiry. That map goes with the
 * pricer codes and expiry to the toolbox for pricing. The same map object, not a copy, goes into
 * the data built by CreateLegParameterizedDerivativeData.
 */
using System;
using System.Collections.Specialized;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Derivative described by its own parameters: every LegItem besides the codes,
	/// IsPriceInPercent, Multiplier and ExpiryDate is a numeric description parameter.
	/// </summary>
	public class LegParameterizedDerivative : Leg
	{
		private ListDictionary descriptionParameters = new ListDictionary();

		internal ListDictionary DescriptionParameters { get { return this.descriptionParameters; } }

		internal LegParameterizedDerivative (
			string derivativeClassPricerCode,
			string derivativeTypePricerCode,
			double multiplier,
			DateTime expiryDate,
			XmlNode xmlNodeLeg,
			Reference reference,
			Underlying underlying
			) : base(derivativeClassPricerCode, derivativeTypePricerCode, multiplier, expiryDate, xmlNodeLeg, reference, underlying)
		{
			foreach ( XmlNode xmlNodeLegItem in xmlNodeLeg.SelectNodes("LegItem") )
			{
				// A LegItem with no Name attribute makes this throw NullReferenceException, since
				// the indexer gives null.
				string name = xmlNodeLegItem.Attributes["Name"].Value;
				// ListDictionary.Add throws ArgumentException on a name already present, so two
				// LegItems with one parameter name make the constructor fail; each value is read
				// from the leg node through Xql(name).
				if ( name != itemDerivativeClassCode && name != itemDerivativeTypeCode && name != itemIsPriceInPercent && name != itemMultiplier && name != itemExpiryDate )
					this.descriptionParameters.Add(name, XmlToolBox.ExtractDouble(xmlNodeLeg, Xql(name)));
			}
		}

		internal override void ComputeGreeks (
			FinancialToolBox financialToolBox
			)
		{
			this.greeks = financialToolBox.GreeksOfParameterizedDerivative(this.DerivativeClassPricerCode, this.DerivativeTypePricerCode, this.ExpiryDate, this.descriptionParameters);
		}

		internal LegParameterizedDerivativeData CreateLegParameterizedDerivativeData ()
		{
			return new LegParameterizedDerivativeData(this.DerivativeClassPricerCode, this.DerivativeTypePricerCode, this.ExpiryDate, this.descriptionParameters, this.Multiplier);
		}
	}
}
