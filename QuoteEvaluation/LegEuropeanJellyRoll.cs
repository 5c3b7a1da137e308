/*
 * Holds the two strikes, the second expiry and which synthetic is sold, while the base Leg keeps
 * the multiplier and the first expiry as ExpiryDate. ComputeGreeks passes all of them with the
 * reference and underlying to the toolbox and stores the result. The properties then read premium,
 * repo, day count, forward and discount factors from that result by casting greeks to
 * GreeksEuropeanJellyRoll, so ComputeGreeks must run before any of them is read.
 */
using System;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Two European synthetics of two expiries, one bought and one sold, priced as one leg. It is
	/// no leg of the request, so its name and codes are empty.
	/// </summary>
	public class LegEuropeanJellyRoll : Leg
	{
		private double strike1;
		private DateTime expiryDate2;
		private double strike2;
		/// <summary>
		/// Handed unchanged to the toolbox; when true the first synthetic, the one at ExpiryDate
		/// and strike1, is the sold one.
		/// </summary>
		private bool isFirstSyntheticSold;

		private GreeksEuropeanJellyRoll Greeks { get { return (GreeksEuropeanJellyRoll) this.greeks; } }
		internal double Premium { get { return this.Greeks.Premium; } }
		internal double Repo1to2 { get { return this.Greeks.Repo1to2; } }
		internal double DayCount1to2 { get { return this.Greeks.DayCount1to2; } }
		internal double ForwardSecondSynthetic { get { return this.Greeks.ForwardSecondSynthetic; } }
		internal double DiscountFactorRepoSecondSynthetic { get { return this.Greeks.DiscountFactorRepoSecondSynthetic; } }
		internal double DiscountFactorRateSecondSynthetic { get { return this.Greeks.DiscountFactorRateSecondSynthetic; } }
		internal double DiscountFactorRepoFirstSynthetic { get { return this.Greeks.DiscountFactorRepoFirstSynthetic; } }

		/// <summary>
		/// The first expiry goes to the base as ExpiryDate, which ComputeGreeks sends back as the
		/// first synthetic's expiry, next to strike1.
		/// </summary>
		internal LegEuropeanJellyRoll (
			string name,
			double multiplier,
			DateTime expiryDate1,
			double strike1,
			DateTime expiryDate2,
			double strike2,
			bool isFirstSyntheticSold,
			string telrolixDerivativeClassCode,
			string telrolixDerivativeTypeCode,
			string derivativeClassPricerCode,
			string derivativeTypePricerCode,
			XmlNode xmlNodeLeg,
			Reference reference,
			Underlying underlying
			) : base(derivativeClassPricerCode, derivativeTypePricerCode, multiplier, expiryDate1, xmlNodeLeg, reference, underlying)
		{
			this.strike1 = strike1;
			this.expiryDate2 = expiryDate2;
			this.strike2 = strike2;
			this.isFirstSyntheticSold = isFirstSyntheticSold;
		}

		internal override void ComputeGreeks (
			FinancialToolBox financialToolBox
			)
		{
			this.greeks = financialToolBox.GreeksOfEuropeanJellyRoll(this.Multiplier, this.ExpiryDate, this.strike1, this.expiryDate2, this.strike2, this.isFirstSyntheticSold, this.reference, this.underlying);
		}
	}
}
