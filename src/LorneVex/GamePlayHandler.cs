/*
 * Holds Inspector-assigned references to the gameplay screen's UI: the current screen state, the
 * panels, the movement and build buttons, a loading bar and a block preview image. It declares no
 * methods, so it only keeps these references together on one component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorneVex
{
	public class GamePlayHandler : DevMonoBehaviour
	{
		#region Enums
		/// <summary>
		/// The integers are explicit because Unity stores enum fields as their numbers, so
		/// reordering or inserting members would otherwise change what saved values mean.
		/// </summary>
		public enum GamePlayState : int
		{
			LoadingScreen = 0,
			GamePlay = 1,
			PauseScreen = 2,
			Blocks = 3,
			Crafting = 4,
			RateUs = 5,
			Setting = 6,
		};
		#endregion

		#region UIPanels
		/// <summary>
		/// The state field sits ahead of the panels so the first group in the Inspector starts with
		/// it.
		/// </summary>
		[DevEditorToolbar("UI Panels")]
		public GamePlayState gamePlayState;

		public GameObject gamePlayPanel;
		public GameObject mainInventoryPanel;
		public GameObject craftingPanel;
		public GameObject craftingDetailPanel;
		public GameObject blocksPanel;
		public GameObject fullBlocksPanel;
		public GameObject vegetationPanel;
		public GameObject settingPanel;
		public GameObject rateUSPanel01;
		public GameObject rateUSPanel02;
		public GameObject rateUSPanel03;
		public GameObject getResourcesPanel;
		public GameObject noAdPanel;
		public GameObject savedWorldPanel;
		public GameObject specialOfferPanel;
		public GameObject loadingPanel;
		public GameObject ftuePanel;
		#endregion

		#region UIButtons
		/// <summary>
		/// Header only labels this group in the Unity Inspector and has no effect at runtime.
		/// </summary>
		[Header("----- UI Buttons -----")]
		[DevEditorToolbar("Other UI")]
		public GameObject flyButton;
		public GameObject walkButton;
		public GameObject flyUpButton;
		public GameObject flyDownButton;
		public GameObject jumpButton;
		public GameObject buildBlockButton;
		public GameObject buildBlueprintButton;
		public GameObject removeAdsButton;
		#endregion

		#region UIImages
		[Header("----- UI Images -----")]
		public Image loadingBar;
		public RawImage blockImage;


		#endregion
	}
}
