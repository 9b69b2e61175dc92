/*
 * xUnit tests drive the mod through stubbed game classes. The mod folders are loaded once, and
 * each test then starts a new game. Parallel runs are disabled because the tests share static
 * state: Find, AD_WorldComp.animalSurveys, Messages.list and AD_Setting.EasyMode. The helpers
 * spawn pawns, fetch the survey gizmo, run ticks and simulate GUI frames. Frame lays the window
 * out once to find an item's rectangle, clicks its centre, and returns the frame drawn after the
 * click. The tests cover the survey command and job, refused orders, save and load, and the tab's
 * list and detail pane.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RimWorld;
using UnityEngine;
using Verse;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AnimalDictionary.Tests
{
	/// <summary>The mod folders are loaded once for the run, as the game loads them; each test starts a new game.</summary>
	public class JobTests
	{
		/// <summary>
		/// Four folders above the build output; the static constructor expects stubs/Core and
		/// tests/TestMod under it.
		/// </summary>
		private static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));

		static JobTests()
		{
			// A fresh folder for each run, so settings written by one run are never read by a
			// later one.
			GenFilePaths.ConfigFolderPath = Path.Combine(Path.GetTempPath(), "AnimalDictionaryTests-" + Guid.NewGuid());
			// The order is the load order; the tab tests expect the test mod's capybara after the
			// other kinds.
			LoadedModManager.LoadAll(new[] { Path.Combine(Root, "stubs/Core"), Root, Path.Combine(Root, "tests/TestMod") });
		}

		public JobTests()
		{
			Find.StartNewGame();
			// Reset because a static setting outlives a game, and the settings test turns it on.
			AD_Setting.EasyMode = false;
			// Cleared so that tests counting messages see only their own.
			Messages.list.Clear();
		}

		private static Pawn Spawn(string kind, string name) => (Pawn)GenSpawn.Spawn(PawnGenerator.GeneratePawn(DefDatabase<PawnKindDef>.GetNamed(kind), name), Find.CurrentMap);
		/// <summary>
		/// Null when the pawn offers no Command_Target, which is how tests see that goats and
		/// other-faction colonists get no survey command; throws if there are two.
		/// </summary>
		private static Command_Target SurveyCommandOf(Pawn pawn) => pawn.GetGizmos().OfType<Command_Target>().SingleOrDefault();
		/// <summary>
		/// Built from the main button def's window class, as the game does, but not opened; each
		/// test calls PreOpen itself.
		/// </summary>
		private static MainTabWindow NewTab() => (MainTabWindow)Activator.CreateInstance(DefDatabase<MainButtonDef>.GetNamed("AD_AnimalDictionary").tabWindowClass);

		private static void Tick(int ticks)
		{
			// Zero or a negative count runs no tick.
			for (; ticks > 0; ticks--)
				Find.TickManager.DoTick();
		}

		/// <summary>Orders the survey with the colonist and an item selected, as a player may.</summary>
		private static void Order(Pawn colonist, Pawn target)
		{
			// A plain Thing sits beside the colonist, so the action runs with a non-pawn in the
			// selection.
			Find.Selector.SelectedObjects = new List<object> { colonist, new Thing() };
			SurveyCommandOf(colonist).action(target);
		}

		/// <summary>Like the host: a frame with a click on the item that ends with clickOn, or with text typed; returns the next frame.</summary>
		private static List<string> Frame(Action<Rect> draw, string clickOn = null, string typed = null)
		{
			Vector2? click = null;
			if (clickOn != null)
			{
				// The click position is unknown until the layout has been recorded once without
				// input.
				Draw(draw, null, null);
				// The first record ending in "] clickOn" is used, and its second field is parsed
				// as x,y,width,height; for example, 90,40,200,24 gives a click at (190, 52).
				float[] rect = FrameRecord.items.First(i => i.EndsWith("] " + clickOn)).Split(' ')[1].Split(',').Select(float.Parse).ToArray();
				click = new Vector2(rect[0] + rect[2] / 2, rect[1] + rect[3] / 2);
			}
			Draw(draw, click, typed);
			// A frame without input shows the state the click left behind, such as a checkbox now
			// reading "on"; ToList copies its items.
			Draw(draw, null, null);
			return FrameRecord.items.ToList();
		}

		private static void Draw(Action<Rect> draw, Vector2? click, string typed)
		{
			FrameRecord.Begin(click, typed);
			// Every frame is drawn into the same 1000 by 700 area, so rectangles match between
			// passes.
			draw(new Rect(0f, 0f, 1000f, 700f));
		}

		/// <summary>
		/// Labels at x 90 form the animal list; each is cut to start at '[', leaving a colour and
		/// name such as "[grey] horse".
		/// </summary>
		private static IEnumerable<string> Rows(List<string> frame) => frame.Where(i => i.StartsWith("label 90,")).Select(i => i.Substring(i.IndexOf('[')));

		[Fact]
		public void Load_FillsTheJobDefAndMakesTheMod()
		{
			Assert.Equal(typeof(AD_JobDriver_SurveyAnimal), SurveyCommand.AD_DefOf.AD_Jobs_SurveyAnimal.driverClass);
			Assert.NotNull(AD_ModSettingDisplay.Instance);
		}

		[Fact]
		public void Settings_EasyModeClickIsReadBackAfterClose()
		{
			AD_ModSettingDisplay mod = AD_ModSettingDisplay.Instance;
			Assert.Equal("Animal Dictionary", mod.SettingsCategory());
			// The checkbox labelled "off" is clicked, and the next frame must show it "on".
			Assert.Contains(Frame(mod.DoSettingsWindowContents, "off"), i => i.StartsWith("checkbox") && i.EndsWith("] on"));
			Assert.True(AD_Setting.EasyMode);
			mod.WriteSettings();
			// The static value is cleared before GetSettings, so a true afterwards can only come
			// from the written file.
			AD_Setting.EasyMode = false;
			mod.GetSettings<AD_Setting>();
			Assert.True(AD_Setting.EasyMode);
		}

		[Fact]
		public void SurveyCommand_OnPlayerColonistsOnly_TargetsAnimalsOnly()
		{
			Pawn ann = Spawn("Colonist", "Ann"), goat = Spawn("Goat", "G1"), stranger = Spawn("Colonist", "Sam");
			stranger.Faction = new Faction();
			Command_Target command = SurveyCommandOf(ann);
			Assert.Equal("Survey animal", command.defaultLabel);
			Assert.Null(SurveyCommandOf(goat));
			Assert.Null(SurveyCommandOf(stranger));
			// The targeting accepts the goat but rejects a colonist.
			Assert.True(command.targetingParams.CanTarget(goat));
			Assert.False(command.targetingParams.CanTarget(ann));
		}

		[Fact]
		public void SurveyJob_RecordsASpeciesOnceAfter200Ticks()
		{
			Pawn ann = Spawn("Colonist", "Ann"), bob = Spawn("Colonist", "Bob"), goat = Spawn("Goat", "G1");
			Order(ann, goat);
			Order(bob, goat);
			// Bob gets no job while Ann's survey is on the same goat.
			Assert.Null(bob.jobs.curJob);
			// 200 ticks record nothing; the survey lands on tick 201.
			Tick(200);
			Assert.Empty(AD_WorldComp.animalSurveys);
			Tick(1);
			AD_WorldComp.AnimalSurvey survey = Assert.Single(AD_WorldComp.animalSurveys);
			Assert.Equal(("Goat", "3rd of Jugust, 5500", "Ann", "temperate forest"), (survey.defName, survey.SurveyDate, survey.SurveyMan, survey.SurveySpot));
			Assert.Equal("goat is registered in the animal dictionary.", Messages.list.Last());
			// A second goat is the same species, so the list keeps one entry and the message
			// changes.
			Order(ann, Spawn("Goat", "G2"));
			Tick(201);
			Assert.Single(AD_WorldComp.animalSurveys);
			Assert.Equal("goat is already registered in the animal dictionary.", Messages.list.Last());
		}

		[Theory]
		[InlineData("dead", "Target is dead.")]
		[InlineData("animal", "cannot give orders to a pawn you don't control")]
		[InlineData("unspawned", "no path")]
		[InlineData("noanimals", "Ann can't handle animals")]
		public void SurveyOrder_RefusesWithAMessageAndNoJob(string refusal, string message)
		{
			Pawn ann = Spawn("Colonist", "Ann");
			// The unspawned goat is never placed on the map, which the test pairs with "no path".
			Pawn goat = refusal == "unspawned" ? PawnGenerator.GeneratePawn(DefDatabase<PawnKindDef>.GetNamed("Goat"), "G1") : Spawn("Goat", "G1");
			goat.Dead = refusal == "dead";
			ann.disabledWorkTags = refusal == "noanimals" ? WorkTags.Animals : WorkTags.None;
			// In the "animal" case a horse is selected, while the command still comes from Ann's
			// gizmos.
			Pawn ordered = refusal == "animal" ? Spawn("Horse", "H1") : ann;
			Find.Selector.SelectedObjects.Add(ordered);
			SurveyCommandOf(ann).action(goat);
			// Exactly one message, and no job for the pawn that was ordered.
			Assert.Equal(message, Assert.Single(Messages.list));
			Assert.Null(ordered.jobs.curJob);
		}

		[Fact]
		public void SaveAndLoad_BringsSurveysBack_AndANewGameOrASaveWithoutThemStartsEmpty()
		{
			string file = Path.GetTempFileName();
			AD_WorldComp.animalSurveys.Add(new AD_WorldComp.AnimalSurvey("Goat", "date", "Ann", "spot"));
			GameDataSaveLoader.SaveGame(file);
			GameDataSaveLoader.LoadGame(file);
			AD_WorldComp.AnimalSurvey survey = Assert.Single(AD_WorldComp.animalSurveys);
			Assert.Equal(("Goat", "date", "Ann", "spot"), (survey.defName, survey.SurveyDate, survey.SurveyMan, survey.SurveySpot));
			// A new game must empty the static list that the loaded game filled.
			Find.StartNewGame();
			Assert.Empty(AD_WorldComp.animalSurveys);
			// A save holding the world component with no surveys must load as an empty list.
			File.WriteAllText(file, "<savegame><AnimalDictionary.AD_WorldComp /></savegame>");
			GameDataSaveLoader.LoadGame(file);
			Assert.Empty(AD_WorldComp.animalSurveys);
		}

		[Fact]
		public void Tab_ListsAnimalKindsGreyUntilSurveyed_SortsAndSearches()
		{
			// Only the def name is set; a survey entry alone turns the goat's row black.
			AD_WorldComp.animalSurveys.Add(new AD_WorldComp.AnimalSurvey("Goat", "", "", ""));
			MainTabWindow tab = NewTab();
			tab.PreOpen();
			// Unsorted rows keep load order.
			Assert.Equal(new[] { "[grey] horse", "[black] goat", "[grey] tortoise", "[grey] capybara" }, Rows(Frame(tab.DoWindowContents)));
			Assert.Equal(new[] { "[grey] capybara", "[black] goat", "[grey] horse", "[grey] tortoise" }, Rows(Frame(tab.DoWindowContents, "sort A to Z (off)")));
			// The Mods sort brings back the unsorted order.
			Assert.Equal(new[] { "[grey] horse", "[black] goat", "[grey] tortoise", "[grey] capybara" }, Rows(Frame(tab.DoWindowContents, "sort Mods (off)")));
			// Typed text alone leaves the list as it is; the next frame's Search click applies it,
			// keeping the names containing "or".
			Frame(tab.DoWindowContents, null, "or");
			Assert.Equal(new[] { "[grey] horse", "[grey] tortoise" }, Rows(Frame(tab.DoWindowContents, "Search")));
		}

		[Fact]
		public void Details_UnknownHidden_KnownShownAndRotated()
		{
			AD_WorldComp.animalSurveys.Add(new AD_WorldComp.AnimalSurvey("Goat", "3rd of Jugust, 5500", "Ann", "temperate forest"));
			MainTabWindow tab = NewTab();
			tab.PreOpen();
			// An unsurveyed kind shows a placeholder and an Unlock image, but no stats.
			List<string> horse = Frame(tab.DoWindowContents, "horse");
			Assert.Contains(horse, i => i.EndsWith("] (we don't know this animal.)"));
			Assert.Contains(horse, i => i.EndsWith("] Dictionary/Unlock"));
			Assert.DoesNotContain(horse, i => i.Contains("Life expectancy"));
			List<string> goat = Frame(tab.DoWindowContents, "goat");
			foreach (string shown in new[] { "Survey date : 3rd of Jugust, 5500", "Surveyor : Ann", "Survey spot: temperate forest", "Life expectancy : 15", "Leather : plain leather", "Move speed : 4.5", "Pack animal : No", "Trainability : none", "A nimble climber that eats almost anything.", "Things/Goat_south" })
				Assert.Contains(goat, i => i.EndsWith("] " + shown));
			// Each frame keeps the tab's state, so from south ← shows east, and → twice goes back
			// to south, then on to north.
			Assert.Contains(Frame(tab.DoWindowContents, "←"), i => i.EndsWith("] Things/Goat_east"));
			Assert.Contains(Frame(tab.DoWindowContents, "→"), i => i.EndsWith("] Things/Goat_south"));
			Assert.Contains(Frame(tab.DoWindowContents, "→"), i => i.EndsWith("] Things/Goat_north"));
		}

		[Fact]
		public void Details_EasyModeShowsAllButTheSurvey_AndNamesTheSourceMod()
		{
			AD_Setting.EasyMode = true;
			MainTabWindow tab = NewTab();
			tab.PreOpen();
			// Easy mode shows stats for an unsurveyed tortoise but still hides the survey fields,
			// leather and move speed.
			List<string> tortoise = Frame(tab.DoWindowContents, "tortoise");
			Assert.Contains(tortoise, i => i.EndsWith("] Life expectancy : 120"));
			Assert.DoesNotContain(tortoise, i => i.Contains("Survey date") || i.Contains("Leather") || i.Contains("Move speed") || i.Contains("Source mod"));
			// Only the capybara, which comes from the test mod, gets a source mod line after its
			// description.
			Assert.Contains(Frame(tab.DoWindowContents, "capybara"), i => i.EndsWith("A large rodent.\n (Source mod : Test animals)"));
		}
	}
}
