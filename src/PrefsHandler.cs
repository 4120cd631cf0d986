using UnityEngine;

/// <summary>
/// Created lazily on first GetInstance. Nothing is cached here: every getter reads PlayerPrefs, and
/// every setter writes and saves at once.
/// </summary>
public class PrefsHandler
{
    private static PrefsHandler _dataManager;
    private string _currentLevelNoPrefKey = "CurrentLevelNo";
    private string _currentPlayerIndexPrefKey = "CurrentPlayerIndex";
    private string _levelsUnlockedPrefKey = "UnlockLevelsCount";
    private string _rateUsPrefsKey = "RateUs";
    private string _rateUsCounterPrefsKey = "RateUsCounter";

    //currency
    private string _playerScore = "PlayerCurrentScore";

    //Story Mode Perfs Properties
    private string _tutorialLevelPlayed = "TutorialLevelPlayed";
    private string _currentPlayingChapter = "PlayingChapter";
    private string _currentPlayingStage = "PlayingStage";
    private string _playingWorldName = "PlayingWorldName";

    public static PrefsHandler GetInstance()
    {

        if (_dataManager == null)
        {
            _dataManager = new PrefsHandler();
        }

        return _dataManager;

    }
    public int CURRENT_LEVEL_NO
    {

        get
        {
            return PlayerPrefs.GetInt(_currentLevelNoPrefKey, 0);
        }

        set
        {
            PlayerPrefs.SetInt(_currentLevelNoPrefKey, value);
            PlayerPrefs.Save();
        }
    }

    public int CURRENT_PLAYER_INDEX
    {
        get
        {
            return PlayerPrefs.GetInt(_currentPlayerIndexPrefKey, 0);
        }

        set
        {
            PlayerPrefs.SetInt(_currentPlayerIndexPrefKey, value);
            PlayerPrefs.Save();
        }
    }
    public int UNLOCKED_LEVELS_COUNT
    {

        get
        {
            return PlayerPrefs.GetInt(_levelsUnlockedPrefKey, 0);
        }

        set
        {
            // Only raises the stored count. A lower or equal value is ignored, so this setter
            // can't lower the count or reset it.
            if (value > UNLOCKED_LEVELS_COUNT)
            {
                PlayerPrefs.SetInt(_levelsUnlockedPrefKey, value);
                PlayerPrefs.Save();
            }

        }
    }


    public int IS_RATED
    {

        get
        {
            return PlayerPrefs.GetInt(_rateUsPrefsKey, 0);
        }

        set
        {

            PlayerPrefs.SetInt(_rateUsPrefsKey, value);
            PlayerPrefs.Save();
        }
    }

    public int RATE_US_COUNTER
    {

        get
        {
            return PlayerPrefs.GetInt(_rateUsCounterPrefsKey, 0);
        }

        set
        {

            PlayerPrefs.SetInt(_rateUsCounterPrefsKey, value);
            PlayerPrefs.Save();
        }
    }

    public int PLAYER_CURRENT_SCORE
    {
        get
        {
            return PlayerPrefs.GetInt(_playerScore, 0);
        }

        set
        {
            // Adds to the stored score instead of replacing it. Example: with 50 stored, assigning
            // 20 stores 70. With the same 50 stored, "+= 20" stores 120, because the getter's 50
            // is added a second time.
            PlayerPrefs.SetInt(_playerScore, (value + PLAYER_CURRENT_SCORE));
            PlayerPrefs.Save();
        }
    }

    // story mode prefs properties


    public int IS_TUTORAIL_LEVEL_PLAYED
    {
        get
        {
            return PlayerPrefs.GetInt(_tutorialLevelPlayed, 0);
        }

        set
        {
            PlayerPrefs.SetInt(_tutorialLevelPlayed, value);
            PlayerPrefs.Save();
        }
    }

    public int CURRENT_PLAYING_CHAPTER
    {
        get
        {
            return PlayerPrefs.GetInt(_currentPlayingChapter, 0);
        }

        set
        {
            PlayerPrefs.SetInt(_currentPlayingChapter, value);
            PlayerPrefs.Save();
        }
    }

    public int CURRENT_PLAYING_STAGE
    {
        get
        {
            return PlayerPrefs.GetInt(_currentPlayingStage, 0);
        }

        set
        {
            PlayerPrefs.SetInt(_currentPlayingStage, value);
            PlayerPrefs.Save();
        }
    }

    public string PLAYING_WORLD_NAME
    {
        get
        {
            return PlayerPrefs.GetString(_playingWorldName);
        }

        set
        {
            PlayerPrefs.SetString(_playingWorldName, value);
            PlayerPrefs.Save();
        }
    }
}
