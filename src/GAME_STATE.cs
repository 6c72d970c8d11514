/// <summary>
/// The play scene's states, in the order a run goes through them.
/// </summary>
public enum GAME_STATE
{
    PLAYINGSTANDBY,
    PRE_PLAY,
    PLAYINGGAME,
    GAMEOVER,
    GOAL,
}
