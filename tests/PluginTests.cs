/*
 * Each test runs the example as its own process on a mod folder, feeds it typed lines and checks
 * what it prints. Menu rows are checked by position and value, log lines by prefix, and played
 * sounds through the "sound" lines the room writes. The mod folder is either the full one or a
 * temporary copy holding only modinfo.json.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class PluginTests
{
    /// <summary>
    /// Four levels up from the test output directory, then into "mod".
    /// </summary>
    private static readonly string ModFolder = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../mod"));

    /// <summary>Runs the example, as its own process, on the mod folder and the typed lines.</summary>
    private static string[] Run(string folder, string input, string lang = "C.UTF-8")
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "Example.dll"), folder })
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        // LC_ALL is removed so that LANG alone picks the child's culture, which lets a test run it
        // under de_DE.
        start.Environment["LANG"] = lang;
        start.Environment.Remove("LC_ALL");
        using Process example = Process.Start(start);
        // Closing input makes ReadLine return null, so the example's loop ends and the process can
        // exit. Output is read fully before waiting.
        example.StandardInput.Write(input);
        example.StandardInput.Close();
        string output = example.StandardOutput.ReadToEnd();
        example.WaitForExit();
        Assert.Equal(0, example.ExitCode);
        // RemoveEmptyEntries drops the empty piece after the final newline.
        return output.Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    private static string FolderWithoutSenders()
    {
        // Only modinfo.json is copied, so the plug-in finds no iteratorscrybes.txt here.
        string folder = Directory.CreateTempSubdirectory().FullName;
        File.Copy(Path.Combine(ModFolder, "modinfo.json"), Path.Combine(folder, "modinfo.json"));
        return folder;
    }

    private static string[] Sounds(string[] output)
    {
        // One digit right before " volume" becomes N, so "sound p03N volume 0.5 pitch 1" matches
        // whatever clip digit was printed. "bootup volume" has no digit there and stays as
        // printed.
        return output.Where(line => line.StartsWith("sound ")).Select(line => Regex.Replace(line, @"\d volume", "N volume")).ToArray();
    }

    [Fact]
    public void StartUpAndMenu()
    {
        string[] output = Run(ModFolder, "menu\n");
        Assert.Equal(new[] { "tab Base Options", "tab Broadcast Options" }, output.Where(line => line.StartsWith("tab ")));
        foreach (string shown in new[] { "ScrybeText=Leshy", "ScrybeIterator=P03", "ScrybeEcho=Magnificus", "ScrybeBroadcast=P03" })
        {
            // These rows must come before the Broadcast tab's heading, which places them in the
            // first tab.
            Assert.Contains(output.TakeWhile(line => line != "tab Broadcast Options"), line => line.StartsWith("OpComboBox") && line.EndsWith(shown));
        }
        // Only the Broadcast tab's configurable rows are kept, in the order they were added.
        string[] rows = output.SkipWhile(line => line != "tab Broadcast Options").Where(line => line.StartsWith("Op") && line.Contains('=')).ToArray();
        Assert.Equal(new[]
        {
            "OpFloatSlider 90,495 VolumeBroadcastNSH=0.8", "OpComboBox 255,500 ScrybeBroadcastNSH=Grimora", "OpCheckBox 370,500 EnableBroadcastNSH=True",
            "OpFloatSlider 90,245 VolumeBroadcastFP=1.5", "OpComboBox 255,250 ScrybeBroadcastFP=Leshy", "OpCheckBox 370,250 EnableBroadcastFP=True",
        }, rows);
    }

    [Fact]
    public void StartUpWithoutSenderFileLogsItAndShowsTheNotice()
    {
        string[] output = Run(FolderWithoutSenders(), "menu\n");
        Assert.Contains(output, line => line.StartsWith("ScrybeOverText: System.IO.FileNotFoundException"));
        Assert.Contains("OpLabel 135,500 No file 'iteratorscrybes.txt' found or file is empty.", output);
    }

    [Fact]
    public void TextPromptPlaysOnceForEachNewMessageWhileEnabled()
    {
        string[] output = Run(ModFolder, "text: Hello\ntext: Hello\nset EnableText false\ntext: Bye\n");
        // The second identical "Hello" plays nothing, and once EnableText is false "Bye" plays
        // nothing, so one sound is expected.
        Assert.Equal(new[] { "sound leshyN volume 0.5 pitch 1" }, Sounds(output));
    }

    [Fact]
    public void DialogBoxPlaysTheIteratorVoiceOrTheEchoVoice()
    {
        string[] output = Run(ModFolder, "dialog: Hello\necho: Wanderer\n");
        // A dialog line plays the iterator voice. An echo line, after which the room holds the
        // ghost, plays the echo voice.
        Assert.Equal(new[] { "sound p03N volume 0.5 pitch 1", "sound magnificusN volume 0.5 pitch 1" }, Sounds(output));
    }

    [Fact]
    public void ChatLogPlaysTheSendersVoiceTheBootupClipOrTheBroadcastVoice()
    {
        // A sender with its own voice plays it at that sender's volume and pitch, and an unknown
        // sender gets the bootup clip. Without the sender file, a known name falls back to the
        // broadcast voice.
        Assert.Equal(new[] { "sound grimoraN volume 0.4 pitch 5", "sound bootup volume 0.5 pitch 5" }, Sounds(Run(ModFolder, "chat: NSH: hello\nchat: Someone: hi\n")));
        Assert.Equal(new[] { "sound p03N volume 0.5 pitch 5" }, Sounds(Run(FolderWithoutSenders(), "chat: NSH: hello\n")));
    }

    [Fact]
    public void EmptyChatLogPlaysNothingAndTheSameLineAfterItCountsAsNew()
    {
        string[] output = Run(ModFolder, "chat: NSH: hi\nchat:\nchat:\nchat:\nchat: NSH: hi\n");
        // The empty chat lines in between make the second "NSH: hi" count as new, so two sounds
        // play.
        Assert.Equal(2, Sounds(output).Length);
    }

    [Fact]
    public void SenderVolumeIsReadTheSameUnderAnyCulture()
    {
        // Under de_DE the value must still read 0.8, not 0,8.
        Assert.Contains("OpFloatSlider 90,495 VolumeBroadcastNSH=0.8", Run(ModFolder, "menu\n", "de_DE.UTF-8"));
    }
}
