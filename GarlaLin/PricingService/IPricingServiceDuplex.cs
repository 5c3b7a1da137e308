/*
 * Declares a WCF duplex contract with required sessions: the client calls IPricingServiceDuplex
 * and the service answers through IPricingServiceDuplexCallback on that session. One-way calls
 * like ComputeDerivatives return nothing, so results and errors arrive later as callbacks.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace GarlaLin.PricingService
{
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IPricingServiceDuplexCallback))]
    internal interface IPricingServiceDuplex
    {
        [OperationContract(IsOneWay = true)]
        void ComputeDerivatives(string xmlPricingRequest);

        [OperationContract(IsOneWay = false)]
        string[] GetPricingCommandList();

        [OperationContract(IsOneWay = false)]
        bool Ping();

        [OperationContract(IsOneWay = false)]
        bool Subscribe();

        [OperationContract(IsOneWay = true)]
        void UnSubscribe();

        [OperationContract(IsOneWay = true)]
        void Kill();

        [OperationContract(IsOneWay = true)]
        void CustomCommand(string xmlPricingRequest, string pricingCommand);

        [OperationContract(IsOneWay = true)]
        void SetConfigurationParameters(Dictionary<string, string> parameters);

        /// <summary>
        /// Without IsOneWay the operation is request-reply, so Connect waits for the service's
        /// bool.
        /// </summary>
        [OperationContract]
        bool Connect();

        [OperationContract(IsOneWay = true)]
        void Disconnect();
    }

    /// <summary>
    /// Every callback is one-way, so the service does not wait for the client to handle it.
    /// </summary>
    internal interface IPricingServiceDuplexCallback
    {
        [OperationContract(IsOneWay = true)]
        void ComputeDerivativesResult(string xmlPricingResult);

        [OperationContract(IsOneWay = true)]
        void ComputeDerivativesError(string xmlPricingError);

        [OperationContract(IsOneWay = true)]
        void MarketDataChange(string xmlMarketDataChange);
        
        [OperationContract(IsOneWay = true)]
        void Message(string xmlMessage);

        [OperationContract(IsOneWay = true)]
        void Acknowledge(string xmlData);
    }
}
