/*
 * Registers the mod's voice clips as game sound IDs and groups them by voice. The groups are then
 * collected in Scrybes, whose order (Leshy, Grimora, P03, Magnificus, Bootup) gives the indices
 * Plugin.Scrybe_Index returns as well as the fallback index 4.
 */
using System.Collections.Generic;

namespace ScrybeOverText
{
    public class Sounds
    {
        /// <summary>
        /// The outer index selects a voice and the inner index a clip; Plugin.Scrybe_Random picks
        /// uniformly among the inner entries.
        /// </summary>
        public static List<List<SoundID>> Scrybes = new List<List<SoundID>>();

        public static List<SoundID> Leshy = new List<SoundID>();
        public static SoundID Leshy1 { get; private set; }
        public static SoundID Leshy2 { get; private set; }
        public static SoundID Leshy3 { get; private set; }

        public static List<SoundID> Grimora = new List<SoundID>();
        public static SoundID Grimora1 { get; private set; }
        public static SoundID Grimora2 { get; private set; }
        public static SoundID Grimora3 { get; private set; }

        public static List<SoundID> P03 = new List<SoundID>();
        public static SoundID P031 { get; private set; }
        public static SoundID P032 { get; private set; }
        public static SoundID P033 { get; private set; }

        public static List<SoundID> Magnificus = new List<SoundID>();
        public static SoundID Magnificus1 { get; private set; }
        public static SoundID Magnificus2 { get; private set; }
        public static SoundID Magnificus3 { get; private set; }

        /// <summary>
        /// Holds a single clip, so the broadcast fallback always plays the same sound.
        /// </summary>
        public static List<SoundID> Bootup = new List<SoundID>();
        public static SoundID Bootup1 { get; private set; }

        /// <summary>
        /// Called once from Plugin.OnEnable; a second call would append every entry again. The true
        /// argument registers each new SoundID name with the game.
        /// </summary>
        internal static void Initialize()
        {
            Leshy.Add(Leshy1 = new SoundID("leshy1", true));
            Leshy.Add(Leshy2 = new SoundID("leshy2", true));
            Leshy.Add(Leshy3 = new SoundID("leshy3", true));

            Grimora.Add(Grimora1 = new SoundID("grimora1", true));
            Grimora.Add(Grimora2 = new SoundID("grimora2", true));
            Grimora.Add(Grimora3 = new SoundID("grimora3", true));

            Bootup.Add(Bootup1 = new SoundID("bootup", true));

            P03.Add(P031 = new SoundID("p031", true));
            P03.Add(P032 = new SoundID("p032", true));
            P03.Add(P033 = new SoundID("p033", true));

            Magnificus.Add(Magnificus1 = new SoundID("magnificus1", true));
            Magnificus.Add(Magnificus2 = new SoundID("magnificus2", true));
            Magnificus.Add(Magnificus3 = new SoundID("magnificus3", true));

            // Bootup is created before P03 above, but only the order of these Add calls sets the
            // indices.
            Scrybes.Add(Leshy);
            Scrybes.Add(Grimora);
            Scrybes.Add(P03);
            Scrybes.Add(Magnificus);
            Scrybes.Add(Bootup);
        }
    }
}
