/*
 * Adds a survey command to the gizmos of player-faction humanlike pawns through a Harmony postfix
 * on Pawn.GetGizmos, with patches applied once at game startup. The command targets only animal
 * pawns; its action passes each selected pawn and the target to GetSurveyAction, which checks the
 * order and either posts a message or gives the pawn an ordered AD_Jobs_SurveyAnimal job.
 */
using UnityEngine;
using Verse;
using Verse.AI;
using RimWorld;
using HarmonyLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace AnimalDictionary
{

	public class SurveyCommand
	{
		/// <summary>
		/// RimWorld's DefOf loader fills this field with the JobDef whose defName matches the field
		/// name.
		/// </summary>
		[DefOf]
		public class AD_DefOf
		{
			public static JobDef AD_Jobs_SurveyAnimal;
		}

		[StaticConstructorOnStartup]
		internal class Main
		{
			static Main()
			{
				new Harmony("AnimalDictionary.HarmonyPatch").PatchAll(Assembly.GetExecutingAssembly());
			}
		}

		/// <summary>
		/// Checks run in order and only the first failure is reported: pawn not player-controlled,
		/// target dead, no path by touch, Animals work disabled. A non-pawn target returns at once
		/// without a message. The return value is null in every case; the effect is the message or
		/// the queued job.
		/// </summary>
		public static Action GetSurveyAction(Pawn user, LocalTargetInfo target)
		{
			Pawn targetPawn = target.Thing as Pawn;
			if (targetPawn == null) return null;


			if (!user.IsColonistPlayerControlled)
			{
				Messages.Message("CannotOrderNonControlledLower".Translate(), MessageTypeDefOf.NeutralEvent, true);
			}
			else if (targetPawn.Dead)
			{
				Messages.Message("Target is dead.", MessageTypeDefOf.NeutralEvent, true);
			}
			else if (target.IsValid && !user.CanReach(target, PathEndMode.Touch, Danger.Deadly, false, TraverseMode.ByPawn))
			{
				Messages.Message("NoPath".Translate(), MessageTypeDefOf.NeutralEvent, true);
			}
			else if (user.WorkTagIsDisabled(WorkTags.Animals))
			{
				Messages.Message("IsIncapableOfViolenceLower".Translate(user.LabelShort, user), MessageTypeDefOf.NeutralEvent, true);
			}
			else
			{
				Job job = JobMaker.MakeJob(AD_DefOf.AD_Jobs_SurveyAnimal, target);
				// The job's killIncappedTarget follows whether the target is downed.
				job.killIncappedTarget = targetPawn.Downed;
				user.jobs.TryTakeOrderedJob(job);
			}
			return null;
		}
		[HarmonyPatch(typeof(Pawn), "GetGizmos")]
		internal class Patch_Pawn_GetGizmo
		{
			static void Postfix(ref IEnumerable<Gizmo> __result, Pawn __instance)
			{
				if (__result == null)
					return;

				// The result may be a lazy sequence, so it is copied to a list before the command
				// is appended and handed back.
				List<Gizmo> gizmos = __result.ToList();

				if (__instance.Faction != null)
					if (__instance.Faction == Faction.OfPlayer)
					{
						if (__instance.RaceProps.Humanlike)
						{

							Command_Target surveyCommand = new Command_Target();
							surveyCommand.defaultLabel = "AD_SurveyAnimalCommandName".Translate();
							surveyCommand.defaultDesc = "AD_SurveyAnimalCommandDesc".Translate();
							surveyCommand.icon = ContentFinder<Texture2D>.Get("Dictionary/SurveyCommand", true);
							surveyCommand.targetingParams = new TargetingParameters
							{
								canTargetPawns = true,
								canTargetBuildings = false,
								canTargetItems = false,
								validator = ((TargetInfo targ) => {
									Pawn pawn = targ.Thing as Pawn;

									if (pawn != null && pawn.RaceProps.Animal)
										return true;
									return false;
								})

							};
							surveyCommand.action = (delegate (Thing target)
							{
								// Only the selected pawns are ordered; other selected objects are skipped.
								foreach (Pawn selectedPawn in Find.Selector.SelectedObjects.OfType<Pawn>())
								{
									LocalTargetInfo info = new LocalTargetInfo(target);
									SurveyCommand.GetSurveyAction(selectedPawn, info);
								}
							});

							gizmos.Add(surveyCommand);
						}
					}

				__result = gizmos;
			}
		}


	}
}
