// Stand-in for the game's options-menu UI: configurables kept by key, and tabs that keep their
// elements in order so that a host can draw them.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Menu.Remix.MixedUI
{
    public class OptionInterface
    {
        public ConfigHolder config = new ConfigHolder();
        public OpTab[] Tabs;

        public virtual void Initialize()
        {
        }

        public virtual void Update()
        {
        }
    }

    public class ConfigHolder
    {
        public readonly Dictionary<string, ConfigurableBase> configurables = new Dictionary<string, ConfigurableBase>();

        public Configurable<T> Bind<T>(string key, T defaultValue, ConfigAcceptableRange<T> range)
        {
            return Keep(new Configurable<T>(key, defaultValue, range, null));
        }

        public Configurable<T> Bind<T>(string key, T defaultValue, ConfigurableInfo info = null)
        {
            return Keep(new Configurable<T>(key, defaultValue, null, info));
        }

        private Configurable<T> Keep<T>(Configurable<T> configurable)
        {
            configurables[configurable.key] = configurable;
            return configurable;
        }
    }

    public abstract class ConfigurableBase
    {
        public string key;

        /// <summary>The value as an object; set from text in the invariant culture.</summary>
        public abstract object BoxedValue { get; set; }
    }

    public class Configurable<T> : ConfigurableBase
    {
        private readonly ConfigAcceptableRange<T> range;
        private T value;
        public ConfigurableInfo info;

        public Configurable(string key, T defaultValue, ConfigAcceptableRange<T> range, ConfigurableInfo info)
        {
            this.key = key;
            this.info = info;
            this.range = range;
            Value = defaultValue;
        }

        public T Value
        {
            get => value;
            set => this.value = range == null ? value : range.Clamp(value);
        }

        public override object BoxedValue
        {
            get => Value;
            set => Value = (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    public class ConfigAcceptableRange<T>
    {
        private readonly T min;
        private readonly T max;

        public ConfigAcceptableRange(T min, T max)
        {
            this.min = min;
            this.max = max;
        }

        public T Clamp(T value)
        {
            Comparer<T> order = Comparer<T>.Default;
            return order.Compare(value, min) < 0 ? min : order.Compare(value, max) > 0 ? max : value;
        }
    }

    public class ConfigurableInfo
    {
        public string description;
        public object[] Tags;

        public ConfigurableInfo(string description, object acceptable = null, string autoTab = "", params object[] tags)
        {
            this.description = description;
            Tags = tags;
        }
    }

    public class OpTab
    {
        public string name;
        public readonly List<UIelement> items = new List<UIelement>();

        /// <summary>
        /// The owner is ignored here.
        /// </summary>
        public OpTab(OptionInterface owner, string name)
        {
            this.name = name;
        }

        public void AddItems(params UIelement[] elements)
        {
            items.AddRange(elements);
        }
    }

    public class UIelement
    {
        public Vector2 pos;
        public string description;
    }

    /// <summary>An element that shows and sets one configurable.</summary>
    public class UIconfig : UIelement
    {
        public ConfigurableBase cfgEntry;

        public UIconfig(ConfigurableBase cfgEntry, Vector2 pos)
        {
            this.cfgEntry = cfgEntry;
            this.pos = pos;
        }
    }

    public class OpLabel : UIelement
    {
        public string text;

        /// <summary>
        /// bigText is ignored here, while the game's label uses it to pick the larger font.
        /// </summary>
        public OpLabel(float x, float y, string text, bool bigText)
        {
            pos = new Vector2(x, y);
            this.text = text;
        }
    }

    public class OpCheckBox : UIconfig
    {
        public OpCheckBox(Configurable<bool> config, Vector2 pos) : base(config, pos)
        {
        }
    }

    public class OpSlider : UIconfig
    {
        public int max;
        public bool hideLabel;

        /// <summary>
        /// Length and orientation are ignored here, while the game's slider takes its size and
        /// direction from them.
        /// </summary>
        public OpSlider(Configurable<int> config, Vector2 pos, int length, bool vertical) : base(config, pos)
        {
        }
    }

    public class OpFloatSlider : UIconfig
    {
        public bool hideLabel;

        public OpFloatSlider(Configurable<float> config, Vector2 pos, int length, byte deciPlace, bool vertical) : base(config, pos)
        {
        }
    }

    public class OpComboBox : UIconfig
    {
        /// <summary>
        /// The list of items is ignored here, so nothing limits the value to those names, while the
        /// game's combo box offers them as its choices.
        /// </summary>
        public OpComboBox(Configurable<string> config, Vector2 pos, float width, List<ListItem> items) : base(config, pos)
        {
        }
    }

    public class ListItem
    {
        public string name;
        public int value;

        public ListItem(string name, int value)
        {
            this.name = name;
            this.value = value;
        }
    }
}
