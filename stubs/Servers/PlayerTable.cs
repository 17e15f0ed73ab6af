// Stand-in for the game web service's database: the player table (accounts, stats, leaderboard
// scores, chest timer, drone progress) and the daily/weekly leaderboard periods, kept in a JSON
// file (setting GAME_SERVER_DATA, default ./server-data/players.json) and written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Servers;

public sealed class PlayerRecord
{
    public uint Id { get; set; }
    public string Name { get; set; } = "";
    public string Password { get; set; } = "";
    public uint Rank { get; set; }
    public uint HighestRank { get; set; }
    public uint Points { get; set; }
    public uint Diamonds { get; set; }
    public uint Wins { get; set; }
    public uint Losses { get; set; }
    public uint SuddenWins { get; set; }
    public uint SuddenLosses { get; set; }
    public string PowerUps { get; set; } = "";
    public uint DailyRank { get; set; }
    public uint WeeklyRank { get; set; }
    public int PendingDailyPrize { get; set; }
    public int PendingWeeklyPrize { get; set; }
    public byte MapId { get; set; }
    public int ChargedCells { get; set; }
    public long NextCellRechargeTime { get; set; }
    public string Country { get; set; } = "";
    /// <summary>Unix time at which the free chest opens.</summary>
    public long ChestReadyAt { get; set; }
    public int SelectedDrone { get; set; }
    /// <summary>Drone records (bought-body-base-power-speed) joined by ','; empty until the client saves.</summary>
    public string Drones { get; set; } = "";
    public string BoughtBodies { get; set; } = "";
    public string BoughtBases { get; set; } = "";
    /// <summary>Delivery details sent for a special weekly prize.</summary>
    public string PrizeAddress { get; set; } = "";
    public long RegisteredAt { get; set; }
    public string FacebookId { get; set; }
    /// <summary>An AI "player" (added to the file by hand): its profile says so, and the game server shows it online
    /// and offers it as the AI opponent.</summary>
    public bool IsAI { get; set; }
}

public sealed class PlayerTable
{
    public sealed class Data
    {
        public uint NextId { get; set; } = 1;
        /// <summary>Day (UTC, days since 1970) and Monday-based week the daily and weekly scores belong to.</summary>
        public long DailyPeriod { get; set; } = -1;
        public long WeeklyPeriod { get; set; } = -1;
        public List<PlayerRecord> Players { get; set; } = new();
    }

    static readonly JsonSerializerOptions Json = new() { WriteIndented = true };
    readonly string path;

    public Data Store { get; }
    public List<PlayerRecord> Players => Store.Players;

    /// <summary>The table file of this start: the setting GAME_SERVER_DATA, default server-data/players.json.</summary>
    public static string SettingPath =>
        Environment.GetEnvironmentVariable("GAME_SERVER_DATA") is { Length: > 0 } v ? v : "server-data/players.json";

    public PlayerTable(string path)
    {
        this.path = Path.GetFullPath(path);
        Store = File.Exists(this.path) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(this.path)) ?? new Data() : new Data();
    }

    public PlayerRecord Find(string name) =>
        string.IsNullOrEmpty(name) ? null : Players.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));

    public PlayerRecord Add(string name, string password, long now)
    {
        var p = new PlayerRecord { Id = Store.NextId++, Name = name, Password = password, RegisteredAt = now, ChestReadyAt = now };
        Players.Add(p);
        return p;
    }

    public void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        string tmp = path + ".tmp";
        File.WriteAllText(tmp, JsonSerializer.Serialize(Store, Json));
        File.Move(tmp, path, true);
    }
}
