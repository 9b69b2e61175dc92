// Stand-in for the game's world, map, pawns, time and messages (Verse, RimWorld, RimWorld.Planet): only what the mod
// and the example use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using RimWorld;
using RimWorld.Planet;
using UnityEngine;
using Verse;
using Verse.AI;

namespace Verse
{
	public class Thing
	{
		public ThingDef def;
		public Map Map;
		public bool Spawned => Map != null;
		public string Label => def.label;
	}

	public class Pawn : Thing
	{
		public PawnKindDef kindDef;
		public Name Name;
		public Faction Faction;
		public bool Dead, Downed;
		public WorkTags disabledWorkTags;
		public Pawn_JobTracker jobs;
		public RaceProperties RaceProps => def.race;
		public string LabelShort => Name?.ToStringShort ?? Label;
		public bool IsColonistPlayerControlled => Spawned && Faction == Faction.OfPlayer && RaceProps.Humanlike;
		public bool WorkTagIsDisabled(WorkTags w) => (disabledWorkTags & w) != 0;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual IEnumerable<Gizmo> GetGizmos() => new List<Gizmo>();
	}

	public class Name
	{
		public string ToStringShort { get; }
		public Name(string name) { ToStringShort = name; }
	}

	[Flags]
	public enum WorkTags { None = 0, Animals = 1 }

	public class Map
	{
		public BiomeDef Biome;
		public int Tile;
		public List<Thing> things = new List<Thing>();
		public Dictionary<Thing, Pawn> reservations = new Dictionary<Thing, Pawn>();
	}

	public static class PawnGenerator
	{
		/// <summary>Humanlike kinds join the player's faction; animals have none.</summary>
		public static Pawn GeneratePawn(PawnKindDef kind, string name)
		{
			// Unlike the game's generator, which takes a kind and faction or a request and makes
			// up the name, this takes the name as given.
			Pawn pawn = new Pawn { def = kind.race, kindDef = kind, Name = new Name(name), Faction = kind.RaceProps.Humanlike ? Faction.OfPlayer : null };
			pawn.jobs = new Pawn_JobTracker(pawn);
			return pawn;
		}
	}

	public static class GenSpawn
	{
		public static Thing Spawn(Thing thing, Map map)
		{
			thing.Map = map;
			map.things.Add(thing);
			return thing;
		}
	}

	public class TickManager
	{
		// The game starts on the 18th day of 5500, in the morning.
		public int gameStartAbsTick = 1050000;
		public int TicksGame;
		public int TicksAbs => gameStartAbsTick + TicksGame;

		public void DoTick()
		{
			TicksGame++;
			foreach (Pawn pawn in Find.CurrentMap.things.OfType<Pawn>().ToList())
				pawn.jobs.JobTrackerTick();
		}
	}

	public class Selector { public List<object> SelectedObjects = new List<object>(); }

	public static class Find
	{
		public static World World;
		public static Map CurrentMap;
		public static TickManager TickManager;
		public static Selector Selector;
		public static WorldGrid WorldGrid => World.grid;

		public static void StartNewGame()
		{
			World = new World();
			CurrentMap = new Map { Biome = DefDatabase<BiomeDef>.AllDefsListForReading.First(), Tile = 200 };
			TickManager = new TickManager();
			Selector = new Selector();
		}
	}

	public static class GameDataSaveLoader
	{
		public static void SaveGame(string file) => Scribe.SaveParts(file, Parts());

		/// <summary>Makes a new World and hands each component its part of the save.</summary>
		public static void LoadGame(string file)
		{
			Find.World = new World();
			Scribe.LoadParts(file, Parts());
		}

		private static IEnumerable<(string, IExposable)> Parts() => Find.World.components.Select(c => (c.GetType().FullName, (IExposable)c));
	}

	public static class Messages
	{
		public static List<string> list = new List<string>();

		public static void Message(string text, MessageTypeDef def, bool historical = true)
		{
			list.Add(text);
			// Prints to the console and ignores historical, where the game shows the message on
			// screen.
			Console.WriteLine("Message: " + text);
		}
	}
}

namespace RimWorld
{
	public class Faction { public static Faction OfPlayer = new Faction(); }

	public static class GenDate
	{
		private static readonly string[] Quadrums = { "Aprimay", "Jugust", "Septober", "Decembary" };

		/// <summary>60,000 ticks a day, 15-day quadrums, 60-day years from 5500; 2,500 ticks an hour for each 15 degrees of longitude.</summary>
		public static string DateFullStringAt(long absTicks, Vector2 location)
		{
			long day = (absTicks + (long)(location.x / 15f * 2500f)) / 60000;
			long dayOfQuadrum = day % 15 + 1;
			string suffix = dayOfQuadrum / 10 == 1 ? "th" : (dayOfQuadrum % 10) switch { 1 => "st", 2 => "nd", 3 => "rd", _ => "th" };
			return dayOfQuadrum + suffix + " of " + Quadrums[day / 15 % 4] + ", " + (5500 + day / 60);
		}
	}
}

namespace RimWorld.Planet
{
	public class World
	{
		public WorldGrid grid = new WorldGrid();
		public List<WorldComponent> components;

		public World()
		{
			components = GenTypes.AllTypes.Where(t => t.IsSubclassOf(typeof(WorldComponent)) && !t.IsAbstract).Select(t => (WorldComponent)Activator.CreateInstance(t, this)).ToList();
		}
	}

	public abstract class WorldComponent : IExposable
	{
		public World world;
		public WorldComponent(World world) { this.world = world; }
		public virtual void ExposeData() { }
	}

	/// <summary>
	/// A plain grid over tile numbers: tile 200 gives x = 200 % 360 - 180 = 20 and y = 0 % 180 - 90
	/// = -90. The game reads positions from its planet instead.
	/// </summary>
	public class WorldGrid { public Vector2 LongLatOf(int tile) => new Vector2(tile % 360 - 180, tile / 360 % 180 - 90); }
}
