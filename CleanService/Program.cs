namespace CleanService
{
    using System.ServiceProcess;

    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        private static void Main()
        {
            var ServicesToRun = new ServiceBase[] 
            { 
                new CleanService() 
            };
            // Blocks until the service stops; the process must be started by the service
            // controller.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
