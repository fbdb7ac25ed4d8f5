/*
 * Sends requests to the real service process shared through ServiceFixture. The checks cover a
 * ping, five licensing actions that must come back 403 with a given error code and a non-empty
 * description, a malformed id, a forced port, and the exit when no client runs. Tests in the
 * collection run one at a time.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace Service.Tests;

[Collection(nameof(ServiceCollection))]
public class LicensingApiTests(ServiceFixture fixture) : IClassFixture<ServiceFixture>
{
    private const string SessionId = "3f2504e0-4f89-11d3-9a0c-0305e82c3301";

    [Fact]
    public async Task Ping()
    {
        Assert.Equal("Ok", await fixture.Service.Client.GetStringAsync("RalnonorLicensingApi/Ping"));
    }

    /// <summary>The licence server stand-in refuses everything; the controller answers 403.</summary>
    [Theory]
    [InlineData("Login?userName=user&fingerprint=" + SessionId, "\"password\"", "PF01")]
    [InlineData("ActivateProductKey?userName=user&productKey=KEY", "\"password\"", "PF01")]
    [InlineData("GetSession?sessionId=" + SessionId, null, "PF1000")]
    [InlineData("GetLicenseInfo?sessionId=" + SessionId, null, "PF1000")]
    [InlineData("ActivateProductKeyBySessionId?sessionId=" + SessionId + "&productKey=KEY", null, "PF1000")]
    public async Task RefusedByLicenceServer(string action, string body, string errorCode)
    {
        // Login and ActivateProductKey take the password as a JSON string body. The session
        // actions send no content at all.
        var response = await fixture.Service.Client.PostAsync("RalnonorLicensingApi/" + action, body == null ? null : new StringContent(body, Encoding.UTF8, "application/json"));

        Assert.Equal(HttpStatusCode.Forbidden, response.StatusCode);
        var error = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        Assert.Equal(errorCode, error.GetProperty("errorCode").GetString());
        Assert.False(string.IsNullOrEmpty(error.GetProperty("errorDescription").GetString()));
    }

    [Fact]
    public async Task MalformedGuidIsBadRequest()
    {
        var response = await fixture.Service.Client.PostAsync("RalnonorLicensingApi/GetSession?sessionId=not-a-guid", null);

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
    }

    [Fact]
    public async Task ForcePortBindsThatPort()
    {
        // Binding to port 0 lets the system pick a free port. Stopping the listener releases it,
        // so the service can claim it through --forcePort.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();

        using var service = new ServiceProcess("--forcePort", port.ToString());

        Assert.Equal(port, service.Port);
        Assert.Equal("Ok", await service.Client.GetStringAsync("RalnonorLicensingApi/Ping"));
    }
}

[Collection(nameof(ServiceCollection))]
public class ClientMonitorTests
{
    [Fact]
    public void ExitsWithMinusOneWithoutClient()
    {
        using var service = new ServiceProcess();

        Assert.True(service.Process.WaitForExit(TimeSpan.FromSeconds(10)));
        // Casting to sbyte maps a low byte of 255 to -1, so the check holds whether the exit
        // status is reported as 255 or -1.
        Assert.Equal(-1, (sbyte)service.Process.ExitCode);
    }
}
