using UnityEngine;

namespace MelsaVo
{
    public enum DrawingType
    {
        /// <summary>
        /// None is 0, so an unset field defaults to no marking.
        /// </summary>
        None,
        Paint,
        Cross,
    }

    public enum Difficulty
    {
        /// <summary>
        /// Zero, so an unassigned difficulty reads as None.
        /// </summary>
        None,
        Casual,
        Advenced,
    }
    /// <summary>
    /// Unity stores enum fields by their integer value, so add new keys at the end; inserting one
    /// earlier shifts every later key and changes sounds already assigned in the inspector.
    /// </summary>
    public enum AudioKey
    {
        Blank, 

        // General
        Click,

        // Track
        TitleTrack, GameplayTrack1, GameplayTrack2, GameplayTrack3, GameplayTrack4,

        // Complete Level
        LevelComplete, Gameover, Hint1, Hint2, HintReady,

        // Misc
        Coin, Cell, Mistake, 
        Bonus,
        ColorComplete,

        Hit, EnableObject,

        // Star
        Star1, Star2, Star3,

        // Title
        TitleExtraEffect1, TitleExtraEffect2
    }
    
    /// <summary>
    /// Each scene is named as its value. Loader is the first scene; Title holds the title and the map.
    /// </summary>
    public enum Scenes
    {
        Loader,
        Title,
        Gameplay,
    }

    public enum HintType
    {
        Type_1, 
        Type_2, 
    }
}
