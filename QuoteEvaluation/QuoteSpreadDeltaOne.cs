using System;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Defines a <see cref="QuoteCombination"/> associated with 2 <see cref="Leg"/>s and the corresponding <see cref="DerivativeClassPricer"/>s.
	/// </summary>
	public class QuoteSpreadDeltaOne: QuoteCombination 
	{
		/// <summary>
		/// If <c>true</c> the price, the multiplier, the repo of the <see cref="LegDeltaOne"/> are percentages.
		/// </summary>
		internal bool isPercent { get { return this.legDeltaOne1.DerivativeTypePricerCode == Leg.derivativeClassDeltaOne; } }
		/// <summary>
		/// Both leg accessors assume legs holds at least two LegDeltaOne entries; otherwise an
		/// index or cast exception is thrown.
		/// </summary>
		private LegDeltaOne legDeltaOne1 { get { return (LegDeltaOne) this.legs[0]; } }
		private LegDeltaOne legDeltaOne2 { get { return (LegDeltaOne) this.legs[1]; } }

		internal QuoteSpreadDeltaOne(QuoteInfo info, Underlying underlying, Reference reference, TradingInterest[] tradingInterests, Leg[] legs, XmlDocument xmlDocumentQuoteEvaluationReply):
			base(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply)
		{
		}

		/// <summary>
		/// Appends the <see cref="Greek"/>s of the legs, overwrites them with the Greeks of the spread returned by the <see cref="FinancialToolBox"/>,
		/// appends the Repo as fair value and evaluates the trading interests.
		/// </summary>
		public override void EvaluationReply(FinancialToolBox financialToolBox)
		{
			base.EvaluationReply(financialToolBox);
			// The leg Greeks must be in the reply before the loop below, since
			// ModifyValueOfGreekNamed overwrites existing entries by name.
			this.legSumProduct.AppendGreeksAsLegItemXmlNodes();

			// Every Greek the toolbox returns must match, by name, a Greek already in the legs'
			// sum product; any unmatched name aborts the whole evaluation.
			GreeksGeneric greeksFuture = financialToolBox.GreeksOfFutureSpreadBasedOnReferenceFutureSpot(legDeltaOne1.Greeks, legDeltaOne2.Greeks);
			foreach (Greek greekFuture in greeksFuture)
			{
				Greek matchingGreek = null;
				foreach (Greek greekTemp in this.legSumProduct.greeks)
				{
					if (greekFuture.Name == greekTemp.Name)
					{
						matchingGreek = greekTemp;
						break;
					}
				}
				if (matchingGreek == null)
					throw new Exception
					(
						""+
						"Unable to find the Greek: '"+greekFuture.Name+"' " +
						"returned by the FinancialToolBox.GreeksOfFutureSpread... " +
						"among the existing Greek names of the Future Legs."
					);
				// Only the value is replaced; the name and format of the existing leg Greek are
				// kept.
				matchingGreek.Value = greekFuture.Value;
				this.legSumProduct.ModifyValueOfGreekNamed(matchingGreek.Name, matchingGreek.Value, matchingGreek.Format);
			}

			// Reads the Repo Greek after the spread override, so the fair value is the spread
			// Repo, formatted with two decimals.
			this.appendTradingFairValueInterestFairValue(legSumProduct.greeks.ValueOfTheGreekNamed("Repo"), "0.00");
			// Trading interests are evaluated only after the Greeks and fair value are in place,
			// and cleaning comes last.
			this.evaluateTradingInterests(financialToolBox);
			base.cleanXmlDocumentQuoteEvaluationReply();
		}

		/// <summary>
		/// Calls <see cref="FinancialToolBox.ImpliedRepoOfDeltaOneSpread">FairValue.FinancialToolBox.ImpliedRepoOfDeltaOneSpread()</see>.
		/// </summary>
		protected override Items evaluateTradingInterest(FinancialToolBox financialToolBox, double price)
		{
			return financialToolBox.ImpliedRepoOfDeltaOneSpread(
					legDeltaOne1.Price,
					legDeltaOne1.Repo,
					legDeltaOne1.DayCount,

					legDeltaOne2.Price,
					legDeltaOne2.Repo,
					legDeltaOne2.DayCount,

					price, 
					this.reference,
					this.isPercent
			);
		}
	}
}
