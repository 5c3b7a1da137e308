/*
 * Declares a pricing service whose start, stop, status and configuration calls are scoped to an
 * entity and addressee code pair, while ComputeDerivative and Refresh return result strings.
 */
using System.Collections.Specialized;

namespace Norrizo.PricingService
{
    public interface IPricingService
    {
        string ComputeDerivative(string xmlPricingRequest);

        void Start(string entityCode, string addresseeCode);

        void Stop(string entityCode, string addresseeCode);

        bool IsStarted(string entityCode, string addresseeCode);

        void SetConfigurationParameters(NameValueCollection nameValueCollection, string entityCode, string addresseeCode);

        string[] GetPricingCommandList();

        string Refresh(string xmlPricingRequest, string pricingCommand);

        void Kill();
	}
}
