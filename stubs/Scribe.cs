// Stand-in for the game's saving and loading (Verse): XML files; loading runs ExposeData in LoadingVars, then PostLoadInit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Verse
{
	public interface IExposable { void ExposeData(); }
	public enum LoadSaveMode { Inactive, Saving, LoadingVars, PostLoadInit }
	public enum LookMode { Undefined, Deep }

	public static class Scribe
	{
		public static LoadSaveMode mode;
		internal static XElement current;

		/// <summary>Writes a file with one element a named part.</summary>
		public static void SaveParts(string file, IEnumerable<(string, IExposable)> parts)
		{
			mode = LoadSaveMode.Saving;
			XElement root = new XElement("savegame");
			foreach ((string name, IExposable part) in parts)
				root.Add(Expose(new XElement(name), part));
			root.Save(file);
			mode = LoadSaveMode.Inactive;
		}

		/// <summary>Hands each part that the file holds its element.</summary>
		public static void LoadParts(string file, IEnumerable<(string, IExposable)> parts)
		{
			XElement root = XElement.Load(file);
			foreach (LoadSaveMode pass in new[] { LoadSaveMode.LoadingVars, LoadSaveMode.PostLoadInit })
			{
				mode = pass;
				foreach ((string name, IExposable part) in parts)
					if (root.Element(name) is XElement element)
						Expose(element, part);
			}
			mode = LoadSaveMode.Inactive;
		}

		internal static XElement Expose(XElement element, IExposable obj)
		{
			XElement parent = current;
			current = element;
			obj.ExposeData();
			current = parent;
			return element;
		}
	}

	public static class Scribe_Values
	{
		public static void Look<T>(ref T value, string label, T defaultValue = default)
		{
			if (Scribe.mode == LoadSaveMode.Saving)
				Scribe.current.Add(new XElement(label, Convert.ToString(value, CultureInfo.InvariantCulture)));
			else if (Scribe.mode == LoadSaveMode.LoadingVars)
				value = Scribe.current.Element(label) is XElement e ? (T)Convert.ChangeType(e.Value, typeof(T), CultureInfo.InvariantCulture) : defaultValue;
		}
	}

	public static class Scribe_Collections
	{
		/// <summary>LookMode.Deep: an li element an item; while loading each item is made with its parameterless constructor.</summary>
		public static void Look<T>(ref List<T> list, string label, LookMode lookMode)
		{
			if (Scribe.mode == LoadSaveMode.Saving && list != null)
				Scribe.current.Add(new XElement(label, list.Select(item => Scribe.Expose(new XElement("li"), (IExposable)item))));
			else if (Scribe.mode == LoadSaveMode.LoadingVars)
				list = Scribe.current.Element(label)?.Elements("li").Select(li =>
				{
					T item = Activator.CreateInstance<T>();
					Scribe.Expose(li, (IExposable)item);
					return item;
				}).ToList();
		}
	}
}
