using System;
using System.Collections;
using System.Collections.Specialized;

namespace QuoteEvaluation
{
	/// <summary>
	/// Abstract classes that contains all the methods that builds an evaluation service.
	/// <para>
	/// Some methods are implemented whereas most methods are abstract (<see cref="GreeksOfForwardBasedOnReferenceCashSpot"/>).
	/// </para>
	/// </summary>
	public abstract class FinancialToolBox
	{
		/// <summary>
		/// Used to store all the parameters that describe the pricing basis.
		/// </summary>
		private NameValueCollection b2TPricingParameters;
		/// <summary>
		/// Used to store all the parameters that describe the pricing basis.
		/// </summary>
		public NameValueCollection B2TPricingParameters { get { return this.b2TPricingParameters; } }

		/// <summary>
		/// Sets the <see cref="FinancialToolBox.B2TPricingParameters"/> property with the corresponding <see cref="NameValueCollection"/>.
		/// </summary>
		/// <param name="values">The <see cref="NameValueCollection"/> used to set the <see cref="FinancialToolBox.B2TPricingParameters"/> property.</param>
		public virtual void SetB2TPricingParameters(NameValueCollection values)
		{
			// Stores the reference it is given; a null collection is kept as it is.
			this.b2TPricingParameters = values;
		}

		/// <summary>
		/// Stores the parameters that describe the pricing basis as name/value pairs.
		/// </summary>
		protected SortedList pricingServiceParameters = new SortedList();

		/// <summary>
		/// Protected: concrete toolboxes come only from subclasses that implement the abstract
		/// methods.
		/// </summary>
		protected FinancialToolBox ()
		{
		}
		
		/// <summary>
		/// Sets a static or a Workstation wide cache to prevent cached objects from being destroyed when the <see cref="FinancialToolBox"/> is garbage collected. 
		/// </summary>
		public abstract void InitCaching();

		/// <summary>
		/// Returns a real time value of the cash spot for this underlying.
		/// </summary>
		public abstract double GetRealTimeCashSpot(Underlying underlying);

		/// <summary>
		/// Computes the delta one spot <see cref="Greek"/>s from a cash spot.
		/// </summary>
		public abstract GreeksDeltaOne ComputeDeltaOneSpotFromCashSpot(DateTime futureExpiryDate, double cashSpot, Reference reference, Underlying underlying);

		/// <summary>
		/// Computes the cash spot <see cref="Greek"/>s from a delta one spot.
		/// </summary>
		public abstract GreeksDeltaOne ComputeCashSpotFromDeltaOneSpot(DateTime futureExpiryDate, double futureSpot, Reference reference, Underlying underlying);

		/// <summary>
		/// Allows to define new rows of reference items that are used by the fair value engine.
		/// </summary>
		public abstract Items AppendMiscellaneousReferenceItems();

		/// <summary>
		/// Allows to customize the suffix that identifies the fair value
		/// <see cref="Greek"/> when there is more than one Greek like "FairValue_Ask" or "FairValue_Open"...
		/// </summary>
		public abstract string GetHeaderOfTheFairValueGreek();

		/// <summary>
		/// Used to calculate Basis <see cref="Greek"/>s from constructor args.
		/// </summary>
		public abstract GreeksDeltaOne GreeksOfBasisBasedOnReferenceFutureSpot(DateTime expiryDate, Reference reference, Underlying underlying);

		/// <summary>
		/// Used to calculate Forward <see cref="Greek"/>s from constructor args.
		/// </summary>
		public abstract GreeksDeltaOne GreeksOfForwardBasedOnReferenceCashSpot(DateTime expiryDate, Reference reference, Underlying underlying, bool isPercent);

		/// <summary>
		/// Used to calculate Future <see cref="Greek"/>s from constructor args.
		/// </summary>
		public abstract GreeksDeltaOne GreeksOfFutureBasedOnReferenceFutureSpot(DateTime expiryDate, Reference reference, Underlying underlying, bool isPercent);

		/// <summary>
		/// The names of the Greeks returned must already exist among the future legs' Greeks;
		/// QuoteSpreadDeltaOne throws on any other name.
		/// </summary>
		public abstract GreeksGeneric GreeksOfFutureSpreadBasedOnReferenceFutureSpot(GreeksDeltaOne alreadyComputedGreeksFuture1, GreeksDeltaOne alreadyComputedGreeksFuture2);

		/// <summary>
		/// Used to calculate the <see cref="Greek"/>s of a <see cref="LegEuropeanSynthetic"/> from constructor args.
		/// </summary>
		public abstract GreeksEuropeanSynthetic GreeksOfEuropeanSynthetic(double multiplier, DateTime expiryDate, double strike, Reference reference, Underlying underlying);

		/// <summary>
		/// Used to calculate the <see cref="Greek"/>s of a <see cref="LegEuropeanJellyRoll"/> from constructor args.
		/// </summary>
		public abstract GreeksEuropeanJellyRoll GreeksOfEuropeanJellyRoll(double multiplier, DateTime expiryDate1, double strike1, DateTime expiryDate2, double strike2, bool isFirstSyntheticSold, Reference reference, Underlying underlying);

		/// <summary>
		/// Used to calculate the <see cref="Greek"/>s of a <see cref="LegOptionVanilla"/> from constructor args.
		/// </summary>
		public abstract GreeksOptionVanilla GreeksOfOptionVanilla(string derivativeClass, string derivativeType, DateTime expiryDate, double strike, Reference reference, Underlying underlying);

		/// <summary>
		/// Used to calculate the <see cref="Greek"/>s of a <see cref="LegVarianceSwap"/> from constructor args.
		/// </summary>
		public abstract GreeksReturningPrice GreeksOnVarianceSwap(DateTime expiryDate, Reference reference, Underlying underlying);

		/// <summary>
		/// Used to calculate the <see cref="Greek"/>s of a <see cref="LegParameterizedDerivative"/> from constructor args.
		/// </summary>
		public abstract GreeksReturningPrice GreeksOfParameterizedDerivative(string derivativeClass, string derivativeType, DateTime expiryDate, ListDictionary descriptionParameters);

		/// <summary>
		/// Used to calculate the fair value of a <see cref="LegBasis"/> from constructor args.
		/// </summary>
		public abstract Items ImpliedRepoOfFutureBasis(double futurePrice, double futureRepo, double futureDayCount, double futureMarketBasis, Reference reference);

		/// <summary>
		/// Used to calculate the fair value of a <see cref="LegForward"/> from constructor args.
		/// </summary>
		public abstract Items ImpliedRepoOfForward(double forward, double forwardRepo, double forwardDayCount, double forwardMarket, Reference reference, bool isPercent);

		/// <summary>
		/// Used to calculate the fair value of a <see cref="LegFuture"/> from constructor args.
		/// </summary>
		public abstract Items ImpliedRepoOfFuture(double future, double futureRepo, double futureDayCount, double futureMarket, Reference reference, bool isPercent);

		/// <summary>
		/// Used to calculate the fair value of a Spread or Diff between a <see cref="LegDeltaOne"/> and another <see cref="LegDeltaOne"/>.
		/// </summary>
		public abstract Items ImpliedRepoOfDeltaOneSpread(double deltaOnePrice1, double deltaOneRepo1, double deltaOneDayCount1, double deltaOnePrice2, double deltaOneRepo2, double deltaOneDayCount2, double marketSpread, Reference reference, bool isPercent);

		/// <summary>
		/// Used to calculate the fair value (Repo) of a multi-assets <see cref="LegEuropeanSynthetic"/> from constructor args.
		/// </summary>
		public abstract Items ImpliedRepoOfEuropeanSyntheticMarketPremium(double multiplier, double strike, double premium, double repo, double rate, double dayCount, double discountFactorRepo, double discountFactorRate, double dividend, double forward, double europeanSyntheticMarketPremium);

		/// <summary>
		/// Used to calculate the fair value (Repo) of a multi-assets <see cref="LegEuropeanJellyRoll"/> from constructor args.
		/// </summary>
		public abstract Items ImpliedRepoOfEuropeanJellyRollMarketPremium(double premium, double dayCount1to2, double forwardSecondSynthetic, double discountFactorRepoSecondSynthetic, double discountFactorRateSecondSynthetic, double discountFactorRepoFirstSynthetic, double premiumMarket);

		/// <summary>
		/// Used to calculate the fair value (implied volatility) of a vanilla option from constructor args.
		/// </summary>
		public abstract Items ImpliedVolatilityOfOptionVanilla(string derivativeClass, string derivativeType, DateTime expiryDate, double strike, double premium, Reference reference, Underlying underlying);

		/// <summary>
		/// Used to calculate the premium and the vega of a vanilla option from constructor args.
		/// </summary>
		public abstract double[] ImpliedPremiumVegaOfOptionVanilla(string derivativeClass, string derivativeType, DateTime expiryDate, double strike, double volatility, Reference reference, Underlying underlying);

		/// <summary>
		/// Used to calculate the fair value of a variance swap from constructor args.
		/// </summary>
		public abstract Items ImpliedVolatilityOfVarianceSwap(DateTime expiryDate, double varianceSwapMarketPriceLevel);

		/// <summary>
		/// Used to calculate the fair value of a variance swap spread from constructor args.
		/// </summary>
		public abstract Items ImpliedForwardVolatilityOfVarianceSwapSpread(DateTime varianceSwapExpiryDate1, DateTime varianceSwapExpiryDate2, double varianceSwapSpread);

		/// <summary>
		/// Used to calculate the fair value Parameter of a <see cref="LegParameterizedDerivative"/> from constructor args.
		/// </summary>
		public abstract Items ImpliedValuationParameterOfParameterizedDerivative(string derivativeClass, string derivativeType, DateTime expiryDate, ListDictionary descriptionParameters, double premium);

		/// <summary>
		/// Used to calculate the fair value Parameter of a combination of <see cref="LegParameterizedDerivative"/>s from constructor args.
		/// </summary>
		public abstract Items ImpliedValuationParameterOfParameterizedDerivativeCombination(LegParameterizedDerivativeData[] legParameterizedDerivativeData, double premium);		

		/// <summary>
		/// These four values set the accuracy, iteration limit and volatility bounds that the
		/// subclass uses for its Newton search of implied volatility.
		/// </summary>
		public abstract double GetNewtonInterpolationMethodVolatilityAccuracy();
		public abstract double GetNewtonInterpolationMethodIterationCountMaximum();
		public abstract double GetNewtonInterpolationMethodMinimumVolatility();
		public abstract double GetNewtonInterpolationMethodMaximumVolatility();

		/// <summary>
		/// Return list of all commands available to refresh data.
		/// </summary>
		public virtual string[] GetRefreshPricingCommandList()
		{
			// By default no refresh commands are offered, so Refresh is never reached through this
			// list.
			return new string[0];
		}
		/// <summary>
		/// quote is current quote. command is item of string[] from GetRefreshPricingCommandList().
		/// </summary>
		/// <param name="quote"></param>
		/// <param name="command"></param>
		/// <exception cref="NotImplementedException">If not(!) implemented.</exception>
		public virtual void Refresh(Quote quote, string command)
		{
			// Subclasses that list commands must override this method, or calling it throws
			// NotImplementedException.
			throw new NotImplementedException("Refresh '" + command + "' not implemented.");
		}
	}
}
