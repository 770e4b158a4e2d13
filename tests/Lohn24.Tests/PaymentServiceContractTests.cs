using System;
using System.ServiceModel;
using BELDALIO.ServicePaypal;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // The payment contract as a caller uses it: a channel over HTTP and one operation, against the
    // payment service's stand-in that .ci/run starts (PAYMENT_SERVICE names its address).
    public class PaymentServiceContractTests
    {
        [Fact]
        public void AChannelOnTheContractCallsAnOperationAndGetsItsResponse()
        {
            string address = Environment.GetEnvironmentVariable("PAYMENT_SERVICE") ?? "http://localhost:8733/";
            var factory = new ChannelFactory<PayPalAPIAAInterface>(new BasicHttpBinding(), new EndpointAddress(address));
            PayPalAPIAAInterface service = factory.CreateChannel();

            GetAuthDetailsResponse response = service.GetAuthDetails(new GetAuthDetailsRequest());

            Assert.NotNull(response);
            ((IClientChannel)service).Close();
            factory.Close();
        }
    }
}
