using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

// Runs the game through the host in example/ as the README starts it, each game in a home of its
// own, and checks that no script logged an exception.
public sealed class Game
{
    public readonly string Home = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    public string Errors = "";

    public string SaveFile
    {
        get { return Path.Combine(Home, "unity3d", "DefaultCompany", "Game", "GameData_v1.min"); }
    }

    // Commands are separated by ';'. Returns what the host printed: "ready", then each command's
    // answer ending in "ok".
    // Without network, the game runs in a network namespace of its own (unshare -rn: in a user
    // namespace of its own, so no root is needed).
    public string Play(string commands, string language = "C.UTF-8", bool network = true)
    {
        string example = Path.Combine(AppContext.BaseDirectory, "example.dll");
        var start = new ProcessStartInfo(network ? "dotnet" : "unshare", (network ? "" : "-rn dotnet ") + example)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        start.Environment["XDG_CONFIG_HOME"] = Home;
        start.Environment["LC_ALL"] = language;
        using (var host = Process.Start(start))
        {
            host.StandardInput.Write(commands.Replace(";", "\n") + "\n");
            host.StandardInput.Close();
            var errors = host.StandardError.ReadToEndAsync();
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            Errors = errors.Result;
            Assert.DoesNotContain("Exception:", Errors);
            return output;
        }
    }

    // Starts once to write the default save, then changes it as a player's later save would be.
    public void Save(Action<JObject> change)
    {
        if (!File.Exists(SaveFile)) Play("quit");
        var save = JObject.Parse(File.ReadAllText(SaveFile));
        change(save);
        File.WriteAllText(SaveFile, save.ToString());
    }

    // A save past the tutorial with money to spend and the given tools in the first cells.
    public void SaveWithTools(string money, params int[] levels)
    {
        Save(save =>
        {
            save["IsFirstPlay"] = false;
            save["FirstLanguage"] = false;
            save["Money"] = JObject.FromObject(new Number(money));
            for (int i = 0; i < levels.Length; i++)
            {
                save["shovels"][i.ToString()]["Data"] = JObject.FromObject(DataManagerRow(levels[i]));
            }
        });
    }

    static ShovelData DataManagerRow(int level)
    {
        var table = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Datas", "ShovelData.csv"))[level].Split(',');
        return new ShovelData
        {
            Level = level, ChineseName = table[1], EnglishName = table[2],
            Price = new Number(table[3]), Reward = new Number(table[4]), Time = int.Parse(table[5])
        };
    }
}
