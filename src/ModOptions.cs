/*
 * Defines the mod's Remix options. The constructor binds a voice, volume and enable setting for
 * each of four message kinds: text prompts, iterator dialogue, echo dialogue and broadcasts.
 * BindOptions then adds one such trio for each sender line that Plugin read. The settings live in
 * static fields, so Plugin's per-frame hook can read them without holding the instance. Initialize
 * builds two tabs from these same configurables, so BindOptions has to run before the menu opens
 * for the per-sender rows to appear. Every row offers the same four voice names that
 * Plugin.Scrybe_Index maps to sound lists.
 */
using BepInEx.Logging;
using Menu.Remix.MixedUI;
using System.Collections.Generic;
using UnityEngine;

namespace ScrybeOverText
{
    public class ModOptions : OptionInterface
    {
        private readonly ManualLogSource Logger;
        public readonly Configurable<bool> testOption;
        /// <summary>
        /// These are static but assigned in the instance constructor, so they stay null until
        /// Plugin.OnEnable has created the ModOptions.
        /// </summary>
        public static Configurable<string> ScrybeText;
        public static Configurable<float> VolumeText;
        public static Configurable<bool> EnableText;

        public static Configurable<string> ScrybeIter;
        public static Configurable<float> VolumeIter;
        public static Configurable<bool> EnableIter;

        public static Configurable<string> ScrybeEcho;
        public static Configurable<float> VolumeEcho;
        public static Configurable<bool> EnableEcho;

        public static Configurable<string> ScrybeCast;
        public static Configurable<float> VolumeCast;
        public static Configurable<bool> EnableCast;

        /// <summary>
        /// Index i in each of these three lists belongs to line i of Plugin.getIterators.
        /// BindOptions appends to all three together, so the lists always have equal length.
        /// </summary>
        public static List<Configurable<string>> ScrybeCasts = new List<Configurable<string>>();
        public static List<Configurable<float>> VolumeCasts = new List<Configurable<float>>();
        public static List<Configurable<bool>> EnableCasts = new List<Configurable<bool>>();

        /// <summary>
        /// modInstance is not used here. Each Bind call stores a key and a default in the inherited
        /// config. The four enable settings carry a ConfigurableInfo whose last argument becomes
        /// Tags[0], and AddCheckbox shows that tag as the checkbox caption.
        /// </summary>
        public ModOptions(Plugin modInstance, ManualLogSource loggerSource)
        {
            this.Logger = loggerSource;

            ScrybeText = config.Bind(
                "ScrybeText",
                "Leshy");

            // Clamped to 0 through 2, which is also the range of the slider AddFloatSlider builds
            // for it.
            VolumeText = config.Bind(
                "VolumeText",
                1f,
                new ConfigAcceptableRange<float>(0, 2));

            EnableText = config.Bind(
                "EnableText",
                true,
                new ConfigurableInfo("Will enable ScrybeOverText when checked!", null, "", "Enable ScrybeOverText"));

            ScrybeIter = config.Bind(
                "ScrybeIterator",
                "P03");

            VolumeIter = config.Bind(
                "VolumeIterator",
                1f,
                new ConfigAcceptableRange<float>(0, 2));

            EnableIter = config.Bind(
                "EnableIterator",
                true,
                new ConfigurableInfo("Will enable ScrybeOverIterator when checked!", null, "", "Enable ScrybeOverIterator"));

            ScrybeEcho = config.Bind(
                "ScrybeEcho",
                "Magnificus");

            VolumeEcho = config.Bind(
                "VolumeEcho",
                1f,
                new ConfigAcceptableRange<float>(0, 2));

            EnableEcho = config.Bind(
                "EnableEcho",
                true,
                new ConfigurableInfo("Will enable ScrybeOverEcho when checked!", null, "", "Enable ScrybeOverEcho"));

            ScrybeCast = config.Bind(
                "ScrybeBroadcast",
                "P03");

            VolumeCast = config.Bind(
                "VolumeBroadcast",
                1f,
                new ConfigAcceptableRange<float>(0, 2));

            EnableCast = config.Bind(
                "EnableBroadcast",
                true,
                new ConfigurableInfo("Will enable ScrybeOverBroadcast when checked!", null, "", "Enable ScrybeOverBroadcast"));

            testOption = config.Bind(
                "test",
                false);
        }

        /// <summary>
        /// Binds settings for each sender line after the file has been read, keyed by the sender
        /// name. A line starting "NSH" gets "ScrybeBroadcastNSH", "VolumeBroadcastNSH" and
        /// "EnableBroadcastNSH". The file's volume and voice become the defaults of these settings.
        /// </summary>
        public void BindOptions()
        {
            for (int i = 0; i < Plugin.getIterators.Length; i++)
            {
                // Only indices not yet bound are added, so a second call keeps the existing
                // entries and the lists stay aligned with getIterators.
                if (ScrybeCasts.Count <= i)
                {
                    // A line is split on single spaces. Field 0 is the sender name, field 2 the
                    // volume with a trailing "f," removed, and field 3 the voice. A line such as
                    // "NSH x 0.8f, Grimora" gives sender "NSH", volume 0.8 and voice "Grimora". Lines
                    // with fewer than four fields were dropped when the file was read.
                    string[] content = Plugin.getIterators[i].Split(' ');
                    string iterator = content[0];
                    string defaultVolumeString = content[2].Replace("f,", "");
                    // The file's numbers are written as in code, whatever the system's culture.
                    float defaultVolume = float.Parse(defaultVolumeString, System.Globalization.CultureInfo.InvariantCulture);
                    string defaultScrybe = content[3];

                    Configurable<string> scrybeCast = config.Bind(
                        "ScrybeBroadcast" + iterator,
                        defaultScrybe);
                    ScrybeCasts.Add(scrybeCast);

                    Configurable<float> volumeCast = config.Bind(
                        "VolumeBroadcast" + iterator,
                        defaultVolume,
                        new ConfigAcceptableRange<float>(0, 2));
                    VolumeCasts.Add(volumeCast);

                    Configurable<bool> enableCast = config.Bind(
                        "EnableBroadcast" + iterator,
                        true,
                        new ConfigurableInfo("Will enable ScrybeOver" + iterator + " when checked!", null, "", "Enable ScrybeOver" + iterator));
                    EnableCasts.Add(enableCast);
                }
            }
        }

        public override void Initialize()
        {
            // Tab 0 holds the four fixed rows and tab 1 the per-sender rows. The tab argument
            // passed to the builders below is a position in Tabs.
            OpTab BaseOption = new OpTab(this, "Base Options");
            OpTab BroadcastOption = new OpTab(this, "Broadcast Options");

            Tabs = new OpTab[]
            {
                BaseOption,
                BroadcastOption
            };

            // Rows are placed about 153 units apart, from 500 at the top down to 40. Each row also
            // uses the 40 units above its y for its heading label.
            NewScrybeMenu(ScrybeText, VolumeText, EnableText, 500f, "Text", 0);
            NewScrybeMenu(ScrybeIter, VolumeIter, EnableIter, 346f, "Iterator", 0);
            NewScrybeMenu(ScrybeEcho, VolumeEcho, EnableEcho, 193f, "Echo", 0);
            NewScrybeMenu(ScrybeCast, VolumeCast, EnableCast, 40f, "Broadcast", 0);
            BroadcastMenu(1);
        }

        private void NewScrybeMenu(Configurable<string> scrybe, Configurable<float> volume, Configurable<bool> enable, float y, string mode, int tab)
        {
            // Shifts the heading left by three units per letter of mode so longer names stay
            // roughly centred. "Text" gives 12 and x 185, while "Broadcast" gives 27 and x 170.
            float mode_space = (mode.Length * 3);
            AddLabel(197f - mode_space, y + 40f, "Select which Scrybe to ScrybeOver" + mode + "!", tab);
            AddFloatSlider(volume, 90f, y - 5f, 100, 1, false, false, tab);
            AddLabel(30f, y, "Volume:", tab);
            // The item names must match the strings Plugin.Scrybe_Index recognises, because the
            // setting's string is passed to it.
            AddComboBox(scrybe, 255f, y, 100f, new List<ListItem>
            {
                new ListItem("Leshy", 0),
                new ListItem("Grimora", 1),
                new ListItem("P03", 2),
                new ListItem("Magnificus", 3)
            }, tab);
            AddLabel(205f, y, "Scrybe:", tab);
            AddCheckbox(enable, 370f, y, tab);
        }

        /// <summary>
        /// Builds one row per bound sender, in the same order as ScrybeCasts, VolumeCasts and
        /// EnableCasts.
        /// </summary>
        private void BroadcastMenu(int tab)
        {
            AddLabel(116f, 540f, "Select which Scrybe to ScrybeOverBroadcast for each iterator!", tab);
            int iteratorsCount = ScrybeCasts.Count;
            // With no sender lines read, only these explanatory labels appear, and Plugin plays
            // broadcasts with the general Broadcast voice.
            if (iteratorsCount == 0) 
            {
                AddLabel(135f, 500f, "No file 'iteratorscrybes.txt' found or file is empty.", tab);
                AddLabel(120f, 485f, "All broadcasts will default to ScrybeOverBroadcast Scrybe!", tab);
            }
            for (int i = 0; i < iteratorsCount; i++)
            {
                // Spaces rows evenly downward from 500, 500/count apart. Four senders give y
                // values of 500, 375, 250 and 125.
                float y = 500f - ((float)i / iteratorsCount * 500f);
                AddFloatSlider(VolumeCasts[i], 90f, y - 5f, 100, 1, false, false, tab);
                AddLabel(30f, y, "Volume:", tab);
                AddComboBox(ScrybeCasts[i], 255f, y, 100f, new List<ListItem>
                {
                    new ListItem("Leshy", 0),
                    new ListItem("Grimora", 1),
                    new ListItem("P03", 2),
                    new ListItem("Magnificus", 3)
                }, tab);
                AddLabel(205f, y, "Scrybe:", tab);
                AddCheckbox(EnableCasts[i], 370f, y, tab);
            }
        }

        private void AddLabel(float x, float y, string message, int tab)
        {
            OpLabel OpLabel = new OpLabel(x, y, message, false);
            Tabs[tab].AddItems(OpLabel);
        }

        /// <summary>
        /// Reads the caption from option.info.Tags[0], so option must have been bound with a
        /// ConfigurableInfo carrying a string tag, as the enable settings are. The label sits 40
        /// units right of the box and shares its hover description.
        /// </summary>
        private void AddCheckbox(Configurable<bool> option, float x, float y, int tab)
        {
            OpCheckBox OpCheckBox = new OpCheckBox(option, new Vector2(x, y))
            {
                description = option.info.description
            };
            OpLabel OpEnableLabel = new OpLabel(x + 40f, y + 2f, option.info.Tags[0] as string, false)
            {
                description = option.info.description
            };
            Tabs[tab].AddItems(new UIelement[]
            {
                OpCheckBox,
                OpEnableLabel
            });
        }

        /// <summary>
        /// Integer slider whose upper bound is set by max.
        /// </summary>
        private void AddSlider(Configurable<int> option, float x, float y, int length, int max, bool hideLabel, int tab)
        {
            OpSlider OpSlider = new OpSlider(option, new Vector2(x, y), length, false)
            {
                max = max,
                hideLabel = hideLabel,
            };
            Tabs[tab].AddItems(OpSlider);
        }

        /// <summary>
        /// deciPlace sets the number of decimals shown; every caller passes 1.
        /// </summary>
        private void AddFloatSlider(Configurable<float> option, float x, float y, int length, byte deciPlace, bool vertical, bool hideLabel, int tab)
        {
            OpFloatSlider OpFloatSlider = new OpFloatSlider(option, new Vector2(x, y), length, deciPlace: deciPlace, vertical: vertical)
            {
                hideLabel = hideLabel
            };
            Tabs[tab].AddItems(OpFloatSlider);
        }

        /// <summary>
        /// Places a drop-down of listItems, width units wide, linked to option.
        /// </summary>
        private void AddComboBox(Configurable<string> option, float x, float y, float width, List<ListItem> listItems, int tab)
        {
            OpComboBox OpComboBox = new OpComboBox(option, new Vector2(x, y), width, listItems);
            Tabs[tab].AddItems(OpComboBox);
        }

        public override void Update()
        {
        }
    }
}
