// The host's part: builds a small scene in code, as the engine would load it, and runs a few frames.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Engine.Reset();

        GameObject managers = new GameObject("Managers");
        managers.SetActive(false);
        COptionsManager options = managers.AddComponent<COptionsManager>();
        options.version = "1.0";
        Analytics analytics = managers.AddComponent<Analytics>();
        analytics.ga = managers.AddComponent<GoogleAnalytics>();
        managers.SetActive(true);

        GameObject lobby = new GameObject("LobbyTipBar");
        LobbyTipBarAnim tips = lobby.AddComponent<LobbyTipBarAnim>();
        tips.textLabel = lobby.AddComponent<UILabel>();

        GameObject modes = new GameObject("GameModes");
        modes.SetActive(false);
        ListGameModeTypes modeList = modes.AddComponent<ListGameModeTypes>();
        modeList.list = modes.AddComponent<UIDropdownPopupList>();
        modes.SetActive(true);

        Console.WriteLine("Scene started");
        Analytics.Event("MainMenu");
        Engine.Step();

        tips.Init(IGame.GameType.VersusMP);
        Console.WriteLine("Lobby tip: " + tips.textLabel.text);

        modeList.list.Select(0);
        Console.WriteLine("Game mode chosen: " + modeList.list.value);
    }
}
