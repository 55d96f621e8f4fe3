/*
 * Extends the plugin contract with a way to hand the plugin a domain data set.
 */
using Syrofen.Domain;

namespace Syrofen.DataIntegration
{
    public interface IInProcessPluginDataExchanger : IPluginDataExchanger
    {
        void SetDomainDataSet(IDomainDataSet domainDataSet);
    }
}
