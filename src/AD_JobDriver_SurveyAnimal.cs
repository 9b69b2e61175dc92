/*
 * Walks a pawn to an animal, studies it for a fixed time, then records the animal's species in a
 * shared world-level survey list. The last toil either adds a new entry or reports that the
 * species is already registered.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Verse;
using RimWorld;
using Verse.AI;

namespace AnimalDictionary
{
    public class AD_JobDriver_SurveyAnimal : JobDriver
    {
        private const TargetIndex AnimalInd = TargetIndex.A;

        private const int Duration = 200;

        protected Pawn animal
        {
            get
            {
                return (Pawn)(Thing)base.job.GetTarget(TargetIndex.A);
            }
        }

        protected Thing Material
        {
            get
            {
                return (Thing)base.job.GetTarget(TargetIndex.B);
            }
        }

        /// <summary>
        /// Reserves only the animal, for a single pawn.
        /// </summary>
        public override bool TryMakePreToilReservations(bool errorOnFailed)
        {
            return this.pawn.Reserve(animal, base.job, 1, -1, null, errorOnFailed);
        }

        protected override IEnumerable<Toil> MakeNewToils()
        {
            // Applies to every toil below: the job fails if the animal despawns, becomes null or
            // is forbidden.
            this.FailOnDespawnedNullOrForbidden(TargetIndex.A);
            yield return Toils_Goto.GotoThing(TargetIndex.A, PathEndMode.Touch);
            // Waits Duration (200) ticks, with a progress bar shown at the animal.
            yield return Toils_General.Wait(Duration, TargetIndex.None).WithProgressBarToilDelay(TargetIndex.A, false, -0.5f);
            yield return new Toil
            {
                initAction = delegate
                {
                    // The lookup matches on defName, so this job adds no second entry for a
                    // species. Any further animal of the same kind only gets the neutral message.
                    if (AD_WorldComp.animalSurveys.FirstOrDefault(survey => survey.defName == animal.def.defName) == null)
                    {
                        AD_WorldComp.animalSurveys.Add(new AD_WorldComp.AnimalSurvey(animal.def.defName, GetCurrentDate(pawn), pawn.Name.ToStringShort, pawn.Map.Biome.label));
                        Messages.Message("AD_RegistToDictionary".Translate(animal.Label), MessageTypeDefOf.PositiveEvent);
                    }
                    else
                    {
                        Messages.Message("AD_AlreadyRegistered".Translate(animal.Label), MessageTypeDefOf.NeutralEvent,false);
                    }
                },
                defaultCompleteMode = ToilCompleteMode.Instant
            };
        }
        
        /// <summary>
        /// Formats the absolute tick count as a date for the map tile's longitude and latitude. A
        /// pawn with no map gets "Unknown".
        /// </summary>
        private string GetCurrentDate(Pawn user)
        {
            if (user.Map == null) return "Unknown";
            Vector2 longLat = Find.WorldGrid.LongLatOf(user.Map.Tile);
            return GenDate.DateFullStringAt(Find.TickManager.TicksAbs, longLat);
        }
    }

}
