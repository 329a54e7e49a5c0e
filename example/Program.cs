// Does the host's part: loads the plug-in, starts the game, opens the options menu and runs one
// frame for each typed line that changes the HUD.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using HUD;
using Menu.Remix.MixedUI;
using ScrybeOverText;

string folder = args[0];
string modId = JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "modinfo.json"))).RootElement.GetProperty("id").GetString();
ModManager.InstalledMods.Add(new ModManager.Mod { id = modId, path = folder });

// OnEnable is non-public, so it is found by reflection on a new Plugin. It must run before
// OnModsInit, which runs whatever hooks are on On.RainWorld.OnModsInit at that moment.
typeof(Plugin).GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new Plugin(), null);
new RainWorld().OnModsInit();

// The game has one camera, whose HUD carries the prompt, dialog box and chat log, and one player
// in the room's update list.
HUD.HUD hud = new HUD.HUD { textPrompt = new TextPrompt(), dialogBox = new DialogBox(), chatLog = new ChatLog() };
Room room = new Room();
Player player = new Player { room = room };
room.updateList.Add(player);
Ghost ghost = new Ghost();
RainWorldGame game = new RainWorldGame { cameras = new[] { new RoomCamera { hud = hud } } };
game.Players.Add(new AbstractCreature { realizedCreature = player });

string line;
while ((line = Console.ReadLine()) != null)
{
    if (line == "menu")
    {
        // Initialize runs again on each "menu" line, on the registered interface.
        OptionInterface menu = MachineConnector.GetRegisteredOI(modId);
        menu.Initialize();
        foreach (OpTab tab in menu.Tabs)
        {
            Console.WriteLine("tab " + tab.name);
            foreach (UIelement item in tab.items)
            {
                // Labels show their text. Every other element is read as a UIconfig and shown as
                // key=value in the invariant culture, so 0.8 stays "0.8" under de_DE.
                string shown = item is OpLabel label ? label.text : ((UIconfig)item).cfgEntry.key + "=" + Convert.ToString(((UIconfig)item).cfgEntry.BoxedValue, CultureInfo.InvariantCulture);
                Console.WriteLine(FormattableString.Invariant($"{item.GetType().Name} {item.pos.x},{item.pos.y} {shown}"));
            }
        }
        continue;
    }
    if (line.StartsWith("set "))
    {
        // A limit of 3 keeps spaces inside the value: "set EnableText false" gives key EnableText
        // and text "false", which BoxedValue converts.
        string[] words = line.Split(' ', 3);
        MachineConnector.GetRegisteredOI(modId).config.configurables[words[1]].BoxedValue = words[2];
        continue;
    }
    // Lines without a colon are skipped. "chat: NSH: hello" splits at the first colon into kind
    // "chat" and text "NSH: hello".
    int colon = line.IndexOf(':');
    if (colon < 0)
    {
        continue;
    }
    string kind = line.Substring(0, colon);
    string text = line.Substring(colon + 1).TrimStart();
    // Empty text gives an empty list, so the prompt or box holds no message.
    Message[] shownMessages = text.Length > 0 ? new[] { new Message { text = text } } : new Message[0];
    switch (kind)
    {
        case "text":
            hud.textPrompt.messages = new(shownMessages);
            break;
        case "dialog":
        case "echo":
            hud.dialogBox.messages = new(shownMessages);
            // The ghost is removed on both kinds and added back only for "echo", so the room holds
            // it only after an echo line.
            room.updateList.Remove(ghost);
            if (kind == "echo")
            {
                room.updateList.Add(ghost);
            }
            break;
        case "chat":
            // Chat takes the text even when it is empty.
            hud.chatLog.CurrentMessage = new Message { text = text };
            break;
        default:
            // An unknown kind runs no frame. Every other case falls through to one Update.
            continue;
    }
    game.Update();
}
