/*
 * Holds named numeric figures for a quote leg, each with a format string, a flag saying whether it
 * is totalled across legs, and an optional slot number. Greeks keeps them in an ArrayList in
 * insertion order; name lookups and the integer indexer read that raw order, while foreach goes
 * through GreekEnumerator, which rebuilds the order from the slot numbers each time it is created.
 * GreeksReturned puts a fair-value figure at list index 0 that SetFairValue fills in later, and
 * the product subclasses append their own figures after it while also keeping their inputs in
 * read-only fields. After construction, figure values change only through Value, setValue or the
 * two Price setters.
 */
using System;
using System.Collections;

namespace QuoteEvaluation
{
	/// <summary>
	/// One named figure with its display format. A position of 0 means unplaced; any other value is
	/// a 1-based slot in enumeration order.
	/// </summary>
	internal class Greek
	{
		#region FIELDS --------------------------------------------------------------------------------------------------

		/// <summary>
		/// Compared with == in every name lookup, so matching is exact and case-sensitive; a null
		/// name matches only another null name.
		/// </summary>
		protected string name;
		/// <summary>
		/// The field that changes after construction, through Value, setValue or a subclass
		/// constructor; name, format, flag and position are set once in the constructors shown.
		/// </summary>
		protected double value;
		/// <summary>
		/// Stored and handed on untouched; nothing here parses or checks it, so a null or empty
		/// format passes straight through to whoever writes the figure out.
		/// </summary>
		protected string format;
		/// <summary>
		/// When true, the summing code adds this figure's Value times the leg multiplier into the
		/// quote total; when false, that total stays NaN.
		/// </summary>
		protected bool   participatesToSumproduct;
		/// <summary>
		/// Expected to be 0 or between 1 and the number of figures in the owning set;
		/// GreekEnumerator writes to slot Position - 1, so 5 in a four-figure set or any negative
		/// value throws as soon as the set is enumerated.
		/// </summary>
		protected int    position;

		#endregion ------------------------------------------------------------------------------------------------------

		#region PROPERTIES ----------------------------------------------------------------------------------------------

		internal string Name						
		{
			get { return name; }
		}
		internal double Value
		{
			get { return value; } 
			// Changes the shared object, so an enumerator snapshot already built sees the new
			// value: it holds the same Greek references, not copies.
			set { this.value = value; }
		}
		internal string Format
		{
			get { return format; } 
		}
		internal bool ParticipatesToSumproduct
		{
			get { return participatesToSumproduct; } 
		}
		internal int Position
		{
			get { return position; } 
		}

		#endregion ------------------------------------------------------------------------------------------------------

		#region CONSTRUCTOR ---------------------------------------------------------------------------------------------

		/// <summary>
		/// Leaves position 0, so the figure's place is decided by its insertion order among the
		/// other unplaced figures.
		/// </summary>
		internal Greek(string name, double value, string format, bool participatesToSumproduct)
		{
			this.name = name;
			this.value = value;
			this.format = format;
			this.participatesToSumproduct = participatesToSumproduct;
			this.position = 0;
		}

		/// <summary>
		/// The position is taken as given with no range check; the Greeks.Add overload only checks
		/// for a clash with existing figures, and the subclass constructors that call this directly
		/// check nothing.
		/// </summary>
		internal Greek(string name, double value, string format, bool participatesToSumproduct, int position)
		{
			this.name = name;
			this.value = value;
			this.format = format;
			this.participatesToSumproduct = participatesToSumproduct;
			this.position = position;
		}

		#endregion ------------------------------------------------------------------------------------------------------

		#region METHODS -------------------------------------------------------------------------------------------------

		#region Privates -------------------------------------------

		/// <summary>
		/// Same effect as the Value setter.
		/// </summary>
		protected void setValue(double value)
		{
			this.value = value;
		}


		#endregion

		#endregion ------------------------------------------------------------------------------------------------------
	}


	/// <summary>
	/// Ordered set of figures looked up by name. Name lookups return the first match, so duplicate
	/// names hide later entries.
	/// </summary>
	public class Greeks : IEnumerable
	{
		#region FIELDS --------------------------------------------------------------------------------------------------

		/// <summary>
		/// Insertion order. Protected so subclasses append directly, which bypasses the position
		/// check in Add; QuoteLegSumProductGreeks also replaces the whole list.
		/// </summary>
		protected ArrayList greeks;

		#endregion ------------------------------------------------------------------------------------------------------

		#region PROPERTIES ----------------------------------------------------------------------------------------------

		/// <summary>
		/// Counts every entry, duplicate names included, and so equals the size of the enumerator's
		/// slot array.
		/// </summary>
		internal int Length
		{
			get { return greeks.Count; }
		}
		/// <summary>
		/// Indexes insertion order, not enumeration order. In a GreeksDeltaOne with repo at
		/// position 4, this[1] is still the repo figure while foreach yields it fourth. An index
		/// outside 0 to Length - 1 throws from the ArrayList.
		/// </summary>
		internal Greek this[int index]
		{
			get { return (Greek)greeks[index]; }
		}
		/// <summary>
		/// Returns null, unlike ValueOfTheGreekNamed, which throws.
		/// </summary>
		internal Greek this[string Name]
		{
			get 
			{
				foreach (Greek greek in greeks)
				{
					if (greek.Name == Name)
					{
						return greek;
					}
				}
				return null;
			}
		}

		#endregion ------------------------------------------------------------------------------------------------------

		#region CONSTRUCTOR ---------------------------------------------------------------------------------------------

		protected Greeks()
		{
			greeks = new ArrayList();
		}

		#endregion ------------------------------------------------------------------------------------------------------

		#region METHODS -------------------------------------------------------------------------------------------------

		#region Publics --------------------------------------------

		/// <summary>
		/// Adds with position 0, so the figure fills the first free slot during enumeration.
		/// </summary>
		public void Add(string name, double value, string format, bool participatesToSumproduct)
		{
			// Names are not checked, so a duplicate name is stored; it still counts towards Length
			// and the enumeration, but name lookups never reach it.
			greeks.Add(new Greek(name, value, format, participatesToSumproduct));
		}

		/// <summary>
		/// Rejects a position already in use. Because figures added without a position hold 0,
		/// passing 0 here throws once any such figure exists.
		/// </summary>
		public void Add(string name, double value, string format, bool participatesToSumproduct, int position)
		{
			// Every figure is checked, unplaced ones included, which is why 0 clashes; a position
			// larger than the count passes here and fails only when the set is enumerated.
			foreach (Greek greek in greeks)
			{
				if (greek.Position == position)
				{
					throw new Exception("Two greeks have been added in spefifying the same position.");
				}
			}

			Greek greekToSpecifyPosition = new Greek(name, value, format, participatesToSumproduct, position);
			greeks.Add(greekToSpecifyPosition);
		}

		/// <summary>
		/// Removes only the first match. Returning straight away matters: going on enumerating
		/// after changing the list would throw.
		/// </summary>
		public void Remove(string name)
		{
			foreach (Greek greek in greeks)
			{
				if (greek.Name == name)
				{
					// Greek does not override Equals, so this removes exactly the object just
					// found. Removing a placed figure can break later enumeration: with positions
					// 1, 2 and 3 over three figures, removing the first leaves two slots and a
					// figure still asking for slot 3.
					greeks.Remove(greek);
					return;
				}
			}
		}

		#endregion

		#region Implemented Interfaces -----------------------------

		/// <summary>
		/// Enumeration follows positions, not insertion order; see GreekEnumerator.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			// Each call builds a new snapshot, so bad positions throw at the start of a foreach,
			// not at some later step, and figures added or removed after the call are not seen by
			// it.
			return new GreekEnumerator(greeks);
		}

		#endregion

		#region Privates -------------------------------------------

		/// <summary>
		/// Exact, case-sensitive scan that stops at the first match; it returns true even when that
		/// figure's value is NaN.
		/// </summary>
		public bool ContainsAGreekNamed(string name)
		{
			foreach(Greek greek in greeks)
			{
				if (greek.Name == name)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Throws when the name is absent, so a NaN result always means a stored NaN, such as a
		/// fair value that SetFairValue has not yet filled.
		/// </summary>
		public double ValueOfTheGreekNamed(string name)
		{
			foreach(Greek greek in greeks)
			{
				if (greek.Name == name)
				{
					return greek.Value;
				}
			}

			throw new Exception(""
				+ "Unable to find a Greek named: '" + name + "'.");
		}

		#endregion

		#endregion ------------------------------------------------------------------------------------------------------
	}


	/// <summary>
	/// Fair value sits at index 0 from the base constructor; repo, price and day count follow with
	/// fixed positions.
	/// </summary>
	public class GreeksDeltaOne : GreeksReturned
	{
		#region FIELDS --------------------------------------------------------------------------------------------------

		/// <summary>
		/// Copies taken at construction. Only price is kept in step with its figure, through the
		/// Price setter; repo and day count have no setter, so these fields cannot drift from
		/// figures that nothing here changes.
		/// </summary>
		private double repo;
		private double price;
		private double dayCount;

		#endregion ------------------------------------------------------------------------------------------------------

		#region PROPERTIES ----------------------------------------------------------------------------------------------

		public double Repo
		{
			get { return repo; } 
		}
		/// <summary>
		/// The setter updates the figure literally named "Price", not the one named by the price
		/// header. If that header differs, the displayed figure keeps its old value.
		/// </summary>
		public double Price
		{
			get { return price; } 
			set
			{
				this.price = value;

				// Scans in insertion order and stops at the first figure named exactly "Price"; if
				// none exists, only the field changes.
				foreach(Greek greek in greeks)
				{
					if (greek.Name == "Price")
					{
						greek.Value = value;
						break;
					}
				}
			}
		}
		public double DayCount
		{
			get { return dayCount; } 
		}

		#endregion ------------------------------------------------------------------------------------------------------

		#region CONSTRUCTOR ---------------------------------------------------------------------------------------------

		/// <summary>
		/// The fair-value figure has position 0, so positions given here must leave a free slot for
		/// it, or enumeration throws.
		/// </summary>
		public GreeksDeltaOne(
			string headerOfTheFairValueGreek
			, string headerOfTheRepoGreek
			, double valueOfTheRepoGreek
			, string formatOfTheRepoGreek
			, int positionOfTheRepoGreek
			, string headerOfThePriceGreek
			, double valueOfThePriceGreek
			, string formatOfThePriceGreek
			, int positionOfThePriceGreek
			, string headerOfTheDayCountGreek
			, double valueOfTheDayCountGreek
			, string formatOfTheDayCountGreek
			, int positionOfTheDayCountGreek
			)
			: base(headerOfTheFairValueGreek)
		{
			this.repo = valueOfTheRepoGreek;
			this.price = valueOfThePriceGreek;
			this.dayCount = valueOfTheDayCountGreek;

			// Repo does not participate in the sum product; price and day count do.
			Greek greekRepo = new Greek(headerOfTheRepoGreek, valueOfTheRepoGreek, formatOfTheRepoGreek, false, positionOfTheRepoGreek);
			Greek greekPrice = new Greek(headerOfThePriceGreek, valueOfThePriceGreek, formatOfThePriceGreek, true, positionOfThePriceGreek);
			Greek greekDayCount = new Greek(headerOfTheDayCountGreek, valueOfTheDayCountGreek, formatOfTheDayCountGreek, true, positionOfTheDayCountGreek);

			// Appended after fair value, so the list order is always fair value, repo, price, day
			// count whatever the positions. Enumeration follows the positions instead: with 2, 3
			// and 4, fair value fills slot 1 and comes first; with 1, 2 and 3, fair value fills
			// slot 4 and comes last.
			greeks.Add(greekRepo);
			greeks.Add(greekPrice);
			greeks.Add(greekDayCount);
		}

		#endregion ------------------------------------------------------------------------------------------------------
	}


	/// <summary>
	/// Takes a snapshot in position order. Placed figures go to slot Position-1, then unplaced
	/// figures fill the gaps in insertion order. Example: A(0), B(1), C(0) enumerate as B, A, C.
	/// </summary>
	internal class GreekEnumerator : IEnumerator
	{
		#region FIELDS --------------------------------------------------------------------------------------------------

		/// <summary>
		/// Slots indexed by Position - 1, filled once in the constructor and only read afterwards.
		/// </summary>
		private  Greek[] greeks;
		/// <summary>
		/// Equal to greeks.Length; kept separately and used as the bound by MoveNext and by the gap
		/// search.
		/// </summary>
		private  int     greeksLength;
		/// <summary>
		/// Starts before the first slot, so the first MoveNext moves it to 0; Reset puts it back
		/// here.
		/// </summary>
		private  int     index = -1;

		#endregion ------------------------------------------------------------------------------------------------------

		#region PROPERTIES ----------------------------------------------------------------------------------------------

		public object Current
		{
			get
			{
				try
				{
					// Reads the snapshot, never the live list, so figures added or removed
					// afterwards do not change what is returned.
					return greeks[index];
				}
				catch (IndexOutOfRangeException)
				{
					throw new InvalidOperationException();
				}
			}
		}

		#endregion ------------------------------------------------------------------------------------------------------

		#region CONSTRUCTOR ---------------------------------------------------------------------------------------------

		public GreekEnumerator(ArrayList greeks)
		{
			// With zero figures the array is empty, both fill loops do nothing, the gap check
			// passes, and the enumerator yields nothing.
			greeksLength = greeks.Count;
			// The array size equals the count, so a position above the count throws
			// IndexOutOfRangeException, and two figures with the same position leave the later one
			// in the slot and a gap elsewhere.
			this.greeks  = new Greek[greeksLength];

			foreach (Greek greek in greeks)
			{
				if (greek.Position != 0)
				{
					// Example: three figures with positions 2, 0 and 0. The first goes to slot 1
					// here; the next loop then puts the two unplaced ones in slots 0 and 2, in
					// that order.
					this.greeks[greek.Position - 1] = greek;
				}
			}

			// The search resumes from the last filled slot, since earlier slots are already taken.
			int firstIndexOfAnEmptyGreek = 0;

			foreach(Greek greek in greeks)
			{
				if (greek.Position == 0)
				{
					// The returned slot is filled on the next line, so the following call skips it
					// and moves on. Slots before the returned index were already full when it was
					// found and stay full, so no gap behind it is missed.
					firstIndexOfAnEmptyGreek = this.firstIndexOfAnEmptyGreek(firstIndexOfAnEmptyGreek);
					this.greeks[firstIndexOfAnEmptyGreek] = greek;
				}
			}

			// Every slot must end up filled; a gap means positions were duplicated.
			for (int j=0; j<greeksLength; j++)
			{
				// A slot can stay null only when two placed figures shared a position, because the
				// unplaced figures fill exactly as many slots as there are left.
				if (this.greeks[j] == null)
				{
					throw new Exception("There is an empty position in the greeks array (j = '" + j.ToString() + "')");
				}
			}
		}

		#endregion ------------------------------------------------------------------------------------------------------

		#region METHODS -------------------------------------------------------------------------------------------------

		/// <summary>
		/// Returns currentIndex or the next null slot after it. Throws when none is left, and when
		/// the count is zero as soon as it is called.
		/// </summary>
		private int firstIndexOfAnEmptyGreek(int currentIndex)
		{
			// Guards the first read below; with an empty array any index is out of range, which is
			// the zero-count case noted above.
			if (   currentIndex < 0
				|| currentIndex >= greeks.Length)
			{
				throw new IndexOutOfRangeException();
			}
			if (greeks[currentIndex] == null)
			{
				return currentIndex;
			}
			else
			{
				// Starts just after currentIndex, since that slot was found to be taken.
				for (int i=currentIndex+1; i<greeksLength; i++)
				{
					if (greeks[i] == null)
					{
						return i;
					}
				}
			}
			throw new Exception("Unable to find the index of the next empty greek (overflow).");
		}

		#region Implemented Interfaces -----------------------------

		/// <summary>
		/// Current before the first MoveNext or after the end reads out of bounds and is turned
		/// into InvalidOperationException.
		/// </summary>
		public bool MoveNext()
		{
			// Has no upper clamp: calling it again after the end keeps raising index and returning
			// false, and Current keeps throwing.
			index++;

			return (index < greeksLength);
		}

		public void Reset()
		{
			// Only rewinds. The snapshot is not rebuilt, so changes made to the list since the
			// enumerator was created still do not show.
			index = -1;
		}

		#endregion

		#endregion ------------------------------------------------------------------------------------------------------

	}


	/// <summary>
	/// Holds both-period figures plus second- and first-synthetic forward and discount factors.
	/// Only nine are shown as figures, with fixed formats; the synthetic values are only kept in
	/// fields.
	/// </summary>
	public class GreeksEuropeanJellyRoll : GreeksReturned
	{
		#region FIELDS --------------------------------------------------------------------------------------------------

		/// <summary>
		/// Each field is set once in the constructor and exposed read-only. None is tied to its
		/// figure, so changing a figure's Value later leaves these fields as they were.
		/// </summary>
		private double premium;
		private double premiumPercent;
		private double repo1to2;
		private double rate1to2;
		private double dayCount1to2;
		private double discountFactorRepo1to2;
		private double discountFactorRate1to2;
		private double dividend;
		private double forwardSpread;
		private double forwardSecondSynthetic;
		private double discountFactorRepoSecondSynthetic;
		private double discountFactorRateSecondSynthetic;
		private double discountFactorRepoFirstSynthetic;

		#endregion ------------------------------------------------------------------------------------------------------

		#region PROPERTIES ----------------------------------------------------------------------------------------------

		internal double Premium
		{
			get { return premium; }
		}
		internal double PremiumPercent
		{
			get { return premiumPercent; }
		}
		internal double Repo1to2
		{
			get { return repo1to2; } 
		}
		public double Rate1to2
		{
			get { return rate1to2; } 
		}
		public double DayCount1to2
		{
			get { return dayCount1to2; } 
		}
		public double DiscountFactorRepo1to2
		{
			get { return discountFactorRepo1to2; } 
		}
		public double DiscountFactorRate1to2
		{
			get { return discountFactorRate1to2; } 
		}
		public double Dividend
		{
			get { return dividend; } 
		}
		public double ForwardSpread
		{
			get { return forwardSpread; } 
		}
		public double ForwardSecondSynthetic
		{
			get { return forwardSecondSynthetic; } 
		}
		public double DiscountFactorRepoSecondSynthetic
		{
			get { return discountFactorRepoSecondSynthetic; } 
		}
		public double DiscountFactorRateSecondSynthetic
		{
			get { return discountFactorRateSecondSynthetic; } 
		}
		public double DiscountFactorRepoFirstSynthetic
		{
			get { return discountFactorRepoFirstSynthetic; } 
		}

		#endregion ------------------------------------------------------------------------------------------------------

		#region CONSTRUCTOR ---------------------------------------------------------------------------------------------

		/// <summary>
		/// The parameter order differs from the display order: the rate discount factor is passed
		/// before the repo one, but the repo discount factor is shown first.
		/// </summary>
		public GreeksEuropeanJellyRoll(
				string headerOfTheFairValueGreek
			, string headerOfThePremiumGreek
			, double valueOfThePremiumGreek
			, string headerOfThePremiumPercentGreek
			, double valueOfThePremiumPercentGreek
			, string headerOfTheRepoGreek
			, double valueOfTheRepoGreek
			, string headerOfTheRateGreek
			, double valueOfTheRateGreek
			, string headerOfTheDayCountGreek
			, double valueOfTheDayCountGreek
			, string headerOfTheDiscountFactorRateGreek
			, double valueOfTheDiscountFactorRateGreek
			, string headerOfTheDiscountFactorRepoGreek
			, double valueOfTheDiscountFactorRepoGreek
			, string headerOfTheDividendGreek
			, double valueOfTheDividendGreek
			, string headerOfTheForwardSpreadGreek
			, double valueOfTheForwardSpreadGreek
			, string headerOfTheForward2
			, double valueOfTheForward2
			, string headerOfTheDiscountFactorRepo2
			, double valueOfTheDiscountFactorRepo2
			, string headerOfTheDiscountFactorRate2
			, double valueOfTheDiscountFactorRate2
			, string headerOfTheDiscountFactorRepo1
			, double valueOfTheDiscountFactorRepo1
			)
			: base(headerOfTheFairValueGreek)
		{
			this.premium                          = valueOfThePremiumGreek;
			this.premiumPercent                   = valueOfThePremiumPercentGreek;
			this.repo1to2                         = valueOfTheRepoGreek;
			this.rate1to2                         = valueOfTheRateGreek;
			this.dayCount1to2                     = valueOfTheDayCountGreek;
			this.discountFactorRepo1to2           = valueOfTheDiscountFactorRepoGreek;
			this.discountFactorRate1to2           = valueOfTheDiscountFactorRateGreek;
			this.dividend                         = valueOfTheDividendGreek;
			this.forwardSpread                    = valueOfTheForwardSpreadGreek;
			this.forwardSecondSynthetic           = valueOfTheForward2;
			this.discountFactorRepoSecondSynthetic = valueOfTheDiscountFactorRepo2;
			this.discountFactorRateSecondSynthetic = valueOfTheDiscountFactorRate2;
			this.discountFactorRepoFirstSynthetic  = valueOfTheDiscountFactorRepo1;

			// None of these participate in the sum product, so only fair value is totalled across
			// legs.
			Greek greekValueOfThePremium                   = new Greek(headerOfThePremiumGreek, valueOfThePremiumGreek, "0.00", false);
			Greek greekValueOfThePremiumPercent            = new Greek(headerOfThePremiumPercentGreek, valueOfThePremiumPercentGreek, "0.00", false);
			Greek greekValueOfTheSpread                    = new Greek(headerOfTheForwardSpreadGreek, valueOfTheForwardSpreadGreek, "0.00", false);
			Greek greekValueOfTheRepo                      = new Greek(headerOfTheRepoGreek, valueOfTheRepoGreek, "0.0000", false);
			Greek greekValueOfTheRate                      = new Greek(headerOfTheRateGreek, valueOfTheRateGreek, "0.0000", false);
			Greek greekValueOfTheDayCount                  = new Greek(headerOfTheDayCountGreek, valueOfTheDayCountGreek, "0", false);
			Greek greekValueOfTheDividend                  = new Greek(headerOfTheDividendGreek, valueOfTheDividendGreek, "0.00", false);
			Greek greekValueOfTheDiscountFactorRepo        = new Greek(headerOfTheDiscountFactorRepoGreek, valueOfTheDiscountFactorRepoGreek, "0.000000", false);
			Greek greekValueOfTheDiscountFactorRate        = new Greek(headerOfTheDiscountFactorRateGreek, valueOfTheDiscountFactorRateGreek, "0.000000", false);

			// All ten figures, fair value included, are unplaced, so they are enumerated in Add
			// order: fair value, premium, premium percent, spread, repo, rate, day count,
			// dividend, repo discount factor, rate discount factor.
			greeks.Add(greekValueOfThePremium);
			greeks.Add(greekValueOfThePremiumPercent);
			greeks.Add(greekValueOfTheSpread);
			greeks.Add(greekValueOfTheRepo);
			greeks.Add(greekValueOfTheRate);
			greeks.Add(greekValueOfTheDayCount);
			greeks.Add(greekValueOfTheDividend);
			greeks.Add(greekValueOfTheDiscountFactorRepo);
			greeks.Add(greekValueOfTheDiscountFactorRate);
		}

		#endregion ------------------------------------------------------------------------------------------------------
	}


	/// <summary>
	/// Like the jelly roll, without the second-leg figures; forward is shown in place of spread.
	/// </summary>
	public class GreeksEuropeanSynthetic : GreeksReturned
	{
		#region FIELDS --------------------------------------------------------------------------------------------------

		/// <summary>
		/// Set once from the constructor and exposed read-only; they are separate from the figures,
		/// so changing a figure's Value leaves them unchanged.
		/// </summary>
		private double premium;
		private double premiumPercent;
		private double repo;
		private double rate;
		private double dayCount;
		private double discountFactorRepo;
		private double discountFactorRate;
		private double dividend;
		private double forward;

		#endregion ------------------------------------------------------------------------------------------------------

		#region PROPERTIES ----------------------------------------------------------------------------------------------

		internal double Premium
		{
			get { return premium; }
		}
		internal double PremiumPercent
		{
			get { return premiumPercent; }
		}
		internal double Repo
		{
			get { return repo; } 
		}
		public double Rate
		{
			get { return rate; } 
		}
		public double DayCount
		{
			get { return dayCount; } 
		}
		public double DiscountFactorRepo
		{
			get { return discountFactorRepo; } 
		}
		public double DiscountFactorRate
		{
			get { return discountFactorRate; } 
		}
		public double Dividend
		{
			get { return dividend; } 
		}
		public double Forward
		{
			get { return forward; } 
		}

		#endregion ------------------------------------------------------------------------------------------------------

		#region CONSTRUCTOR ---------------------------------------------------------------------------------------------

		public GreeksEuropeanSynthetic(
				string headerOfTheFairValueGreek
			, string headerOfThePremiumGreek
			, double valueOfThePremiumGreek
			, string headerOfThePremiumPercentGreek
			, double valueOfThePremiumPercentGreek
			, string headerOfTheRepoGreek
			, double valueOfTheRepoGreek
			, string headerOfTheRateGreek
			, double valueOfTheRateGreek
			, string headerOfTheDayCountGreek
			, double valueOfTheDayCountGreek
			, string headerOfTheDiscountFactorRateGreek
			, double valueOfTheDiscountFactorRateGreek
			, string headerOfTheDiscountFactorRepoGreek
			, double valueOfTheDiscountFactorRepoGreek
			, string headerOfTheDividendGreek
			, double valueOfTheDividendGreek
			, string headerOfTheForwardGreek
			, double valueOfTheForwardGreek
			)
			: base(headerOfTheFairValueGreek)
		{
			this.premium               = valueOfThePremiumGreek;
			this.premiumPercent        = valueOfThePremiumPercentGreek;
			this.repo                  = valueOfTheRepoGreek;
			this.rate                  = valueOfTheRateGreek;
			this.dayCount              = valueOfTheDayCountGreek;
			this.discountFactorRepo    = valueOfTheDiscountFactorRepoGreek;
			this.discountFactorRate    = valueOfTheDiscountFactorRateGreek;
			this.dividend              = valueOfTheDividendGreek;
			this.forward               = valueOfTheForwardGreek;

			// Insertion order here sets display order, since no position is given.
			Greek greekValueOfThePremium            = new Greek(headerOfThePremiumGreek, valueOfThePremiumGreek, "0.00", false);
			Greek greekValueOfThePremiumPercent     = new Greek(headerOfThePremiumPercentGreek, valueOfThePremiumPercentGreek, "0.00", false);
			Greek greekValueOfTheForward            = new Greek(headerOfTheForwardGreek, valueOfTheForwardGreek, "0.00", false);
			Greek greekValueOfTheRepo               = new Greek(headerOfTheRepoGreek, valueOfTheRepoGreek, "0.0000", false);
			Greek greekValueOfTheRate               = new Greek(headerOfTheRateGreek, valueOfTheRateGreek, "0.0000", false);
			Greek greekValueOfTheDayCount           = new Greek(headerOfTheDayCountGreek, valueOfTheDayCountGreek, "0", false);
			Greek greekValueOfTheDividend           = new Greek(headerOfTheDividendGreek, valueOfTheDividendGreek, "0.00", false);
			Greek greekValueOfTheDiscountFactorRepo = new Greek(headerOfTheDiscountFactorRepoGreek, valueOfTheDiscountFactorRepoGreek, "0.000000", false);
			Greek greekValueOfTheDiscountFactorRate = new Greek(headerOfTheDiscountFactorRateGreek, valueOfTheDiscountFactorRateGreek, "0.000000", false);

			// Enumerated as fair value, premium, premium percent, forward, repo, rate, day count,
			// dividend, repo discount factor, rate discount factor.
			greeks.Add(greekValueOfThePremium);
			greeks.Add(greekValueOfThePremiumPercent);
			greeks.Add(greekValueOfTheForward);
			greeks.Add(greekValueOfTheRepo);
			greeks.Add(greekValueOfTheRate);
			greeks.Add(greekValueOfTheDayCount);
			greeks.Add(greekValueOfTheDividend);
			greeks.Add(greekValueOfTheDiscountFactorRepo);
			greeks.Add(greekValueOfTheDiscountFactorRate);
		}

		#endregion ------------------------------------------------------------------------------------------------------
	}


	/// <summary>
	/// Starts with no figures at all, not even fair value, and has no SetFairValue; every figure
	/// comes in through the public Add overloads.
	/// </summary>
	public class GreeksGeneric : Greeks
	{
		#region FIELDS --------------------------------------------------------------------------------------------------



		#endregion ------------------------------------------------------------------------------------------------------

		#region PROPERTIES ----------------------------------------------------------------------------------------------



		#endregion ------------------------------------------------------------------------------------------------------

		#region CONSTRUCTOR ---------------------------------------------------------------------------------------------

		public GreeksGeneric()
		{
		}

		#endregion ------------------------------------------------------------------------------------------------------
	}


	/// <summary>
	/// Always puts the fair-value figure first, at NaN until SetFairValue is called.
	/// </summary>
	public class GreeksReturned : Greeks
	{
		#region FIELDS --------------------------------------------------------------------------------------------------

		#endregion ------------------------------------------------------------------------------------------------------

		#region PROPERTIES ----------------------------------------------------------------------------------------------



		#endregion ------------------------------------------------------------------------------------------------------

		#region CONSTRUCTOR ---------------------------------------------------------------------------------------------

		/// <summary>
		/// Runs before any subclass constructor body, so fair value is at list index 0 before any
		/// other figure is appended.
		/// </summary>
		public GreeksReturned(
			string headerOfTheFairValueGreek
			)
		{
			// It participates in the sum product, so if legs are totalled before SetFairValue, the
			// total becomes NaN: 0 + NaN × multiplier is NaN, and every later addition stays NaN.
			Greek greekValueOfTheFairValue         = new Greek(headerOfTheFairValueGreek, double.NaN, "0.00", true);

			greeks.Add(greekValueOfTheFairValue);
		}

		#endregion ------------------------------------------------------------------------------------------------------

		#region METHODS -------------------------------------------------------------------------------------------------

		#region Internals -------------------------------------------

		/// <summary>
		/// Relies on fair value being first in the list, which holds as long as no subclass removes
		/// or reorders it.
		/// </summary>
		internal void SetFairValue(double fairValue)
		{
			// this[0] is the insertion-order indexer, so it reaches fair value even when positions
			// put that figure somewhere else in the enumeration.
			this[0].Value = fairValue;
		}

		#endregion

		#endregion ------------------------------------------------------------------------------------------------------
	}


	/// <summary>
	/// The Price setter looks for the literal name "Price", as in GreeksDeltaOne.
	/// </summary>
	public class GreeksReturningPrice : GreeksReturned
	{
		#region FIELDS --------------------------------------------------------------------------------------------------

		/// <summary>
		/// Kept in step with the "Price" figure only through the setter below; it starts at the
		/// constructor's price value.
		/// </summary>
		private double price;

		#endregion ------------------------------------------------------------------------------------------------------

		#region PROPERTIES ----------------------------------------------------------------------------------------------

		public double Price
		{
			get { return price; } 
			set
			{
				this.price = value;

				// First exact, case-sensitive match in insertion order; the loop stops there, so a
				// second "Price" figure keeps its old value.
				foreach (Greek greek in greeks)
				{
					if (greek.Name == "Price")
					{
						greek.Value = value;
						break;
					}
				}
			}
		}

		#endregion ------------------------------------------------------------------------------------------------------

		#region CONSTRUCTOR ---------------------------------------------------------------------------------------------

		public GreeksReturningPrice(
				string headerOfTheFairValueGreek
			, string headerOfThePriceGreek
			, double valueOfThePriceGreek
			, string formatOfThePriceGreek
			, bool participatesToSumproduct
			)
			: base(headerOfTheFairValueGreek)
		{
			this.price = valueOfThePriceGreek;
			// Unplaced, so it is enumerated right after fair value. If headerOfThePriceGreek is
			// not "Price", the setter above never finds this figure and only the field changes.
			Greek greekPrice = new Greek(headerOfThePriceGreek, valueOfThePriceGreek, formatOfThePriceGreek, participatesToSumproduct);

			greeks.Add(greekPrice);
		}

		#endregion ------------------------------------------------------------------------------------------------------
	}


	/// <summary>
	/// Volatility is shown with one decimal; none of the three participate in the sum product.
	/// </summary>
	public class GreeksOptionVanilla : GreeksReturned
	{
		#region FIELDS --------------------------------------------------------------------------------------------------

		/// <summary>
		/// Copies of the constructor inputs with getters only; they are not linked to the figures
		/// built below.
		/// </summary>
		private double volatility;
		private double premium;
		private double premiumPercent;

		#endregion ------------------------------------------------------------------------------------------------------

		#region PROPERTIES ----------------------------------------------------------------------------------------------

		internal double Volatility
		{
			get { return volatility; }
		}
		internal double Premium
		{
			get { return premium; }
		}
		internal double PremiumPercent
		{
			get { return premiumPercent; }
		}

		#endregion ------------------------------------------------------------------------------------------------------

		#region CONSTRUCTOR ---------------------------------------------------------------------------------------------

		public GreeksOptionVanilla(
				string headerOfTheFairValueGreek
			, string headerOfTheVolatilityGreek
			, double valueOfTheVolatilityGreek
			, string headerOfThePremiumGreek
			, double valueOfThePremiumGreek
			, string headerOfThePremiumPercentGreek
			, double valueOfThePremiumPercentGreek
			)
			: base(headerOfTheFairValueGreek)
		{
			this.volatility             = valueOfTheVolatilityGreek;
			this.premium                = valueOfThePremiumGreek;
			this.premiumPercent         = valueOfThePremiumPercentGreek;

			// Enumerated as fair value, volatility, premium, premium percent, since none of the
			// four has a position.
			Greek greekValueOfTheVolatility        = new Greek(headerOfTheVolatilityGreek, valueOfTheVolatilityGreek, "0.0", false);
			Greek greekValueOfThePremium           = new Greek(headerOfThePremiumGreek, valueOfThePremiumGreek, "0.00", false);
			Greek greekValueOfThePremiumPercent    = new Greek(headerOfThePremiumPercentGreek, valueOfThePremiumPercentGreek, "0.00", false);

			greeks.Add(greekValueOfTheVolatility);
			greeks.Add(greekValueOfThePremium);
			greeks.Add(greekValueOfThePremiumPercent);
		}

		#endregion ------------------------------------------------------------------------------------------------------
	}
}
