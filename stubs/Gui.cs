// Stand-in for the game's GUI (Verse, RimWorld): each call records what it draws in the current frame, in window
// coordinates, and a click point or typed text set by the host reaches the first control that takes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Verse;

namespace Verse
{
	public enum GameFont { Small, Medium }

	public static class FrameRecord
	{
		public static List<string> items = new List<string>();
		public static Vector2? click;
		public static string typed;
		internal static Vector2 offset;
		internal static Stack<Vector2> scrollOffsets = new Stack<Vector2>();

		public static void Begin(Vector2? clickAt, string text)
		{
			items.Clear();
			click = clickAt;
			typed = text;
			offset = new Vector2();
		}

		internal static Rect Shifted(Rect rect) => new Rect(rect.x + offset.x, rect.y + offset.y, rect.width, rect.height);
		internal static void Add(string kind, Rect rect, string text) => items.Add($"{kind} {Shifted(rect)} [{GUI.contentColor}] {text}");
		internal static bool Over(Rect rect) => click is Vector2 point && Shifted(rect).Contains(point);

		internal static bool Clicked(Rect rect)
		{
			bool hit = Over(rect);
			if (hit) click = null;
			return hit;
		}
	}

	public static class Widgets
	{
		public static void Label(Rect rect, string label) => FrameRecord.Add("label", rect, label);
		public static void NoneLabelCenteredVertically(Rect rect, string label) => FrameRecord.Add("label", rect, label);
		public static void DrawHighlight(Rect rect) => FrameRecord.Add("highlight", rect, "");
		public static void DrawHighlightSelected(Rect rect) => FrameRecord.Add("selected", rect, "");
		/// <summary>
		/// scale is ignored and only the texture name is recorded.
		/// </summary>
		public static void DrawTextureFitted(Rect outerRect, Texture2D tex, float scale) => FrameRecord.Add("texture", outerRect, tex?.name);
		public static bool ButtonInvisible(Rect butRect, bool doMouseoverSound = true) => FrameRecord.Clicked(butRect);

		public static bool ButtonText(Rect rect, string label, bool drawBackground = true, bool doMouseoverSound = true, bool active = true)
		{
			FrameRecord.Add("button", rect, label);
			return FrameRecord.Clicked(rect);
		}

		public static bool RadioButtonLabeled(Rect rect, string labelText, bool chosen)
		{
			FrameRecord.Add("radio", rect, labelText + (chosen ? " (on)" : " (off)"));
			return FrameRecord.Clicked(rect);
		}

		public static void Checkbox(float x, float y, ref bool checkOn, float size = 24f, bool disabled = false, bool paintable = false, Texture2D texChecked = null, Texture2D texUnchecked = null)
		{
			Rect rect = new Rect(x, y, size, size);
			if (FrameRecord.Clicked(rect)) checkOn = !checkOn;
			FrameRecord.Add("checkbox", rect, checkOn ? "on" : "off");
		}

		public static string TextField(Rect rect, string text)
		{
			text = FrameRecord.typed ?? text;
			FrameRecord.typed = null;
			FrameRecord.Add("textfield", rect, text);
			return text;
		}

		/// <summary>
		/// Only shifts later controls by the view's position minus the scroll position; nothing
		/// outside outRect is clipped and no scrollbar is drawn, unlike the game's scroll view.
		/// </summary>
		public static void BeginScrollView(Rect outRect, ref Vector2 scrollPosition, Rect viewRect, bool showScrollbars = true)
		{
			FrameRecord.scrollOffsets.Push(FrameRecord.offset);
			FrameRecord.offset = new Vector2(FrameRecord.offset.x + outRect.x - scrollPosition.x, FrameRecord.offset.y + outRect.y - scrollPosition.y);
		}

		public static void EndScrollView() => FrameRecord.offset = FrameRecord.scrollOffsets.Pop();
	}

	public static class Text
	{
		public static GameFont Font = GameFont.Small;
		public static TextAnchor Anchor;
		public static float LineHeight => Font == GameFont.Medium ? 30f : 22f;
		/// <summary>
		/// A fixed 7 or 11 pixels per character, where the game measures text with the font.
		/// </summary>
		private static float CharWidth => Font == GameFont.Medium ? 11f : 7f;
		public static Vector2 CalcSize(string text) => new Vector2(text.Length * CharWidth, LineHeight);
		public static float CalcHeight(string text, float width) => text.Split('\n').Sum(line => Math.Max(1, (int)Math.Ceiling(line.Length * CharWidth / width))) * LineHeight;
	}

	public static class GenUI
	{
		public static void ResetLabelAlign() => Text.Anchor = TextAnchor.UpperLeft;
		public static Rect ContractedBy(this Rect rect, float margin) => new Rect(rect.x + margin, rect.y + margin, rect.width - 2f * margin, rect.height - 2f * margin);
	}

	public static class GenText
	{
		public static string ToStringYesNo(this bool b) => (b ? "Yes" : "No").Translate();

		public static string Truncate(this string str, float width)
		{
			if (Text.CalcSize(str).x <= width) return str;
			while (str.Length > 0 && Text.CalcSize(str + "...").x > width)
				str = str.Substring(0, str.Length - 1);
			return str + "...";
		}
	}

	public static class Mouse { public static bool IsOver(Rect rect) => FrameRecord.Over(rect); }
	public static class TooltipHandler { public static void TipRegion(Rect rect, string tip) => FrameRecord.Add("tooltip", rect, tip); }

	public static class ContentFinder<T> where T : class
	{
		/// <summary>Finds Textures/itemPath.png in the running mods.</summary>
		public static T Get(string itemPath, bool reportFailure = true)
		{
			if (LoadedModManager.RunningMods.Any(m => File.Exists(Path.Combine(m.RootDir, "Textures", itemPath + ".png"))))
				return new Texture2D { name = itemPath } as T;
			if (reportFailure) Log.Error("Could not load Texture2D at '" + itemPath + "'");
			return null;
		}
	}

	public abstract class Window
	{
		public bool doWindowBackground = true;
		public virtual void PreOpen() { }
		public virtual void PostClose() { }
		public abstract void DoWindowContents(Rect inRect);
	}
}

namespace Verse.Sound
{
	/// <summary>
	/// Plays nothing, where the game plays the sound.
	/// </summary>
	public static class SoundStarter { public static void PlayOneShotOnCamera(this SoundDef soundDef, Map onlyThisMap = null) { } }
}

namespace RimWorld
{
	public abstract class MainTabWindow : Window { public override void DoWindowContents(Rect inRect) { } }
}
