// The host's part: loads the stand-in core, this mod and any mod folders given as arguments, starts a new game of
// the stand-in and plays the mod's jobs by the commands typed on standard input (README.md lists them).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using RimWorld;
using UnityEngine;
using Verse;

// Climbs four folders up from the build output to reach the folder that holds stubs/Core and this
// mod.
string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
// The core folder goes first because LoadAll marks only the first folder as the core. Folders
// given as arguments load after this mod.
LoadedModManager.LoadAll(new[] { Path.Combine(root, "stubs/Core"), root }.Concat(args));
foreach (ModContentPack pack in LoadedModManager.RunningMods)
	Console.WriteLine("Mod: " + pack.Name);
// This must come after loading, since the new map takes the first loaded BiomeDef.
Find.StartNewGame();
// Both stay null until a tab or settings window is opened, so a click, type or close before that
// throws and is reported as an error.
Action<Rect> draw = null;
Action close = null;

// First throws when no pawn on the map has that short name; the loop below catches it.
Pawn Named(string name) => Find.CurrentMap.things.OfType<Pawn>().First(p => p.Name.ToStringShort == name);
// Each frame clears the record and redraws the whole window at 1000 by 700. A click then reaches
// the first control drawn under it.
void Frame(Vector2? click, string typed)
{
	FrameRecord.Begin(click, typed);
	draw(new Rect(0f, 0f, 1000f, 700f));
}
// Drawing once more with no input prints the window as it stands after the click or text has taken
// effect.
void PrintFrame()
{
	Frame(null, null);
	FrameRecord.items.ForEach(Console.WriteLine);
}

string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	try
	{
		switch (words[0])
		{
			case "spawn":
				// Flags are matched against every word, so dead, downed and noanimals may come in
				// any order after the name.
				Pawn pawn = PawnGenerator.GeneratePawn(DefDatabase<PawnKindDef>.GetNamed(words[1]), words[2]);
				pawn.Dead = words.Contains("dead");
				pawn.Downed = words.Contains("downed");
				pawn.disabledWorkTags = words.Contains("noanimals") ? WorkTags.Animals : WorkTags.None;
				GenSpawn.Spawn(pawn, Find.CurrentMap);
				Console.WriteLine("Spawned " + pawn.LabelShort + ", " + pawn.Label);
				break;
			case "select":
				// Only the first selected pawn's gizmos are listed, numbered from 1 to match the
				// use command.
				Find.Selector.SelectedObjects = words.Skip(1).Select(Named).Cast<object>().ToList();
				int number = 0;
				foreach (Command gizmo in ((Pawn)Find.Selector.SelectedObjects[0]).GetGizmos())
					Console.WriteLine(++number + ": " + gizmo.defaultLabel + " - " + gizmo.defaultDesc);
				break;
			case "use":
				// The number is 1-based from the select list, and the gizmo must be a
				// Command_Target or the cast throws.
				Command_Target command = (Command_Target)((Pawn)Find.Selector.SelectedObjects[0]).GetGizmos().ElementAt(int.Parse(words[1]) - 1);
				Pawn target = Named(words[2]);
				if (command.targetingParams.CanTarget(target))
					command.action(target);
				else
					Console.WriteLine("invalid target");
				break;
			case "tick":
				// A count of zero or less runs no tick but still prints the current tick.
				for (int i = int.Parse(words[1]); i > 0; i--)
					Find.TickManager.DoTick();
				Console.WriteLine("Tick " + Find.TickManager.TicksGame);
				break;
			case "tab":
				// Takes the first MainButtonDef in load order; its order field is not consulted.
				MainTabWindow window = DefDatabase<MainButtonDef>.AllDefsListForReading.First().TabWindow;
				window.PreOpen();
				draw = window.DoWindowContents;
				close = window.PostClose;
				PrintFrame();
				break;
			case "settings":
				// Each mod with a settings category is drawn in turn, so afterwards close holds
				// only the last one's WriteSettings.
				foreach (Mod mod in LoadedModManager.ModHandles.Where(m => m.SettingsCategory() != ""))
				{
					Console.WriteLine("Settings: " + mod.SettingsCategory());
					draw = mod.DoSettingsWindowContents;
					close = mod.WriteSettings;
					PrintFrame();
				}
				break;
			case "click":
				// Parsing with the invariant culture keeps 12.5 readable whatever the machine's
				// locale.
				Frame(new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)), null);
				PrintFrame();
				break;
			case "type":
				// Takes the raw rest of the line after "type " so that spaces in the text survive,
				// which the split words would lose.
				Frame(null, line.Substring(line.IndexOf("type") + 5));
				PrintFrame();
				break;
			case "close":
				close();
				draw = null;
				Console.WriteLine("Closed");
				break;
			case "save":
				GameDataSaveLoader.SaveGame(words[1]);
				Console.WriteLine("Saved " + words[1]);
				break;
			case "load":
				GameDataSaveLoader.LoadGame(words[1]);
				Console.WriteLine("Loaded " + words[1]);
				break;
			default:
				Console.WriteLine("Unknown command: " + words[0]);
				break;
		}
	}
	catch (Exception e)
	{
		// Any failing command prints its message and the loop reads the next line.
		Console.WriteLine("Error: " + e.Message);
	}
}
