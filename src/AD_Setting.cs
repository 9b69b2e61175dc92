/*
 * Holds the Easy Mode flag in a static field that Scribe saves and loads with the mod settings,
 * defaulting to false.
 */
using UnityEngine;
using Verse;
using RimWorld;

namespace AnimalDictionary
{
	public class AD_Setting : ModSettings
	{
		public static AD_Setting Instance;

		public static bool EasyMode = false;

		public override void ExposeData()
		{
			base.ExposeData();

			Scribe_Values.Look(ref EasyMode, "EasyMode", false);
		}
	}
}
