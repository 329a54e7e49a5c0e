// Stand-in for the game: its classes that the plug-in reads, its HUD, its sound device and the
// hook events of its generated On namespace. Only the members that the plug-in calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using Menu.Remix.MixedUI;
using UnityEngine;

public class RainWorld
{
    public void OnModsInit()
    {
        On.RainWorld.Run(this);
    }
}

public class RainWorldGame
{
    public RoomCamera[] cameras;
    public List<AbstractCreature> Players = new List<AbstractCreature>();

    public void Update()
    {
        On.RainWorldGame.Run(this);
    }
}

public class RoomCamera
{
    public HUD.HUD hud;
}

public class AbstractCreature
{
    public UpdatableAndDeletable realizedCreature;
}

public class UpdatableAndDeletable
{
}

public class Ghost : UpdatableAndDeletable
{
}

public class BodyChunk
{
    public Vector2 pos;
}

public class Player : UpdatableAndDeletable
{
    public Room room;
    public BodyChunk firstChunk = new BodyChunk();
}

public class Room
{
    public List<UpdatableAndDeletable> updateList = new List<UpdatableAndDeletable>();

    /// <summary>Stands in for the audio device: writes the clip played as a line.</summary>
    public void PlaySound(SoundID soundId, Vector2 pos, float volume, float pitch)
    {
        // The position is ignored here, while the game's room places the sound at pos.
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "sound {0} volume {1} pitch {2}", soundId, volume, pitch));
    }
}

public class SoundID
{
    private readonly string value;

    /// <summary>
    /// The register flag is ignored here, while the game adds an extensible enum value built with
    /// it set to true to that type's registered values.
    /// </summary>
    public SoundID(string value, bool register)
    {
        this.value = value;
    }

    public override string ToString()
    {
        return value;
    }
}

public static class ModManager
{
    public class Mod
    {
        public string id;
        public string path;
    }

    public static List<Mod> InstalledMods = new List<Mod>();
}

public static class MachineConnector
{
    private static readonly Dictionary<string, OptionInterface> registered = new Dictionary<string, OptionInterface>();

    public static void SetRegisteredOI(string modId, OptionInterface oi)
    {
        registered[modId] = oi;
    }

    public static OptionInterface GetRegisteredOI(string modId)
    {
        return registered[modId];
    }
}

namespace HUD
{
    public class HUD
    {
        public TextPrompt textPrompt;
        public DialogBox dialogBox;
        public ChatLog chatLog;
    }

    public class Message
    {
        public string text;
    }

    public class TextPrompt
    {
        public List<Message> messages = new List<Message>();
    }

    public class DialogBox
    {
        public List<Message> messages = new List<Message>();

        public Message CurrentMessage => messages[0];
    }

    public class ChatLog
    {
        public Message CurrentMessage = new Message { text = "" };
    }
}

namespace On
{
    /// <summary>
    /// Each hook added runs in place of the method and is handed the next one as orig; the last
    /// added runs first, and the game's own empty body last.
    /// </summary>
    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static event hook_OnModsInit OnModsInit;

        internal static void Run(global::RainWorld self)
        {
            orig_OnModsInit orig = game => { };
            foreach (hook_OnModsInit hook in OnModsInit?.GetInvocationList() ?? new Delegate[0])
            {
                orig_OnModsInit next = orig;
                orig = game => hook(next, game);
            }
            orig(self);
        }
    }

    public static class RainWorldGame
    {
        public delegate void orig_Update(global::RainWorldGame self);
        public delegate void hook_Update(orig_Update orig, global::RainWorldGame self);
        public static event hook_Update Update;

        internal static void Run(global::RainWorldGame self)
        {
            orig_Update orig = game => { };
            foreach (hook_Update hook in Update?.GetInvocationList() ?? new Delegate[0])
            {
                orig_Update next = orig;
                orig = game => hook(next, game);
            }
            orig(self);
        }
    }
}
