/*
 * Turns a quote-evaluation request into a typed quote object and runs the shared first step of its
 * evaluation. New copies the request XML into a reply document. It parses the quote info,
 * underlying, reference, trading interests and legs from nodes of that reply document, not of the
 * request. It then checks that the leg mix is homogeneous and picks the subclass that matches the
 * leg kinds. Each subclass's EvaluationReply first calls this class's EvaluationReply to settle
 * the reference spot, then prices its legs and runs evaluateTradingInterests, which feeds each
 * trading-interest price to the subclass's evaluateTradingInterest override and appends the
 * resulting items. The finished document is exposed through XmlDocumentQuoteEvaluationReply.
 */
using System;
using System.Configuration;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Subclasses supply evaluateTradingInterest, which maps one market price to result items, and
	/// cleanXmlDocumentQuoteEvaluationReply, which they call at the end of their own
	/// EvaluationReply to trim their leg XML.
	/// </summary>
	public abstract class Quote
	{
		/// <summary>
		/// Reply document built from the request; New and EvaluationReply replace it wholesale with
		/// an error document when the leg mix is rejected or a spot cannot be obtained.
		/// </summary>
		protected XmlDocument xmlDocumentQuoteEvaluationReply;

		public XmlDocument XmlDocumentQuoteEvaluationReply
		{
			get { return this.xmlDocumentQuoteEvaluationReply; }
		}

		/// <summary>
		/// XPath from the document root: the root element must be named XML and hold a
		/// QuoteEvaluationReply child, which is the renamed request element.
		/// </summary>
		private const string xqlQuoteEvaluationReply = "XML/QuoteEvaluationReply";
		/// <summary>
		/// The remaining paths are relative to the QuoteEvaluationReply node, and SelectSingleNode
		/// takes only the first match, so only the first Underlying is read.
		/// </summary>
		private const string xqlUnderlying = "Underlyings/Underlying";
		private const string xqlReferenceItems = "ReferenceItems";
		private const string xqlTradingInterests = "TradingInterests";
		private const string xqlNodeLegs = "Legs";

		protected QuoteInfo info;
		protected Underlying underlying;
		public Underlying Underlying
		{
			get { return this.underlying; }
		}

		protected Reference reference;
		/// <summary>
		/// One entry per child node of the TradingInterests element, in document order.
		/// </summary>
		protected TradingInterest[] tradingInterests;

		/// <summary>
		/// Implemented per quote type: maps one trading-interest price to the items, such as
		/// ImpliedParameter, that are appended under that interest.
		/// </summary>
		protected abstract Items evaluateTradingInterest (
			FinancialToolBox financialToolBox,
			double price
			);

		protected abstract void cleanXmlDocumentQuoteEvaluationReply ();

		/// <summary>
		/// legs is passed in but not kept here; subclasses that need the legs store their own
		/// reference.
		/// </summary>
		protected Quote (
			QuoteInfo info,
			Underlying underlying,
			Reference reference,
			TradingInterest[] tradingInterests,
			Leg[] legs,
			XmlDocument xmlDocumentQuoteEvaluationReply
			)
		{
			this.xmlDocumentQuoteEvaluationReply = xmlDocumentQuoteEvaluationReply;
			this.info = info;
			this.underlying = underlying;
			this.reference = reference;
			this.tradingInterests = tradingInterests;
		}

		/// <summary>
		/// Builds the reply document and returns the Quote subclass for the request's leg mix; a
		/// rejected mix yields QuoteCannotBeEvaluated carrying an error document rather than an
		/// exception.
		/// </summary>
		public static Quote New (
			XmlDocument xmlDocumentQuoteEvaluationRequest
			)
		{
			// An absent CanComputeDiscountFactors setting counts as true; a present one must parse
			// as a boolean ("true" or "false", any case), or Convert.ToBoolean throws
			// FormatException.
			bool canComputeDiscountFactors = ConfigurationManager.AppSettings["CanComputeDiscountFactors"] == null || Convert.ToBoolean(ConfigurationManager.AppSettings["CanComputeDiscountFactors"]);
			string outerXml = xmlDocumentQuoteEvaluationRequest.OuterXml;
			// Plain string replacement over the whole XML text renames the request element, and it
			// also renames any other occurrence of that text, whether in a name, an attribute or a
			// value.
			outerXml = outerXml.Replace("QuoteEvaluationRequest", "QuoteEvaluationReply");
			XmlDocument xmlDocumentQuoteEvaluationReply = new XmlDocument ();
			xmlDocumentQuoteEvaluationReply.InnerXml = outerXml; /* We switch from the request to the reply for further convenience */
			XmlNode xmlNodeQuoteEvaluationReply = xmlDocumentQuoteEvaluationReply.SelectSingleNode(xqlQuoteEvaluationReply);
			// TradingInterests and Legs must exist, because their ChildNodes are read below
			// without a null check.
			XmlNode xmlNodeUnderlying = xmlNodeQuoteEvaluationReply.SelectSingleNode(xqlUnderlying);
			XmlNode xmlNodeReferenceItems = xmlNodeQuoteEvaluationReply.SelectSingleNode(xqlReferenceItems);
			XmlNode xmlNodeTradingInterests = xmlNodeQuoteEvaluationReply.SelectSingleNode(xqlTradingInterests);
			XmlNode xmlNodeLegs = xmlNodeQuoteEvaluationReply.SelectSingleNode(xqlNodeLegs);
			QuoteInfo info = new QuoteInfo(xmlNodeQuoteEvaluationReply);
			Underlying underlying = new Underlying(xmlNodeUnderlying);
			Reference reference = Reference.New(xmlNodeReferenceItems);
			XmlNodeList xmlNodeListTradingInterests = xmlNodeTradingInterests.ChildNodes;
			int tradingInterestsLength = xmlNodeListTradingInterests.Count;
			TradingInterest[] tradingInterests = new TradingInterest[tradingInterestsLength];
			for ( int tradingInterestIndex = 0; tradingInterestIndex < tradingInterestsLength; tradingInterestIndex++ )
			{
				tradingInterests[tradingInterestIndex] = new TradingInterest(xmlNodeListTradingInterests[tradingInterestIndex]);
			}
			XmlNodeList xmlNodeListLegs = xmlNodeLegs.ChildNodes;
			int legsLength = xmlNodeListLegs.Count;
			Leg[] legs = new Leg[legsLength];
			for ( int legIndex = 0; legIndex < legsLength; legIndex++ )
			{
				// Every leg shares the same reference and underlying objects; the runtime type
				// Leg.New returns drives every check that follows.
				legs[legIndex] = Leg.New(xmlNodeListLegs[legIndex], reference, underlying);
			}
			string infoCannotBeEvaluated = "The Quote '" + info.QuoteId + "' can not evaluated: ";
			bool quoteIsEvaluatable = false;
			// A single leg is evaluatable whatever its kind, except a basis leg quoted against a
			// cash reference.
			if ( legsLength == 1 )
			{
				if ( legs[0] is LegBasis && reference is ReferenceCash )
					quoteIsEvaluatable = false;
				else
					quoteIsEvaluatable = true;
			}
			else
			{
				bool foundLegOptionVanilla = false;
				bool foundLegDeltaOne = false;
				bool foundLegVarianceSwap = false;
				bool foundLegParameterizedDerivative = false;
				string classPricerCode_typePricerCode = null;
				// Multi-leg quotes must be homogeneous: categorised legs must all fall in one of
				// four categories (delta-one, vanilla option, variance swap, parameterized
				// derivative). Each category test runs on that category's first leg and checks the
				// other three flags, so a leg of a new category is caught when it appears. Legs of
				// none of the four kinds are not tested.
				quoteIsEvaluatable = legsLength > 0;
				for ( int legsIndex = 0; legsIndex < legsLength && quoteIsEvaluatable; legsIndex++ )
				{
					if ( legs[legsIndex] is LegDeltaOne && !foundLegDeltaOne )
					{
						foundLegDeltaOne = true;
						if ( foundLegOptionVanilla || foundLegVarianceSwap || foundLegParameterizedDerivative )
						{
							quoteIsEvaluatable = false;
							break;
						}
					}
					if ( legs[legsIndex] is LegOptionVanilla && !foundLegOptionVanilla )
					{
						foundLegOptionVanilla = true;
						if ( foundLegDeltaOne || foundLegVarianceSwap || foundLegParameterizedDerivative )
						{
							quoteIsEvaluatable = false;
							break;
						}
					}
					if ( legs[legsIndex] is LegVarianceSwap && !foundLegVarianceSwap )
					{
						foundLegVarianceSwap = true;
						if ( foundLegOptionVanilla || foundLegDeltaOne || foundLegParameterizedDerivative )
						{
							quoteIsEvaluatable = false;
							break;
						}
					}
					// Parameterized derivatives must also share pricer codes: the first leg's
					// codes joined as class#type form the key, so legs keyed "E#C" and "A#C"
					// reject the quote.
					if ( legs[legsIndex] is LegParameterizedDerivative )
					{
						LegParameterizedDerivative parameterizedDerivatveLeg = (LegParameterizedDerivative) legs[legsIndex];
						if ( !foundLegParameterizedDerivative )
						{
							foundLegParameterizedDerivative = true;
							classPricerCode_typePricerCode = parameterizedDerivatveLeg.DerivativeClassPricerCode + "#" + parameterizedDerivatveLeg.DerivativeTypePricerCode;
							if ( foundLegOptionVanilla || foundLegDeltaOne || foundLegVarianceSwap ) /* different legs categories */
							{
								quoteIsEvaluatable = false;
								break;
							}
						}
						else
						{
							if ( classPricerCode_typePricerCode != parameterizedDerivatveLeg.DerivativeClassPricerCode + "#" + parameterizedDerivatveLeg.DerivativeTypePricerCode ) /* different types */
							{
								quoteIsEvaluatable = false;
								break;
							}
						}
					}
				}
			}
			// The message is the same whichever rule failed.
			if ( !quoteIsEvaluatable )
			{
				infoCannotBeEvaluated += "it is neither a mono-leg Quote nor an multi-homogeneous-leg Quote.";
				xmlDocumentQuoteEvaluationReply = XmlToolBox.EvaluationError(infoCannotBeEvaluated);
				return new QuoteCannotBeEvaluated(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply);
			}
			// An empty Legs list is not evaluatable, so legs[0] exists here.
			Leg leg0 = legs[0];
			// Order matters: basis and forward legs are also LegFuture, so testing LegFuture first
			// would route them to QuoteFuture. A single leg of none of the five listed kinds
			// becomes a parameterized-derivative quote.
			if ( legsLength == 1 )
			{
				if ( leg0 is LegBasis )
					return new QuoteBasis(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply);
				if ( leg0 is LegForward )
					return new QuoteForward(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply);
				if ( leg0 is LegFuture )
					return new QuoteFuture(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply);
				if ( leg0 is LegOptionVanilla )
					return new QuoteOptionVanilla(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply);
				if ( leg0 is LegVarianceSwap )
					return new QuoteVarianceSwap(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply);
				/* else */
					return new QuoteParameterizedDerivative(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply);
			}
			if ( leg0 is LegDeltaOne )
			{
				// Every leg of a delta-one spread (future, forward or basis: all LegFuture) is
				// switched to absolute prices.
				foreach ( Leg leg in legs )
				   ((LegFuture)leg).isPercent = false;
				return new QuoteSpreadDeltaOne(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply);
			}
			// With discount factors allowed, the narrower vanilla structures are tried first: a
			// put/call synthetic, then a jelly roll, then the generic combination. Without them,
			// every vanilla mix is priced as a generic combination.
			if ( leg0 is LegOptionVanilla )
			{
				if ( canComputeDiscountFactors )
				{
					// IsEuropeanSynthetic is the static method declared on Quote, reached through
					// the subclass name.
					if ( QuoteEuropeanSynthetic.IsEuropeanSynthetic(legs) )
						return new QuoteEuropeanSynthetic(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply);
					System.DateTime expiryDate1;
					System.DateTime expiryDate2;
					double strike1;
					double strike2;
					bool isFirstSyntheticSold;
					if ( QuoteEuropeanJellyRoll.IsEuropeanJellyRoll(legs, out expiryDate1, out expiryDate2, out strike1, out strike2, out isFirstSyntheticSold) )
						return new QuoteEuropeanJellyRoll(info, underlying, reference, tradingInterests, expiryDate1, strike1, expiryDate2, strike2, Math.Abs(leg0.Multiplier), isFirstSyntheticSold, legs, xmlDocumentQuoteEvaluationReply);
					return new QuoteCombinationOptionVanilla(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply);
				}
				else
					return new QuoteCombinationOptionVanilla(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply);
			}
			// Any other first-leg kind falls through to the parameterized combination.
			if ( leg0 is LegVarianceSwap )
				return new QuoteSpreadVarianceSwap(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply);
			/* else */
				return new QuoteCombinationParameterizedDerivative(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply);
		}

		/// <summary>
		/// Settles the reference spot before any leg is priced. QuoteElementary, QuoteCombination,
		/// QuoteEuropeanSynthetic and QuoteEuropeanJellyRoll call this first;
		/// QuoteCannotBeEvaluated skips it.
		/// </summary>
		public virtual void EvaluationReply (
			FinancialToolBox financialToolBox
			)
		{
			string infoCannotBeEvaluated = "The Quote '" + info.QuoteId + "' can not evaluated: ";
			financialToolBox.InitCaching();
			if ( reference is ReferenceCash )
			{
				ReferenceCash referenceCash = (ReferenceCash) reference;
				// A NaN cash spot means none was provided, so a real-time spot is fetched. If that
				// is NaN too, the reply becomes an error document, the NaN is still stored, and
				// the method carries on.
				if ( Double.IsNaN(referenceCash.Spot) )
				{
					double cashSpot = financialToolBox.GetRealTimeCashSpot(underlying);
					if ( Double.IsNaN(cashSpot) )
					{
						infoCannotBeEvaluated += "no Reference cash spot has been provided and no real-time ";
						infoCannotBeEvaluated += "spot can be retrieved.";
						xmlDocumentQuoteEvaluationReply = XmlToolBox.EvaluationError(infoCannotBeEvaluated);
					}
					referenceCash.Spot = cashSpot;
				}
			}
			else /* ( reference is ReferenceFuture) */
			{
				double computedCashSpot;
				ReferenceFuture referenceFuture = (ReferenceFuture) reference;
				GreeksDeltaOne greeksDeltaOneSpotFromCashSpot;
				// Without a future spot, the future spot is derived by the toolbox from a
				// real-time cash spot for the future's expiry; with one, the implied cash spot is
				// derived from it instead.
				if ( Double.IsNaN(referenceFuture.Spot) )
				{
					computedCashSpot = financialToolBox.GetRealTimeCashSpot(underlying);
					if ( Double.IsNaN(computedCashSpot) )
					{
						infoCannotBeEvaluated += "no Reference future spot has been provided and no real-time ";
						infoCannotBeEvaluated += "cash spot can be retrieved.";
						xmlDocumentQuoteEvaluationReply = XmlToolBox.EvaluationError(infoCannotBeEvaluated);
					}
					greeksDeltaOneSpotFromCashSpot = financialToolBox.ComputeDeltaOneSpotFromCashSpot(referenceFuture.ExpiryDate, computedCashSpot, reference, underlying);
					referenceFuture.Spot = greeksDeltaOneSpotFromCashSpot.Price;
				}
				else
				{
					// In this branch the returned Price is the cash spot: it is read out, then
					// overwritten with the future spot, so the stored greeks carry the future
					// price in both branches.
					greeksDeltaOneSpotFromCashSpot = financialToolBox.ComputeCashSpotFromDeltaOneSpot(referenceFuture.ExpiryDate, referenceFuture.Spot, reference, underlying);
					computedCashSpot = greeksDeltaOneSpotFromCashSpot.Price;
					greeksDeltaOneSpotFromCashSpot.Price = referenceFuture.Spot;
					if ( Double.IsNaN(computedCashSpot) )
					{
						infoCannotBeEvaluated += "the financial tool box of the bank has not been able to ";
						infoCannotBeEvaluated += "compute the implied cash spot from a Future of expiry ";
						infoCannotBeEvaluated += "date '" + referenceFuture.ExpiryDate.ToString("yyyy-MM-dd") + "' and a future spot '" + referenceFuture.Spot.ToString();
						infoCannotBeEvaluated += "'.";
						xmlDocumentQuoteEvaluationReply = XmlToolBox.EvaluationError(infoCannotBeEvaluated);
					}
				}
				referenceFuture.ComputedOrRetrievedCashSpot = computedCashSpot;
				// Basis is future minus cash, e.g. a future spot of 4010 and a cash spot of 4000
				// give 10.
				referenceFuture.ComputedOrRetrievedBasis = referenceFuture.Spot - computedCashSpot;
				referenceFuture.Repo = greeksDeltaOneSpotFromCashSpot.Repo;
				referenceFuture.DayCount = greeksDeltaOneSpotFromCashSpot.DayCount;
				// The fair-value greek is removed from the set before it is kept on the reference.
				greeksDeltaOneSpotFromCashSpot.Remove(financialToolBox.GetHeaderOfTheFairValueGreek());
				referenceFuture.Greeks = greeksDeltaOneSpotFromCashSpot;
			}
			// Extra reference items from the toolbox are appended for cash and future references
			// alike.
			foreach ( Item item in financialToolBox.AppendMiscellaneousReferenceItems() )
				reference.NewXmlNodeReferenceItem(
					item.Name,
					item.Value,
					item.Format
					);
		}

		/// <summary>
		/// Calls the subclass's evaluateTradingInterest once per trading interest, in array order,
		/// and appends the returned items under that interest's XML.
		/// </summary>
		protected void evaluateTradingInterests (
			FinancialToolBox financialToolBox
			)
		{
			foreach ( TradingInterest tradingInterest in tradingInterests )
			{
				Items evaluatedTradingInterest = evaluateTradingInterest(financialToolBox, tradingInterest.Price);
				tradingInterest.NewXmlNodesTradingInterestItem(evaluatedTradingInterest);
			}
		}

		/// <summary>
		/// Adds an extra trading interest reporting the implied parameter at fair value, e.g. a
		/// value of 0.0123 with format "0.0000" is written as Value="0.0123".
		/// </summary>
		protected void appendTradingFairValueInterestFairValue (
			double impliedParameterValue,
			string impliedParameterFormat
			)
		{
			if ( Double.IsNaN(impliedParameterValue) ) /* The/An ImpliedParameter is/was not found */
				return;
			XmlElement newXmlNodeTradingInterest = xmlDocumentQuoteEvaluationReply.CreateElement("TradingInterest");
			XmlElement newXmlNodeTradingInterestItem = xmlDocumentQuoteEvaluationReply.CreateElement("TradingInterestItem");
			// The first item names the interest IParameterOfFV; the second carries the formatted
			// value.
			newXmlNodeTradingInterestItem.SetAttribute("Name", "Name");
			newXmlNodeTradingInterestItem.SetAttribute("Value", "IParameterOfFV");
			newXmlNodeTradingInterest.AppendChild(newXmlNodeTradingInterestItem);
			newXmlNodeTradingInterestItem = this.XmlDocumentQuoteEvaluationReply.CreateElement("TradingInterestItem");
			newXmlNodeTradingInterestItem.SetAttribute("Name", "ImpliedParameter");
			newXmlNodeTradingInterestItem.SetAttribute("Value", impliedParameterValue.ToString(impliedParameterFormat));
			newXmlNodeTradingInterest.AppendChild(newXmlNodeTradingInterestItem);
			// Appended under the first TradingInterests element anywhere in the reply; an error
			// reply has none.
			XmlNode xmlNodeTradingInterests = XmlDocumentQuoteEvaluationReply.SelectSingleNode("//TradingInterests");
			if ( xmlNodeTradingInterests != null )
				xmlNodeTradingInterests.AppendChild(newXmlNodeTradingInterest);
		}

		/// <summary>
		/// True only for exactly two legs that both have class code "E", one with type "P" and one
		/// with "C" in either order, and equal expiry and strike. Their multipliers must be exact
		/// opposites (ratio -1), so 3 and -3 pass while 3 and -2 fail.
		/// </summary>
		internal static bool IsEuropeanSynthetic (
			Leg[] vanillaOptionLegs
			)
		{
			Leg leg1 = vanillaOptionLegs[0];
			Leg leg2 = vanillaOptionLegs[1];
			if (
				vanillaOptionLegs.Length != 2
				||
				leg1.DerivativeClassPricerCode != "E"
				||
				leg2.DerivativeClassPricerCode != "E"
				||
				!(
					leg1.DerivativeTypePricerCode == "P"
					&&
					leg2.DerivativeTypePricerCode == "C"
					||
					leg2.DerivativeTypePricerCode == "P"
					&&
					leg1.DerivativeTypePricerCode == "C"
					)
				||
				leg1.Multiplier / leg2.Multiplier != -1d
				||
				leg1.ExpiryDate != leg2.ExpiryDate
				||
				((LegOptionVanilla) leg1).Strike != ((LegOptionVanilla) leg2).Strike
				)
				return false;
			/* else code option european synthetic #p-c or #c-p */
			return true;
		}

		/// <summary>
		/// A jelly roll is two synthetics on two expiries: per expiry one put and one call with
		/// opposite multipliers and one strike, and each synthetic's put and call legs opposite across the two
		/// expiries. At most two distinct strikes are allowed.
		/// </summary>
		internal static bool IsEuropeanJellyRoll (
			Leg[] vanillaOptionLegs,
			out DateTime ExpiryDate1,
			out DateTime ExpiryDate2,
			out double Strike1,
			out double Strike2,
			out bool IsFirstSyntheticSold
			)
		{
			// expiryDates and strikes keep distinct values in first-seen order. The sorted lists
			// keep only the first put and first call per expiry, ordered by date, so GetByIndex(0)
			// is always the earlier expiry.
			System.Collections.ArrayList expiryDates = new System.Collections.ArrayList();
			System.Collections.ArrayList strikes = new System.Collections.ArrayList();
			System.Collections.SortedList putsByExpiryDate = new System.Collections.SortedList();
			System.Collections.SortedList callsByExpiryDate = new System.Collections.SortedList();
			// Every leg is cast to LegOptionVanilla, so any other leg kind throws
			// InvalidCastException here.
			foreach ( LegOptionVanilla optionVanillaLeg in vanillaOptionLegs )
			{
				if ( optionVanillaLeg.DerivativeClassPricerCode != "E" ) /* not European */
				{
					// On failure the out values are placeholders: the current time, NaN strikes,
					// and not sold.
					ExpiryDate1 = System.DateTime.Now;
					ExpiryDate2 = System.DateTime.Now;
					Strike1 = Double.NaN;
					Strike2 = Double.NaN;
					IsFirstSyntheticSold = false;
					return false;
				}
				if ( !strikes.Contains(optionVanillaLeg.Strike) )
					strikes.Add(optionVanillaLeg.Strike);
				if ( !expiryDates.Contains(optionVanillaLeg.ExpiryDate) )
					expiryDates.Add(optionVanillaLeg.ExpiryDate);
				if ( optionVanillaLeg.DerivativeTypePricerCode == "P" )
				{
					if ( !putsByExpiryDate.ContainsKey(optionVanillaLeg.ExpiryDate) )
						putsByExpiryDate.Add(optionVanillaLeg.ExpiryDate, optionVanillaLeg);
				}
				else /* call */
				{
					if ( !callsByExpiryDate.ContainsKey(optionVanillaLeg.ExpiryDate) )
						callsByExpiryDate.Add(optionVanillaLeg.ExpiryDate, optionVanillaLeg);
				}
			}
			/* A first jelly-roll main test */
			if (
				expiryDates.Count == 2
				&&
				strikes.Count <= 2
				&&
				callsByExpiryDate.Count == 2
				&&
				putsByExpiryDate.Count == 2
				&&
				((LegOptionVanilla) (putsByExpiryDate.GetByIndex(0))).Multiplier / ((LegOptionVanilla) putsByExpiryDate.GetByIndex(1)).Multiplier == -1d
				&&
				((LegOptionVanilla) (callsByExpiryDate.GetByIndex(0))).Multiplier / ((LegOptionVanilla) callsByExpiryDate.GetByIndex(1)).Multiplier == -1d
				&&
				((LegOptionVanilla) callsByExpiryDate[expiryDates[0]]).Multiplier / ((LegOptionVanilla) putsByExpiryDate[expiryDates[0]]).Multiplier == -1d
				&&
				((LegOptionVanilla) callsByExpiryDate.GetByIndex(0)).Strike == ((LegOptionVanilla) putsByExpiryDate.GetByIndex(0)).Strike
				&&
				((LegOptionVanilla) callsByExpiryDate.GetByIndex(1)).Strike == ((LegOptionVanilla) putsByExpiryDate.GetByIndex(1)).Strike
				)
			{
				// Reaching here requires the following. There are two expiries and at most two
				// strikes, with a put and a call at each expiry. The two puts are opposite across
				// expiries, and so are the two calls. The call is opposite the put at the
				// first-seen expiry. The call and put strikes are equal at each expiry.
				// expiryDates keeps first-seen order, so the two dates are sorted here.
				if ( (DateTime) expiryDates[0] < (DateTime) expiryDates[1] )
				{
					ExpiryDate1 = (DateTime) expiryDates[0];
					ExpiryDate2 = (DateTime) expiryDates[1];
				}
				else
				{
					ExpiryDate1 = (DateTime) expiryDates[1];
					ExpiryDate2 = (DateTime) expiryDates[0];
				}
				// Strikes are taken from the calls; the test above made them equal to the puts'
				// strikes at each expiry.
				Strike1 = ((LegOptionVanilla) callsByExpiryDate[ExpiryDate1]).Strike;
				Strike2 = ((LegOptionVanilla) callsByExpiryDate[ExpiryDate2]).Strike;
				// Example: put +1 and call -1 at the earlier expiry, with put -1 and call +1 at
				// the later one, give IsFirstSyntheticSold = true; flipping every sign gives
				// false.
				if ( ((LegOptionVanilla) putsByExpiryDate[ExpiryDate1]).Multiplier > 0d )
					IsFirstSyntheticSold = true;
				else
					IsFirstSyntheticSold = false;
				return true;
			}
			ExpiryDate1 = System.DateTime.Now;
			ExpiryDate2 = System.DateTime.Now;
			Strike1 = Double.NaN;
			Strike2 = Double.NaN;
			IsFirstSyntheticSold = false;
			return false;
		}
	}
}
