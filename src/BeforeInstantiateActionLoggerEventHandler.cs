/*
 * Defines a handler type that takes the sender and logger-implementation event arguments.
 */
using Syrofen.DataIntegration.Support;

namespace Syrofen.DataIntegration
{
    public delegate void BeforeInstantiateActionLoggerEventHandler(object sender, LoggerImplementationEventArgs e);
}
