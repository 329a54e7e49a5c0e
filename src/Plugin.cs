/*
 * Plays a voice clip whenever the game shows a new text prompt, dialogue line or chat broadcast.
 * OnEnable registers the sounds, builds the options and hooks two game methods. Once mods are
 * initialised, the sender list is read from iteratorscrybes.txt in the mod's folder and per-sender
 * options are bound. Each frame, before the game's own update runs, three checks compare the HUD's
 * current messages with the last ones seen, which are kept in static fields. On a change, a voice,
 * volume and pitch are picked from the options.
 */
using BepInEx;
using HUD;
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace ScrybeOverText
{
    [BepInPlugin(MOD_ID, MOD_NAME, MOD_VERSION)]

    public class Plugin : BaseUnityPlugin
    {
        public const string MOD_ID = "scrybeovertext";
        private const string MOD_NAME = "ScrybeOverText";
        private const string MOD_VERSION = "1.2.0";

        public static string Tmessage;
        public static string Dmessage;
        public static string Cmessage;
        public static ModOptions OptionInterface;

        /// <summary>
        /// Holds the lines of iteratorscrybes.txt that have at least four space-separated fields.
        /// It stays null if the file could not be read. Index i matches index i of the ModOptions
        /// per-sender lists.
        /// </summary>
        public static string[] getIterators;

        /// <summary>
        /// Sounds.Initialize runs first so the SoundIDs exist before anything can play. ModOptions
        /// is built here so its static settings are bound before the frame hook reads them.
        /// </summary>
        private void OnEnable()
        {
            Sounds.Initialize();
            OptionInterface = new ModOptions(this, Logger);
            On.RainWorld.OnModsInit += RainWorld_OnModsInit;
            On.RainWorldGame.Update += RainWorldGame_Update;
        }

        private void RainWorld_OnModsInit(On.RainWorld.orig_OnModsInit orig, RainWorld self)
        {
            orig.Invoke(self);
            // A missing or unreadable file is only logged and leaves getIterators null; the
            // options are still registered.
            try
            {
                foreach (var mod in ModManager.InstalledMods)
                {
                    if (mod.id == MOD_ID)
                    {
                        string messageFile = mod.path + Path.DirectorySeparatorChar + "iteratorscrybes.txt";
                        // Lines with fewer than four fields are dropped, so every line left can be bound.
                        getIterators = File.ReadAllLines(messageFile).Where(line => line.Split(' ').Length > 3).ToArray();
                    }
                }
            }
            catch (Exception exc) { Debug.Log("ScrybeOverText: " + exc); }
            MachineConnector.SetRegisteredOI(MOD_ID, OptionInterface);
            // Per-sender settings are bound only when the file was read; otherwise ScrybeCasts
            // stays empty.
            if (getIterators != null) OptionInterface.BindOptions();
        }

        private void RainWorldGame_Update(On.RainWorldGame.orig_Update orig, RainWorldGame self)
        {
            // Uses the HUD of the first camera and the first player's creature, and nothing plays
            // while either is absent.
            HUD.HUD theHudLine = self.cameras.First<RoomCamera>().hud;
            if (self.Players.Count > 0)
            {
                Player player = (self.Players[0].realizedCreature as Player);
                if (theHudLine != null && player != null)
                {
                    // Each Check method runs before its enable test, so the remembered message is
                    // updated even while a mode is off. An old message therefore does not sound
                    // when the mode is turned back on.
                    if (CheckTextPrompt(theHudLine) && ModOptions.EnableText.Value)
                    {
                        PlayScrybeSound(player, ModOptions.VolumeText.Value, 1f, Scrybe_Index(ModOptions.ScrybeText.Value));
                    }
                    if (CheckDialogue(theHudLine))
                    {
                        // Dialogue counts as echo speech whenever a Ghost is in the player's room;
                        // otherwise the iterator settings are used.
                        if (isEcho(player) && ModOptions.EnableEcho.Value)
                            PlayScrybeSound(player, ModOptions.VolumeEcho.Value, 1f, Scrybe_Index(ModOptions.ScrybeEcho.Value));
                        else if (ModOptions.EnableIter.Value)
                            PlayScrybeSound(player, ModOptions.VolumeIter.Value, 1f, Scrybe_Index(ModOptions.ScrybeIter.Value));
                    }
                    // Broadcasts play at pitch 5 instead of 1.
                    if (CheckBroadcast(theHudLine) && ModOptions.EnableCast.Value)
                    {
                        if (ModOptions.ScrybeCasts.Count > 0)
                        {
                            // A sender that matches no enabled line falls back to the general
                            // broadcast volume and voice index 4, which is the Bootup list in
                            // Sounds.
                            int iteratorIndex = checkIteratorIndex(theHudLine);
                            if (iteratorIndex != -1)
                                PlayScrybeSound(player, ModOptions.VolumeCasts[iteratorIndex].Value, 5f, Scrybe_Index(ModOptions.ScrybeCasts[iteratorIndex].Value));
                            else
                                PlayScrybeSound(player, ModOptions.VolumeCast.Value, 5f, 4);
                        } else {
                            PlayScrybeSound(player, ModOptions.VolumeCast.Value, 5f, Scrybe_Index(ModOptions.ScrybeCast.Value));
                        }
                    }
                }
            }
            orig.Invoke(self);
        }

        /// <summary>
        /// Returns the index of the first line whose sender matches the chat message's first word,
        /// with colons removed, and whose enable setting is on. The message "NSH: hello" matches a
        /// line starting "NSH". This is only reached when ScrybeCasts is non-empty, which means
        /// getIterators was read and bound.
        /// </summary>
        private int checkIteratorIndex(HUD.HUD theHudLine)
        {
            for (int i = 0; i < getIterators.Length; i++)
            {
                string iterator = getIterators[i].Split(' ')[0];
                string iteratorSender = theHudLine.chatLog.CurrentMessage.text.Split(' ')[0].Replace(":", "");
                if (iterator == iteratorSender)
                {
                    if (ModOptions.EnableCasts[i].Value)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Scans every object in the player's room update list, and any Ghost makes the current
        /// dialogue count as an echo.
        /// </summary>
        private bool isEcho(Player player)
        {
            foreach (UpdatableAndDeletable updatableAndDeletable in player.room.updateList)
            {
                if (updatableAndDeletable is Ghost) return true;
            }
            return false;
        }

        /// <summary>
        /// An empty message clears the remembered one, so the same text shown again later triggers
        /// again. Otherwise only a change of text returns true.
        /// </summary>
        private bool CheckBroadcast(HUD.HUD theHudLine)
        {
            if (theHudLine.chatLog != null)
            {
                string message = theHudLine.chatLog.CurrentMessage.text;
                if (message.Length < 1)
                {
                    Cmessage = null;
                }
                else if (message != Cmessage)
                {
                    Cmessage = message;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// With no messages, the remembered line is cleared and nothing is reported. A new non-null
        /// line returns true once, on the frame it first appears.
        /// </summary>
        private bool CheckDialogue(HUD.HUD theHudLine)
        {
            if (theHudLine.dialogBox != null)
            {
                string message = null;
                if (theHudLine.dialogBox.messages.Count > 0) message = theHudLine.dialogBox.CurrentMessage.text;
                if (message == null)
                {
                    Dmessage = null;
                }
                if (message != Dmessage)
                {
                    Dmessage = message;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same change test as CheckDialogue, but reads the first queued prompt message
        /// instead of a current message.
        /// </summary>
        private bool CheckTextPrompt(HUD.HUD theHudLine)
        {
            if (theHudLine.textPrompt != null)
            {
                string message = null;
                if (theHudLine.textPrompt.messages.Count > 0) message = theHudLine.textPrompt.messages[0].text;
                if (message == null)
                {
                    Tmessage = null;
                }
                if (message != Tmessage) 
                { 
                    Tmessage = message;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Plays at the player's first body chunk with half the configured volume, so the default
        /// of 1 gives 0.5 and the maximum of 2 gives 1.
        /// </summary>
        private void PlayScrybeSound(Player self, float volume, float pitch, int scrybeIndex)
        {
            self.room.PlaySound(Scrybe_Random(scrybeIndex), self.firstChunk.pos, 0.5f * volume, pitch);
        }

        /// <summary>
        /// Picks a clip uniformly at random. Random.value lies in [0,1], so a value of exactly 1 is
        /// kept to the last clip.
        /// </summary>
        private SoundID Scrybe_Random(int scrybeIndex)
        {
            var scrybes = Sounds.Scrybes.ElementAt(scrybeIndex);
            // With three clips and a random value of 0.7, the product 0.7 × 3 = 2.1 truncates to
            // index 2.
            return scrybes.ElementAt(Math.Min((int)(UnityEngine.Random.value * scrybes.Count), scrybes.Count - 1));
        }

        /// <summary>
        /// Maps a combo-box name to its position in Sounds.Scrybes, so the order must match
        /// Sounds.Initialize. Any other name gives -1.
        /// </summary>
        private int Scrybe_Index(string scrybe)
        {
            switch (scrybe)
            {
                case "Leshy":
                    return 0;
                case "Grimora":
                    return 1;
                case "P03":
                    return 2;
                case "Magnificus":
                    return 3;
                default:
                    return -1;
            }
        }
    }
}
