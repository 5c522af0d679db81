namespace BOARD
{
    /// <summary>
    /// States of the board's state machine; GKSBOARDSTATE registers BUILD_BOARD..TILES_SETTLED as
    /// one range, so they stay first and last.
    /// </summary>
    public enum BoardState
    {
        BUILD_BOARD,
        IDLE,
        ACCEPT_INPUT,
        CALCULATE_DESTRUCTION,
        DO_DESTRUCTION,
        MOVE_EMPTY_TILES_UP,
        CALCULATE_NEW_TILES,
        DROP_TILES,
        SLIDE_TILES,
        TEST_DROP_TILES,
        PRE_TILES_SETTLING,
        TILES_SETTLED
    }
}
