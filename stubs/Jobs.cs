// Stand-in for the game's gizmos, targeting and jobs (Verse, Verse.AI): the job tracker runs a driver's toils one
// after another as the ticks pass.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Verse
{
	public abstract class Gizmo { }

	public class Command : Gizmo
	{
		public string defaultLabel, defaultDesc;
		public Texture2D icon;
	}

	public class Command_Target : Command
	{
		public TargetingParameters targetingParams;
		public Action<Thing> action;
	}

	public class TargetingParameters
	{
		public bool canTargetPawns, canTargetBuildings, canTargetItems;
		public Predicate<TargetInfo> validator;
		/// <summary>
		/// canTargetBuildings is ignored: any non-pawn thing is checked against canTargetItems,
		/// while the game treats buildings on their own.
		/// </summary>
		public bool CanTarget(TargetInfo targ) => targ.Thing != null && (targ.Thing is Pawn ? canTargetPawns : canTargetItems) && (validator == null || validator(targ));
	}

	public struct TargetInfo
	{
		public Thing Thing;
		public static implicit operator TargetInfo(Thing thing) => new TargetInfo { Thing = thing };
	}

	public struct LocalTargetInfo
	{
		public Thing Thing { get; }
		public LocalTargetInfo(Thing thing) { Thing = thing; }
		public bool IsValid => Thing != null;
		public static implicit operator LocalTargetInfo(Thing thing) => new LocalTargetInfo(thing);
		public static explicit operator Thing(LocalTargetInfo target) => target.Thing;
	}

	public enum Danger { Deadly }
	public enum TraverseMode { ByPawn }
}

namespace Verse.AI
{
	public enum TargetIndex { None, A, B }
	public enum PathEndMode { Touch }
	public enum ToilCompleteMode { Instant, PatherArrival, Delay }

	public class Job
	{
		public JobDef def;
		public LocalTargetInfo targetA, targetB;
		public bool killIncappedTarget;
		public LocalTargetInfo GetTarget(TargetIndex ind) => ind == TargetIndex.A ? targetA : ind == TargetIndex.B ? targetB : default;
	}

	public static class JobMaker { public static Job MakeJob(JobDef def, LocalTargetInfo targetA) => new Job { def = def, targetA = targetA }; }

	public class Toil
	{
		public Action initAction;
		public ToilCompleteMode defaultCompleteMode = ToilCompleteMode.Instant;
		public int defaultDuration;
	}

	/// <summary>
	/// No pathing is done: the toil ends after one tick whatever the distance, where the game's
	/// pather walks the pawn there.
	/// </summary>
	public static class Toils_Goto { public static Toil GotoThing(TargetIndex ind, PathEndMode peMode) => new Toil { defaultCompleteMode = ToilCompleteMode.PatherArrival, defaultDuration = 1 }; }
	public static class Toils_General { public static Toil Wait(int ticks, TargetIndex face = TargetIndex.None) => new Toil { defaultCompleteMode = ToilCompleteMode.Delay, defaultDuration = ticks }; }
	/// <summary>
	/// Returns the toil unchanged; no progress bar is shown.
	/// </summary>
	public static class ToilEffects { public static Toil WithProgressBarToilDelay(this Toil toil, TargetIndex ind, bool interpolateBetweenActorAndTarget = false, float offsetZ = -0.5f) => toil; }

	public abstract class JobDriver
	{
		public Pawn pawn;
		public Job job;
		internal List<Func<bool>> failConditions = new List<Func<bool>>();
		public abstract bool TryMakePreToilReservations(bool errorOnFailed);
		protected abstract IEnumerable<Toil> MakeNewToils();
		internal List<Toil> Toils() => MakeNewToils().ToList();
	}

	public static class ToilFailConditions
	{
		/// <summary>
		/// Only checks that the target is spawned; forbidden things are not tested here, unlike the
		/// game.
		/// </summary>
		public static void FailOnDespawnedNullOrForbidden(this JobDriver driver, TargetIndex ind) => driver.failConditions.Add(() => driver.job.GetTarget(ind).Thing?.Spawned != true);
	}

	public static class ReachabilityUtility
	{
		/// <summary>
		/// True for any spawned thing on the pawn's map, with no path or danger check as the game
		/// makes.
		/// </summary>
		public static bool CanReach(this Pawn pawn, LocalTargetInfo dest, PathEndMode peMode, Danger maxDanger, bool canBash = false, TraverseMode mode = TraverseMode.ByPawn) => dest.Thing != null && dest.Thing.Spawned && dest.Thing.Map == pawn.Map;
	}

	public static class ReservationUtility
	{
		/// <summary>Fails while another pawn holds the thing; kept on the map until the job ends.</summary>
		public static bool Reserve(this Pawn pawn, LocalTargetInfo target, Job job, int maxPawns = 1, int stackCount = -1, ReservationLayerDef layer = null, bool errorOnFailed = true)
		{
			if (pawn.Map.reservations.TryGetValue(target.Thing, out Pawn holder) && holder != pawn)
			{
				if (errorOnFailed) Log.Error(pawn.LabelShort + " could not reserve " + target.Thing.Label + ": " + holder.LabelShort + " holds it");
				return false;
			}
			pawn.Map.reservations[target.Thing] = pawn;
			return true;
		}
	}

	public class Pawn_JobTracker
	{
		private Pawn pawn;
		public Job curJob;
		public JobDriver curDriver;
		private List<Toil> toils;
		private int toilIndex, ticksLeft;

		public Pawn_JobTracker(Pawn pawn) { this.pawn = pawn; }

		/// <summary>Ends the current job, makes the JobDef's driver, reserves, then starts the first toil.</summary>
		public bool TryTakeOrderedJob(Job job)
		{
			EndCurrentJob();
			curJob = job;
			curDriver = (JobDriver)Activator.CreateInstance(job.def.driverClass);
			curDriver.pawn = pawn;
			curDriver.job = job;
			if (!curDriver.TryMakePreToilReservations(true))
			{
				EndCurrentJob();
				return false;
			}
			toils = curDriver.Toils();
			StartToil(0);
			return true;
		}

		public void JobTrackerTick()
		{
			if (curJob == null) return;
			if (curDriver.failConditions.Any(fail => fail()))
				EndCurrentJob();
			else if (--ticksLeft <= 0)
				StartToil(toilIndex + 1);
		}

		private void StartToil(int index)
		{
			for (toilIndex = index; toilIndex < toils.Count; toilIndex++)
			{
				toils[toilIndex].initAction?.Invoke();
				if (toils[toilIndex].defaultCompleteMode != ToilCompleteMode.Instant)
				{
					ticksLeft = toils[toilIndex].defaultDuration;
					return;
				}
			}
			EndCurrentJob();
		}

		public void EndCurrentJob()
		{
			pawn.Map?.reservations.Where(r => r.Value == pawn).ToList().ForEach(r => pawn.Map.reservations.Remove(r.Key));
			curJob = null;
			curDriver = null;
		}
	}
}
