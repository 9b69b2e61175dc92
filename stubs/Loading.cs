// Stand-in for the game's mod loading (Verse): reads each mod folder's About, Assemblies, Defs and Keyed strings,
// then fills the [DefOf] classes, runs the [StaticConstructorOnStartup] classes and constructs each Mod.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using RimWorld;
using UnityEngine;

namespace Verse
{
	public class ModContentPack
	{
		public string RootDir, Name;
		public bool IsCoreMod;
		public List<Def> AllDefs = new List<Def>();
		public List<Assembly> assemblies = new List<Assembly>();
		public string FolderName => Path.GetFileName(RootDir);
	}

	public static class LoadedModManager
	{
		public static List<ModContentPack> RunningMods = new List<ModContentPack>();
		public static List<Mod> ModHandles = new List<Mod>();
		internal static Dictionary<string, string> keyed = new Dictionary<string, string>();

		/// <summary>Loads the folders in order; the first is the core.</summary>
		public static void LoadAll(IEnumerable<string> folders)
		{
			List<(Def, XElement)> defElements = new List<(Def, XElement)>();
			foreach (string folder in folders)
			{
				ModContentPack pack = new ModContentPack { RootDir = Path.GetFullPath(folder), IsCoreMod = RunningMods.Count == 0 };
				pack.Name = XElement.Load(Path.Combine(pack.RootDir, "About/About.xml")).Element("name").Value;
				RunningMods.Add(pack);
				foreach (string file in Files(pack, "Assemblies", "*.dll", SearchOption.TopDirectoryOnly))
					pack.assemblies.Add(Assembly.LoadFrom(file));
				List<Type> defTypes = GenTypes.AllTypes.Where(t => typeof(Def).IsAssignableFrom(t)).ToList();
				// Every def is made before any is filled, so references between defs find their target.
				foreach (string file in Files(pack, "Defs", "*.xml", SearchOption.AllDirectories))
					foreach (XElement element in XElement.Load(file).Elements())
					{
						Def def = (Def)Activator.CreateInstance(defTypes.First(t => t.Name == element.Name.LocalName));
						def.defName = element.Element("defName").Value;
						pack.AllDefs.Add(def);
						defElements.Add((def, element));
					}
				foreach (string file in Files(pack, "Languages/English/Keyed", "*.xml", SearchOption.AllDirectories))
					foreach (XElement element in XElement.Load(file).Elements())
						keyed[element.Name.LocalName] = element.Value;
			}
			foreach ((Def def, XElement element) in defElements)
				DirectXmlToObject.Fill(def, element);
			foreach (Type type in GenTypes.AllTypes.Where(t => t.IsDefined(typeof(DefOf))))
				foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
					field.SetValue(null, DirectXmlToObject.FindDef(field.FieldType, field.Name));
			foreach (Type type in GenTypes.AllTypes.Where(t => t.IsDefined(typeof(StaticConstructorOnStartup))))
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (ModContentPack pack in RunningMods)
				foreach (Type type in pack.assemblies.SelectMany(a => a.GetTypes()).Where(t => t.IsSubclassOf(typeof(Mod)) && !t.IsAbstract))
					ModHandles.Add((Mod)Activator.CreateInstance(type, pack));
		}

		private static string[] Files(ModContentPack pack, string folder, string pattern, SearchOption option)
		{
			string path = Path.Combine(pack.RootDir, folder);
			return Directory.Exists(path) ? Directory.GetFiles(path, pattern, option) : new string[0];
		}
	}

	/// <summary>Fills an object from XML: child elements are fields; a Def field takes a defName, a Type a full name.</summary>
	public static class DirectXmlToObject
	{
		public static void Fill(object obj, XElement element)
		{
			foreach (XElement child in element.Elements())
			{
				// A child with no matching field throws here, where the game logs an XML error and
				// goes on.
				FieldInfo field = obj.GetType().GetField(child.Name.LocalName);
				field.SetValue(obj, Parse(field.FieldType, child));
			}
		}

		private static object Parse(Type type, XElement element)
		{
			if (typeof(Def).IsAssignableFrom(type)) return FindDef(type, element.Value);
			if (type == typeof(Type)) return GenTypes.GetTypeInAnyAssembly(element.Value);
			if (type.IsEnum) return Enum.Parse(type, element.Value);
			if (type == typeof(string) || type.IsPrimitive) return Convert.ChangeType(element.Value, type, CultureInfo.InvariantCulture);
			if (type == typeof(List<StatModifier>))
				return element.Elements().Select(e => new StatModifier { stat = (StatDef)FindDef(typeof(StatDef), e.Name.LocalName), value = float.Parse(e.Value, CultureInfo.InvariantCulture) }).ToList();
			if (type.IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (XElement li in element.Elements("li"))
					list.Add(Parse(type.GetGenericArguments()[0], li));
				return list;
			}
			object obj = Activator.CreateInstance(type);
			Fill(obj, element);
			return obj;
		}

		internal static Def FindDef(Type type, string defName) => LoadedModManager.RunningMods.SelectMany(m => m.AllDefs).FirstOrDefault(d => type.IsInstanceOfType(d) && d.defName == defName);
	}

	public static class GenTypes
	{
		public static IEnumerable<Type> AllTypes => LoadedModManager.RunningMods.SelectMany(m => m.assemblies).Prepend(typeof(Def).Assembly).Distinct().SelectMany(a => a.GetTypes());
		public static Type GetTypeInAnyAssembly(string typeName) => AllTypes.FirstOrDefault(t => t.FullName == typeName);
	}

	public abstract class Mod
	{
		private ModSettings modSettings;
		public ModContentPack Content { get; }
		public Mod(ModContentPack content) { Content = content; }
		public virtual string SettingsCategory() => "";
		public virtual void DoSettingsWindowContents(Rect inRect) { }

		/// <summary>Makes T and loads it from this mod's file for T in the config folder, where there is one.</summary>
		public T GetSettings<T>() where T : ModSettings, new()
		{
			T settings = new T();
			// A new instance is made on every call, where the game keeps the first one and hands
			// it back on later calls.
			if (File.Exists(SettingsFile(typeof(T))))
				Scribe.LoadParts(SettingsFile(typeof(T)), new[] { ("ModSettings", (IExposable)settings) });
			return (T)(modSettings = settings);
		}

		public void WriteSettings()
		{
			if (modSettings == null) return;
			Directory.CreateDirectory(GenFilePaths.ConfigFolderPath);
			Scribe.SaveParts(SettingsFile(modSettings.GetType()), new[] { ("ModSettings", (IExposable)modSettings) });
		}

		private string SettingsFile(Type type) => Path.Combine(GenFilePaths.ConfigFolderPath, "Mod_" + Content.FolderName + "_" + type.Name + ".xml");
	}

	public abstract class ModSettings : IExposable { public virtual void ExposeData() { } }

	/// <summary>
	/// A folder relative to the working directory, where the game uses its own config folder in the
	/// user's save data.
	/// </summary>
	public static class GenFilePaths { public static string ConfigFolderPath = "Config"; }

	public static class Translator
	{
		/// <summary>The loaded Keyed text with {0}, {1} filled; an unknown key comes back as itself.</summary>
		public static string Translate(this string key, params object[] args) => LoadedModManager.keyed.TryGetValue(key, out string text) ? string.Format(text, args) : key;
	}

	/// <summary>
	/// Writes to the console, where the game writes to its log.
	/// </summary>
	public static class Log { public static void Error(string text) => Console.WriteLine("Error: " + text); }
}
