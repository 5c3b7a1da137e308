/*
 * Holds one name, a numeric value and a format string, all fixed by the internal constructor and
 * exposed through read-only internal properties.
 */
namespace QuoteEvaluation
{
	public class Item
	{
		#region FIELDS --------------------------------------------------------------------------------------------------

		/// <summary>
		/// The fields are protected, so a derived type can change them directly even though the
		/// properties have no setters.
		/// </summary>
		protected string name;
		protected double value;
		/// <summary>
		/// Stored as given; nothing here applies it to value.
		/// </summary>
		protected string format;


		#endregion ------------------------------------------------------------------------------------------------------

		#region PROPERTIES ----------------------------------------------------------------------------------------------

		internal string Name						
		{
			get { return name; }
		}
		internal double Value
		{
			get { return value; } 
		}
		internal string Format
		{
			get { return format; } 
		}

		#endregion ------------------------------------------------------------------------------------------------------

		#region CONSTRUCTOR ---------------------------------------------------------------------------------------------

		internal Item(string name, double value, string format)
		{
			this.name = name;
			this.value = value;
			this.format = format;
		}

		#endregion ------------------------------------------------------------------------------------------------------
	}
}
