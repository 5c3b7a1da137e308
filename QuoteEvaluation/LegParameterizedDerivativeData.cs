/*
 * Carries one leg's pricer codes, expiry, description parameters and multiplier as read-only
 * properties, so the toolbox can price a combination of parameterized legs without the leg
 * objects.
 */
using System;
using System.Collections.Specialized;

namespace QuoteEvaluation
{
	/// <summary>
	/// What the toolbox needs to price one leg of a parameterized derivative combination.
	/// </summary>
	public class LegParameterizedDerivativeData
	{
		private string derivativeClassPricerCode;
		private string derivativeTypePricerCode;
		private DateTime expiryDate;
		/// <summary>
		/// The constructor stores the reference it is given, so this is the same dictionary as the
		/// leg's and a change made through either one shows in both.
		/// </summary>
		private ListDictionary descriptionParameters;
		private double multiplier;

		public string DerivativeClassPricerCode { get { return this.derivativeClassPricerCode; } }
		public string DerivativeTypePricerCode { get { return this.derivativeTypePricerCode; } }
		public DateTime ExpiryDate { get { return this.expiryDate; } }
		public ListDictionary DescriptionParameters { get { return this.descriptionParameters; } }
		public double Multiplier { get { return this.multiplier; } }

		internal LegParameterizedDerivativeData (
			string derivativeClassPricerCode,
			string derivativeTypePricerCode,
			DateTime expiryDate,
			ListDictionary descriptionParameters,
			double multiplier
			)
		{
			this.derivativeClassPricerCode = derivativeClassPricerCode;
			this.derivativeTypePricerCode = derivativeTypePricerCode;
			this.expiryDate = expiryDate;
			this.descriptionParameters = descriptionParameters;
			this.multiplier = multiplier;
		}
	}
}
