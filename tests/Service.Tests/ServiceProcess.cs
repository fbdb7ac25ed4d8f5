using System.Diagnostics;
using System.Text.Json;

namespace Service.Tests;

/// <summary>
/// The built program, started as the desktop client starts it (stand-in libraries on
/// LD_LIBRARY_PATH), with the port it prints on standard output.
/// </summary>
public sealed class ServiceProcess : IDisposable
{
    public static readonly string RepositoryRoot = FindRepositoryRoot();

    public ServiceProcess(params string[] args)
    {
        // This test's output folder is tests/Service.Tests/bin/<Configuration>/<TargetFramework>.
        var output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/'));
        var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
        info.ArgumentList.Add(Path.Combine(RepositoryRoot, "004_RalnonorPublicAPILocalService", "bin", output.Parent!.Name, output.Name, "Ralnonor.PublicAPI.Local.Service.dll"));
        foreach (var arg in args) info.ArgumentList.Add(arg);
        info.Environment["LD_LIBRARY_PATH"] = Path.Combine(RepositoryRoot, "stubs", "bin");
        Process = Process.Start(info)!;
        Port = JsonDocument.Parse(Process.StandardOutput.ReadLine()!).RootElement.GetProperty("portNumber").GetInt32();
        Client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{Port}/") };
    }

    public Process Process { get; }
    public int Port { get; }
    public HttpClient Client { get; }

    /// <summary>The desktop client's stand-in, stubs/OBTEREL, which the service watches for.</summary>
    public static Process StartClient() => Process.Start(Path.Combine(RepositoryRoot, "stubs", "OBTEREL"))!;

    public void Dispose()
    {
        Client.Dispose();
        Process.Kill(true);
        Process.Dispose();
    }

    private static string FindRepositoryRoot()
    {
        var directory = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(directory.FullName, "Ralnonor.slnx"))) directory = directory.Parent!;
        return directory.FullName;
    }
}

/// <summary>
/// One service for a test class, with the client stand-in running while it lives.
/// </summary>
public sealed class ServiceFixture : IDisposable
{
    private readonly Process client = ServiceProcess.StartClient();

    public ServiceProcess Service { get; } = new();

    public void Dispose()
    {
        Service.Dispose();
        client.Kill(true);
        client.Dispose();
    }
}

/// <summary>
/// Tests that start the service run one after the other: the test of a service without a client
/// needs the client stand-in stopped.
/// </summary>
[CollectionDefinition(nameof(ServiceCollection), DisableParallelization = true)]
public class ServiceCollection;
