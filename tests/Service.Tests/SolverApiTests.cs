/*
 * Drives the solver API of the running service over HTTP with data-driven cases. Send turns a
 * method-and-action string into a request under the API's base route. AssertAnswer expects either
 * 403 with a given error code or 200 with an empty body. In the cases, actions carrying the
 * sessionId query expect PF04 and those without it expect PF03. The class-wide ServiceFixture
 * supplies the client.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using Domain.Dto;
using Domain.Json;

namespace Service.Tests;

/// <summary>
/// The solver API through the running program: the engine stand-in serves no session (403 PF04 for
/// a session id, PF03 without one), and every action passes the engine's answer on.
/// </summary>
[Collection(nameof(ServiceCollection))]
public class SolverApiTests(ServiceFixture fixture) : IClassFixture<ServiceFixture>
{
    /// <summary>
    /// S and G are complete query parameters. Id begins with "=", so it is appended straight after
    /// a parameter name, as in "historyId" + Id.
    /// </summary>
    private const string S = "sessionId=3f2504e0-4f89-11d3-9a0c-0305e82c3301";
    private const string G = "guid=0f8fad5b-d9cb-469f-a165-70867728950e";
    private const string Id = "=6ba7b810-9dad-11d1-80b4-00c04fd430c8";

    /// <summary>Sends "METHOD Action?query" to /RalnonorApi/ with an optional JSON body.</summary>
    private async Task<HttpResponseMessage> Send(string request, string body)
    {
        // Any text after a second space would be dropped, so no query string here contains a
        // space.
        var parts = request.Split(' ');
        var message = new HttpRequestMessage(new HttpMethod(parts[0]), "RalnonorApi/" + parts[1]);
        // A null body sends no content at all, not an empty JSON document.
        if (body != null) message.Content = new StringContent(body, Encoding.UTF8, "application/json");
        return await fixture.Service.Client.SendAsync(message);
    }

    /// <summary>403 with the engine's error code, or 200 with an empty body when errorCode is null.</summary>
    private async Task AssertAnswer(string request, string body, string errorCode)
    {
        var response = await Send(request, body);
        var content = await response.Content.ReadAsStringAsync();

        // The error body is read as JSON, so a 403 with a non-JSON body fails at Parse rather than
        // at the comparison.
        Assert.Equal(errorCode == null ? HttpStatusCode.OK : HttpStatusCode.Forbidden, response.StatusCode);
        if (errorCode == null) Assert.Empty(content);
        else Assert.Equal(errorCode, JsonDocument.Parse(content).RootElement.GetProperty("errorCode").GetString());
    }

    [Theory]
    [InlineData("GET Ping", "Ok")]
    [InlineData("GET GetConfiguration", "{}")]
    [InlineData("GET GetAllNetworks", "[]")]
    public async Task EngineInfo(string request, string expected)
    {
        var response = await Send(request, null);

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        // The body is compared as raw text. Ping must answer Ok without quotes, and the other two
        // must be exactly an empty JSON object and an empty JSON array.
        Assert.Equal(expected, await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public Task BuildStructureTree() => AssertAnswer("POST BuildStructureTree?flopOnly=true&" + S,
        new SolverTaskDto { Flop = "AsKd7c", Stacks = 100, IPRange = "AA", OOPRange = "KK" }.ToJson(), "PF04");

    [Theory]
    [InlineData("POST Calculate?counter=1&" + S, "{\"task\":{\"flop\":\"AsKd7c\"}}", "PF04")]
    [InlineData("POST Queue?" + S, "{}", "PF04")]
    [InlineData("POST CalculateHistory?historyId" + Id + "&source=HistoryOpen&" + S, null, "PF04")]
    [InlineData("POST QueueHistory?historyId" + Id, null, "PF03")]
    [InlineData("POST CalculateBatch?counter=2&" + S, "{\"flops\":\"AsKd7c,2c3d4h\",\"key\":{}}", "PF04")]
    [InlineData("POST QueueBatch?" + S, "{\"flops\":\"AsKd7c\",\"key\":{\"sizing\":2}}", "PF04")]
    [InlineData("POST CalculateExternal?" + S, "{\"externalConfig\":\"config\"}", "PF04")]
    public Task TaskCalculation(string request, string body, string errorCode) => AssertAnswer(request, body, errorCode);

    [Fact]
    public Task EditStrategy() => AssertAnswer("POST EditStrategy?" + S, "{\"guid\":\"0f8fad5b-d9cb-469f-a165-70867728950e\",\"locks\":[]}", "PF04");

    [Theory]
    [InlineData("POST Start?mode=fast&" + G + "&" + S, "PF04")]
    [InlineData("POST Stop?" + G, "PF03")]
    [InlineData("POST UserStart?exception" + Id + "&" + S, "PF04")]
    [InlineData("POST UserStop?" + S, "PF04")]
    [InlineData("POST SetPerformanceMode?performance=true&" + S, "PF04")]
    [InlineData("POST Cancel?" + G + "&" + S, "PF04")]
    [InlineData("POST Delete?" + G + "&" + S, "PF04")]
    public Task SolverControl(string request, string errorCode) => AssertAnswer(request, null, errorCode);

    [Theory]
    [InlineData("GetStructureRanges?" + G + "&nodeId=r:0&" + S, "PF04")]
    [InlineData("GetBuckets?" + G + "&nodeId=r:0&player=IP&runouts=2h&" + S, "PF04")]
    [InlineData("GetAggregatedRunoutsInfo?" + G + "&nodeId=r:0:c&" + S, "PF04")]
    [InlineData("GetAggregatedNodeInfo?" + G + "&nodeId=r:0", "PF03")]
    [InlineData("GetReport?" + G + "&" + S, "PF04")]
    [InlineData("GetExploitabilityHistory?" + G + "&" + S, "PF04")]
    [InlineData("GetSolverKey?" + G + "&" + S, "PF04")]
    [InlineData("GetSolverStatic?" + G + "&" + S, "PF04")]
    public Task SolutionReports(string request, string errorCode) => AssertAnswer("GET " + request, null, errorCode);

    [Theory]
    [InlineData("GET GetHistory?" + S, null, "PF04")]
    [InlineData("POST LoadFolder?folderId" + Id + "&" + S, null, "PF04")]
    [InlineData("POST ApplyFolderSettings?folderId" + Id + "&" + S, "{\"pure\":true}", "PF04")]
    [InlineData("GET Poll?timestamp=2024-01-02T03:04:05&" + S, null, "PF04")]
    public Task History(string request, string body, string errorCode) => AssertAnswer(request, body, errorCode);

    [Theory]
    [InlineData("POST DeleteUserContent?name=mine&contentType=range&" + S, null, "PF04")]
    [InlineData("POST UpsertUserContent?name=mine&contentType=range&" + S, "\"AA,KK\"", "PF04")]
    [InlineData("GET GetAllUserContents?" + S, null, "PF04")]
    public Task UserContent(string request, string body, string errorCode) => AssertAnswer(request, body, errorCode);

    [Theory]
    [InlineData("GET GetAllTournaments?" + S, null, "PF04")]
    [InlineData("POST UpsertTournament?" + S, "{\"name\":\"Sunday\",\"sngPlayerCount\":6}", "PF04")]
    [InlineData("POST DeleteTournament?id" + Id + "&" + S, null, "PF04")]
    [InlineData("GET GetBlinds?tournamentId" + Id, null, "PF03")]
    [InlineData("POST UpsertBlind?" + S, "{\"id\":1,\"bigBlind\":100,\"smallBlind\":50}", "PF04")]
    [InlineData("POST DeleteBlind?id=3&" + S, null, "PF04")]
    public Task TournamentsAndBlinds(string request, string body, string errorCode) => AssertAnswer(request, body, errorCode);

    [Theory]
    [InlineData("ParseHistory?" + S, "{\"histories\":\"Hand #1\",\"payoutsInfo\":{\"places\":\"50,30,20\"}}", "PF04")]
    [InlineData("ParseTournament?" + S, "\"Tournament #7, $10+$1\"", "PF04")]
    [InlineData("PasteHands?name=pasted", "\"Hand #2\"", "PF03")]
    [InlineData("ChooseRanges?" + S, "{\"stacks\":[20,20],\"betsChain\":[1,2.5]}", "PF04")]
    [InlineData("EvaluateOutcome?" + S, "{\"community\":\"AsKd7c2h3s\",\"handIp\":\"AhAd\",\"handOop\":\"KhKc\"}", "PF04")]
    public Task HandParsing(string request, string body, string errorCode) => AssertAnswer("POST " + request, body, errorCode);

    [Fact]
    public Task ForceSessionsRefresh() => AssertAnswer("GET ForceSessionsRefresh?" + S, null, "PF04");

    /// <summary>A report needs no session: its answer is the new report's id.</summary>
    [Fact]
    public async Task ReportIssue()
    {
        // The body is the id as plain text, so it must parse with Guid.TryParse directly, without
        // JSON quotes.
        var response = await Send("POST ReportIssue?fingerprint" + Id, "\"Crashed on start\"");

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.True(Guid.TryParse(await response.Content.ReadAsStringAsync(), out _));
    }

    [Theory]
    [InlineData("{\"task\":")]
    [InlineData("{\"flops\":\"AsKd7c\"}")]
    public async Task MalformedBodyIsBadRequest(string body)
    {
        var response = await Send("POST CalculateBatch?" + S, body);

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        // The answer must be a problem details document, identified by its media type alone.
        Assert.Equal("application/problem+json", response.Content.Headers.ContentType?.MediaType);
    }
}
