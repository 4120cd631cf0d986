/*
 * Holds Inspector-assigned references for the main menu: its current state, its panels, its
 * buttons and a loading progress bar. It declares no methods and only stores these references.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorneVex
{
	public class MainMenuHandler : DevMonoBehaviour
	{
		#region Enums
		/// <summary>
		/// Unity stores these as their numbers, so existing assets keep their meaning only while
		/// the numbers stay fixed.
		/// </summary>
		public enum MenuState : int
		{
			MainMenu = 0,
			Exit = 1,
			WorldSelection = 2,
		}
		#endregion

		#region Menu Panels
		[DevEditorToolbar("UI Panels")]
		public MenuState menuState;

		public GameObject mainMenuPanel;
		public GameObject loadingPanel;
		public GameObject gameExitPanel;
		public GameObject worldSelectionPanel;
		public GameObject createNewWorldRewardPanel;
		public GameObject noAdPanel;
		public GameObject resourceOfferPanel;
		public GameObject noresourceAdPanel;
		public GameObject nativeAdCanvas;
		#endregion

		#region Menu Buttons
		[Header("----- UI Buttons -----")]
		[DevEditorToolbar("Other UI")]
		public Button removeAdsButton;
		public Button restoreButton;
		public Button playButton;
		public Button TapButton;
		#endregion

		#region UI Rects
		[Header("----- UI Bar -----")]
		public Image loadingProgressBar;
		#endregion
	}
}
