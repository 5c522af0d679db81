namespace GAME
{
    /// <summary>
    /// States of the level's state machine. SOLDEZATATE registers RUNON..TURN_ENDS as one range,
    /// so RUNON stays first and TURN_ENDS last. Idle is the base class's name for IDLE: the board
    /// takes input only while IsIdle, so the two are one state.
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
        Idle = IDLE,
        TEST_IF_CAN_ATTACK,
        PRE_ENEMY_TURN,
        TEST_IF_ENEMY_CAN_ATTACK,
        RUN_TO_TARGET,
        ATTACK_TARGET_DONE,
        RETURN_TO_HOME,
        RETURNED_HOME,
        ENEMY_RUN_TO_TARGET,
        ENEMY_RETURNED_HOME,
        CHECK_MOVES,
        ENEMY_NEXT_ANIMATION,
        LOAD_DICE_ROLL,
        ENEMYDIED,
        LEVEL_COMPLETE,
        OVERWORLD,
        SpAWN_NEXT_WAVE,
        ScanAfterAttackDone,
        Dialogue,
        ComicStrip,
        HeroRun,
        HeroRunOn,
        EnemyAttack,
        NukeExplode,
        RunToNextWave,
        RunOnShop,
        TURN_ENDS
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
