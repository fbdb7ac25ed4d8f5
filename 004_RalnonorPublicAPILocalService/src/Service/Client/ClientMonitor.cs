/*
 * Watchdog that ends the service once no process named OBTEREL or MELRAREL is running, checking
 * every two seconds after an initial two-second delay.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Ralnonor.PublicAPI.Local.Service.Service.Client;

public class ClientMonitor
{
    public void Start()
    {
        try
        {
            // The catch only covers failures to schedule the task; exceptions raised inside the
            // loop stay in the discarded task.
            Task.Run(StartNoTryCatchAsync);
        }
        catch (Exception)
        {
        }
    }

    private async Task StartNoTryCatchAsync()
    {
        bool firstCheck = true;

        await Task.Delay(2000);

        while (IsClientProcessFound(firstCheck))
        {
            firstCheck = false;
            await Task.Delay(2000);
        }

        // Exit code -1 terminates the whole process, web host included.
        Environment.Exit(-1);
    }

    private static bool IsClientProcessFound(bool firstCheck)
    {
        Process[] processesOBTEREL = Process.GetProcessesByName("OBTEREL");

        Process[] processesMELRAREL = Process.GetProcessesByName("MELRAREL");

        return processesOBTEREL.Length != 0 || processesMELRAREL.Length != 0;
    }

    private static void PrintProcesses(Process[] processes, string name)
    {
    }
}
