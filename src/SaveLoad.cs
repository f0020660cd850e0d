/*
 * Each save method stores its value in the matching static field and then writes it out. Each load
 * method replaces the field with what was read. When a file is missing or unreadable, the game
 * loads as null, the scores as a fresh HighScore and the coins as GameController's starting
 * amount.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Keeps the running game, the best scores and the coins as JSON files in the persistent data
/// folder.
/// </summary>
public static class SaveLoad
{
    public static GameData savedGameData;
    public static HighScore highScore;
    public static Currency currency;

    private const string gameFile = "savedGame.json";
    private const string highScoreFile = "highScore.json";
    private const string coinsFile = "coins.json";

    public static void Save(GameData data)
    {
        // The field is set before writing, so the in-memory copy is updated even if the write
        // throws.
        savedGameData = data;
        Write(gameFile, data);
    }

    /// <summary>
    /// Sets savedGameData, or null when there is no save.
    /// </summary>
    public static void Load()
    {
        savedGameData = Read<GameData>(gameFile);
    }

    public static void DeleteSave()
    {
        savedGameData = null;
        string path = GetPath(gameFile);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    public static void SaveHighScore(HighScore score)
    {
        highScore = score;
        Write(highScoreFile, score);
    }

    public static void LoadHighScore()
    {
        // Callers can rely on highScore not being null after this call.
        highScore = Read<HighScore>(highScoreFile) ?? new HighScore();
    }

    public static void LoadCoins()
    {
        // With no usable coins file this reaches GameController.Instance, so it needs that object
        // in the scene.
        currency = Read<Currency>(coinsFile);
        if (currency == null)
        {
            currency = new Currency();
            currency.coins = GameController.Instance.InitalCoins;
        }
    }

    public static void SaveCoins(Currency coins)
    {
        currency = coins;
        Write(coinsFile, coins);
    }

    private static string GetPath(string fileName)
    {
        // The folder is created before every path is built, so the first write on a fresh install
        // has a place to go.
        Directory.CreateDirectory(Application.persistentDataPath);
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    private static void Write(string fileName, object data)
    {
        File.WriteAllText(GetPath(fileName), JsonConvert.SerializeObject(data));
    }

    /// <summary>
    /// Returns null when the file is missing or cannot be read.
    /// </summary>
    private static T Read<T>(string fileName) where T : class
    {
        string path = GetPath(fileName);
        if (!File.Exists(path))
        {
            return null;
        }
        // Bad JSON is logged and handled like a missing file, so each caller falls back to its own
        // default instead of failing.
        try
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return null;
        }
    }
}
