namespace GAME
{
    /// <summary>
    /// States of the level's state machine. SOLDEZATATE registers RUNON..TURN_ENDS as one range,
    /// so RUNON stays first and TURN_ENDS last. Other files name some states otherwise; each alias
    /// is the registered state its caller leads into. Idle: the board takes input only while
    /// IsIdle. HeroRun: the fade-in starts the run-on. RunOnShop: set without its entry action once
    /// the hero has run on, so RUN_TO_WAVE's per-frame work brings the spawned wave in.
    /// ENEMY_NEXT_ANIMATION: the hero's attack clip ended
    /// and he turned to walk, which RETURN_TO_HOME does, ending in OnHeroReachesHome's
    /// LOAD_DICE_ROLL (RETURNED_HOME). ENEMYDIED: an enemy back home from its attack. Dialogue: a
    /// trigger set StartAtTurn, which SHOW_DIALOGUE reads. ComicStrip: the reward popup, whose
    /// close calls OnAfterShowingGift. OVERWORLD: a spell's tutorial ended, the scrolls are checked
    /// again. CHECK_MOVES (a spell done, a revive) and LEVEL_COMPLETE (objectives cleared): the
    /// test that ends a won level and otherwise returns to IDLE. The names after them have no
    /// action: NukeExplode holds until DO_NUKES' own timer moves on; RunToNextWave (a kill while
    /// idle moved the wave on) holds until DoState_IDLE's TEST_FOR_END_OF_WAVE, queued in the same
    /// frame, brings the next wave in (RUN_TO_WAVE entered here would be overwritten by it); the
    /// rest are set by code nothing reaches.
    /// </summary>
    public enum GameState
    {
        RUNON,
        CHECK_POWERUP_TUTORIAL,
        SHOW_POWERUP_TUTORIAL,
        DO_NUKES,
        DO_NUKES_MID_GAME,
        COLLECT_COLLECTIBLES,
        COLLECT_COLLECTIBLES_DONE,
        TEST_FOR_GAME_OVER,
        GAME_OVER,
        CHECK_TRIGGERS,
        SHOW_DIALOGUE,
        SHOW_DIALOGUE_END,
        TEST_FOR_END_OF_WAVE,
        SHOW_GIFT,
        RUN_TO_WAVE,
        RUN_TO_WAVE_END,
        IDLE,
        TEST_IF_CAN_ATTACK,
        PRE_ENEMY_TURN,
        TEST_IF_ENEMY_CAN_ATTACK,
        RUN_TO_TARGET,
        ATTACK_TARGET_DONE,
        RETURN_TO_HOME,
        RETURNED_HOME,
        ENEMY_RUN_TO_TARGET,
        ENEMY_RETURNED_HOME,
        TURN_ENDS,

        Idle = IDLE,
        HeroRun = RUNON,
        RunOnShop = RUN_TO_WAVE,
        ENEMY_NEXT_ANIMATION = RETURN_TO_HOME,
        LOAD_DICE_ROLL = RETURNED_HOME,
        ENEMYDIED = ENEMY_RETURNED_HOME,
        Dialogue = SHOW_DIALOGUE,
        ComicStrip = SHOW_GIFT,
        OVERWORLD = CHECK_POWERUP_TUTORIAL,
        CHECK_MOVES = TEST_FOR_GAME_OVER,
        LEVEL_COMPLETE = TEST_FOR_GAME_OVER,

        SpAWN_NEXT_WAVE = TURN_ENDS + 1,
        ScanAfterAttackDone,
        HeroRunOn,
        EnemyAttack,
        NukeExplode,
        RunToNextWave
    }
}

/// <summary> NONE (the default) means the status has not been read yet. </summary>
public enum LevelStatusTypes
{
    NONE,
    IN_PROGRESS,
    SUCCESS
}

public enum eTargetSearchResult
{
    None,
    Found,
    NextWave
}

public enum eEnemyDistance
{
}
