/*
 * Keeps survey records in a static list that AD_WorldComp saves and loads with the world and that
 * the dictionary window searches by race defName.
 */
using UnityEngine;
using Verse;
using RimWorld;
using RimWorld.Planet;
using System.Collections.Generic;

namespace AnimalDictionary
{
	public class AD_WorldComp : WorldComponent
	{
		public class AnimalSurvey : IExposable
		{
			public string defName = "";
			public string SurveyDate = "";
			public string SurveyMan = "";
			public string SurveySpot = "";
			/// <summary>
			/// The parameterless constructor lets Scribe create records when loading the deep-saved
			/// list.
			/// </summary>
			public AnimalSurvey()
			{

			}

			public AnimalSurvey(string name, string date, string man, string spot)
			{
				this.defName = name;
				this.SurveyDate = date;
				this.SurveyMan = man;
				this.SurveySpot = spot;
			}

			public void ExposeData()
			{
				Scribe_Values.Look(ref this.defName, "defName", "");
				Scribe_Values.Look(ref this.SurveyDate, "SurveyDate", "");
				Scribe_Values.Look(ref this.SurveyMan, "SurveyMan", "");
				Scribe_Values.Look(ref this.SurveySpot, "SurveySpot", "");
			}
		}

		/// <summary>
		/// Static, so each new world starts it empty and loading a save replaces it.
		/// </summary>
		public static List<AnimalSurvey> animalSurveys = new List<AnimalSurvey>();

		public override void ExposeData()
		{
			base.ExposeData();

			// Save data
			Scribe_Collections.Look(ref animalSurveys, "animalSurveys", LookMode.Deep);
			// If loading leaves the list null, the later scribe passes replace it with an empty
			// one, so readers find an empty list instead.
			if (Scribe.mode != LoadSaveMode.LoadingVars && animalSurveys == null)
			{
				animalSurveys = new List<AnimalSurvey>();
			}
		}

		public AD_WorldComp(World world) : base(world)
		{
			animalSurveys = new List<AnimalSurvey>();
		}
	}
}
