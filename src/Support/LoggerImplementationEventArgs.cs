/*
 * Lets an OnBeforeInstantiateActionLogger handler hand the driver a ready logger implementation
 * and say whether the driver should close it when the exchange ends.
 */
using System;

namespace Syrofen.DataIntegration.Support
{
    //*************************************************************************
    //  Type: LoggerImplementationEventArgs
    //*************************************************************************
    public class LoggerImplementationEventArgs : EventArgs
    {
        //*********************************************************************
        //  Constructor: LoggerImplementationEventArgs()
        //*********************************************************************
        public LoggerImplementationEventArgs()
        {
            // Defaults to false, so a supplied Logger stays open after DoDataExchange unless the
            // handler opts in. The value is ignored when Logger is left null.
            ShouldCloseLogger = false;
        }

        //*********************************************************************
        //  Property: Logger
        //
        //  Gets or sets Logger.
        //*********************************************************************
        public Syrofen.Support.OOP.Logging.ILoggerImplementation Logger { get; set; }

        //*********************************************************************
        //  Property: ShouldCloseLogger
        //
        //  Gets or sets ShouldCloseLogger.
        //*********************************************************************
        public bool ShouldCloseLogger { get; set; }


    }
}
