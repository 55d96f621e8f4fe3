/*
 * Defines a data exchanger plugin; the context object returned by NewDataExchangeContext is what
 * BeforeDoDataExchange and DoDataExchange receive.
 */
using System;
using Syrofen.Support.OOP.Logging;

namespace Syrofen.DataIntegration
{
    public interface IPluginDataExchanger
    {
        void SetActionLogger(ActionLogger logger);

        object NewDataExchangeContext(string[] arguments);

        bool BeforeDoDataExchange(object dataExchangeContext);

        bool DoDataExchange(object dataExchangeContext);

        string DataExchangerTitle { get; }

        Version DataExchangerVersion { get; }

        string DataExchangerCopyright { get; }
    }
}
