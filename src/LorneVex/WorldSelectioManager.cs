/*
 * Manages the saved voxel worlds on the world-selection screen: it loads the list from SaveGame on
 * Awake, builds one button per world and saves the list again in OnDisable. A new world is made in
 * two steps: OnInputValueEnd builds it from the typed name, and closing the name panel with
 * ChangeWorldNamePanelState(false) gives it the next ID and adds it. Once a world exists,
 * CreateNewWorld routes through the rewarded-video panel, whose completion opens the name panel.
 * Clicking a world button records its name and enables the main menu's Play button.
 */
using System.Collections.Generic;
using BayatGames.SaveGamePro;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LorneVex
{
    [DevClassHeader("World Selection Manager")]
    public class WorldSelectioManager : DevMonoBehaviour
    {
        #region UI
        [DevEditorToolbar("UI")]
        public Text inputFieldName;
        public GameObject newWorldPrefab;

        public GameObject worldContentPanel;
        public GameObject worldNamePanel;

        public GameObject enterNameText;
        #endregion

        #region Data 
        [DevEditorToolbar("Data")]
        public VoxelWorld newWorld;
        public List<VoxelWorld> voxelWorldsList;
        /// <summary>
        /// Storage key for the world list; SaveWorlds and LoadWorlds must use the same key.
        /// </summary>
        string worldSheetName = "WoxelWorldSheet";
        /// <summary>
        /// Highest ID handed out so far, taken from the last world in the list; each new world gets
        /// one more.
        /// </summary>
        int lastVoxelID;
        #endregion

        public static WorldSelectioManager worldSelectioManager;

        private void Awake()
        {
            // Clears any pending world so the name panel starts empty.
            newWorld = null;
            worldSelectioManager = this;
            
            // Loading comes before building buttons, and the default world is added afterwards so
            // it gets its button only once.
            LoadWorlds();
            PopulateSavedWorlds();

            // The PlayerPrefs flag adds the default world only on the first run on this device;
            // after that it returns through the saved list.
            if(PlayerPrefs.GetInt("DefaultWorldAdded",0)==0)
            {
               AddDefaultWorld();
               PlayerPrefs.SetInt("DefaultWorldAdded",1);
            }
        }



        #region New World Methods 

        public void PopulateNewWorld(VoxelWorld voxelWorld)
        {
            // Each button shows the name in child 0 and the ID in child 1, so the prefab must keep
            // that child order.
            GameObject worldInstance = Instantiate(newWorldPrefab);
            worldInstance.transform.SetParent(worldContentPanel.transform);
            worldInstance.transform.ResetTransformScaleAndPosition();

            worldInstance.name = voxelWorld.worldName;
            worldInstance.transform.GetChild(0).GetComponent<Text>().text = voxelWorld.worldName;
            worldInstance.transform.GetChild(1).GetComponent<Text>().text = voxelWorld.ID.ToString();

            // The click captures this world and selects it by name, so two worlds with the same
            // name select the same entry.
            worldInstance.GetComponent<Button>().onClick.AddListener(() =>
            {
                 LoadSelectedWorld(voxelWorld.worldName);
            });
        }

        private void AddDefaultWorld()
        {
             newWorld = new VoxelWorld();
             // The default world takes ID 1, so the next created world follows it.
             newWorld.ID = 1;
             lastVoxelID = newWorld.ID;
             newWorld.worldName = "My World"; 
             voxelWorldsList.Add(newWorld);
             PopulateNewWorld(newWorld);
        }

        public void LoadSelectedWorld(string worldName)
        {
            Debug.Log("Selected World : " + worldName);
            // The name is stored through PrefsHandler and Play becomes clickable.
            PrefsHandler.GetInstance().PLAYING_WORLD_NAME = worldName;
            MainMenuManager.instance.playButton.interactable = true;
        }

        public void ChangeWorldNamePanelState(bool state)
        {
            // false confirms the name panel; true opens it fresh.
            if(!state)
            {
                if(newWorld!=null)
                {   
                    // IDs continue from lastVoxelID: after worlds 1 and 2, the new one gets 3.
                    newWorld.ID = lastVoxelID+1;
                    lastVoxelID = newWorld.ID;
                    voxelWorldsList.Add(newWorld);
                    PopulateNewWorld(newWorld);
                    worldNamePanel.SetActive(state);

                    GameAnalytics.NewDesignEvent("UI_Navigation:Create_New_World_Screen:Create_BtnClick");
                    GameAnalytics.NewDesignEvent("UI_Navigation:Create_New_World_Screen:Screen_Closed");
                    GameAnalytics.NewDesignEvent("UI_Navigation:World_Selection_Screen:Screen_Opened");
                }
                else
                {
                    // Without a typed name, a prompt shows for 3 seconds and the panel stays open.
                    enterNameText.SetActive(true);
                    Invoke("CloseEnterNameText", 3f);
                }              
            }
            else
            {
                newWorld = null;
                inputFieldName.text = string.Empty;
                worldNamePanel.SetActive(state);

            }
        }

        public void CreateNewWorld()
        {
            // An empty list lets the first world be made directly; otherwise a rewarded video is
            // offered first.
            if(voxelWorldsList.Count>0)
            {
                MainMenuManager.instance.ShowNewWorldRewardPanel(true);
                
                GameAnalytics.NewDesignEvent("UI_Navigation:World_Selection_Screen:Screen_Closed");
                GameAnalytics.NewDesignEvent("UI_Navigation:Create_New_World_Watch_Video_Screen:Screen_Opened");

            }
            else
            {
                ChangeWorldNamePanelState(true);

                GameAnalytics.NewDesignEvent("UI_Navigation:World_Selection_Screen:Screen_Closed");
                GameAnalytics.NewDesignEvent("UI_Navigation:Create_New_World_Screen:Screen_Opened");

            }
             GameAnalytics.NewDesignEvent("UI_Navigation:World_Selection_Screen:New_World_BtnClick");
        }

        public void CloseNewWorldPanel()
        {
            
            newWorld = null;
            inputFieldName.text = string.Empty;
            worldNamePanel.SetActive(false);

            GameAnalytics.NewDesignEvent("UI_Navigation:Create_New_World_Screen:Back_BtnClick");
            GameAnalytics.NewDesignEvent("UI_Navigation:World_Selection_Screen:Screen_Opened");
            GameAnalytics.NewDesignEvent("UI_Navigation:Create_New_World_Screen:Screen_Closed");
        }

        void CloseEnterNameText()
        {
            enterNameText.SetActive(false);
        }

        #endregion

        public void OnInputValueEnd()
        {
            // Empty input leaves newWorld as it was, which is null right after the panel opens.
            if(!string.IsNullOrEmpty(inputFieldName.text))
            {
                newWorld = new VoxelWorld();
                newWorld.worldName =  inputFieldName.text;
            }
        }

        public void PopulateSavedWorlds()
        {
            // When nothing was loaded the list is null; an empty list keeps the later Add calls
            // working.
            if(voxelWorldsList==null)
            {
                voxelWorldsList = new List<VoxelWorld>();
            }

            for (int i = 0; i < voxelWorldsList.Count; i++)
            {
                PopulateNewWorld(voxelWorldsList[i]);
            }
        }


        void SaveWorlds()
        {
            SaveGame.Save<List<VoxelWorld>>(worldSheetName, voxelWorldsList);
        }

        void LoadWorlds()
        {
            voxelWorldsList = SaveGame.Load<List<VoxelWorld>>(worldSheetName);

                if(voxelWorldsList!=null && voxelWorldsList.Count>0)
                {
                    // Relies on worlds being stored in ID order, with the newest last.
                    lastVoxelID = voxelWorldsList[voxelWorldsList.Count-1].ID;
                }
        }

        void OnDisable()
        {
            // Runs whenever this component is disabled, including when its object is destroyed on
            // scene unload.
            Debug.Log("Save Worlds");
            SaveWorlds();
        }
    }

}
