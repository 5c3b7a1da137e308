using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.IO;
using QuoteEvaluation;

namespace Pricing_Bank
{
	/// <summary>
	/// The bank's pricing. Delta-one products are the cash spot carried to expiry; options are
	/// Black-Scholes on that forward. Rates come from the currency curves; spot, volatility, repo
	/// and dividend yield of each underlying from the data set. Volatility, repo, rate and dividend
	/// yield are percents a year, continuously compounded over calendar days (365 a year).
	/// </summary>
	public class FinancialToolBox_Bank : FinancialToolBox
	{
		private const string headerOfTheFairValueGreek = "FairValue";
		private const string impliedParameter = "ImpliedParameter";
		private const string commandRefreshCurrencyCurve = "RefreshCurrencyCurve";
		private const string commandReloadDataSet = "ReloadDataSet";

		/// <summary>
		/// Workstation-wide cache of the currency curves: it outlives every toolbox.
		/// </summary>
		private static Currencies currencies;
		private static MarketDataCaching marketDataCaching = MarketDataCaching.NotInitialized;

		private FinancialDataSet_Bank financialData;

		public FinancialToolBox_Bank(FinancialDataSet_Bank financialData)
		{
			this.financialData = financialData;
		}

		#region Market data -------------------------------------------------------------------------------------------

		public override void InitCaching()
		{
			if (marketDataCaching != MarketDataCaching.NotInitialized) return;
			currencies = new Currencies();
			marketDataCaching = MarketDataCaching.Activated;
		}

		public override double GetRealTimeCashSpot(Underlying underlying)
		{
			return extension(underlying, "Spot");
		}

		/// <summary>
		/// A column of the underlying's UnderlyingExtension row; an underlying missing from the data
		/// set gets a row of default values (NaN spot and volatility).
		/// </summary>
		private double extension(Underlying underlying, string column)
		{
			DataRow dataRow = financialData.UnderlyingExtension(underlying.PricerCode);
			return dataRow.IsNull(column) ? double.NaN : (double) dataRow[column];
		}

		private double discountFactorRate(Underlying underlying, DateTime expiryDate)
		{
			InitCaching();
			return currencies[underlying.CurrencyCode].DiscountFactor(expiryDate);
		}

		private static double dayCount(DateTime expiryDate)
		{
			return (expiryDate.Date - DateTime.Today).TotalDays;
		}

		private static double discountFactor(double ratePercent, double dayCount)
		{
			return Math.Exp(-ratePercent / 100d * dayCount / 365d);
		}

		private static double ratePercent(double discountFactor, double dayCount)
		{
			return -100d * Math.Log(discountFactor) * 365d / dayCount;
		}

		/// <summary>
		/// The cash spot carried to expiry at the currency's rate, less the repo and the dividend
		/// yield.
		/// </summary>
		private double forward(double cashSpot, DateTime expiryDate, double repo, Underlying underlying)
		{
			double days = dayCount(expiryDate);
			return cashSpot * discountFactor(repo, days) * discountFactor(extension(underlying, "Dividend"), days) / discountFactorRate(underlying, expiryDate);
		}

		/// <summary>
		/// The repo that turns a fair forward price into a market one, everything else unchanged.
		/// </summary>
		private static double impliedRepo(double repo, double dayCount, double fairPrice, double marketPrice)
		{
			return repo + ratePercent(marketPrice / fairPrice, dayCount);
		}

		private static Items impliedParameterItems(double value, string format)
		{
			if (Double.IsNaN(value) || Double.IsInfinity(value)) return new Items();
			return new Items(impliedParameter, value, format);
		}

		#endregion

		#region Delta one ---------------------------------------------------------------------------------------------

		/// <summary>
		/// Price, Repo and DayCount take the first positions, so they still enumerate once the fair
		/// value is removed.
		/// </summary>
		private GreeksDeltaOne greeksDeltaOne(double price, double repo, double dayCount)
		{
			GreeksDeltaOne greeks = new GreeksDeltaOne(headerOfTheFairValueGreek, "Repo", repo, "0.0000", 2, "Price", price, "0.00", 1, "DayCount", dayCount, "0", 3);
			greeks.SetFairValue(price);
			return greeks;
		}

		private GreeksDeltaOne greeksOfDeltaOne(DateTime expiryDate, Reference reference, Underlying underlying, bool isPercent)
		{
			double cashSpot = reference.GetCashSpot();
			double repo = extension(underlying, "Repo");
			double price = forward(cashSpot, expiryDate, repo, underlying);
			if (isPercent) price = price / cashSpot * 100d;
			return greeksDeltaOne(price, repo, dayCount(expiryDate));
		}

		public override GreeksDeltaOne ComputeDeltaOneSpotFromCashSpot(DateTime futureExpiryDate, double cashSpot, Reference reference, Underlying underlying)
		{
			double repo = extension(underlying, "Repo");
			return greeksDeltaOne(forward(cashSpot, futureExpiryDate, repo, underlying), repo, dayCount(futureExpiryDate));
		}

		public override GreeksDeltaOne ComputeCashSpotFromDeltaOneSpot(DateTime futureExpiryDate, double futureSpot, Reference reference, Underlying underlying)
		{
			double repo = extension(underlying, "Repo");
			return greeksDeltaOne(futureSpot / forward(1d, futureExpiryDate, repo, underlying), repo, dayCount(futureExpiryDate));
		}

		public override Items AppendMiscellaneousReferenceItems()
		{
			return new Items();
		}

		public override string GetHeaderOfTheFairValueGreek()
		{
			return headerOfTheFairValueGreek;
		}

		/// <summary>
		/// The data set's market basis of this expiry when it holds one, with the repo it implies;
		/// else the fair basis at the data set's repo.
		/// </summary>
		public override GreeksDeltaOne GreeksOfBasisBasedOnReferenceFutureSpot(DateTime expiryDate, Reference reference, Underlying underlying)
		{
			double cashSpot = reference.GetCashSpot();
			double repo = extension(underlying, "Repo");
			double days = dayCount(expiryDate);
			double fairBasis = forward(cashSpot, expiryDate, repo, underlying) - cashSpot;
			DataRow dataRow = financialData.UnderlyingFutureBasis(underlying.PricerCode, expiryDate.Date);
			double marketBasis = dataRow.IsNull("MarketBasis") ? double.NaN : (double) dataRow["MarketBasis"];
			if (Double.IsNaN(marketBasis)) return greeksDeltaOne(fairBasis, repo, days);
			return greeksDeltaOne(marketBasis, impliedRepo(repo, days, cashSpot + fairBasis, cashSpot + marketBasis), days);
		}

		public override GreeksDeltaOne GreeksOfForwardBasedOnReferenceCashSpot(DateTime expiryDate, Reference reference, Underlying underlying, bool isPercent)
		{
			return greeksOfDeltaOne(expiryDate, reference, underlying, isPercent);
		}

		public override GreeksDeltaOne GreeksOfFutureBasedOnReferenceFutureSpot(DateTime expiryDate, Reference reference, Underlying underlying, bool isPercent)
		{
			return greeksOfDeltaOne(expiryDate, reference, underlying, isPercent);
		}

		/// <summary>
		/// The spread is the second future less the first; its repo is the forward repo between the
		/// two expiries.
		/// </summary>
		public override GreeksGeneric GreeksOfFutureSpreadBasedOnReferenceFutureSpot(GreeksDeltaOne alreadyComputedGreeksFuture1, GreeksDeltaOne alreadyComputedGreeksFuture2)
		{
			double spread = alreadyComputedGreeksFuture2.Price - alreadyComputedGreeksFuture1.Price;
			double days = alreadyComputedGreeksFuture2.DayCount - alreadyComputedGreeksFuture1.DayCount;
			GreeksGeneric greeks = new GreeksGeneric();
			greeks.Add(headerOfTheFairValueGreek, spread, "0.00", true);
			greeks.Add("Price", spread, "0.00", true);
			greeks.Add("Repo", (alreadyComputedGreeksFuture2.Repo * alreadyComputedGreeksFuture2.DayCount - alreadyComputedGreeksFuture1.Repo * alreadyComputedGreeksFuture1.DayCount) / days, "0.0000", false);
			greeks.Add("DayCount", days, "0", true);
			return greeks;
		}

		public override Items ImpliedRepoOfFutureBasis(double futurePrice, double futureRepo, double futureDayCount, double futureMarketBasis, Reference reference)
		{
			double cashSpot = reference.GetCashSpot();
			return impliedParameterItems(impliedRepo(futureRepo, futureDayCount, cashSpot + futurePrice, cashSpot + futureMarketBasis), "0.0000");
		}

		/// <summary>
		/// Price and market price are both in points or both in percent, so their ratio holds
		/// either way.
		/// </summary>
		public override Items ImpliedRepoOfForward(double forward, double forwardRepo, double forwardDayCount, double forwardMarket, Reference reference, bool isPercent)
		{
			return impliedParameterItems(impliedRepo(forwardRepo, forwardDayCount, forward, forwardMarket), "0.0000");
		}

		public override Items ImpliedRepoOfFuture(double future, double futureRepo, double futureDayCount, double futureMarket, Reference reference, bool isPercent)
		{
			return impliedParameterItems(impliedRepo(futureRepo, futureDayCount, future, futureMarket), "0.0000");
		}

		/// <summary>
		/// The forward repo between the two expiries that prices the second future at the first one
		/// plus the market spread.
		/// </summary>
		public override Items ImpliedRepoOfDeltaOneSpread(double deltaOnePrice1, double deltaOneRepo1, double deltaOneDayCount1, double deltaOnePrice2, double deltaOneRepo2, double deltaOneDayCount2, double marketSpread, Reference reference, bool isPercent)
		{
			double days = deltaOneDayCount2 - deltaOneDayCount1;
			double repo = (deltaOneRepo2 * deltaOneDayCount2 - deltaOneRepo1 * deltaOneDayCount1) / days;
			return impliedParameterItems(impliedRepo(repo, days, deltaOnePrice2, deltaOnePrice1 + marketSpread), "0.0000");
		}

		#endregion

		#region Options -----------------------------------------------------------------------------------------------

		/// <summary>
		/// Standard normal cumulative distribution (Hart's double precision approximation).
		/// </summary>
		private static double cumulativeNormal(double x)
		{
			double xAbs = Math.Abs(x);
			double tail = 0d;
			if (xAbs <= 37d)
			{
				double exponential = Math.Exp(-xAbs * xAbs / 2d);
				if (xAbs < 7.07106781186547)
				{
					double numerator = ((((((3.52624965998911E-02 * xAbs + 0.700383064443688) * xAbs + 6.37396220353165) * xAbs + 33.912866078383) * xAbs + 112.079291497871) * xAbs + 221.213596169931) * xAbs + 220.206867912376);
					tail = exponential * numerator / (((((((8.83883476483184E-02 * xAbs + 1.75566716318264) * xAbs + 16.064177579207) * xAbs + 86.7807322029461) * xAbs + 296.564248779674) * xAbs + 637.333633378831) * xAbs + 793.826512519948) * xAbs + 440.413735824752);
				}
				else
					tail = exponential / (xAbs + 1d / (xAbs + 2d / (xAbs + 3d / (xAbs + 4d / (xAbs + 0.65))))) / 2.506628274631;
			}
			return x > 0d ? 1d - tail : tail;
		}

		private static double normalDensity(double x)
		{
			return Math.Exp(-x * x / 2d) / Math.Sqrt(2d * Math.PI);
		}

		/// <summary>
		/// Black-Scholes on the forward, European exercise for both classes: {premium, delta in
		/// percent, vega for one volatility point}.
		/// </summary>
		private double[] blackScholes(string derivativeType, DateTime expiryDate, double strike, double volatility, Reference reference, Underlying underlying)
		{
			double cashSpot = reference.GetCashSpot();
			double forward = this.forward(cashSpot, expiryDate, extension(underlying, "Repo"), underlying);
			double discountFactorRate = this.discountFactorRate(underlying, expiryDate);
			double squareRootOfTime = Math.Sqrt(dayCount(expiryDate) / 365d);
			double deviation = volatility / 100d * squareRootOfTime;
			double d1 = Math.Log(forward / strike) / deviation + deviation / 2d;
			double sign = derivativeType == "P" ? -1d : 1d;
			double premium = sign * discountFactorRate * (forward * cumulativeNormal(sign * d1) - strike * cumulativeNormal(sign * (d1 - deviation)));
			double delta = sign * discountFactorRate * forward / cashSpot * cumulativeNormal(sign * d1) * 100d;
			double vega = discountFactorRate * forward * normalDensity(d1) * squareRootOfTime / 100d;
			return new double[] { premium, delta, vega };
		}

		/// <summary>
		/// Newton search of the volatility whose premium is the given one, from a first guess, within
		/// the toolbox's accuracy, iteration cap and volatility bounds; empty Items when not found.
		/// </summary>
		private Items newtonImpliedVolatility(Func<double, double[]> premiumVega, double volatility, double premium)
		{
			for (int iterationIndex = 0; iterationIndex < GetNewtonInterpolationMethodIterationCountMaximum(); iterationIndex++)
			{
				double[] premiumVegaAtVolatility = premiumVega(volatility);
				double increment = (premium - premiumVegaAtVolatility[0]) / premiumVegaAtVolatility[1];
				volatility += increment;
				if (Double.IsNaN(volatility) || volatility < GetNewtonInterpolationMethodMinimumVolatility() || volatility > GetNewtonInterpolationMethodMaximumVolatility())
					return new Items();
				if (Math.Abs(increment) < GetNewtonInterpolationMethodVolatilityAccuracy())
					return impliedParameterItems(volatility, "0.0");
			}
			return new Items();
		}

		public override GreeksOptionVanilla GreeksOfOptionVanilla(string derivativeClass, string derivativeType, DateTime expiryDate, double strike, Reference reference, Underlying underlying)
		{
			double volatility = extension(underlying, "Volatility");
			double[] premiumDeltaVega = blackScholes(derivativeType, expiryDate, strike, volatility, reference, underlying);
			GreeksOptionVanilla greeks = new GreeksOptionVanilla(headerOfTheFairValueGreek, "Volatility", volatility, "Premium", premiumDeltaVega[0], "PremiumPercent", premiumDeltaVega[0] / reference.GetCashSpot() * 100d);
			greeks.SetFairValue(premiumDeltaVega[0]);
			greeks.Add("Delta", premiumDeltaVega[1], "0.00", true);
			greeks.Add("Vega", premiumDeltaVega[2], "0.00", true);
			return greeks;
		}

		public override Items ImpliedVolatilityOfOptionVanilla(string derivativeClass, string derivativeType, DateTime expiryDate, double strike, double premium, Reference reference, Underlying underlying)
		{
			return newtonImpliedVolatility(
				volatility => ImpliedPremiumVegaOfOptionVanilla(derivativeClass, derivativeType, expiryDate, strike, volatility, reference, underlying),
				extension(underlying, "Volatility"),
				premium
				);
		}

		public override double[] ImpliedPremiumVegaOfOptionVanilla(string derivativeClass, string derivativeType, DateTime expiryDate, double strike, double volatility, Reference reference, Underlying underlying)
		{
			double[] premiumDeltaVega = blackScholes(derivativeType, expiryDate, strike, volatility, reference, underlying);
			return new double[] { premiumDeltaVega[0], premiumDeltaVega[2] };
		}

		/// <summary>
		/// Put less call by put-call parity, times the put's multiplier.
		/// </summary>
		public override GreeksEuropeanSynthetic GreeksOfEuropeanSynthetic(double multiplier, DateTime expiryDate, double strike, Reference reference, Underlying underlying)
		{
			double cashSpot = reference.GetCashSpot();
			double repo = extension(underlying, "Repo");
			double days = dayCount(expiryDate);
			double discountFactorRate = this.discountFactorRate(underlying, expiryDate);
			double forward = this.forward(cashSpot, expiryDate, repo, underlying);
			double premium = multiplier * discountFactorRate * (strike - forward);
			GreeksEuropeanSynthetic greeks = new GreeksEuropeanSynthetic(
				headerOfTheFairValueGreek, "Premium", premium, "PremiumPercent", premium / cashSpot * 100d, "Repo", repo, "Rate", ratePercent(discountFactorRate, days), "DayCount", days,
				"DiscountFactorRate", discountFactorRate, "DiscountFactorRepo", discountFactor(repo, days), "Dividend", extension(underlying, "Dividend"), "Forward", forward);
			greeks.SetFairValue(premium);
			return greeks;
		}

		/// <summary>
		/// The roll's premium is the second synthetic (call less put) less the first, for one unit.
		/// It is also the fair value, the level a roll trades at whichever side and size the quote
		/// takes, with which ImpliedRepoOfEuropeanJellyRollMarketPremium compares a market price.
		/// </summary>
		public override GreeksEuropeanJellyRoll GreeksOfEuropeanJellyRoll(double multiplier, DateTime expiryDate1, double strike1, DateTime expiryDate2, double strike2, bool isFirstSyntheticSold, Reference reference, Underlying underlying)
		{
			double cashSpot = reference.GetCashSpot();
			double repo = extension(underlying, "Repo");
			double days1 = dayCount(expiryDate1);
			double days2 = dayCount(expiryDate2);
			double discountFactorRate1 = discountFactorRate(underlying, expiryDate1);
			double discountFactorRate2 = discountFactorRate(underlying, expiryDate2);
			double forward1 = forward(cashSpot, expiryDate1, repo, underlying);
			double forward2 = forward(cashSpot, expiryDate2, repo, underlying);
			double premium = discountFactorRate2 * (forward2 - strike2) - discountFactorRate1 * (forward1 - strike1);
			GreeksEuropeanJellyRoll greeks = new GreeksEuropeanJellyRoll(
				headerOfTheFairValueGreek, "Premium", premium, "PremiumPercent", premium / cashSpot * 100d, "Repo", repo,
				"Rate", ratePercent(discountFactorRate2 / discountFactorRate1, days2 - days1), "DayCount", days2 - days1,
				"DiscountFactorRate", discountFactorRate2 / discountFactorRate1, "DiscountFactorRepo", discountFactor(repo, days2 - days1),
				"Dividend", extension(underlying, "Dividend"), "ForwardSpread", forward2 - forward1, "Forward2", forward2,
				"DiscountFactorRepo2", discountFactor(repo, days2), "DiscountFactorRate2", discountFactorRate2, "DiscountFactorRepo1", discountFactor(repo, days1));
			greeks.SetFairValue(premium);
			return greeks;
		}

		public override Items ImpliedRepoOfEuropeanSyntheticMarketPremium(double multiplier, double strike, double premium, double repo, double rate, double dayCount, double discountFactorRepo, double discountFactorRate, double dividend, double forward, double europeanSyntheticMarketPremium)
		{
			double marketForward = strike - europeanSyntheticMarketPremium / (multiplier * discountFactorRate);
			return impliedParameterItems(impliedRepo(repo, dayCount, forward, marketForward), "0.0000");
		}

		/// <summary>
		/// The market premium moves the second forward alone; the repo between the two expiries
		/// follows from it.
		/// </summary>
		public override Items ImpliedRepoOfEuropeanJellyRollMarketPremium(double premium, double dayCount1to2, double forwardSecondSynthetic, double discountFactorRepoSecondSynthetic, double discountFactorRateSecondSynthetic, double discountFactorRepoFirstSynthetic, double premiumMarket)
		{
			double marketForward = forwardSecondSynthetic + (premiumMarket - premium) / discountFactorRateSecondSynthetic;
			double repo1to2 = ratePercent(discountFactorRepoSecondSynthetic / discountFactorRepoFirstSynthetic, dayCount1to2);
			return impliedParameterItems(impliedRepo(repo1to2, dayCount1to2, forwardSecondSynthetic, marketForward), "0.0000");
		}

		#endregion

		#region Variance swaps ----------------------------------------------------------------------------------------

		/// <summary>
		/// The level of a variance swap is its total variance to expiry, volatility squared times
		/// years, so that the levels of two expiries subtract into the forward variance.
		/// </summary>
		public override GreeksReturningPrice GreeksOnVarianceSwap(DateTime expiryDate, Reference reference, Underlying underlying)
		{
			double volatility = extension(underlying, "Volatility");
			double level = volatility * volatility * dayCount(expiryDate) / 365d;
			GreeksReturningPrice greeks = new GreeksReturningPrice(headerOfTheFairValueGreek, "Price", level, "0.00", true);
			greeks.SetFairValue(level);
			return greeks;
		}

		public override Items ImpliedVolatilityOfVarianceSwap(DateTime expiryDate, double varianceSwapMarketPriceLevel)
		{
			return impliedParameterItems(Math.Sqrt(varianceSwapMarketPriceLevel * 365d / dayCount(expiryDate)), "0.00");
		}

		public override Items ImpliedForwardVolatilityOfVarianceSwapSpread(DateTime varianceSwapExpiryDate1, DateTime varianceSwapExpiryDate2, double varianceSwapSpread)
		{
			return impliedParameterItems(Math.Sqrt(varianceSwapSpread * 365d / (dayCount(varianceSwapExpiryDate2) - dayCount(varianceSwapExpiryDate1))), "0.00");
		}

		#endregion

		#region Parameterized derivatives -----------------------------------------------------------------------------

		private static double parameter(ListDictionary descriptionParameters, string name)
		{
			return descriptionParameters.Contains(name) ? (double) descriptionParameters[name] : double.NaN;
		}

		/// <summary>
		/// The one parameterized derivative priced here: the cash-or-nothing binary (class "B", type
		/// "C" or "P") paying Payout at expiry when Spot ends above (call) or below (put) Strike,
		/// with Rate and Volatility. Returns {premium, vega for one volatility point}, NaN for any
		/// other derivative.
		/// </summary>
		private static double[] binaryPremiumVega(string derivativeClass, string derivativeType, DateTime expiryDate, ListDictionary descriptionParameters, double volatility)
		{
			if (derivativeClass != "B" || (derivativeType != "C" && derivativeType != "P")) return new double[] { double.NaN, double.NaN };
			double days = dayCount(expiryDate);
			double rate = parameter(descriptionParameters, "Rate");
			double deviation = volatility / 100d * Math.Sqrt(days / 365d);
			double d2 = (Math.Log(parameter(descriptionParameters, "Spot") / parameter(descriptionParameters, "Strike")) + rate / 100d * days / 365d) / deviation - deviation / 2d;
			double sign = derivativeType == "P" ? -1d : 1d;
			double discountedPayout = parameter(descriptionParameters, "Payout") * discountFactor(rate, days);
			return new double[] { discountedPayout * cumulativeNormal(sign * d2), -sign * discountedPayout * normalDensity(d2) * (d2 + deviation) / volatility };
		}

		public override GreeksReturningPrice GreeksOfParameterizedDerivative(string derivativeClass, string derivativeType, DateTime expiryDate, ListDictionary descriptionParameters)
		{
			double premium = binaryPremiumVega(derivativeClass, derivativeType, expiryDate, descriptionParameters, parameter(descriptionParameters, "Volatility"))[0];
			GreeksReturningPrice greeks = new GreeksReturningPrice(headerOfTheFairValueGreek, "Price", premium, "0.0000", true);
			greeks.SetFairValue(premium);
			return greeks;
		}

		/// <summary>
		/// The valuation parameter is the volatility.
		/// </summary>
		public override Items ImpliedValuationParameterOfParameterizedDerivative(string derivativeClass, string derivativeType, DateTime expiryDate, ListDictionary descriptionParameters, double premium)
		{
			return ImpliedValuationParameterOfParameterizedDerivativeCombination(new LegParameterizedDerivativeData[] { new LegParameterizedDerivativeData(derivativeClass, derivativeType, expiryDate, descriptionParameters, 1d) }, premium);
		}

		/// <summary>
		/// One volatility for every leg, searched from the first leg's.
		/// </summary>
		public override Items ImpliedValuationParameterOfParameterizedDerivativeCombination(LegParameterizedDerivativeData[] legParameterizedDerivativeData, double premium)
		{
			Func<double, double[]> premiumVega = volatility =>
			{
				double[] combinationPremiumVega = new double[2];
				foreach (LegParameterizedDerivativeData leg in legParameterizedDerivativeData)
				{
					double[] legPremiumVega = binaryPremiumVega(leg.DerivativeClassPricerCode, leg.DerivativeTypePricerCode, leg.ExpiryDate, leg.DescriptionParameters, volatility);
					combinationPremiumVega[0] += leg.Multiplier * legPremiumVega[0];
					combinationPremiumVega[1] += leg.Multiplier * legPremiumVega[1];
				}
				return combinationPremiumVega;
			};
			return newtonImpliedVolatility(premiumVega, parameter(legParameterizedDerivativeData[0].DescriptionParameters, "Volatility"), premium);
		}

		#endregion

		#region Newton settings and refresh ---------------------------------------------------------------------------

		public override double GetNewtonInterpolationMethodVolatilityAccuracy()
		{
			return 0.0001;
		}

		public override double GetNewtonInterpolationMethodIterationCountMaximum()
		{
			return 50;
		}

		public override double GetNewtonInterpolationMethodMinimumVolatility()
		{
			return 0.1;
		}

		public override double GetNewtonInterpolationMethodMaximumVolatility()
		{
			return 300;
		}

		public override string[] GetRefreshPricingCommandList()
		{
			return new string[] { commandRefreshCurrencyCurve, commandReloadDataSet };
		}

		/// <summary>
		/// RefreshCurrencyCurve rebuilds the curve of the quote's currency; ReloadDataSet reads the
		/// data set again from CustomFieldsDataSetPath, else from CustomFieldsDataSet.xml beside the
		/// program.
		/// </summary>
		public override void Refresh(Quote quote, string command)
		{
			InitCaching();
			if (command == commandRefreshCurrencyCurve)
				currencies[quote.Underlying.CurrencyCode].Refresh();
			else if (command == commandReloadDataSet)
				financialData.Reload(ConfigurationManager.AppSettings["CustomFieldsDataSetPath"] ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CustomFieldsDataSet.xml"));
			else
				base.Refresh(quote, command);
		}

		#endregion
	}
}
