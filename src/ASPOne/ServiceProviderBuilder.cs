using BRIDATO.DiaClient.Metier;
using Microsoft.Extensions.DependencyInjection;

namespace NordaVex.ASPOne
{
    /// <summary>
    /// The container from which ACDWSAspOne takes its filing-service client.
    /// </summary>
    public static class ServiceProviderBuilder
    {
        public static ServiceProvider Build()
        {
            ServiceCollection services = new ServiceCollection();
            services.AddTransient<BRIDATOMetierWSAspOne>();
            return services.BuildServiceProvider();
        }
    }
}
