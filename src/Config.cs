/*
 * Loads an XML configuration into a static ConfigData, fills in default paths and settings,
 * expands $tag$ references in path values, applies screen and quality settings, and hands values
 * to callers through implicit conversions. Each load entry point replaces data and then calls
 * CompleteLoad: Load reads persistentDataPath/Data/config.xml, LoadFromResources reads the config
 * TextAsset, and the download callback parses the received bytes. CompleteLoad adds defaults and
 * resolves every path into ExpandedPaths; in play mode only, it also applies settings, sets Loaded
 * and raises OnCompleted. Path, Var and the private Setting all read the shared static data, so
 * they need a finished load first. Values come back as ConfigDataParam, which trims text and
 * converts it to string, bool, numbers or vectors.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Xml.Serialization;

public class Config
{
    /* Loaders */
#region Loaders
	private static bool loaded = false;
	/// <summary>
	/// Shared by every query and replaced wholesale by each load entry point.
	/// </summary>
	private static ConfigData data;

	private static Config instance = null;
    public static event Action<string> OnError;
    public static event Action OnCompleted;

    public static Config Instance
    {
        get { return instance; }
    }

	public static bool Loaded
	{
		get { return loaded; }
	}

	public static string AppPath
	{
		get { return Path("app", true); }
	}

	public static string DataPath
	{
		get { return Path("data", true); }
	}
#endregion

	/* Defaults */
#region Defaults
	private const string dataFolderPath = "/Data";
	private const string configFilePath = "/config.xml";

	/// <summary>
	/// Runs before path expansion, so path values can refer to $app$ and $data$. Default paths go
	/// straight into ExpandedPaths through AddPath, unresolved, so Save does not write them back;
	/// default settings go into the Settings array and are saved.
	/// </summary>
	private static void LoadDefaults()
	{
		if (!data.Paths.Any(p => p.Tag == "app"))
		{
			data.AddPath("app", GetAppPathWWW());
		}

		if (!data.Paths.Any(p => p.Tag == "data"))
		{
			data.AddPath("data", GetDefaultDataPath(true));
		}

		if (data.GetSetting("show_cursor") == null)
		{
			data.AddSetting("show_cursor", "true");
		}

		if (data.GetSetting("resolution") == null)
		{
			// An empty value makes DoSettings leave the resolution unchanged; fullscreen and
			// quality are treated the same way.
			data.AddSetting("resolution", string.Empty);
		}

		if (data.GetSetting("fullscreen") == null)
		{
			data.AddSetting("fullscreen", string.Empty);
		}

		if (data.GetSetting("quality") == null)
		{
			data.AddSetting("quality", string.Empty);
		}
	}

	/// <summary>
	/// Clears the loaded flag and drops the current data before a file or resource load.
	/// </summary>
	private static void Reset()
	{
		loaded = false;
		data = null;
	}
#endregion

	/* Path Properties */
#region Path Properties

	public static string GetAppPath()
	{
		return Application.persistentDataPath;
	}

	public static string GetAppPathWWW()
	{
		return "file://" + GetAppPath();
	}

	public static string GetDefaultDataPath(bool www = false)
	{
		return www ? (GetAppPathWWW() + dataFolderPath) : (GetAppPath() + dataFolderPath);
	}

#endregion

	/* Loading */
#region Loading

	public static void Load()
	{
		Reset();
		// Reads the non-www form of the default data path, that is persistentDataPath +
		// /Data/config.xml.
		data = ObjectXMLSerializer<ConfigData>.Load(GetDefaultDataPath() + configFilePath, ObjectXMLSerializer<ConfigData>.SerializedFormat.Document);

		CompleteLoad();
	}

	public static void LoadFromResources()
	{
		Reset();
        // Expects a TextAsset named config under a Resources folder.
        var asset = (TextAsset)Resources.Load("config");
        data = ObjectXMLSerializer<ConfigData>.Load(new MemoryStream(asset.bytes));

		CompleteLoad();
	}

	static void download_OnXmlCompleted(XmlDownload sender, XmlDocument doc)
	{
		// Parses the raw downloaded bytes and does not use the XmlDocument argument. Reset is not
		// called here, so Loaded keeps its earlier value until CompleteLoad sets it.
		data = ObjectXMLSerializer<ConfigData>.Load(new MemoryStream(sender.Bytes));

		CompleteLoad();
	}

	private static void CompleteLoad()
	{
		LoadDefaults();

		// Paths resolve in file order, and each lookup sees only entries already in ExpandedPaths.
		// A path can therefore refer to the defaults or to earlier paths. Example: "$app$/Movies"
		// becomes the app value followed by /Movies, while $later$, naming a path further down, is
		// left as the bare word later.
		foreach (ConfigData.ConfigPath path in data.Paths)
		{
			ConfigData.ConfigPath expandedPath = new ConfigData.ConfigPath();
			expandedPath.Tag = path.Tag;
			expandedPath.Value = ResolvePath(path.Value);
			data.ExpandedPaths.Add(expandedPath);
		}

		// Outside play mode, as in editor scripts, paths are still expanded but settings are not
		// applied, Loaded stays false and OnCompleted is not raised.
		if (Application.isPlaying)
		{
			DoSettings();

			loaded = true;

			if (Config.OnCompleted != null)
				Config.OnCompleted();
		}
	}

	public static void Save()
	{
		Save(GetDefaultDataPath() + configFilePath);
	}

	/// <summary>
	/// ExpandedPaths is XmlIgnore, so only the raw settings, vars and paths are written.
	/// </summary>
	public static void Save(string path)
	{
		ObjectXMLSerializer<ConfigData>.Save(data, path, ObjectXMLSerializer<ConfigData>.SerializedFormat.Document);
	}
#endregion

#region Settings Applying

	private static void DoSettings()
	{
		// Setting converts implicitly to its trimmed string for this test, and to bool on the
		// assignment below, where only "true" in any case gives true.
		if (!string.IsNullOrEmpty(Setting("show_cursor")))
		{
			Screen.showCursor = Setting("show_cursor");
		}

		if (!string.IsNullOrEmpty(Setting("fullscreen")))
		{
			Screen.fullScreen = Setting("fullscreen");
		}

		if (!string.IsNullOrEmpty(Setting("resolution")))
		{
			// Expects WIDTHxHEIGHT; for example "1280 x 720" splits into 1280 and 720 after
			// trimming. The current Screen.fullScreen value is passed on to SetResolution.
			string[] split = ((string)Setting("resolution")).Split('x');
			Screen.SetResolution(int.Parse(split[0].Trim()), int.Parse(split[1].Trim()), Screen.fullScreen);
		}

		if (!string.IsNullOrEmpty(Setting("quality")))
		{
			// Converts through the string operator, so a non-numeric value throws from int.Parse
			// instead of falling back to 0 as the int operator would.
			QualitySettings.SetQualityLevel(int.Parse(Setting("quality")));
		}
	}
#endregion

	/* Querying */
#region Querying

	public static string ResolvePath(string path)
	{
		string resolvedPath = path;

		// Matches text between two dollar signs; for example, $data$ gives the tag data.
		var replace = new Regex(@"\$(?<tag>[^\$]+)\$");
		resolvedPath = replace.Replace(resolvedPath, delegate(Match m) {

			string tag = m.Groups["tag"].Value;

			// A known tag becomes its www path value; an unknown one is replaced by the tag text
			// alone, dropping the dollar signs.
			if (data.ExpandedPaths.FirstOrDefault(p => p.Tag == tag) != null)
			{
				return Path(tag);				
			}

			return tag;
		});

		resolvedPath = resolvedPath.Replace("\\", "/").Replace("//", "/");

		var replace2 = new Regex(@":/[^/]");
		resolvedPath = replace2.Replace(resolvedPath, delegate(Match m) {
			
			string s;
			if (Application.platform == RuntimePlatform.OSXEditor ||
			    Application.platform == RuntimePlatform.Android ||
			    Application.platform == RuntimePlatform.IPhonePlayer ||
			    Application.platform == RuntimePlatform.OSXPlayer)
			{
				if (resolvedPath.StartsWith("file://"))
				{
					s = ":///" + m.Value[2];
				}
				else
				{
					s = "://" + m.Value[2];
				}
			}
			else
			{
				s = "://" + m.Value[2];
			}
				
			return s;        
		});

		if (Application.platform == RuntimePlatform.OSXEditor ||
		    Application.platform == RuntimePlatform.Android ||
		    Application.platform == RuntimePlatform.IPhonePlayer ||
		    Application.platform == RuntimePlatform.OSXPlayer)
		{
			if (resolvedPath.StartsWith("file://"))
			{
				resolvedPath = resolvedPath.Replace("file://", "file:///");
			}
		}

		return resolvedPath;
	}

	public static string Path(string tag, bool www = true)
	{
		ConfigData.ConfigPath path = data.GetPath(tag);

		if (path != null)
		{
			return www ? path.Value : (path.Value.Replace("file://", string.Empty));
		}
		else
		{
			Debug.LogError("Config Query Error: Asking for the path tagged \"" + tag + "\", not found in the XML.");
			return null;
		}		
	}

	/// <summary>
	/// A missing setting is logged and returned as an empty value, so conversions see "" rather
	/// than null.
	/// </summary>
	private static ConfigDataParam Setting(string name)
	{
		ConfigData.ConfigSetting setting = data.GetSetting(name);

		if (setting != null)
		{
			return new ConfigDataParam(name, !string.IsNullOrEmpty(setting.Value) ? setting.Value : string.Empty);
		}
		else
		{
			Debug.LogError("Config Query Error: Asking for the setting named \"" + name + "\", not found in the XML.");
			return new ConfigDataParam(name, string.Empty);
		}
	}

    /// <summary>
    /// Public counterpart of Setting for the vars section; a missing or empty value gives an empty
    /// parameter.
    /// </summary>
    public static ConfigDataParam Var(string name)
    {
        ConfigData.ConfigVar var = data.GetVar(name);

        if (var != null)
        {
            return new ConfigDataParam(name, !string.IsNullOrEmpty(var.Value) ? var.Value : string.Empty);
        }
        else
        {
            Debug.LogError("Config Query Error: Asking for the var named \"" + name + "\", not found in the XML.");
            return new ConfigDataParam(name, string.Empty);
        }
    }

    /// <summary>
    /// Changes only a var that already exists; an unknown name is ignored, not added.
    /// </summary>
    public static void SetVar(string name, string value)
    {
        data.SetVar(name, value);
    }
#endregion

    /* Data */
#region Data

    [Serializable]
    [XmlRootAttribute("config", Namespace="")]
	public class ConfigData
	{
        private ConfigSetting[] settings;
        private ConfigVar[] vars;
		private ConfigPath[] paths;

        [XmlArray("settings"), XmlArrayItem("setting", typeof(ConfigSetting))]
        public ConfigSetting[] Settings { 
            get { return settings; }
            set { settings = value; } 
        }

        [XmlArray("vars"), XmlArrayItem("var", typeof(ConfigVar))]
        public ConfigVar[] Vars { 
            get { return vars; }
            set { vars = value; } 
        }

		[XmlArray("paths"), XmlArrayItem("path", typeof(ConfigPath))]
		public ConfigPath[] Paths {
			get { return paths; }
			set { paths = value; }
		}

        /// <summary>
        /// Filled with resolved values by AddPath and CompleteLoad; every Path lookup reads this
        /// list, not Paths.
        /// </summary>
        List<ConfigPath> expandedPaths = new List<ConfigPath>();
		[XmlIgnore]
		public List<ConfigPath> ExpandedPaths {
			get { return expandedPaths; }
			set { expandedPaths = value; }
		}

        /// <summary>
        /// Copies the array to a list, appends and copies back. Existing names are not checked, and
        /// GetSetting returns the first match.
        /// </summary>
        public void AddSetting(string name, string value)
        {
            var list = settings.ToList();
            list.Add(new ConfigSetting() { Name = name, Value = value });
            settings = list.ToArray();
        }

        public void AddVar(string name, string value)
        {
            var list = vars.ToList();
            list.Add(new ConfigVar() { Name = name, Value = value });
            vars = list.ToArray();
        }

		public void AddPath(string tag, string value)
		{
			expandedPaths.Add(new ConfigPath() { Tag = tag, Value = value });
		}

		/// <summary>
		/// Searches the static Config.data rather than this instance; GetVar, SetVar and GetPath do
		/// the same.
		/// </summary>
		public ConfigSetting GetSetting(string name)
		{
			foreach (ConfigSetting setting in Config.data.Settings)
			{
				if (setting.Name == name)
				{
					return setting;
				}
			}

			return null;
		}

        public ConfigVar GetVar(string name)
        {
            return Config.data.Vars.FirstOrDefault(v => v.Name == name);
        }

        public void SetVar(string name, string value)
        {
            ConfigVar var = Config.data.Vars.FirstOrDefault(v => v.Name == name);
            if (var != null)
            {
                var.Value = value;
            }
        }

		public ConfigPath GetPath(string tag)
		{
			return Config.data.ExpandedPaths.FirstOrDefault(p => p.Tag == tag);
		}

        public class ConfigSetting
		{
            [XmlAttribute("name")]
            public string Name { get; set; }

            [XmlText]
            public string Value { get; set; }
        }

        public class ConfigVar
        {
            [XmlAttribute("name")]
            public string Name { get; set; }

            [XmlText]
            public string Value { get; set; }
        }

		public class ConfigPath
		{
			[XmlAttribute("tag")]
			public string Tag { get; set; }

			[XmlText]
			public string Value { get; set; }
		}		
	}

    /// <summary>
    /// Carries the name only for warning messages; every conversion works on the trimmed text.
    /// </summary>
    public struct ConfigDataParam
    {
        string name;
        string dataRaw;

        string data
        {
            get
            {
                return dataRaw.Trim();
            }
        }

        public ConfigDataParam(string name, string data)
        {
            this.name = name;
            this.dataRaw = data;
        }

        public static implicit operator string(ConfigDataParam var)
        {
            return var.data;
        }

        public static implicit operator bool(ConfigDataParam var)
        {
            return var.data.ToLower() == "true";
        }

        /// <summary>
        /// A parse failure, including empty text, logs a warning and returns 0, which cannot be
        /// told apart from a stored 0. The float and double operators return NaN instead.
        /// </summary>
        public static implicit operator uint(ConfigDataParam var)
        {
            try
            {
                return uint.Parse(var.data);
            }
            catch
            {
                Debug.LogWarning("Config Query Error: Asking for the uint named \"" + var.name + "\", not found in the XML.");
                return 0;
            }
        }

        public static implicit operator int(ConfigDataParam var)
        {
            try
            {
                return int.Parse(var.data);
            }
            catch
            {
                Debug.LogWarning("Config Query Error: Asking for the int named \"" + var.name + "\", not found in the XML.");
                return 0;
            }
        }

        public static implicit operator float(ConfigDataParam var)
        {
            try
            {
                return float.Parse(var.data);
            }
            catch
            {
                Debug.LogWarning("Config Query Error: Asking for the float named \"" + var.name + "\", not found in the XML.");
                return float.NaN;
            }
        }

        public static implicit operator double(ConfigDataParam var)
        {
            try
            {
                return double.Parse(var.data);
            }
            catch
            {
                Debug.LogWarning("Config Query Error: Asking for the double named \"" + var.name + "\", not found in the XML.");
                return double.NaN;
            }
        }

		public static implicit operator Vector2(ConfigDataParam var)
		{
			try
			{
				// Expects comma-separated components; for example, " 1, 2.5 " gives (1, 2.5). Too
				// few components make indexing fail and return NaN in every component, while extra
				// components are ignored.
				string[] split = var.data.Split(',');
				return new Vector2(float.Parse(split[0].Trim()), float.Parse(split[1].Trim()));
			}
			catch
			{
				Debug.LogWarning("Config Query Error: Asking for the Vector2 named \"" + var.name + "\", not found in the XML.");
				return new Vector2(float.NaN, float.NaN);
			}
		}

		public static implicit operator Vector3(ConfigDataParam var)
		{
			try
			{
				string[] split = var.data.Split(',');
				return new Vector3(float.Parse(split[0].Trim()), float.Parse(split[1].Trim()), float.Parse(split[2].Trim()));
			}
			catch
			{
				Debug.LogWarning("Config Query Error: Asking for the Vector3 named \"" + var.name + "\", not found in the XML.");
				return new Vector3(float.NaN, float.NaN, float.NaN);
			}
		}

		public static implicit operator Vector4(ConfigDataParam var)
		{
			try
			{
				string[] split = var.data.Split(',');
				return new Vector4(float.Parse(split[0].Trim()), float.Parse(split[1].Trim()), float.Parse(split[2].Trim()), float.Parse(split[3].Trim()));
			}
			catch
			{
				Debug.LogWarning("Config Query Error: Asking for the Vector4 named \"" + var.name + "\", not found in the XML.");
				return new Vector4(float.NaN, float.NaN, float.NaN, float.NaN);
			}
		}
    }
#endregion
}
