/*
 * Entry point. ServiceBase.Run hosts MyDocsService as a Windows service and blocks until it stops.
 */
using System.ServiceProcess;

namespace MyDocsPrinterService
{
    static class Program
    {
        static void Main()
        {
            ServiceBase.Run(new MyDocsService());
        }
    }
}
