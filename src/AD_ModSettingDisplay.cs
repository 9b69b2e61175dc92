/*
 * Registers the mod's settings entry: the constructor loads AD_Setting into AD_Setting.Instance,
 * and the settings window shows one checkbox, with a highlighted and tooltipped label, that
 * toggles the static AD_Setting.EasyMode.
 */
using UnityEngine;
using Verse;
using RimWorld;
using System.Collections.Generic;

namespace AnimalDictionary
{
	public class AD_ModSettingDisplay : Mod
	{
		public static AD_ModSettingDisplay Instance;

		public AD_ModSettingDisplay(ModContentPack content) : base(content)
		{
			Instance = this;
			AD_Setting.Instance = base.GetSettings<AD_Setting>();
		}

		public override string SettingsCategory()
		{
			return "Animal Dictionary";
		}

		public override void DoSettingsWindowContents(Rect inRect)
		{
			// The checkbox edits a local copy; the static flag is written back only when the box
			// changes.
			bool easyMode = AD_Setting.EasyMode;
			Widgets.Checkbox(20f, 60f, ref easyMode, 24f, false, false, null, null);
			if (easyMode != AD_Setting.EasyMode)
			{
				AD_Setting.EasyMode = easyMode;
			}
			Rect labelRect = new Rect(55f, 60, 100f, 22f);
			Widgets.Label(labelRect, "Easy Mode");
			Widgets.DrawHighlight(labelRect);
			TooltipHandler.TipRegion(labelRect, "Unlock all animal description and portrait.");
		}
	}
}
