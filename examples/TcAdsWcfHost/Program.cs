using System;
using System.Configuration;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using TwinCAT.Ads;
using TwinCAT.Ads.Wcf;

namespace TcAdsWcfHost
{
    /// <summary>
    /// Hosts TcAdsService: the simplex contract over basic HTTP, the duplex contract over net.tcp and
    /// the client access policy at the root of the HTTP port, over the in-process ADS devices seeded
    /// from the file that the settings name. Enter stops it.
    /// </summary>
    public static class Program
    {
        private static void Main()
        {
            System.Collections.Specialized.NameValueCollection settings = ConfigurationManager.AppSettings;
            AmsRouter.LoadSeedFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings["SeedFile"]));
            ServiceHostBase[] hosts = Open(settings["Host"], int.Parse(settings["HttpPort"]), int.Parse(settings["TcpPort"]));
            foreach (ServiceHostBase host in hosts)
                foreach (System.ServiceModel.Description.ServiceEndpoint endpoint in host.Description.Endpoints)
                    Console.WriteLine(endpoint.Contract.Name + " at " + endpoint.Address.Uri);
            Console.WriteLine("Press Enter to stop.");
            Console.ReadLine();
            foreach (ServiceHostBase host in hosts)
                host.Close();
        }

        /// <summary>
        /// Opens the service at http://host:httpPort/TcAdsService (simplex) and
        /// net.tcp://host:tcpPort/TcAdsService (duplex), and the policy at http://host:httpPort/.
        /// </summary>
        public static ServiceHostBase[] Open(string host, int httpPort, int tcpPort)
        {
            ServiceHost service = new ServiceHost(typeof(TcAdsService),
                                                  new Uri("http://" + host + ":" + httpPort + "/TcAdsService"),
                                                  new Uri("net.tcp://" + host + ":" + tcpPort + "/TcAdsService"));
            service.AddServiceEndpoint("TwinCAT.Ads.Wcf.ITcAdsServiceSimplex", new BasicHttpBinding(), "");
            service.AddServiceEndpoint("TwinCAT.Ads.Wcf.ITcAdsServiceDuplex", new NetTcpBinding(SecurityMode.None), "");
            // The service's own IServiceBehavior installs its IErrorHandler (ADS errors as typed faults).
            service.Description.Behaviors.Add(new TcAdsService());
            service.Open();
            WebServiceHost policy = new WebServiceHost(typeof(ClientAccessPolicyProvider), new Uri("http://" + host + ":" + httpPort + "/"));
            policy.Open();
            return new ServiceHostBase[] { service, policy };
        }
    }
}
