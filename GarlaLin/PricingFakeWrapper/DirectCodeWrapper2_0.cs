namespace GarlaLin.PricingFakeWrapper
{
    /// <summary>
    /// Evaluates a quote request document with the given financial toolbox and returns the reply document.
    /// </summary>
    public class DirectCodeWrapper2_0
    {
        public DirectCodeWrapper2_0()
        {
        }

        public System.Xml.XmlDocument quoteEvaluationReply(System.Xml.XmlDocument quoteEvaluationRequestXmlDocument, QuoteEvaluation.FinancialToolBox financialToolBox)
        {
            // A new Quote is built from the request on every call, so no evaluation state carries
            // over from one request to the next.
            QuoteEvaluation.Quote quote = QuoteEvaluation.Quote.New(quoteEvaluationRequestXmlDocument);
            quote.EvaluationReply(financialToolBox);
            // Read only after EvaluationReply has run, so the reply holds the result computed with
            // the given toolbox.
            return quote.XmlDocumentQuoteEvaluationReply;
        }
    }
}
