/*
 * Starts the driver from the command line: the arguments are checked first, and the data exchange
 * runs only when they are valid.
 */
using System;

namespace Syrofen.DataIntegration
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            DataIntegrationDriver dataIntegrationDriver = new DataIntegrationDriver(args);

            string message;
            bool shouldDisplayHelp;
            if (!dataIntegrationDriver.ValidateArguments(out message, out shouldDisplayHelp))
            {
                Console.WriteLine(message);
                return;
            }

            dataIntegrationDriver.DoDataExchange();
        }
    }
}
