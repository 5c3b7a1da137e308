/*
 * Defines a pricer connection whose forward calls pass requests on and return string replies, plus
 * a callback through which it reports messages, reads named parameters and shows connection
 * status.
 */
using System;

namespace GarlaLin.Communication
{
    internal interface IPricerCommunication : IDisposable
    {
        void  SetCallback(IPricerCommunicationCallback cb);

        void Init();
        
        void Clean();

        string ForwardComputeDerivatives(string xmlPricingRequest);

        string[] ForwardGetPricingCommandList();

        string ForwardCustomCommand(string xmlPricingRequest, string pricingCommand);
    }

    public interface IPricerCommunicationCallback
    {
        void PricerMessageReceived(string xmlMessage);

        bool GetParameter(string paramName, out string paramValue);

        void DisplayConnectionStatus(string message);
    }
}
