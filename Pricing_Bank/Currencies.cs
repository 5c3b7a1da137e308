/*
 * Currencies hands out one Currency per code, creating and storing it in a sorted list on first
 * lookup; each Currency keeps its code, an object that Refresh replaces, and a discount factor
 * based on days to expiry.
 */
using System;
using System.Collections;

namespace Pricing_Bank
{
	/// <summary>
	/// One instance per currency.
	/// </summary>
	class Currency
	{
		internal readonly string Code;

		private object yieldCurveInterestRates;
		internal object YieldCurveInterestRates {get{return this.yieldCurveInterestRates;}}
		
		internal Currency(string currencyCode)
		{
			this.Code = currencyCode;
			Refresh();
		}
		internal void Refresh()
		{
			this.yieldCurveInterestRates = new object();
		}
		internal double DiscountFactor(DateTime expiryDate)
		{
			double expiryDay = expiryDate.ToOADate();
			double today = DateTime.Today.ToOADate();
			// The exponent is expiry minus today in days, so an expiry of today gives 1 and a past
			// expiry gives a factor above 1.
			return 1/Math.Pow(1.0001111111111111111111111111111, (expiryDay-today));
		}
	}

	class Currencies
	{
		private SortedList currencies = new SortedList();

		internal Currencies(){}
		internal Currency this[string currencyCode]
		{
			get
			{
				// Lookup never returns null, and this check keeps Add from throwing on a duplicate
				// key.
				if (this.currencies.ContainsKey(currencyCode)) return (Currency)this.currencies[currencyCode];
				Currency currency = new Currency(currencyCode);
				this.currencies.Add(currencyCode, currency);
				return currency;
			}
		}
		internal void Clear()
		{
			this.currencies.Clear();
		}

		internal void Remove(string currencyCode)
		{
			this.currencies.Remove(currencyCode);
		}
	}
}
