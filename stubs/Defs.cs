// Stand-in for the game's Defs (Verse, RimWorld): only the fields that the mod and the stand-in's content use.
using System;
using System.Collections.Generic;
using System.Linq;
using RimWorld;
using Verse;

namespace Verse
{
	public class Def
	{
		public string defName, label, description;
		public override string ToString() => defName;
	}

	public class ThingDef : Def
	{
		public RaceProperties race;
		public List<StatModifier> statBases = new List<StatModifier>();
		public static ThingDef Named(string defName) => DefDatabase<ThingDef>.GetNamed(defName, false);
	}

	public class RaceProperties
	{
		public bool Humanlike, packAnimal;
		public float lifeExpectancy, wildness;
		public ThingDef leatherDef;
		public TrainabilityDef trainability;
		public bool Animal => !Humanlike;
	}

	public class PawnKindDef : Def
	{
		public ThingDef race;
		public List<PawnKindLifeStage> lifeStages = new List<PawnKindLifeStage>();
		public RaceProperties RaceProps => race.race;
	}

	public class PawnKindLifeStage { public GraphicData bodyGraphicData; }
	public class GraphicData { public string texPath; }
	public class JobDef : Def { public Type driverClass; public string reportString; }
	public class MessageTypeDef : Def { }
	public class SoundDef : Def { }
	public class ReservationLayerDef : Def { }

	public static class DefDatabase<T> where T : Def
	{
		public static List<T> AllDefsListForReading => LoadedModManager.RunningMods.SelectMany(m => m.AllDefs).OfType<T>().ToList();
		/// <summary>
		/// errorOnFail is ignored here: a missing defName gives null silently, where the game logs
		/// an error.
		/// </summary>
		public static T GetNamed(string defName, bool errorOnFail = true) => AllDefsListForReading.FirstOrDefault(d => d.defName == defName);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class StaticConstructorOnStartup : Attribute { }
}

namespace RimWorld
{
	public class StatDef : Def { }
	public class StatModifier { public StatDef stat; public float value; }
	public class TrainabilityDef : Def { }
	public class BiomeDef : Def { }

	public class MainButtonDef : Def
	{
		public Type tabWindowClass;
		public int order;
		private MainTabWindow tabWindow;
		public MainTabWindow TabWindow => tabWindow ??= (MainTabWindow)Activator.CreateInstance(tabWindowClass);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class DefOf : Attribute { }

	public static class MessageTypeDefOf
	{
		/// <summary>
		/// These are fixed instances made here, not filled from the loaded defs as the game's DefOf
		/// class is.
		/// </summary>
		public static MessageTypeDef NeutralEvent = new MessageTypeDef { defName = "NeutralEvent" };
		public static MessageTypeDef PositiveEvent = new MessageTypeDef { defName = "PositiveEvent" };
	}

	public static class SoundDefOf { public static SoundDef Click = new SoundDef { defName = "Click" }; }
}
