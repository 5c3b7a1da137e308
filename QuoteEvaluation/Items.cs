namespace QuoteEvaluation
{
	/// <summary>
	/// Items class provides an indexer for the Item class.
	/// Use it like a dictionary.
	/// ItemsClass["getitemsbyname"];
	/// where getitemsbyname is the string of the name of the item to return.
	/// </summary>

	public class Items : System.Collections.IEnumerable
	{
		protected System.Collections.ArrayList items;

		public Items()
		{
			items = new System.Collections.ArrayList();
		}

		public Items(string name, double value, string format)
		{
			items = new System.Collections.ArrayList();
			items.Add(new Item(name, value, format));
		}

		
		public Item this[string Name]
		{
			get
			{
				foreach(Item item in items)
				{
					// With duplicate names, the earliest added item wins.
					if (item.Name == Name)
					{
						return item;
					}
				}
				// An unknown name returns null rather than throwing, so callers must check.
				return null;
			}
		}

		/// <summary>
		/// Duplicate names are accepted, but the indexer never reaches the later ones.
		/// </summary>
		public void Add(string name, double value, string format)
		{
			items.Add(new Item(name, value, format));
		}

		#region IEnumerable Members

		public System.Collections.IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		#endregion
	}
}
