/*
 * Tests that the scene saves to, deletes from and loads from a real backend server running on
 * localhost. The server starts once, when the class's statics are first set up, on a port the
 * operating system picks. Each test's constructor empties the store, then builds the scene against
 * it and lets it run for a second. Tests drive the scene through commands and read the server's
 * stored JSON back over HTTP. Stored returns null when the server does not answer with success, so
 * a null result shows that a resource is absent.
 */
using System;
using System.Net.Http;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using TMPro;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Runs the backend stand-in on a free localhost port, emptied before each test.
/// </summary>
public class BackendTests : SceneTest
{
    private static readonly HttpClient http = new();
    private static readonly string address = StartBackend();

    /// <summary>
    /// Clear runs before the base constructor, so the store is already empty when the scene is
    /// built and loads from it.
    /// </summary>
    public BackendTests() : base(Clear())
    {
        Commands.Run("wait 1");
    }

    private static string StartBackend()
    {
        // Port 0 lets the operating system choose a free port; after start, the bound address is
        // read back from Urls.
        var backend = BackendServer.Build("http://127.0.0.1:0");
        // Blocking here makes sure the server is listening, and Urls holds the real port, before
        // any test sends a request.
        backend.StartAsync().Wait();
        return backend.Urls.First();
    }

    private static string Clear()
    {
        http.DeleteAsync(address + "/workspaces").Wait();
        return address;
    }

    private static string Stored(string path)
    {
        var response = http.GetAsync(address + path).Result;
        // Any status that is not a success, such as not found, gives null instead of throwing.
        return response.IsSuccessStatusCode ? response.Content.ReadAsStringAsync().Result : null;
    }

    [Fact]
    public void ANewTitleSavesTheWindowAndTheSameTitleDoesNot()
    {
        Commands.Run("type Workspace/Window/Header/Title Meeting notes");
        Commands.Run("wait 0.5");
        Assert.Contains("\"title\":\"Meeting notes\"", Stored("/workspaces/main/windows/1"));
        // The stored copy is deleted, so a fresh GET can only succeed if typing the same title
        // triggers another save.
        http.DeleteAsync(address + "/workspaces/main/windows/1").Wait();
        Commands.Run("type Workspace/Window/Header/Title Meeting notes");
        Commands.Run("wait 0.5");
        Assert.Null(Stored("/workspaces/main/windows/1"));
    }

    [Fact]
    public void ClosingAPortalDeletesItsWorkspacesAndSavesTheWorkspaceWithoutIt()
    {
        // Both workspaces are stored first, so the null results after the close show they were
        // deleted.
        foreach (var id in new[] { "portal-workspace", "inner-workspace" })
        {
            http.PutAsync($"{address}/workspaces/{id}", new StringContent("{}")).Wait();
        }
        Commands.Run("click Workspace/Portal/ControlBar/Close");
        Commands.Run("wait 0.5");
        Assert.Null(Stored("/workspaces/portal-workspace"));
        Assert.Null(Stored("/workspaces/inner-workspace"));
        // The main workspace is saved again, keeping window-1 but no longer listing window-2.
        Assert.Contains("window-1", Stored("/workspaces/main"));
        Assert.DoesNotContain("window-2", Stored("/workspaces/main"));
        Assert.Throws<ArgumentException>(() => Scene.Find("Workspace/Portal"));
        Assert.Empty(gameManager.instantiateWindowController.portalMapping);
    }

    [Fact]
    public void SensitivityIsSavedAndRestoredAtStartWithoutASave()
    {
        Commands.Run("click Homebar/Sensitivity/InvertX");
        Commands.Run("slide Homebar/Sensitivity/SensitivityY 70");
        Commands.Run("wait 0.5");
        // Axes that were not touched keep the value 50.
        Assert.Contains("\"invertxyz\":[true,false,false],\"sensitivity\":[50,70,50]", Stored("/workspaces/main"));

        // Rebuilding the scene against the same backend restores the saved values; the captured
        // console output must show no PUT during that load.
        Assert.DoesNotContain("PUT", Output(() =>
        {
            Scene.Build(address);
            Commands.Run("wait 1");
        }));
        Assert.True(Get<Toggle>("Homebar/Sensitivity/InvertX").isOn);
        Assert.Equal("70", Get<TextMeshProUGUI>("Homebar/Sensitivity/LabelY").text);
    }

    [Fact]
    public void PortfolioButtonsAreBroadcastToTheOtherSockets()
    {
        using var socket = new ClientWebSocket();
        socket.ConnectAsync(new Uri(address.Replace("http", "ws") + "/ws"), default).Wait();
        Commands.Run("send GameManager SetPortfolioActionWindowButton");
        var buffer = new byte[4096];
        var received = socket.ReceiveAsync(buffer, default);
        // The five-second limit makes a missing broadcast fail the test instead of hanging it.
        Assert.True(received.Wait(5000));
        // Only the bytes actually received are decoded.
        Assert.Contains("\"component\":\"buy_now\",\"id\":\"property-7\",\"active\":true", Encoding.UTF8.GetString(buffer, 0, received.Result.Count));
    }
}
