using System;
using System.ServiceModel;
using BELDALIO.ServicePaypal;

// The caller's part: a channel on the contract, one operation, and what came back.
static class Program
{
    static void Main(string[] args)
    {
        var factory = new ChannelFactory<PayPalAPIAAInterface>(new BasicHttpBinding(), new EndpointAddress(args[0]));
        PayPalAPIAAInterface service = factory.CreateChannel();
        DoVoidResponse response = service.DoVoid(new DoVoidRequest());
        Console.WriteLine("DoVoid answered: " + (response == null ? "no response" : response.GetType().Name));
        ((IClientChannel)service).Close();
        factory.Close();
    }
}
