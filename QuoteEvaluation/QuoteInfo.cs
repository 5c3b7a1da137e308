using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Identifies the quote, read from the attributes of the QuoteEvaluationReply element.
	/// </summary>
	public class QuoteInfo
	{
		private const string xqlQuoteId = "@QuoteId";

		private string quoteId;
		internal string QuoteId { get { return this.quoteId; } }

		internal QuoteInfo(XmlNode xmlNodeQuoteEvaluationReply)
		{
			this.quoteId = XmlToolBox.ExtractString(xmlNodeQuoteEvaluationReply, QuoteInfo.xqlQuoteId);
		}
	}
}
