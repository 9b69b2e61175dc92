/*
 * Draws a main-tab window with two panes: a scrollable list of animal kinds on the left and
 * details for the chosen kind on the right. PreOpen and the sort and search controls rebuild
 * AnimalDefs through UpdateAnimalList. DoWindowContents runs each frame, splits the rect and hands
 * each half to DoSelecterList and DoSelectedAnimalInfo. Clicking a row goes through Select, which
 * stores the kind and caches its survey from AD_WorldComp.animalSurveys; the detail methods read
 * that shared state and stack their output down the pane by advancing a y cursor passed by ref.
 * Unless AD_Setting.EasyMode is on, kinds without a survey appear grey and show only a locked
 * picture.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Verse;
using Verse.Sound;
using RimWorld;
using AnimalDictionary;

namespace AnimalDictionary
{
	public class AD_MainTabWindow_AnimalDictionary : MainTabWindow
	{

		//desirable to select a race
		private Vector2 scrollPosition_available = default(Vector2);

		//selecter animal info
		private enum PortrateRot
		{
			east,
			north,
			west,
			south
		}

		/// <summary>
		/// Index into PortrateRot (east 0, north 1, west 2, south 3); DoRotButton steps it and
		/// DoPortrate picks the texture suffix from it.
		/// </summary>
		private int portRot = (int)PortrateRot.south;
		/// <summary>
		/// When true, DoPortrate draws a "Pack_" texture over the body; PreOpen and Select reset it
		/// to false.
		/// </summary>
		private bool TogglePack = false;
		private Vector2 selectedAnimalScrollPosition = default(Vector2);
		private float selectedAnimalLastHeight;

		//Selection for select animal ,default selected mod animals

		string SearchString = "";

		/// <summary>
		/// Radio state for the list order: exactly one of SelectMod and SelectSort is true, and the
		/// radio handlers flip both together. With SelectSort false the list keeps database order.
		/// </summary>
		private bool SelectMod = true;
		private bool SelectSort = false;

		/// <summary>
		/// The kind shown in the right pane; null until a row is clicked, and kept across closing
		/// and reopening since PreOpen leaves it alone.
		/// </summary>
		private PawnKindDef selected = null;
		private List<PawnKindDef> AnimalDefs = new List<PawnKindDef>();
		/// <summary>
		/// Survey for the race of selected, cached by Select; null means no survey exists, which
		/// DoSelectedAnimalInfo treats as unknown unless EasyMode is on.
		/// </summary>
		public AD_WorldComp.AnimalSurvey selectedSurvey = null;
		/// <summary>
		/// Each opening shows the east side with no pack and drops any search filter by rebuilding
		/// the full list, although the search box keeps its text.
		/// </summary>
		public override void PreOpen()
		{
			base.PreOpen();
			//init
			TogglePack = false;
			portRot = (int)PortrateRot.east;
			UpdateAnimalList("");
		}

		/// <summary>
		/// Rebuilds AnimalDefs from every PawnKindDef, keeping animal kinds whose race resolves to
		/// a ThingDef and, when search is non-empty, whose label contains it as a case-sensitive
		/// substring; for example "cat" matches "bobcat" but not "Cat". Sorting happens on the copy
		/// before filtering, so the filtered list keeps that order.
		/// </summary>
		private void UpdateAnimalList(string search)
		{
			AnimalDefs = new List<PawnKindDef>();
			List<PawnKindDef> all = new List<PawnKindDef>();
			all.AddRange(DefDatabase<PawnKindDef>.AllDefsListForReading);
			//sort A to Z (include expansion animals)
			if (SelectSort)
			{
				// Orders by label, so kinds from every mod and expansion interleave
				// alphabetically.
				all.Sort(delegate (PawnKindDef a, PawnKindDef b)
				{
					return string.Compare(a.label, b.label);
				});
			}

			foreach (PawnKindDef kindDef in all)
			{
				if (kindDef.RaceProps.Animal
					&& ThingDef.Named(kindDef.race.ToString()) != null)
				{
					if (search != "")
					{
						if (kindDef.label.IndexOf(search) >= 0)
						{
							AnimalDefs.Add(kindDef);
						}
					}
					else if (search == "")
					{
						AnimalDefs.Add(kindDef);
					}
				}
			}
		}
		public override void PostClose()
		{
			base.PostClose();
		}
		public override void DoWindowContents(Rect inRect)
		{
			// The window frame background is turned off and the texture below fills the whole
			// window instead; black is the text color that the list and info code restores after
			// each temporary change.
			doWindowBackground = false;
			GUI.contentColor = Color.black;
			Texture2D picture = ContentFinder<Texture2D>.Get("Dictionary/BackGround3", true);
			Widgets.DrawTextureFitted(inRect, picture, 1f);
			//base call
			base.DoWindowContents(inRect);
			Rect selecter_rect = inRect;
			selecter_rect.yMin += 4f;
			// The left pane ends at 49% of the width; the right pane begins 17 units past that
			// edge and takes the rest.
			selecter_rect.xMax = selecter_rect.width * .49f;
			DoSelecterList(selecter_rect);
			Rect selectedAnimal_rect = inRect;
			selectedAnimal_rect.yMin += 4f;
			selectedAnimal_rect.xMin = selecter_rect.xMax + 17;

			DoSelectedAnimalInfo(selectedAnimal_rect);
		}

		private void DoSelecterList(Rect selecterRect)
		{
			//selecter default font
			Text.Font = GameFont.Small;

			// The list area drops 16 units at the top, loses 10 on every side, then 128 in all
			// from the bottom, leaving room for the sort radios and search box placed from its
			// bottom edge.
			Rect selecterOutRect = selecterRect;
			selecterOutRect.yMin += 16f;
			selecterOutRect = selecterOutRect.ContractedBy(10f);
			selecterOutRect.yMax -= 32f + 32f;
			selecterOutRect.xMax += 0f;
			selecterOutRect.height -= 64;

			if (AnimalDefs.Count() != 0)
			{
				// Inner height is 32 units per kind, matching the row loop below; 16 units of
				// width are left for the vertical scrollbar.
				Rect selecterInRect = new Rect(0f, 0f, selecterOutRect.width - 16f, AnimalDefs.Count() * 32f);
				Vector2 SelectAnimalScroll = default(Vector2);

				Widgets.BeginScrollView(selecterOutRect, ref scrollPosition_available, selecterInRect, true);
				SelectAnimalScroll = scrollPosition_available;
				float curY = 0f;
				for (int i = 0; i < AnimalDefs.Count(); i++)
				{
					PawnKindDef item = AnimalDefs[i];
					// Only rows overlapping the visible area are drawn. Example: scroll y 320 and
					// view height 400 draw rows whose top is above 288 and below 720, that is the
					// rows at 320 through 704.
					float visibleTop = SelectAnimalScroll.y - 32f;
					float visibleBottom = SelectAnimalScroll.y + selecterOutRect.height;
					if (curY > visibleTop && curY < visibleBottom)
					{
						this.DoRow(new Rect(76f, curY, selecterInRect.width - 80, 32f), item);
					}
					// curY advances for every row, drawn or not, so row i always sits at i * 32.
					curY += 32f;
				}

				Widgets.EndScrollView();
			}
			/////-----------sort select mods and ...

			/////-----------init rect position
			Rect selectMods = new Rect(80, selecterOutRect.y + selecterOutRect.height + 5f, selecterOutRect.width / 4, 32f);

			/////-----------sort mode
			if (Widgets.RadioButtonLabeled(selectMods, "sort Mods", this.SelectMod))
			{
				// Rebuilds only when switching away from A-to-Z; clicking the already active
				// option does nothing. The rebuild passes an empty search, so an active filter is
				// cleared.
				if (this.SelectSort)
				{
					this.SelectSort = false;
					this.SelectMod = true;

					UpdateAnimalList("");
				}
			}
			selectMods.y += 32f;

			/////-----------sort A to Z
			if (Widgets.RadioButtonLabeled(selectMods, "sort A to Z", this.SelectSort))
			{
				// Same pattern: switches only from mod order and rebuilds unfiltered.
				if (!this.SelectSort)
				{
					this.SelectSort = true;
					this.SelectMod = false;

					UpdateAnimalList("");
				}
			}

			/////-----------search toggle
			GUI.contentColor = Color.white;
			// The search box sits a third of the way across, 16 units below the first radio
			// button, in white text; black is restored at the end of the method.
			Rect selectSearch = new Rect(80 + (selecterOutRect.width / 3), selecterOutRect.y + selecterOutRect.height + 21f, selecterOutRect.width / 3, 32f);
			SearchString = Widgets.TextField(selectSearch, SearchString);

			Rect SearchButton = new Rect(selectSearch.x + selectSearch.width + 5f, selectSearch.y, Text.CalcSize("Search").x + 6, selectSearch.height);
			// The filter is applied only on click; typing alone changes SearchString but leaves
			// AnimalDefs as it is.
			if (Widgets.ButtonText(SearchButton, "Search", true, true, true))
			{

				UpdateAnimalList(SearchString);
			}

			GUI.contentColor = Color.black;
		}
		/// <summary>
		/// Draws one list row: hover and selection highlights, the label, and an invisible button
		/// over the whole row that calls Select.
		/// </summary>
		private void DoRow(Rect rect, PawnKindDef animal)
		{
			if (Mouse.IsOver(rect))
			{
				Widgets.DrawHighlight(rect);
			}
			Rect rect2IsSelected = rect;
			rect2IsSelected.width -= 95f;
			Rect rectButtonInvis = rect;
			rectButtonInvis.xMax -= 4f;
			rectButtonInvis.xMin = rectButtonInvis.xMax - 35f;

			if (selected == animal)
				Widgets.DrawHighlightSelected(rect);
			Text.Anchor = TextAnchor.MiddleLeft;

			Rect labelRect = new Rect(rect2IsSelected.x + 4f, rect2IsSelected.y, rect2IsSelected.width - 4f, rect2IsSelected.height);

			// Grey marks a kind with no survey record whose defName matches the race defName;
			// EasyMode shows every label in black. The lookup scans the survey list for each
			// visible row every frame.
			if (AD_WorldComp.animalSurveys.FirstOrDefault((AD_WorldComp.AnimalSurvey survey) => (survey.defName == animal.race.defName)) == null
				&& !AD_Setting.EasyMode)
				GUI.contentColor = Color.grey;
			else
				GUI.contentColor = Color.black;

			Widgets.Label(labelRect, animal.label.Truncate(labelRect.width));
			GUI.contentColor = Color.black;

			GenUI.ResetLabelAlign();
			// Select ignores a click on the already selected kind, so the click sound plays but
			// the view state is not reset.
			if (Widgets.ButtonInvisible(rect, true))
			{
				Select(animal);
				SoundDefOf.Click.PlayOneShotOnCamera();
			}

		}

		/// <summary>
		/// Lays out the detail pane with two cursors from the same top: curY for the title and
		/// survey lines down the left half, curY2 for the portrait, rotate buttons, properties and
		/// description. Properties and description span the full width, so they start below the
		/// portrait rather than below the survey text.
		/// </summary>
		private void DoSelectedAnimalInfo(Rect infoRect)
		{
			//return animal info

			GUI.contentColor = Color.black;
			Texture2D picture = ContentFinder<Texture2D>.Get("Dictionary/BackGround", true);

			if (selected == null)
			{

				Widgets.NoneLabelCenteredVertically(infoRect, "(select animal)");
			}
			else
			{
				// The content area is the pane shrunk by 17 units, moved down 20, made 70 narrower
				// and 30 shorter.
				Rect animal_Basic_Rect = new Rect(infoRect.ContractedBy(17f).x,
												 infoRect.ContractedBy(17f).y + 20f,
												 infoRect.ContractedBy(17f).width - 70f,
												 infoRect.ContractedBy(17f).height - 30f);
				float curY;
				curY = animal_Basic_Rect.y;
				float curY2 = animal_Basic_Rect.y;
				DoTitle(animal_Basic_Rect, ref curY);
				// Three cases: no survey with EasyMode off shows a note and the locked picture
				// only; no survey with EasyMode on shows portrait and properties without survey
				// lines; a survey shows everything.
				if (selectedSurvey == null && !AD_Setting.EasyMode)
				{
					Widgets.NoneLabelCenteredVertically(infoRect, "(we don't know this animal.)");
					DoMaskedPortrate(animal_Basic_Rect, ref curY2);
				}
				else
				{
					if (selectedSurvey == null)
						DoPortrate(animal_Basic_Rect, ref curY2);
					else
					{
						DoSurveyInfo(animal_Basic_Rect, ref curY);
						DoPortrate(animal_Basic_Rect, ref curY2);
					}

					DoRotButton(animal_Basic_Rect, ref curY2);
					DoProperties(animal_Basic_Rect, ref curY2);
					// The description gets the height left below curY2, and DoDescription adds 25
					// more to its scroll area.
					DoDescription(animal_Basic_Rect, ref curY2, animal_Basic_Rect.height - curY2);
				}
			}
		}

		/// <summary>
		/// Draws a square portrait on the right half of the content area from the body texture of
		/// the last life stage, choosing the "_east", "_north", "_west" or "_south" file by
		/// portRot, then moves curY down by the side of the square.
		/// </summary>
		private void DoPortrate(Rect innerRect, ref float curY)
		{
			Rect portraitRect = new Rect(innerRect.x + (innerRect.width / 2), curY, innerRect.width / 2, innerRect.width / 2);
			Texture2D picture = null;
			Texture2D pack = null;
			switch (portRot)
			{
				case (int)PortrateRot.east:
					picture = ContentFinder<Texture2D>.Get(selected.lifeStages.Last().bodyGraphicData.texPath + "_east", true);
					if (TogglePack)
						pack = ContentFinder<Texture2D>.Get(selected.lifeStages.Last().bodyGraphicData.texPath + "Pack_east", true);
					break;

				case (int)PortrateRot.north:
					picture = ContentFinder<Texture2D>.Get(selected.lifeStages.Last().bodyGraphicData.texPath + "_north", true);
					if (TogglePack)
						pack = ContentFinder<Texture2D>.Get(selected.lifeStages.Last().bodyGraphicData.texPath + "Pack_north", true);
					break;

				case (int)PortrateRot.west:
					picture = ContentFinder<Texture2D>.Get(selected.lifeStages.Last().bodyGraphicData.texPath + "_west", true);
					if (TogglePack)
						pack = ContentFinder<Texture2D>.Get(selected.lifeStages.Last().bodyGraphicData.texPath + "Pack_west", true);
					break;

				case (int)PortrateRot.south:
					picture = ContentFinder<Texture2D>.Get(selected.lifeStages.Last().bodyGraphicData.texPath + "_south", true);
					// Only the south pack lookup is guarded; an exception there leaves pack null,
					// so just the body is drawn.
					if (TogglePack)
						try
						{
							pack = ContentFinder<Texture2D>.Get(selected.lifeStages.Last().bodyGraphicData.texPath + "Pack_south", true);
						}
						catch
						{

						}
					break;

				// DoRotButton keeps portRot within 0 to 3, so this east view only covers other
				// values.
				default:
					picture = ContentFinder<Texture2D>.Get(selected.lifeStages.Last().bodyGraphicData.texPath + "_east", true);
					if (TogglePack)
						pack = ContentFinder<Texture2D>.Get(selected.lifeStages.Last().bodyGraphicData.texPath + "Pack_east", true);
					break;
			}
			Widgets.DrawTextureFitted(portraitRect, picture, 1f);

			// The pack texture is drawn over the body in the same rect.
			if (TogglePack && pack != null)
				Widgets.DrawTextureFitted(portraitRect, pack, 1f);
			curY += (innerRect.width / 2);
		}
		/// <summary>
		/// Two buttons under the portrait step portRot with wrap-around, skipping west when the
		/// kind has no "_west" texture; that lookup passes false so a missing file is not reported.
		/// Example: "←" from north gives 2, with no west file it jumps to 3 (south), and "←" again
		/// gives 4, which wraps to 0 (east).
		/// </summary>
		private void DoRotButton(Rect innerRect, ref float curY)
		{
			float rectHIGH = 40f;
			GUI.contentColor = Color.white;
			if (Widgets.ButtonText(new Rect(innerRect.x + ((innerRect.width * 2) / 4), curY,
											innerRect.width / 4, rectHIGH - 10), "←", true, true, true))
			{
				portRot += 1;
				if (portRot == (int)PortrateRot.west && ContentFinder<Texture2D>.Get(selected.lifeStages.Last().bodyGraphicData.texPath + "_west", false) == null)
					portRot = (int)PortrateRot.south;
				if (portRot > (int)PortrateRot.south)
					portRot = (int)PortrateRot.east;
			}
			if (Widgets.ButtonText(new Rect(innerRect.x + ((innerRect.width * 3) / 4), curY,
										innerRect.width / 4, rectHIGH - 10), "→", true, true, true))
			{
				// "→" steps the other way: south 3 goes to 2, or to north 1 when west is missing;
				// below 0 wraps to south.
				portRot -= 1;
				if (portRot == (int)PortrateRot.west && ContentFinder<Texture2D>.Get(selected.lifeStages.Last().bodyGraphicData.texPath + "_west", false) == null)
					portRot = (int)PortrateRot.north;
				if (portRot < (int)PortrateRot.east)
					portRot = (int)PortrateRot.south;

			}
			GUI.contentColor = Color.black;
			// The buttons are 30 high but the cursor moves 40, leaving a 10-unit gap.
			curY += rectHIGH;
		}
		/// <summary>
		/// Prints the kind's label in medium font at curY, moves curY by one medium line plus 17,
		/// and switches back to small font.
		/// </summary>
		private void DoTitle(Rect innerRect, ref float curY)
		{
			////return animal title
			Text.Font = GameFont.Medium;
			Rect NameInfo = new Rect(innerRect.x, curY, innerRect.width, 100f);

			Widgets.Label(NameInfo, selected.label.Truncate(NameInfo.width));
			curY += Text.LineHeight;
			curY += 17f;
			Text.Font = GameFont.Small;
		}
		/// <summary>
		/// Writes race label, survey date, surveyor and survey spot from selectedSurvey down the
		/// left half; selectedSurvey must be non-null, which DoSelectedAnimalInfo checks. Each line
		/// moves curY by a small line plus 15 (45 / 3), and the last by a line plus 45.
		/// </summary>
		private void DoSurveyInfo(Rect innerRect, ref float curY)
		{
			//return animal information

			Text.Font = GameFont.Small;
			float InfoHighY = 45f;

			curY += 5f;

			// Taxonomy
			Rect Taxonomy = new Rect(innerRect.x, curY, innerRect.width / 2, InfoHighY);
			Widgets.Label(Taxonomy, "Race".Translate() + " : " + selected.race.label);
			curY += Text.LineHeight;
			curY += InfoHighY / 3;

			// SurveyDate
			Rect SurveyDate = new Rect(innerRect.x, curY, innerRect.width / 2, InfoHighY);
			Widgets.Label(SurveyDate, "AD_SurveyDate".Translate() + " : " + selectedSurvey.SurveyDate);
			curY += Text.LineHeight;
			curY += InfoHighY / 3;

			// SurveyMan
			Rect SurveyMan = new Rect(innerRect.x, curY, innerRect.width / 2, InfoHighY);
			Widgets.Label(SurveyMan, "AD_Surveyor".Translate() + " : " + selectedSurvey.SurveyMan);
			curY += Text.LineHeight;
			curY += InfoHighY / 3;

			// SurveySpot
			Rect SurveySpot = new Rect(innerRect.x, curY, innerRect.width / 2, InfoHighY);
			Widgets.Label(SurveySpot, "AD_SurveySpot".Translate() + ": " + selectedSurvey.SurveySpot);
			curY += Text.LineHeight;
			curY += InfoHighY;
		}

		/// <summary>
		/// Lists race facts read from the race ThingDef, looked up by name for each line, one small
		/// line apiece.
		/// </summary>
		private void DoProperties(Rect innerRect, ref float curY)
		{
			Text.Font = GameFont.Small;
			float InfoHighY = 45f;
			//animal properties info

			// StatsReport_LifeExpectancy 
			Rect StatsReport_LifeExpectancy = new Rect(innerRect.x, curY, innerRect.width, InfoHighY);
			Widgets.Label(StatsReport_LifeExpectancy, "StatsReport_LifeExpectancy".Translate() + " : " + selected.RaceProps.lifeExpectancy.ToString());

			curY += Text.LineHeight;
			//Leather type 

			Rect Leather = new Rect(innerRect.x, curY, innerRect.width, InfoHighY);
			// The leather line and its spacing appear only for races with a leather def, so later
			// lines move up when there is none.
			if (ThingDef.Named(selected.race.ToString()).race.leatherDef != null)
			{
				Widgets.Label(Leather, "LeatherType".Translate() + " : " + ThingDef.Named(selected.race.ToString()).race.leatherDef.label);
				curY += Text.LineHeight;
			}


			//MoveSpeed
			Rect MoveSpeed = new Rect(innerRect.x, curY, innerRect.width, InfoHighY);
			// Takes the first statBases entry named MoveSpeed; curY advances even if none is
			// found, leaving a blank line.
			foreach (var stat in ThingDef.Named(selected.race.ToString()).statBases)
			{
				if (stat.stat.defName == "MoveSpeed")
				{
					Widgets.Label(MoveSpeed, "WalkSpeedProperty".Translate() + " : " + stat.value.ToString());
					break;
				}
			}
			curY += Text.LineHeight;

			// Pack animal
			Rect PackAnimal = new Rect(innerRect.x, curY, innerRect.width, InfoHighY);
			Widgets.Label(PackAnimal, "PackAnimal".Translate() + " : " + ThingDef.Named(selected.race.ToString()).race.packAnimal.ToStringYesNo());
			curY += Text.LineHeight;

			//Wildness
			Rect Wildness = new Rect(innerRect.x, curY, innerRect.width, InfoHighY);
			Widgets.Label(Wildness, "Wildness".Translate() + " : " + ThingDef.Named(selected.race.ToString()).race.wildness);
			curY += Text.LineHeight;


			// Trainability
			Rect Trainability = new Rect(innerRect.x, curY, innerRect.width, InfoHighY);
			Widgets.Label(Trainability, "Trainability".Translate() + " : " + ThingDef.Named(selected.race.ToString()).race.trainability.label);
			curY += Text.LineHeight;
			// The second advance leaves a blank line before the description.
			curY += Text.LineHeight;
		}

		/// <summary>
		/// Shows the race description in its own scroll view, whose inner height comes from
		/// Text.CalcHeight at the inner width so the scrollbar fits the wrapped text.
		/// </summary>
		private void DoDescription(Rect outRect, ref float curY, float outHeigh)
		{
			//animal description

			Rect descriptionOutRect = new Rect(outRect.x, curY,
												outRect.width, outHeigh + 25);
			//Selector with setting mod name


			string description = ThingDef.Named(selected.race.ToString()).description;

			// Appends a source note for each non-core running mod holding a PawnKindDef with the
			// selected defName, so a kind defined in two mods gets two notes and a core-only kind
			// gets none.
			foreach (ModContentPack pack in LoadedModManager.RunningMods.Where((ModContentPack pack) => !pack.IsCoreMod))
			{
				foreach (Def def in pack.AllDefs)
				{
					PawnKindDef pawnDef = def as PawnKindDef;
					if (pawnDef != null)
					{
						if (def.defName == selected.defName)
						{
							description += "\n" + " (" + "AD_SourceMod".Translate() + " : " + pack.Name + ")";
						}
					}
				}
			}

			float DescriptionInHigh = Text.CalcHeight(description, descriptionOutRect.width - 25f);
			Rect descriptionInRect = new Rect(0f, 0f, descriptionOutRect.width - 25f, DescriptionInHigh);

			Widgets.BeginScrollView(descriptionOutRect, ref selectedAnimalScrollPosition, descriptionInRect, true);
			Text.Font = GameFont.Small;

			Widgets.Label(descriptionInRect, description);
			// The scroll offset is a field, so it carries over when another animal is selected.
			curY += DescriptionInHigh;
			Widgets.EndScrollView();
		}

		/// <summary>
		/// Draws the lock picture in the portrait square for unknown kinds; nothing is drawn below
		/// it in that case.
		/// </summary>
		private void DoMaskedPortrate(Rect innerRect, ref float curY)
		{
			Rect portraitRect = new Rect(innerRect.x + (innerRect.width / 2), curY, innerRect.width / 2, innerRect.width / 2);

			Texture2D picture = ContentFinder<Texture2D>.Get("Dictionary/Unlock", true);
			Widgets.DrawTextureFitted(portraitRect, picture, 1f);
			curY = innerRect.width / 2;
		}
		/// <summary>
		/// Switching kinds resets the view to south with no pack and caches the first survey whose
		/// defName equals the race defName. Reselecting the same kind changes nothing, so a survey
		/// added while it stays selected is not picked up until another kind is chosen.
		/// </summary>
		public void Select(PawnKindDef animal)
		{
			if (animal != selected)
			{
				//init
				portRot = (int)PortrateRot.south;
				TogglePack = false;
				selected = animal;
				selectedSurvey = null;
				//search animalSurvey have defName same animal defname

				this.selectedSurvey = AD_WorldComp.animalSurveys.FirstOrDefault((AD_WorldComp.AnimalSurvey survey) => (survey.defName == animal.race.defName));
			}
		}
	}
}
